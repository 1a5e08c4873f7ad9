/*
 * Creates one candy view a row off SpawnIndex and tweens it through the intermediate cells to
 * TargetIndex. Normally the view is placed in the target slot at once. With MoveOutCandy, the
 * target is shifted by DeltaYPosition, the view never enters CandyViews, and it is destroyed when
 * the tween ends.
 */
using Assets.Scripts.Match3.Game;
using System.Linq;
using UnityEngine;

public class MoveInCandyWork : BaseFieldWork
{
	private const float DeltaYPosition = 1;
	private readonly MoveInCandyCommand _command;

	public MoveInCandyWork(ICandyFieldView fieldView, MoveInCandyCommand command) : base(fieldView, command)
	{
		_command = command;

		var candyView = CreateCandyView(command.Candy);
		SetTween(candyView);
	}

	private void SetTween(ICandyView candy)
	{
		// The start uses -DeltaYPosition and a moved-out end uses +DeltaYPosition, so the two
		// offsets have opposite signs.
		var deltaY = _command.MoveOutCandy ? DeltaYPosition : 0.0f;
		var target =
		GameFieldHelper.IndexToWorld(_command.TargetIndex, _fieldView.FieldDimensions, 0.0f, deltaY);
		var intermediate = _command.IntermediateIndexes.Select(index => (Vector3)GameFieldHelper.IndexToWorld(index, _fieldView.FieldDimensions, 0.0f, 0.0f));
		// Tween scale is the local distance from start to target divided by 9.
		var percent = (target - (Vector2) candy.transform.localPosition).magnitude / 9f;
		GameTweenManager.Instance.MoveCandyTweenWithPath(candy, _command.Timeout, percent, 0.53999996f, target, intermediate, true, OnTweenFinished);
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

	private BaseCandyView CreateCandyView(ICandy candy)
	{
		var candyView = ViewFactory.CreateCandyView(candy);
		candyView.transform.parent = _fieldView.transform;
		candyView.transform.localPosition = GameFieldHelper.IndexToWorld(_command.SpawnIndex, _fieldView.FieldDimensions, 0.0f, -DeltaYPosition);
		if ((candy is ISpecialCandy) && ((candy as ISpecialCandy).IsActivated))
		{
			candyView.EnableActivatedState();
		}
		return candyView;
	}
}
