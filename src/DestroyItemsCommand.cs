/*
 * Describes one removal for the board view: the indexes whose candies go, the cell layers removed
 * with them, and, for the source constructor only, what removed them and the score each removed
 * candy is worth. Every constructor runs through the cells constructor, so both lists exist before
 * any candies are added. The append methods grow the same lists after construction.
 */
using System.Collections.Generic;

/// <summary>
/// Shows candies and cell layers removed, and what removed them (a special, a joker, a basket).
/// </summary>
public class DestroyItemsCommand : ICommand
{
    public enum RemoveSources
    {
        Twist,
        DoubleTwist,
        CrossTwist,
        Cross,
        Jocker,
        JockerAll,
        JockerByUser,
        JockerSerias,
        JockerChange,
        Basket
    }

    public class RemoveSource
    {
        public RemoveSource(RemoveSources sourceType, Index2D sourceIndex = default(Index2D), int scoreForRemovedCandy = 0,
            object additionalData = null, object additionalData2 = null)
        {
            SourceType = sourceType;
            SourceIndex = sourceIndex;
            ScoreForRemovedCandy = scoreForRemovedCandy;
            AdditionalData = additionalData;
            AdditionalData2 = additionalData2;
        }

        public RemoveSources SourceType { get; private set; }

        public Index2D SourceIndex { get; private set; }

        public int ScoreForRemovedCandy { get; private set; }

        public object AdditionalData { get; private set; }

        public object AdditionalData2 { get; private set; }
    }

    public DestroyItemsCommand(List<KeyValuePair<Index2D, ICell>> cells)
    {
        CandyIndexes = new List<Index2D>();
        // A null list becomes an empty one, so CellsToRemove is never null. A given list is kept
        // as the same object, so AppendCells also grows the caller's list.
        CellsToRemove = cells ?? new List<KeyValuePair<Index2D, ICell>>();
    }

    /// <summary>
    /// Passes null so the cells list starts empty. This is the only constructor that sets Source;
    /// the others leave it null.
    /// </summary>
    public DestroyItemsCommand(IEnumerable<Index2D> candies, RemoveSource source) : this((List<KeyValuePair<Index2D, ICell>>)null)
    {
        CandyIndexes.AddRange(candies);
        Source = source;
    }

    public DestroyItemsCommand(IEnumerable<Index2D> candies, List<KeyValuePair<Index2D, ICell>> cells) : this(cells)
    {
        CandyIndexes.AddRange(candies);
    }

    public List<Index2D> CandyIndexes { get; private set; }

    public List<KeyValuePair<Index2D, ICell>> CellsToRemove { get; private set; }

    public RemoveSource Source { get; private set; }

    public float Timeout { get; set; }

    public void AppendCells(List<KeyValuePair<Index2D, ICell>> cells)
    {
        CellsToRemove.AddRange(cells);
    }

    public void AppendCandies(IEnumerable<Index2D> candies)
    {
        CandyIndexes.AddRange(candies);
    }

    public void AppendCandies(Index2D candy)
    {
        CandyIndexes.Add(candy);
    }
}
