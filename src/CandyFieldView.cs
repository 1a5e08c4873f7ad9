using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board's view and the runner of its works: it takes the next command from the
/// CommandsQueue only when the current work is done, builds that command's work, and processes
/// it each frame until it is done. When the board has stood idle a while it shows a hint.
/// </summary>
public class CandyFieldView : MonoBehaviour, ICandyFieldView
{
    /// <summary>
    /// Works done at once chain within one frame, up to this many.
    /// </summary>
    private const int MaxWorksPerFrame = 100;

    /// <summary>
    /// Idle seconds before a hint is shown.
    /// </summary>
    private const float HintDelay = 5f;

    private static CandyFieldView _instance;

    /// <summary>
    /// The field's size in world units; a cell is a ninth of it.
    /// </summary>
    public Vector2 Dimensions = new Vector2(9f, 9f);

    private readonly Matrix2D<ICandyView> _candyViews = new Matrix2D<ICandyView>(Field.WIDTH, Field.HEIGHT);
    private readonly Matrix2D<ICellView> _cellViews = new Matrix2D<ICellView>(Field.WIDTH, Field.HEIGHT);
    private IFieldWork _work;
    private List<Index2D> _hint;
    private float _idleTime;

    public Vector2 FieldDimensions
    {
        get { return Dimensions; }
    }

    public Matrix2D<ICandyView> CandyViews
    {
        get { return _candyViews; }
    }

    public Matrix2D<ICellView> CellViews
    {
        get { return _cellViews; }
    }

    /// <summary>
    /// True while a work runs or commands wait.
    /// </summary>
    public bool HasActiveWork
    {
        get { return _work != null || CommandsQueue.Instance.Count > 0; }
    }

    /// <summary>
    /// Before the scene changes: gives the candy views back to the pool and empties the grids.
    /// </summary>
    public static void FreeField()
    {
        if (_instance == null)
        {
            return;
        }
        _instance._work = null;
        _instance._candyViews.ForEach((x, y, view) =>
        {
            if (view != null)
            {
                view.DestroyCandy(false);
                _instance._candyViews.SetItem(x, y, null);
            }
        });
        _instance._cellViews.ForEach((x, y, view) => _instance._cellViews.SetItem(x, y, null));
    }

    /// <summary>
    /// Shows a hint on the given cells (the tutorial's).
    /// </summary>
    public void OnShowHint(List<Index2D> hint)
    {
        _hint = hint;
        CommandsQueue.Instance.Push(new HintStartCommand(hint));
    }

    private void Awake()
    {
        _instance = this;
        EventsBus.AddEventListener(typeof(HideHintEvent), OnHideHint);
    }

    private void OnDestroy()
    {
        EventsBus.RemoveEventListener(OnHideHint);
        if (_instance == this)
        {
            _instance = null;
        }
    }

    private void Update()
    {
        for (var i = 0; i < MaxWorksPerFrame && HasActiveWork; i++)
        {
            if (_work == null)
            {
                _idleTime = 0f;
                var command = CommandsQueue.Instance.Pop();
                StopHintBefore(command);
                // A work that can't be built has been logged by the registry; the next command
                // goes on.
                _work = FieldWorkRegistry.CreateWorkForCommand(command, this);
                continue;
            }
            try
            {
                if (!_work.IsDone)
                {
                    _work.ProcessWork();
                }
                if (!_work.IsDone)
                {
                    return;
                }
                _work.CloseWork();
            }
            catch (Exception e)
            {
                Debug.LogError("Work " + _work + " failed: " + e);
            }
            _work = null;
        }
        if (!HasActiveWork)
        {
            WaitForHint();
        }
    }

    /// <summary>
    /// After HintDelay idle seconds, asks the board for the swaps that make a match (only a
    /// board waiting for the player answers) and shows the first.
    /// </summary>
    private void WaitForHint()
    {
        if (_hint != null || _idleTime > HintDelay)
        {
            return;
        }
        _idleTime += Time.deltaTime;
        if (_idleTime > HintDelay)
        {
            EventsBus.Publish(new CheckCombinationsEvent(combinations =>
            {
                // The board answers null if it stops waiting before it answers.
                if (combinations != null && combinations.Count > 0 && _hint == null)
                {
                    OnShowHint(new List<Index2D> { combinations[0].Key, combinations[0].Value });
                }
            }));
        }
    }

    /// <summary>
    /// Any command but a hint's own stops the hint shown, while the views still stand where it
    /// showed them.
    /// </summary>
    private void StopHintBefore(ICommand command)
    {
        if (_hint == null || command is HintStartCommand || command is HintStopCommand)
        {
            return;
        }
        FieldWorkRegistry.CreateWorkForCommand(new HintStopCommand(_hint), this);
        _hint = null;
    }

    private void OnHideHint(IEvent e)
    {
        if (_hint != null)
        {
            CommandsQueue.Instance.Push(new HintStopCommand(_hint));
            _hint = null;
        }
    }
}
