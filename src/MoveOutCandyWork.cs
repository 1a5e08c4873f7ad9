/*
 * Slides the candy at CandyIndex one row, clears its slot in CandyViews at once and destroys the
 * view when the tween ends, which completes the work.
 */
using Assets.Scripts.Match3.Game;
using UnityEngine;

public class MoveOutCandyWork : BaseFieldWork
{
	private const float DeltaMove = 1;
	private readonly MoveOutCandyCommand _command;

	public MoveOutCandyWork(ICandyFieldView fieldView, MoveOutCandyCommand command) : base(fieldView, command)
	{
		_command = command;
		// One row of movement: the scale is 1/Field.HEIGHT, and the offset is one row's height in
		// local units, negated for y.
		SetTween(command.CandyIndex.x, command.CandyIndex.y, DeltaMove / Field.HEIGHT,
			command.Timeout,
			new Vector2(0, -DeltaMove * _fieldView.FieldDimensions.y / Field.HEIGHT));
	}

	private void SetTween(int x, int y, float percent, float timeout, Vector2 delta)
	{
		var candy = _fieldView.CandyViews.GetItem(x, y);
		if (candy == null)
		{
			return;
		}
		GameTweenManager.Instance.MoveOutCandyTween(candy, timeout, percent, 0.53999996f,
			new Vector2(candy.transform.localPosition.x + delta.x, candy.transform.localPosition.y + delta.y),
			OnTweenFinished);
		_fieldView.CandyViews.SetItem(x, y, null);
	}

	private void OnTweenFinished(ICandyView item)
	{
		item.DestroyCandy(false);
		_isDone = true;
	}
}
