/*
 * Fires a cell from a cannon. A hidden placeholder jelly view is handed to the cannon's strike.
 * When the strike callback arrives, the placeholder is replaced by a view of the command's real
 * cell at the spawn index, and that ends the work.
 */
using UnityEngine;

public class CannonSpawnCellWork : BaseFieldWork
{
	private CannonSpawnCellCommand _command;

	public CannonSpawnCellWork(ICandyFieldView fieldView, CannonSpawnCellCommand command) : base(fieldView, command)
	{
		_command = command;

		var cannon = fieldView.CellViews.GetItem(command.CannonIndex).GetChild(typeof (CannonCellView)) as CannonCellView;
		var spawnCell = ViewFactory.CreateCellView(new JellyCell());
		if (spawnCell == null)
		{
			return;
		}
		spawnCell.gameObject.SetActive(false);
		cannon.StrikeJelly(spawnCell, GameFieldHelper.IndexToWorld(command.SpawnIndex, _fieldView.FieldDimensions), OnJellyStriked,
			command.Cell is StarJellyCell);
	}

	private void OnJellyStriked(BaseCellView strikedCell)
	{
		// The placeholder only served the flight, so it is destroyed and the real cell view is
		// built from the command's cell.
		Object.Destroy(strikedCell.gameObject);
		var cell = ViewFactory.CreateCellView(_command.Cell);
		_fieldView.CellViews.GetItem(_command.SpawnIndex).AddChild(_command.Cell, cell);
		if (_command.Cell is JellyCell)
		{
			cell.animation.Play("JellyFall");
		}
		EffectsManager.PlayEffect("Match3Effect", cell.transform.position - new Vector3(0f, 0f, 1f));
		_isDone = true;
	}
}
