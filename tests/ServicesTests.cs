/*
 * Tests services that need no server: buying with coins, a store purchase the store does not pay,
 * the lives timer, unlocking a level with coins, star awards, translation, SessionM achievements
 * and the lives notification on pause. Each test starts the game first. UpdateMoney with -1 sets
 * the balance outright, as the balance assertions show. The Db property only shortens
 * GameDbController.Instance.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class ServicesTests
{
    private static GameDbController Db
    {
        get { return GameDbController.Instance; }
    }

    [Fact]
    public void CoinsBuyBoostersAndLivesAndAreNeverOverspent()
    {
        StartTests.StartGame();
        Db.UpdateMoney(100, -1);
        var boosters = Db.CountInInventory("booster3");
        PlayerLifes.Lifes = 2;

        Assert.True(MoneyService.BuyItem("booster3", 1));
        Assert.True(MoneyService.BuyItem("life", 3));
        // For example, with prices of 20 and 30 the balance goes from 100 to 50.
        Assert.Equal(100 - MoneyService.GetPrice("booster3", 1) - MoneyService.GetPrice("life", 3), Db.GetMoney());
        Assert.Equal(boosters + 1, Db.CountInInventory("booster3"));
        // Two lives plus the three bought.
        Assert.Equal(5, PlayerLifes.Lifes);

        // One coin short of five booster7. The purchase is refused, and the balance and inventory
        // stay unchanged.
        Db.UpdateMoney(MoneyService.GetPrice("booster7", 5) - 1, -1);
        Assert.False(MoneyService.BuyItem("booster7", 5));
        Assert.Equal(MoneyService.GetPrice("booster7", 5) - 1, Db.GetMoney());
    }

    [Fact]
    public void ACoinPackTheStoreDoesNotPayForCreditsNothing()
    {
        StartTests.StartGame();
        Db.UpdateMoney(0, -1);
        // A non-null start value lets the assertion tell a callback that ran with a null key from
        // a callback that never ran.
        string receipt = "none";

        MonetizationManager.Instance.Purchase(PriceList.GetMoneyInfo(MoneySet.coins2).Package, (id, key) => receipt = key);

        Assert.Null(receipt);
        Assert.Equal(0, Db.GetMoney());
    }

    [Fact]
    public void LivesComeBackOverTimeInAnyScene()
    {
        StartTests.StartGame();
        PlayerLifes.Lifes = 2;
        // Stores the last update as 65 minutes ago. One frame then credits the lives restored
        // since then, taking them from 2 to 4.
        PlayerPrefs.SetString("LastUpdateLives", DateTime.Now.AddMinutes(-65).ToString());

        UnityHost.Run(1);
        Assert.Equal(4, PlayerLifes.Lifes);

        // Two whole periods to go: the timer has just started, not run one period already.
        PlayerLifes.TimeToFullLifesRestore = 2 * PlayerLifes.OneLifeRestoreTime.TotalSeconds;
        Assert.Equal(3, PlayerLifes.Lifes);
        // Allows two seconds of slack for the timer having run since it was set.
        Assert.InRange(PlayerLifes.TimeToFullLifesRestore, 2 * PlayerLifes.OneLifeRestoreTime.TotalSeconds - 2, 2 * PlayerLifes.OneLifeRestoreTime.TotalSeconds);
    }

    [Fact]
    public void TheLivesTimerKeepsRunningWhenTheDeviceCultureChanges()
    {
        StartTests.StartGame();
        var culture = Thread.CurrentThread.CurrentCulture;
        try
        {
            // Lives are set while the culture is th-TH, whose default calendar is Buddhist, and
            // read back under en-US. With one life missing, the timer must still show about one
            // restore period left.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("th-TH");
            PlayerLifes.Lifes = 4;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            UnityHost.Run(1);

            Assert.Equal(4, PlayerLifes.Lifes);
            Assert.InRange(PlayerLifes.TimeToFullLifesRestore, PlayerLifes.OneLifeRestoreTime.TotalSeconds - 2, PlayerLifes.OneLifeRestoreTime.TotalSeconds);
        }
        finally
        {
            // Restores the thread's culture even if an assertion fails, so later tests keep it.
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    [Fact]
    public void CoinsUnlockTheLevelAfterALockOnlyWhenThereAreEnough()
    {
        StartTests.StartGame();
        // Clears progress so level 7 is not already unlocked from an earlier state.
        Db.ClearProgress();
        var cost = GameMapMetaManager.Instance.GetLockMeta(6).UnlockCost;
        Db.UpdateMoney(cost - 1, -1);

        // One coin short of the lock's cost: the unlock is refused and level 7 stays absent.
        Assert.False(MoneyService.UnlockLevelByMoney(6, false));
        Assert.Null(Db.GetLevelInfo(7));

        Db.UpdateMoney(cost, -1);
        Assert.True(MoneyService.UnlockLevelByMoney(6, false));
        Assert.NotNull(Db.GetLevelInfo(7));
        // Paying exactly the cost leaves the balance at 0.
        Assert.Equal(0, Db.GetMoney());
    }

    [Fact]
    public void ALevelWinPaysEachNewStarTierOnceAndLivesAwardsReachThePlayer()
    {
        StartTests.StartGame();
        Db.UpdateMoney(0, -1);
        var tiers = GameMapMetaManager.Instance.Meta.Awards[2];

        // With no earlier result, a 1-star win pays only the first tier.
        Assert.Equal(tiers.Star1Count, AwardsService.GetLevelWinAward(2, null, 1).Count);
        // Going from 1 star to 3 pays the second and third tiers. A later 3-star win over a saved
        // 3 stars pays nothing, so the balance is the sum of all three tiers.
        AwardsService.GetLevelWinAward(2, new LevelInfo(2, 100, 1), 3);
        Assert.Null(AwardsService.GetLevelWinAward(2, new LevelInfo(2, 100, 3), 3));
        Assert.Equal(tiers.Star1Count + tiers.Star2Count + tiers.Star3Count, Db.GetMoney());

        PlayerLifes.Lifes = 1;
        AwardsService.ApplyAward(new AwardMeta("lifes", 2));
        Assert.Equal(3, PlayerLifes.Lifes);
    }

    [Fact]
    public void SwitchingTheLanguageChangesTheTexts()
    {
        StartTests.StartGame();

        Translator.Language = SystemLanguage.English;
        Assert.Equal("Play", Translator.Translate("mainBtnPlay"));
        Translator.Language = SystemLanguage.Russian;
        // Switching to Russian changes the translated text for the same key and sets IsRussian.
        Assert.Equal("Играть", Translator.Translate("mainBtnPlay"));
        Assert.True(Translator.IsRussian);
    }

    [Fact]
    public void AchievementActionsReachSessionM()
    {
        var actions = SessionM.GetInstance().LoggedActions;
        // Cleared before the start, so only this start's actions are counted.
        actions.Clear();
        StartTests.StartGame();
        UnityHost.Run(2);
        Assert.Contains(actions, a => a.Key == Achievements.StartGameAchievementId);

        TimeDelayedAchiements.IncreaseAchievement("item_1_collected", 2);
        // ProcessPeriod times 30 frames, rounded up, plus two. For example, a period of 0.5 gives
        // 15 + 2 = 17 frames.
        UnityHost.Run(Mathf.CeilToInt(UnityEngine.Object.FindObjectOfType<AchievemntsService>().ProcessPeriod * 30) + 2);
        Assert.Contains(actions, a => a.Key == "item_1_collected" && a.Value == 2);
    }

    [Fact]
    public void SessionMReportingUnclaimedAchievementsWithNoCountShownIsTakenQuietly()
    {
        StartTests.StartGame();
        UnityHost.Run(1);

        // The test passes if passing null data to the handler does not throw.
        UnityEngine.Object.FindObjectOfType<SessionMManager>().NotifyUnclaimedAchievementDataUpdated(SessionM.GetInstance(), null);
    }

    [Fact]
    public void EveryPauseSchedulesTheLivesRestoredNotification()
    {
        StartTests.StartGame();
        UnityHost.Run(1);
        PlayerLifes.Lifes = 3;
        // Cleared, so that the single scheduled notification comes from this pause.
        ELANManager.Scheduled.Clear();

        UnityHost.Broadcast("OnApplicationPause", true);
        Assert.Equal(Translator.Translate(GameNotificationService.LifesRestoredMessageKey), ELANManager.Scheduled.Single().message);

        UnityHost.Broadcast("OnApplicationPause", false);
        // Resuming removes the scheduled notification, and pausing again schedules exactly one,
        // not a second copy.
        Assert.Empty(ELANManager.Scheduled);
        UnityHost.Broadcast("OnApplicationPause", true);
        Assert.Single(ELANManager.Scheduled);
    }
}
