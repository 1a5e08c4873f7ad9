using System;
using UnityEngine;

/// <summary>
/// Rotates from the current Euler angles to finish. Note that the second argument is passed to the
/// tween manager as a duration.
/// </summary>
public class RotateTween : BaseTween
{
    public void Start(GameObject target, float rotationSpeed, Vector3 finish, AnimationCurve animationCurve, Action<GameObject> callback = null, UITweener.Method method = UITweener.Method.Linear)
    {
        Target = target;
        Callback = callback;
        Tween = TweenManager.TweenRotationStart(target, rotationSpeed, target.transform.rotation.eulerAngles, finish);
        Tween.method = method;
        Tween.onFinished.Add(EventCallback);
        Tween.animationCurve = animationCurve;
        Tween.ignoreTimeScale = false;
    }
}
