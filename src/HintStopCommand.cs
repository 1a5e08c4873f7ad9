using System.Collections.Generic;

/// <summary>
/// Hides a hint shown before.
/// </summary>
public class HintStopCommand : ICommand
{
    public HintStopCommand(List<Index2D> hint)
    {
        Hint = hint;
    }

    public List<Index2D> Hint { get; private set; }
}
