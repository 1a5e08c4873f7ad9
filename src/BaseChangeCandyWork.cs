/*
 * Replaces a candy at a cell: plays a destroy effect, shrinks and destroys the old view, and adds
 * the new candy's view with the subclass's OnCandyAdded as its appear callback.
 */
using System;
using UnityEngine;

public abstract class BaseChangeCandyWork : BaseFieldWork
{
    protected BaseChangeCandyWork(ICandyFieldView fieldView, ICommand command) : base(fieldView, command)
    {
    }

    protected void ChangeCandyAtIndex(Index2D index, ICandy newCandy)
    {
        ICandyView candyView = _fieldView.CandyViews.GetItem(index);

        if (candyView == null)
        {
            throw new Exception("Can't cnange empty item!");
        }

        EffectsManager.PlayEffect("SimpleDesroyEffect", GameFieldHelper.IndexToWorld(index, _fieldView.FieldDimensions));
        GameTweenManager.Instance.ChangeCandyTween(candyView, view => view.DestroyCandy(false));
        // The grid entry is overwritten here at once, while the old view is still shrinking.
        AddCandyView(_fieldView, index, newCandy, OnCandyAdded);
    }

    protected abstract void OnCandyAdded(ICandyView candy);
}
