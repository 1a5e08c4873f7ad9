/*
 * Booster that destroys whatever sits at one board index: the cell layer, the candy, or both.
 * Apply first checks CanBeActivated. It then removes cells through the field state, queues the
 * visual commands, and picks the next field state according to what the target held.
 */
using System.Collections.Generic;
using UnityEngine;
using MatchController.CandyFieldStates;

public class RemoveCandyBooster
{
    public static bool CanBeActivated(ICandyField field, Index2D targetIndex)
    {
        var cell = field.Cells.GetItem(targetIndex);
        var candy = field.Candies.GetItem(targetIndex);
        // Usable when the cell can be destroyed or it holds a destroyable candy.
        return cell.IsDestructable || (candy != null && candy.IsDestoyable);
    }

    public static bool Apply(ICandyField field, Index2D targetIndex, BaseCandyFieldState fieldState, ILevelProvider levelProvider, ref ICandyFieldState nextState)
    {
        if (!CanBeActivated(field, targetIndex)) return false;
        var candy = field.Candies.GetItem(targetIndex);
        // Read before the cell removal below, so the branch follows the lock state the target had
        // before that removal.
        var cellIsLocked = field.Cells.GetItem(targetIndex).IsLockedForActions;
        var removedCells = fieldState.RemoveCellsInIndexes(new Index2D[] { targetIndex });
        fieldState.GetScoresForRmeovedCells(removedCells);
        ParallelCommand parallelCommand = new ParallelCommand();

        // Locked, empty or indestructible targets lose only cell layers. A special candy is
        // activated as a user action and resolved by the activation state. An ordinary candy is
        // removed along with its cells.
        if (cellIsLocked || candy == null || !candy.IsDestoyable)
        {
            parallelCommand.Append(new DestroyItemsCommand(removedCells));
            nextState = new FillingCandiesState(field, levelProvider);
        }
        else if (candy is ISpecialCandy)
        {
            field.ActivateCandyAtIndex(targetIndex, isUserAction: true);
            parallelCommand.Append(new ActivateSpecialCandiesCommand(new List<Index2D> { targetIndex }));
            parallelCommand.Append(new DestroyItemsCommand(removedCells));
            nextState = new SpecialCandiesActivationState(field, levelProvider);
        }
        else
        {
            fieldState.RemoveCandy(targetIndex);
            parallelCommand.Append(new DestroyItemsCommand(new Index2D[] { targetIndex }, removedCells));
            nextState = new FillingCandiesState(field, levelProvider);
        }

        // The booster command is pushed ahead of the grouped destroy commands.
        CommandsQueue.Instance.Push(new RemoveCandyBoosterCommand(targetIndex));
        CommandsQueue.Instance.Push(parallelCommand);
        return true;
    }
}
