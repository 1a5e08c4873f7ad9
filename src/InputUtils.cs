/*
 * Wraps Unity's per-frame touches with per-finger state. For each finger it remembers where the
 * touch began and how long it has stayed in its current phase, and hands callers TouchInfo objects
 * that derive distance, angle and a four-way direction from the start to the current position. The
 * per-finger state advances at most once per frame, so several ForeachTouch or Touches calls in
 * one frame see the same values.
 */
using UnityEngine;
using System.Collections.Generic;

public static class InputUtils
{
    public enum TouchDirection
    {
        Left, Right, Top, Bottom
    }

    public delegate void OnTouch(TouchInfo touch);

    public class TouchInfo
    {
        public Vector2 Position;
        public TouchPhase Phase;
        public int FingerId;
        public Vector2 DeltaPosition;
        public Vector2 StartPosition;
        public float PhaseTime;

        public TouchInfo(Vector2 position, TouchPhase phase, int fingerId, Vector2 deltaPosition, Vector2 startPosition, float phaseTime)
        {
            Position = position;
            Phase = phase;
            FingerId = fingerId;
            DeltaPosition = deltaPosition;
            StartPosition = startPosition;
            PhaseTime = phaseTime;
        }

        public TouchInfo(Touch touch, TouchAdditional additional)
            : this(touch.position, touch.phase, touch.fingerId, touch.deltaPosition, additional.StartPosition, additional.PhaseTime)
        { }

        public float Distance
        {
            get { return Vector2.Distance(StartPosition, Position); }
        }

        /// <summary>
        /// Angle in degrees from StartPosition to Position, within the -180 to 180 range of
        /// Mathf.Atan2.
        /// </summary>
        public float Angle
        {
            get
            {
                var deltaX = Position.x - StartPosition.x;
                var deltaY = Position.y - StartPosition.y;

                // Vertical moves are handled explicitly, and a zero move reports -90.
                if (deltaX == 0) return deltaY > 0 ? 90 : -90;

                return Mathf.Atan2(deltaY, deltaX) * Mathf.Rad2Deg;
            }
        }

        public Vector2 TotalDeltaPosition
        {
            get { return Position - StartPosition; }
        }

        /// <summary>
        /// The bands are open, so an angle exactly on 45, 135, -45 or -135, or beyond plus or minus
        /// 135, yields Left; for example 45 gives Left and 46 gives Top.
        /// </summary>
        public TouchDirection Direction
        {
            get
            {
                var angle = Angle;

                if (angle > -45 && angle < 45) return TouchDirection.Right;
                if (angle > 45 && angle < 135) return TouchDirection.Top;
                if (angle < -45 && angle > -135) return TouchDirection.Bottom;
                return TouchDirection.Left;
            }
        }
    }

    /// <summary>
    /// Per-finger state kept between frames, keyed by finger id.
    /// </summary>
    public class TouchAdditional
    {
        public Vector2 StartPosition;
        public float PhaseTime;
        public TouchPhase LastPhase;
    }

    static int _lastFrameCount;

    static readonly Dictionary<int, TouchAdditional> _touchAdditionals = new Dictionary<int, TouchAdditional>();

    /// <summary>
    /// Began records the start position and resets the timer; later the timer grows by
    /// Time.deltaTime while the phase repeats and resets on each change. Began, then three Moved
    /// frames of 0.02 s, gives PhaseTime 0.04.
    /// </summary>
    static void ProcessTouchAdditionals(int fingerId, TouchPhase phase, Vector2 position)
    {
        // A finger first seen after Began keeps a zero start position.
        if (!_touchAdditionals.ContainsKey(fingerId)) _touchAdditionals.Add(fingerId, new TouchAdditional());

        if (phase == TouchPhase.Began)
        {
            _touchAdditionals[fingerId].StartPosition = position;
            _touchAdditionals[fingerId].LastPhase = phase;
            _touchAdditionals[fingerId].PhaseTime = 0;
        }
        else
        {
            if (phase == _touchAdditionals[fingerId].LastPhase)
            {
                _touchAdditionals[fingerId].PhaseTime += Time.deltaTime;
            }
            else
            {
                _touchAdditionals[fingerId].LastPhase = phase;
                _touchAdditionals[fingerId].PhaseTime = 0;
            }
        }
    }

    static void ProcessTouches(OnTouch onTouch)
    {
        foreach (var touch in Input.touches)
        {
            // Only the first call in a frame updates the state; later calls in the same frame
            // reuse it.
            if (_lastFrameCount != Time.frameCount) ProcessTouchAdditionals(touch.fingerId, touch.phase, touch.position);

            onTouch(new TouchInfo(touch, _touchAdditionals[touch.fingerId]));
        }

        _lastFrameCount = Time.frameCount;
    }

    public static void ForeachTouch(OnTouch onTouch)
    {
        ProcessTouches(onTouch);
    }

    public static TouchInfo[] Touches()
    {
        var touches = new List<TouchInfo>();

        ForeachTouch(touches.Add);

        return touches.ToArray();
    }
}
