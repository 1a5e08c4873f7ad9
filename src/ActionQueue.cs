using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Runs on the main thread, in its next Update, the actions that other threads hand on. It creates
/// itself on first access to Instance, which must be on the main thread.
/// </summary>
public class ActionQueue : MonoBehaviour
{
    private static ActionQueue _instance;
    private static Thread _mainThread;
    private readonly Queue<Action> _actions = new Queue<Action>();

    public static ActionQueue Instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject("ActionQueue");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<ActionQueue>();
                _mainThread = Thread.CurrentThread;
            }

            return _instance;
        }
    }

    /// <summary>
    /// True on the main thread, the one that made the queue.
    /// </summary>
    public static bool IsMainThread
    {
        get { return Thread.CurrentThread == _mainThread; }
    }

    /// <summary>
    /// May be called from any thread.
    /// </summary>
    public void AddAction(Action action)
    {
        lock (_actions)
        {
            _actions.Enqueue(action);
        }
    }

    private void Update()
    {
        while (true)
        {
            Action action;
            lock (_actions)
            {
                if (_actions.Count == 0)
                {
                    return;
                }
                action = _actions.Dequeue();
            }
            action();
        }
    }
}
