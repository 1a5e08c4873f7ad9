/// <summary>
/// bonus that works like cross match but has greater radius
/// </summary>
public class DoubleCrossCandy : CrossCandy {

    public DoubleCrossCandy(CandyColors color)
        : base(color)
    {
    }
}
