using System;
using UnityEngine;

/// <summary>
/// Rotates from the current Euler angles to finish over the given time.
/// </summary>
public class RotateTween : BaseTween
{
    public void Start(GameObject target, float time, Vector3 finish, AnimationCurve animationCurve, Action<GameObject> callback = null, UITweener.Method method = UITweener.Method.Linear)
    {
        Target = target;
        Callback = callback;
        Tween = TweenManager.TweenRotationStart(target, time, target.transform.rotation.eulerAngles, finish);
        Tween.method = method;
        Tween.onFinished.Add(EventCallback);
        Tween.animationCurve = animationCurve;
        Tween.ignoreTimeScale = false;
    }
}
