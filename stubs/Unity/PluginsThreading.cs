// Stands in for Forge's BeardedManStudios.Threading.Task and the UnityMainThreadDispatcher asset.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BeardedManStudios.Threading
{
    public class Task
    {
        // One background thread runs the actions in the order they were given, so replies handled
        // this way reach the main thread in the order they arrived.
        static readonly System.Collections.Concurrent.BlockingCollection<Action> queue = Worker();

        static System.Collections.Concurrent.BlockingCollection<Action> Worker()
        {
            System.Collections.Concurrent.BlockingCollection<Action> actions = new System.Collections.Concurrent.BlockingCollection<Action>();
            new System.Threading.Thread(() => {
                foreach (Action action in actions.GetConsumingEnumerable())
                    action();
            }) { IsBackground = true }.Start();
            return actions;
        }

        public static Task Run(Action expression, int delayOrSleep = 0)
        {
            queue.Add(() => {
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

    public static UnityMainThreadDispatcher Instance()
    {
        lock (instances) {
            for (int i = instances.Count - 1; i >= 0; i--) {
                if (instances[i] != null)
                    return instances[i];
                instances.RemoveAt(i);
            }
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
        lock (instances)
            instances.Add(this);
    }

    void Update()
    {
        Action[] actions;
        lock (queue) {
            actions = queue.ToArray();
            queue.Clear();
        }
        foreach (Action action in actions) {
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
