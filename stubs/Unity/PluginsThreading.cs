// Stands in for Forge's BeardedManStudios.Threading.Task and the UnityMainThreadDispatcher asset.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BeardedManStudios.Threading
{
    public class Task
    {
        // One worker thread, first in first out: replies handed to it one a frame are handled in the
        // order they came, as they are when frames are 1/60 s apart, however fast tests run frames.
        static readonly System.Collections.Concurrent.BlockingCollection<Action> work = StartWorker();

        static System.Collections.Concurrent.BlockingCollection<Action> StartWorker()
        {
            var queue = new System.Collections.Concurrent.BlockingCollection<Action>();
            new System.Threading.Thread(() => {
                foreach (Action action in queue.GetConsumingEnumerable())
                    action();
            }) { IsBackground = true }.Start();
            return queue;
        }

        public static Task Run(Action expression, int delayOrSleep = 0)
        {
            work.Add(() => {
                try {
                    if (delayOrSleep > 0)
                        System.Threading.Thread.Sleep(delayOrSleep);
                    expression();
                } catch (Exception e) {
                    Host.Report(e);
                }
            });
            return new Task();
        }
    }
}

public class UnityMainThreadDispatcher : MonoBehaviour
{
    static readonly List<UnityMainThreadDispatcher> instances = new List<UnityMainThreadDispatcher>();
    static readonly Queue<Action> queue = new Queue<Action>();
    static UnityMainThreadDispatcher last; // like the plug-in's object, which outlives scene loads

    public static UnityMainThreadDispatcher Instance()
    {
        lock (instances) {
            for (int i = instances.Count - 1; i >= 0; i--) {
                if (instances[i] != null)
                    return instances[i];
                instances.RemoveAt(i);
            }
            if ((object)last != null)
                return last;
        }
        throw new Exception("UnityMainThreadDispatcher could not find the UnityMainThreadDispatcher object. Please ensure you have added it to your scene.");
    }

    public void Enqueue(Action action)
    {
        lock (queue)
            queue.Enqueue(action);
    }

    void Awake()
    {
        lock (instances) {
            instances.Add(this);
            last = this;
        }
    }

    void Update()
    {
        Action[] actions;
        lock (queue) {
            actions = queue.ToArray();
            queue.Clear();
        }
        foreach (Action action in actions) {
            // Each action's exception is caught, so the actions after it in the same frame still
            // run; the plug-in's Update does not catch them.
            try {
                action();
            } catch (Exception e) {
                Host.Report(e);
            }
        }
    }

    internal static void ClearQueue()
    {
        lock (queue)
            queue.Clear();
    }
}
