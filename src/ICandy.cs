/// <summary>
/// A piece on the board.
/// </summary>
public interface ICandy
{
    bool IsDestoyable { get; }
    bool IsMatchable { get; }
}
