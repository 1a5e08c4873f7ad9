/// <summary>
/// What a touch is read as: a swipe from a candy, or a tap on a cell for a booster.
/// </summary>
public enum TouchContolType
{
    Candy,
    Booster
}
