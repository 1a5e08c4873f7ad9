using System;
using UnityEngine;

/// <summary>
/// Sits on an effect prefab: plays the effect's animation when shown and, once it has ended,
/// raises AnimationComplete and gives the effect back to its pool.
/// </summary>
public class AnimatedEffectController : MonoBehaviour
{
    public event Action<AnimatedEffectController> AnimationComplete;

    private void OnEnable()
    {
        if (animation != null)
        {
            animation.Play();
        }
    }

    private void Update()
    {
        if (animation != null && animation.isPlaying)
        {
            return;
        }
        if (AnimationComplete != null)
        {
            AnimationComplete(this);
        }
        ObjectsPool.Instance.FreeObject(gameObject, ObjectsPool.Instance.PathOf(gameObject));
    }
}
