/*
 * Finds runs of matching candies in a rectangle of the field. FindAllMatches clips the rectangle,
 * scans each column for vertical runs and each row for horizontal runs, then FindCrossMatches
 * pairs runs that share a cell into cross matches. A cell can take part only if it holds a
 * coloured candy, is not in ActivatedSpecialCandies and its cell does not disable the candy. The
 * result lists the remaining vertical runs, then the remaining horizontal runs, then the crosses,
 * and is logged only at debug level.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Provides functionality to find matches for CandyField with <see cref="ICandyField"/>.
/// </summary>
public static class MatchesFinder
{
    /// <summary>
    /// Both scans drop runs shorter than this.
    /// </summary>
    public const int MinimumMatchLenght = 3;

    /// <summary>
    /// Start searching matches for <see cref="ICandyField"/> with <see cref="fromX"/>, <see cref="fromY"/> inclusive.
    /// Inspects a selection with <see cref="width"/>, <see cref="height"/>; width and height can be changed to fit in <see cref="ICandyField"/> dimensions.
    /// </summary>
    /// <param name="field"><see cref="ICandyField"/></param>
    public static List<ICombinationInfo> FindAllMatches(ICandyField field, int fromX = 0, int fromY = 0, int width = Field.WIDTH, int height = Field.HEIGHT)
    {
        // Only the far edge is clipped, while fromX and fromY are used as given: if Field.WIDTH
        // were 9, fromX 6 with width 9 would scan 3 columns.
        width = Mathf.Min(width, Field.WIDTH - fromX);
        height = Mathf.Min(height, Field.HEIGHT - fromY);

        List<LinearMatchCombinationInfo> vertical = FindVerticalMatches(field, fromX, fromY, width, height);
        List<LinearMatchCombinationInfo> horisontal = FindHorisontalMatches(field, fromX, fromY, width, height);
        
        // This call removes paired runs from both lists, so the AddRange calls below list each
        // crossed run only inside its cross.
        List<CrossMatchCombinationInfo> crossed = FindCrossMatches(vertical, horisontal);

        List<ICombinationInfo> result = new List<ICombinationInfo>();
        result.AddRange(vertical.ToArray());
        result.AddRange(horisontal.ToArray());
        result.AddRange(crossed.ToArray());

        LogMatches(result);

        return result;
    }

    private static List<CrossMatchCombinationInfo> FindCrossMatches(List<LinearMatchCombinationInfo> verticalMatches, List<LinearMatchCombinationInfo> horisontalMatches)
    {
        List<CrossMatchCombinationInfo> crosses = new List<CrossMatchCombinationInfo>();

        // Both loops run backwards so RemoveAt does not shift entries not yet visited; a
        // horizontal run taken here is no longer there for later vertical runs.
        for (int vIndex = verticalMatches.Count - 1; vIndex >= 0; vIndex--)
        {
            LinearMatchCombinationInfo vMatch = verticalMatches[vIndex];
            for (int hIndex = horisontalMatches.Count - 1; hIndex >= 0; hIndex--)
            {
                LinearMatchCombinationInfo hMatch = horisontalMatches[hIndex];

                // Two runs cross when neither is NotMatch and they share at least one Index2D.
                bool matchesHaveCrossedIndexes = vMatch.CombinationType != CandyCombinations.NotMatch &&
                                                 hMatch.CombinationType != CandyCombinations.NotMatch &&
                                                 hMatch.MatchIndexes.Any(index => vMatch.MatchIndexes.Contains(index));

                if (!matchesHaveCrossedIndexes)
                {
                    continue;
                }

                verticalMatches.RemoveAt(vIndex);
                horisontalMatches.RemoveAt(hIndex);

                crosses.Add(new CrossMatchCombinationInfo(vMatch, hMatch));
                // Each vertical run pairs with at most one horizontal run, the last-listed one
                // that crosses it.
                break;
            }
        }

        return crosses;
    }

    private static List<LinearMatchCombinationInfo> FindVerticalMatches(ICandyField field, int fromX, int fromY, int w, int h)
    {
        List<LinearMatchCombinationInfo> matches = new List<LinearMatchCombinationInfo>();

        int maxY = fromY + h - 1;

        for (int x = fromX; x < fromX + w; x++)
        {
            // For each column the scan keeps the start of the current run, and each y is compared
            // with the start candy, not with its neighbour.
            int currentMatchStartIndex = fromY;
            Index2D currentMatchStartCandyIndex = new Index2D(x, currentMatchStartIndex);

            for (int y = currentMatchStartIndex; y <= maxY; y++)
            {
                bool isLastStep = y == maxY;

                Index2D nextCandyIndex = new Index2D(x, y);

                // An unmatchable start is skipped by moving the start down one row, so a run never
                // begins on it.
                if (y == currentMatchStartIndex && !CandyCanBeMached(field, currentMatchStartCandyIndex))
                {
                    if (isLastStep)
                    {
                        break;
                    }
                    currentMatchStartIndex++;
                    
                    currentMatchStartCandyIndex = new Index2D(x, currentMatchStartIndex);
                    continue;
                }

                bool nextCandyCanBeMatched = CandiesCanBeMached(field, currentMatchStartCandyIndex, nextCandyIndex);

                // A run ends at the first differing candy or at the last row; the current candy is
                // counted only on the last row, and only if it still matches.
                if (!nextCandyCanBeMatched || isLastStep)
                {
                    // For example, colours R R R G G on rows 0 to 4: at y 3 the G differs, length
                    // 3 - 0 + 0 = 3, a match; at y 4 the G matches on the last row, length 4 - 3 +
                    // 1 = 2, dropped.
                    int matchLength = y - currentMatchStartIndex + (nextCandyCanBeMatched ? 1 : 0);
                    if (matchLength >= MinimumMatchLenght)
                    {
                        // The colour comes from the start candy, which has passed the matchable
                        // check.
                        LinearMatchCombinationInfo newMatch = new LinearMatchCombinationInfo(((field.Candies.GetItem(currentMatchStartCandyIndex) as BaseColoredCandy)).Color, Disposition.Vertical);
                        for (int i = currentMatchStartIndex; i < currentMatchStartIndex + matchLength; i++)
                        {
                            newMatch.AddIndex(new Index2D(x, i));
                        }

                        matches.Add(newMatch);
                    }

                    if (isLastStep)
                    {
                        break;
                    }

                    // The candy that broke the run starts the next run if it can be matched;
                    // otherwise the start moves past it.
                    currentMatchStartIndex = y + (CandyCanBeMached(field, nextCandyIndex) ? 0 : 1);
                    currentMatchStartCandyIndex = new Index2D(x, currentMatchStartIndex);
                }
            }
        }

        return matches;
    }

    /// <summary>
    /// Mirrors the vertical scan, walking rows and advancing x.
    /// </summary>
    private static List<LinearMatchCombinationInfo> FindHorisontalMatches(ICandyField field, int fromX, int fromY, int w, int h)
    {
        List<LinearMatchCombinationInfo> matches = new List<LinearMatchCombinationInfo>();

        int maxX = fromX + w - 1;
        
        for (int y = fromY; y < fromY + h; y++)
        {
            int currentMatchStartIndex = fromX;
            Index2D currentMatchStartCandyIndex = new Index2D(currentMatchStartIndex, y);

            for (int x = currentMatchStartIndex; x <= maxX; x++)
            {
                bool isLastStep = x == maxX;

                Index2D nextCandyIndex = new Index2D(x, y);

                if (x == currentMatchStartIndex && !CandyCanBeMached(field, currentMatchStartCandyIndex))
                {
                    if (isLastStep)
                    {
                        break;
                    }
                    currentMatchStartIndex++;
                    
                    currentMatchStartCandyIndex = new Index2D(currentMatchStartIndex, y);
                    continue;
                }

                bool nextCandyCanBeMatched = CandiesCanBeMached(field, currentMatchStartCandyIndex, nextCandyIndex);

                if (!nextCandyCanBeMatched || isLastStep)
                {
                    int matchLength = x - currentMatchStartIndex + (nextCandyCanBeMatched ? 1 : 0);
                    if (matchLength >= MinimumMatchLenght)
                    {
                        LinearMatchCombinationInfo newMatch = new LinearMatchCombinationInfo(((field.Candies.GetItem(currentMatchStartCandyIndex) as BaseColoredCandy)).Color, Disposition.Horisontal);
                        for (int i = currentMatchStartIndex; i < currentMatchStartIndex + matchLength; i++)
                        {
                            newMatch.AddIndex(new Index2D(i, y));
                        }

                        matches.Add(newMatch);
                    }

                    if (isLastStep)
                    {
                        break;
                    }

                    currentMatchStartIndex = x +  (CandyCanBeMached(field, nextCandyIndex) ? 0 : 1);
                    currentMatchStartCandyIndex = new Index2D(currentMatchStartIndex, y);
                }
            }
        }

        return matches;
    }

    private static bool CandyCanBeMached(ICandyField field, Index2D candyIndex)
    {
        ICandy candy = field.Candies.GetItem(candyIndex);
        ICell cell = field.Cells.GetItem(candyIndex);

        return candy is BaseColoredCandy &&
               !field.ActivatedSpecialCandies.Contains(candyIndex) &&
               !cell.CandyIsDisabled;
    }

    /// <summary>
    /// Comparing an index with itself returns whether it is matchable, which is how the first cell
    /// of each run gets counted.
    /// </summary>
    private static bool CandiesCanBeMached(ICandyField field, Index2D candy1Index, Index2D candy2Index)
    {
        return CandyCanBeMached(field, candy1Index) && 
               CandyCanBeMached(field, candy2Index) && 
               (field.Candies.GetItem(candy1Index) as BaseColoredCandy).Color ==
               (field.Candies.GetItem(candy2Index) as BaseColoredCandy).Color;
    }

    private static void LogMatches(List<ICombinationInfo> matches)
    {
        // Returning early avoids building a string for each match when debug logging is off.
        if (DebugUtils.DebugLevel != DebugLevel.Debug)
        {
            return;
        }
        foreach (ICombinationInfo match in matches)
        {
            DebugUtils.Log(match.ToString(), DebugLevel.Debug);
        }
    }
}
