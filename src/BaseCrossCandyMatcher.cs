/*
 * Builds the match result for cross-type bonuses. A square around the bonus is swept through
 * ProcessInvolvedCandies. The bonus's own activation counter then decides whether it stays on the
 * board to fire again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Common functionality for CrossCandy and DoubleCrossCandy
/// </summary>
public abstract class BaseCrossCandyMatcher : BaseCandyMatcher
{
    /// <summary>
    /// process cross radius activation
    /// </summary>
    protected static SpecialCandyMatchInfo ProcessCrossActivation(ICandy candy, Index2D candyIndex, ICandyField field, int radius, PlayEffectCommand effectCommand)
    {
        // Square of side 2*radius+1 centred on the bonus, clamped to board indexes 0..8; e.g.
        // radius 1 at (0,5) gives x 0..1 and y 4..6.
        int xFrom = Mathf.Max(0, candyIndex.x - radius);
        int xTo = Mathf.Min(8, candyIndex.x + radius);
        int yFrom = Mathf.Max(0, candyIndex.y - radius);
        int yTo = Mathf.Min(8, candyIndex.y + radius);

        var indexesForRemove = new List<Index2D>();
        var specialCandies = new List<Index2D>();
        var cellsToProcess = new List<Index2D>();

        BaseCandyMatcher.ProcessInvolvedCandies(field, candyIndex, xFrom, xTo, yFrom, yTo, indexesForRemove, specialCandies, cellsToProcess);
        // The candy must implement ITwoActivationCandy; its counter lives on the candy, so it
        // carries over between activations.
        var crossCandy = candy as ITwoActivationCandy;
        crossCandy.ActivationIndex++;
        // The sweep puts the bonus's own index in the removal list. On the first activation it is
        // taken back out and queued as special, so it remains to fire a second time; from the
        // second on it is removed.
        if (crossCandy.ActivationIndex == 1)
        {
            indexesForRemove.Remove(candyIndex);
            specialCandies.Add(candyIndex);
        }

        var destroyCommand = new DestroyItemsCommand(indexesForRemove, new DestroyItemsCommand.RemoveSource(DestroyItemsCommand.RemoveSources.Cross, candyIndex, Scores.RemoveWithSpecialCandy, radius));
        return new SpecialCandyMatchInfo(effectCommand, destroyCommand, specialCandies, cellsToProcess);
    }
}
