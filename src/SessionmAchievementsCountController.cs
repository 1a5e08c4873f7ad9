/*
 * Shows the unclaimed SessionM achievement count in a tk2dTextMesh, in blue when the count is
 * above zero. It refreshes on enable and then every UpdateTimeout seconds of unscaled time.
 */
using UnityEngine;

public class SessionmAchievementsCountController : MonoBehaviour
{
    private tk2dTextMesh _text;
    public const float UpdateTimeout = 5f;

    private SessionMManager _manager;
    void Awake()
    {
        _text = GetComponent<tk2dTextMesh>();
        // Saved so the original colour can come back when the count drops to zero.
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
        _text.color = current > 0 ? Color.blue : _defaultColor;
        // Commit applies the new text and colour to the mesh.
        _text.Commit();
    }

    private float _timeout = UpdateTimeout;
    void Update()
    {
        if (_timeout > 0)
        {
            // Unscaled delta time keeps the refresh going while the time scale is zero.
            _timeout -= Time.unscaledDeltaTime;
            return;
        }
        UpdateAchievementsCount();
        _timeout = UpdateTimeout;
    }
}
