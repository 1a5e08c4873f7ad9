/*
 * Resolves matches on the field, using combinations passed in or else searching the whole field.
 * Matched candies are removed or activated, and cells at and around the matches are cleared.
 * Everything is scored, and removal, activation and score commands are queued together. Matches
 * that form a special candy add an entry to the field's spawn queue. Processing then goes to
 * special-candy activation if anything was activated, to filling otherwise, or to the end state
 * when nothing matched.
 */
using System.Linq;
using System.Collections.Generic;
using MatchController.CandyFieldStates;

public class MatchingCandyFieldState : BaseCandyFieldState
{
	/// <summary>
	/// Null means the whole field is searched when the state is processed.
	/// </summary>
	private List<ICombinationInfo> _combinations;

	public MatchingCandyFieldState(ICandyField field, ILevelProvider levelProvider, List<ICombinationInfo> combinations = null) : base(field, levelProvider)
	{
		_combinations = combinations;
	}

	public override ICandyFieldState ProcessState()
	{
		List<ICombinationInfo> matches = _combinations ?? MatchesFinder.FindAllMatches(_field, 0, 0, Field.WIDTH, Field.HEIGHT);
		if (matches.Count > 0)
		{
			ProcessMatches(matches);
			if (_field.ActivatedSpecialCandies.Count > 0)
			{
				return new SpecialCandiesActivationState(_field, _levelProvider);
			}
			return new FillingCandiesState(_field, _levelProvider);
		}
		return GetActualEndState();
	}

	private void ProcessMatches(List<ICombinationInfo> matches)
	{
		DestroyItemsCommand removeCommand = new DestroyItemsCommand(null);
		ActivateSpecialCandiesCommand activationCommand = new ActivateSpecialCandiesCommand();
		AddScoreCommand addScoreCommand = new AddScoreCommand();
		List<Index2D> checkCellIndexes = new List<Index2D>();
		foreach (ICombinationInfo match in matches)
		{
			int score = _levelProvider.ActionsHub.OnCandiesMatched(match);
			// The color of the match's first candy, or null when it is not colored, is attached to
			// the score entry.
			CandyColors? color = (_field.Candies.GetItem(match.MatchIndexes.First()) as BaseColoredCandy)?.Color;
			addScoreCommand.Append(CandyFactory.GetCenterPositionFromMatch(_field, match), score, 0f, color);
			RemoveAndActivateCandiesInMatch(match, checkCellIndexes, activationCommand, removeCommand);
			QueueSpecialCandySpawnIfNeed(match, removeCommand);
		}
		// Cells at every matched index, including locked or empty ones, are removed, then those
		// around them. All removed cells go into the destroy command and are scored.
		List<KeyValuePair<Index2D, ICell>> removedCells = RemoveCellsInIndexes(checkCellIndexes);
		HashSet<Index2D> aroundIndexes = GetAroundIndexes(checkCellIndexes);
		removedCells.AddRange(RemoveCellsArround(aroundIndexes));
		removeCommand.AppendCells(removedCells);
		GetScoresForRmeovedCells(removedCells);
		// Bows next to the matches are removed and scored only while any bow is on scene.
		if (_levelProvider.LevelStats.BowsCountAtScene > 0)
		{
			List<Index2D> removedBows = RemoveBowsArround(aroundIndexes);
			removedBows.ForEach(delegate(Index2D index)
			{
				addScoreCommand.Append(index, _levelProvider.ActionsHub.OnBowRemoved());
			});
			removeCommand.AppendCandies(removedBows);
		}
		CommandsQueue.Instance.Push(new ParallelCommand(removeCommand, activationCommand, addScoreCommand));
	}

	private void RemoveAndActivateCandiesInMatch(ICombinationInfo match, List<Index2D> checkCellIndexes, ActivateSpecialCandiesCommand activationCommand, DestroyItemsCommand removeCommand)
	{
		foreach (Index2D matchIndex in match.MatchIndexes)
		{
			checkCellIndexes.Add(matchIndex);
			ICandy candy = _field.Candies.GetItem(matchIndex);
			ICell cell = _field.Cells.GetItem(matchIndex);
			// Locked cells and empty indexes keep their candy, but their index was already
			// recorded for the cell checks.
			if (cell.IsLockedForActions || candy == null)
			{
				continue;
			}
			// Special candies are activated instead of removed.
			if (candy is ISpecialCandy)
			{
				_field.ActivateCandyAtIndex(matchIndex, false);
				activationCommand.Append(matchIndex);
				continue;
			}
			// Only Match3 removals are recorded in the destroy command. Candies in other
			// combinations are still removed from the model.
			if (match.CombinationType == CandyCombinations.Match3)
			{
				removeCommand.AppendCandies(matchIndex);
			}
			RemoveCandy(matchIndex);
		}
	}

	private void QueueSpecialCandySpawnIfNeed(ICombinationInfo match, DestroyItemsCommand removeCommand)
	{
		ICandy candy = CandyFactory.CreateCandyFromMatch(match);
		if (candy != null)
		{
			_levelProvider.LevelStats.OnCandyCreated(candy);
			Index2D specialIndex = CandyFactory.GetCenterPositionFromMatch(_field, match);
			List<Index2D> indexes = new List<Index2D>();
			foreach (Index2D matchIndex in match.MatchIndexes)
			{
				// Matched candies that are not special become the spawn's source indexes.
				if (!(_field.Candies.GetItem(matchIndex) is ISpecialCandy))
				{
					indexes.Add(matchIndex);
				}
			}
			// If a cross candy already sits at the spawn point, its ActivationIndex is advanced.
			if (_field.Candies.GetItem(specialIndex) is CrossCandy)
			{
				(_field.Candies.GetItem(specialIndex) as CrossCandy).ActivationIndex++;
			}
			// Source indexes on locked cells are dropped, except the spawn point itself.
			_field.SpawnCandyQueue.Add(new SpawnSpecialCandyInfo(candy, specialIndex, indexes.FindAll((Index2D index) => index == specialIndex || !_field.Cells.GetItem(index).IsLockedForActions)));
		}
	}
}
