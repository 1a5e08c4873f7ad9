using System;
using UnityEngine;

/// <summary>
/// Plays the board's effects: pooled prefabs under Resources/Prefabs/Effects that give themselves
/// back when their animation ends.
/// </summary>
public static class EffectsManager
{
    private const string EffectsFolder = "Prefabs/Effects/";

    /// <summary>
    /// Shows the named effect at position; onCreated gets its object before it plays.
    /// </summary>
    public static AnimatedEffectController PlayEffect(string effectName, Vector3 position, Action<GameObject> onCreated = null)
    {
        var effect = ObjectsPool.Instance.GetObject(EffectsFolder + effectName, false);
        effect.transform.position = position;
        if (onCreated != null)
        {
            onCreated(effect);
        }
        effect.SetActive(true);
        return effect.GetComponent<AnimatedEffectController>();
    }
}
