using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Определяет индекс для загрузки нужного разрешения.
/// </summary>
public class GUIResolution : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Pairs of width-to-height ratio and the height chosen for it; the order defines
    /// ResolutionIndex.
    /// </summary>
    private static readonly List<KeyValuePair<float, int>> _maximumHeight = new List<KeyValuePair<float, int>>()
    {
        new KeyValuePair<float, int>(2f / 3f, 960),
        new KeyValuePair<float, int>(3f / 4f, 2048),
        new KeyValuePair<float, int>(3f / 5f, 1280),
        new KeyValuePair<float, int>(9f / 16f, 1136),
        new KeyValuePair<float, int>(10f / 16f, 2560)
    };

    /// <summary>
    /// Текущий индекс.
    /// </summary>
    public static int ResolutionIndex = 0;

    #region Editor_Properties

    /// <summary>
    /// Индекс.
    /// Задается в редакторе для фиксации ручного режима.
    /// </summary>
    public int Index;

    #endregion

    #endregion

    #region Custom_Delegates_and_Event_Handlers

    /// <summary>
    /// Определяет высоту в соотвествии с соотношением сторон экрана.
    /// </summary>
    public static int ResetHeight()
    {
        // Portrait ratio: a 640x960 screen gives 0.667, matching the first entry.
        var ratio = (float)Screen.width / (float)Screen.height;
        var closestDifference = Mathf.Abs( _maximumHeight[0].Key - ratio);

        ResolutionIndex = 0;

        for (int i = 1; i < _maximumHeight.Count; i++)
        {
            var difference = Mathf.Abs(_maximumHeight[i].Key - ratio);
            // A strict comparison keeps the earlier entry on ties, e.g. a ratio midway between two
            // layouts picks the first listed.
            if(closestDifference <= difference ) continue;

            closestDifference = difference;
            // The static index is written as a side effect and read later by the layout
            // components.
            ResolutionIndex = i;
        }

       return _maximumHeight[ResolutionIndex].Value;
    }
   
    #endregion
}
