/*
 * Maps each command type to the work type that plays the command out on the field view, and builds
 * that work by reflection. Most works here start their tweens, effects or popups in their
 * constructors, so building one usually starts it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FieldWorkRegistry
{
	/// <summary>
	/// Keys are matched on the exact runtime type, so a command subclass needs its own entry. Each
	/// work type needs a public constructor that takes (ICandyFieldView, that command type).
	/// </summary>
	private static readonly Dictionary<Type, Type> CommandToWorkRegistry = new Dictionary<Type, Type>
	{
		{typeof (AddCellsCommand), typeof (AddCellsWork)},
		{typeof (AddCandiesCommand), typeof (AddCandiesWork)},
		{typeof (DestroyItemsCommand), typeof (DestroyItemsWork)},
		{typeof (SpawnCandiesCommand), typeof (SpawnCandiesWork)},
		{typeof (MoveItemsCommand), typeof (MoveCandiesWork)},
		{typeof (SwitchCandiesCommand), typeof (SwitchCandiesWork)},
		{typeof (ParallelCommand), typeof (ParallelWork)},
		{typeof (SerialCommand), typeof (SerialWork)},
		{typeof (ActivateSpecialCandiesCommand), typeof (ActivateSpecialCandiesWork)},
		{typeof (MixingCandiesCommand), typeof (MixingCandiesWork)},
		{typeof (AggregateCandiesCommand), typeof (AggregateCandiesWork)},
		{typeof (ChangeCandiesCommand), typeof (ChangeCandiesWork)},
		{typeof (RemoveCellsCommand), typeof (RemoveCellsWork)},
		{typeof (EndGameCommand), typeof (EndGameWork)},
		{typeof (PlayEffectCommand), typeof (PlayEffectWork)},
		{typeof (AddScoreCommand), typeof (AddScoresWork)},
		{typeof (TeleportCandiesCommand), typeof (TeleportCandiesWork)},
		{typeof (MoveInCandiesCommand), typeof (MoveInCandiesWork)},
		{typeof (MoveOutCandiesCommand), typeof (MoveOutCandiesWork)},
		{typeof (HintStartCommand), typeof (HintStartWork)},
		{typeof (HintStopCommand), typeof (HintStopWork)},
		{typeof (ChangeCandyBoosterCommand), typeof (ApplyHammerChangerBoosterWork)},
		{typeof (RemoveCandyBoosterCommand), typeof (ApplyHammerDestroyerBoosterWork)},
		{typeof (StartNextTutorCommand), typeof (StartNextTutorWork)},
		{typeof (ChangeTimeCommand), typeof (ChangeTimeWork)},
		{typeof (MoveCandyCommand), typeof (MoveCandyWork)},
		{typeof (MoveInCandyCommand), typeof (MoveInCandyWork)},
		{typeof (MoveOutCandyCommand), typeof (MoveOutCandyWork)},
		{typeof (SpawnCellCommand), typeof (SpawnCellWork)},
		{typeof (CannonSpawnCellCommand), typeof (CannonSpawnCellWork)},
		{typeof (UpdateBombTimerCommand), typeof (UpdateBombTimerWork)},
		{typeof (BlastBombCommand), typeof (BlastBombWork)},
		{typeof (ChangeCandyColorCommand), typeof (ChangeCandyColorWork)}
	};

	public static IFieldWork CreateWorkForCommand(ICommand command, ICandyFieldView fieldView)
	{
		// An unregistered command type throws KeyNotFoundException here, outside the try.
		var workType = CommandToWorkRegistry[command.GetType()];
		try
		{
			// With no matching constructor, GetConstructor returns null and this call throws. An
			// exception inside the constructor arrives wrapped in TargetInvocationException. Both
			// are caught below and yield null, which ParallelWork skips.
			return workType.GetConstructor(new []{typeof(ICandyFieldView), command.GetType()}).Invoke(new object [] {fieldView, command}) as IFieldWork;
		}
		catch (Exception ex)
		{
			Debug.LogError("Can't create work for command " + command.GetType().Name + ": " + ex);
			return null;
		}
	}
}
