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

    public void DestroyCandy(bool playEffect)
    {
        Destroy(gameObject);
    }

    public void EnableActivatedState()
    {
        ShowChild("Activated");
    }

    public void ShowGlow(GlowMode mode)
    {
        ShowChild("Glow");
    }

    private void ShowChild(string childName)
    {
        var child = transform.FindChild(childName);
        if (child != null)
        {
            child.gameObject.SetActive(true);
        }
    }
}
