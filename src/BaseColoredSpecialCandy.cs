/// <summary>
/// class that represents special bonuses that have color as color candy
/// </summary>
public class BaseColoredSpecialCandy : BaseColoredCandy, ISpecialCandy {
	
	private bool _isActivated;

	/// <param name="color">Color.</param>
	public BaseColoredSpecialCandy(CandyColors color) : base(color) {}
	public bool IsActivated { get { return _isActivated; } }

	/// <summary>
	/// Once set, IsActivated never goes back to false, so a candy is not chained twice.
	/// </summary>
	public void Activate(bool isUserAction) { _isActivated = true; }
}
