/*
 * Base for works that add views, giving them a helper that parents a view to the field and places
 * it at a cell.
 */
using UnityEngine;

public class BaseAddWork : BaseFieldWork
{
    public BaseAddWork(ICandyFieldView fieldView, ICommand command) : base(fieldView, command)
    {
    }

    protected void InitView(Index2D index, Transform transform)
    {
        transform.parent = _fieldView.transform;
        transform.localPosition = GameFieldHelper.IndexToWorld(index, _fieldView.FieldDimensions);
    }
}
