/*
 * Options popup with back, credits, help, music and sound controls plus social login buttons. Init
 * places the body at a resolution-dependent point; Show starts the social buttons and syncs the
 * toggles, Open subscribes to a slice gesture that closes the popup, and Hide and Destroy release
 * both the social buttons and the slice subscription.
 */
using UnityEngine;

public class PopupOptions : BasePopup
{
    private SliceControl _sliceControl;
    #region BasePopup Implementation

    protected override void Init()
    {
        base.Init();

        var body = Body.transform.FindChild("Body");
        var position = ConstantsForResolution.OptionsStartPosition[GUIResolution.ResolutionIndex];

        _sliceControl = Body.GetComponentInChildren<SliceControl>();
        
        body.GetComponent<TweenPosition>().from = position;
        body.localPosition = position;
    }

    public override void Show()
    {
        base.Show();

        SocialButtons.Start(Buttons);

        // The toggles are inverted relative to the settings: a toggle that is on means music or
        // sound is off.
        Buttons["Music"].GetComponent<UIToggle>().value = ! GameplaySettings.IsMusicOn;
        Buttons["Sound"].GetComponent<UIToggle>().value = !GameplaySettings.IsSoundOn;
    }

    protected override void Open()
    {
        base.Open();
        // Subscribed in Open rather than Show, and removed in both Hide and Destroy so a destroyed
        // popup leaves no handler behind.
        _sliceControl.OnSlice += OnSlice;
    }

    public override void Hide()
    {
        SocialButtons.Stop();
        _sliceControl.OnSlice -= OnSlice;
        base.Hide();
    }

    public override void Destroy()
    {
        SocialButtons.Stop();
        _sliceControl.OnSlice -= OnSlice;
        base.Destroy();
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["BackLabel"].text = Translator.Translate("optionsBtnBack");
        Labels["HelpLabel"].text = Translator.Translate("optionsBtnHelp");
        Labels["FBLabel"].text = Translator.Translate("fbBtnConnect");
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Back":
                Manager.HideWidget<PopupOptions>();
                break;

            case "Credits":
                Manager.OpenWindow<WindowCredits>();
                Manager.HideWidget<PopupOptions>();
                break;

            case "Help":
                Manager.ShowWidget<PopupHelp>();
                break;

            case "Music":
                GameplaySettings.IsMusicOn = ! GameplaySettings.IsMusicOn;
                break;

            case "Sound":
                GameplaySettings.IsSoundOn = ! GameplaySettings.IsSoundOn;
                break;
            
            // Any other button name is treated as a social button and handed to SocialButtons.
            default:
                SocialButtons.OnClick();
                break;

        }
    }

    private void OnSlice()
    {
        Manager.HideWidget<PopupOptions>();
    }

    public override void OnBackAction()
    {
        Manager.HideWidget<PopupOptions>();
    }

    #endregion
}
