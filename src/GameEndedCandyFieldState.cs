/*
 * Holds the field after the game ends: construction queues the end-game command and starts
 * listening for booster applications. A Moves booster on a move-limited level, or a Time booster
 * on a timed level, adds resources, sets the status back to Game and marks last chance used.
 * ProcessState keeps returning this state until that happens, then moves to waiting for actions.
 * The listener is removed in OnDestroy.
 */
using UnityEngine;
using MatchController.CandyFieldStates;

public class GameEndedCandyFieldState : BaseCandyFieldState
{
	private bool _bonusResourceAdded;

	public GameEndedCandyFieldState(ICandyField field, ILevelProvider levelProvider) : base(field, levelProvider)
	{
		CommandsQueue.Instance.Push(new EndGameCommand(_levelProvider.LevelStats, _levelProvider.ActionsHub.Score));
		EventsBus.AddEventListener(typeof(ApplyBoosterEvent), OnApplyBoosterEvent);
	}

	public override void OnDestroy()
	{
		EventsBus.RemoveEventListener(OnApplyBoosterEvent);
		base.OnDestroy();
	}

	public override ICandyFieldState ProcessState()
	{
		if (!_bonusResourceAdded)
		{
			return this;
		}
		return new WaitingActionCandyFieldState(_field, _levelProvider);
	}

	private void OnApplyBoosterEvent(IEvent @event)
	{
		ApplyBoosterEvent applyBoosterEvent = @event as ApplyBoosterEvent;
		switch (applyBoosterEvent.Booster)
		{
		case Boosters.Moves:
			if (!AppModel.LevelModel.Metadata.IsTimeLimitedLevel)
			{
				// Ad-granted boosters give 3 moves and others give 5; timed levels get 10 or 15
				// seconds the same way.
				_levelProvider.LevelStats.TotalMoves += (applyBoosterEvent.IsFreeFromAd ? 3 : 5);
				EventsBus.Publish(new PlayerMovesCountChangedEvent(_levelProvider.LevelStats.LeftMoves));
				OnLastChanceActivated();
			}
			if (applyBoosterEvent.Callback != null)
			{
				// The callback receives true only when the booster matched the level type and was
				// applied.
				applyBoosterEvent.Callback(!AppModel.LevelModel.Metadata.IsTimeLimitedLevel);
			}
			break;
		case Boosters.Time:
			if (AppModel.LevelModel.Metadata.IsTimeLimitedLevel)
			{
				float bonusTime = applyBoosterEvent.IsFreeFromAd ? 10 : 15;
				AppModel.LevelModel.ControllerTimeLeft += bonusTime;
				AppModel.LevelModel.ViewTimeLeft += bonusTime;
				OnLastChanceActivated();
			}
			if (applyBoosterEvent.Callback != null)
			{
				applyBoosterEvent.Callback(AppModel.LevelModel.Metadata.IsTimeLimitedLevel);
			}
			break;
		}
	}

	private void OnLastChanceActivated()
	{
		_bonusResourceAdded = true;
		_levelProvider.LevelStats.GameStatus = GameState.Game;
		_levelProvider.LevelStats.LastChanceUsed = true;
	}
}
