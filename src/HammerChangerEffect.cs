/*
 * Drives a booster overlay through three stages in Update. Its material fades in over 0.4 s. It
 * then waits until the child animation stops or is within 0.4 s of its end. It then fades out over
 * 0.4 s and destroys its parent object. The public point methods forward to event subscribers, and
 * HitPoint plays a hit effect at the position given to Initialize. BoostersCamera's render target
 * is raised in Start and lowered on destruction.
 */
using System;
using UnityEngine;

/// <summary>
/// Перенести на объект где есть анимации на первую клетку
/// </summary>
public class HammerChangerEffect : MonoBehaviour
{
    private const float AnimationTime = 0.4f;

    private Material _material;
    private float _startTime;

    private Animation _animation;
    private int _animationState = 0;

    private Vector3 _targetPos;

    public event Action OnCandyChangedPoint;
    public event Action OnWorkDonePoint;

    private void Awake()
    {
        _animation = transform.GetComponentInChildren<Animation>();
        // sharedMaterial is the material asset itself, so these alpha changes reach every renderer
        // using it. Alpha 0 makes the overlay start invisible.
        _material = transform.GetComponentInChildren<Renderer>().sharedMaterial;
        _material.SetColor("_Color", new Color(1f, 1f, 1f, 0f));
    }

    private void Start()
    {
        _startTime = Time.time;
        BoostersCamera.IncreaseRenderTarget();
    }

    public void Initialize(Vector3 targetPos)
    {
        _targetPos = targetPos;
    }

    private float CurrentTime
    {
        get { return Time.time - _startTime; }
    }

    public void ChangeCandyPoint()
    {
        if (OnCandyChangedPoint != null)
        {
            OnCandyChangedPoint();
        }
    }

    public void WorkDonePoint()
    {
        if (OnWorkDonePoint != null)
        {
            OnWorkDonePoint();
        }
    }

    public void HitPoint()
    {
        EffectsManager.PlayEffect("HammerHitEffect", _targetPos);
    }

    private void Update()
    {
        switch (_animationState)
        {
            case 0: // Plane appear
                {
                    if (CurrentTime <= AnimationTime)
                    {
                        // For example, at 0.2 s alpha is 0.2 / 0.4 = 0.5.
                        _material.SetColor("_Color", new Color( 1f, 1f, 1f, CurrentTime / AnimationTime));
                    }
                    else
                    {
                        _material.SetColor("_Color", new Color(1f, 1f, 1f, 1f));
                        _animationState = 1;
                    }
                }
                break;
            // Await for work end
            case 1:
                {
                    //Check end time
                    if (!_animation.isPlaying || _animation[_animation.clip.name].time + AnimationTime >= _animation[_animation.clip.name].length)
                    {
                        // Resetting the start time makes CurrentTime measure the fade-out from
                        // zero. A 2 s clip moves on here once its time reaches 1.6 s.
                        _startTime = Time.time;
                        _animationState = 2;
                    }
                }
                break;
            // Plane disappear
            case 2:
                {
                    var alpha = 1f - CurrentTime / AnimationTime;
                    _material.SetColor("_Color", new Color(1f, 1f, 1f, alpha));

                    if (alpha <= 0)
                    {
                        _animationState = 3;
                        // The parent is destroyed, so this component must sit on a child of the
                        // effect's root. State 3 has no case, so nothing runs afterwards.
                        Destroy(gameObject.transform.parent.gameObject);
                        BoostersCamera.DecreaseRenderTarget();
                    }
                }
                break;
        }
    }
}
