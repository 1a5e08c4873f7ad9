using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The popups shown: the game is paused while any pausable one is up.
/// </summary>
public static class PopupManager
{
    private static readonly List<GameObject> _pausing = new List<GameObject>();

    /// <summary>Raised with the popup's name when a popup has closed.</summary>
    public static event Action<string> HideAction;

    public static void Add(GameObject popup, bool pausable)
    {
        if (!pausable || _pausing.Contains(popup))
        {
            return;
        }
        _pausing.Add(popup);
        PauseController.Paused = true;
    }

    /// <summary>Removing a popup that is not there does nothing.</summary>
    public static void Remove(GameObject popup, bool pausable)
    {
        if (pausable && _pausing.Remove(popup) && _pausing.Count == 0)
        {
            PauseController.Paused = false;
        }
    }

    internal static void OnHide(string name)
    {
        if (HideAction != null)
        {
            HideAction(name);
        }
    }
}
