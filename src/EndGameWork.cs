/*
 * Stores the level result, score and star count in GameplaySettings, opens the end-of-level popup
 * and finishes at once. On a loss, it shows the last-chance popup if that chance is unused, and
 * otherwise the fail popup. On a win, it publishes LevelFinishedEvent, logs the finish and shows
 * the completion popup.
 */
using System.Linq;
using UnityEngine;

public class EndGameWork : BaseFieldWork
{
	public EndGameWork(ICandyFieldView fieldView, EndGameCommand command) : base(fieldView, command)
	{
		_isDone = true;
		GameplaySettings.CurrentLevelResult = command.LevelStats;
		GameplaySettings.TotalScore = command.TotalScore;
		GameplaySettings.Stars = LevelStarsHelper.StarsFromScore(command.TotalScore, AppModel.LevelModel.Metadata.ScoreTargets);
		if (!command.IsWin)
		{
			if (!command.LevelStats.LastChanceUsed)
			{
				WindowManager.Instance.ShowWidget<PopupLastChance>();
			}
			else
			{
				WindowManager.Instance.ShowWidget<PopupFail>();
			}
		}
		else
		{
			EventsBus.Publish(new LevelFinishedEvent(command.TotalScore, GameplaySettings.Stars));
			ActionsManager.LogAction("level_finished");
			if (Achievements.LevelsIndexForLevelFinishedAchievement.Contains(GameplaySettings.Level))
			{
				ActionsManager.LogAction("level_finished_" + GameplaySettings.Level);
			}
			WindowManager.Instance.ShowWidget<PopupCompletion>();
		}
	}
}
