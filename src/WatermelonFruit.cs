/// <summary>
/// Fruit kind with no behavior beyond BaseFruit; FruitAllocationHelper counts it separately from
/// blackberries.
/// </summary>
public class WatermelonFruit : BaseFruit {
    public WatermelonFruit()
    {
    }
}
