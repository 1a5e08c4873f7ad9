using UnityEngine;

/// <summary>
/// The camera that draws the booster models over the field; it renders only while a booster
/// effect is on screen.
/// </summary>
public class BoostersCamera : MonoBehaviour
{
    private static int _renderTargets;

    public static void IncreaseRenderTarget()
    {
        _renderTargets++;
        Apply();
    }

    public static void DecreaseRenderTarget()
    {
        _renderTargets = Mathf.Max(0, _renderTargets - 1);
        Apply();
    }

    private static void Apply()
    {
        var boostersCamera = FindObjectOfType<BoostersCamera>();
        if (boostersCamera != null)
        {
            boostersCamera.camera.enabled = _renderTargets > 0;
        }
    }
}
