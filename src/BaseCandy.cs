/// <summary>
/// Root of all candies; by default a candy can be destroyed and can match.
/// </summary>
public abstract class BaseCandy : ICandy {
	protected BaseCandy() {}
	/// <summary>	
	/// is any candy destoyable by matches
	/// </summary>
	public virtual bool IsDestoyable { get { return true; } }
	
	/// <summary>
	/// is candy takes part in matches
	/// </summary>
	public virtual bool IsMatchable { get { return true; } }
}
