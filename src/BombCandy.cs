/// <summary>
/// colored candy with a countdown timer
/// </summary>
public class BombCandy : BaseColoredCandy {
    public int Timer;
    public readonly int CreationMoveCount;

    public BombCandy(CandyColors color, int timer, int moveCount)
	    : base(color)
	{
	    Timer = timer;
        CreationMoveCount = moveCount;
	}
}
