/*
 * Static checks on whether the board still offers a move. CanMixWithCombinations only counts
 * pieces. CheckCobinationsExists and GetAllAvailableCombinations both visit every position and
 * test the same shapes around it: a jocker beside a movable piece, a cross or twist beside a
 * special, and six colour patterns. The first stops at the first hit; the second collects every
 * (slot, piece to move) pair. Match and MatchAll share MatchPattern for the colour shapes and
 * differ only in stopping early versus gathering all candidates.
 */
using System.Collections.Generic;

public static class CandyFieldCombinations
{
    // True if field has a jocker, at least 2 special candies or 3 candies of the same color at any place
    public static bool CanMixWithCombinations(ICandyField field)
    {
        var candies = field.Candies;
        var colorsCount = new Dictionary<CandyColors, int>();
        // Counts specials across the whole board, not consecutive ones. Any second special found
        // returns true.
        var lastSpecials = 0;

        // Both counters grow in column-major order (x outer, y inner). Example: three red pieces
        // anywhere on the board return true when the third is reached.
        for (var x = 0; x < candies.Width; x++)
        {
            for (var y = 0; y < candies.Height; y++)
            {
                var candy = candies.GetItem(x, y);
                // The jocker test comes first, so a jocker returns true before it is counted as a
                // special or by colour.
                if (candy is JockerCandy) return true;
                if (candy is ISpecialCandy)
                {
                    lastSpecials++;
                    if (lastSpecials >= 2)
                    {
                        return true;
                    }
                }

                if (candy is BaseColoredCandy)
                {
                    var color = (candy as BaseColoredCandy).Color;
                    if (colorsCount.ContainsKey(color))
                    {
                        colorsCount[color]++;
                    }
                    else
                    {
                        colorsCount.Add(color, 1);
                    }

                    if (colorsCount[color] >= 3)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// True as soon as any single swap would make a match; the bounds are the fixed board size.
    /// </summary>
    public static bool CheckCobinationsExists(ICandyField field)
    {
        var candies = field.Candies;
        var cells = field.Cells;
        for (var x = 0; x < Field.WIDTH; x++)
        {
            for (var y = 0; y < Field.HEIGHT; y++)
            {
                var candy = candies.GetItem(x, y);
                if (!CandyFieldHelper.CandyIsAvailable(cells, candies, new Index2D(x, y))) continue;

                // A jocker that fails this neighbour test is not skipped. It still goes on to the
                // cross/twist and colour checks below.
                if (candy is JockerCandy && CanMatchJocker(candies, cells,
                    new[] {
                        new Index2D(x, y - 1),
                        new Index2D(x, y + 1),
                        new Index2D(x - 1, y),
                        new Index2D(x + 1, y)
                    }
                )) return true;

                if (candy is CrossCandy || candy is TwistCandy)
                {
                    if (CanMatchCrossOrTwist(candies, cells,
                        new[] {
                            new Index2D(x, y - 1),
                            new Index2D(x, y + 1),
                            new Index2D(x - 1, y),
                            new Index2D(x + 1, y)
                        }
                    )) return true;
                }

                // Only forward partners (x+1 or x+2, y+1 or y+2) serve as targets, so each pair is
                // examined once from its lower-coordinate member. This first shape pairs (x,y)
                // with (x+2,y), uses the gap (x+1,y) as the slot and looks for a mover directly
                // above or below the gap.
                var color = CandyFieldHelper.GetColor(candy);
                if (Match(candies, cells, color, new Index2D(x + 2, y), new Index2D(x + 1, y), 
                    new[] {
                        new Index2D(x + 1, y - 1),
                        new Index2D(x + 1, y + 1)
                    }
                )) return true;
                // Vertical twin of the previous shape: partner (x,y+2), slot (x,y+1), movers to
                // its left and right.
                if (Match(candies, cells, color, new Index2D(x, y + 2), new Index2D(x, y + 1), 
                    new[] {
                        new Index2D(x - 1, y + 1),
                        new Index2D(x + 1, y + 1)
                    }
                )) return true;
                // Neighbours (x,y) and (x+1,y) extended to the left. The slot is (x-1,y) and a
                // mover may come from (x-2,y) or from above or below the slot.
                if (Match(candies, cells, color, new Index2D(x + 1, y), new Index2D(x - 1, y), 
                    new[] {
                        new Index2D(x - 2, y),
                        new Index2D(x - 1, y - 1),
                        new Index2D(x - 1, y + 1)
                    }
                )) return true;
                // The same pair extended to the right. The slot is (x+2,y) and movers come from
                // (x+3,y) or from above or below it.
                if (Match(candies, cells, color, new Index2D(x + 1, y), new Index2D(x + 2, y), 
                    new[] {
                        new Index2D(x + 2, y - 1),
                        new Index2D(x + 2, y + 1),
                        new Index2D(x + 3, y)
                    }
                )) return true;
                // Vertical pair (x,y),(x,y+1) extended downward through slot (x,y-1), with movers
                // at (x,y-2) and beside the slot.
                if (Match(candies, cells, color, new Index2D(x, y + 1), new Index2D(x, y - 1), 
                    new[] {
                        new Index2D(x, y - 2),
                        new Index2D(x - 1, y - 1),
                        new Index2D(x + 1, y - 1)
                    }
                )) return true;
                // The same vertical pair extended upward through slot (x,y+2), with movers at
                // (x,y+3) and beside the slot.
                if (Match(candies, cells, color, new Index2D(x, y + 1), new Index2D(x, y + 2), 
                    new[] {
                        new Index2D(x - 1, y + 2),
                        new Index2D(x + 1, y + 2),
                        new Index2D(x, y + 3)
                    }
                )) return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Each entry pairs the slot (or the jocker/special index) with the piece that would move. The
    /// list is not deduplicated.
    /// </summary>
    public static List<KeyValuePair<Index2D, Index2D>> GetAllAvailableCombinations(ICandyField field)
    {
        var matches = new List<KeyValuePair<Index2D, Index2D>>();
        var candies = field.Candies;
        var cells = field.Cells;

        for (var x = 0; x < Field.WIDTH; x++)
        {
            for (var y = 0; y < Field.HEIGHT; y++)
            {
                var candy = candies.GetItem(x, y);
                if (!CandyFieldHelper.CandyIsAvailable(cells, candies, new Index2D(x, y))) continue;

                if (candy is JockerCandy) MatchJocker(candies, cells, new Index2D(x, y),
                    new[] {
                        new Index2D(x, y - 1),
                        new Index2D(x, y + 1),
                        new Index2D(x - 1, y),
                        new Index2D(x + 1, y)
                    }, matches);

                if (candy is CrossCandy || candy is TwistCandy)
                    MatchSuperAll(candies, cells, new Index2D(x, y),
                    new[] {
                        new Index2D(x, y - 1),
                        new Index2D(x, y + 1),
                        new Index2D(x - 1, y),
                        new Index2D(x + 1, y)
                    }, matches);

                var color = CandyFieldHelper.GetColor(candy);
                MatchAll(candies, cells, color, new Index2D(x + 2, y), new Index2D(x + 1, y), 
                    new[] {
                        new Index2D(x + 1, y - 1),
                        new Index2D(x + 1, y + 1)
                    }, matches);
                MatchAll(candies, cells, color, new Index2D(x, y + 2), new Index2D(x, y + 1), 
                    new[] {
                        new Index2D(x - 1, y + 1),
                        new Index2D(x + 1, y + 1)
                    }, matches);
                MatchAll(candies, cells, color, new Index2D(x + 1, y), new Index2D(x - 1, y), 
                    new[] {
                        new Index2D(x - 2, y),
                        new Index2D(x - 1, y - 1),
                        new Index2D(x - 1, y + 1)
                    }, matches);
                MatchAll(candies, cells, color, new Index2D(x + 1, y), new Index2D(x + 2, y), 
                    new[] {
                        new Index2D(x + 2, y - 1),
                        new Index2D(x + 2, y + 1),
                        new Index2D(x + 3, y)
                    }, matches);
                MatchAll(candies, cells, color, new Index2D(x, y + 1), new Index2D(x, y - 1), 
                    new[] {
                        new Index2D(x, y - 2),
                        new Index2D(x - 1, y - 1),
                        new Index2D(x + 1, y - 1)
                    }, matches);
                MatchAll(candies, cells, color, new Index2D(x, y + 1), new Index2D(x, y + 2), 
                    new[] {
                        new Index2D(x - 1, y + 2),
                        new Index2D(x + 1, y + 2),
                        new Index2D(x, y + 3)
                    }, matches);
            }
        }

        return matches;
    }

    public static bool Match(Matrix2D<ICandy> candies, Matrix2D<ICell> cells, CandyColors? color, Index2D targetIndex, Index2D cellIndex, IEnumerable<Index2D> possibleIndexes)
    {
        // Short-circuit order matters: the target's colour is read only after CandyIsAvailable
        // accepts the target and the slot passes PlaceIsAvailableToMoves.
        return CandyFieldHelper.CandyIsAvailable(cells, candies, targetIndex)
            && CandyFieldHelper.PlaceIsAvailableToMoves(cells, candies, cellIndex)
            && MatchPattern(candies, cells, CandyFieldHelper.GetColorIf2InRow(color, CandyFieldHelper.GetColor(candies.GetItem(targetIndex))), possibleIndexes, true) != null;
    }

    private static bool CanMatchCrossOrTwist(Matrix2D<ICandy> candies, Matrix2D<ICell> cells, IEnumerable<Index2D> possibleIndexes)
    {
        // True when any movable neighbour holds any ISpecialCandy. This is wider than
        // MatchSuperAll, which records only cross or twist neighbours.
        foreach(var index in possibleIndexes)
        {
            if (!CandyFieldHelper.PlaceIsAvailableToMoves(cells, candies, index))
            {
                continue;
            }

            var candy = candies.GetItem(index);
            if (candy is ISpecialCandy)
            {
                return true;
            }
        }

        return false;
    }

    private static bool CanMatchJocker(Matrix2D<ICandy> candies, Matrix2D<ICell> cells, IEnumerable<Index2D> possibleIndexes)
    {
        foreach (var index in possibleIndexes)
        {
            if (!CandyFieldHelper.PlaceIsAvailableToMoves(cells, candies, index))
            {
                continue;
            }

            var candy = candies.GetItem(index);
            // candy is used without a null check: every movable place is expected to hold a piece.
            if (candy.IsMatchable)
            {
                return true;
            }
        }

        return false;
    }

    private static void MatchAll(Matrix2D<ICandy> candies, Matrix2D<ICell> cells, CandyColors? color, Index2D targetIndex, Index2D cellIndex, IEnumerable<Index2D> possibleIndexes, List<KeyValuePair<Index2D, Index2D>> matches)
    {
        if (!CandyFieldHelper.CandyIsAvailable(cells, candies, targetIndex) || !CandyFieldHelper.PlaceIsAvailableToMoves(cells, candies, cellIndex)) 
        {
            return;
        }

        // The anchor and target colours are combined by GetColorIf2InRow first. A null combined
        // colour makes MatchPattern return null and nothing is added.
        var match = MatchPattern(candies, cells, CandyFieldHelper.GetColorIf2InRow(color, CandyFieldHelper.GetColor(candies.GetItem(targetIndex))), possibleIndexes, false);
        if (match == null) 
        {
            return;
        }
        foreach (var index in match)
        {
            // Each pair is stored as (slot, mover), so one shape can add up to three pairs.
            matches.Add(new KeyValuePair<Index2D, Index2D>(cellIndex, index));
        }
    }

    /// <summary>
    /// Records every movable neighbour of the jocker without the IsMatchable test that
    /// CanMatchJocker applies.
    /// </summary>
    private static void MatchJocker(Matrix2D<ICandy> candies, Matrix2D<ICell> cells, Index2D cellIndex, IEnumerable<Index2D> possibleIndexes, List<KeyValuePair<Index2D, Index2D>> matches)
    {
        foreach (var index in possibleIndexes)
        {
            if (!CandyFieldHelper.PlaceIsAvailableToMoves(cells, candies, index))
            {
                continue;
            }

            matches.Add(new KeyValuePair<Index2D, Index2D>(cellIndex, index));
        }
    }

    private static void MatchSuperAll(Matrix2D<ICandy> candies, Matrix2D<ICell> cells, Index2D cellIndex, IEnumerable<Index2D> possibleIndexes, List<KeyValuePair<Index2D, Index2D>> matches)
    {
        foreach (var index in possibleIndexes)
        {
            if (!CandyFieldHelper.PlaceIsAvailableToMoves(cells, candies, index))
            {
                continue;
            }

            var candy = candies.GetItem(index);
            // Only cross or twist neighbours are recorded. Other specials next to a cross or twist
            // are ignored here.
            if (!(candy is CrossCandy) && !(candy is TwistCandy)) 
            {
                continue;
            }

            matches.Add(new KeyValuePair<Index2D, Index2D>(cellIndex, index));
        }
    }

    /// <summary>
    /// Returns null rather than an empty list when the colour is missing or no candidate qualifies,
    /// and callers test for null. With justFirst the list holds the first qualifying index only.
    /// </summary>
    public static List<Index2D> MatchPattern(Matrix2D<ICandy> candies, Matrix2D<ICell> cells, CandyColors? color, IEnumerable<Index2D> candyIndexesToMove, bool justFirst)
    {
        if (!color.HasValue) 
        {
            return null;
        }

        var toMove = new List<Index2D>();
        foreach (var candyIndexToMove in candyIndexesToMove)
        {
            if (!CandyFieldHelper.PlaceIsAvailableToMoves(cells, candies, candyIndexToMove))
            {
                continue;
            }

            // Each candidate's colour must combine with the pattern colour through
            // GetColorIf2InRow, and the same helper is used for the pair itself.
            var colorTo3 = CandyFieldHelper.GetColorIf2InRow(color, CandyFieldHelper.GetColor(candies.GetItem(candyIndexToMove)));
            if (!colorTo3.HasValue)
            {
                continue;
            }

            toMove.Add(candyIndexToMove);
            if (justFirst)
            {
                return toMove;
            }
        }

        return toMove.Count > 0 ? toMove : null;
    }
}
