/*
 * Fades a mixer body in and out around its child animation. The material on the child named
 * MixerBody goes from transparent to opaque over 0.4 s. It waits until the animation stops or has
 * at most 0.4 s left, then lowers alpha over the next 0.4 s. This component does not destroy the
 * object.
 */
using UnityEngine;

public class MixerEffect : MonoBehaviour
{
    private const float AnimationTime = 0.4f;

    private Material _material;
    private float _startTime;

    private Animation _animation;
    private int _animationState = 0;

    private void Awake()
    {
        _animation = transform.GetComponentInChildren<Animation>();
        var mixerObject = UnityUtils.FindChildByName(transform, "MixerBody");
        // Only MixerBody's material fades, and other renderers under the object keep their colour.
        // Being sharedMaterial, the change reaches every object that uses it.
        _material = mixerObject.renderer.sharedMaterial;
        _material.SetColor("_Color", new Color(1f, 1f, 1f, 0f));
    }

    private void Start()
    {
        _startTime = Time.time;
    }

    private float CurrentTime
    {
        get { return Time.time - _startTime; }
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
                    // For example, 0.2 s into the fade-out alpha is 1 - 0.2 / 0.4 = 0.5.
                    var alpha = 1f - CurrentTime / AnimationTime;
                    _material.SetColor("_Color", new Color(1f, 1f, 1f, alpha));
                }
                break;
        }
    }
}
