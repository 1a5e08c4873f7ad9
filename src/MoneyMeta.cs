/*
 * Plain data holders for shop metadata. MoneyMeta groups in-app payment entries and a string-keyed
 * price table. InappMeta adds its bonus to its amount in TotalAmount, and PriceMeta maps a type
 * string to an ItemType and holds a price dictionary keyed by int.
 */
using System.Collections.Generic;

public class MoneyMeta
{
    public List<InappMeta> Payments = new List<InappMeta>();
    public Dictionary<string, PriceMeta> Purchases = new Dictionary<string, PriceMeta>();
}

public class InappMeta
{
    public string Id;
    public string Type;
    public int Amount;
    public int BonusAmount;

    public InappMeta(string id, string type, int amount, int bonusAmount)
    {
        Id = id;
        Type = type;
        Amount = amount;
        BonusAmount = bonusAmount;
    }

    public int TotalAmount
    {
        // Amount 100 with bonus 20 gives 120.
        get { return Amount + BonusAmount; }
    }
}


public class PriceMeta
{
    public enum ItemType
    {
        Inventory,
        Lifes,
        Action
    }

    public readonly ItemType Type;
    public readonly Dictionary<int, int> ItemsPrices = new Dictionary<int, int>();

    /// <summary>
    /// Any other type string leaves Type at its default, Inventory, the first enum member.
    /// </summary>
    public PriceMeta(string type)
    {
        switch (type)
        {
            case "item":
            Type = ItemType.Inventory;
                break;
            case "life":
                Type = ItemType.Lifes;
                break;
            case "action":
                Type = ItemType.Action;
                break;
        }
    }
}
