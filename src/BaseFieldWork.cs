/*
 * Shared base for field works: it holds the field view and a done flag exposed through IsDone, and
 * offers helpers for target and achievement updates, score popups and adding candy views.
 * Subclasses set _isDone themselves, either at once in the constructor or later from callbacks.
 */
using System;
using UnityEngine;

public abstract class BaseFieldWork : IFieldWork
{
    protected readonly ICandyFieldView _fieldView;
    protected bool _isDone;

    public virtual bool IsDone
    {
        get { return _isDone; }
    }

    protected BaseFieldWork(ICandyFieldView fieldView, ICommand command)
    {
        _fieldView = fieldView;
    }

    public virtual void ProcessWork()
    {
    }

    public virtual void CloseWork()
    {
    }

    public override string ToString()
    {
        return GetType().Name;
    }

    protected void UpdateRemoveTargets(ICandyView candyView)
    {
        // Colored candies report a target by color and bump both the overall and the per-color
        // destroyed counters; joker, twist and cross candies report by candy type.
        if (candyView is BaseColoredCandyView)
        {
            CandyColors color = ((BaseColoredCandyView)candyView).Color;
            EventsBus.Publish(new UpdateTargetsEvent(TartesHelper.TargetTypeFromColor(color)));
            TimeDelayedAchiements.IncreaseAchievement("gem_destroyed", 1);
            TimeDelayedAchiements.IncreaseAchievement("gem_destroyed_" + color, 1);
        }
        if (candyView is JockerCandyView || candyView is TwistCandyView || candyView is CrossCandyView)
        {
            TargetType type = TartesHelper.TargetTypeFromCandyType(candyView);
            EventsBus.Publish(new UpdateTargetsEvent(type));
            TimeDelayedAchiements.IncreaseAchievement("gem_spec_destroyed_" + type, 1);
        }
    }

    protected void PlayScoreEffect(Index2D index, int score, CandyColors? color = null)
    {
        // A zero or negative score shows no popup and adds nothing to the total.
        if (score <= 0)
        {
            return;
        }

        EffectsManager.PlayEffect("ScoreEffect", (Vector3)GameFieldHelper.IndexToWorld(index, _fieldView.FieldDimensions) + new Vector3(0.0f, 0.0f, -1.0f), delegate(GameObject effect)
        {
            effect.GetComponent<ScoreEffect>().SetUpScore(score, color);
        });

        EventsBus.Publish(new AddScoresEvent(score));
    }

    protected void AddCandyView(ICandyFieldView fieldView, Index2D index, ICandy candy, Action<ICandyView> onCandyAdded)
    {
        BaseCandyView candyView = ViewFactory.CreateCandyView(candy);
        Transform viewTransform = candyView.transform;
        viewTransform.parent = fieldView.transform;
        viewTransform.localPosition = GameFieldHelper.IndexToWorld(index, fieldView.FieldDimensions);
        // Starts at 1% scale; it is stored in the grid right away, before Appear's callback.
        viewTransform.localScale = Vector3.one * 0.01f;
        candyView.Appear(onCandyAdded);
        fieldView.CandyViews.SetItem(index, candyView);
    }
}
