/*
 * Spawns the hammer-changer model at a candy's cell and drives the swap from its effect's events:
 * the change point replaces the candy, and the work-done point completes the work. Each handler
 * unsubscribes itself after firing, so it runs once per effect.
 */
using System;
using UnityEngine;

public class ApplyHammerChangerBoosterWork : BaseChangeCandyWork
{
    private ChangeCandyBoosterCommand _command;
    private GameObject _hammer;

    public ApplyHammerChangerBoosterWork(ICandyFieldView fieldView, ChangeCandyBoosterCommand command) : base(fieldView, command)
    {
        _command = command;

        _hammer = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Models/HammerChanger"));
        // The same world position is used for the model and for the effect's Initialize.
        Vector2 position = GameFieldHelper.IndexToWorld(command.CandyIndex, _fieldView.FieldDimensions, 0.0f, 0.0f);
        _hammer.transform.position = position;

        HammerChangerEffect effect = _hammer.GetComponentInChildren<HammerChangerEffect>();
        effect.OnCandyChangedPoint += OnCandyChangedPoint;
        effect.OnWorkDonePoint += OnWorkDonePoint;
        effect.Initialize(position);

        GameSoundsManager.PlayHammerChangerEffect();
    }

    protected override void OnCandyAdded(ICandyView candy)
    {
        // Passed through ChangeCandyAtIndex to the new view's Appear call; it pushes the next
        // tutorial step.
        CommandsQueue.Instance.Push(new StartNextTutorCommand());
    }

    private void OnCandyChangedPoint()
    {
        ChangeCandyAtIndex(_command.CandyIndex, _command.NewCandy);
        _hammer.GetComponentInChildren<HammerChangerEffect>().OnCandyChangedPoint -= OnCandyChangedPoint;
    }

    private void OnWorkDonePoint()
    {
        _isDone = true;
        _hammer.GetComponentInChildren<HammerChangerEffect>().OnWorkDonePoint -= OnWorkDonePoint;
    }
}
