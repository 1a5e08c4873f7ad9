/*
 * Fills a field place by place, row by row from the top, choosing for each available place a color
 * that does not complete a run of three with its neighbours. The caller supplies four delegates:
 * one picks the places to fill, one proposes a color, one gives a replacement color that avoids a
 * set of colors, and one writes the result. Left and above neighbours are read from the candies
 * matrix, so a writer that stores into that same matrix lets later places see earlier choices.
 * When fieldIsEmpty is false, the places to the right, below and on both sides are checked too,
 * because they already hold candies.
 */
using System;
using System.Linq;
using System.Collections.Generic;

public class CandyFieldHelper
{

    public delegate bool IsAvailable(Matrix2D<ICell> cells, Matrix2D<ICandy> candies, Index2D index);

    public delegate CandyColors? GetStartColor();

    public delegate CandyColors GetColorByIgnored(int[] ignoredColors);

    /// <summary>
    /// Visits every place in Field.HEIGHT by Field.WIDTH order and calls writeItem once for each
    /// place that isAvailable accepts. A null start color skips all run checks, and the null is
    /// passed on to writeItem.
    /// </summary>
    public static void Fill(Matrix2D<ICell> cells, Matrix2D<ICandy> candies, IsAvailable isAvailable, GetStartColor startColor, GetColorByIgnored getAlternativeColor, Action<int, int, CandyColors?> writeItem, bool fieldIsEmpty = true)
    {
        // One list serves every place, so it is allocated once outside the loops.
        var pairColors = new List<int>();
        for (var y = 0; y < Field.HEIGHT; y++)
        {
            for (var x = 0; x < Field.WIDTH; x++)
            {
                if (!isAvailable(cells, candies, new Index2D(x , y)))
                    continue;

                var currentColor = startColor();
                if (currentColor != null)
                {
                    // The x >= 2 guard keeps x - 2 on the field. Each pair yields a color only
                    // when both neighbours share it.
                    var leftPairColor = x >= 2 ? GetColorIf2InRow(GetColor(candies.GetItem(x - 1, y)), GetColor(candies.GetItem(x - 2, y))) : null;
                    var abovePairColor = y >= 2 ? GetColorIf2InRow(GetColor(candies.GetItem(x, y - 1)), GetColor(candies.GetItem(x, y - 2))) : null;
                    // Right and below pairs are read only on a field that already holds candies.
                    // The bound 7 keeps x + 2 at most 8.
                    var rightPairColor = !fieldIsEmpty && x < 7 ? GetColorIf2InRow(GetColor(candies.GetItem(x + 1, y)), GetColor(candies.GetItem(x + 2, y))) : null;
                    var belowPairColor = !fieldIsEmpty && y < 7 ? GetColorIf2InRow(GetColor(candies.GetItem(x, y + 1)), GetColor(candies.GetItem(x, y + 2))) : null;
                    // Middle checks catch the place between two equal neighbours. For example,
                    // left Red and right Red mean that proposing Red would make three in a row.
                    var middleColorH = !fieldIsEmpty && x > 0 && x < 8 ? GetColorIf2InRow(GetColor(candies.GetItem(x - 1, y)), GetColor(candies.GetItem(x + 1, y))) : null;
                    var middleColorV = !fieldIsEmpty && y > 0 && y < 8 ? GetColorIf2InRow(GetColor(candies.GetItem(x, y - 1)), GetColor(candies.GetItem(x, y + 1))) : null;

                    // For example, if the two places to the left are both Red and the proposal is
                    // Red, leftPairColor == currentColor, so a replacement color is asked for.
                    if (leftPairColor == currentColor || abovePairColor == currentColor
                        || rightPairColor == currentColor || belowPairColor == currentColor
                        || middleColorH == currentColor || middleColorV == currentColor)
                    {
                        // pairColors is reused across cells, so it is cleared before it collects the
                        // colors that would complete a run.
                        pairColors.Clear();

                        if (leftPairColor.HasValue)
                            pairColors.Add((int)leftPairColor.Value);

                        if (abovePairColor.HasValue)
                            pairColors.Add((int)abovePairColor.Value);

                        if (rightPairColor.HasValue)
                            pairColors.Add((int)rightPairColor.Value);

                        if (belowPairColor.HasValue)
                            pairColors.Add((int)belowPairColor.Value);

                        if (middleColorH.HasValue)
                            pairColors.Add((int)middleColorH.Value);

                        if (middleColorV.HasValue)
                            pairColors.Add((int)middleColorV.Value);

                        // Every pair color found is passed as an int, even pairs that differ from
                        // the proposal, so the replacement avoids them all. Duplicates can occur.
                        currentColor = getAlternativeColor(pairColors.ToArray());
                    }

                }
                writeItem(x, y, currentColor);
            }
        }
    }

    /// <summary>
    /// Gives null for any candy that is not a BaseColoredCandy, including a null place.
    /// </summary>
    public static CandyColors? GetColor(ICandy candy)
    {
        return (candy is BaseColoredCandy) ? ((BaseColoredCandy)candy).Color : (CandyColors?)null;
    }

    public static CandyColors? GetColorIf2InRow(CandyColors? color1, CandyColors? color2)
    {
        // Returns color1 only when both colors have values and are equal. For example, (Red, Red)
        // gives Red, (Red, Blue) gives null and (Red, null) gives null.
        if (color1.HasValue && color2.HasValue && (
            (color1 == color2) || (color1.HasValue && !color2.HasValue) || (!color1.HasValue && color2.HasValue)))
            return color1;
        else
            return null;
    }


    #region Candy availability functions

    /// <summary>
    /// The Contains check runs first, so GetItem is never reached for an index off the field. The
    /// place must accept candies, must not be locked and must hold a candy.
    /// </summary>
    public static bool PlaceIsAvailableToMoves(Matrix2D<ICell> cells, Matrix2D<ICandy> candies, Index2D index)
    {
        return cells.Contains(index) && cells.GetItem(index).IsAvailableForCandy && !cells.GetItem(index).IsLockedForActions && candies.GetItem(index) != null;
    }

    /// <summary>
    /// Same as PlaceIsAvailableToMoves, except that it tests CandyIsDisabled instead of
    /// IsLockedForActions.
    /// </summary>
    public static bool CandyIsAvailable(Matrix2D<ICell> cells, Matrix2D<ICandy> candies, Index2D index)
    {
        return cells.Contains(index) && cells.GetItem(index).IsAvailableForCandy && !cells.GetItem(index).CandyIsDisabled && candies.GetItem(index) != null;
    }

    #endregion
}
