using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the object along a polyline: the tween's factor is the share of the line's length
/// travelled.
/// </summary>
public class TweenPathPosition : UITweener
{
    public List<Vector3> points = new List<Vector3>();

    protected override void OnUpdate(float factor)
    {
        var total = 0f;
        for (var i = 1; i < points.Count; i++)
        {
            total += (points[i] - points[i - 1]).magnitude;
        }
        var distance = factor * total;
        for (var i = 1; i < points.Count; i++)
        {
            var length = (points[i] - points[i - 1]).magnitude;
            // A factor past either end goes on along the first or last segment.
            if (distance <= length || i == points.Count - 1)
            {
                transform.localPosition = length > 0f ? points[i - 1] + (points[i] - points[i - 1]) * (distance / length) : points[i];
                return;
            }
            distance -= length;
        }
    }
}
