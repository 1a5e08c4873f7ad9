/*
 * Resolves a TwistCandy by sweeping the bonus's full row or full column, chosen by its
 * Disposition, and pairs the sweep with the matching blow effect.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// matcher for TwistCandy
/// </summary>
public class TwistCandyMatcher : BaseCandyMatcher {
    /// <summary>
    /// called when bonus matched
    /// </summary>
    public override SpecialCandyMatchInfo OnCandyMatched(ICandy candy, Index2D candyIndex, ICandyField field) {
        
        var twistCandy = candy as TwistCandy;
		// A horizontal twist covers x 0..8 on its own row, a vertical one y 0..8 in its own
		// column; e.g. horizontal at (3,6) sweeps (0,6) through (8,6), 9 cells.
		var isHorisontal = twistCandy.Disposition == Disposition.Horisontal;
		int xFrom = isHorisontal ? 0 : candyIndex.x;
		int xTo = isHorisontal ? 8 : candyIndex.x;
		int yFrom = isHorisontal ? candyIndex.y : 0;
		int yTo = isHorisontal ? candyIndex.y : 8;

        var indexesForRemove = new List<Index2D>();
        var specialCandies = new List<Index2D>();
        var cellsToProcess = new List<Index2D>();
        
        // The bonus itself lands in the removal list, since ProcessInvolvedCandy diverts only
        // specials at other indexes.
        BaseCandyMatcher.ProcessInvolvedCandies(field, candyIndex, xFrom, xTo, yFrom, yTo, indexesForRemove, specialCandies, cellsToProcess);
        
        var effectCommand = new PlayEffectCommand((isHorisontal) ? PlayEffectCommand.Effects.HorisontalBlow : PlayEffectCommand.Effects.VerticalBlow, candyIndex);
        var destroyCommand = new DestroyItemsCommand(indexesForRemove, new DestroyItemsCommand.RemoveSource(DestroyItemsCommand.RemoveSources.Twist, candyIndex, Scores.RemoveWithSpecialCandy));
        
        return new SpecialCandyMatchInfo(effectCommand, destroyCommand, specialCandies, cellsToProcess);
    }
}
