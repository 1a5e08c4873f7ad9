/*
 * Adds DeltaTime to the shown time left, never going below zero (5 with a delta of -8 gives 0),
 * and finishes at once.
 */
using UnityEngine;

public class ChangeTimeWork : BaseFieldWork
{
	public ChangeTimeWork(ICandyFieldView fieldView, ChangeTimeCommand command) : base(fieldView, command)
	{
		AppModel.LevelModel.ViewTimeLeft = Mathf.Max(0.0f, AppModel.LevelModel.ViewTimeLeft + command.DeltaTime);
		_isDone = true;
	}
}
