/*
 * Resolves a JockerCandy activation in one of three modes chosen by its CandyType. With none set,
 * every candy of one color is removed. Set to JockerCandy, the whole board is swept. Set to
 * another bonus type, ordinary candies of one color are turned into bonuses of that type. The
 * color comes from MatchColor or, when it is unset, from the most common color on the field. No
 * effect command is produced.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

/// <summary>
/// matcher for JockerCandy
/// </summary>
public class JockerCandyMatcher : BaseCandyMatcher
{
    public override SpecialCandyMatchInfo OnCandyMatched(ICandy candy, Index2D candyIndex, ICandyField field)
    {
        var indexesForRemove = new List<Index2D>();
        var specialCandies = new List<Index2D>();
        var cellsToProcess = new List<Index2D>();
        List<KeyValuePair<Index2D, ICandy>> changedCandies = null;
        var jockerCandy = candy as JockerCandy;
        // Used by the color-removal and conversion modes; the whole-board mode does not pass it
        // on.
        var matchColor = jockerCandy.MatchColor.HasValue ? jockerCandy.MatchColor.Value : GetMaxColorFromField(field);

        // The bonus's own index is recorded for processing and removal whatever mode runs.
        cellsToProcess.Add(candyIndex);
        indexesForRemove.Add(candyIndex);

        DestroyItemsCommand.RemoveSources source;

        if (jockerCandy.CandyType == null) 
        {
            RemoveAllCandies(field, candyIndex, indexesForRemove, specialCandies, cellsToProcess, matchColor);
            // The source tells a user-triggered activation apart from one the board set off.
            source = jockerCandy.ActivaedByUser ? DestroyItemsCommand.RemoveSources.JockerByUser : DestroyItemsCommand.RemoveSources.Jocker;
        }
        else if (jockerCandy.CandyType == typeof(JockerCandy))
        {
            RemoveAllCandies(field, candyIndex, indexesForRemove, specialCandies, cellsToProcess);
            source = DestroyItemsCommand.RemoveSources.JockerSerias;
        }
        else
        {
            changedCandies = ChangeOrdynaryCandiesToType(field, specialCandies, matchColor, jockerCandy.CandyType,  cellsToProcess);
            source = DestroyItemsCommand.RemoveSources.JockerChange;
        }

        // The cast to object lets two differently typed lists share one argument: the converted
        // candies when conversion ran, otherwise the indexes of specials queued for activation.
        var destroyCommand = new DestroyItemsCommand(indexesForRemove, new DestroyItemsCommand.RemoveSource(source, candyIndex, Scores.RemoveWithSpecialCandy, (object)changedCandies ?? specialCandies, jockerCandy.CandyType));

        return new SpecialCandyMatchInfo(null, destroyCommand, specialCandies, cellsToProcess);
    }

    /// <summary>
    /// Counts colored candies per color, sorts the colors ascending by count and takes the last, so
    /// 10 red and 7 blue give red. When no colored candy is found, a random color is used.
    /// </summary>
    private CandyColors GetMaxColorFromField(ICandyField field)
    {
        var fieldColors = new Dictionary<CandyColors, int>();
        field.Candies.ForEach((x, y, candy) =>
        {
           var coloredCandy = candy as BaseColoredCandy;
           if (coloredCandy == null) return;
           if (fieldColors.ContainsKey(coloredCandy.Color))
           {
               fieldColors[coloredCandy.Color]++;
           }
           else
           {
               fieldColors.Add(coloredCandy.Color, 1);
           }
        });
        var colors = fieldColors.Keys.ToList();
        colors.Sort((color1, color2) => 
        {
            return fieldColors[color1].CompareTo(fieldColors[color2]);
        });
        return colors.Count < 1 ? CandyColorHelper.GetRandomColor() : colors[colors.Count-1] ;
    }

    /// <summary>
    /// Changes the board directly. Each ordinary candy of the color on an enabled, unlocked cell is
    /// replaced by a new bonus, its cell is stamped with the current processing index, and its
    /// index is queued as special. Locked cells holding such a candy are only recorded for
    /// processing, and colored bonuses of that color are left alone.
    /// </summary>
    private static List<KeyValuePair<Index2D, ICandy>> ChangeOrdynaryCandiesToType(ICandyField field, List<Index2D> specialCandies, CandyColors color, Type candyType, List<Index2D> cellsToProcess)
    {
        var replacedCandies = new List<KeyValuePair<Index2D, ICandy>>();
        // The whole board, the same as the 0..8 bounds in the other matchers.
        for (int i = 0; i < Field.WIDTH; i++)
        {
            for (int j = 0; j < Field.HEIGHT; j++)
            {
                var coloredCandy = field.Candies.GetItem(i, j) as BaseColoredCandy;
                if(coloredCandy == null || coloredCandy.Color != color) continue;

                var cellOfCandy = field.Cells.GetItem(i, j);
                if (cellOfCandy.CandyIsDisabled) continue;

                if (cellOfCandy.IsLockedForActions)
                {
                    cellsToProcess.Add(new Index2D(i, j));
                }                  
                else if(coloredCandy is OrdynaryCandy)
                {
                    var specialCandy = CreateSpecialCandyByType(candyType, color);                   
                    field.Candies.SetItem(i, j, specialCandy);
                    field.Cells.GetItem(i, j).ChangeStateIndex = field.CurrentProcessingStateIndex;
                    specialCandies.Add(new Index2D(i, j));
                    replacedCandies.Add(new KeyValuePair<Index2D, ICandy>(new Index2D(i, j), specialCandy));
                }
            }
        }
        return replacedCandies;
    }

    private static ICandy CreateSpecialCandyByType(Type candyType, CandyColors color)
    {
        if (candyType == typeof(TwistCandy))
        {
            // Twist orientation is picked at random with equal odds; any type other than twist or
            // cross yields null.
            return new TwistCandy(color, UnityEngine.Random.value <= 0.5f ? Disposition.Horisontal : Disposition.Vertical);
        }
        if (candyType == typeof(CrossCandy))
        {
            return new CrossCandy(color);
        }
        return null;
    }

    /// <summary>
    /// With no color, every cell is visited. With a color, only cells holding a colored candy of
    /// that color are visited, and only where the cell does not disable its candy.
    /// </summary>
    private static void RemoveAllCandies(ICandyField field, Index2D activatorIndex, List<Index2D> indexesForRemove, List<Index2D> specialCandies, List<Index2D> cellsToProcess, CandyColors? color = null)
    {
        for (int i = 0; i < Field.WIDTH; i++)
        {
            for (int j = 0; j < Field.HEIGHT; j++)
            {
                var candy = field.Candies.GetItem(i, j);
                if (color != null)
                {
                    if (!(candy is BaseColoredCandy)) continue;
                    if (!((candy as BaseColoredCandy).Color == color && color != null && !field.Cells.GetItem(i,j).CandyIsDisabled)) continue;
                }
                var index = new Index2D(i, j);
                cellsToProcess.Add(index);
                // Sorts the candy into the removal or special-activation list, skipping empty,
                // indestructible and locked cells.
                BaseCandyMatcher.ProcessInvolvedCandy(index, activatorIndex, field, indexesForRemove, specialCandies);
            }
        }
    }
}
