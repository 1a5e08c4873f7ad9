using System;
using System.Collections.Generic;

/// <summary>
/// Draws candy colours: uniformly, or by the active colour policy for refills.
/// </summary>
public static class CandyColorHelper
{
    private static readonly CandyColors[] _colors = (CandyColors[])Enum.GetValues(typeof(CandyColors));

    public static IColorGenerationPolicy ActivePolicy { get; private set; } = new NeytralColorGenerationPolicy();

    public static void SetupRandomGenerationPolicy(IColorGenerationPolicy policy)
    {
        ActivePolicy = policy;
    }

    /// <summary>
    /// A colour not among the ignored ones (given as ints); any colour if all are ignored.
    /// </summary>
    public static CandyColors GetRandomColor(params int[] ignoredColors)
    {
        var colors = new List<CandyColors>(_colors);
        colors.RemoveAll(c => Array.IndexOf(ignoredColors, (int)c) >= 0);
        if (colors.Count == 0)
        {
            colors.AddRange(_colors);
        }
        return colors[UnityEngine.Random.Range(0, colors.Count)];
    }

    /// <summary>
    /// A weighted pick where previousColor (the colour the new candy lands on) weighs the active
    /// policy's SameColorWeight and every other colour 1.
    /// </summary>
    public static CandyColors GetRandomColorWithPolicy(CandyColors? previousColor)
    {
        var sameWeight = previousColor == null ? 1f : ActivePolicy.SameColorWeight;
        var pick = UnityEngine.Random.value * (_colors.Length - 1 + sameWeight);
        foreach (var color in _colors)
        {
            pick -= color == previousColor ? sameWeight : 1f;
            if (pick < 0)
            {
                return color;
            }
        }
        return _colors[_colors.Length - 1];
    }
}
