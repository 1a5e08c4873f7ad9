/*
 * Two helpers run a scale tween through TweenManager, one on a candy view and one on a plain
 * GameObject, and report to an optional callback when it finishes. Start stores the target and
 * callback and hooks a per-instance EventDelegate to the tween's onFinished. Finish unhooks it and
 * drops every reference. The candy version clears its state before calling back, and the
 * GameObject version calls back first.
 */
using System;
using UnityEngine;

public class BaseCandyTween : ICandyTween
{
    protected ICandyView Target;
    protected UITweener Tween;
    protected EventDelegate EventCallback;
    protected Action<ICandyView> Callback;

    public BaseCandyTween()
    {
        EventCallback = new EventDelegate(Finish);
    }

    public virtual void Start(ICandyView target, float delay, float time, Vector3 finish, AnimationCurve animationCurve, Action<ICandyView> callback = null, UITweener.Method method = UITweener.Method.EaseIn)
    {
        Target = target;
        Callback = callback;
        Tween = TweenManager.TweenScaleStart(Target.gameObject, method, time, finish);
        Tween.delay = delay;
        Tween.onFinished.Add(this.EventCallback);
        Tween.animationCurve = animationCurve;
        // With ignoreTimeScale off, the tween follows Time.timeScale, so it slows or stops when
        // the game clock does.
        Tween.ignoreTimeScale = false;
    }

    private void Finish()
    {
        // Local copies let every field be cleared before the callback runs, so the callback sees
        // this object already reset.
        var callback = Callback;
        var target = Target;

        Tween.onFinished.Remove(EventCallback);
        EventCallback.Clear();
        EventCallback = null;

        Callback = null;
        Tween = null;
        Target = null;

        if (callback != null)
        {
            callback(target);
        }
    }
}

public class BaseTween
{
    protected GameObject Target;
    protected UITweener Tween;
    protected EventDelegate EventCallback;
    protected Action<GameObject> Callback;

    public BaseTween()
    {
        EventCallback = new EventDelegate(Finish);
    }

    public virtual void Start(GameObject target, float delay, float time, Vector3 finish, AnimationCurve animationCurve, Action<GameObject> callback = null, UITweener.Method method = UITweener.Method.EaseIn)
    {
        Target = target;
        Callback = callback;
        Tween = TweenManager.TweenScaleStart(Target.gameObject, method, time, finish);
        Tween.delay = delay;
        Tween.onFinished.Add(this.EventCallback);
        Tween.animationCurve = animationCurve;
        Tween.ignoreTimeScale = false;
    }

    private void Finish()
    {
        // The callback runs while Tween and Target are still set, and they are cleared only after
        // it returns.
        if (Callback != null)
        {
            Callback(Target);
        }

        Tween.onFinished.Remove(EventCallback);
        EventCallback.Clear();
        EventCallback = null;

        Callback = null;
        Tween = null;
        Target = null;
    }
}
