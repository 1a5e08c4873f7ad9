/// <summary>
/// Candy base that holds a CandyColors value, set by the constructor and changeable afterwards
/// through Color.
/// </summary>
public abstract class BaseColoredCandy : BaseCandy {

	private CandyColors _color;
	protected BaseColoredCandy(CandyColors color) { _color = color; }
	
	/// <summary>
	/// color of bonus
	/// </summary>
	public CandyColors Color {
		get { return _color; }
		set { _color = value; }
	}
}
