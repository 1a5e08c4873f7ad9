/*
 * Runs the losing side of a level and its clock. The constructor records the start time, turns a
 * missing time or move limit into -1, builds the first target (time or turns) and listens for
 * pause-timer events on time levels only. Subclasses add targets and override ProcessGameState to
 * set Win first, then call this version. This version sets Loose only while the status is still
 * InProcess, so a win found in the same call is kept. ProcessTime is meant to be called every
 * frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseGameStateController : IGameStateController
{
    private const float BonusInvisibleTime = 1f;

    protected readonly ILevelProvider _levelProvider;
    protected List<Target> _targets;

    private bool _isStarted;
    private bool _isPaused;
    private float _timeFactor = 1f;

    public BaseGameStateController(ILevelProvider levelProvider)
    {
        _levelProvider = levelProvider;
        AppModel.LevelModel.StartLevelTime = Time.time;
		AppModel.LevelModel.TimeLeft      = AppModel.LevelModel.Metadata.TimeLimit > 0 ? AppModel.LevelModel.Metadata.TimeLimit : -1;

        levelProvider.LevelStats.TotalMoves = AppModel.LevelModel.Metadata.MoveLimit > 0 ? AppModel.LevelModel.Metadata.MoveLimit : -1;

        _targets = new List<Target> { IsTimeLevel ? new Target(TargetType.Time, AppModel.LevelModel.Metadata.TimeLimit) : new Target(TargetType.Turn, levelProvider.LevelStats.TotalMoves) };
        // Frame time is divided by this factor, so a bonus of 0.25 gives 1.25 and one real second
        // drains 0.8 seconds.
        _timeFactor = 1f + TimeLevelsPrefs.GetBonusTimeFactor(GameplaySettings.Level);
        if (IsTimeLevel)
        {
            EventsBus.AddEventListener(typeof(PauseGameTimerEvent), OnPauseGameTimerEvent);
        }
    }

    protected void SetGameStateTo(GameState state)
    {
        _levelProvider.LevelStats.GameStatus = state;
        // GameIsEnding is true only for Win; any other state clears it.
        AppModel.LevelModel.GameIsEnding = state == GameState.Win;
    }

    void OnPauseGameTimerEvent(IEvent @event)
    {
        var e = @event as PauseGameTimerEvent;
        _isPaused = e.IsPaused;
    }

    virtual public void Destroy()
    {
        EventsBus.RemoveEventListener(OnPauseGameTimerEvent);
    }

    /// <summary>
    /// ProcessTime leaves the clock frozen until the first call; later calls change nothing.
    /// </summary>
    public void OnUserAction()
    {
        if (_isStarted) return;
        _isStarted = true;
    }

    protected bool IsTimeLevel
    {
        get
        {
            return AppModel.LevelModel.Metadata.IsTimeLimitedLevel;
        }
    }

    /// <summary>
    /// True when the resource is used up: on time levels once controller time drops below -1,
    /// otherwise once used moves reach TotalMoves.
    /// </summary>
    public bool GameResourceIsLeft
    {
        get
        {
            if (IsTimeLevel) 
            {
                return AppModel.LevelModel.ControllerTimeLeft < -1f;    
            }
            else 
            {
                return _levelProvider.LevelStats.CandyMoves >= _levelProvider.LevelStats.TotalMoves;
            }
        }
    }

    virtual public GameState ProcessGameState()
    {
        // A settled status is returned without checking again.
        if (_levelProvider.LevelStats.GameStatus != GameState.InProcess)
        {
            return _levelProvider.LevelStats.GameStatus;
        }

        if (GameResourceIsLeft)
        {
			SetGameStateTo (GameState.Loose);
        }

        return _levelProvider.LevelStats.GameStatus;
    }

    public void ProcessTime()
    {
        if (!_isStarted || _isPaused) return;

        if (IsTimeLevel && _levelProvider.LevelStats.GameStatus == GameState.InProcess && !PauseController.Paused)
        {
            float deltaTime = Time.deltaTime / _timeFactor;
            AppModel.LevelModel.ControllerTimeLeft -= deltaTime;
            // The shown time is clamped at zero, while the controller time may go negative until
            // the check below runs.
            AppModel.LevelModel.ViewTimeLeft = Mathf.Max(0, AppModel.LevelModel.ViewTimeLeft - deltaTime);

            // When time runs out the goal is judged: a lost level if it is not reached.
            if (GameResourceIsLeft)
            {
                ProcessGameState();
                // The status has now left InProcess as Win or Loose, so the guard above stops
                // further ticking.
                AppModel.LevelModel.ControllerTimeLeft = 0;
            }
        }
    }
}
