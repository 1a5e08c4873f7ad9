/*
 * Shows a texture on the icon, hiding the icon instead when the texture is missing, under 50
 * pixels wide, or the object is destroyed.
 */
using UnityEngine;

public class PartIcon : AdvancedBehaviour
{
  [SerializeField]
  private UITexture _icon;
  private bool _IsDestroyed;

  private void OnDestroy()
  {
    _IsDestroyed = true;
  }

  protected void SetIcon(Texture2D texture = null)
  {
    if (_icon == null)
      return;
    if (_IsDestroyed || texture == null || texture.width < 50)
    {
      _icon.gameObject.SetActive(false);
    }
    else
    {
      _icon.gameObject.SetActive(true);
      _icon.mainTexture = texture;
    }
  }
}
