using System;
using System.Linq;
using AppModel;
using UnityEngine;
using Xunit;

/// <summary>
/// The board's view in the running "Game" scene: CandyFieldView takes the model's commands off
/// the queue and runs their works up to the level's end.
/// </summary>
public class FieldViewTests
{
    // Rows alternate RG.. and BY.., so the board holds no run; in row 4 swapping (0,4) with (1,4)
    // makes three reds.
    private static LevelMetadata Level(int firstTarget)
    {
        var rows = Enumerable.Range(0, 9).Select(y => y == 4 ? "RGRRGRGRG" : y % 2 == 0 ? "RGRGRGRGR" : "BYBYBYBYB");
        return new LevelMetadata
        {
            GameMode = GameMode.Classic,
            ScoreTargets = new[] { firstTarget, firstTarget + 1, firstTarget + 2 },
            MoveLimit = 1,
            Slots = string.Concat(rows).Select(c => "RGBY".IndexOf(c)).ToArray(),
            CellsMap = Enumerable.Range(0, 9).Select(y => Enumerable.Range(0, 9)
                .Select(x => new CellMetadata { IsCellExists = true, IsSpawnPoint = y == 0 }).ToArray()).ToArray()
        };
    }

    [Theory]
    [InlineData(1, GameState.Win, 3)]
    [InlineData(100000, GameState.Loose, 0)]
    public void LevelPlayedToItsEndEndsThroughEndGameWork(int firstTarget, GameState result, int stars)
    {
        LevelModel.Metadata = Level(firstTarget);
        LevelModel.Bonuses = new ActivatedBonuses();
        GameplaySettings.CurrentLevelResult = null;
        GameplaySettings.Level = 1;
        LevelFinishedEvent finished = null;
        Action<IEvent> onFinished = e => finished = (LevelFinishedEvent)e;
        EventsBus.AddEventListener(typeof(LevelFinishedEvent), onFinished);
        StartTests.StartGame(GUIStarter.GameSceneName);
        UnityHost.Run(30);

        EventsBus.Publish(new MoveActionEvent(new Index2D(0, 4), InputUtils.TouchDirection.Right));
        UnityHost.Run(300);
        EventsBus.RemoveEventListener(onFinished);

        Assert.Equal(result, GameplaySettings.CurrentLevelResult.GameStatus);
        Assert.Equal(stars, GameplaySettings.Stars);
        Assert.Equal(result == GameState.Win ? (int?)stars : null, finished == null ? (int?)null : finished.Stars);
        Assert.Equal(stars, GameDbController.Instance.GetLevelInfo(1).StarsCount);
        Assert.False(UnityEngine.Object.FindObjectOfType<CandyFieldView>().HasActiveWork);
    }
}
