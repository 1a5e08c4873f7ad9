/*
 * Fills the shared ObjectsPool with each configured resource path and start amount. Only the first
 * Awake does this; the static flag makes later instances skip the work.
 */
using System;
using UnityEngine;

public class ObjectsPoolInitializer : MonoBehaviour
{
	public PoolRecord[] PooledObjects;

	void Awake ()
	{
		if (ObjectsPoolInited) return;
		ObjectsPool pool = ObjectsPool.Instance;
		Array.ForEach(PooledObjects, delegate(PoolRecord record) 
		{
			pool.AddObjectToPool(record.ResourcePath, record.StartAmount);
		});
		ObjectsPoolInited = true;
	}

	public static bool ObjectsPoolInited;
}
