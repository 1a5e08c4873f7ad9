/// <summary>
/// Провести анимацию для виджета.
/// </summary>
public abstract class GuiAnimator : AdvancedGameBehaviour
{
    /// <summary>
    /// Sort key used by WidgetAnimationController; a numeric object name is added to it there.
    /// </summary>
    public int Index;
    /// <summary>
    /// Seconds the controller waits after starting the previous animator before it starts this one.
    /// </summary>
    public float Delay;
    public AnimationOrTween.Direction Direction;
    public GuiAnimationType Type;

    protected EventDelegate OnFinish;
    protected System.Action<GuiAnimator> _callback;

    public virtual void Play(System.Action<GuiAnimator> callback = null)
    {
        _callback = callback;
        // Finish passes this animator to the callback and then clears both fields.
        OnFinish = new EventDelegate(Finish);
    }

    protected virtual void Finish()
    {
        if (_callback != null)
            _callback(this);

        OnFinish.Clear();
        OnFinish = null;
        _callback = null;
    }
}
