// Stand-in for NGUI's layout (UIGrid, UIPanel, UIScrollView, UICenterOnChild, SpringPanel, UIAnchor, UICamera): UI units are screen pixels.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Lays its active children out in a row or a column, one cell apart, in child order.</summary>
public class UIGrid : UIWidgetContainer
{
    public enum Arrangement
    {
        Horizontal,
        Vertical
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    public void Reposition()
    {
        var index = 0;
        foreach (var child in transform._children.Where(c => c.gameObject.activeSelf && !c._destroyed))
        {
            var z = child.localPosition.z;
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(index * cellWidth, 0f, z)
                : new Vector3(0f, -index * cellHeight, z);
            index++;
        }
    }
}

/// <summary>A panel clipping its content to a rectangle; with no rectangle set it shows the whole screen.</summary>
public class UIPanel : UIRect
{
    private Vector2 _clipCenter;
    private Vector2 _clipSize;

    /// <summary>Moves the clipping rectangle against the panel, so it stays in place while the panel scrolls.</summary>
    internal Vector2 ClipOffset;

    public Vector2 clipSoftness { get; set; }

    /// <summary>The clipping rectangle in world space: bottom-left, top-left, top-right, bottom-right.</summary>
    public Vector3[] worldCorners
    {
        get
        {
            var center = ClipCenter;
            var half = ClipSize * 0.5f;
            return new[]
            {
                transform.TransformPoint(new Vector3(center.x - half.x, center.y - half.y)),
                transform.TransformPoint(new Vector3(center.x - half.x, center.y + half.y)),
                transform.TransformPoint(new Vector3(center.x + half.x, center.y + half.y)),
                transform.TransformPoint(new Vector3(center.x + half.x, center.y - half.y))
            };
        }
    }

    internal Vector2 ClipCenter
    {
        get { return _clipCenter + ClipOffset; }
    }

    internal Vector2 ClipSize
    {
        get { return _clipSize.x > 0f || _clipSize.y > 0f ? _clipSize : new Vector2(Screen.width, Screen.height); }
    }

    public void SetRect(float x, float y, float width, float height)
    {
        _clipCenter = new Vector2(x, y);
        _clipSize = new Vector2(width, height);
    }

    /// <summary>Moves the panel by a local offset while its clipping rectangle stays where it is on screen.</summary>
    internal void Scroll(Vector3 offset)
    {
        transform.localPosition += offset;
        ClipOffset -= (Vector2)offset;
    }
}

/// <summary>A scrolled panel: the drag amount places its content within the panel's clipping rectangle. Nothing drags it here.</summary>
public class UIScrollView : MonoBehaviour
{
    private Vector2 _contentMin;
    private Vector2 _contentMax;
    private bool _measured;

    public bool isDragging { get; internal set; }

    /// <summary>0 shows the content's top (left) edge at the panel's top (left), 1 its bottom (right) edge at the panel's bottom (right).</summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        var panel = GetComponent<UIPanel>();
        if (panel == null)
        {
            return;
        }
        if (!_measured)
        {
            UpdateScrollbars(true);
        }
        var half = panel.ClipSize * 0.5f;
        var center = panel.ClipCenter;
        var targetX = Lerp(_contentMin.x + half.x, _contentMax.x - half.x, x);
        var targetY = Lerp(_contentMax.y - half.y, _contentMin.y + half.y, y);
        panel.Scroll(new Vector3(center.x - targetX, center.y - targetY, 0f));
    }

    /// <summary>Measures the content (the child widgets' rectangles) when asked to; there are no scroll bars to update.</summary>
    public void UpdateScrollbars(bool recalculateBounds)
    {
        if (!recalculateBounds)
        {
            return;
        }
        var widgets = GetComponentsInChildren<UIWidget>();
        _measured = widgets.Length > 0;
        if (!_measured)
        {
            return;
        }
        _contentMin = new Vector2(float.MaxValue, float.MaxValue);
        _contentMax = new Vector2(float.MinValue, float.MinValue);
        foreach (var widget in widgets)
        {
            var center = transform.InverseTransformPoint(widget.transform.position);
            var half = widget.localSize * 0.5f;
            _contentMin = new Vector2(Mathf.Min(_contentMin.x, center.x - half.x), Mathf.Min(_contentMin.y, center.y - half.y));
            _contentMax = new Vector2(Mathf.Max(_contentMax.x, center.x + half.x), Mathf.Max(_contentMax.y, center.y + half.y));
        }
    }

    private static float Lerp(float a, float b, float t)
    {
        return a + (b - a) * t;
    }
}

/// <summary>Moves an object to a local position, closing the gap with the given strength per unscaled second.</summary>
public class SpringPanel : MonoBehaviour
{
    private Vector3 _target;
    private float _strength;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        var spring = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
        spring._target = pos;
        spring._strength = strength;
        spring.enabled = true;
        return spring;
    }

    private void Update()
    {
        var current = transform.localPosition;
        var next = Vector3.Lerp(current, _target, 1f - (float)System.Math.Exp(-_strength * Time.unscaledDeltaTime));
        if (Vector3.Distance(next, _target) < 0.01f)
        {
            next = _target;
            enabled = false;
        }
        var panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.Scroll(next - current);
        }
        else
        {
            transform.localPosition = next;
        }
    }
}

/// <summary>Springs its parent panel so that the child nearest the panel's centre sits at the centre.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public void Recenter()
    {
        var panel = GetComponentInParent<UIPanel>();
        if (panel == null)
        {
            return;
        }
        var corners = panel.worldCorners;
        var center = (corners[0] + corners[2]) * 0.5f;
        var nearest = transform._children.Where(c => c.gameObject.activeSelf && !c._destroyed)
            .OrderBy(c => Vector3.Distance(c.position, center)).FirstOrDefault();
        if (nearest == null)
        {
            return;
        }
        var offset = panel.transform.InverseTransformPoint(nearest.position) - panel.transform.InverseTransformPoint(center);
        SpringPanel.Begin(panel.gameObject, panel.transform.localPosition - new Vector3(offset.x, offset.y, 0f), 8f);
    }
}

/// <summary>Places its object once each time it is enabled: at the screen's centre plus relativeOffset times the screen's size.</summary>
public class UIAnchor : MonoBehaviour
{
    public Vector2 relativeOffset;

    private void Update()
    {
        transform.localPosition = new Vector3(relativeOffset.x * Screen.width, relativeOffset.y * Screen.height, transform.localPosition.z);
        enabled = false;
    }
}

/// <summary>The camera that NGUI's widgets are seen through; its Camera is on the same object.</summary>
public class UICamera : MonoBehaviour
{
}
