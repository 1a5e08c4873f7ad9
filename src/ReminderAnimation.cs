/*
 * Loops a clip named Reminder by adding Play as the finish handler of each play. Update starts the
 * loop once per enable, after an ActiveAnimation exists on this object or its children and is not
 * playing. OnEnable clears the started flag, finishes and resets any earlier play, and sets the
 * animated transform's rotation to zero.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Проигрывает анимацию для подсказки действия.
/// </summary>
public class ReminderAnimation : AdvancedGameBehaviour
{
    #region Variables

    private const string AnimationName = "Reminder";
    [SerializeField]
    private AnimationClip _clip;
    private Animation _anim;
    private ActiveAnimation _activeAnimation;
    private EventDelegate _loop;
    private bool _isStarted;

    #endregion

    #region MonoBehaviour_Message

    void Awake()
    {
        var animations = GetComponentsInChildren<Animation>();
        // Keeps the last Animation found that is not this object's own, and falls back to the
        // object's own Animation when there is no other.
        foreach (var anim in animations.Where(anim => anim != animation))
        {
            _anim = anim;
        }

        if (_anim == null) _anim = animation;

        _anim.AddClip(_clip, AnimationName);
        _loop = new EventDelegate(Play);
    }

    void OnEnable()
    {
        _isStarted = false;
        if (_activeAnimation != null)
        {
            _activeAnimation = ActiveAnimation.Play(_anim, AnimationName, AnimationOrTween.Direction.Forward);
            _activeAnimation.Finish();
            _activeAnimation.Reset();
        }

        _anim.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    void Update()
    {
        if (_isStarted) return;

        _activeAnimation = GetComponentInChildren<ActiveAnimation>();
        if (_activeAnimation == null || _activeAnimation.isPlaying)
        {
            return;
        }

        Play();
        _isStarted = true;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Проигрывает анимацию.
    /// </summary>
    private void Play()
    {
        _activeAnimation = ActiveAnimation.Play(_anim, AnimationName, AnimationOrTween.Direction.Forward);
        // Adding _loop on every play starts the clip again each time it finishes.
        _activeAnimation.onFinished.Add(_loop);
    }

    #endregion
}
