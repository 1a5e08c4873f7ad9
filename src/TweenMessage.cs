/*
 * Tween for message-style widgets: the Body child slides while the Blackout child fades in or out
 * alongside it.
 */
using System;
using UnityEngine;

public class TweenMessage : BaseWidgetTween
{
    private GameObject _blackout;

    public override void SetData(GameObject target, Action open, Action close)
    {
        base.SetData(target.transform.FindChild("Body").gameObject, open, close);
        _blackout = target.transform.FindChild("Blackout").gameObject;
    }

    public override void Show()
    {
        TweenManager.TweenAlphaStart(_blackout, Time, 0, 1);
        Tween = TweenManager.TweenPositionStart(Target, Method, Time, PointStart, PointTarget);
        // EventOpen fires when the slide ends, not when the fade ends.
        Tween.onFinished.Add(EventOpen);
    }

    public override void Hide()
    {
        // The fade runs for Time times TimeFactor, but EventClose is tied only to the slide
        // finishing.
        TweenManager.TweenAlphaStart(_blackout, Time * TimeFactor, 1, 0);
        Tween = TweenManager.TweenPositionStart(Target, Method, Time, PointFinish);
        Tween.onFinished.Add(EventClose);
    }

    public override void Destroy()
    {
        _blackout = null;
        base.Destroy();
    }
}
