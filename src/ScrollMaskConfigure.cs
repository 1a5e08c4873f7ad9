/*
 * Sets the UIPanel clip rect from the entry for the current resolution index: x, y and z go to
 * SetRect after 0, and w softens the scroll-axis edge.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollMaskConfigure : MonoBehaviour {

	public bool IsHorizontal;
	public List<Vector4> Size = new List<Vector4>{new Vector4(), new Vector4(), new Vector4(), new Vector4(), new Vector4()};

	// Use this for initialization
	private void Awake () {
		UIPanel panel = GetComponent<UIPanel>();
		Vector4 v = Size[GUIResolution.ResolutionIndex];
		panel.SetRect(0, v.x, v.y, v.z);
		panel.clipSoftness = IsHorizontal ? new Vector2(v.w, 0) : new Vector2(0, v.w);
	}
}
