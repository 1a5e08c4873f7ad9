// Stand-in for NGUI's ActiveAnimation: plays a legacy Animation clip forward or in reverse and runs onFinished when it has stopped.
using System.Collections.Generic;
using UnityEngine;
using AnimationOrTween;

/// <summary>
/// Sits on the Animation's object. Each Play starts with an empty onFinished list, so a caller that wants
/// to hear of every finish adds its handler after every Play.
/// </summary>
public class ActiveAnimation : MonoBehaviour
{
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private Animation _animation;
    private AnimationState _state;
    private bool _running;

    public bool isPlaying
    {
        get { return _running && _animation && _animation.isPlaying; }
    }

    public static ActiveAnimation Play(Animation anim, Direction playDirection)
    {
        return Play(anim, null, playDirection);
    }

    /// <summary>Plays the named clip (the default clip when null); answers null when there is no animation or its object is inactive.</summary>
    public static ActiveAnimation Play(Animation anim, string clipName, Direction playDirection)
    {
        if (!anim || !anim.gameObject.activeInHierarchy)
        {
            return null;
        }
        var active = anim.GetComponent<ActiveAnimation>() ?? anim.gameObject.AddComponent<ActiveAnimation>();
        active._animation = anim;
        active.onFinished.Clear();
        anim.enabled = true;
        var name = clipName ?? (anim.clip != null ? anim.clip.name : null);
        active._state = name == null ? null : anim[name];
        // A clip that can't be played ends at once: onFinished still runs on the next Update.
        active._running = true;
        if (active._state == null || !anim.Play(name))
        {
            active._state = null;
            return active;
        }
        var forward = playDirection == Direction.Forward;
        active._state.speed = forward ? 1f : -1f;
        if (forward ? active._state.time >= active._state.length : active._state.time <= 0f)
        {
            active._state.time = forward ? 0f : active._state.length;
        }
        return active;
    }

    /// <summary>Jumps to the end of the play; onFinished runs on the next Update.</summary>
    public void Finish()
    {
        if (_state == null)
        {
            return;
        }
        _state.time = _state.speed >= 0f ? _state.length : 0f;
        _animation.Sample();
        _state._playing = false;
    }

    /// <summary>Rewinds to the start of the play.</summary>
    public void Reset()
    {
        if (_state == null)
        {
            return;
        }
        _state.time = _state.speed >= 0f ? 0f : _state.length;
        _animation.Sample();
    }

    private void Update()
    {
        if (!_running || (_animation && _animation.isPlaying))
        {
            return;
        }
        _running = false;
        EventDelegate.Execute(onFinished);
    }

    internal override Component CloneFor(GameObject owner)
    {
        var copy = (ActiveAnimation)base.CloneFor(owner);
        copy.onFinished = new List<EventDelegate>(onFinished);
        return copy;
    }
}
