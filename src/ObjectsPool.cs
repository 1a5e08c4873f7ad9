using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps copies of Resources prefabs, by path, to hand out again instead of making new ones. It
/// remembers the path of each object it hands out.
/// </summary>
public class ObjectsPool
{
    private class Pool
    {
        public GameObject Prefab;
        public Action<GameObject> OnGet;
        public Action<GameObject> OnFree;
        public bool KeepOnLoad;
        public readonly Stack<GameObject> Free = new Stack<GameObject>();
    }

    private static ObjectsPool _instance;
    private readonly Dictionary<string, Pool> _pools = new Dictionary<string, Pool>();
    private readonly Dictionary<GameObject, string> _paths = new Dictionary<GameObject, string>();

    public static ObjectsPool Instance
    {
        get { return _instance ?? (_instance = new ObjectsPool()); }
    }

    /// <summary>
    /// Registers the prefab at path and makes count copies ahead. onGet runs on each object handed
    /// out, onFree on each one given back. The free objects of a pool kept on load outlive the
    /// scene; the others go with it.
    /// </summary>
    public void AddObjectToPool(string path, int count, Action<GameObject> onGet = null, Action<GameObject> onFree = null, bool keepOnLoad = false)
    {
        var pool = new Pool { Prefab = Resources.Load(path) as GameObject, OnGet = onGet, OnFree = onFree, KeepOnLoad = keepOnLoad };
        _pools[path] = pool;
        if (pool.Prefab == null)
        {
            Debug.LogError("ObjectsPool: no prefab at " + path);
            return;
        }
        for (var i = 0; i < count; i++)
        {
            var go = (GameObject)UnityEngine.Object.Instantiate(pool.Prefab);
            _paths[go] = path;
            FreeObject(go, path);
        }
    }

    /// <summary>
    /// A free object of the path's pool, or a new copy; a path not registered yet is registered
    /// with nothing made ahead. Null when there is no prefab at path.
    /// </summary>
    public GameObject GetObject(string path, bool activate)
    {
        Pool pool;
        if (!_pools.TryGetValue(path, out pool))
        {
            AddObjectToPool(path, 0);
            pool = _pools[path];
        }
        GameObject go = null;
        // Objects of a pool not kept on load are gone after a scene change.
        while (go == null && pool.Free.Count > 0)
        {
            go = pool.Free.Pop();
        }
        if (go == null)
        {
            if (pool.Prefab == null)
            {
                return null;
            }
            go = (GameObject)UnityEngine.Object.Instantiate(pool.Prefab);
            _paths[go] = path;
        }
        go.SetActive(activate);
        if (pool.OnGet != null)
        {
            pool.OnGet(go);
        }
        return go;
    }

    /// <summary>
    /// The path of the pool the object came from, or null for an object not made by the pool.
    /// </summary>
    public string PathOf(GameObject go)
    {
        string path;
        return _paths.TryGetValue(go, out path) ? path : null;
    }

    public void FreeObject(GameObject go, string path)
    {
        var pool = _pools[path];
        go.SetActive(false);
        go.transform.parent = null;
        if (pool.OnFree != null)
        {
            pool.OnFree(go);
        }
        if (pool.KeepOnLoad)
        {
            UnityEngine.Object.DontDestroyOnLoad(go);
        }
        pool.Free.Push(go);
    }

    /// <summary>
    /// Destroys every free object and forgets every pool.
    /// </summary>
    public void DestroyPool()
    {
        foreach (var pool in _pools.Values)
        {
            foreach (var go in pool.Free)
            {
                if (go != null)
                {
                    UnityEngine.Object.Destroy(go);
                }
            }
        }
        _pools.Clear();
        _paths.Clear();
    }
}
