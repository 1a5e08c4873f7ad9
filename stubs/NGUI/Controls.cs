// Stand-in for NGUI's controls (UIWidgetContainer, UIButtonColor, UIButton, UIToggle, UIProgressBar, UISlider): a click arrives as the OnClick message.
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
}

/// <summary>A button: on the OnClick message, if enabled, runs onClick with UIButton.current set to itself.</summary>
public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    private string _normalSprite;

    /// <summary>Clickable: the component is enabled and its collider, if any, too. Setting it switches the collider, or the component when there is none.</summary>
    public bool isEnabled
    {
        get { return enabled && (collider == null || collider.enabled); }
        set
        {
            if (collider != null)
            {
                collider.enabled = value;
            }
            else
            {
                enabled = value;
            }
        }
    }

    /// <summary>The sprite shown at rest; setting it shows it on the button's sprite.</summary>
    public string normalSprite
    {
        get { return _normalSprite; }
        set
        {
            _normalSprite = value;
            var sprite = GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.spriteName = value;
            }
        }
    }

    private void OnClick()
    {
        if (current != null || !isEnabled)
        {
            return;
        }
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = null;
        }
    }

    internal override Component CloneFor(GameObject owner)
    {
        var copy = (UIButton)base.CloneFor(owner);
        copy.onClick = new List<EventDelegate>(onClick);
        return copy;
    }
}

/// <summary>A check box: a click flips its value; a change runs onChange with UIToggle.current set to itself.</summary>
public class UIToggle : MonoBehaviour
{
    public static UIToggle current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    private bool _value;

    public bool value
    {
        get { return _value; }
        set
        {
            if (_value == value)
            {
                return;
            }
            _value = value;
            var previous = current;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = previous;
            }
        }
    }

    private void OnClick()
    {
        if (enabled)
        {
            value = !value;
        }
    }

    internal override Component CloneFor(GameObject owner)
    {
        var copy = (UIToggle)base.CloneFor(owner);
        copy.onChange = new List<EventDelegate>(onChange);
        return copy;
    }
}

public class UIProgressBar : UIWidgetContainer
{
    private float _value;

    /// <summary>How full the bar is, 0 to 1.</summary>
    public float value
    {
        get { return _value; }
        set { _value = Mathf.Clamp(value, 0f, 1f); }
    }
}

public class UISlider : UIProgressBar
{
}
