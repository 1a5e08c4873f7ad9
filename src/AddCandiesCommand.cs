using System.Collections.Generic;

/// <summary>
/// Shows the first candies dealt onto the board.
/// </summary>
public class AddCandiesCommand : ICommand
{
    public AddCandiesCommand(Dictionary<Index2D, ICandy> candies)
    {
        Candies = candies;
    }

    public Dictionary<Index2D, ICandy> Candies { get; private set; }
}
