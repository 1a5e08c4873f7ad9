/*
 * Pulses a candy for hints: Start loops a ping-pong scale toward 1.2 times the current scale, and
 * Stop starts a single tween from the current scale back to one.
 */
using UnityEngine;

public class HintTween : BaseCandyTween
{
    public void Start(ICandyView target, AnimationCurve animationCurve)
    {
        Target = target;
        Tween = TweenManager.TweenScaleStart(Target.gameObject, UITweener.Method.Linear, 0.45f, Target.transform.localScale*1.2f);
        Tween.style = UITweener.Style.PingPong;
        Tween.animationCurve = animationCurve;
    }

    public void Stop(ICandyView target, AnimationCurve animationCurve)
    {
        Target = target;
        // Unlike Start, sets ignoreTimeScale to false so the return follows the game's time scale.
        Tween = TweenManager.TweenScaleStart(Target.gameObject, UITweener.Method.Linear, 0.45f, Target.transform.localScale, Vector3.one);
        Tween.style = UITweener.Style.Once;
        Tween.animationCurve = animationCurve;
        Tween.ignoreTimeScale = false;
    }
}
