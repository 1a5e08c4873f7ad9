/*
 * Sorts the GuiAnimators found on this object and its children into show and hide lists ordered by
 * Index. Update then plays one list step by step using unscaled time. Only the last animator gets
 * a completion callback, and that callback runs the stored finish delegates. A Show requested
 * before Init is remembered and starts when Init runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Контроллер для анимации виджетов.
/// </summary>
public class WidgetAnimationController : MonoBehaviour
{
    #region Variables

    [HideInInspector]
    public List<EventDelegate> OnFinishedShow = new List<EventDelegate>();
    [HideInInspector]
    public List<EventDelegate> OnFinishedHide = new List<EventDelegate>();
    public bool InitInAwake;

    private List<GuiAnimator> _show;
    private List<GuiAnimator> _hide;

    private List<GuiAnimator> _current;
    private List<EventDelegate> _onFinished;

    private float _delay;
    private bool _isShowingReady;

    private GuiAnimationType _type;

    #endregion

    #region Custom_Delegates_and_Event_Handlers

    void Awake()
    {
        if (InitInAwake)
            Init();
    }

    void Start()
    {
        if (!InitInAwake)
            Init();
    }

    #endregion

    #region Methods

    void Init()
    {
        var animations = GetComponentsInChildren<GuiAnimator>();
        _show = new List<GuiAnimator>();
        _hide = new List<GuiAnimator>();

        foreach (var animation in animations)
        {

            var n = 0;
            // A numeric name adds to Index, so name "3" with Index 10 gives 13. Any other name
            // leaves Index unchanged.
            if (Int32.TryParse(animation.name, out n))
            {
                animation.Index += n;
            }

            switch (animation.Type)
            {
                case GuiAnimationType.Show:
                    _show.Add(animation);
                    break;
                case GuiAnimationType.Hide:
                    _hide.Add(animation);
                    break;
            }
        }

        // List.Sort is not stable, so animators with equal Index may play in either order.
        _show.Sort((a, b) => a.Index.CompareTo(b.Index));
        _hide.Sort((a, b) => a.Index.CompareTo(b.Index));

        // Starts a Show that was requested before the lists existed.
        if (!_isShowingReady) return;

        _isShowingReady = false;
        Show();
    }

    void Update()
    {
        if (_current == null || _current.Count == 0)
        {
            return;
        }

        // Unscaled time keeps a sequence running while Time.timeScale is 0.
        if (_delay > 0)
        {
            _delay -= Time.unscaledDeltaTime;
        }
        else
        {
            Next();
        }
    }

    public void Show()
    {
        if (_show == null)
        {
            _isShowingReady = true;
            return;
        }

        _current = new List<GuiAnimator>(_show);
        _onFinished = new List<EventDelegate>(OnFinishedShow);
        _type = GuiAnimationType.Show;
        FastFinish();
    }

    public void Hide()
    {
        // A Hide called before Init has no list, so its finish delegates run at once.
        _current = _hide == null ? null : new List<GuiAnimator>(_hide);
        _onFinished = new List<EventDelegate>(OnFinishedHide);
        _type = GuiAnimationType.Hide;
        FastFinish();
    }

    private void FastFinish()
    {
        // A missing or empty sequence finishes at once; otherwise Update drives it.
        if (_current == null || _current.Count == 0)
        {
            EventDelegate.Execute(_onFinished);
        }
    }

    private void Next()
    {
        var clip = NextClip();

        if (clip == null)
        {
            EventDelegate.Execute(_onFinished);
            return;
        }

        // Only the last animator gets a callback, and the finish delegates wait for it to end.
        if (_current.Count == 0)
        {
            clip.Play(VerificationFinish);
        }
        else
        {
            clip.Play();
            // The wait before each step is that step's own Delay, and the first animator's Delay
            // is skipped. For example, three animators whose second and third have Delay 0.2 and
            // 0.5 start at 0 s, 0.2 s and 0.7 s.
            _delay = _current[0].Delay;
        }
    }

    private void VerificationFinish(GuiAnimator clip)
    {
        // A callback from a sequence that has since been switched, for example a Show ending after
        // Hide began, is ignored.
        if (_type != clip.Type) return;

        EventDelegate.Execute(_onFinished);
    }

    private GuiAnimator NextClip()
    {
        GuiAnimator result = null;
        // Takes entries off the front until it takes a non-null animator. Null entries are
        // dropped, and null is returned when none remain.
        for (var i = 0; i < _current.Count; i++)
        {
            result = _current[i];
            _current.RemoveAt(i);
            if (result == null)
            {
                i--;
            }
            else
            {
                break;
            }
        }
        return result;
    }

    #endregion
}
