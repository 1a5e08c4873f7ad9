/*
 * Clears the command's cells ring by ring around the source, where a ring is every index at one
 * Chebyshev distance from it. The constructor removes the first rings at once along their
 * horizontal edges. ProcessWork then removes one ring every 0.06 seconds: first all vertical rings
 * from zero outward, then the remaining horizontal ones. The work is done when the base count is
 * met and both ring counters have passed the largest distance found.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CrossTwistRemoveCandiesSubWork : BaseRemoveCandiesSubWork
{
	private int _nextYPositionFromTwist;

	private int _nextXPositionFromTwist;

	private int _maxYPositionFromTwist;

	private int _maxXPositionFromTwist;

	private float _timeoutToRemove;

	public override bool IsDone
	{
		get
		{
			return base.IsDone && _nextYPositionFromTwist > _maxYPositionFromTwist && _nextXPositionFromTwist > _maxXPositionFromTwist;
		}
	}

	public CrossTwistRemoveCandiesSubWork(ICandyFieldView fieldView, DestroyItemsCommand command, int firstBlowRadius)
		: base(fieldView, command)
	{
		CalcMaxPositionFormSource();
		for (int i = 0; i < firstBlowRadius; i++)
		{
			RemoveCandies(i, true);
		}
		// Set after the loop because each RemoveCandies call resets the timer to 0.06; this way
		// the first timed ring waits 0.4 seconds.
		_timeoutToRemove = 0.4f;
	}

	private void CalcMaxPositionFormSource()
	{
		Index2D source = Command.Source.SourceIndex;
		Command.CandyIndexes.ForEach(delegate(Index2D index)
		{
			UpdateMaxPositionFromSource(index, source);
		});
		Command.CellsToRemove.ForEach(delegate(KeyValuePair<Index2D, ICell> record)
		{
			UpdateMaxPositionFromSource(record.Key, source);
		});
	}

	private void UpdateMaxPositionFromSource(Index2D index, Index2D source)
	{
		// Both values are the same distance. For source (3,3) and index (5,4) it is max(2,1) = 2.
		int xPositionFromSource = Mathf.Max(Mathf.Abs(index.x - source.x), Mathf.Abs(index.y - source.y));
		int yPositionFromSource = Mathf.Max(Mathf.Abs(index.x - source.x), Mathf.Abs(index.y - source.y));
		if (yPositionFromSource > _maxYPositionFromTwist)
		{
			_maxYPositionFromTwist = yPositionFromSource;
		}
		if (xPositionFromSource > _maxXPositionFromTwist)
		{
			_maxXPositionFromTwist = xPositionFromSource;
		}
	}

	private void RemoveCandies(int positionFromTwist, bool horisontal)
	{
		List<Index2D> indexes = IndexesToRemove(positionFromTwist, horisontal);
		if (indexes != null)
		{
			indexes.ForEach(delegate(Index2D index)
			{
				RemoveCandyWithCellsIfExists(index, null);
			});
		}
		_timeoutToRemove = 0.06f;
		if (horisontal)
		{
			_nextXPositionFromTwist = positionFromTwist + 1;
		}
		else
		{
			_nextYPositionFromTwist = positionFromTwist + 1;
		}
	}

	private List<Index2D> IndexesToRemove(int positionFromTwist, bool horisontal)
	{
		// Ring zero is the source alone, whichever direction is asked for.
		if (positionFromTwist == 0)
		{
			List<Index2D> sourceOnly = new List<Index2D>();
			sourceOnly.Add(Command.Source.SourceIndex);
			return sourceOnly;
		}
		Index2D twistIndex = Command.Source.SourceIndex;
		List<Index2D> indexes = Command.CandyIndexes.FindAll((Index2D index) => IndexInPositionFromCandy(positionFromTwist, index, twistIndex, horisontal));
		// Cell indexes are added only when no candy index already covers them.
		indexes.AddRange(LinqExtensions.Select(Command.CellsToRemove.FindAll((KeyValuePair<Index2D, ICell> pair) => !indexes.Contains(pair.Key) && IndexInPositionFromCandy(positionFromTwist, pair.Key, twistIndex, horisontal)), (KeyValuePair<Index2D, ICell> pair) => pair.Key));
		return indexes;
	}

	private static bool IndexInPositionFromCandy(int deltaPos, Index2D checkIndex, Index2D candyIndex, bool horisontal)
	{
		int dx = Mathf.Abs(checkIndex.x - candyIndex.x);
		int dy = Mathf.Abs(checkIndex.y - candyIndex.y);
		// For distance 2 around (3,3), the horizontal pass takes (5,4) and (1,2), and the vertical
		// pass takes (4,5). Corners such as (5,5) fall in both passes; the second time, the candy
		// slot is already empty.
		return (dx == deltaPos && dy <= deltaPos && horisontal) || (dy == deltaPos && dx <= deltaPos && !horisontal);
	}

	public override void ProcessWork()
	{
		base.ProcessWork();
		if (_nextYPositionFromTwist <= _maxYPositionFromTwist || _nextXPositionFromTwist <= _maxXPositionFromTwist)
		{
			_timeoutToRemove -= Time.deltaTime;
			if (!(_timeoutToRemove > 0f))
			{
				// Vertical rings are worked through first. Horizontal ones then resume from where
				// the constructor stopped.
				bool horisontal = _nextYPositionFromTwist > _maxYPositionFromTwist;
				RemoveCandies(horisontal ? _nextXPositionFromTwist : _nextYPositionFromTwist, horisontal);
			}
		}
	}
}
