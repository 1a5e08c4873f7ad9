// Stand-in for NGUI's NGUITools: adding children cloned from prefabs, destroying, and asking whether objects are active.
using UnityEngine;

public static class NGUITools
{
    /// <summary>Clones the prefab under the parent, keeping the prefab's name, at the parent's origin with unit scale, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = (GameObject)Object.Instantiate(prefab);
        go.name = prefab.name;
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.layer = parent.layer;
        }
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }

    /// <summary>Destroys an object; a game object leaves its parent at once, so the parent's children no longer count it.</summary>
    public static void Destroy(Object obj)
    {
        if (!obj)
        {
            return;
        }
        var go = obj as GameObject;
        if (go != null)
        {
            go.transform.parent = null;
        }
        Object.Destroy(obj);
    }

    public static bool GetActive(Behaviour mb)
    {
        return mb && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    public static bool GetActive(GameObject go)
    {
        return go && go.activeInHierarchy;
    }
}
