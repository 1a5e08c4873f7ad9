/*
 * Confirmation popup: the static Show stores a ConfirmType and a callback, and the callback runs
 * after the popup closes only if Yes was clicked.
 */
using System;

public class PopupExit : BasePopup
{
    /// <summary>
    /// These are static, so each Show call overwrites the previous type and callback.
    /// </summary>
    private static ConfirmType _confirm;
    private bool _isExit;
    private static Action _callback;

    public override void Show()
    {
        base.Show();
        _isExit = false;
    }

    protected override void Translate(IEvent @event = null)
    {
        // The enum value's name becomes part of the key, so ConfirmType.Fb looks up
        // "exitMessageFb".
        Labels["Message"].text = Translator.Translate("exitMessage" + _confirm);
        Labels["Yes"].text = Translator.Translate("exitBtnYes");
        Labels["No"].text = Translator.Translate("exitBtnNo");
    }

    protected override void Close()
    {
        base.Close();
        // _isExit is reset in every Show, so a No click skips the callback.
        if (_isExit && _callback != null)
        {
            _callback();
        }
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "No":
                Manager.HideWidget<PopupExit>();
                break;
            case "Yes":
                _isExit = true;
                Manager.HideWidget<PopupExit>();
                break;
        }
    }

    public static void Show(ConfirmType type, Action callback)
    {
        _confirm = type;
        _callback = callback;
        WindowManager.Instance.ShowWidget<PopupExit>();
    }
}
