/*
 * Each public method passes an event name and its arguments to Log, which joins them into one
 * debug log line; the methods keep no state, so they can be called in any order.
 */
using UnityEngine;

/// <summary>
/// Analytics events; each is written to the log.
/// </summary>
public static class Statistic
{
    private static void Log(string name, params object[] values)
    {
        // For example, LevelStarted(5, "Neutral", true) writes "Statistic: LevelStarted 5,
        // Neutral, True"; an event with no values, such as AddMoneyPressed, leaves a trailing
        // space after its name.
        Debug.Log("Statistic: " + name + " " + string.Join(", ", values));
    }

    public static void LevelStarted(int level, string policy, bool first)
    {
        Log("LevelStarted", level, policy, first);
    }

    /// <summary>
    /// Values are logged in parameter order with no names, so reordering the arguments changes what
    /// each position in the line means.
    /// </summary>
    public static void LevelFinished(int level, int time, int moves, int looses, int score, int stars, string policy)
    {
        Log("LevelFinished", level, time, moves, looses, score, stars, policy);
    }

    public static void LevelLoosed(int level, int time, int moves, int looses, string policy)
    {
        Log("LevelLoosed", level, time, moves, looses, policy);
    }

    public static void LevelRestarted(int level, string policy)
    {
        Log("LevelRestarted", level, policy);
    }

    public static void LastChanceUsed(int level, string policy, bool bought)
    {
        Log("LastChanceUsed", level, policy, bought);
    }

    public static void BoosterUsed(string booster, int level, string policy)
    {
        Log("BoosterUsed", booster, level, policy);
    }

    public static void FirstTimeWindowOpened(string window)
    {
        Log("FirstTimeWindowOpened", window);
    }

    public static void CustomEvent(string name)
    {
        Log("CustomEvent", name);
    }

    public static void AddMoneyPressed()
    {
        Log("AddMoneyPressed");
    }

    public static void BuyMoneyPressed(int amount)
    {
        Log("BuyMoneyPressed", amount);
    }

    public static void MoneyPurchasheNotValid(string package)
    {
        Log("MoneyPurchasheNotValid", package);
    }

    /// <summary>
    /// The caller supplies the show count and variant index; Log only formats them.
    /// </summary>
    public static void Rating(bool rated, int level, int showCount, int abIndex)
    {
        Log("Rating", rated, level, showCount, abIndex);
    }

    public static void SocialConnectPressed()
    {
        Log("SocialConnectPressed");
    }

    public static void SocialConnected(string network)
    {
        Log("SocialConnected", network);
    }

    public static void SocialLogOut()
    {
        Log("SocialLogOut");
    }
}
