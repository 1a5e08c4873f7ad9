/// <summary>
/// Shows a bomb whose timer ran out.
/// </summary>
public class BlastBombCommand : ICommand
{
    public BlastBombCommand(Index2D bombIndex)
    {
        BombIndex = bombIndex;
    }

    public Index2D BombIndex { get; private set; }
}
