// Stand-in for the SessionM rewards SDK (SessionM, ISessionM, ISessionMCallback and their types): records and logs the actions logged.
using System;
using System.Collections.Generic;

public enum SessionState
{
    NONE,
    Stopped,
    Started
}

public enum ActivityType
{
    Portal
}

public enum UserAction
{
}

public interface IAchievementData
{
    int GetMpointValue();
}

public interface ISessionM
{
    bool PresentActivity(ActivityType type);
}

/// <summary>The SDK's callbacks to the game.</summary>
public interface ISessionMCallback
{
    void NotifySessionStateChanged(ISessionM sessionM, SessionState state);
    void NotifySessionError(ISessionM sessionM, int code, string description);
    void NotifyActivityPresented(ISessionM sessionM, ActivityType type);
    void NotifyActivityDismissed(ISessionM sessionM, ActivityType type);
    void NotifyActivityUnavailable(ISessionM sessionM, ActivityType type);
    void NotifyActivityAvailable(ISessionM sessionM, ActivityType type);
    void NotifyUserInfoChanged(ISessionM sessionM, IDictionary<string, object> info);
    void NotifyUnclaimedAchievementDataUpdated(ISessionM sessionM, IAchievementData achievementData);
    void NotifyUserAction(ISessionM sessionM, UserAction userAction, IDictionary<string, object> data);
}

/// <summary>
/// A started session with no rewards service behind it: every logged action is recorded in
/// LoggedActions and logged, as is each activity asked for; no achievement is ever unclaimed and no
/// activity can be shown.
/// </summary>
public class SessionM : ISessionM
{
    private static readonly SessionM _instance = new SessionM();
    private ISessionMCallback _callback;

    /// <summary>Each logged action with its count, in order.</summary>
    public readonly List<KeyValuePair<string, int>> LoggedActions = new List<KeyValuePair<string, int>>();

    public static SessionM GetInstance()
    {
        return _instance;
    }

    public SessionState GetSessionState()
    {
        return SessionState.Started;
    }

    public int GetUnclaimedAchievementCount()
    {
        return 0;
    }

    public void LogAction(string action, int count = 1)
    {
        lock (LoggedActions)
        {
            LoggedActions.Add(new KeyValuePair<string, int>(action, count));
        }
        UnityEngine.Debug.Log("SessionM: action " + action + " x" + count);
    }

    public bool PresentActivity(ActivityType type)
    {
        UnityEngine.Debug.Log("SessionM: " + type + " asked for; unavailable");
        if (_callback != null)
        {
            _callback.NotifyActivityUnavailable(this, type);
        }
        return false;
    }

    public bool ShowPortal()
    {
        return PresentActivity(ActivityType.Portal);
    }

    public void SetCallback(ISessionMCallback callback)
    {
        _callback = callback;
    }
}
