/*
 * Starts a position tween on the candy's game object, applies the given curve, and runs the base
 * class's EventCallback when the tween finishes, on game time rather than real time.
 */
using System;
using UnityEngine;

public class MoveCandyTween : BaseCandyTween
{
    public override void Start(ICandyView target, float delay, float time, Vector3 finish, AnimationCurve animationCurve, Action<ICandyView> callback = null, UITweener.Method method = UITweener.Method.EaseIn)
    {
        Target = target;
        Callback = callback;
        Tween = TweenManager.TweenPositionStart(Target.gameObject, method, delay, time, finish);
        Tween.onFinished.Add(EventCallback);
        Tween.animationCurve = animationCurve;
        Tween.ignoreTimeScale = false;
    }
}
