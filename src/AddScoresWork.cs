/*
 * Plays each score popup right away or, when it has a positive delay, schedules it on the
 * TaskManager; the work reports done before any delayed popups run.
 */
using System;
using UnityEngine;

public class AddScoresWork : BaseFieldWork
{
    public AddScoresWork(ICandyFieldView fieldView, AddScoreCommand command) : base(fieldView, command)
    {
        foreach (var scoreInfo in command.ScoresToAdd)
        {
            if (scoreInfo.AddDelay <= 0f)
            {
                PlayScoreEffect(scoreInfo.Index, scoreInfo.Score, scoreInfo.Color);
            }
            else
            {
                // A per-iteration copy, so each delayed closure keeps its own entry.
                AddScoreCommand.AddScoreInfo info = scoreInfo;
                TaskManager.Instance.AddTask(new GameFieldActionTask(() => PlayScoreEffect(info.Index, info.Score, info.Color)), scoreInfo.AddDelay);
            }
        }

        _isDone = true;
    }
}
