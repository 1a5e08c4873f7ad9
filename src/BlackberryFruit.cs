/// <summary>
/// Fruit kind with no behavior beyond BaseFruit; FruitAllocationHelper counts it separately.
/// </summary>
public class BlackberryFruit : BaseFruit {
    public BlackberryFruit()
	{
	}
}
