/*
 * Position tween for a plain game object, set up like MoveCandyTween: EventCallback on finish, the
 * given curve, and game time rather than real time.
 */
using System;
using UnityEngine;

public class MoveTween : BaseTween
{
    public override void Start(GameObject target, float delay, float time, Vector3 finish, AnimationCurve animationCurve, Action<GameObject> callback = null, UITweener.Method method = UITweener.Method.EaseIn)
    {
        Target = target;
        Callback = callback;
        Tween = TweenManager.TweenPositionStart(target, method, delay, time, finish);
        Tween.onFinished.Add(EventCallback);
        Tween.animationCurve = animationCurve;
        Tween.ignoreTimeScale = false;
    }
}
