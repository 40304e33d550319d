// Stand-in for Unity's coroutine, scene and asset services: yield instructions, AsyncOperation, SceneManager, Resources.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float until;
        internal int stepped;
        internal volatile bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// Reads 0.9 from the start until the load ends, not the growing figure Unity reports.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0.9f; } }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(GameObject)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        /// <summary>A folder holds the blank assets of that type loaded from it so far.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> found = new List<T>();
            lock (Host.Sync)
                foreach (KeyValuePair<string, Object> a in Host.assets)
                    if (a.Key.StartsWith(typeof(T).FullName + ":" + path + "/") && a.Value is T t) found.Add(t);
            return found.ToArray();
        }
        /// <summary>
        /// Unloads nothing and hands back an operation already done.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type t = systemTypeInstance;
            if (t == typeof(Object) || typeof(Component).IsAssignableFrom(t))
            {
                GameObject g = Host.LoadPrefab(path);
                return t == typeof(Object) ? g : (Object)g.GetComponent(t);
            }
            if (t == typeof(GameObject)) return Host.LoadPrefab(path);
            if (t.IsAbstract) return null;
            lock (Host.Sync)
            {
                string key = t.FullName + ":" + path;
                if (!Host.assets.TryGetValue(key, out Object o))
                {
                    // Makes a blank asset for any path, so a missing one gives an object where
                    // Unity's Resources.Load gives null.
                    o = (Object)Activator.CreateInstance(t, true);
                    o.name = path.Substring(path.LastIndexOf('/') + 1);
                    Host.assets[key] = o;
                }
                return o;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Host.RequestLoad(sceneName, null); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            Host.RequestLoad(sceneName, op);
            return op;
        }
    }
}
