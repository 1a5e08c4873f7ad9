/*
 * Highlights a whole column. Open finds a fruit candy's column, adds every row of it to the tutor
 * cells, then calls base.Open. The empty OnUpdate ignores touches.
 */
using UnityEngine;

public class Tutor_20_1 : TutorMessage
{
    /// <summary>
    /// ForEach keeps the last fruit it visits, and the value stays 0 if there is none.
    /// </summary>
    private int _x;

    protected override void Init()
    {
        Name = "TutorMessage";
        base.Init();
    }

    protected override void Open()
    {
        FieldView.CandyViews.ForEach(FindFruit);
        for (int y = 0; y < FieldView.CandyViews.Height; y++)
        {
            TutorController.Data.Candies.Add(new Index2D(_x, y));
        }
        base.Open();
    }

    protected override void OnUpdate()
    {
    }

    private void FindFruit(int x, int y, ICandyView view)
    {
        if (view == null || !(view is FruitCandyView))
            return;
        _x = x;
    }
}
