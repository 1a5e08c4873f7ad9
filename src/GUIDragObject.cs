using System;
using UnityEngine;

/// <summary>
/// A page of a scroller: dragging it moves its container (the parent) along x, and letting go
/// raises OnDragStop so the scroller can settle on a page.
/// </summary>
public class GUIDragObject : MonoBehaviour
{
    private bool _isPressed;

    public event Action OnDragStop;

    public void OnPress(bool pressed)
    {
        _isPressed = pressed;
        var spring = transform.parent.GetComponent<SpringPanel>();
        if (pressed && spring != null)
        {
            // A drag takes over from a spring still settling the container.
            spring.enabled = false;
        }
        if (!pressed && OnDragStop != null)
        {
            OnDragStop();
        }
    }

    public void OnDrag(Vector2 delta)
    {
        if (!_isPressed)
        {
            return;
        }
        var container = transform.parent;
        container.localPosition = new Vector3(container.localPosition.x + delta.x, container.localPosition.y, container.localPosition.z);
    }
}
