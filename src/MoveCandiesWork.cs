/*
 * Slides a rectangular block of candy views by DeltaMove cells. Each view moves to its new slot in
 * CandyViews at once, and counting tween completions tells when the work is done.
 */
using System;
using Assets.Scripts.Match3.Game;
using UnityEngine;

public class MoveCandiesWork : BaseFieldWork
{
	private readonly MoveItemsCommand _command;
	private int _count = 0;
	private int _total = 0;

	public MoveCandiesWork(ICandyFieldView fieldView, MoveItemsCommand command) : base(fieldView, command)
	{
		_command = command;

		SetTweens(_command.FirstItemIndex.x, _command.FirstItemIndex.x + _command.BlockWidth - 1, _command.FirstItemIndex.y,
			_command.FirstItemIndex.y + _command.BlockHeight - 1);
	}

	private void SetTweens(int xFrom, int xTo, int yFrom, int yTo)
	{
		// Tween scale is the move length in cells divided by 9, so a move of (0, 2) gives 2/9 ≈
		// 0.22.
		var percent = _command.DeltaMove.ToVector().magnitude / 9f;
		// Converts the cell move to local units on each axis. y is negated because grid y and
		// local y run in opposite directions.
		var delta = new Vector2(_command.DeltaMove.x * _fieldView.FieldDimensions.x / Field.WIDTH, -_command.DeltaMove.y * _fieldView.FieldDimensions.y / Field.HEIGHT);
		// Iterates from the corner the block moves towards (mirrored on an axis with a negative
		// move), so each target slot is vacated before an earlier cell writes into it.
		for (var x = xTo; x >= xFrom; x--)
		{
			for (var y = yTo; y >= yFrom; y--)
			{
				SetTween(yTo, _command.DeltaMove.x < 0 ? xFrom + xTo - x : x, _command.DeltaMove.y < 0 ? yFrom + yTo - y : y, percent, delta);
			}
		}
	}

	private void SetTween(int yTo, int x, int y, float percent, Vector2 delta)
	{
		var candy = _fieldView.CandyViews.GetItem(x, y);
		if (candy == null)
		{
			return;
		}
		// Rows start (yTo - y) × 0.04 s apart, so in a block of rows 2 to 5, row 5 starts at once
		// and row 2 after 0.12 s. The flag is true when the horizontal shift is under 0.1, that
		// is, for a vertical move.
		GameTweenManager.Instance.MoveCandyTween(candy, (yTo - y) * 0.04f, percent, 0.53999996f, new Vector2(candy.transform.localPosition.x + delta.x, candy.transform.localPosition.y + delta.y), Math.Abs(delta.x) < 0.1f, OnTweenFinished);
		_total++;

		_fieldView.CandyViews.SetItem(x + _command.DeltaMove.x, y + _command.DeltaMove.y, candy);
		_fieldView.CandyViews.SetItem(x, y, null);
	}

	private void OnTweenFinished(ICandyView item)
	{
		_count++;

		GameSoundsManager.PlayCandiesDroppedEffect();
	}

	public override bool IsDone
	{
		// Only non-empty cells are counted, so a block with no candies is done at once.
		get { return _count >= _total; }
	}
}
