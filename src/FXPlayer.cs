/*
 * Plays the first Animation found on this object or its children from the start, both in Start and
 * on every enable. The finish handler added in Start restarts it again, so the effect loops. Awake
 * switches that Animation component off so that only ActiveAnimation.Play drives it.
 */
using UnityEngine;

public class FXPlayer : MonoBehaviour
{
    #region Variables

    private Animation _target;
    private ActiveAnimation _activeAnimation;
    private EventDelegate _onAnimationFinish;

    #endregion

    #region Unity_Events_and_Delegates

    void Awake()
    {
        _onAnimationFinish = new EventDelegate(RestartAnimation);
        _target = GetComponentInChildren<Animation>();
        if (_target != null && _target.enabled)
        {
            _target.enabled = false;
        }
    }

    void Start()
    {
        RestartAnimation();

        // Start runs after Awake and the first OnEnable, so the RestartAnimation call above has
        // already set _activeAnimation.
        _activeAnimation.onFinished.Add(_onAnimationFinish);
    }

    void OnEnable()
    {
        RestartAnimation();
    }

    void OnDestroy()
    {
        _activeAnimation.onFinished.Remove(_onAnimationFinish);
    }

    #endregion

    #region Methods
    /// <summary>
    /// Проигрывает эффект.
    /// </summary>
    void RestartAnimation()
    {
        if (!_target) return;

        _activeAnimation = ActiveAnimation.Play(_target, AnimationOrTween.Direction.Forward);
        if (_activeAnimation == null) return;

        _activeAnimation.Reset();
    }

    #endregion
}
