using UnityEngine;

/// <summary>
/// A page dot of a scroller, named by its page's index: Activation checks its toggle for its own
/// page only.
/// </summary>
public class ScrollPoint : MonoBehaviour
{
    public void Activation(int index)
    {
        GetComponent<UIToggle>().value = int.Parse(name) == index;
    }
}
