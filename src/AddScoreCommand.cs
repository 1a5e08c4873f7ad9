/*
 * Collects the points a move wins as a list of entries, each holding a cell, a score, a delay and
 * an optional colour. The parameterless constructor starts an empty list, which Append then fills
 * one entry at a time.
 */
using System.Collections.Generic;

/// <summary>
/// Shows points won at cells of the board, each after its delay.
/// </summary>
public class AddScoreCommand : ICommand
{
    public class AddScoreInfo
    {
        public AddScoreInfo(Index2D index, int score, float addDelay, CandyColors? color)
        {
            Index = index;
            Score = score;
            AddDelay = addDelay;
            Color = color;
        }

        public Index2D Index { get; private set; }

        public int Score { get; private set; }

        public float AddDelay { get; private set; }

        public CandyColors? Color { get; private set; }
    }

    public AddScoreCommand() : this(new List<AddScoreInfo>())
    {
    }

    public AddScoreCommand(List<AddScoreInfo> scores)
    {
        ScoresToAdd = scores;
    }

    public List<AddScoreInfo> ScoresToAdd { get; private set; }

    /// <summary>
    /// Delay and colour default to 0 and null, so Append(index, 50) adds 50 points at that cell
    /// with no delay and no colour.
    /// </summary>
    public void Append(Index2D index, int score, float addDelay = 0, CandyColors? color = null)
    {
        ScoresToAdd.Add(new AddScoreInfo(index, score, addDelay, color));
    }
}
