/*
 * Plays the mixer booster over a candy and runs as a polled state machine in ProcessWork: 1.2
 * seconds after construction it swaps the candy, and once the mixer's animation stops it schedules
 * cleanup 0.2 seconds later and pushes the next tutorial step. The render-target increase made at
 * construction is undone in that cleanup.
 */
using System;
using UnityEngine;

public class ApplyMixerBoosterWork : BaseChangeCandyWork
{
    private Animation _mixerAnimation;
    private readonly GameObject _mixer;
    private ApplyMixerBoosterCommand _command;
    /// <summary>
    /// Time.time at construction; set to -1 after the swap so the swap runs only once.
    /// </summary>
    private float _startWorkTime;
    private bool _isFinishing;

    public ApplyMixerBoosterWork(ICandyFieldView fieldView, ApplyMixerBoosterCommand command) : base(fieldView, command)
    {
        _command = command;

        _startWorkTime = Time.time;
        _mixer = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Models/MixerModel"));
        _mixer.transform.position = (Vector3)GameFieldHelper.IndexToWorld(command.CandyIndex, _fieldView.FieldDimensions) - new Vector3(0, 0, 3);
        BoostersCamera.IncreaseRenderTarget();

        GameSoundsManager.PlayMixerEffect();
    }

    protected override void OnCandyAdded(ICandyView candy)
    {
    }

    public override void ProcessWork()
    {
        if (IsDone)
        {
            return;
        }

        if (_startWorkTime >= 0 && Time.time >= _startWorkTime + 1.2f)
        {
            ChangeCandyAtIndex(_command.CandyIndex, _command.NewCandy);
            _startWorkTime = -1;
        }

        if (_mixerAnimation == null)
        {
            // Looked up on each call until found; while it is null the finishing step cannot
            // start.
            _mixerAnimation = _mixer.GetComponentInChildren<Animation>();
        }

        // Queued once: the work goes on being processed until the delayed task sets _isDone.
        if (_mixerAnimation != null && !_mixerAnimation.isPlaying && !_isFinishing)
        {
            _isFinishing = true;
            TaskManager.Instance.AddTask(new GameFieldActionTask(() =>
            {
                UnityEngine.Object.Destroy(_mixer);
                BoostersCamera.DecreaseRenderTarget();
                _isDone = true;
            }), 0.2f);

            CommandsQueue.Instance.Push(new StartNextTutorCommand());
        }
    }
}
