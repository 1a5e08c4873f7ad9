/*
 * Batches achievement counters. IncreaseAchievement adds to a named counter in a static
 * dictionary. Each Process call logs only the increase since the last send for each counter. Init
 * and OnDestroy clear the dictionary, so counts not processed first are dropped.
 * AchievemntsService calls Process before OnDestroy for this reason.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TimeDelayedAchiements : BaseAchievement
{
    public TimeDelayedAchiements()
    {
    }

    // Action name, count current, count last sended and logged   
    private static readonly Dictionary<string, AchievementInfo> AchievementValues = new Dictionary<string, AchievementInfo>();

    private void ProcessLogActions(string actionName, int currentValue, ref int lastSended)
    {
        // Example: Current 7 and LastSended 4 log the action with a count of 3 and set LastSended
        // to 7. Equal values log nothing.
        if (currentValue > lastSended)
        {
            ActionsManager.LogAction(actionName, currentValue - lastSended);
        }
        lastSended = currentValue;
    }

    public override void Process()
    {
        foreach (var key in AchievementValues.Keys)
        {
            AchievementInfo achievementInfo = AchievementValues[key];
            // AchievementInfo is a class, so passing its field by ref updates the stored entry.
            ProcessLogActions(key, achievementInfo.Current, ref achievementInfo.LastSended);
        }
    }

    public override void Init()
    {
        AchievementValues.Clear();
    }

    public override void OnDestroy()
    {
        AchievementValues.Clear();
    }

    private class AchievementInfo
    {
        public int LastSended;
        public int Current;
    }

    /// <summary>
    /// An unknown id gets a new entry that starts at zero, and deltaValue is added to it.
    /// </summary>
    public static void IncreaseAchievement(string achievementId, int deltaValue = 1)
    {
        if (!AchievementValues.ContainsKey(achievementId))
        {
            AchievementValues.Add(achievementId, new AchievementInfo());
        }
        AchievementValues[achievementId].Current += deltaValue;
    }


}
