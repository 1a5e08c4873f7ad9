/*
 * Switches the candy view at each commanded index to its activated state, all within the
 * constructor, so the work is done as soon as it is built.
 */
using UnityEngine;

public class ActivateSpecialCandiesWork : BaseFieldWork
{
    public ActivateSpecialCandiesWork(ICandyFieldView fieldView, ActivateSpecialCandiesCommand command) : base(fieldView, command)
    {
        foreach (Index2D index in command.Indexes)
        {
            ICandyView candyView = fieldView.CandyViews.GetItem(index);
            // Empty cells are logged and skipped; later indexes are still processed.
            if (candyView == null)
            {
                Debug.LogError("Can't activate candy in empty cell!");
                continue;
            }
            candyView.EnableActivatedState();
        }
        _isDone = true;
    }
}
