using UnityEngine;

/// <summary>
/// A component that lives across scenes, once: a second copy destroys itself.
/// </summary>
public class SingletonGameObject : MonoBehaviour
{
    private void Awake()
    {
        if (FindObjectOfType(GetType()) != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }
}
