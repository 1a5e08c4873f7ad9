using Xunit;

/// <summary>A coin pack bought in the app store stand-in, its receipt checked by the server stand-in.</summary>
public partial class RemoteTests
{
    /// <summary>Buys the pack as the money popup does: coins are credited on a validated purchase.</summary>
    private static bool Buy(string package)
    {
        bool? valid = null;
        MonetizationHelper.PurchaseItemWithPreloader(package, (ok, productId) =>
        {
            if (ok)
            {
                MoneyService.PurchaseMoney(PriceList.GetMoneySet(productId));
            }
            valid = ok;
        });
        RunUntil(() => valid.HasValue);
        return valid.Value;
    }

    [Fact]
    public void OnlyAPaymentTheServerConfirmsCreditsACoinPack()
    {
        SocialNetwork.SetDefaultSocialNetwork("vk");
        var package = PriceList.GetMoneyInfo(MoneySet.coins2).Package;
        var money = GameDbController.Instance.GetMoney();

        _server.SetReceiptPaid(AppStore.Pay(package));
        Assert.True(Buy(package));
        Assert.Equal(money + MoneyService.GetInapMeta(MoneySet.coins2).TotalAmount, GameDbController.Instance.GetMoney());

        // Paid in the store, but not a payment the server knows.
        AppStore.Pay(package);
        Assert.False(Buy(package));
        Assert.Equal(money + MoneyService.GetInapMeta(MoneySet.coins2).TotalAmount, GameDbController.Instance.GetMoney());
    }
}
