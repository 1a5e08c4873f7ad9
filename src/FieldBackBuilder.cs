using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the field's background: one cell view for each free cell of the board.
/// </summary>
public class FieldBackBuilder : MonoBehaviour
{
    /// <summary>
    /// The background of one cell, an OrdynaryCellView; set on the scene object.
    /// </summary>
    public GameObject CellBack;

    public void Build(ICandyFieldView fieldView, Dictionary<Index2D, ICell> cells)
    {
        foreach (var pair in cells)
        {
            if (!(pair.Value is FreeCell))
            {
                continue;
            }
            var back = (GameObject)Instantiate(CellBack);
            back.transform.parent = fieldView.transform;
            back.transform.localPosition = GameFieldHelper.IndexToWorld(pair.Key, fieldView.FieldDimensions);
            fieldView.CellViews.SetItem(pair.Key, back.GetComponent<OrdynaryCellView>());
        }
    }
}
