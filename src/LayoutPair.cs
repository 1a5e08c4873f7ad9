/*
 * Serializable pairing of a Layout with a 2D value that defaults to zero.
 */
using System;
using UnityEngine;


[Serializable]
public class LayoutPair {
	public Layout Layout;
	public Vector2 Value;
	
	public LayoutPair(Layout layout, Vector2 value = new Vector2()){
		Layout = layout;
		Value = value;
	}
}
