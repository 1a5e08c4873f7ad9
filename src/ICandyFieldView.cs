using UnityEngine;

/// <summary>
/// The board's view as the works see it: the field's transform and size, and the candy and cell
/// views by index.
/// </summary>
public interface ICandyFieldView
{
    Transform transform { get; }
    Vector2 FieldDimensions { get; }
    Matrix2D<ICandyView> CandyViews { get; }
    Matrix2D<ICellView> CellViews { get; }
}
