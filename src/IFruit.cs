/// <summary>
/// A fruit (ingredient) that is brought down to a basket instead of matched.
/// </summary>
public interface IFruit
{
}
