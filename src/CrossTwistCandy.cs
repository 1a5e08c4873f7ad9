/// <summary>
/// bonus that consists of cross with two bonus lines
/// </summary>
public class CrossTwistCandy : BaseNotColoredSpecialCandy {

    public CrossTwistCandy()
        : base()
    {
    }
}
