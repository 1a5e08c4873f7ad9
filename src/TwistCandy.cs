/// <summary>
/// candy with one bonus activation - vertical or horizontal
/// </summary>
public class TwistCandy : BaseColoredSpecialCandy {
    
    /// <summary>
    /// Fixed at creation; JockerCandyMatcher picks a random direction for twists it creates.
    /// </summary>
    private Disposition _disposition;

	public TwistCandy(CandyColors color, Disposition disposition) 
        : base(color) 
    { 
        _disposition = disposition;
    }
	
	public bool IsBonus { get; set; }
	public Disposition Disposition { get { return _disposition; } }
}
