/// <summary>
/// bonus that consists of two twist-bonuses
/// </summary>
public class DoubleTwistCandy : BaseNotColoredSpecialCandy {

    public DoubleTwistCandy()
        :base()
    {
    }
}
