using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Levels and progress: the shipped level files, the map's meta and the saved results.
/// </summary>
public class ProgressTests
{
    /// <summary>Level 27 is not here: its tutor pauses the game until its Ok.</summary>
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    [InlineData(7)]
    [InlineData(8)]
    [InlineData(9)]
    [InlineData(10)]
    [InlineData(11)]
    [InlineData(12)]
    [InlineData(13)]
    [InlineData(14)]
    [InlineData(15)]
    [InlineData(16)]
    [InlineData(17)]
    [InlineData(18)]
    [InlineData(19)]
    [InlineData(20)]
    [InlineData(21)]
    [InlineData(22)]
    [InlineData(23)]
    [InlineData(24)]
    [InlineData(25)]
    [InlineData(26)]
    [InlineData(28)]
    [InlineData(29)]
    [InlineData(30)]
    [InlineData(31)]
    [InlineData(32)]
    [InlineData(33)]
    [InlineData(34)]
    [InlineData(35)]
    [InlineData(36)]
    [InlineData(37)]
    [InlineData(38)]
    [InlineData(39)]
    [InlineData(40)]
    [InlineData(41)]
    [InlineData(42)]
    [InlineData(43)]
    [InlineData(1001)]
    public void ShippedLevelLoadsAndPlays(int level)
    {
        StartTests.StartLevel(level);
        var view = Object.FindObjectOfType<CandyFieldView>();
        var exceptions = new List<string>();
        Application.RegisterLogCallback((condition, stackTrace, type) =>
        {
            if (type == LogType.Exception)
            {
                exceptions.Add(condition);
            }
        });
        UnityHost.Run(100);
        List<KeyValuePair<Index2D, Index2D>> moves = null;
        EventsBus.Publish(new CheckCombinationsEvent(found => moves = found));
        var from = moves[0].Key;
        var to = moves[0].Value;
        var direction = to.x > from.x ? InputUtils.TouchDirection.Right : to.x < from.x ? InputUtils.TouchDirection.Left
            : to.y > from.y ? InputUtils.TouchDirection.Bottom : InputUtils.TouchDirection.Top;
        bool? moved = null;
        EventsBus.Publish(new MoveActionEvent(from, direction, result => moved = result));
        UnityHost.Run(300);

        Assert.Empty(exceptions);
        Assert.Equal(level, GameplaySettings.Level);
        Assert.True(moved);
        Assert.Equal(1, Object.FindObjectOfType<CandyFieldController>().LevelStats.CandyMoves);
        Assert.False(view.HasActiveWork);
        Assert.NotNull(view.CandyViews.GetItem(to.x, to.y));
    }

    private static void Finish(int level, int score, int stars)
    {
        GameplaySettings.Level = level;
        GameplaySettings.Chapter = GameMapMetaManager.Instance.GetChapterForLevel(level);
        EventsBus.Publish(new LevelFinishedEvent(score, stars));
    }

    /// <summary>
    /// The map meta: a lock after level 1 that needs 2 stars, then levels 2 to 6, and the bonus
    /// level 1001 after level 3 that needs 4 stars.
    /// </summary>
    [Fact]
    public void FinishedLevelIsSavedAndOpensTheNextLevelTheLockAndTheBonusLevel()
    {
        StartTests.StartLevel(1);
        var db = GameDbController.Instance;
        UnityHost.Run(1);

        Finish(1, 500, 1);
        Assert.Equal(1, db.GetLevelInfo(1).StarsCount);
        Assert.Null(db.GetLevelInfo(2));

        Finish(1, 100, 0);
        Assert.Equal(500, db.GetLevelInfo(1).Score);
        Assert.Equal(1, db.GetLevelInfo(1).StarsCount);

        Finish(1, 900, 2);
        Assert.NotNull(db.GetLevelInfo(2));

        Finish(2, 900, 1);
        Assert.Null(db.GetLevelInfo(1001));
        Finish(3, 900, 1);
        Assert.NotNull(db.GetLevelInfo(4));
        Assert.True(db.GetLevelInfo(1001).IsBonus);
        Assert.Equal(4, db.GetTotalStars());
    }

    /// <summary>
    /// A level won in a Game scene started on its own (a new process: chapter 0) keeps the lock
    /// after it: level 6 with 3 of the 12 stars Lock_2 asks leaves level 7 shut.
    /// </summary>
    [Fact]
    public void ALevelWonInAGameSceneStartedOnItsOwnKeepsTheLockAfterIt()
    {
        GameplaySettings.Chapter = 0;
        StartTests.StartLevel(6);
        UnityHost.Run(1);

        EventsBus.Publish(new LevelFinishedEvent(6000, 3));

        Assert.Equal(3, GameDbController.Instance.GetLevelInfo(6).StarsCount);
        Assert.Null(GameDbController.Instance.GetLevelInfo(7));
    }
}
