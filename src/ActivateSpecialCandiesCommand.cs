using System.Collections.Generic;

/// <summary>
/// Shows specials being activated (lit up before they fire).
/// </summary>
public class ActivateSpecialCandiesCommand : ICommand
{
    public ActivateSpecialCandiesCommand() : this(new List<Index2D>())
    {
    }

    public ActivateSpecialCandiesCommand(List<Index2D> indexes)
    {
        Indexes = indexes;
    }

    public List<Index2D> Indexes { get; private set; }

    public void Append(Index2D index)
    {
        Indexes.Add(index);
    }
}
