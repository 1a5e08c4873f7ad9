/*
 * Runs an action on a new background thread of the chosen priority; the thread sets a lock-guarded
 * done flag once the action returns, and a polling caller such as TaskManager reads that flag
 * through IsDone.
 */
using System;
using System.Threading;

public class AsyncTask : ITask
{
    private readonly Action _action;
    private readonly ThreadPriority _priority;

    private readonly object _lock = new object();
    private Thread _thread;
    private bool _isDone;

    public AsyncTask(Action action, ThreadPriority priority = ThreadPriority.Normal)
    {
        _action = action;
        _priority = priority;
    }

    public void Start()
    {
        _thread = new Thread(OnThread);
        _thread.Priority = _priority;
        _thread.Start();
    }

    private void OnThread()
    {
        _action.Invoke();

        lock (_lock)
        {
            _isDone = true;
        }
    }

    public void Finished()
    {
    }

    public void Update()
    {
    }

    public bool IsDone
    {
        // False until Start has created the thread.
        get { lock (_lock) return _thread != null && _isDone; }
    }

}
