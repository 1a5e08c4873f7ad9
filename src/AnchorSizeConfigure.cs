/*
 * Once in Awake, sets the relative value of this sprite's top anchor from the Size entry at
 * GUIResolution.ResolutionIndex. An object without a UISprite is left unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

//Используется для параметра относительной высоты у стеклянного интерфейса
public class AnchorSizeConfigure : MonoBehaviour {
  #region Variables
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

  #endregion

  #region MonoBehaviour_Methods

  private void Awake(){
    UISprite sprite = GetComponent<UISprite>();
    if (sprite == null) return;
    // Only the x component is read; y is ignored.
    sprite.topAnchor.relative = Size[GUIResolution.ResolutionIndex].Value.x;
  }
  #endregion
  }
