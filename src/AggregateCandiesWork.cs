/*
 * Slides the first candy onto the second's spot; after the move it updates targets, shrinks and
 * destroys the first view, then marks the work done.
 */
using UnityEngine;

public class AggregateCandiesWork : BaseFieldWork
{
    public AggregateCandiesWork(ICandyFieldView fieldView, AggregateCandiesCommand command) : base(fieldView, command)
    {
        ICandyView firstView = _fieldView.CandyViews.GetItem(command.FirstIndex);
        ICandyView secondView = _fieldView.CandyViews.GetItem(command.SecondIndex);
        GameTweenManager.Instance.AggregateCandyTween(firstView, secondView.transform.localPosition + new Vector3(0, 0, 0.2f), delegate(ICandyView view)
        {
            UpdateRemoveTargets(view);
            GameTweenManager.Instance.RemoveCandyTween(firstView, candyView => candyView.DestroyCandy(false));
            _isDone = true;
        });
        // The first cell is emptied right away, while its view is still moving.
        _fieldView.CandyViews.SetItem(command.FirstIndex, null);
    }
}
