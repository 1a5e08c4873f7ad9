/*
 * Removes every listed candy with the match effect and every listed cell immediately on
 * construction, then plays the regular match sound. Nothing else happens per frame, so completion
 * rests on the base removal counters.
 */
using System.Collections.Generic;

public class DefaultRemoveCandiesSubWork : BaseRemoveCandiesSubWork
{
	public DefaultRemoveCandiesSubWork(ICandyFieldView fieldView, DestroyItemsCommand command)
		: base(fieldView, command)
	{
		RemoveCandies(command);
		RemoveCells(command);
		GameSoundsManager.PlayRegularMatchEffect();
	}

	private void RemoveCandies(DestroyItemsCommand command)
	{
		foreach (Index2D candyIndex in command.CandyIndexes)
		{
			RemoveCandyIfExists(candyIndex, "Match3Effect");
		}
	}

	private void RemoveCells(DestroyItemsCommand command)
	{
		foreach (KeyValuePair<Index2D, ICell> item in command.CellsToRemove)
		{
			RemoveCellIfExists(item.Key, item.Value);
		}
	}
}
