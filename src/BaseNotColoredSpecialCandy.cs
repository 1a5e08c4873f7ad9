/// <summary>
/// bonus that not contains color in its model
/// </summary>
public class BaseNotColoredSpecialCandy : BaseCandy, ISpecialCandy {

	private bool _isActivated;

	public bool IsActivated { get { return _isActivated; } }

	/// <summary>
	/// Overrides must call the base method, or the candy never reads as activated.
	/// </summary>
	public virtual void Activate(bool isUserAction) { _isActivated = true; }
}
