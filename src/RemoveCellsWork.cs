/*
 * Animates the removal of the cells listed in the command; each entry pairs a field index with the
 * child cell to remove there. For each child view it finds, it starts a tween. The tween's
 * callback destroys the child, counts it, and publishes a target update for jelly, star jelly,
 * lock, ice or popcorn cells.
 */
using System.Collections.Generic;
using UnityEngine;

public class RemoveCellsWork : BaseFieldWork
{
	private int _count;
	private int _total;

	public RemoveCellsWork(ICandyFieldView fieldView, RemoveCellsCommand command) : base(fieldView, command)
	{
		foreach (var record in command.CellsToRemove)
		{
			ICellView cell = fieldView.CellViews.GetItem(record.Key);
			ICellView childView = cell.GetChild(record.Value);
			// An entry with no matching child view starts no tween and is not added to the total.
			if (childView == null)
			{
				continue;
			}
			// The callback reads this local copy of the entry.
			KeyValuePair<Index2D, ICell> info = record;
			GameTweenManager.Instance.RemoveCellTween(childView, delegate(GameObject view)
			{
				cell.DestroyChild(info.Value);
				_count++;
				if (info.Value is JellyCell)
				{
					EventsBus.Publish(new UpdateTargetsEvent(TargetType.Jelly));
				}
				if (info.Value is StarJellyCell)
				{
					EventsBus.Publish(new UpdateTargetsEvent(TargetType.JellyStars));
				}
				if (info.Value is LockedCell)
				{
					EventsBus.Publish(new UpdateTargetsEvent(TargetType.Locks));
				}
				if (info.Value is IceCell)
				{
					EventsBus.Publish(new UpdateTargetsEvent(TargetType.Ice));
				}
				if (info.Value is PopcornCell)
				{
					EventsBus.Publish(new UpdateTargetsEvent(TargetType.Popcorn));
				}
			});								
			_total++;
		}
		_isDone = true;
	}

	public override bool IsDone
	{
		// If no tweens were started, both counts are zero and the work is done at once.
		get { return _count == _total; }
	}
}
