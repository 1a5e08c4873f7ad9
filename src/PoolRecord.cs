/*
 * A serializable entry giving a resource path and how many copies to pool at start. StartAmount
 * defaults to one.
 */
using System;
using UnityEngine;

[Serializable]
public class PoolRecord
{
	[SerializeField]
	public string ResourcePath;
	[SerializeField]
	public int StartAmount = 1;	
}
