/*
 * Creates a view for each candy in the command, parents and positions it on the field, and
 * registers it in the field's candy grid, finishing immediately in the constructor.
 */
using UnityEngine;

public class AddCandiesWork : BaseAddWork
{
    public AddCandiesWork(ICandyFieldView fieldView, AddCandiesCommand command) : base(fieldView, command)
    {
        foreach (var fillItem in command.Candies)
        {
            AddCandyView(fillItem.Key, fillItem.Value);
        }
        _isDone = true;
    }

    private void AddCandyView(Index2D index, ICandy candy)
    {
        // An occupied cell is only logged; the new view still replaces the old entry in the grid.
        if (_fieldView.CandyViews.GetItem(index) != null)
        {
            Debug.LogError("Candy {" + index.x + "," + index.y + "} already exists!");
        }
        BaseCandyView candyView = ViewFactory.CreateCandyView(candy);
        InitView(index, candyView.transform);
        _fieldView.CandyViews.SetItem(index, candyView);
    }
}
