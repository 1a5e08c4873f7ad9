/*
 * Resolves a DoubleTwistCandy by clearing the bonus's full row and full column, a plus shape one
 * cell wide.
 */
using System.Collections.Generic;

/// <summary>
/// matcher for DoubleTwistCandy
/// </summary>
public class DoubleTwistCandyMatcher : BaseCandyMatcher {
    /// <summary>
    /// called when bonus matched
    /// </summary>
    public override SpecialCandyMatchInfo OnCandyMatched(ICandy candy, Index2D candyIndex, ICandyField field) {

        var indexesForRemove = new List<Index2D>();
        var specialCandies = new List<Index2D>();
        var cellsToProcess = new List<Index2D>();

        // Full row first; the two column sweeps skip the bonus's own row, so each cell is visited
        // once and every activation covers 9 + 8 = 17 cells.
        BaseCandyMatcher.ProcessInvolvedCandies(field, candyIndex, 0, 8, candyIndex.y, candyIndex.y, indexesForRemove, specialCandies, cellsToProcess);
        // Column above the bonus; empty when y is 0.
        BaseCandyMatcher.ProcessInvolvedCandies(field, candyIndex, candyIndex.x, candyIndex.x, 0, candyIndex.y - 1, indexesForRemove, specialCandies, cellsToProcess);
        // Column below the bonus; empty when y is 8.
        BaseCandyMatcher.ProcessInvolvedCandies(field, candyIndex, candyIndex.x, candyIndex.x, candyIndex.y + 1, 8, indexesForRemove, specialCandies, cellsToProcess);

        var effectCommand = new PlayEffectCommand(PlayEffectCommand.Effects.DoubleTwistBlow, candyIndex);
        
        var destroyCommand = new DestroyItemsCommand(indexesForRemove, new DestroyItemsCommand.RemoveSource(DestroyItemsCommand.RemoveSources.DoubleTwist, candyIndex, Scores.RemoveWithSpecialCandy));
        return new SpecialCandyMatchInfo(effectCommand, destroyCommand, specialCandies, cellsToProcess);
    }
}
