/// <summary>
/// bonus that removes all candies of its match color;
/// combined with other bonuses when CandyType is set
/// </summary>
public class JockerCandy : BaseNotColoredSpecialCandy {
	/// <summary>
	/// CandyType picks the jocker combo: null clears one color, JockerCandy clears the board, and
	/// another type turns that color into specials.
	/// </summary>
	private System.Type _candyType;
	public JockerCandy()
	{	
	}
	
	public CandyColors? MatchColor { get; set; }
	public System.Type CandyType {
		get { return _candyType; }
		set { _candyType = value; }
	}

	public bool ActivaedByUser { get { return _activaedByUser; } }

    private bool _activaedByUser;
    /// <summary>
    /// Records whether the player triggered it, which selects the JockerByUser destroy source.
    /// </summary>
    public override void Activate(bool isUserAction) {
        base.Activate(isUserAction);
        _activaedByUser = isUserAction;
    }
}
