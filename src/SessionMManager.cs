/*
 * Receives SessionM callbacks while enabled: it registers itself in OnEnable and clears the
 * callback in OnDisable. It also survives scene loads. It ignores most notifications. An activity
 * reported as available is presented at once, and an update to unclaimed achievements calls a
 * static callback that other code sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SessionMManager : MonoBehaviour, ISessionMCallback
{
	//ISessionMCallback methods

	public void NotifySessionStateChanged(ISessionM sessionM, SessionState state)
	{
    }

	public void NotifySessionError(ISessionM sessionM, int code, String description)
    {
	}

	public void NotifyActivityPresented(ISessionM sessionM, ActivityType type)
    {
	}

	public void NotifyActivityDismissed(ISessionM sessionM, ActivityType type)
    {
	}

	public void NotifyActivityUnavailable(ISessionM sessionM, ActivityType type)
    {
	}

	public void NotifyActivityAvailable(ISessionM sessionM, ActivityType type)
    {
		// Presents each activity as soon as it is reported available.
		sessionM.PresentActivity(type);
	}

	public void NotifyUserInfoChanged(ISessionM sessionM, IDictionary<string, object> info)
    {
	}

	public void NotifyUnclaimedAchievementDataUpdated(ISessionM sessionM, IAchievementData achievementData)
	{
	    // Nothing to tell until a callback has been set.
	    if (_onAchievementsCountChanged != null)
	        _onAchievementsCountChanged.Invoke();
	}

	public void NotifyUserAction(ISessionM sessionM, UserAction userAction, IDictionary<string, object> data)
    {
	}

    public static void PresentActivity()
    {
        SessionM.GetInstance().PresentActivity(ActivityType.Portal);    
    }

    /// <summary>
    /// Static, so it can be set without a reference to the manager. Setting it again replaces the
    /// old callback.
    /// </summary>
    private static Action _onAchievementsCountChanged;
    public static void SetOnAchievementsCountChangedCallback(Action callback)
    {
        _onAchievementsCountChanged = callback;
    }

    //MonoBehaviour methods
    void OnEnable()
    {
        SessionM.GetInstance().SetCallback(this);
    }

    void OnDisable()
    {
        // Clearing the callback stops SessionM from calling into a disabled object.
        SessionM.GetInstance().SetCallback(null);
    }

    void Awake()
    {
        // Keeps this component's GameObject across scene loads.
        DontDestroyOnLoad(this);
    }
}
