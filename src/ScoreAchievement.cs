/*
 * Logs score milestones as the score rises. Each ScoreGainedEvent compares the new total with the
 * thresholds in list order and logs every one reached. It keeps the index of the first threshold
 * not reached, so none is logged twice. Init resets that index and subscribes; OnDestroy
 * unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScoreAchievement : BaseAchievement
{
    /// <summary>
    /// The list must be in ascending order of Value, because the scan stops at the first threshold
    /// above the score.
    /// </summary>
    [SerializeField]
    private List<ScoreAchievementInfo> _achievements;

    [System.Serializable]
    public class ScoreAchievementInfo
    {
        public int Value;
        public string Id;

        public ScoreAchievementInfo(int value, string id)
        {
            Value = value;
            Id = id;
        }
    }

    private int _notGainedAchievementIndex;

    public override void Process()
    {
    }

    public override void Init()
    {
        _notGainedAchievementIndex = 0;
        EventsBus.AddEventListener(typeof(ScoreGainedEvent), OnScoreGainedEvent);
    }

    private void OnScoreGainedEvent(IEvent @event)
    {
        int currentValue = (@event as ScoreGainedEvent).NewValue;
        // Example: with thresholds 1000, 5000 and 10000, a new score of 6000 logs the first two
        // and leaves the index at 2.
        for (var i = _notGainedAchievementIndex; i < _achievements.Count; i++)
        {
            ScoreAchievementInfo achievementInfo = _achievements[i];
            if (currentValue >= achievementInfo.Value)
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

    public override void OnDestroy()
    {
        EventsBus.RemoveEventListener(OnScoreGainedEvent);
    }
}
