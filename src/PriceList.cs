using System;

/// <summary>
/// The store's product for each coin pack: its product id is the pack's name.
/// </summary>
public static class PriceList
{
    public static MoneyInfo GetMoneyInfo(MoneySet set)
    {
        var package = set.ToString();
        return new MoneyInfo(package, MonetizationManager.Instance.GetProductPriceStr(package));
    }

    public static MoneySet GetMoneySet(string package)
    {
        return (MoneySet)Enum.Parse(typeof(MoneySet), package);
    }
}
