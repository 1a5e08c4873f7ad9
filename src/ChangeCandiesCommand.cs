using System;
using System.Collections.Generic;

/// <summary>
/// Shows candies turned into others (leftover moves into twists at the end of a won level), each
/// worth ScoreForCandy; the view calls OnCandyChanged for each one changed.
/// </summary>
public class ChangeCandiesCommand : ICommand
{
    public Action<Index2D> OnCandyChanged;

    public ChangeCandiesCommand(int scoreForCandy)
    {
        ScoreForCandy = scoreForCandy;
        CandiesToChange = new List<KeyValuePair<Index2D, ICandy>>();
    }

    public int ScoreForCandy { get; private set; }

    public List<KeyValuePair<Index2D, ICandy>> CandiesToChange { get; private set; }

    public void Append(Index2D index, ICandy candy)
    {
        CandiesToChange.Add(new KeyValuePair<Index2D, ICandy>(index, candy));
    }
}
