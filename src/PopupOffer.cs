/*
 * Presents a timed starter offer: it counts down to the offer's end, sells the offer package, and
 * after a purchase grants the offer's awards plus extra lives. Show hooks Update to the manager's
 * per-frame event until the timer runs out or the popup closes. A successful purchase applies the
 * awards at once, marks the offer bought and hides the popup; Close then walks the player through
 * award dialogs for the first four awards and three lives.
 */
using UnityEngine;
using System;

public class PopupOffer : BasePopup 
{
    private string _package;
    private bool _isComplete = false;
    private DateTime _firstOpenTime;

    #region BasePopup Implementation

    protected override void Init()
    {
        base.Init();

        _package = AppModel.StartOffer.GetOfferPackage();

        // With more than four awards both background variants stay visible; otherwise the one
        // picked by the test index is hidden, Gold for index 0 and Retake for any other.
        if (AppModel.StartOffer.GetOfferAwards().Count > 4)
        {
            return;
        }

        Body.transform.FindChild("Body").FindChild("Background").FindChild(StartOfferABTest.ABIndex == 0 ? "Gold" : "Retake").gameObject.SetActive(false);
    }

    public override void Show()
    {
        base.Show();
        // Reset on each showing so only a purchase made during this showing triggers the award
        // dialogs in Close.
        _isComplete = false;

        _firstOpenTime = AppModel.StartOffer.FirstOpenTime;

        Manager.OnUpdateEvent += Update;
    }

    private void Update()
    {
        // Time left is the offer length minus time since first open; e.g. a 2-day offer opened 1
        // day 3 hours ago leaves 21 hours, shown as 21 hours 0 minutes.
        var timeLeft = StartOfferABTest.OfferTime - (DateTime.Now - _firstOpenTime);
        if (timeLeft.Days > 0)
        {//days
            Labels["TimeLabel"].text = timeLeft.Days + " " + Translator.Translate("offerDay") + " " + timeLeft.Hours + " " + Translator.Translate("offerHour");
        }
        else if (timeLeft.Hours > 0)
        {//hours
            Labels["TimeLabel"].text = timeLeft.Hours + " " + Translator.Translate("offerHour") + " " + timeLeft.Minutes + " " + Translator.Translate("offerMin");
        }
        else if (timeLeft.TotalSeconds > 0)
        {//minutes
            Labels["TimeLabel"].text = timeLeft.Minutes + " " + Translator.Translate("offerMin") + " " + timeLeft.Seconds + " " + Translator.Translate("offerSec");
        }
        else
        {//time end
            // On expiry the event is published and the handler detaches, so this branch runs once
            // per showing.
            EventsBus.Publish(new BuyOfferEvent());
            Manager.OnUpdateEvent -= Update;
            Labels["TimeLabel"].text = Translator.Translate("offerTimeOff");
        }
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["PopupName"].text = Translator.Translate("offerPopupName");
        Labels["SaleLabel"].text = Translator.Translate("offerLabelSale");
        Labels["MessageLabel"].text = Translator.Translate("offerMessage");
        Labels["BuyButton"].text = Translator.Translate("offerButtonBuy") + " " + MonetizationManager.Instance.GetProductPriceStr(_package);
    }

    protected override void Close()
    {
        Manager.OnUpdateEvent -= Update;
        base.Close();

        if (!_isComplete)
        {
            return;
        }

        var awards = AppModel.StartOffer.GetOfferAwards();

        // Each dialog opens the next from its completion callback, so they appear one after
        // another, ending with one for the three extra lives.
        AwardsService.ApplyAwardWithDialog(awards[0], false, "awardsPopupName", () =>
        {
            AwardsService.ApplyAwardWithDialog(awards[1], false, "awardsPopupName", () =>
            {
                AwardsService.ApplyAwardWithDialog(awards[2], false, "awardsPopupName", () =>
                {
                    AwardsService.ApplyAwardWithDialog(awards[3], false, "awardsPopupName", () =>
                    {
                        AwardsService.ApplyAwardWithDialog(new AwardMeta("lifes", 3, true), false, "awardsPopupName", null);
                    });
                });
            });
        });
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Close":
                Manager.HideWidget<PopupOffer>();
                break;
            case "Buy":
                MonetizationHelper.PurchaseItemWithPreloader(_package, OnPurchaseComplete);
                break;
        }
    }

    private void OnPurchaseComplete(bool status, string productId)
    {
        if (status == false)
        {
            return;
        }

        EventsBus.Publish(new BuyOfferEvent());

        foreach (var award in AppModel.StartOffer.GetOfferAwards())
        {
            AwardsService.ApplyAward(award, false);
        }

        PlayerLifes.AppendExtraLifes(3);
        PlayerLifes.RestoreLifes(PlayerLifes.LifesMax);

        // Set before the popup is hidden so Close knows the purchase went through.
        _isComplete = true;

        AppModel.StartOffer.SetOfferBuyed();

        Manager.HideWidget<PopupOffer>();
    }

    #endregion
}
