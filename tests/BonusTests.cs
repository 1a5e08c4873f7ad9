using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// A pre-level bonus bought in the targets popup, through the shipped PopupTargets and PopupBooster.
/// </summary>
public class BonusTests
{
    [Fact]
    public void ABonusBoughtInTheTargetsPopupIsOnAndTakenAtPlay()
    {
        StartTests.StartGame();
        UnityHost.Run(1);
        var db = GameDbController.Instance;
        db.UpdateMoney(MoneyService.GetPrice("booster7", 1), -1);
        db.UpdateLevelInfo(new LevelInfo(2, 0, 0, true, false, 0), false);
        GameplaySettings.Level = 2;
        WindowManager.Instance.ShowWidget<PopupTargets>();
        var twist = Object.FindObjectsOfType<PartBonus>().Single(b => b.Id == "booster7");

        // None owned: the part's click opens the booster popup, where the first offer buys one.
        twist.SendMessage("OnClick");
        Object.FindObjectsOfType<PartBoosterInapp>().Single(p => p.name == "0").SendMessage("OnClick");

        Assert.True(twist.IsActive);
        Assert.Equal(1, db.CountInInventory("booster7"));
        GameObject.Find("PopupTargets").transform.FindChild("Body/Play").SendMessage("OnClick");
        Assert.True(AppModel.LevelModel.Bonuses.Twist);
        Assert.Equal(0, db.CountInInventory("booster7"));
    }
}
