/*
 * Shows one mail row: either a gift received in the inbox or a friend's request, with the sender's
 * photo, an item icon with an optional count badge, and a localized action button. InitInboxItem
 * or InitRequestItem must run first. It sets IsInboxItem, which then picks the button sprite, the
 * texts in Translate and what OnClick sends to MailService. A click makes the row deactive, which
 * hides the button and shows the accepted label until IsVisible is set again. Texts are refreshed
 * on each LanguageChangeEvent while the object is enabled.
 */
using UnityEngine;

public class PartMail : PartIcon
{
	[SerializeField] private UILabel _message;
	[SerializeField] private UILabel _btnLabel;
	[SerializeField] private UILabel _countLabel;
	[SerializeField] private GameObject _countBack;
	[SerializeField] private UILabel _accepted;
	[SerializeField] private Transform _btn;
	[SerializeField] private GameObject _btnGo;
	[SerializeField] private UIButton _button;
	[SerializeField] private UISprite _itemIcon;
	[SerializeField] private UISprite _itemHeart;
	
	private readonly Vector2 _btnSccale = new Vector2(0.6f, 0.6f);
	
	private MailInbox _inbox;
	private MailRequest _request;
	private bool _isDeactive;
	
	public bool IsInboxItem { get; private set; }
	
	public bool IsVisible
	{
		get { return gameObject.activeSelf; }
		set
		{
			// Showing or hiding the row resets the deactive state, so a reused row gets its button
			// back.
			IsDeactive = false;
			gameObject.SetActive(value);
		}
	}

	public bool IsDeactive
	{
		get { return _isDeactive; }
		set
		{
			// The button and the accepted label are always shown as opposites.
			_isDeactive = value;
			_btnGo.SetActive(!value);
			_accepted.gameObject.SetActive(value);
		}
	}

	public void InitInboxItem(MailInbox inboxInfo)
	{
		IsInboxItem = true;
		_inbox = inboxInfo;
		_button.normalSprite = "ButtonGreen156_4";
		_btn.localScale = _btnSccale;
		
		InitUserIcon(inboxInfo.UserId);
		SwichIcon(inboxInfo.ItemType);
		Translate();
	}

	public void InitRequestItem(MailRequest requestInfo)
	{
		IsInboxItem = false;
		_request = requestInfo;
		_button.normalSprite = "ButtonOrange156_4";
		_btn.localScale = _btnSccale;
		
		InitUserIcon(requestInfo.UserId);
		SwichIcon(requestInfo.ItemType);
		Translate();
	}

	private void InitUserIcon(string userId)
	{
		// When no friend info is found, or its photo is empty, only the SetIcon call with no
		// argument runs and no texture is fetched.
		var userInfo = GameDbController.Instance.GetFriendInfo(userId);

		SetIcon();
		if (userInfo != null && userInfo.GetActualPhoto != string.Empty)
		{
			ImageCashService.GetTexture(userInfo.GetActualPhoto, SetIcon);
		}
	}

	private void SwichIcon(MailItemType iconType)
	{
		// count stays 0 for types not matched below; 0 and 1 both leave the badge hidden.
		var count = 0;

		_itemIcon.gameObject.SetActive(true);
		_itemHeart.gameObject.SetActive(false);
		
		switch (iconType)
		{
			case MailItemType.Life:
				_itemIcon.gameObject.SetActive(false);
				_itemHeart.gameObject.SetActive(true);
				_itemHeart.spriteName = "IconHeart";
				count = 1;
				break;
			case MailItemType.Award:
				_itemIcon.gameObject.SetActive(false);
				_itemHeart.gameObject.SetActive(true);
				_itemHeart.spriteName = "IconGold";
				count = 1;
				break;
			case MailItemType.DailyBonus:
				// DailyBonus reads _inbox, which only InitInboxItem sets, and looks up the prize
				// by the item id. A prize id not listed below keeps the item icon's current
				// sprite.
				var prize = DailyBonuses.BonusesByDay[_inbox.ItemId];
				count = prize.Count;
				switch (prize.Id)
				{
					case "booster7":
						_itemIcon.spriteName = "BoosterIconTwist";
						break;
					case "booster3":
						_itemIcon.spriteName = "BoosterIconBear";
						break;
					case "booster4":
						_itemIcon.spriteName = "BoosterIconJocker";
						break;
					case "bonus2":
						_itemIcon.spriteName = "BoosterIconMixer";
						break;
					case "money":
						_itemIcon.gameObject.SetActive(false);
						_itemHeart.gameObject.SetActive(true);
						_itemHeart.spriteName = "IconGold";
						break;
				}
				break;
		}
		
		// The badge shows only for more than one item: a count of 3 shows "3", while 1 shows
		// nothing.
		_countBack.SetActive(count > 1);
		_countLabel.text = count > 1 ? count.ToString() : string.Empty;
		_itemIcon.MakePixelPerfect();
		_itemHeart.MakePixelPerfect();
	}

	private void OnEnable()
	{
		EventsBus.AddEventListener(typeof(LanguageChangeEvent), Translate);
	}

	private void OnDisable()
	{
		EventsBus.RemoveEventListener(Translate);
	}

	private void OnClick()
	{
		// After a successful click the row is deactive, so further clicks do nothing until
		// IsVisible is set.
		if (IsDeactive)
		{
			return;
		}
		if (IsInboxItem)
		{
			MailService.AcceptInboxItem(_inbox);
		}
		else
		{
			MailService.FlushRequest(_request);
		}
		IsDeactive = true;
	}
	
	/// <summary>
	/// The null default lets the init methods call it directly while the event bus passes its
	/// event.
	/// </summary>
	private void Translate(IEvent @event = null)
	{
		_message.text = Translator.Translate(IsInboxItem ? "mailItemMessageGift" : "mailItemMessageRequest");
		_btnLabel.text = Translator.Translate(IsInboxItem ? "mailItemBtnAccept" : "mailItemBtnSend");
		_accepted.text = Translator.Translate(IsInboxItem ? "mailItemAccept" : "mailItemSend");
	}
}
