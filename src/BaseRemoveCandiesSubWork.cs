/*
 * Supplies the removal steps that every candy-removing sub work builds on, tracking how many
 * candies were scheduled and how many have finished. RemoveCandyIfExists clears a candy's slot at
 * once. It counts the candy as finished either straight away or through its removal tween
 * callback. RemoveCellIfExists destroys one cell child, schedules its score effect and publishes
 * target updates. IsDone compares the two counters, so it is already true before anything is
 * scheduled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseRemoveCandiesSubWork : BaseFieldWork
{
	protected int RemovedCandiesCount;

	protected int TotalCandiesToRemove;

	protected DestroyItemsCommand Command;

	public override bool IsDone
	{
		get
		{
			return RemovedCandiesCount >= TotalCandiesToRemove;
		}
	}

	public BaseRemoveCandiesSubWork(ICandyFieldView fieldView, DestroyItemsCommand command)
		: base(fieldView, command)
	{
		this.Command = command;
	}

	/// <summary>
	/// Destroys the view and counts it as finished; this is called directly or passed as the tween
	/// callback.
	/// </summary>
	protected virtual void OnTweenFinished(ICandyView item)
	{
		item.DestroyCandy(true);
		RemovedCandiesCount++;
	}

	protected bool RemoveCandyIfExists(Index2D index, string effectName)
	{
		ICandyView item = _fieldView.CandyViews.GetItem(index);
		if (item == null)
		{
			return false;
		}
		// No score effect is shown when there is no source or when the cell is the source itself.
		if (Command.Source != null && Command.Source.SourceIndex != index)
		{
			CandyColors? color = (item is BaseColoredCandyView) ? (CandyColors?)((BaseColoredCandyView)item).Color : null;
			PlayScoreEffect(index, Command.Source.ScoreForRemovedCandy, color);
		}
		if (effectName != null && item.UseDefaultMatchEffect)
		{
			EffectsManager.PlayEffect(effectName, item.transform.position - new Vector3(0f, 0f, 1f));
		}
		if (item.UseDefaultMatchEffect)
		{
			GameTweenManager.Instance.RemoveCandyTween(item, OnTweenFinished);
		}
		else
		{
			OnTweenFinished(item);
		}
		// The slot is emptied immediately, before any tween ends, so later lookups at this index
		// find nothing and a second call returns false.
		_fieldView.CandyViews.SetItem(index, null);
		TotalCandiesToRemove++;
		UpdateRemoveTargets(item);
		return true;
	}

	protected void RemoveCandyWithCellsIfExists(Index2D index, string effectName = null)
	{
		// Cells at the index are always removed, but the candy is removed only when the command
		// lists it.
		RemoveCellsAtIndex(index);
		if (Command.CandyIndexes.Contains(index))
		{
			RemoveCandyIfExists(index, effectName);
		}
	}

	protected bool RemoveCellsAtIndex(Index2D index)
	{
		List<KeyValuePair<Index2D, ICell>> cellsAtIndex = Command.CellsToRemove.FindAll((KeyValuePair<Index2D, ICell> pair) => pair.Key == index);
		if (cellsAtIndex.Count <= 0)
		{
			return false;
		}
		bool result = false;
		cellsAtIndex.ForEach(delegate(KeyValuePair<Index2D, ICell> pair)
		{
			// Every cell at this index is removed, whether or not one before it was.
			result = RemoveCellIfExists(pair.Key, pair.Value) || result;
		});
		return result;
	}

	protected bool RemoveCellIfExists(Index2D index, ICell cell)
	{
		ICellView item = _fieldView.CellViews.GetItem(index);
		ICellView child = item.GetChild(cell);
		// A CannonLockCell is processed even when it has no child view.
		if (child == null && !(cell is CannonLockCell))
		{
			return false;
		}
		// The score effect is queued as a task with a 0.3 second delay rather than played now.
		TaskManager.Instance.AddTask(new GameFieldActionTask(delegate
		{
			PlayScoreEffect(index, Scores.GetScoreForCell(cell));
		}), 0.3f);
		item.DestroyChild(cell);
		// A cell type that matches several of these checks publishes one event for each match.
		if (cell is JellyCell)
		{
			EventsBus.Publish(new UpdateTargetsEvent(TargetType.Jelly));
		}
		if (cell is StarJellyCell)
		{
			EventsBus.Publish(new UpdateTargetsEvent(TargetType.JellyStars));
		}
		if (cell is LockedCell)
		{
			EventsBus.Publish(new UpdateTargetsEvent(TargetType.Locks));
		}
		if (cell is IceCell)
		{
			EventsBus.Publish(new UpdateTargetsEvent(TargetType.Ice));
		}
		if (cell is PopcornCell)
		{
			EventsBus.Publish(new UpdateTargetsEvent(TargetType.Popcorn));
		}
		TimeDelayedAchiements.IncreaseAchievement("cell_destroyed_" + cell.GetType(), 1);
		return true;
	}

	protected List<Index2D> AllIndexesToProcess()
	{
		// Candy indexes come first in their given order, followed by each cell index not already
		// in the list.
		List<Index2D> indexes = new List<Index2D>();
		indexes.AddRange(Command.CandyIndexes);
		Command.CellsToRemove.ForEach(delegate(KeyValuePair<Index2D, ICell> pair)
		{
			if (!indexes.Contains(pair.Key))
			{
				indexes.Add(pair.Key);
			}
		});
		return indexes;
	}
}
