/*
 * Grants star-based level awards and shows award popups. HasBonusAfterLevel passes only when the
 * level has an award entry, the new star count beats the stored one, and CalcLevelAwardBonusAmount
 * gives a positive amount. GetLevelWinAward then builds an AwardMeta with that amount, applies it
 * and records the star count. ApplyAwardWithDialog applies the award unless it is JustNotify, then
 * hands it to PopupAwards. ShowStoredAwards passes itself as the popup's close callback, so it
 * keeps going until PopString returns null.
 */
using System.Collections;
using UnityEngine;

public class AwardsService
{
    private const string AwargErnedKeyPrefix = "award_erned_for_level_";
	
    public static bool HasBonusAfterLevel(int level, LevelInfo oldLevelDbInfo, int starsCount=1)
    {
        return GameMapMetaManager.Instance.Meta.Awards.ContainsKey(level)
            && (oldLevelDbInfo == null || oldLevelDbInfo.StarsCount < starsCount)
            && CalcLevelAwardBonusAmount(level, oldLevelDbInfo, starsCount) > 0;
    }

    /// <summary>
    /// Adds the payout for each star tier crossed between the stored and the new count; with 1
    /// stored star and 3 new ones this is Star2Count + Star3Count. A null levelDbInfo counts as 0
    /// stars, so all earned tiers pay. The level must have an Awards entry; both callers check that
    /// first through HasBonusAfterLevel.
    /// </summary>
    private static int CalcLevelAwardBonusAmount(int level, LevelInfo levelDbInfo, int starsCount)
    {
        var amount = 0;

        var awardMeta = GameMapMetaManager.Instance.Meta.Awards[level];
        var oldStarsCount = levelDbInfo == null ? 0 : levelDbInfo.StarsCount;

        if (oldStarsCount < 1 && starsCount >= 1)
            amount += awardMeta.Star1Count;

        if (oldStarsCount < 2 && starsCount >= 2)
            amount += awardMeta.Star2Count;

        if (oldStarsCount < 3 && starsCount >= 3)
            amount += awardMeta.Star3Count;

        return amount;
    }

    public static AwardMeta GetLevelWinAward(int level, LevelInfo oldLevelDbInfo, int starsCount=1) {

        if (!HasBonusAfterLevel(level, oldLevelDbInfo, starsCount))
            return null;

        var awardMeta = GameMapMetaManager.Instance.Meta.Awards[level];
        // Only the newly crossed tiers count, not the full award for the level.
        var bonusAmount = CalcLevelAwardBonusAmount(level, oldLevelDbInfo, starsCount);
        var award = new AwardMeta(awardMeta.Id, bonusAmount);

        ApplyAward(award);

        // Stores the new star count under a per-level key; it is written after the award is
        // applied.
        PlayerPrefs.SetInt(AwargErnedKeyPrefix + level, starsCount);

        return award;
    }

    public static void ApplyAward(AwardMeta award, bool synced = false)
    {
        switch (award.Id)
        {
            // "money" goes to the balance, "lifes" to the player; every other id is treated as an
            // inventory item.
            case "money":
                GameDbController.Instance.AddMoney(award.Count, synced);
                MoneyService.OnMoneyUpdated();
                break;
            case "lifes":
                // Lives are added directly, with no synced flag and no money notification.
                PlayerLifes.Lifes += award.Count;
                break;
            default:
                GameDbController.Instance.AddToInventory(award.Id, award.Count, synced);
                break;
        }
    }

    public static void ApplyAwardWithDialog(AwardMeta award, bool synced = false, string messageKey = "awardsPopupName", System.Action onClose = null)
    {
        if (!award.JustNotify)
        {
            ApplyAward(award, synced);
        } 

        PopupAwards.AwardToShow = award;
		PopupAwards.MessageKey = messageKey;
		
		// The close callback is replaced only when one is given, so with null any earlier OnClose
		// stays set.
		if(onClose != null)
			PopupAwards.OnClose = onClose;
		WindowManager.Instance.ShowWidget<PopupAwards>();
    }
    
    /// <summary>
    /// Shows the awards stored for later, oldest first, each once the one before is closed; a
    /// notify-only one was applied when it was stored.
    /// </summary>
    public static void ShowStoredAwards()
    {
        var stored = GameDbController.Instance.PopString();
        if (stored == null)
        {
            return;
        }
        var table = (Hashtable)JSON.JsonDecode(stored);
        // Only the presence of the flag counts, not its value, and it is removed before the table
        // is parsed.
        var justNotify = table.ContainsKey("justNotify");
        table.Remove("justNotify");
        var award = AwardMeta.ParseFromJson(table)[0];
        award.JustNotify = justNotify;
        // Stored awards are applied as synced. Chaining through onClose shows one popup at a time.
        ApplyAwardWithDialog(award, true, "awardsPopupName", ShowStoredAwards);
    }
}
