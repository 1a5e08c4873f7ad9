/*
 * Setting the static InappType stores the item type and opens this popup, whose title is
 * translated from that type. In the game scene, Show reveals a panel with the player's money and
 * keeps it current through MoneyService.UpdateMoneyAction until Close or Destroy unsubscribes. In
 * other scenes the panel stays hidden.
 */
using System;
using UnityEngine;

public class PopupBooster : BasePopup
{
    public static Action<string> BuyAction;

    private GameObject _panel;

    private static string _inappType;

    protected override void Init()
    {
        base.Init();
        // Asks the base for a group of two PartBoosterInapp parts.
        CreateGroup<PartBoosterInapp>(2);
        _panel = Body.transform.FindChild("Panel").gameObject;
        var position = ConstantsForResolution.MixingStartPosition[GUIResolution.ResolutionIndex];
        TweenPosition tween = _panel.GetComponent<TweenPosition>();
        // The tween ends at the panel's layout position and starts from a per-resolution point, so
        // the panel is moved to that start point until the tween plays.
        tween.to = _panel.transform.localPosition;
        _panel.transform.localPosition = tween.from = position;
    }

    public override void Show()
    {
        base.Show();
        _panel.SetActive(Application.loadedLevelName == GUIStarter.GameSceneName);
        // Outside the game scene no handler is added, and the removal in Close then does nothing.
        if(!_panel.activeSelf)return;
        Labels["AmountMoney"].text = GameDbController.Instance.GetMoney().ToString();
        MoneyService.UpdateMoneyAction += UpdateMoneyLabel;
    }

    protected override void Translate(IEvent @event = null)
    {
        var key = InappType;
        if (InappType == "bonus4")
        {
            // bonus4 has no title key of its own here: on a time-limited level it uses the
            // booster5 key, otherwise booster1.
            key = AppModel.LevelModel.Metadata.IsTimeLimitedLevel
                ? "booster5"
                : "booster1";
        }
        Labels["PopupName"].text = Translator.Translate(key);
    }

    protected override void Close()
    {
        MoneyService.UpdateMoneyAction -= UpdateMoneyLabel;
        base.Close();
    }

    public override void Destroy()
    {
        MoneyService.UpdateMoneyAction -= UpdateMoneyLabel;
        base.Destroy();
    }

    private void UpdateMoneyLabel()
    {
        Labels["AmountMoney"].text = GameDbController.Instance.GetMoney().ToString();
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Money":
                Manager.ShowWidget<PopupMoney>();
                break;
            case "Close":
                Manager.HideWidget<PopupBooster>();
                break;
        }
    }

    public static string InappType
    {
        get { return _inappType; }
        set
        {
            _inappType = value;
            WindowManager.Instance.ShowWidget<PopupBooster>();
        }
    }
}
