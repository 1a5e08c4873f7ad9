using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a level's tutorial: its steps from TutorXMLReader, one at a time. Each step shows the
/// widget Tutor_level_step if there is such a class, TutorMessage otherwise, with the step's Data;
/// the next step follows on StartNextTutorEvent (the field waiting for a move again, or Ok). The
/// game's booster buttons stay locked until the tutorial ends.
/// </summary>
public class TutorManager
{
    private static TutorManager _instance;

    private List<TutorData> _steps;
    private int _step;
    private int _level;
    private Type _shown;
    private bool _isShown;
    private WindowManager _manager;

    public static TutorManager Instance
    {
        get { return _instance ?? (_instance = new TutorManager()); }
    }

    /// <summary>The shown step's data; a copy, so a tutor may add cells to it.</summary>
    public TutorData Data { get; private set; }

    /// <summary>True while a step is shown in this scene.</summary>
    public bool IsTutorShow
    {
        get { return _isShown && _manager != null; }
    }

    private TutorManager()
    {
        EventsBus.AddEventListener(typeof(StartNextTutorEvent), OnStartNextTutor);
    }

    /// <summary>Locks or unlocks the game's booster buttons.</summary>
    public static void LockButton(bool isLocked)
    {
        foreach (var booster in UnityEngine.Object.FindObjectsOfType<PartBooster>())
        {
            booster.GetComponent<UIButton>().isEnabled = !isLocked;
        }
    }

    /// <summary>Starts the tutorial of the level played (the key null), from its first step.</summary>
    public void Show(string tutorKey)
    {
        _level = GameplaySettings.Level;
        TutorLevelData data;
        _steps = TutorXMLReader.Instance.Data.TryGetValue(_level, out data) ? data.Steps : null;
        ShowStep(0);
    }

    public void Hide()
    {
        _isShown = false;
        _manager.HideWidget(_shown);
    }

    private void OnStartNextTutor(IEvent @event)
    {
        if (_steps != null && !IsTutorShow && _manager == WindowManager.Instance)
        {
            ShowStep(_step + 1);
        }
    }

    private void ShowStep(int step)
    {
        _step = step;
        if (_steps == null || step >= _steps.Count)
        {
            _steps = null;
            LockButton(false);
            return;
        }
        Data = _steps[step].Copy();
        _shown = Type.GetType("Tutor_" + _level + "_" + (step + 1)) ?? typeof(TutorMessage);
        _manager = WindowManager.Instance;
        _isShown = true;
        _manager.ShowWidget(_shown);
    }
}
