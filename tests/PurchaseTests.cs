using Xunit;

/// <summary>A coin pack bought in the app store stand-in, its receipt checked by the server stand-in.</summary>
public partial class RemoteTests
{
    /// <summary>Buys the pack and has its receipt validated, as MonetizationHelper does; returns the server's verdict.</summary>
    private static bool BuyAndValidate(string package)
    {
        bool? valid = null;
        MonetizationManager.Instance.Purchase(package, (id, receipt) => InapsValidation.ValidatePurchase(id, receipt, ok => valid = ok));
        RunUntil(() => valid.HasValue);
        return valid.Value;
    }

    [Fact]
    public void OnlyAPaymentTheServerConfirmsValidatesACoinPack()
    {
        SocialNetwork.SetDefaultSocialNetwork("vk");
        var package = PriceList.GetMoneyInfo(MoneySet.coins2).Package;

        _server.SetReceiptPaid(AppStore.Pay(package));
        Assert.True(BuyAndValidate(package));
        var money = GameDbController.Instance.GetMoney();
        MoneyService.PurchaseMoney(PriceList.GetMoneySet(package));
        Assert.Equal(money + MoneyService.GetInapMeta(MoneySet.coins2).TotalAmount, GameDbController.Instance.GetMoney());

        // Paid in the store, but not a payment the server knows.
        AppStore.Pay(package);
        Assert.False(BuyAndValidate(package));
    }
}
