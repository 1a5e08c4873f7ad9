/*
 * Slides a column segment of candies past RemoveAtIndex and destroys them. Each slot is cleared
 * when its tween starts, each view is destroyed when its tween ends, and the work is done once all
 * started tweens have finished.
 */
using Assets.Scripts.Match3.Game;
using UnityEngine;

public class MoveOutCandiesWork : BaseFieldWork
{
	private const float AdditionalDeltaMove = 0.5f;
	private readonly MoveOutCandiesCommand _command;
	private int _doneWorks;
	private int _totalWorks;

	public MoveOutCandiesWork(ICandyFieldView fieldView, MoveOutCandiesCommand command) : base(fieldView, command)
	{
		_command = command;

		SetTweens(command.FirstItemIndex.y, command.FirstItemIndex.y + command.BlockHeight - 1, command.FirstItemIndex.x);
	}

	private void SetTweens(int yFrom, int yTo, int x)
	{
		const float trasitionStartDelayPerCandy = 0.04f;

		for (var y = yTo; y >= yFrom; y--)
		{
			// Each candy travels to half a row beyond RemoveAtIndex. For example, with
			// RemoveAtIndex.y 6 and rows 3 to 5, the candies travel 1.5, 2.5 and 3.5 rows; row 5
			// starts at StartTimeout and row 3 starts 0.08 s later.
			var deltaY = _command.RemoveAtIndex.y - y + AdditionalDeltaMove;
			var percent = deltaY / Field.HEIGHT;
			var delta = new Vector2(0, -deltaY * _fieldView.FieldDimensions.y / Field.HEIGHT);
			SetTween(x, y, percent, _command.StartTimeout + (yTo - y) * trasitionStartDelayPerCandy, delta);
		}
	}

	private void SetTween(int x, int y, float percent, float timeout, Vector2 delta)
	{
		var candy = _fieldView.CandyViews.GetItem(x, y);
		if (candy == null)
		{
			return;
		}
		GameTweenManager.Instance.MoveOutCandyTween(candy, timeout, percent, 0.53999996f, new Vector2(candy.transform.localPosition.x + delta.x, candy.transform.localPosition.y + delta.y), OnTweenFinished);
		_fieldView.CandyViews.SetItem(x, y, null);
		_totalWorks++;
	}

	private void OnTweenFinished(ICandyView item)
	{
		item.DestroyCandy(false);
		_doneWorks++;
	}

	public override bool IsDone
	{
		get { return _doneWorks >= _totalWorks; }
	}
}
