/// <summary>
/// A coin pack as the store sells it: its product id and its price text.
/// </summary>
public class MoneyInfo
{
    public MoneyInfo(string package, string price)
    {
        Package = package;
        Price = price;
    }

    public string Package { get; private set; }

    public string Price { get; private set; }
}
