/*
 * Runs the finish of a won level before handing over to the ended state. Each ProcessState call
 * first exits on a loss, then activates any special candies still on the field. After that it
 * converts leftover moves or time into activated bonus twists, once. Both of the last two steps
 * hand off to special-candy activation. The WinTwistsCreated flag stops twists being created
 * twice.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using MatchController.CandyFieldStates;

public class GameEndingCandyFieldState : BaseCandyFieldState
{
	public GameEndingCandyFieldState(ICandyField field, ILevelProvider levelProvider) : base(field, levelProvider)
	{
	}

	public override ICandyFieldState ProcessState()
	{
		if (_levelProvider.LevelStats.GameStatus == GameState.Loose)
		{
			return new GameEndedCandyFieldState(_field, _levelProvider);
		}
		if (ActivateAllSpecialCandiesOnField())
		{
			return new SpecialCandiesActivationState(_field, _levelProvider);
		}
		if (!_levelProvider.LevelStats.WinTwistsCreated)
		{
			// Move levels use the remaining moves. Timed levels get one twist per started 5
			// seconds, so 12 seconds gives CeilToInt(2.4) = 3.
			int twistsCount = (!AppModel.LevelModel.Metadata.IsTimeLimitedLevel) ? _levelProvider.LevelStats.LeftMoves : Mathf.CeilToInt(AppModel.LevelModel.ControllerTimeLeft / 5f);
			_levelProvider.LevelStats.WinTwistsCount = twistsCount;
			_levelProvider.LevelStats.WinTwistsCreated = true;
			CreateActivatedTwistsOnField(twistsCount);
			return new SpecialCandiesActivationState(_field, _levelProvider);
		}
		return new GameEndedCandyFieldState(_field, _levelProvider);
	}

	private void CreateActivatedTwistsOnField(int count)
	{
		List<Index2D> indexes = new List<Index2D>();
		for (int i = 0; i < Field.WIDTH; i++)
		{
			for (int j = 0; j < Field.HEIGHT; j++)
			{
				if (_field.Candies.GetItem(i, j) != null)
				{
					Index2D index = new Index2D(i, j);
					indexes.Add(index);
				}
			}
		}
		// A random subset is taken when fewer twists are needed than there are occupied cells.
		// Otherwise every occupied cell becomes a twist, so fewer twists than count may be placed.
		IEnumerable<Index2D> twistIndexes = ((count < indexes.Count) ? DataUtils.GetRandomSubList(indexes, count) : indexes);
		ChangeCandiesCommand changeCandiesCommand = new ChangeCandiesCommand(0);
		foreach (Index2D twistIndex in twistIndexes)
		{
			// Each twist gets a random color and a random orientation, and is flagged as bonus.
			TwistCandy twistCandy = new TwistCandy(CandyColorHelper.GetRandomColor(), (UnityEngine.Random.value > 0.5f) ? Disposition.Vertical : Disposition.Horizontal)
			{
				IsBonus = true
			};
			_field.Candies.SetItem(twistIndex, twistCandy);
			changeCandiesCommand.Append(twistIndex, twistCandy);
			_field.ActivateCandyAtIndex(twistIndex, false);
			_levelProvider.ActionsHub.OnBonusTwistCreated();
		}
		// Each changed candy plays out one unit spent. Timed levels lower view time by 5 seconds,
		// floored at zero, matching the 5-second rate used for the count. Move levels increment
		// CandyMoves and publish the remaining moves.
		if (AppModel.LevelModel.Metadata.IsTimeLimitedLevel)
		{
			changeCandiesCommand.OnCandyChanged += delegate
			{
				AppModel.LevelModel.ViewTimeLeft = Mathf.Max(0f, AppModel.LevelModel.ViewTimeLeft - 5f);
			};
		}
		else
		{
			changeCandiesCommand.OnCandyChanged += delegate
			{
				EventsBus.Publish(new PlayerMovesCountChangedEvent(_levelProvider.LevelStats.TotalMoves - ++_levelProvider.LevelStats.CandyMoves));
			};
		}
		CommandsQueue.Instance.Push(changeCandiesCommand);
		CommandsQueue.Instance.Push(new ActivateSpecialCandiesCommand(LinqExtensions.ToList(twistIndexes)));
	}

	/// <summary>
	/// Every special candy is marked activated and one activation command is queued for all of
	/// them. The result tells ProcessState whether to go to activation.
	/// </summary>
	private bool ActivateAllSpecialCandiesOnField()
	{
		List<Index2D> specialIndexes = new List<Index2D>();
		for (int i = 0; i < Field.WIDTH; i++)
		{
			for (int j = 0; j < Field.HEIGHT; j++)
			{
				ICandy candy = _field.Candies.GetItem(i, j);
				if (candy is ISpecialCandy)
				{
					Index2D index = new Index2D(i, j);
					specialIndexes.Add(index);
					_field.ActivateCandyAtIndex(index, false);
				}
			}
		}
		if (specialIndexes.Count > 0)
		{
			CommandsQueue.Instance.Push(new ActivateSpecialCandiesCommand(specialIndexes));
		}
		return specialIndexes.Count > 0;
	}
}
