using System.Collections.Generic;

/// <summary>
/// Shows a hint: the candies of a possible swap.
/// </summary>
public class HintStartCommand : ICommand
{
    public HintStartCommand(List<Index2D> hint)
    {
        Hint = hint;
    }

    public List<Index2D> Hint { get; private set; }
}
