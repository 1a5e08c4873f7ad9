/// <summary>
/// A level's goal: score, fruits dropped down, cells lit up, or an order of candies.
/// </summary>
public enum GameMode
{
    Classic,
    DropDown,
    LightUp,
    Order
}
