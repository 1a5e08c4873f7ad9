/*
 * Removes candies and cells in square rings that spread out from the command's source index. The
 * constructor finds the farthest ring and removes ring 0 at once. ProcessWork then removes the
 * next ring each time a short timeout runs out. The work is done when the base removal is done and
 * every ring up to the farthest has been removed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TwistRemoveCandiesSubWork : BaseRemoveCandiesSubWork
{
	//Twist-magic variables
	private int _nextPositionFromTwist;
	private int _maxPositionFromTwist;
	private float _timeoutToRemove;
	
	public TwistRemoveCandiesSubWork(ICandyFieldView fieldView, DestroyItemsCommand command) : base(fieldView, command)
	{
		CalcMaxPositionFormTwist();
		RemoveCandiesAndCells(0);
		// Set after the first ring, so the gap before ring 1 is 0.25 seconds instead of the 0.05
		// that RemoveCandiesAndCells just set.
		_timeoutToRemove = 0.25f;
	}	

	private void CalcMaxPositionFormTwist()
	{
		Index2D sourceIndex = Command.Source.SourceIndex;
		Command.CandyIndexes.ForEach(delegate(Index2D index) 
		{
			UpdateMaxPositionFromTwist(index, sourceIndex);
		});
		Command.CellsToRemove.ForEach(delegate(KeyValuePair<Index2D, ICell> record) 
		{
			UpdateMaxPositionFromTwist(record.Key, sourceIndex);
		});
	}

	private void UpdateMaxPositionFromTwist(Index2D index, Index2D sourceIndex)
	{
		// Chebyshev distance. Example: source (3,3) and index (5,2) give max(2,1) = 2.
		int pos = Mathf.Max(Mathf.Abs(index.x - sourceIndex.x), Mathf.Abs(index.y - sourceIndex.y));
		if (pos > _maxPositionFromTwist)
		{
			_maxPositionFromTwist = pos;
		}
	}

	private void RemoveCandiesAndCells(int positionFromTwist)
	{
		List<Index2D> indexes = IndexesToRemove(positionFromTwist);
		indexes.ForEach(delegate(Index2D index) 
		{
			RemoveCandyWithCellsIfExists(index);
		});
		_timeoutToRemove = 0.05f;
		_nextPositionFromTwist = positionFromTwist + 1;
	}

	private List<Index2D> IndexesToRemove(int positionFromTwist)
	{
		if (positionFromTwist == 0)
		{
			// Ring 0 is the source alone, even if the source is in neither list.
			return new List<Index2D> { Command.Source.SourceIndex };
		}
		Index2D twistIndex = Command.Source.SourceIndex;
		List<Index2D> indexes = Command.CandyIndexes.FindAll(index => IndexInPositionFromCandy(positionFromTwist, index, twistIndex));
		
		// Cell indexes already taken from the candy list are skipped, so no index is removed twice
		// in one ring.
		indexes.AddRange(Command.CellsToRemove.FindAll(pair => !indexes.Contains(pair.Key) && IndexInPositionFromCandy(positionFromTwist, pair.Key, twistIndex)).Select(pair => pair.Key));
		return indexes;
	}

	private static bool IndexInPositionFromCandy(int deltaPos, Index2D checkIndex, Index2D candyIndex)
	{
		int deltaX = Mathf.Abs(checkIndex.x - candyIndex.x);
		int deltaY = Mathf.Abs(checkIndex.y - candyIndex.y);
		// True for indexes on the square border exactly deltaPos from the centre. Example: a
		// deltaPos of 1 gives the eight neighbours.
		return (deltaX == deltaPos && deltaY <= deltaPos) || (deltaY == deltaPos && deltaX <= deltaPos);
	}

	public override void ProcessWork()
	{
		base.ProcessWork();
		// Nothing remains once the next ring is past the farthest one.
		if (_nextPositionFromTwist > _maxPositionFromTwist)
		{
			return;
		}
		// After the first gap, each later ring comes once 0.05 seconds of frame time have passed.
		_timeoutToRemove -= Time.deltaTime;
		if (_timeoutToRemove > 0)
		{
			return;
		}
		RemoveCandiesAndCells(_nextPositionFromTwist);
	}

	public override bool IsDone
	{
		get { return base.IsDone && _nextPositionFromTwist > _maxPositionFromTwist; }
	}
}
