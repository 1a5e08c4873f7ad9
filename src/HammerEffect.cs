/*
 * Fades a hammer overlay in and out around its child animation. In Update the shared material's
 * alpha rises over 0.4 s. The code then waits until the animation stops or has at most 0.4 s left.
 * Alpha then falls over 0.4 s, after which the parent object is destroyed. RemoveCandyPoint and
 * HitCandyPoint only forward to event subscribers. BoostersCamera's render target is raised in
 * Start and lowered when the object goes.
 */
using System;
using UnityEngine;

/// <summary>
/// Перенести на объект где есть анимации на первую клетку
/// </summary>
public class HammerEffect : MonoBehaviour
{
    private const float AnimationTime = 0.4f;
    
    private Material _material;
    private float _startTime;

    private Animation _animation;
    private int _animationState = 0;

    public event Action OnCandyRemovedPoint;
    public event Action OnCandyHitPoint;

    private void Awake()
    {
        _animation = transform.GetComponentInChildren<Animation>();
        _material = transform.GetComponentInChildren<Renderer>().sharedMaterial;
        // The material is shared, so every renderer using it changes too. Alpha 0 hides the
        // overlay until the fade-in.
        _material.SetColor("_Color", new Color(1f, 1f, 1f, 0f));
    }

    private void Start()
    {
        _startTime = Time.time;
        BoostersCamera.IncreaseRenderTarget();
    }

    private float CurrentTime
    {
         get { return Time.time - _startTime; }
    }

    public void RemoveCandyPoint()
    {
        if (OnCandyRemovedPoint != null)
        {
            OnCandyRemovedPoint();
        }
    }

    public void HitCandyPoint()
    {
        if (OnCandyHitPoint != null)
        {
            OnCandyHitPoint();
        }
    }

    private void Update()
    {
        switch (_animationState)
        {
            case 0: // Plane appear
                {
                    if (CurrentTime <= AnimationTime)
                    {
                        _material.SetColor("_Color", new Color(1f, 1f, 1f, CurrentTime / AnimationTime));
                    }
                    else
                    {
                        _material.SetColor("_Color", new Color(1f, 1f, 1f, 1f));
                        // Alpha is pinned to exactly 1 because the last fade frame can land past
                        // 0.4 s without reaching the full value.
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
                        _startTime = Time.time;
                        _animationState = 2;
                    }
                }
                break;
            // Plane disappear
            case 2:
                {
                    // For example, 0.1 s into the fade-out alpha is 1 - 0.1 / 0.4 = 0.75. The
                    // object is destroyed once alpha reaches 0 or below.
                    var alpha = 1f - CurrentTime / AnimationTime;
                    _material.SetColor("_Color", new Color(1f, 1f, 1f, alpha));
                    
                    if (alpha <= 0)
                    {
                        _animationState = 3;
                        Destroy(gameObject.transform.parent.gameObject);
                        BoostersCamera.DecreaseRenderTarget();
                    }
                }
                break;
        }
    }
}
