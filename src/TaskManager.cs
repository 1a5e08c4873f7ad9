/*
 * A lazily created, scene-persistent component that drives ITask objects from its Update loop.
 * Each queued task waits until its start delay has passed on scaled or unscaled time. It then gets
 * Start once and Update every frame, and once IsDone is true it is removed, sent Finished and
 * passed to its completion callback.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TaskManager : MonoBehaviour
{
    public enum TimeoutMode
    {
        Scaled,
        Unscaled
    }

    private class TaskWrapper
    {
        public readonly ITask Task;
        /// <summary>
        /// Clock reading at enqueue time, taken from the same clock that ProcessTask later compares
        /// against.
        /// </summary>
        public readonly float AddTime;
        public readonly float StartDelay;
        public readonly TimeoutMode TimeoutMode;
        public bool IsStarted;
        public readonly Action<ITask> OnComplete;

        public TaskWrapper(ITask task, float startDelay, Action<ITask> onComplete, TimeoutMode timeoutMode)
        {
            Task = task;
            OnComplete = onComplete;
            AddTime = timeoutMode == TimeoutMode.Unscaled ? Time.unscaledTime : Time.time;
            StartDelay = startDelay;

            TimeoutMode = timeoutMode;
        }

        /// <summary>
        /// Added at unscaled time 10 with delay 2, a task first starts on a frame whose unscaled
        /// time is at least 12.
        /// </summary>
        public float StartTime
        {
            get { return AddTime + StartDelay; }
        }
    }

    private static TaskManager _instance;
    private readonly List<TaskWrapper> _tasks = new List<TaskWrapper>();

    public static TaskManager Instance
    {
        get
        {
            // Creates a GameObject carrying this component on first access; Awake then keeps it
            // across scene loads.
            if (_instance == null)
            {
                var go = new GameObject();
                go.name = "TaskManager";
                go.AddComponent<TaskManager>();
                _instance = go.GetComponent<TaskManager>();
            }

            return _instance;
        }
    }

    public void AddTask(ITask task, float startDelay = 0f, Action<ITask> complete = null, TimeoutMode timeoutMode = TimeoutMode.Unscaled)
    {
        _tasks.Add(new TaskWrapper(task, startDelay, complete, timeoutMode));
    }

    public void AbortAllTasksOfType(Type type)
    {
        for (int i = _tasks.Count - 1; i >= 0; i--)
        {
            // Matches the exact runtime type, so subclasses stay; removed tasks get neither
            // Finished nor OnComplete.
            if (_tasks[i].Task.GetType() == type)
            {
                _tasks.RemoveAt(i);
            }
        }
    }

    private void Awake()
    {
        DontDestroyOnLoad(this);
    }

    private void Update()
    {
        // Iterates backwards so that ProcessTask can remove the current entry without skipping the
        // ones still to visit. Tasks added from a callback are first processed next frame; indexes
        // past the end, after a callback aborted tasks, are skipped.
        for (int i = _tasks.Count - 1; i >= 0; i--)
        {
            if (i < _tasks.Count)
            {
                ProcessTask(i);
            }
        }
    }

    private void ProcessTask(int i)
    {
        var task = _tasks[i];

        var currentTime = task.TimeoutMode == TimeoutMode.Unscaled ? Time.unscaledTime : Time.time;
        if (currentTime < task.StartTime) return;

        if (!task.IsStarted)
        {
            task.Task.Start();
            task.IsStarted = true;
        }

        // Start and the first Update run in the same frame and IsDone is checked right after, so a
        // task done on Start completes in one frame.
        task.Task.Update();
        if (!task.Task.IsDone) return;

        // The entry is removed before the callbacks run, so callbacks that change the list no
        // longer see it.
        _tasks.Remove(task);
        task.Task.Finished();

        if (task.OnComplete != null)
        {
            task.OnComplete.Invoke(task.Task);
        }
    }

}
