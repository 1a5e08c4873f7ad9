/*
 * Logs playtime milestones, measured from a static start time that all instances share. Each
 * periodic Process call compares the elapsed Time.time with the thresholds in list order. It logs
 * each one reached and remembers the first one not yet reached, so none is logged twice. A
 * negative start time means the clock is stopped, and then Process does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameTimeAchievement : BaseAchievement
{
    /// <summary>
    /// The list must be in ascending order of Value, because the scan stops at the first threshold
    /// not yet reached.
    /// </summary>
    [SerializeField]
    private List<TimeAchievementInfo> _achievements;

    [System.Serializable]
    public class TimeAchievementInfo
    {
        public float Value;
        public string Id;

        public TimeAchievementInfo(float value, string id)
        {
            Value = value;
            Id = id;
        }
    }

    private int _notGainedAchievementIndex;

    public bool Autostart = true;
    
    /// <summary>
    /// Shared by all instances: Init on any instance with Autostart restarts the clock for all of
    /// them.
    /// </summary>
    private static float _startTime = -1f;

    public static void StartAchievement()
    {
        _startTime = Time.time;
    }

    public static void StopAchievement()
    {
        _startTime = -1f;
    }

    public override void Process()
    {
        if (_startTime < 0f)
        {
            return;
        }
        float gameTime = Time.time - _startTime;
        // Example: with thresholds 60 and 120 and 130 seconds elapsed, one pass logs both and
        // leaves the index at 2.
        for (var i = _notGainedAchievementIndex; i < _achievements.Count; i++)
        {
            TimeAchievementInfo achievementInfo = _achievements[i];
            if (gameTime >= achievementInfo.Value)
            {
                _notGainedAchievementIndex = i + 1;
                ActionsManager.LogAction(achievementInfo.Id);
            }
            else
            {
                break;
            }
        }
    }
    public override void Init()
    {
        _notGainedAchievementIndex = 0;
        // With Autostart off, the clock stays as it was, and only StartAchievement starts it.
        if (Autostart)
        {
            StartAchievement();
        }
    }

    public override void OnDestroy()
    {
    }
}
