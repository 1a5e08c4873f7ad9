/*
 * Builds the board backing for the commanded cells through the scene's FieldBackBuilder, then adds
 * views for every cell's chain of child cells and status sprites for free cells, finishing in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AddCellsWork : BaseAddWork
{
    public AddCellsWork(ICandyFieldView fieldView, AddCellsCommand command) : base(fieldView, command)
    {
        FieldBackBuilder backBuilder = (FieldBackBuilder) UnityEngine.Object.FindObjectOfType(typeof (FieldBackBuilder));
        // Comes before CreateSpecialCells, whose lookups use the cell view at each index without a
        // null check.
        backBuilder.Build(fieldView, command.Cells);

        CreateSpecialCells(command.Cells);
        _isDone = true;
    }

    private void CreateSpecialCells(Dictionary<Index2D, ICell> cells)
    {
        foreach (var keyValuePair in cells)
        {
            if (keyValuePair.Value.GetChild != null)
            {
                CreateViewForCellChild(keyValuePair.Key, keyValuePair.Value.GetChild);
            }

            if (keyValuePair.Value is FreeCell)
            {
                ViewFactory.AddCellStatusSprites(_fieldView.CellViews.GetItem(keyValuePair.Key).transform, keyValuePair.Value as FreeCell);
            }
        }
    }

    private void CreateViewForCellChild(Index2D index, ICell cell)
    {
        // Recurses down the GetChild chain, so a cell whose child has its own child gets a view
        // for each, all attached to the same index.
        AddCellView(index, cell);

        if (cell.GetChild != null)
        {
            CreateViewForCellChild(index, cell.GetChild);
        }
    }

    private void AddCellView(Index2D index, ICell cell)
    {
        BaseCellView view = ViewFactory.CreateCellView(cell);
        if (view == null)
        {
            return;
        }
        _fieldView.CellViews.GetItem(index).AddChild(cell, view);
    }
}
