using System;
using System.Linq;

/// <summary>
/// Loads the prices of the coin packs and of the starter offer from the app store.
/// </summary>
public static class InapsLoader
{
    public static event Action OnInapsLoaded;

    public static bool IsLoaded { get; private set; }

    public static void LoadInnaps()
    {
        var productIds = Enum.GetNames(typeof(MoneySet)).Concat(new[] { AppModel.StartOffer.GetOfferPackage() }).ToArray();
        AppStore.RequestProducts(productIds, prices =>
        {
            MonetizationManager.Instance.SetProductPrices(prices);
            IsLoaded = true;
            if (OnInapsLoaded != null)
                OnInapsLoaded();
        });
    }
}
