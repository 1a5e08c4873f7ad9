using System;
using UnityEngine;

/// <summary>
/// A candy's view: the prefab's root, with "Activated" and "Glow" children shown when the candy is
/// activated or glows.
/// </summary>
public class BaseCandyView : MonoBehaviour, ICandyView
{
    /// <summary>
    /// Set on the prefab: whether removal plays the common match effect.
    /// </summary>
    public bool DefaultMatchEffect = true;

    public bool UseDefaultMatchEffect
    {
        get { return DefaultMatchEffect; }
    }

    /// <summary>
    /// A pooled view goes back to its pool; any other is destroyed.
    /// </summary>
    public void DestroyCandy(bool playEffect)
    {
        var path = ObjectsPool.Instance.PathOf(gameObject);
        if (path != null)
        {
            ObjectsPool.Instance.FreeObject(gameObject, path);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void Appear(Action<ICandyView> onAppeared)
    {
        GameTweenManager.Instance.AppearCandyTween(this, onAppeared);
    }

    /// <summary>
    /// Resets a view going back to the pool: plain look, full size.
    /// </summary>
    public virtual void Clear()
    {
        ShowChild("Activated", false);
        ShowChild("Glow", false);
        transform.localScale = Vector3.one;
    }

    public void EnableActivatedState()
    {
        ShowChild("Activated", true);
    }

    public void ShowGlow(GlowMode mode)
    {
        ShowChild("Glow", true);
    }

    private void ShowChild(string childName, bool show)
    {
        var child = transform.FindChild(childName);
        if (child != null)
        {
            child.gameObject.SetActive(show);
        }
    }
}
