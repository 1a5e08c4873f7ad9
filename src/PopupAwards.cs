/*
 * Shows a single award. A caller sets the static AwardToShow, MessageKey and optional OnClose,
 * then opens the widget. Show picks an icon from the award id, and Translate titles the popup from
 * MessageKey. Clicking the award hides the popup, after which Close runs OnClose once.
 */
using System;
using Assets.Scripts.Source.Serialization.Awards;
using UnityEngine;

public class PopupAwards : BasePopup
{
    public static string MessageKey = "awardsPopupName";

    private UISprite _icon;
    private GameObject _iconMoney;

    /// <summary>
    /// Must be set before the popup is shown, because Show reads Id and Count from it without a
    /// null check.
    /// </summary>
    public static AwardMeta AwardToShow;

    public static Action OnClose;

    protected override void Init()
    {
        base.Init();

        _icon = Body.transform.FindChild("Body").FindChild("Awards").FindChild("Award").FindChild("IconAll").FindChild("Icon").GetComponent<UISprite>();
        _iconMoney = Body.transform.FindChild("Body").FindChild("Awards").FindChild("Award").FindChild("IconMoney").gameObject;
    }

    public override void Show()
    {
        base.Show();
        Translate();
        // Count is prefixed with "x", so a count of 3 reads "x3".
        Labels["Amount"].text = "x" + AwardToShow.Count;
        // Both icons are reset first because the same popup object is shown again; only the money
        // case swaps them.
        _icon.gameObject.SetActive(true);
        _iconMoney.SetActive(false);
        // An id not listed here keeps whatever sprite name the icon last had. booster1 and bonus4
        // share the moves sprite.
        switch (AwardToShow.Id)
        {
            case "booster7":
                _icon.spriteName = "BoosterIconTwist";
                break;
            case "booster3":
                _icon.spriteName = "BoosterIconBear";
                break;
            case "booster4":
                _icon.spriteName = "BoosterIconJocker";
                break;
            case "bonus2":
                _icon.spriteName = "BoosterIconMixer";
                break;
            case "bonus3":
                _icon.spriteName = "BoosterIconRetake";
                break;
            case "bonus1":
                _icon.spriteName = "BoosterIconManipulator";
                break;
            case "booster5":
                _icon.spriteName = "BoosterIconTime";
                break;
            case "booster1":
                _icon.spriteName = "BoosterIconMoves";
                break;
            case "bonus4":
                _icon.spriteName = "BoosterIconMoves";
                break;
            case "money":
                _icon.gameObject.SetActive(false);
                _iconMoney.SetActive(true);
                break;
            case "lifes":
                _icon.spriteName = "IconHeart";
                break;
        }

        _icon.MakePixelPerfect();
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["PopupName"].text = Translator.Translate(MessageKey);
        Labels["Ok"].text = Translator.Translate("awardsBtnOk");
    }

    protected override void Close()
    {
        base.Close();
        if (OnClose == null)
        {
            return;
        }
        // OnClose is cleared before it runs, so it fires once per assignment. A callback that
        // assigns a new OnClose keeps that one for the next close.
        var action = OnClose;
        OnClose = null;
        action();
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Award":
                Manager.HideWidget<PopupAwards>();
                break;
        }
    }
}
