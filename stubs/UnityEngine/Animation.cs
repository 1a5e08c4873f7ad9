// Stand-in for the Unity engine's legacy animation (Animation, AnimationClip, AnimationState, AnimationEvent, WrapMode): clips play over frames for their length.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default,
        Once,
        Loop
    }

    /// <summary>Calls the method of that name on the animated object's behaviours when the clip passes its time.</summary>
    public class AnimationEvent
    {
        public float time { get; set; }

        public string functionName { get; set; }
    }

    /// <summary>A clip. Its curves are not written here; it has a name, a length in seconds, a wrap mode (Loop starts it over at its end) and events.</summary>
    public class AnimationClip : Object
    {
        public float length { get; set; }

        public WrapMode wrapMode { get; set; }

        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
    }

    public class AnimationState
    {
        internal AnimationClip _clip;
        internal bool _playing;

        internal string name { get; set; }

        public float time { get; set; }

        internal float speed { get; set; } = 1f;

        public float length
        {
            get { return _clip.length; }
        }
    }

    /// <summary>
    /// Plays clips by name: a state's time runs by Time.deltaTime each frame while the component is enabled,
    /// sends the clip's events it passes, and stops at its end unless its clip loops. With playAutomatically
    /// the default clip plays when the object is enabled.
    /// </summary>
    public class Animation : Behaviour
    {
        private List<AnimationState> _states = new List<AnimationState>();
        private List<string> _queued = new List<string>();
        private AnimationClip _clip;

        /// <summary>The default clip, played by Play(); setting it adds a state under the clip's name.</summary>
        public AnimationClip clip
        {
            get { return _clip; }
            set
            {
                _clip = value;
                if (value != null && this[value.name] == null)
                {
                    AddClip(value, value.name);
                }
            }
        }

        public bool playAutomatically { get; set; }

        /// <summary>The clips the component holds, each a state under its own name.</summary>
        internal AnimationClip[] clips
        {
            set
            {
                foreach (var added in value)
                {
                    AddClip(added, added.name);
                }
            }
        }

        public bool isPlaying
        {
            get { return _states.Any(s => s._playing); }
        }

        public AnimationState this[string name]
        {
            get { return _states.FirstOrDefault(s => s.name == name); }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null)
            {
                Debug.LogError("Animation.AddClip: the clip is null");
                return;
            }
            var state = this[newName];
            if (state == null)
            {
                state = new AnimationState { name = newName };
                _states.Add(state);
            }
            state._clip = clip;
        }

        public bool Play()
        {
            return _clip != null && Play(_clip.name);
        }

        /// <summary>Plays a state from its current time and stops the others.</summary>
        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (var other in _states.Where(s => s != state))
            {
                Stop(other);
            }
            _queued.Clear();
            state._playing = true;
            return true;
        }

        /// <summary>Plays the state once the ones playing now have ended.</summary>
        public AnimationState PlayQueued(string animation)
        {
            var state = this[animation];
            if (state == null)
            {
                return null;
            }
            if (isPlaying)
            {
                _queued.Add(animation);
            }
            else
            {
                Play(animation);
            }
            return state;
        }

        /// <summary>Stops every state and rewinds it.</summary>
        public void Stop()
        {
            _queued.Clear();
            foreach (var state in _states)
            {
                Stop(state);
            }
        }

        public void Stop(string name)
        {
            var state = this[name];
            if (state != null)
            {
                Stop(state);
            }
        }

        public void Rewind(string name)
        {
            var state = this[name];
            if (state != null)
            {
                state.time = 0f;
            }
        }

        /// <summary>Applies the states' current times to the object; the clips carry no curves here, so nothing moves.</summary>
        public void Sample()
        {
        }

        internal void Advance(float deltaTime)
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (var state in _states.Where(s => s._playing).ToList())
            {
                var from = state.time;
                state.time += deltaTime * state.speed;
                SendEvents(state, from);
                if (state.speed > 0f && state.time >= state.length && state.length > 0f && state._clip.wrapMode == WrapMode.Loop)
                {
                    state.time -= state.length;
                    SendEvents(state, 0f);
                }
                else if (state.speed >= 0f ? state.time >= state.length : state.time <= 0f)
                {
                    Stop(state);
                }
            }
            if (!isPlaying && _queued.Count > 0)
            {
                var next = _queued[0];
                _queued.RemoveAt(0);
                Play(next);
            }
        }

        internal override void Wake()
        {
            if (playAutomatically && enabled)
            {
                Play();
            }
        }

        /// <summary>Sends the events from the time the state had (including 0 at the start) up to its time now.</summary>
        private void SendEvents(AnimationState state, float from)
        {
            foreach (var e in state._clip.events.Where(e => state.speed > 0f && (e.time > from || from == 0f && e.time == 0f) && e.time <= state.time))
            {
                gameObject.SendMessage(e.functionName);
            }
        }

        internal override Component CloneFor(GameObject owner)
        {
            var copy = (Animation)base.CloneFor(owner);
            copy._states = _states.Select(s => new AnimationState { name = s.name, _clip = s._clip, time = s.time, speed = s.speed, _playing = s._playing }).ToList();
            copy._queued = new List<string>(_queued);
            return copy;
        }

        private static void Stop(AnimationState state)
        {
            state._playing = false;
            state.time = 0f;
        }
    }
}
