/*
 * Swaps the candy at CandyIndex for NewCandy. When a crystal cell sits at ChangerIndex, its change
 * effect plays first and the swap is delayed on TaskManager's unscaled timer. Otherwise the swap
 * happens at once. The work ends when OnCandyAdded fires.
 */
using UnityEngine;

public class ChangeCandyColorWork : BaseChangeCandyWork
{
	public ChangeCandyColorWork(ICandyFieldView fieldView, ChangeCandyColorCommand command) : base(fieldView, command)
	{
		var crystalCell = _fieldView.CellViews.GetItem(command.ChangerIndex).GetChild(typeof (CrystalCellView)) as CrystalCellView;
		if (crystalCell != null)
		{
			var position = (Vector3) GameFieldHelper.IndexToWorld(command.CandyIndex, _fieldView.FieldDimensions);
			crystalCell.PlayChangeEffect(position);
			TaskManager.Instance.AddTask(new GameFieldActionTask(() =>
			{
				ChangeCandyAtIndex(command.CandyIndex, command.NewCandy);
			}), 0.48000002f, null, TaskManager.TimeoutMode.Unscaled);
		}
		else
		{
			ChangeCandyAtIndex(command.CandyIndex, command.NewCandy);
		}
	}

	protected override void OnCandyAdded(ICandyView candy)
	{
		_isDone = true;
	}
}
