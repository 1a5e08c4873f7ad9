/*
 * Runs its action synchronously in Start and reports done at once, so TaskManager finishes it in
 * the same frame.
 */
using System;

public class RunActionTask : ITask
{
    private readonly Action _action;

    public RunActionTask(Action action)
    {
        _action = action;
    }

    public void Start()
    {
        _action();
    }

    public void Finished()
    {
    }

    public void Update()
    {
    }

    public bool IsDone
    {
        get { return true; }
    }
}
