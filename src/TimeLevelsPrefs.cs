using UnityEngine;

/// <summary>
/// Per timed level, how much its clock is slowed after losses: each loss adds a tenth, a win
/// clears it. Kept in PlayerPrefs as the count of losses.
/// </summary>
public static class TimeLevelsPrefs
{
    private const string LoosesKey = "TimeLevelLooses_";
    private const float FactorPerLoose = 0.1f;

    public static float GetBonusTimeFactor(int level)
    {
        return PlayerPrefs.GetInt(LoosesKey + level, 0) * FactorPerLoose;
    }

    public static void IncreaseBonusTimeFactor(int level)
    {
        PlayerPrefs.SetInt(LoosesKey + level, PlayerPrefs.GetInt(LoosesKey + level, 0) + 1);
        PlayerPrefs.Save();
    }

    public static void ClearBonusTimeFactor(int level)
    {
        PlayerPrefs.DeleteKey(LoosesKey + level);
        PlayerPrefs.Save();
    }
}
