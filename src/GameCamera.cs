using UnityEngine;

/// <summary>
/// Marks the camera that shows the game field.
/// </summary>
public class GameCamera : MonoBehaviour
{
}
