/// <summary>
/// A full screen; WindowManager.OpenWindow shows one at a time and remembers the previous ones.
/// </summary>
public abstract class BaseWindow : BaseWidget
{
}
