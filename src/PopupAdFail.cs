/// <summary>
/// Fills its Message and Yes labels from translation keys and hides itself on a Yes click; other
/// button names are ignored.
/// </summary>
public class PopupAdFail : BasePopup
{
    protected override void Translate(IEvent @event = null)
    {
        Labels["Message"].text = Translator.Translate("adFailMessage");
        Labels["Yes"].text = Translator.Translate("adFailBtnOk");
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Yes":
                Manager.HideWidget<PopupAdFail>();
                break;
        }
    }
}
