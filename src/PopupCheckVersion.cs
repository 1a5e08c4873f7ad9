/*
 * Prompts the player about a newer version. The static Show(type) stores the VersionType and opens
 * the popup, and that type decides the layout, the message key and whether Yes closes it.
 */
using UnityEngine;

public class PopupCheckVersion : BasePopup
{
    private static VersionType _versionType;

    public override void Show()
    {
        base.Show();
        // For Update, No is shown and Yes moves left to make room beside it; for any other type,
        // Yes is centred alone.
        Buttons["No"].gameObject.SetActive(_versionType == VersionType.Update);
        Buttons["Yes"].transform.localPosition = _versionType == VersionType.Update
            ? new Vector3(-335, -295, 0)
            : new Vector3(0, -295, 0);
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["Message"].text = Translator.Translate("checkMessage" + (_versionType == VersionType.Critical ? "Critical" : string.Empty));
        Labels["Yes"].text = Translator.Translate("checBtnYes");
        Labels["No"].text = Translator.Translate("checBtnNo");
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "No":
                Manager.HideWidget<PopupCheckVersion>();
                break;
            case "Yes":
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.zenverex.runes");
                // For any type but Update, Yes keeps the popup open. With No hidden and the back
                // action empty, it cannot be dismissed.
                if (_versionType == VersionType.Update)
                {
                    Manager.HideWidget<PopupCheckVersion>();
                }
                break;
        }
    }

    public static void Show(VersionType type)
    {
        _versionType = type;
        WindowManager.Instance.ShowWidget<PopupCheckVersion>();
    }

    public override void OnBackAction() { }
}
