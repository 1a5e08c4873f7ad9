/// <summary>
/// An inventory item's amount and how much it changed since the last sync.
/// </summary>
public class SyncInventoryInfo
{
    public SyncInventoryInfo(string itemId, int amount, int deltaAmount)
    {
        ItemId = itemId;
        Amount = amount;
        DeltaAmount = deltaAmount;
    }

    public string ItemId { get; private set; }

    public int Amount { get; private set; }

    public int DeltaAmount { get; private set; }
}
