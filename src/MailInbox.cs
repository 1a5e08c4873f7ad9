/// <summary>
/// One received mail item as parsed by Mail. ItemType casts the stored integer to MailItemType,
/// while _itemType keeps the raw value that AcceptInboxItemRequest posts.
/// </summary>
public class MailInbox {
	public readonly int _itemType;
	public readonly string UserId;
	public readonly int RequestTime;
    public readonly int ItemId;

    public MailInbox(int itemType, string userId, int requestTime, int itemId)
    {
        this._itemType = itemType;
		UserId = userId;
		RequestTime = requestTime;
        ItemId = itemId;
    }

    public MailItemType ItemType { get { return (MailItemType)_itemType; } }
}
