/*
 * Drives the DebugConsole scene's buttons and checks what they leave in the game database. Each
 * click is followed by one frame so that the button's handler has run before the next step or
 * assertion. The first test captures console output to read a table trace. The second checks that
 * unlocking down to level 1 leaves coins and boosters as they were.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class DebugConsoleTests
{
    [Fact]
    public void AddMoneyThenDbLogShowsTheCoinsInTheMoneyTable()
    {
        StartTests.StartGame("DebugConsole");
        var output = new StringWriter();
        var console = Console.Out;
        // Console output is redirected only for the clicks, and the finally block puts the saved
        // writer back even if a click throws.
        Console.SetOut(output);
        try
        {
            UnityHost.ClickButton("Add Money");
            UnityHost.Run(1);
            UnityHost.ClickButton("DB log");
            UnityHost.Run(1);
        }
        finally
        {
            Console.SetOut(console);
        }

        // The trace's header, then the row for id 1 with 10000 coins and 0 synced, separated by
        // tabs.
        Assert.Contains("Start table trace: Money\nId Amount SyncedAmount \n1\t10000\t0\t", output.ToString());
    }

    [Fact]
    public void UnlockToLocksTheLevelsAboveAndKeepsTheCoinsAndBoostersGivenBeforeIt()
    {
        StartTests.StartGame("DebugConsole");
        var db = GameDbController.Instance;
        // Level 9 is unlocked first, so that Unlock To has levels above 1 to lock.
        db.UpdateLevelInfo(new LevelInfo(9, 0, 0, false, false), false);
        UnityHost.ClickButton("Add Money");
        UnityHost.Run(1);
        UnityHost.ClickButton("Boosters");
        UnityHost.Run(1);
        // Read after both grants, so the assertion measures Unlock To alone.
        var money = db.GetMoney();
        UnityHost.ClickButton("Unlock To");
        UnityHost.Run(1);

        Assert.Equal(1, db.GetLastUnlockedLevelIndex());
        Assert.Equal(money, db.GetMoney());
        Assert.Equal(3, db.CountInInventory("booster4"));
    }
}
