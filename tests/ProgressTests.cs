using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Levels and progress: the shipped level files, the map's meta and the saved results.
/// </summary>
public class ProgressTests
{
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    [InlineData(1001)]
    public void ShippedLevelLoadsAndFillsTheBoard(int level)
    {
        GameplaySettings.Level = level;
        AppModel.LevelModel.Metadata = null;
        StartTests.StartGame(GUIStarter.GameSceneName);
        var errors = new List<string>();
        Application.RegisterLogCallback((condition, stackTrace, type) =>
        {
            if (type == LogType.Error || type == LogType.Exception)
            {
                errors.Add(condition);
            }
        });
        var commands = new List<ICommand>();
        for (var frame = 0; frame < 100; frame++)
        {
            UnityHost.RunFrame();
            while (CommandsQueue.Instance.Count > 0)
            {
                commands.Add(CommandsQueue.Instance.Pop());
            }
        }

        Assert.Empty(errors);
        Assert.Equal(level, GameplaySettings.Level);
        Assert.Single(commands.OfType<AddCandiesCommand>());
    }
}
