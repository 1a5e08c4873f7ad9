/*
 * Stops the hint tween on each hinted candy that still has a view, undoing HintStartWork, and
 * finishes at once.
 */
using Assets.Scripts.Match3.Game;
using UnityEngine;

public class HintStopWork : BaseFieldWork
{
	public HintStopWork(ICandyFieldView fieldView, HintStopCommand command) : base(fieldView, command)
	{
		foreach (var index in command.Hint)
		{
			var candyView = _fieldView.CandyViews.GetItem(index);
			if (candyView == null)
			{
				continue;
			}
			GameTweenManager.Instance.HintStopTween(candyView);
		}
		_isDone = true;
	}
}
