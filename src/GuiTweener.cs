/*
 * GuiAnimator that plays the UITweener found on this object or a child in Direction, using its own
 * curve. A forward play switches ActiveTargetPlay on at the start. A reverse play switches
 * ActiveTargetFinish off when the tween ends. When a callback is given, the base finish delegate
 * is added as well, and each handler removes itself after it runs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Анимация виджетов на основе <see cref="UITweener"/>.
/// </summary>
public class GuiTweener : GuiAnimator
{
    #region Variables

    private UITweener _current;
    private EventDelegate _finishSetActive;

    /// <summary>
    /// Цель с Active, которая включается при запуске анимации.
    /// </summary>
    public GameObject ActiveTargetPlay;
    /// <summary>
    /// Цель с Active, которая выключается по окончанию анимации.
    /// </summary>
    public GameObject ActiveTargetFinish;
    /// <summary>
    /// Кривая анимации.
    /// </summary>
    [SerializeField]
    private AnimationCurve _curve = new AnimationCurve(new Keyframe(0, 0, 0, 1),
        new Keyframe(1, 1, 1, 0));

    #endregion

    #region MonoBehaviour_Messages

    void Awake()
    {
        _current = GetComponent<UITweener>();
        if (_current == null) _current = GetComponentInChildren<UITweener>();
        // The handler is created only when a finish target is set and Direction is Reverse at
        // Awake; Play checks the same condition before adding it.
        if (ActiveTargetFinish != null && Direction == AnimationOrTween.Direction.Reverse)
            _finishSetActive = new EventDelegate(FinishSetActive);
    }

    #endregion

    #region Methods
    /// <summary>
    /// Проигрывает анимацию.
    /// </summary>
    public override void Play(System.Action<GuiAnimator> callback = null)
    {
        // A new list drops every handler left from an earlier Play.
        _current.onFinished = new List<EventDelegate>();
        _current.animationCurve = _curve;
        _current.Play(Direction == AnimationOrTween.Direction.Forward);
        if (ActiveTargetPlay != null && Direction == AnimationOrTween.Direction.Forward)
            ActiveTargetPlay.SetActive(true);
        if (ActiveTargetFinish != null && Direction == AnimationOrTween.Direction.Reverse)
            _current.onFinished.Add(_finishSetActive);
        if (callback == null) return;
        base.Play(callback);
        _current.onFinished.Add(OnFinish);
    }

    private void FinishSetActive()
    {
        _current.RemoveOnFinished(_finishSetActive);
        ActiveTargetFinish.SetActive(false);
    }

    protected override void Finish()
    {
        base.Finish();
        _current.RemoveOnFinished(OnFinish);
    }

    #endregion
}
