/*
 * Takes the UIGrid cell width, or height when vertical, from the list entry for the current
 * resolution index.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridConfigure : MonoBehaviour {

	public bool IsHorizontal;
	public List<int> CellsLength = new List<int>{0, 0, 0, 0, 0};

	private void Awake()
	{
		if(IsHorizontal)
		{
			GetComponent<UIGrid>().cellWidth = CellsLength[GUIResolution.ResolutionIndex];
		}
		else
		{
			GetComponent<UIGrid>().cellHeight = CellsLength[GUIResolution.ResolutionIndex];
		}
	}
}
