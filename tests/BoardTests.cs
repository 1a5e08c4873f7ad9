using System.Collections.Generic;
using System.Linq;
using AppModel;
using UnityEngine;
using Xunit;

/// <summary>
/// The board played through CandyFieldController in the "Game" scene: input on the EventsBus,
/// output drained from the CommandsQueue.
/// </summary>
public class BoardTests : System.IDisposable
{
    // Letters are CandyColors: R Red, G Green, B Blue, Y Yellow. Rows alternate RG.. and BY.., so
    // the board holds no run; each test changes a few cells.
    private static readonly string[] Rows =
    {
        "RGRGRGRGR", "BYBYBYBYB", "RGRGRGRGR", "BYBYBYBYB", "RGRGRGRGR", "BYBYBYBYB", "RGRGRGRGR", "BYBYBYBYB", "RGRGRGRGR"
    };

    /// <summary>
    /// Leaves the scene as a scene change does, so the field's states stop listening.
    /// </summary>
    public void Dispose()
    {
        // Object.Destroy takes effect only at the end of the frame, so one more frame has to run
        // before the next test starts the scene.
        foreach (var field in Object.FindObjectsOfType<CandyFieldController>())
        {
            Object.Destroy(field.gameObject);
        }
        UnityHost.RunFrame();
    }

    /// <summary>
    /// Each changed row is "N cells": a single digit row index, a space, then nine letters. For
    /// example, "4 RGRRGRGRG" replaces row 4. Every cell exists, and only row 0 holds spawn points.
    /// </summary>
    private static LevelMetadata Level(GameMode mode, params string[] changedRows)
    {
        // Copied so that a test's changes never reach the shared Rows.
        var rows = (string[])Rows.Clone();
        foreach (var row in changedRows)
        {
            // Only the first character is read as the index, so only rows 0 to 9 can be addressed.
            rows[row[0] - '0'] = row.Substring(2);
        }
        return new LevelMetadata
        {
            GameMode = mode,
            ScoreTargets = new[] { 1, 2, 3 },
            MoveLimit = 10,
            Slots = string.Concat(rows).Select(c => "RGBY".IndexOf(c)).ToArray(),
            CellsMap = Enumerable.Range(0, 9).Select(y => Enumerable.Range(0, 9)
                .Select(x => new CellMetadata { IsCellExists = true, IsSpawnPoint = y == 0 }).ToArray()).ToArray()
        };
    }

    private static CandyFieldController Start(LevelMetadata level)
    {
        // LevelModel is static. Every field is set again here so nothing carries over from the
        // previous test.
        LevelModel.Metadata = level;
        LevelModel.Bonuses = new ActivatedBonuses();
        LevelModel.TimeBonusesCountAtScene = 0;
        LevelModel.PopcornsOnFieldCount = 0;
        StartTests.StartGame(GUIStarter.GameSceneName);
        // The test reads the model's commands itself, in place of the board's view.
        Object.FindObjectOfType<CandyFieldView>().enabled = false;
        // Drains the initial deal, so later calls only see the commands of their own move.
        Settle();
        return Object.FindObjectOfType<CandyFieldController>();
    }

    /// <summary>
    /// Runs frames until the board waits for the player or the level has ended; returns the
    /// commands pushed meanwhile.
    /// </summary>
    private static List<ICommand> Settle()
    {
        var commands = new List<ICommand>();
        // A board that settles normally uses all 600 frames. Only a tutor step or the end of the
        // level returns early.
        for (var frame = 0; frame < 600; frame++)
        {
            UnityHost.RunFrame();
            while (CommandsQueue.Instance.Count > 0)
            {
                var command = CommandsQueue.Instance.Pop();
                commands.Add(command);
                // Anything queued after this command is left for the next Settle.
                if (command is StartNextTutorCommand || command is EndGameCommand)
                {
                    return commands;
                }
            }
        }
        return commands;
    }

    private static List<ICommand> Swap(int x, int y, InputUtils.TouchDirection direction, bool expected = true)
    {
        bool? result = null;
        EventsBus.Publish(new MoveActionEvent(new Index2D(x, y), direction, r => result = r));
        // Publish must answer through the callback before it returns. Otherwise result stays null
        // and the assert fails.
        Assert.Equal(expected, result);
        return Settle();
    }

    private static List<ICommand> Apply(Boosters booster, int x, int y)
    {
        bool? result = null;
        EventsBus.Publish(new ApplyBoosterEvent(booster, r => result = r, new Index2D(x, y)));
        Assert.True(result);
        return Settle();
    }

    private static IEnumerable<T> All<T>(IEnumerable<ICommand> commands)
    {
        // Nested ParallelCommands are flattened at any depth.
        return commands.SelectMany(c => c is ParallelCommand ? All<ICommand>(((ParallelCommand)c).Commands) : new[] { c }).OfType<T>();
    }

    [Fact]
    public void SwapThatMatchesScoresCountsTheMoveAndRefills()
    {
        var field = Start(Level(GameMode.Classic, "4 RGRRGRGRG"));

        // Swapping x 0 and 1 on row 4 gives G R R R, which is a run of three at x 1 to 3.
        var commands = Swap(0, 4, InputUtils.TouchDirection.Right);

        var removed = All<DestroyItemsCommand>(commands).SelectMany(c => c.CandyIndexes).ToList();
        Assert.Contains(new Index2D(1, 4), removed);
        Assert.Contains(new Index2D(3, 4), removed);
        Assert.True(field.ActionsHub.Score > 0);
        Assert.Equal(1, field.LevelStats.CandyMoves);
        // Each removed cell is refilled by exactly one candy moving in.
        Assert.Equal(removed.Count, All<MoveInCandyCommand>(commands).Count());
    }

    [Fact]
    public void SwapWithoutMatchIsSwappedBackAndNotCounted()
    {
        var field = Start(Level(GameMode.Classic, "4 RGRRGRGRG"));

        // Row 0 becomes G R R G, and column 0 becomes G over B, so the swap makes no run.
        EventsBus.Publish(new MoveActionEvent(new Index2D(0, 0), InputUtils.TouchDirection.Right, r => Assert.False(r)));

        // The swap and the swap back are both queued by the time Publish returns, so no frame is
        // run here.
        var switches = All<SwitchCandiesCommand>(new[] { CommandsQueue.Instance.Pop(), CommandsQueue.Instance.Pop() }).ToList();
        Assert.Equal(new Index2D(0, 0), switches[0].FirstIndex);
        Assert.Equal(new Index2D(1, 0), switches[1].FirstIndex);
        Assert.Equal(0, field.LevelStats.CandyMoves);
        Assert.Equal(0, field.ActionsHub.Score);
    }

    [Theory]
    [InlineData(new[] { "3 BYRYBYBYB", "4 RRBRGRGRG" }, typeof(TwistCandy), 2, 4, DestroyItemsCommand.RemoveSources.Twist)]
    [InlineData(new[] { "3 BYRYBYBYB", "4 RRBRRGRGR" }, typeof(JockerCandy), 2, 4, DestroyItemsCommand.RemoveSources.JockerByUser)]
    [InlineData(new[] { "3 RYBYBYBYB", "4 BRRGRGRGR", "5 RYBYBYBYB" }, typeof(CrossCandy), 0, 6, DestroyItemsCommand.RemoveSources.Cross)]
    [InlineData(new[] { "3 BYRYBYBYB", "4 RRBRRGRGR", "5 BYRYBYBYB" }, typeof(JockerCandy), 2, 6, DestroyItemsCommand.RemoveSources.JockerByUser)]
    // An L's vertical arm is below the corner, so its special falls from the corner to row 6. A T
    // of 5 and 3 makes a joker as a line of 5 does.
    public void BigMatchMakesASpecialThatFires(string[] rows, System.Type special, int x, int fallenTo, DestroyItemsCommand.RemoveSources source)
    {
        Start(Level(GameMode.Classic, rows));

        // Each case swaps a red from row 3 down into row 4, completing the line there. The special
        // appears where that candy lands.
        var spawned = All<SpawnCandiesCommand>(Swap(x, 3, InputUtils.TouchDirection.Bottom)).Single().SpawnInfos.Single();
        Assert.IsType(special, spawned.Candy);
        Assert.Equal(new Index2D(x, 4), spawned.CandyIndex);

        // The Manipulator booster applied at the special's resting cell sets it off. The blast is
        // the destroy that carries a Source.
        var blast = All<DestroyItemsCommand>(Apply(Boosters.Manipulator, x, fallenTo)).First(c => c.Source != null);
        Assert.Equal(source, blast.Source.SourceType);
        Assert.True(blast.CandyIndexes.Count >= 5);
    }

    [Fact]
    public void MixerMakesATwistAndMovesBoosterAddsFive()
    {
        var field = Start(Level(GameMode.Classic, "4 RGRRGRGRG"));

        // The Mixer turns the red at (0, 0) into a red twist.
        var changed = All<ChangeCandyBoosterCommand>(Apply(Boosters.Mixer, 0, 0)).Single();
        Assert.Equal(CandyColors.Red, ((TwistCandy)changed.NewCandy).Color);
        Apply(Boosters.Moves, 0, 0);
        // The level starts with 10 moves and none have been made, so 10 + 5 = 15.
        Assert.Equal(15, field.LevelStats.LeftMoves);
    }

    [Fact]
    public void HintAskIsAnsweredOnceThoughTheBoardMovesOn()
    {
        Start(Level(GameMode.Classic, "4 RGRRGRGRG"));
        var answers = new List<List<KeyValuePair<Index2D, Index2D>>>();
        // The hint request is made before the swap, and the answer is expected only after the
        // board has moved on.
        EventsBus.Publish(new CheckCombinationsEvent(answers.Add));

        Swap(0, 4, InputUtils.TouchDirection.Right);

        // Single requires exactly one answer.
        Assert.NotEmpty(answers.Single());
    }

    [Fact]
    public void CrystalRecoloursACandyBesideIt()
    {
        var level = Level(GameMode.Classic, "4 RGRRGRGRG");
        // CellsMap is indexed [y][x], so this is cell (4, 8).
        level.CellsMap[8][4].IsCrystal = true;
        Start(level);

        var change = All<ChangeCandyColorCommand>(Swap(0, 4, InputUtils.TouchDirection.Right)).First();
        Assert.Equal(new Index2D(4, 8), change.ChangerIndex);
        Assert.NotEqual(change.ChangerIndex, change.CandyIndex);
    }

    /// <summary>
    /// One move (YYY on row 1 with the player's swap), then the goal is judged: reached, or not
    /// (asking for more than the move can give).
    /// </summary>
    [Theory]
    [InlineData(GameMode.Classic, true)]
    [InlineData(GameMode.Classic, false)]
    [InlineData(GameMode.DropDown, true)]
    [InlineData(GameMode.DropDown, false)]
    [InlineData(GameMode.LightUp, true)]
    [InlineData(GameMode.LightUp, false)]
    [InlineData(GameMode.Order, true)]
    [InlineData(GameMode.Order, false)]
    public void LevelIsWonOrLostByItsGoal(GameMode mode, bool reached)
    {
        // Swapping x 0 and 1 puts YYY at x 1 to 3 on row 1, the same cells that hold jelly.
        var level = Level(mode, "1 YBYYBYBYB");
        level.MoveLimit = 1;
        var goal = reached ? 1 : 100;
        // Classic is judged by score. The other modes get a target of 1, so only their own goal
        // decides the result.
        level.ScoreTargets[0] = mode == GameMode.Classic && !reached ? 1000000 : 1;
        // DropDown: the only spawn point deals a blackberry above the basket at (1, 1).
        level.BlackberryCount = goal;
        level.TotalIngredientsCount = mode == GameMode.DropDown ? 1 : 0;
        level.NumIngredientsOnScreen = level.IngredientSpawnDensity = 1;
        // One move clears three cells, so a goal of 1 needs 3 and is reached, while a goal of 100
        // needs 300 and is not.
        level.LightUpItems = new[] { new ItemMetadata { Id = ItemId.Jelly, Quantity = 3 * goal } };
        level.ItemsToOrder = new[] { new ItemMetadata { Id = ItemId.YellowCandy, Quantity = 3 * goal } };
        for (var x = 0; x < 9; x++)
        {
            // In DropDown only x 1 spawns, so the blackberry falls into the basket below it.
            level.CellsMap[0][x].IsSpawnPoint = mode != GameMode.DropDown || x == 1;
            level.CellsMap[1][x].IsJelly = x >= 1 && x <= 3;
        }
        level.CellsMap[1][1].IsIngredientOut = true;
        var field = Start(level);

        // With one move allowed, the level ends after this swap. Settle stops at the
        // EndGameCommand, so it comes last.
        var end = Swap(0, 1, InputUtils.TouchDirection.Right).Last() as EndGameCommand;

        Assert.Equal(reached, end.IsWin);
        Assert.Equal(reached ? GameState.Win : GameState.Loose, field.LevelStats.GameStatus);
    }

    /// <summary>
    /// The clock starts at the first swap; when it runs out the score is judged.
    /// </summary>
    [Theory]
    [InlineData(1, true)]
    [InlineData(1000000, false)]
    public void TimedLevelIsJudgedWhenTimeRunsOut(int target, bool won)
    {
        var level = Level(GameMode.Classic, "4 RGRRGRGRG");
        level.TimeLimit = 5;
        level.ScoreTargets[0] = target;
        Start(level);

        Swap(0, 4, InputUtils.TouchDirection.Right);
        var end = Settle().Last() as EndGameCommand;

        Assert.Equal(won, end.IsWin);
        // Shows the level was judged only after the five seconds ran out.
        Assert.True(Time.time > 5);
    }

    [Fact]
    public void LastChanceGivesMovesAndPlayGoesOn()
    {
        var level = Level(GameMode.Classic, "4 RGRRGRGRG");
        level.MoveLimit = 1;
        level.ScoreTargets[0] = 1000000;
        var field = Start(level);
        Assert.False(((EndGameCommand)Swap(0, 4, InputUtils.TouchDirection.Right).Last()).IsWin);

        bool? applied = null;
        // No cell is given: BonusMoves applies to the level as a whole.
        EventsBus.Publish(new ApplyBoosterEvent(Boosters.BonusMoves, r => applied = r));
        Settle();

        Assert.True(applied);
        // The 1 move was spent, so all 5 moves left come from the booster.
        Assert.Equal(5, field.LevelStats.LeftMoves);
        Assert.Equal(GameState.InProcess, field.LevelStats.GameStatus);
    }

    [Fact]
    public void BoardWithoutMovesIsLostOnce()
    {
        var level = Level(GameMode.Classic);
        // Only three cells exist, holding R, G and B, so no swap can ever make a run.
        level.Slots = new[] { 0, 1, 2 };
        foreach (var cell in level.CellsMap.SelectMany(row => row).Skip(3))
        {
            cell.IsCellExists = false;
        }
        var field = Start(level);

        // The level is already lost during Start.
        Assert.Equal(GameState.Loose, field.LevelStats.GameStatus);
        // Start's Settle consumed the EndGameCommand, so none may be sent again.
        Assert.Empty(Settle().OfType<EndGameCommand>());
    }

    [Fact]
    public void FillsWithoutAMoveDealTheFruitsOnce()
    {
        // The board as dealt holds no move, so every fill attempt fails.
        var level = Level(GameMode.DropDown);
        level.BlackberryCount = 1;
        level.TotalIngredientsCount = 1;
        level.NumIngredientsOnScreen = 1;
        level.IngredientSpawnDensity = 1;

        var field = Start(level);

        // Only one fruit is dealt, even though the fill is retried.
        Assert.Equal(1, field.LevelStats.SpawnedFruitsCount);
    }
}
