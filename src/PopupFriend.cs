/// <summary>
/// Every handled button (Close, Ok or Send) hides this popup and then shows PopupWin; other button
/// names are ignored.
/// </summary>
public class PopupFriend : BasePopup
{
    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Close":
            case "Ok":
                Manager.HideWidget<PopupFriend>();
                Manager.ShowWidget<PopupWin>();
                break;
            case "Send":
                Manager.HideWidget<PopupFriend>();
                Manager.ShowWidget<PopupWin>();
                break;
        }
    }
}
