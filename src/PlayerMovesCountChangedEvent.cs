/// <summary>
/// Carries the number of moves the player has left.
/// </summary>
public class PlayerMovesCountChangedEvent : IEvent
{
    public int MovesCountLeft;

    public PlayerMovesCountChangedEvent(int movesCountLeft)
    {
        MovesCountLeft = movesCountLeft;
    }
}
