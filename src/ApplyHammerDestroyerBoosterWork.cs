/*
 * Spawns the hammer-destroyer model over a candy's cell and reacts to its effect's events: the hit
 * point plays a hit effect at that cell, and the removed point completes the work.
 */
using System;
using UnityEngine;

public class ApplyHammerDestroyerBoosterWork : BaseFieldWork
{
    private GameObject _hammer;
    private Vector3 _targetPos;

    public ApplyHammerDestroyerBoosterWork(ICandyFieldView fieldView, RemoveCandyBoosterCommand command) : base(fieldView, command)
    {
        _hammer = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Models/HammerDestroyer"));
        // Kept in a field because the hit handler plays its effect at this position later.
        _targetPos = GameFieldHelper.IndexToWorld(command.Index, _fieldView.FieldDimensions, 0.0f, 0.0f);
        _hammer.transform.position = _targetPos;

        HammerEffect effect = _hammer.GetComponentInChildren<HammerEffect>();
        effect.OnCandyRemovedPoint += OnCandyRemovedPoint;
        effect.OnCandyHitPoint += OnCandyHitPoint;

        GameSoundsManager.PlayHammerDestroyerEffect();
    }

    private void OnCandyHitPoint()
    {
        EffectsManager.PlayEffect("HammerHitEffect", _targetPos);
    }

    private void OnCandyRemovedPoint()
    {
        _isDone = true;
        _hammer.GetComponentInChildren<HammerEffect>().OnCandyRemovedPoint -= OnCandyRemovedPoint;
    }
}
