/*
 * Resolves a CrossTwistCandy as a plus shape three cells wide, centred on the bonus. Three full
 * rows are swept first, then the three columns above and below them. ProcessInvolvedCandies sorts
 * the candies into the removal and special lists. The result carries the CrossTwistBlow effect.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// matcher for CrossTwistCandy
/// </summary>
public class CrossTwistCandyMatcher : BaseCandyMatcher
{
 /// <summary>
    /// called when bonus matched
    /// </summary>
    public override SpecialCandyMatchInfo OnCandyMatched(ICandy candy, Index2D candyIndex, ICandyField field)
    {
        var indexesForRemove = new List<Index2D>();
        var specialCandies = new List<Index2D>();
        var cellsToProcess = new List<Index2D>();

        // Neighbour bounds, clamped to 0..8.
        int xMinIndex = Mathf.Max(0, candyIndex.x - 1);
        int xMaxIndex = Mathf.Min(8, candyIndex.x + 1);
        int yMinIndex = Mathf.Max(0, candyIndex.y - 1);
        int yMaxIndex = Mathf.Min(8, candyIndex.y + 1);
        
        // Full rows y-1..y+1; the column sweeps skip these rows, so no cell is visited twice. E.g.
        // at (4,4), rows 3..5 give 27 cells, and columns 3..5 over rows 0..2 and 6..8 give 18
        // more.
        BaseCandyMatcher.ProcessInvolvedCandies(field, candyIndex, 0, 8, yMinIndex, yMaxIndex, indexesForRemove, specialCandies, cellsToProcess);
        // Columns above the rows; at y 0 or 1 the range ends below 0 and adds nothing.
        BaseCandyMatcher.ProcessInvolvedCandies(field, candyIndex, xMinIndex, xMaxIndex, 0, yMinIndex - 1, indexesForRemove, specialCandies, cellsToProcess);
        // Columns below the rows, starting at y+2; at y 7 or 8 the start passes 8 and the loop is
        // empty.
        BaseCandyMatcher.ProcessInvolvedCandies(field, candyIndex, xMinIndex, xMaxIndex, candyIndex.y + 2, 8, indexesForRemove, specialCandies, cellsToProcess);

        var effectCommand = new PlayEffectCommand(PlayEffectCommand.Effects.CrossTwistBlow, candyIndex);
        
        var destroyCommand = new DestroyItemsCommand(indexesForRemove, new DestroyItemsCommand.RemoveSource(DestroyItemsCommand.RemoveSources.CrossTwist, candyIndex, Scores.RemoveWithSpecialCandy));
        return new SpecialCandyMatchInfo(effectCommand, destroyCommand, specialCandies, cellsToProcess);
    }
}
