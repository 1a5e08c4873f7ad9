/*
 * Moves the content so that a chosen page sits at the panel center, and turns the end of a drag
 * into a page change. Start collects each child page and hooks its GUIDragObject drag-stop event
 * to FindCenterChild. FindCenterChild either springs back to the current page or asks
 * ScrollController for the neighbouring page.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollDefaultContentController : MonoBehaviour {
    
    /// <summary>
    /// Horizontal drag, in container units, needed to change page.
    /// </summary>
    private const float SwitchingDistance = 150f;

    protected Transform Container;
    protected bool IsHide;

    private ScrollController _controller;
    private List<Transform> _content;

    private UIPanel _panel;
    private Vector3 _centerObjectPosition;
    private int _count;

    protected virtual void Start()
    {
        Container = transform;
        _controller = GetComponentInParent<ScrollController>();
        _panel = GetComponentInParent<UIPanel>();
        _content = new List<Transform>();
        _count = Container.childCount;
        for (var i = 0; i < _count; i++){
            var child = Container.GetChild(i);
            _content.Add(child);
            child.GetComponent<GUIDragObject>().OnDragStop += FindCenterChild;
        }
    }

    protected virtual void OnDestroy()
    {
        if (_content == null) return;
        foreach (var child in _content){
           child.GetComponent<GUIDragObject>().OnDragStop -= FindCenterChild;
        }
    }

    public void UpdateView(int index)
    {

        if (Container == null) return;
        // Shifts the container by the page's offset from the panel center, along x only, so the
        // page lands centered.
        _centerObjectPosition = Container.localPosition - LocalOffset(_content[index].position, PalelCenter());

        SpringPanel.Begin(Container.gameObject, _centerObjectPosition, 8f);

        HideInActive(index);

    }

    private void FindCenterChild()
    {
        // A drag under 150 units springs back to the current page; a longer one moves on, going
        // forward when the content was pulled left of its target.
        var deltaX = Mathf.Abs(_centerObjectPosition.x - Container.localPosition.x);

        if (deltaX < SwitchingDistance)
        {
            SpringPanel.Begin(Container.gameObject, _centerObjectPosition, 8f);
            return;
        }
        _controller.Next(_centerObjectPosition.x > Container.localPosition.x);
  
    }

    private Vector3 PalelCenter()
    {
        var corners = _panel.worldCorners;
        return (corners[2] + corners[0]) * 0.5f;
    }


    private Vector3 LocalOffset(Vector3 position, Vector3 panelCenter)
    {
        var v = Container.InverseTransformPoint(position) - Container.InverseTransformPoint(panelCenter);
        v.y = 0;
        v.z = 0;

        return v;
    }

    protected void HideInActive(int index)
    {
        if (!IsHide) return;
        for (var i = 0; i < _count; i++){
            // With hiding on, only the current page and its two neighbours stay active.
            _content[i].gameObject.SetActive(i == index || i == index - 1 || i == index + 1);
        }
    }

    public float Lenght(int index)
    {
        // Returns 0 until Start has collected the pages.
        return _content == null ? 0 : _content[index].localPosition.x;
    }

}
