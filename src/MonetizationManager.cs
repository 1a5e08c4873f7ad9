using System;
using System.Collections.Generic;

/// <summary>
/// The game's side of the app store: the products' prices once loaded, and purchases.
/// </summary>
public class MonetizationManager
{
    private static MonetizationManager _instance;

    private readonly Dictionary<string, string> _prices = new Dictionary<string, string>();

    public static MonetizationManager Instance
    {
        get { return _instance ?? (_instance = new MonetizationManager()); }
    }

    /// <summary>
    /// The store's price text, or empty while the products are not loaded.
    /// </summary>
    public string GetProductPriceStr(string productId)
    {
        string price;
        return _prices.TryGetValue(productId, out price) ? price : string.Empty;
    }

    public void SetProductPrices(Dictionary<string, string> prices)
    {
        foreach (var price in prices)
        {
            _prices[price.Key] = price.Value;
        }
    }

    /// <summary>
    /// Buys the product; onComplete gets the product id and the store's receipt to validate, or a
    /// null receipt when nothing was paid.
    /// </summary>
    public void Purchase(string productId, Action<string, string> onComplete)
    {
        AppStore.Purchase(productId, receipt => onComplete(productId, receipt));
    }
}
