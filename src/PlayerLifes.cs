/*
 * Tracks the player's lives in PlayerPrefs together with a timestamp that drives timed restoring.
 * The Lifes setter clamps to the range 0 to LifesMax and stamps the current time when the count
 * leaves full. RestoreLifes then moves that stamp forward by whole restore periods.
 * TimeToFullLifesRestore reads and writes the same stored pair, and UpdateLifesAction fires after
 * changes.
 */
using System;
using System.Globalization;
using UnityEngine;

public static class PlayerLifes
{
	private const string AdditionalLifesKey = "AdditionalLifesKey";
	private const string LastUpdateLivesKey = "LastUpdateLives";
	private const string LifesKey = "Lifes";

	public const int DefaultMaxLifes = 5;
	public static int LifesMax
	{
		get
		{
			// The cap is 5 plus the stored extra count; SetExtraLifes replaces that count and
			// AppendExtraLifes adds to it.
			return DefaultMaxLifes + PlayerPrefs.GetInt(AdditionalLifesKey, 0);
		}
	}
	public static void SetExtraLifes(int amount)
	{
		PlayerPrefs.SetInt(AdditionalLifesKey, amount);
		PlayerPrefs.Save();
	}
	public static void AppendExtraLifes(int amount)
	{
		PlayerPrefs.SetInt(AdditionalLifesKey, amount + PlayerPrefs.GetInt(AdditionalLifesKey, 0));
		PlayerPrefs.Save();
	}
	public static void RestoreLifes(int lifesCount)
	{
		int lastLifes = Lifes;
		Lifes += lifesCount;

		// At full, the addition changed nothing, and the restore clock is left where it was.
		if (lastLifes == LifesMax)
			return;

		// The stamp advances one period per restored life. With a 10:00 stamp, a 10:50 clock and
		// 30-minute periods, one life moves the stamp to 10:30, keeping 20 minutes toward the next
		// life. A result in the future, or more than one period behind now, is replaced by now.
		DateTime restoredTime = LastLifesUpdateTime + new TimeSpan(
			OneLifeRestoreTime.Hours * lifesCount, 
			OneLifeRestoreTime.Minutes * lifesCount,
			OneLifeRestoreTime.Seconds * lifesCount);
		var now = DateTime.Now;
		if (restoredTime > now || now - restoredTime > OneLifeRestoreTime)
			restoredTime = now;

		PlayerPrefs.SetString(LastUpdateLivesKey, restoredTime.ToString("s"));
		PlayerPrefs.Save();

		if (UpdateLifesAction != null)
			UpdateLifesAction();
	}

	/// <summary>
	/// Gives back the lives whose restore periods have passed; 65 minutes with a 30 minute period
	/// restores 2. Called every frame, whatever is on screen.
	/// </summary>
	public static void RestoreElapsedLifes()
	{
		if (Lifes >= LifesMax)
			return;
		int lifesCount = (int) (TimeFromLastLifesUpdate.TotalSeconds / OneLifeRestoreTime.TotalSeconds);
		if (lifesCount > 0)
			RestoreLifes(lifesCount);
	}

	public static TimeSpan OneLifeRestoreTime = new TimeSpan(0, 30, 0);
	public static Action UpdateLifesAction;

	public static int Lifes
	{
		get
		{
			// No saved count reads as full.
			return PlayerPrefs.GetInt(LifesKey, LifesMax);
		}

		set
		{
			var lastLifes = Lifes;
			value = Mathf.Clamp(value, 0, LifesMax);
			if (lastLifes != value)
			{
				// Leaving full starts the restore clock from now.
				if (lastLifes == LifesMax)
					PlayerPrefs.SetString(LastUpdateLivesKey, DateTime.Now.ToString("s"));
				PlayerPrefs.SetInt(LifesKey, value);
				PlayerPrefs.Save();
			}

			if (UpdateLifesAction != null)
				UpdateLifesAction();
		}
	}

	public static double TimeToFullLifesRestore
	{
		get
		{
			if (Lifes == LifesMax)
				return 0;

			var seconds = TimeFromLastLifesUpdate.TotalSeconds;
			// With 3 of 5 lives, 10 minutes since the stamp and a 30-minute period, this gives
			// 3600 - 600 = 3000 seconds.
			var totalFullRestoreTime = OneLifeRestoreTime.TotalSeconds * (LifesMax - Lifes);
			return totalFullRestoreTime - seconds;
		}

		set
		{
			if (Lifes == LifesMax)
				return;

			PlayerPrefs.SetString(LastUpdateLivesKey, DateTime.Now.ToString("s"));
			// Works backward from the seconds left. 2700 seconds with 1800-second periods gives 2
			// missing lives and 900 seconds already elapsed, so the stamp goes 15 minutes back and
			// the getter returns 2700 again. The count is written directly, bypassing the Lifes
			// setter.
			var resotoredLifesCount = Mathf.CeilToInt((float)(value / OneLifeRestoreTime.TotalSeconds));
			var restSecond = (OneLifeRestoreTime.TotalSeconds - ((int)value % (int)OneLifeRestoreTime.TotalSeconds)) % OneLifeRestoreTime.TotalSeconds;
			PlayerPrefs.SetInt(LifesKey, LifesMax - resotoredLifesCount);
			PlayerPrefs.SetString(LastUpdateLivesKey, DateTime.Now.AddSeconds(-restSecond).ToString("s"));
			if (UpdateLifesAction != null)
				UpdateLifesAction();
		}
	}

	public static DateTime LastLifesUpdateTime
	{
		get
		{
			// Stored in the sortable form, which reads the same in every culture; a time stored in
			// the current culture's form before is read with that culture. No saved value reads as
			// now, giving zero elapsed time.
			var saved = PlayerPrefs.GetString(LastUpdateLivesKey, DateTime.Now.ToString("s"));
			DateTime time;
			return DateTime.TryParseExact(saved, "s", CultureInfo.InvariantCulture, DateTimeStyles.None, out time) ? time : DateTime.Parse(saved);
		}
	}

	public static TimeSpan TimeFromLastLifesUpdate
	{
		get
		{
			return DateTime.Now - LastLifesUpdateTime;
		}
	}
}
