// Stand-in for the app store's in-app billing: it answers unpaid; only a test's own Pay call makes a purchase pay.
using System;
using System.Collections.Generic;
using System.Linq;

public static class AppStore
{
    private static readonly Dictionary<string, Queue<string>> _paid = new Dictionary<string, Queue<string>>();

    /// <summary>The store's catalogue, product id to price text: the game's coin packs and start offers.</summary>
    public static readonly Dictionary<string, string> Products = new Dictionary<string, string>
    {
        { "coins1", "$0.99" }, { "coins2", "$2.99" }, { "coins3", "$4.99" }, { "coins4", "$9.99" },
        { "start_offer0", "$1.99" }, { "start_offer1", "$1.99" }
    };

    /// <summary>Answers the prices of the products the catalogue lists among those asked.</summary>
    public static void RequestProducts(string[] productIds, Action<Dictionary<string, string>> onLoaded)
    {
        onLoaded(productIds.Where(Products.ContainsKey).ToDictionary(id => id, id => Products[id]));
    }

    /// <summary>Calls back with the receipt of a payment the test made for this product, or null: the buyer did not pay.</summary>
    public static void Purchase(string productId, Action<string> onPurchased)
    {
        Queue<string> receipts;
        onPurchased(_paid.TryGetValue(productId, out receipts) && receipts.Count > 0 ? receipts.Dequeue() : null);
    }

    /// <summary>The test pays for the product's next purchase; returns the receipt that purchase will hand on.</summary>
    public static string Pay(string productId)
    {
        var receipt = productId + "-" + Guid.NewGuid().ToString("N");
        if (!_paid.ContainsKey(productId))
        {
            _paid[productId] = new Queue<string>();
        }
        _paid[productId].Enqueue(receipt);
        return receipt;
    }
}
