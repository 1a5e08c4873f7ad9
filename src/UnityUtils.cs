using UnityEngine;

public static class UnityUtils
{
    /// <summary>
    /// The first object named name under root, searching depth first; null when there is none.
    /// </summary>
    public static Transform FindChildByName(Transform root, string name)
    {
        for (var i = 0; i < root.childCount; i++)
        {
            var child = root.GetChild(i);
            var found = child.name == name ? child : FindChildByName(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
