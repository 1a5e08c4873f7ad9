/// <summary>
/// One pending request as parsed by Mail. Its fields are fixed at construction, and ItemType casts
/// the raw integer to MailItemType.
/// </summary>
public class MailRequest {
	public readonly string UserId;
	public readonly int RequestTime;
	public readonly int _itemType;

    public MailRequest(string userId, int requestTime, int itemType)
    {
        this.UserId = userId;
        this.RequestTime = requestTime;
		this._itemType = itemType;
    }

	public MailItemType ItemType { get { return (MailItemType)_itemType; } }
}
