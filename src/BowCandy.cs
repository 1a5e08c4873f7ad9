/// <summary>
/// candy that takes no part in matches
/// </summary>
public class BowCandy : BaseCandy {
    public BowCandy()
	{
	}

	public override bool IsMatchable {
		get { return false; }
	}
}
