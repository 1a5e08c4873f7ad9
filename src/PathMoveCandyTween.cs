/*
 * Moves a candy through intermediate points to a finish position; only the overload that takes
 * those points does any work.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PathMoveCandyTween : BaseCandyTween
{
    /// <summary>
    /// The inherited signature is hidden with new and throws, and Obsolete flags direct calls with
    /// a warning. A call through a BaseCandyTween reference still reaches the base method, not this
    /// one.
    /// </summary>
    [Obsolete]
    public new virtual void Start(ICandyView target, float delay, float time, Vector3 finish, AnimationCurve animationCurve, Action<ICandyView> callback = null, UITweener.Method method = UITweener.Method.EaseIn)
    {
        throw new System.Exception("Method is not available in PathMoveCandyTween");
    }

    public void Start(ICandyView target, float delay, float time, Vector3 finish, IEnumerable<Vector3> intermediatePoints, AnimationCurve animationCurve, Action<ICandyView> callback = null, UITweener.Method method = UITweener.Method.EaseIn)
    {
        Target = target;
        Callback = callback;
        Tween = TweenManager.TweenPathPositionStart(Target.gameObject, method, delay, time, finish, intermediatePoints);
        Tween.onFinished.Add(EventCallback);
        Tween.animationCurve = animationCurve;
        Tween.ignoreTimeScale = false;
    }
}
