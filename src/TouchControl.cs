using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board's touch input: each frame it calls its subscribers, which read the touch as a cell of
/// the board with Processing. While a tutor is shown (State Tutor) only the newest subscriber, the
/// tutor's, is called. It creates itself in the scene on first access to Instance.
/// </summary>
public class TouchControl : MonoBehaviour
{
    public enum StateType
    {
        Default,
        Tutor
    }

    /// <summary>Where no cell was touched; outside the board.</summary>
    private static readonly Index2D NoIndex = new Index2D(-1, -1);

    private static TouchControl _instance;
    private bool _isSwipeRead;
    private CandyFieldView _view;

    public StateType State { get; set; }

    public List<Action> Subscribers { get; private set; }

    public static TouchControl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("TouchControl").AddComponent<TouchControl>();
            }
            return _instance;
        }
    }

    /// <summary>The scene's board view, looked up until it is there rather than every frame.</summary>
    private CandyFieldView View
    {
        get { return _view != null ? _view : (_view = FindObjectOfType<CandyFieldView>()); }
    }

    private void Awake()
    {
        Subscribers = new List<Action>();
    }

    private void Update()
    {
        if (State == StateType.Tutor && Subscribers.Count > 0)
        {
            Subscribers[Subscribers.Count - 1]();
            return;
        }
        foreach (var subscriber in Subscribers.ToArray())
        {
            subscriber();
        }
    }

    /// <summary>
    /// The cell the first touch means, or a cell outside the board: for Candy the cell a swipe of
    /// half a cell or more started from (once per touch), for Booster the cell a tap is lifted on.
    /// </summary>
    public Index2D Processing(TouchContolType type)
    {
        var touches = InputUtils.Touches();
        if (touches.Length == 0)
        {
            return NoIndex;
        }
        var touch = touches[0];
        if (touch.Phase == TouchPhase.Began)
        {
            _isSwipeRead = false;
        }
        var view = View;
        var camera = FindObjectOfType<tk2dCamera>();
        if (view == null || camera == null)
        {
            return NoIndex;
        }
        var position = (Vector2)camera.camera.ScreenToWorldPoint(touch.Position);
        if (type == TouchContolType.Booster)
        {
            return touch.Phase == TouchPhase.Ended ? GameFieldHelper.WorldToIndex(position, view.FieldDimensions) : NoIndex;
        }
        var start = (Vector2)camera.camera.ScreenToWorldPoint(touch.StartPosition);
        if (_isSwipeRead || touch.Phase != TouchPhase.Moved || Vector2.Distance(start, position) < view.FieldDimensions.x / Field.WIDTH / 2f)
        {
            return NoIndex;
        }
        _isSwipeRead = true;
        return GameFieldHelper.WorldToIndex(start, view.FieldDimensions);
    }

    /// <summary>True for a cell of the board.</summary>
    public bool ContainsIndex(Index2D index)
    {
        return View != null && View.CandyViews.Contains(index);
    }

    /// <summary>True for a cell of the board that holds a candy.</summary>
    public bool ContainsItem(Index2D index)
    {
        return ContainsIndex(index) && View.CandyViews.GetItem(index) != null;
    }
}
