using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Raises OnSlice when a touch sweeps fast across the screen horizontally: at least a third of
/// the screen's width within half a second.
/// </summary>
public class SliceControl : MonoBehaviour
{
    private const float MaxTime = 0.5f;

    private readonly Dictionary<int, float> _startTimes = new Dictionary<int, float>();

    public event Action OnSlice;

    private void Update()
    {
        foreach (var touch in InputUtils.Touches())
        {
            if (touch.Phase == TouchPhase.Began)
            {
                // Unscaled, since the popups that listen pause the game.
                _startTimes[touch.FingerId] = Time.unscaledTime;
            }
            float start;
            if (touch.Phase != TouchPhase.Ended || !_startTimes.TryGetValue(touch.FingerId, out start) || Time.unscaledTime - start > MaxTime)
            {
                continue;
            }
            var delta = touch.TotalDeltaPosition;
            if (Mathf.Abs(delta.x) >= Screen.width / 3f && Mathf.Abs(delta.x) > 2f * Mathf.Abs(delta.y) && OnSlice != null)
            {
                OnSlice();
            }
        }
    }
}
