using UnityEngine;

/// <summary>
/// The crystal cell: it recolours a candy by striking it.
/// </summary>
public class CrystalCellView : BaseCellView
{
    /// <summary>
    /// Flies the strike effect from the crystal to position.
    /// </summary>
    public void PlayChangeEffect(Vector3 position)
    {
        var effect = EffectsManager.PlayEffect("CrystalStrikeEffect", transform.position);
        GameTweenManager.Instance.CrystalStrikeEffectTween(effect.gameObject, position);
    }
}
