using UnityEngine;

/// <summary>
/// A candy's view on the board.
/// </summary>
public interface ICandyView
{
    Transform transform { get; }
    GameObject gameObject { get; }
    bool UseDefaultMatchEffect { get; }
    void DestroyCandy(bool playEffect);
    void EnableActivatedState();
    void ShowGlow(GlowMode mode);
}
