/*
 * Applies per-aspect-ratio layout values to this object once, in Awake: first scale, then
 * position, then sprite width and height. Every value comes from the list entry at
 * GUIResolution.ResolutionIndex, which ResetHeight sets and which otherwise stays 0. Position goes
 * to the UIAnchor's relative offset when an anchor exists, and to the local position when it does
 * not.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnchorConfigure : MonoBehaviour
{
    #region Variables

    public bool RunOnlyOnce = true;
    /// <summary>
    /// Размер сторон.
    /// </summary>
    public List<LayoutPair> Size = new List<LayoutPair>
    {
        new LayoutPair(Layout._2X3, new Vector2()),
        new LayoutPair(Layout._3X4, new Vector2()),
        new LayoutPair(Layout._3X5, new Vector2()),
        new LayoutPair(Layout._9X16, new Vector2()),
        new LayoutPair(Layout._10X16, new Vector2())
    };

    /// <summary>
    /// Масштаб.
    /// </summary>
    public List<LayoutPair> Scale = new List<LayoutPair>
    {
        new LayoutPair(Layout._2X3, new Vector2(1,1)),
        new LayoutPair(Layout._3X4, new Vector2(1,1)),
        new LayoutPair(Layout._3X5, new Vector2(1,1)),
        new LayoutPair(Layout._9X16, new Vector2(1,1)),
        new LayoutPair(Layout._10X16,new Vector2(1,1))
    };

    /// <summary>
    /// Положение.
    /// </summary>
    public List<LayoutPair> Position = new List<LayoutPair>
    {
        new LayoutPair(Layout._2X3, new Vector2()),
        new LayoutPair(Layout._3X4, new Vector2()),
        new LayoutPair(Layout._3X5, new Vector2()),
        new LayoutPair(Layout._9X16, new Vector2()),
        new LayoutPair(Layout._10X16, new Vector2())
    };

    #endregion

    #region MonoBehaviour_Methods

    private void Awake()
    {
        Transform ownTransform = GetComponent<Transform>();

        UIAnchor anchor;
        anchor = GetComponent<UIAnchor>();

        UISprite sprite;
        sprite = GetComponent<UISprite>();


        if (ownTransform.localScale.x != Scale[GUIResolution.ResolutionIndex].Value.x || ownTransform.localScale.y != Scale[GUIResolution.ResolutionIndex].Value.y)
        {
            ownTransform.localScale = Scale[GUIResolution.ResolutionIndex].Value;
        }

        // With an anchor, the position is always used as a relative offset and the anchor is
        // enabled, even when the value is zero.
        if (anchor != null)
        {
            anchor.relativeOffset = Position[GUIResolution.ResolutionIndex].Value;
            anchor.enabled = true;
        }

        // Without an anchor, a zero position means "keep the placed position". For example, (0, 0)
        // leaves the object where it is, while (10, 0) moves it.
        if (Position[GUIResolution.ResolutionIndex].Value.x != 0 || Position[GUIResolution.ResolutionIndex].Value.y != 0)
        {
            if (anchor == null)
            {
                ownTransform.localPosition = Position[GUIResolution.ResolutionIndex].Value;
            }
        }

        if (sprite == null) return;

        // Free sets both sides, BasedOnWidth sets only the width and BasedOnHeight only the
        // height. The casts truncate, so 120.7 becomes 120.
        if (sprite.keepAspectRatio == UIWidget.AspectRatioSource.Free || sprite.keepAspectRatio == UIWidget.AspectRatioSource.BasedOnWidth)
        {
            sprite.width = (int)Size[GUIResolution.ResolutionIndex].Value.x;
        }

        if (sprite.keepAspectRatio == UIWidget.AspectRatioSource.Free || sprite.keepAspectRatio == UIWidget.AspectRatioSource.BasedOnHeight)
        {
            sprite.height = (int)Size[GUIResolution.ResolutionIndex].Value.y;
        }

    }
    #endregion
}
