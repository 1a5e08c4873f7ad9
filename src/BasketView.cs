using UnityEngine;

/// <summary>
/// The fruit basket under a cell of the bottom row; it plays its animation when a fruit drops in.
/// </summary>
public class BasketView : MonoBehaviour
{
    public void PlayEatCandyAnimation()
    {
        animation.Play();
    }
}
