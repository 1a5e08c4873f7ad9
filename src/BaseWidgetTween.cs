using System;
using UnityEngine;

/// <summary>
/// Shows and hides a widget's Target with tweens; EventOpen runs when it is shown, EventClose
/// when it is hidden.
/// </summary>
public abstract class BaseWidgetTween
{
    public GameObject Target { get; set; }
    public UITweener Tween { get; set; }
    public float Time { get; set; }
    public float TimeFactor { get; set; }
    public UITweener.Method Method { get; set; }
    public Vector3 PointStart { get; set; }
    public Vector3 PointTarget { get; set; }
    public Vector3 PointFinish { get; set; }
    public EventDelegate EventOpen { get; private set; }
    public EventDelegate EventClose { get; private set; }

    public virtual void SetData(GameObject target, Action open, Action close)
    {
        Target = target;
        EventOpen = new EventDelegate(() => open());
        EventClose = new EventDelegate(() => close());
    }

    public abstract void Show();

    public abstract void Hide();

    /// <summary>
    /// Drops the callbacks and the target.
    /// </summary>
    public virtual void Destroy()
    {
        EventOpen.Clear();
        EventClose.Clear();
        Tween = null;
        Target = null;
    }
}
