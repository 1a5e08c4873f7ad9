/// <summary>
/// Whether a GuiAnimator plays when its widget is shown or hidden.
/// </summary>
public enum GuiAnimationType
{
    Show,
    Hide
}
