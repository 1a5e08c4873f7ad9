/*
 * Sets the shown timer of the bomb candy at the command's index and finishes at once. The work is
 * marked done before the lookup, so a missing or non-bomb view is only logged and the work still
 * ends.
 */
using UnityEngine;

public class UpdateBombTimerWork : BaseFieldWork
{
	public UpdateBombTimerWork(ICandyFieldView fieldView, UpdateBombTimerCommand command) : base(fieldView, command)
	{
		_isDone = true;
		BombCandyView target = fieldView.CandyViews.GetItem(command.BombIndex) as BombCandyView;
		if (target == null)
		{
			Debug.LogError("Bomb not found in target index");
			return;
		}
		target.SetTimer(command.TimerValue);
	}
}
