using UnityEngine;

/// <summary>
/// Анимация моргания лампочек.
/// </summary>
public class FlightAnimation : AdvancedGameBehaviour
{
    #region Variables

    /// <summary>
    /// Loops a lights clip while the attached UIToggle is on.
    /// </summary>
    private const string AnimationName = "Flight";

    [SerializeField]
    private AnimationClip _clip;
    private Animation _anim;

    private ActiveAnimation _activeAnimation;
    private EventDelegate _loop;
    private UIToggle _toggle;

    private bool _isStarted;

    #endregion

    #region Unity_Events_and_Delegates

    void Awake()
    {
        _loop = new EventDelegate(Play);
        _toggle = GetComponent<UIToggle>();
        // Requires a UIToggle on the same object; GetComponent returning null would throw here.
        EventDelegate.Add(_toggle.onChange, Toggle);
    }

    void Toggle()
    {
        _isStarted = _toggle.value;
        // Switched off, the loop ends with the play under way.
        if (!_isStarted && _activeAnimation != null)
        {
            _activeAnimation.onFinished.Remove(_loop);
        }
    }

    public void Update()
    {
        if (!_isStarted)
        {
            return;
        }

        // Setup runs once per toggle change to true and clears the flag; the child ActiveAnimation
        // must already exist.
        _activeAnimation = GetComponentInChildren<ActiveAnimation>();
        _activeAnimation.onFinished.Add(_loop);

        _anim = GetComponentInChildren<Animation>();
        // Adding the clip again under the same name on each toggle replaces the previous entry.
        _anim.AddClip(_clip, AnimationName);
        _isStarted = false;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Проигрывает анимацию.
    /// </summary>
    private void Play()
    {
        _activeAnimation = ActiveAnimation.Play(_anim, AnimationName, AnimationOrTween.Direction.Forward);
        // Re-adding the loop handler after each play keeps the animation repeating until the toggle
        // is switched off.
        _activeAnimation.onFinished.Add(_loop);
    }

    #endregion
}
