/*
 * Holds global game state: plain static fields for the current level, score and chapter, plus
 * settings backed by PlayerPrefs. Each persisted flag is stored as 1 or 0 and saved at once on
 * every set. Music and sound default to on, bonuses default to on per id, and social gold defaults
 * to off. Only music and sound changes raise OnSettingChanged.
 */
using System;
using UnityEngine;

public static class GameplaySettings
{
	public static LevelStats CurrentLevelResult;
	public static int TotalScore;
	public static int Stars;

	public static int Level { get; set; }

	public static LevelInfo LastLevelInfo;

	public static int Chapter;

	public static event Action OnSettingChanged;

	public static bool IsDebug = true;

	public static int Daily = 2;

	private const string IsMusicOnKey = "IsMusicOn";
	public static bool IsMusicOn
	{
		get { return PlayerPrefs.GetInt(IsMusicOnKey, 1) == 1; }
		set
		{
			PlayerPrefs.SetInt(IsMusicOnKey, value ? 1 : 0);
			PlayerPrefs.Save();
			if (OnSettingChanged != null)
				OnSettingChanged();
		}
	}

	private const string IsSoundOnKey = "IsSoundOn";
	public static bool IsSoundOn
	{
		get { return PlayerPrefs.GetInt(IsSoundOnKey, 1) == 1; }
		set
		{
			PlayerPrefs.SetInt(IsSoundOnKey, value ? 1 : 0);
			PlayerPrefs.Save();
			if (OnSettingChanged != null)
				OnSettingChanged();
		}
	}

    private const string IsBonusOnKey = "IsBonusOn_";
	/// <summary>
	/// Each bonus has its own key, the prefix plus the id, so bonus id bonus2 is kept under
	/// IsBonusOn_bonus2.
	/// </summary>
	public static bool IsBonusOn(string bonusId)
	{
		return PlayerPrefs.GetInt(IsBonusOnKey + bonusId, 1) == 1;
	}
	public static void SetBonusState(string bonusId, bool value)
	{
		PlayerPrefs.SetInt(IsBonusOnKey + bonusId, value ? 1 : 0);
		PlayerPrefs.Save();
	}

	private const string IsSocialGoldGainedKey = "IsSocialGoldGained";
	public static bool IsSocialGoldGained
	{
		get { return PlayerPrefs.GetInt(IsSocialGoldGainedKey, 0) == 1; }
		set
		{
			PlayerPrefs.SetInt(IsSocialGoldGainedKey, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	private const string LastPlayedLevelKey = "LastPlayedLevelKey";
	public static int LastPlayedLevel
	{
		// While no value is saved, each read falls back to GameDbController's last unlocked level
		// index.
		get { return PlayerPrefs.GetInt(LastPlayedLevelKey, GameDbController.Instance.GetLastUnlockedLevelIndex()); }
		set
		{
			PlayerPrefs.SetInt(LastPlayedLevelKey, value);
			PlayerPrefs.Save();
		}
	}
}
