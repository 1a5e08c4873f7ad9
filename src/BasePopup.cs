/// <summary>
/// A popup over the window: it pauses the game while shown (unless IsPausable says no), and the
/// back key closes it.
/// </summary>
public abstract class BasePopup : BaseWidget
{
    protected virtual bool IsPausable
    {
        get { return true; }
    }

    public override void Show()
    {
        base.Show();
        PopupManager.Add(Body, IsPausable);
    }

    protected override void Close()
    {
        PopupManager.Remove(Body, IsPausable);
        base.Close();
        PopupManager.OnHide(Name);
    }

    public override void Destroy()
    {
        PopupManager.Remove(Body, IsPausable);
        base.Destroy();
    }

    public override void OnBackAction()
    {
        Manager.HideWidget(GetType());
    }
}
