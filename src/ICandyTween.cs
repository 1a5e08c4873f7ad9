using System;
using UnityEngine;

/// <summary>
/// A tween of a candy view toward finish, after delay, over time; callback gets the view at the
/// end.
/// </summary>
public interface ICandyTween
{
    void Start(ICandyView target, float delay, float time, Vector3 finish, AnimationCurve animationCurve, Action<ICandyView> callback = null, UITweener.Method method = UITweener.Method.EaseIn);
}
