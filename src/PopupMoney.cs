using UnityEngine;




/// <summary>
/// Coin shop with one row per child of the grid; the row count comes from the prefab.
/// </summary>
public class PopupMoney : BasePopup
{
    private int _inappsAmount;

    #region BasePopup Implementation

    protected override void Init()
    {
        base.Init();
        _inappsAmount = Body.GetComponentInChildren<UIGrid>().transform.childCount;
    }

    public override void Show()
    {
        base.Show();

        SetLabels();
        

        // Labels are filled right away with what is known and filled again when in-app data
        // arrives; Hide removes the handler.
        InapsLoader.OnInapsLoaded += SetLabels;
        if (!InapsLoader.IsLoaded)
        {
            InapsLoader.LoadInnaps();
        }

        Statistic.AddMoneyPressed();
        Statistic.FirstTimeWindowOpened("PopupMoney");
    }

    public override void Hide()
    {
        InapsLoader.OnInapsLoaded -= SetLabels;
        
        
        base.Hide();
    }

    protected void SetLabels()
    {
        for (int ind = 0; ind < _inappsAmount; ind++)
        {
            // Swaps the first and last slot so row 0 shows the last set and the last row shows set
            // 0; the middle rows map straight through.
            int i = ind == 0 ? _inappsAmount - 1 : ind == _inappsAmount - 1 ? 0 : ind;
            InappMeta inapp = MoneyService.GetInapMeta((MoneySet)i);
            MoneyInfo info = PriceList.GetMoneyInfo((MoneySet)i);
            Labels["Price" + ind].text = info.Price;
            Labels["Amount" + ind].text = "x" + inapp.Amount;
            // Only some rows have a bonus label.
            if (Labels.ContainsKey("Bonus" + ind))
            {
                Labels["Bonus" + ind].text = inapp.BonusAmount.ToString();
            }
        }
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["PopupName"].text = Translator.Translate("moneyPopupName");
        Labels["Description"].text = Translator.Translate("moneyPopupDescription");
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Close":
                Manager.HideWidget<PopupMoney>();
                break;

            // Button names are bound by hand to money sets and must match the order that SetLabels
            // shows.
            case "Inapp0":
                ByuMoneySet(MoneySet.coins4);
                break;

            case "Inapp1":
                ByuMoneySet(MoneySet.coins2);
                break;

            case "Inapp2":
                ByuMoneySet(MoneySet.coins3);
                break;

            case "Inapp3":
                ByuMoneySet(MoneySet.coins1);
                break;
        }
    }

    private void ByuMoneySet(MoneySet set)
    {
        MonetizationHelper.PurchaseItemWithPreloader(PriceList.GetMoneyInfo(set).Package, OnPurchaseComplete);
        Statistic.BuyMoneyPressed(MoneyService.GetInapMeta(set).TotalAmount);
    }

    /// <summary>
    /// Coins are credited only on a successful purchase, and the set is looked up again from the
    /// product id that comes back.
    /// </summary>
    private void OnPurchaseComplete(bool status, string productId)
    {
        if (status)
        {
            MoneyService.PurchaseMoney(PriceList.GetMoneySet(productId));
            Manager.HideWidget<PopupMoney>();
        }
        else
        {
            Statistic.MoneyPurchasheNotValid(productId);
        }
    }

    #endregion
}
