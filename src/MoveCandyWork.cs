/*
 * Moves one existing candy view along a path of intermediate cells to TargetIndex. When
 * MoveOutCandy is set, it moves past the target and the view is destroyed on arrival instead of
 * being placed in the target slot. A missing candy ends the work at once.
 */
using Assets.Scripts.Match3.Game;
using System.Linq;
using UnityEngine;

public class MoveCandyWork : BaseFieldWork
{
	private const float DeltaYPosition = 1;
	private readonly MoveCandyCommand _command;

	public MoveCandyWork(ICandyFieldView fieldView, MoveCandyCommand command) : base(fieldView, command)
	{
		_command = command;
		SetTween();
	}

	private void SetTween()
	{
		var candy = _fieldView.CandyViews.GetItem(_command.CandyIndex);
		if (candy == null)
		{
			_isDone = true;
			return;
		}

		var deltaY = _command.MoveOutCandy ? DeltaYPosition : 0.0f;
		var target =
		GameFieldHelper.IndexToWorld(_command.TargetIndex, _fieldView.FieldDimensions, 0.0f, deltaY);
		// Select is deferred, so these positions are computed when the tween enumerates them.
		var intermediate = _command.IntermediateIndexes.Select(index => (Vector3)GameFieldHelper.IndexToWorld(index, _fieldView.FieldDimensions,0.0f,0.0f));
		var percent = (target - (Vector2)candy.transform.localPosition).magnitude / 9f;
		GameTweenManager.Instance.MoveCandyTweenWithPath(candy, _command.Timeout, percent, 0.53999996f, target, intermediate, true, OnTweenFinished);
		// The source slot is cleared before the tween ends, so the cell reads as empty during the
		// move.
		_fieldView.CandyViews.SetItem(_command.CandyIndex, null);
		if (!_command.MoveOutCandy)
		{
			_fieldView.CandyViews.SetItem(_command.TargetIndex, candy);
		}
	}

	private void OnTweenFinished(ICandyView item)
	{
		if (_command.MoveOutCandy)
		{
			item.DestroyCandy(false);
		}
		else
		{
			GameSoundsManager.PlayCandiesDroppedEffect();
		}

		_isDone = true;
	}
}
