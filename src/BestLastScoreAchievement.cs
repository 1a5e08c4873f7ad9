/*
 * Keeps the latest score from ScoreGainedEvent and compares it with the best and last scores
 * stored in PlayerPrefs. It logs the new-record and better-than-last actions when they apply. When
 * PublishOnDestroy is false, this happens on GameEndedEvent, for wins, or for losses too if
 * PublishOnLoose is set. When PublishOnDestroy is true, it happens once in OnDestroy instead.
 */
using UnityEngine;

public class BestLastScoreAchievement : BaseAchievement
{
    public const string BestScoreKey = "BestScore";
    public const string LastScoreKey = "LastScore";

    private int _score;

    public bool PublishOnLoose;
    public bool PublishOnDestroy;
    public override void Process()
    {
    }

    public override void Init()
    {
        EventsBus.AddEventListener(typeof(ScoreGainedEvent), OnScoreGainedEvent);
        if (!PublishOnDestroy)
        {
            EventsBus.AddEventListener(typeof(GameEndedEvent), OnGameEndedEvent);
        }
    }

    private void OnScoreGainedEvent(IEvent @event)
    {
        _score = (@event as ScoreGainedEvent).NewValue;
    }

    private void PublishAchievementsIfNeed()
    {
        int lastScore = PlayerPrefs.GetInt(LastScoreKey, 0);
        int bestScore = PlayerPrefs.GetInt(BestScoreKey, 0);
        if (_score > bestScore)
        {
            ActionsManager.LogAction(Achievements.NewRecordAchievementId);
            PlayerPrefs.SetInt(BestScoreKey, _score);
        }
        // A stored last score of zero means there was no earlier game. Example: last 400 and score
        // 500 log once; last 0 and score 500 log nothing.
        if (_score > lastScore && lastScore > 0)
        {
            ActionsManager.LogAction(Achievements.BetterThenLastAchievementId);
        }
        PlayerPrefs.SetInt(LastScoreKey, _score);
        // Save writes both values to disk at once.
        PlayerPrefs.Save();
    }
    
    private void OnGameEndedEvent(IEvent @event)
    {
        bool isWin = (@event as GameEndedEvent).IsWin;
        if (PublishOnLoose || isWin)
        {
            PublishAchievementsIfNeed();
        }
    }
    public override void OnDestroy()
    {
        // Removal mirrors Init, where the game-ended listener was added only when PublishOnDestroy
        // is false.
        EventsBus.RemoveEventListener(OnScoreGainedEvent);
        if (!PublishOnDestroy)
        {
            EventsBus.RemoveEventListener(OnGameEndedEvent);
        }
        else
        {
            PublishAchievementsIfNeed();
        }
    }
}
