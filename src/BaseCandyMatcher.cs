using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// basic functionality for all candy matchers
/// </summary>
public abstract class BaseCandyMatcher : ICandyMatcher
{
    /// <summary>
    /// called when candy was matched
    /// </summary>
    /// <returns>match info</returns>
    public virtual SpecialCandyMatchInfo OnCandyMatched(ICandy candy, Index2D candyIndex, ICandyField field)
    {
        // The default gives no result, for candies that have no area effect.
        return null;
    }

    /// <summary>
    /// adds processed item to appropriate list
    /// </summary>
    /// <param name="index"></param>
    /// <param name="field"></param>
    /// <param name="indexesForRemove"></param>
    /// <param name="specialCandies"></param>
    protected static void ProcessInvolvedCandy(Index2D index, Index2D activatorIndex, ICandyField field, List<Index2D> indexesForRemove, List<Index2D> specialCandies)
    {
        // Sorts one cell: skipped when empty, not destroyable or locked; unactivated specials are
        // queued to chain and ordinary candies are removed.
        var involvedCandy = field.Candies.GetItem(index);
        var involvedCell = field.Cells.GetItem(index);
        if (involvedCandy == null || !involvedCandy.IsDestoyable || involvedCell.IsLockedForActions) return;
        // The activator is never queued as a special, so it is removed and does not loop back into
        // itself.
        if (involvedCandy is ISpecialCandy && (index != activatorIndex))
        {
            // Specials already activated are left out, so a candy chains at most once.
            if (!(involvedCandy as ISpecialCandy).IsActivated)
            {
                specialCandies.Add(index);
            }
        }
        else
        {
            indexesForRemove.Add(index);
        }
    }

    /// <summary>
    /// process candies from the range
    /// </summary>
    protected static void ProcessInvolvedCandies(ICandyField field, Index2D activatorIndex, int xFrom, int xTo, int yFrom, int yTo, List<Index2D> indexesForRemove, List<Index2D> specialCandies, List<Index2D> cellsToProcess)
    {
        // Bounds are inclusive; when from is above to, as with y - 1 at row 0, nothing is added.
        for (int i = xFrom; i <= xTo; i++)
        {
            for (int j = yFrom; j <= yTo; j++)
            {
                var index = new Index2D(i, j);
                cellsToProcess.Add(index);
                ProcessInvolvedCandy(index, activatorIndex, field, indexesForRemove, specialCandies);
            }
        }
    }
}
