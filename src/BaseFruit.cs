/// <summary>
/// Fruit candy that matches never destroy and that never joins a match.
/// </summary>
public class BaseFruit : BaseCandy, IFruit {
    public BaseFruit()
	{
	}

	public override bool IsDestoyable {
		get { return false; }
	}
	
	public override bool IsMatchable {
		get { return false; }
	}
}
