/*
 * Creates the view for a spawned cell and attaches it as a child of the cell view at the spawn
 * index. For a popcorn cell it also plays a sound and raises the popcorn target.
 */
using UnityEngine;

public class SpawnCellWork : BaseFieldWork
{
	public SpawnCellWork(ICandyFieldView fieldView, SpawnCellCommand command) : base(fieldView, command)
	{
		BaseCellView cellView = ViewFactory.CreateCellView(command.Cell);
		// If the factory returns no view, nothing is attached and no sound or event follows.
		if (cellView == null)
		{
			return;
		}
		_fieldView.CellViews.GetItem(command.SpawnIndex).AddChild(command.Cell, cellView);
		PlaySound(command.Cell);
		if (command.Cell is PopcornCell)
		{
			EventsBus.Publish(new UpdateTargetsEvent(TargetType.Popcorn, 1));
		}
		_isDone = true;
	}

	private void PlaySound(ICell cell)
	{
		if (cell is PopcornCell)
		{
			GameSoundsManager.PlayAddPopcornEffect();
		}
	}
}
