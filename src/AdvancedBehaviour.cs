using System;
using UnityEngine;

/// <summary>
/// A behaviour that can run an action on the first frame a condition holds, and that hears when the
/// scene's screens are built (OnLevelLoaded). It declares no engine messages, so subclasses keep
/// their own Awake, Start and Update.
/// </summary>
public class AdvancedBehaviour : MonoBehaviour
{
    /// <summary>
    /// Runs the action once, on the first frame the condition is true (() => true: the next frame),
    /// unless this behaviour is destroyed first.
    /// </summary>
    protected void AddLoadAction(Action action, Func<bool> condition)
    {
        TaskManager.Instance.AddTask(new LoadActionTask(this, action, condition));
    }

    /// <summary>
    /// Called once the scene's first screens are built (GUIStarter), or after its widget's Init for
    /// a widget built later, when CreateGroup has named the clones.
    /// </summary>
    public virtual void OnLevelLoaded()
    {
    }

    private class LoadActionTask : ITask
    {
        private readonly AdvancedBehaviour _owner;
        private readonly Action _action;
        private readonly Func<bool> _condition;

        public LoadActionTask(AdvancedBehaviour owner, Action action, Func<bool> condition)
        {
            _owner = owner;
            _action = action;
            _condition = condition;
        }

        public void Start()
        {
        }

        public void Update()
        {
        }

        public void Finished()
        {
            if (_owner != null)
            {
                _action();
            }
        }

        public bool IsDone
        {
            get { return _owner == null || _condition(); }
        }
    }
}
