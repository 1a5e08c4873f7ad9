using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Coins: prices from the money meta in Resources, spending coins on items, lives and unlocks, and
/// crediting bought coin packs.
/// </summary>
public static class MoneyService
{
    private const string MetaPath = "Metadata/Money";

    private static MoneyMeta _meta;

    public static event Action UpdateMoneyAction;

    private static MoneyMeta Meta
    {
        get { return _meta ?? (_meta = LoadMeta()); }
    }

    /// <summary>
    /// Reads the coin packs and the price lists: each price list has a type ("item", "life" or
    /// "action") and a price for each count sold.
    /// </summary>
    private static MoneyMeta LoadMeta()
    {
        var meta = new MoneyMeta();
        var table = (Hashtable)JSON.JsonDecode(((TextAsset)Resources.Load(MetaPath, typeof(TextAsset))).text);
        foreach (Hashtable payment in (ArrayList)table["Payments"])
        {
            meta.Payments.Add(new InappMeta((string)payment["Id"], (string)payment["Type"],
                JsonUtils.TryParseInt(payment, "Amount", 0), JsonUtils.TryParseInt(payment, "BonusAmount", 0)));
        }
        foreach (DictionaryEntry purchase in (Hashtable)table["Purchases"])
        {
            var prices = (Hashtable)purchase.Value;
            var priceMeta = new PriceMeta((string)prices["Type"]);
            foreach (DictionaryEntry price in (Hashtable)prices["Prices"])
            {
                priceMeta.ItemsPrices[int.Parse(price.Key.ToString())] = int.Parse(price.Value.ToString());
            }
            meta.Purchases[purchase.Key.ToString()] = priceMeta;
        }
        return meta;
    }

    public static void OnMoneyUpdated()
    {
        if (UpdateMoneyAction != null)
            UpdateMoneyAction();
    }

    /// <summary>
    /// The price of count of the item; 0 when there is no item (a popup opened without one).
    /// </summary>
    public static int GetPrice(string itemId, int count)
    {
        return itemId == null ? 0 : Meta.Purchases[itemId].ItemsPrices[count];
    }

    /// <summary>
    /// Spends the price when there are enough coins and grants by the price's type: an item goes to
    /// the inventory, lives to the player; an action is applied by the caller. False when coins are
    /// short: nothing is spent.
    /// </summary>
    public static bool BuyItem(string itemId, int count)
    {
        if (!Spend(GetPrice(itemId, count)))
            return false;

        switch (Meta.Purchases[itemId].Type)
        {
            case PriceMeta.ItemType.Inventory:
                GameDbController.Instance.AddToInventory(itemId, count, false);
                break;
            case PriceMeta.ItemType.Lifes:
                PlayerLifes.Lifes += count;
                break;
        }
        return true;
    }

    public static InappMeta GetInapMeta(MoneySet set)
    {
        return Meta.Payments.Find(p => p.Id == set.ToString());
    }

    /// <summary>
    /// Credits a bought coin pack; the caller has had the purchase validated.
    /// </summary>
    public static void PurchaseMoney(MoneySet set)
    {
        GameDbController.Instance.AddMoney(GetInapMeta(set).TotalAmount, false);
        OnMoneyUpdated();
    }

    /// <summary>
    /// Pays the lock's cost and opens what it locks: the level after it, or the bonus level itself.
    /// </summary>
    public static bool UnlockLevelByMoney(int level, bool isBonus)
    {
        if (!Spend(GameMapMetaManager.Instance.GetLockMeta(level).UnlockCost))
            return false;

        GameDbController.Instance.UpdateLevelInfo(new LevelInfo(isBonus ? level : level + 1, 0, 0, false, isBonus), false);
        return true;
    }

    private static bool Spend(int price)
    {
        if (GameDbController.Instance.GetMoney() < price)
            return false;

        GameDbController.Instance.AddMoney(-price, false);
        OnMoneyUpdated();
        return true;
    }
}
