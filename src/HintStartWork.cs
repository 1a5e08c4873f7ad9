/*
 * Starts the hint tween on each candy named in the hint, skipping cells with no candy view, and
 * finishes at once without waiting for the tweens.
 */
using Assets.Scripts.Match3.Game;
using UnityEngine;

public class HintStartWork : BaseFieldWork
{
	public HintStartWork(ICandyFieldView fieldView, HintStartCommand command) : base(fieldView, command)
	{
		foreach (var index in command.Hint)
		{
			var candyView = _fieldView.CandyViews.GetItem(index);
			if (candyView == null)
			{
				continue;
			}
			GameTweenManager.Instance.HintStartTween(candyView);
		}
		_isDone = true;
	}
}
