// Stands in for Unity's Android Java interop: no device is reached, every call is recorded in Calls and printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> Calls = new List<string>();
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public R Call<R>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Result<R>();
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public R CallStatic<R>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Result<R>();
        }

        public F GetStatic<F>(string fieldName)
        {
            lock (Calls)
                Calls.Add(className + "." + fieldName);
            return Result<F>();
        }

        public void Dispose()
        {
        }

        public override string ToString()
        {
            return className;
        }

        void Record(string methodName, object[] args)
        {
            string call = className + "." + methodName + "(" + string.Join(",", args ?? new object[0]) + ")";
            Console.WriteLine("android: " + call);
            lock (Calls)
                Calls.Add(call);
        }

        /// <summary>
        /// Nothing reaches Java. An AndroidJavaObject result is a new wrapper of this class name, a
        /// string result is empty, and any other type gets its default, whereas Unity returns what
        /// the Java call gives.
        /// </summary>
        R Result<R>()
        {
            if (typeof(R) == typeof(AndroidJavaObject))
                return (R)(object)new AndroidJavaObject(className);
            if (typeof(R) == typeof(string))
                return (R)(object)"";
            return default(R);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
