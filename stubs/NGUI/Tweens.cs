// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha, TweenRotation, TweenColor): values interpolated over frames, then onFinished.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Forward = 1
    }
}

/// <summary>
/// Moves a value from its start to its end over `duration` seconds after `delay` seconds, by scaled or
/// unscaled time as ignoreTimeScale says, shaped by `method` and then `animationCurve`. Once: the tween
/// stops at the end, disables itself and runs onFinished. PingPong: it turns back at each end.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn
    }

    public enum Style
    {
        Once,
        PingPong
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private bool _begun;
    private float _startTime;
    private float _factor;
    private bool _forward = true;

    /// <summary>Starts the object's tween of type T (added if missing) from its beginning, forward, once.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        var tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.duration = duration;
        tween.style = Style.Once;
        tween._begun = false;
        tween._factor = 0f;
        tween._forward = true;
        tween.enabled = true;
        return tween;
    }

    /// <summary>Plays toward the end (forward) or back toward the start, from where the tween is now.</summary>
    public void Play(bool forward)
    {
        _forward = forward;
        enabled = true;
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>Goes back to the start of the current direction, waiting for the delay again.</summary>
    public void ResetToBeginning()
    {
        _begun = false;
        _factor = _forward ? 0f : 1f;
        Sample(_factor);
    }

    public void RemoveOnFinished(EventDelegate del)
    {
        onFinished.Remove(del);
    }

    /// <summary>Sets the tweened value for a shaped factor, 0 at the start and 1 at the end.</summary>
    protected abstract void OnUpdate(float factor);

    private void Update()
    {
        var now = ignoreTimeScale ? Time.unscaledTime : Time.time;
        if (!_begun)
        {
            _begun = true;
            _startTime = now + delay;
        }
        if (now < _startTime)
        {
            return;
        }
        var step = duration > 0f ? (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) / duration : 1f;
        _factor += _forward ? step : -step;
        if (style == Style.PingPong && (_factor > 1f || _factor < 0f))
        {
            _factor = _factor > 1f ? 2f - _factor : -_factor;
            _forward = !_forward;
        }
        if (style == Style.Once && (_forward ? _factor >= 1f : _factor <= 0f))
        {
            _factor = Mathf.Clamp(_factor, 0f, 1f);
            Sample(_factor);
            enabled = false;
            EventDelegate.Execute(onFinished);
            return;
        }
        Sample(_factor);
    }

    private void Sample(float factor)
    {
        var shaped = method == Method.EaseIn ? 1f - (float)System.Math.Sin(0.5f * System.Math.PI * (1f - factor)) : factor;
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(shaped) : shaped);
    }

    internal override Component CloneFor(GameObject owner)
    {
        var copy = (UITweener)base.CloneFor(owner);
        copy.onFinished = new List<EventDelegate>(onFinished);
        return copy;
    }

    protected static float Lerp(float from, float to, float factor)
    {
        return from + (to - from) * factor;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = from + (to - from) * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = from + (to - from) * factor;
    }
}

/// <summary>Turns the object through the Euler angles between from and to, so a turn of 360 degrees is a full spin.</summary>
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localRotation = Quaternion.Euler(from + (to - from) * factor);
    }
}

/// <summary>Fades the object's widget.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        var widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = Lerp(from, to, factor);
        }
    }
}

/// <summary>Colours the object's widget.</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor)
    {
        var widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.color = Color.Lerp(from, to, factor);
        }
    }
}
