/*
 * Fills one leaderboard row with place, name, score and photo, and lets a click send one life to
 * that user through MailService.
 */
using System.Collections.Generic;
using UnityEngine;

public class PartRecord : PartIcon
{
	[SerializeField] private UILabel _place;
	[SerializeField] private UILabel _name;
	[SerializeField] private UILabel _score;
	[SerializeField] private GameObject _sendHeartsIcon;
	
	private SocialUserInfo _userInfo;
	private bool _sendLifeAvailable;
	private int _index;
	
	public void Init(KeyValuePair<LevelInfo, SocialUserInfo> info, int index)
	{
		// A life can be sent only when mail data is loaded, the row has a user id that isn't the
		// current user's, and that id isn't in LifePresented yet.
		_sendLifeAvailable = MailService.ActualMail != null &&
		                     !string.IsNullOrEmpty(info.Value.Id) &&
		                     info.Value.Id != SocialNetwork.Get.UserId &&
		                     !MailService.ActualMail.LifePresented.Contains(info.Value.Id);
		_index = index;
		// index is zero-based, so index 0 shows place 1.
		_place.text = (_index + 1).ToString();
		_userInfo = info.Value;
		_sendHeartsIcon.SetActive(_sendLifeAvailable);
		_name.text = info.Value.FirstName;
		_score.text = info.Key.Score.ToString();
	    SetIcon();
	    if (info.Value.GetActualPhoto != string.Empty)
	    {
	        ImageCashService.GetTexture(info.Value.GetActualPhoto, SetIcon);
        }
	}

	public void SetActive(bool isActive)
	{
		gameObject.SetActive(isActive);
	}

	private void OnClick()
	{
		if (_sendLifeAvailable)
		{
			// The flag and icon are cleared before the call, so a second click sends nothing; both
			// result callbacks are left empty.
			_sendLifeAvailable = false;
			_sendHeartsIcon.SetActive(false);
			MailService.PresentLife(new[] {_userInfo.Id}, strings => { }, () => { });
		}
	}
}
