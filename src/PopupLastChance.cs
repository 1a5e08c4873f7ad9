/*
 * Shown before PopupFail. The player can buy a moves or time booster with money, watch a rewarded
 * ad to get it, or close and go on to PopupFail. Whether the level is time-limited chooses time or
 * moves for the icons, texts, price, item id and booster. The money label follows
 * MoneyService.UpdateMoneyAction from Show until Close or Destroy.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class PopupLastChance : BasePopup
{
    /// <summary>
    /// True only after a Close click, which makes Close open PopupFail. Buying, a finished ad and
    /// the back action all hide the popup without it.
    /// </summary>
    private bool IsExit;

    private PartTargetShow[] _targets;

    private UISprite _icon;
    private UISprite _iconShow;

    protected override void Init()
    {
        base.Init();
        var body = Body.transform.FindChild("Body");
        GameObject panel = Body.transform.FindChild ("Panel").gameObject;

        TweenPosition tween = panel.GetComponent<TweenPosition>();
        Vector3 position = ConstantsForResolution.MixingStartPosition[GUIResolution.ResolutionIndex];

        body.GetComponent<TweenPosition>().from = position;

		// tween.to must read the panel's layout position before the chained assignment below moves
		// the panel to the start point.
		tween.to = panel.transform.localPosition;
        // The body, the panel and the panel tween's start all take the same per-resolution start
        // point.
        body.localPosition = tween.from = panel.transform.localPosition = position;

        CreateGroup<PartTargetShow>(Enum.GetValues(typeof(TargetType)).Length - 1);
        _targets = Body.GetComponentsInChildren<PartTargetShow>();
        _icon = Buttons["Buy"].transform.FindChild("BtnIcon").GetComponentInChildren<UISprite>();
        _iconShow = Buttons["Show"].transform.FindChild("BtnIcon").GetComponentInChildren<UISprite>();
    }

    public override void Show()
    {
        base.Show();
        IsExit = false;

        // The ad button and the Message2 hint are set from opposite readings of ad readiness, so
        // normally only one of them shows.
        Buttons["Show"].gameObject.SetActive(Advertisement.IsReady());
        Labels["Message2"].gameObject.SetActive(!Advertisement.IsReady());
        _icon.spriteName = "BoosterIcon" + (AppModel.LevelModel.Metadata.IsTimeLimitedLevel ? "Time" : "Moves");
        _icon.MakePixelPerfect();
        // For a time-limited level this gives "BoosterIconTimeFree", otherwise
        // "BoosterIconMovesFree".
        _iconShow.spriteName = "BoosterIcon" + (AppModel.LevelModel.Metadata.IsTimeLimitedLevel ? "Time" : "Moves") + "Free";
        _iconShow.MakePixelPerfect();
        foreach (var target in _targets)
        {
            target.Show();
        }
        Labels["AmountMoney"].text = GameDbController.Instance.GetMoney().ToString();
        MoneyService.UpdateMoneyAction += UpdateMoneyLabel;
        Statistic.FirstTimeWindowOpened("PopupLastChance");
        Debug.Log("Show AD is available " + Advertisement.IsReady());
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["ShowLabel"].text = Translator.Translate("lastButtonAd");
        Labels["Message2"].text = Translator.Translate("lastMessageAd");

        if (AppModel.LevelModel.Metadata.IsTimeLimitedLevel)
        {
            Labels["PopupName"].text = Translator.Translate("lastPopupNameTime");
            Labels["Message"].text = Translator.Translate("lastMessageTime");
            // Cost is the price of one unit of the item that Buy purchases: booster25 for time,
            // booster26 for moves.
            Labels["Cost"].text = MoneyService.GetPrice("booster25", 1).ToString();
        }
        else
        {
            Labels["PopupName"].text = Translator.Translate("lastPopupNameMove");
            Labels["Message"].text = Translator.Translate("lastMessageMove");
            Labels["Cost"].text = MoneyService.GetPrice("booster26", 1).ToString();
        }
    }

    protected override void Close()
    {
        MoneyService.UpdateMoneyAction -= UpdateMoneyLabel;
        base.Close();
        if (!IsExit)
        {
            return;
        }
        Manager.ShowWidget<PopupFail>();
    }

    public override void Destroy()
    {
        MoneyService.UpdateMoneyAction -= UpdateMoneyLabel;
        base.Destroy();
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Money":
                Manager.ShowWidget<PopupMoney>();
                break;
            case "Close":
                IsExit = true;
                Manager.HideWidget<PopupLastChance>();
                break;
            case "Buy":
                // A failed purchase opens PopupMoney and keeps this popup open; a successful one
                // applies the bonus booster and hides it.
                if (!MoneyService.BuyItem(AppModel.LevelModel.Metadata.IsTimeLimitedLevel ? "booster25" : "booster26", 1))
                {
                    Manager.ShowWidget<PopupMoney>();
                }
                else
                {
                    EventsBus.Publish(new ApplyBoosterEvent(AppModel.LevelModel.Metadata.IsTimeLimitedLevel ? Boosters.BonusTime : Boosters.BonusMoves, null));
                    Manager.HideWidget<PopupLastChance>();
                    Statistic.LastChanceUsed(GameplaySettings.Level, CandyColorHelper.ActivePolicy.Name, false);
                    ActionsManager.LogAction("level_last_chance_used", 1);
                }
                break;
            case "Show":
                Debug.Log("Show AD " + Advertisement.IsReady());
                ShowOptions options = new ShowOptions();
                options.resultCallback = OnVideoAdShowed;
                // The outcome arrives later in OnVideoAdShowed; the statistics below are logged at
                // click time, before that result is known.
                Advertisement.Show("rewardedVideo",options);
                Statistic.LastChanceUsed(GameplaySettings.Level, CandyColorHelper.ActivePolicy.Name, true);
                ActionsManager.LogAction("level_last_chance_used", 1);
                break;

        }
    }

    void OnVideoAdShowed(ShowResult status) {
        if (status == ShowResult.Finished) {
            // Only a finished view grants the bonus. The extra true argument is passed only on
            // this ad path.
            EventsBus.Publish(new ApplyBoosterEvent(AppModel.LevelModel.Metadata.IsTimeLimitedLevel
							? Boosters.BonusTime
							: Boosters.BonusMoves, null, null, true));
			Manager.HideWidget<PopupLastChance>();
        }
        else
        {
            // Any other result hides the ad button, shows the hint and opens PopupAdFail over this
            // popup, so buying or closing is still possible.
            Buttons["Show"].gameObject.SetActive(false);
            Labels["Message2"].gameObject.SetActive(true);
            Manager.ShowWidget<PopupAdFail>();
        }
    }

    private void UpdateMoneyLabel()
    {
        Labels["AmountMoney"].text = GameDbController.Instance.GetMoney().ToString();
    }

    public override void OnBackAction()
    {
        Manager.HideWidget<PopupLastChance>();
    }
}
