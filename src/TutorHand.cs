using UnityEngine;

/// <summary>
/// The tutor's hand: while playing it slides from one point to the other over and over, showing
/// the swipe to make; stopped, it is hidden.
/// </summary>
public class TutorHand : MonoBehaviour
{
    private const float Duration = 1f;

    private Vector2 _from;
    private Vector2 _to;
    private float _time;

    public void SetLinePoints(Vector2 from, Vector2 to)
    {
        _from = from;
        _to = to;
    }

    public void Play()
    {
        _time = 0f;
        gameObject.SetActive(true);
    }

    public void Stop()
    {
        gameObject.SetActive(false);
    }

    private void Update()
    {
        // Unscaled, so the hand moves while a tutor pauses the game.
        _time = (_time + Time.unscaledDeltaTime) % Duration;
        var position = Vector3.Lerp(_from, _to, _time / Duration);
        transform.localPosition = new Vector3(position.x, position.y, transform.localPosition.z);
    }
}
