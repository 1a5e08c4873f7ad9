/*
 * Sells in-game money packs: each row shows a pack's store price, amount and optional bonus, and a
 * click starts a store purchase that credits the matching money set on success. Labels are filled
 * right away on Show and again whenever the store product list finishes loading, which Show
 * requests if it has not happened yet; Hide drops that subscription.
 */
using UnityEngine;




public class PopupMoney : BasePopup
{
    private int _inappsAmount;

    #region BasePopup Implementation

    protected override void Init()
    {
        base.Init();
        // The row count is the grid's child count, so the layout decides how many packs are shown.
        _inappsAmount = Body.GetComponentInChildren<UIGrid>().transform.childCount;
    }

    public override void Show()
    {
        base.Show();

        SetLabels();
        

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
        for (int row = 0; row < _inappsAmount; row++)
        {
            // The first and last rows swap their sets; e.g. with 4 rows, row 0 shows set 3, row 3
            // shows set 0, and rows 1 and 2 keep their own.
            int setIndex = row == 0 ? _inappsAmount - 1 : row == _inappsAmount - 1 ? 0 : row;
            InappMeta inapp = MoneyService.GetInapMeta((MoneySet)setIndex);
            MoneyInfo info = PriceList.GetMoneyInfo((MoneySet)setIndex);
            Labels["Price" + row].text = info.Price;
            Labels["Amount" + row].text = "x" + inapp.Amount;
            // Only some rows carry a bonus label, so it is filled only where present.
            if (Labels.ContainsKey("Bonus" + row))
            {
                Labels["Bonus" + row].text = inapp.BonusAmount.ToString();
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

    private void OnPurchaseComplete(bool status, string productId)
    {
        if (status)
        {
            // The credited set is looked up from the product id the store reports back.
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
