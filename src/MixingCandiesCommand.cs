using System.Collections.Generic;

/// <summary>
/// Shows the board reshuffled: each candy's new place (by the Retake booster or for want of moves).
/// </summary>
public class MixingCandiesCommand : ICommand
{
    private readonly Dictionary<Index2D, ICandy> _candies = new Dictionary<Index2D, ICandy>();

    public Dictionary<Index2D, ICandy> Candies
    {
        get { return _candies; }
    }

    public bool IsBoosterMixing { get; set; }

    public void Add(Index2D index, ICandy candy)
    {
        _candies.Add(index, candy);
    }
}
