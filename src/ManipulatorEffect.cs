/*
 * Animates a grabbing arm. InitializeEffect places it at startPos and tweens it down to targetPos,
 * and arrival starts the grab clip. The grab callback fires once, when the clip stops or reaches
 * 0.5 s. When the clip ends, the arm tweens back up. At the top it is destroyed, the booster
 * render target is lowered and the removal callback runs.
 */
using System;
using UnityEngine;

public class ManipulatorEffect : AdvancedGameBehaviour
{
    private Action _onGrabCandyDone;
    private Action _onRemoved;

    private Animation _grabAnimation;
    private AnimationState _state; 

    private Vector2 _startPos;
    private float _moveTime;

    private void Awake()
    {
        _grabAnimation = GetComponentInChildren<Animation>();
        _state = _grabAnimation[_grabAnimation.clip.name];
    }

    public void InitializeEffect(Vector2 startPos, Vector2 targetPos, Action onGrabCandyDone = null, Action onRemoved = null)
    {
        _startPos = startPos;
        _onGrabCandyDone = onGrabCandyDone;
        _onRemoved = onRemoved;
        transform.position = (Vector3)startPos + new Vector3(0f, 0f, -2f);

        // The move time follows drop height at 15 units per second, so a drop from y 6 to y -3
        // takes 0.6 s. The way up reuses the same time.
        _moveTime = (startPos.y - targetPos.y) / 15f;

        GameTweenManager.Instance.MoveManpulatorDownTween(gameObject, 
                                                          new Vector3(targetPos.x, targetPos.y, transform.position.z), 
                                                          _moveTime, 
                                                          OnMovedDown);
        BoostersCamera.IncreaseRenderTarget();
    }

    private void OnMovedDown(GameObject manipulatorGO)
    {
        _grabAnimation.Play();
        if (_onGrabCandyDone != null)
        {
            AddLoadAction(() =>
            {
                _onGrabCandyDone();
                // The callback is cleared after it runs, so it fires only once.
                _onGrabCandyDone = null;
            },
            () => !_grabAnimation.isPlaying || _state.time >= 0.5f);
        }

        AddLoadAction(() =>
            GameTweenManager.Instance.MoveManpulatorUpTween(manipulatorGO, 
                                                            new Vector3(_startPos.x, _startPos.y, transform.position.z), 
                                                            _moveTime,
                                                            OnMovedUp),
        () => !_grabAnimation.isPlaying);
    }

    private void OnMovedUp(GameObject manipulatorGO)
    {
        Destroy(gameObject);
        BoostersCamera.DecreaseRenderTarget();
        if (_onRemoved != null)
        {
            _onRemoved();
        }
    }
}
