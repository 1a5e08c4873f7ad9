using System;
using System.Linq;
using AppModel;
using UnityEngine;
using Xunit;

/// <summary>
/// The board's view in the running "Game" scene, built from the shipped prefabs: CandyFieldView
/// takes the model's commands off the queue and runs their works up to the level's end.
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

    private static void StartLevel(int firstTarget, bool cannon = false)
    {
        LevelModel.Metadata = Level(firstTarget);
        if (cannon)
        {
            // An unlocked cannon in the bottom right corner; it shoots a jelly after a move that
            // leaves the level in play.
            LevelModel.Metadata.CellsMap[8][8].IsCannon = true;
            LevelModel.Metadata.MoveLimit = 2;
        }
        LevelModel.Bonuses = new ActivatedBonuses();
        GameplaySettings.CurrentLevelResult = null;
        // Not level 1, whose tutorial takes the touches once the task popup has shown.
        GameplaySettings.Level = 2;
        StartTests.StartGame(GUIStarter.GameSceneName);
    }

    /// <summary>A touch on the cell, at the screen point the scene's camera shows it at, for one frame.</summary>
    private static void Touch(TouchPhase phase, int x, int y)
    {
        var camera = UnityEngine.Object.FindObjectOfType<tk2dCamera>().camera;
        UnityHost.SetTouches(new Touch { phase = phase, position = camera.WorldToScreenPoint(GameFieldHelper.IndexToWorld(new Index2D(x, y), new Vector2(9f, 9f))) });
        UnityHost.Run(1);
    }

    [Theory]
    [InlineData(1, GameState.Win, 3)]
    [InlineData(100000, GameState.Loose, 0)]
    public void LevelPlayedToItsEndBySwipeEndsThroughEndGameWork(int firstTarget, GameState result, int stars)
    {
        LevelFinishedEvent finished = null;
        Action<IEvent> onFinished = e => finished = (LevelFinishedEvent)e;
        EventsBus.AddEventListener(typeof(LevelFinishedEvent), onFinished);
        StartLevel(firstTarget);
        UnityHost.Run(90);
        var view = UnityEngine.Object.FindObjectOfType<CandyFieldView>();
        var green = view.CandyViews.GetItem(1, 4);

        Touch(TouchPhase.Began, 0, 4);
        Touch(TouchPhase.Moved, 1, 4);
        Touch(TouchPhase.Ended, 1, 4);
        UnityHost.Run(300);
        EventsBus.RemoveEventListener(onFinished);

        Assert.Same(green, view.CandyViews.GetItem(0, 4));
        Assert.True(Vector3.Distance(GameFieldHelper.IndexToWorld(new Index2D(0, 4), view.FieldDimensions), green.transform.localPosition) < 0.01f);
        Assert.Equal(ScoreFormatting.Formatting(GameplaySettings.TotalScore), UnityEngine.Object.FindObjectOfType<ScoreBar>().transform.FindChild("Score").GetComponent<UILabel>().text);
        Assert.Equal(result, GameplaySettings.CurrentLevelResult.GameStatus);
        Assert.Equal(stars, GameplaySettings.Stars);
        Assert.Equal(result == GameState.Win ? (int?)stars : null, finished == null ? (int?)null : finished.Stars);
        var info = GameDbController.Instance.GetLevelInfo(2);
        Assert.Equal(stars, info == null ? 0 : info.StarsCount);
        Assert.False(view.HasActiveWork);
    }

    [Fact]
    public void HammerBoosterEndsThroughItsClipsEvents()
    {
        StartLevel(100000);
        GameDbController.Instance.AddToInventory("bonus1", 1, false);
        UnityHost.Run(90);
        var view = UnityEngine.Object.FindObjectOfType<CandyFieldView>();
        var above = view.CandyViews.GetItem(4, 3);

        UnityEngine.Object.FindObjectsOfType<PartBooster>().First(b => b.Id == "bonus1").SendMessage("OnClick");
        Touch(TouchPhase.Began, 4, 4);
        Touch(TouchPhase.Ended, 4, 4);
        UnityHost.Run(120);

        Assert.False(view.HasActiveWork);
        Assert.Same(above, view.CandyViews.GetItem(4, 4));
        Assert.Equal(0, GameDbController.Instance.CountInInventory("bonus1"));
    }

    [Fact]
    public void CannonShootsOneJellyOntoTheBoardAfterAMove()
    {
        StartLevel(100000, true);
        UnityHost.Run(90);

        Touch(TouchPhase.Began, 0, 4);
        Touch(TouchPhase.Moved, 1, 4);
        Touch(TouchPhase.Ended, 1, 4);
        UnityHost.Run(300);

        Assert.False(UnityEngine.Object.FindObjectOfType<CandyFieldView>().HasActiveWork);
        Assert.Equal(1, UnityEngine.Object.FindObjectsOfType<BaseCellView>().Count(v => v.name.StartsWith("JellyCell")));
    }
}
