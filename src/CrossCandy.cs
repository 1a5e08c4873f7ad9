/// <summary>
/// bonus which activation is like cross match enlarged by N times (CrossBombMatchInfo.Radius)
/// </summary>
public class CrossCandy : BaseColoredSpecialCandy, ITwoActivationCandy {

    public CrossCandy(CandyColors color) 
        : base(color)
    {
    }

    public int ActivationIndex { get; set; }
}
