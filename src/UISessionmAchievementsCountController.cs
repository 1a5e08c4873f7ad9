/*
 * Shows the unclaimed SessionM achievement count in a UnityEngine.UI Text. It refreshes on enable
 * and then every UpdateTimeout unscaled seconds. The text uses HasAchievementsColor when the count
 * is above zero and its original colour otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISessionmAchievementsCountController : MonoBehaviour
{
    private Text _text;
    public const float UpdateTimeout = 5f;
    public Color HasAchievementsColor;
    private SessionMManager _manager;
    void Awake()
    {
        _text = GetComponent<Text>();
        _defaultColor = _text.color;
    }
    void OnEnable()
    {
        UpdateAchievementsCount();
    }

    private Color _defaultColor;
    private void UpdateAchievementsCount()
    {
        var current = SessionM.GetInstance().GetUnclaimedAchievementCount();
        _text.text = current.ToString();
        _text.color = current > 0 ? HasAchievementsColor : _defaultColor;
    }

    /// <summary>
    /// The timer is not reset on enable. The first periodic refresh comes about five seconds after
    /// the first OnEnable refresh.
    /// </summary>
    private float _timeout = UpdateTimeout;
    void Update()
    {
        if (_timeout > 0)
        {
            _timeout -= Time.unscaledDeltaTime;
            // Unscaled delta time keeps the refresh going while the time scale is zero.
            return;
        }
        UpdateAchievementsCount();
        _timeout = UpdateTimeout;
    }
}
