/// <summary>
/// ordynary candy without specific bonus features
/// </summary>
public class OrdynaryCandy : BaseColoredCandy {
    private readonly bool _withBonusTime;
    public OrdynaryCandy(CandyColors color, bool withBonusTime = false) 
        : base(color)
    {
        _withBonusTime = withBonusTime;
        // Each candy constructed with bonus time raises the level's scene counter once, at
        // construction.
        if (withBonusTime) AppModel.LevelModel.TimeBonusesCountAtScene++;
    }

    public bool WithBonusTime { get { return _withBonusTime; } }

}
