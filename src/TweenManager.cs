/*
 * Every public method goes through Begin, which has NGUI's UITweener.Begin start a tween of the
 * given kind over time seconds and then sets its easing and delay; the overload then fills in the
 * endpoints. Overloads without a from value start from the object's local scale or position at the
 * moment of the call. Rotation and alpha tweens always ease linearly.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts NGUI tweens on an object: each start reuses the object's tween of that kind (or adds
/// one), from its beginning, once, with no delay unless one is given.
/// </summary>
public static class TweenManager
{
    public static UITweener TweenScaleStart(GameObject target, UITweener.Method method, float time, Vector3 to)
    {
        // The start is read now, so a call during a running scale tween continues from the current
        // size.
        return TweenScaleStart(target, method, time, target.transform.localScale, to);
    }

    public static UITweener TweenScaleStart(GameObject target, UITweener.Method method, float time, Vector3 from, Vector3 to)
    {
        var tween = Begin<TweenScale>(target, method, 0f, time);
        // The endpoints are written after Begin, so they replace whatever a reused tween held.
        tween.from = from;
        tween.to = to;
        return tween;
    }

    public static UITweener TweenPositionStart(GameObject target, UITweener.Method method, float delay, float time, Vector3 to)
    {
        var tween = Begin<TweenPosition>(target, method, delay, time);
        // A second call while the object is moving starts from where it is now, not from the old
        // start.
        tween.from = target.transform.localPosition;
        tween.to = to;
        return tween;
    }

    public static UITweener TweenPositionStart(GameObject target, UITweener.Method method, float time, Vector3 from, Vector3 to)
    {
        var tween = Begin<TweenPosition>(target, method, 0f, time);
        tween.from = from;
        tween.to = to;
        return tween;
    }

    public static UITweener TweenPositionStart(GameObject target, UITweener.Method method, float time, Vector3 to)
    {
        return TweenPositionStart(target, method, 0f, time, to);
    }

    /// <summary>
    /// Moves from where the object is through the points to to.
    /// </summary>
    public static UITweener TweenPathPositionStart(GameObject target, UITweener.Method method, float delay, float time, Vector3 to, IEnumerable<Vector3> points)
    {
        var tween = Begin<TweenPathPosition>(target, method, delay, time);
        // The path is the current position, then the given points, then to: with points A and B,
        // an object at P runs P→A→B→to. With no points it goes straight from P to to.
        tween.points = new List<Vector3> { target.transform.localPosition };
        tween.points.AddRange(points);
        tween.points.Add(to);
        return tween;
    }

    public static UITweener TweenRotationStart(GameObject target, float time, Vector3 from, Vector3 to)
    {
        var tween = Begin<TweenRotation>(target, UITweener.Method.Linear, 0f, time);
        tween.from = from;
        tween.to = to;
        return tween;
    }

    public static UITweener TweenAlphaStart(GameObject target, float time, float from, float to)
    {
        var tween = Begin<TweenAlpha>(target, UITweener.Method.Linear, 0f, time);
        tween.from = from;
        tween.to = to;
        return tween;
    }

    private static T Begin<T>(GameObject target, UITweener.Method method, float delay, float time) where T : UITweener
    {
        var tween = UITweener.Begin<T>(target, time);
        tween.method = method;
        // The delay counts from this start; overloads with no delay parameter pass 0.
        tween.delay = delay;
        return tween;
    }
}
