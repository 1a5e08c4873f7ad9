using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's screens: creates each widget on first use and keeps it until the scene ends, shows
/// one window at a time with the popups over it, raises OnUpdateEvent each frame, and gives the
/// device's back key to the top widget shown.
/// </summary>
public class WindowManager : MonoBehaviour
{
    private readonly Dictionary<Type, BaseWidget> _widgets = new Dictionary<Type, BaseWidget>();
    // The widgets in the order they were last shown; the last one shown is on top.
    private readonly List<BaseWidget> _shown = new List<BaseWidget>();
    private readonly Stack<Type> _previous = new Stack<Type>();
    private Type _window;
    private bool _isLevelLoaded;

    public static WindowManager Instance { get; private set; }

    /// <summary>Raised every frame, for widgets, which are not behaviours.</summary>
    public event Action OnUpdateEvent;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        if (OnUpdateEvent != null)
        {
            OnUpdateEvent();
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            var top = _shown.FindLast(w => w.IsShown);
            if (top != null)
            {
                top.OnBackAction();
            }
        }
    }

    private void OnDestroy()
    {
        foreach (var widget in _widgets.Values)
        {
            widget.Destroy();
        }
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Tells the scene's AdvancedBehaviours, inactive ones too, that its first screens are built;
    /// widgets built later tell theirs after Init.
    /// </summary>
    public void LevelLoaded()
    {
        _isLevelLoaded = true;
        foreach (AdvancedBehaviour behaviour in Resources.FindObjectsOfTypeAll(typeof(AdvancedBehaviour)))
        {
            behaviour.OnLevelLoaded();
        }
    }

    public void ShowWidget<T>() where T : BaseWidget
    {
        ShowWidget(typeof(T));
    }

    /// <summary>Shows the widget, building it on first use; one already shown stays as it is.</summary>
    public void ShowWidget(Type widgetType)
    {
        var widget = GetWidget(widgetType);
        if (widget == null || widget.IsShown)
        {
            return;
        }
        _shown.Remove(widget);
        _shown.Add(widget);
        widget.Show();
    }

    public void HideWidget<T>() where T : BaseWidget
    {
        HideWidget(typeof(T));
    }

    public void HideWidget(Type widgetType)
    {
        BaseWidget widget;
        if (_widgets.TryGetValue(widgetType, out widget) && widget.IsShown)
        {
            widget.Hide();
        }
    }

    /// <summary>Hides the current window, remembering it for OpenPrevious, and shows T.</summary>
    public void OpenWindow<T>() where T : BaseWindow
    {
        if (_window != null)
        {
            _previous.Push(_window);
            HideWidget(_window);
        }
        _window = typeof(T);
        ShowWidget(_window);
    }

    /// <summary>Goes back to the window shown before the current one; false when there is none.</summary>
    public bool OpenPrevious()
    {
        if (_previous.Count == 0)
        {
            return false;
        }
        HideWidget(_window);
        _window = _previous.Pop();
        ShowWidget(_window);
        return true;
    }

    /// <summary>The widget of this type, built on first use; null when its prefab is missing.</summary>
    private BaseWidget GetWidget(Type widgetType)
    {
        BaseWidget widget;
        if (_widgets.TryGetValue(widgetType, out widget))
        {
            return widget;
        }
        widget = (BaseWidget)Activator.CreateInstance(widgetType);
        try
        {
            widget.Create(this, _isLevelLoaded);
        }
        catch (System.IO.FileNotFoundException e)
        {
            // A screen whose prefab is missing is logged and not opened.
            Debug.LogWarning(e.Message + ": " + e.FileName);
            return null;
        }
        _widgets[widgetType] = widget;
        return widget;
    }
}
