/*
 * Shows a friend in a request list as a toggle with a name and a photo. IsActive counts the row as
 * chosen only while it is both shown and toggled on.
 */
using UnityEngine;

public class PartRequest : PartIcon
{
	private const int NameLenghtLimit = 10;

    [SerializeField] private UILabel _name;
	
    private UIToggle _toggle;
    private SocialUserInfo _userInfo;

    private void Awake()
    {
        _toggle = GetComponent<UIToggle>();
    }

    public void Clear()
    {
        SetIcon();
    }

    public bool IsActive
    {
        get { return gameObject.activeSelf && _toggle.value; }
        set
        {
            gameObject.SetActive(value);
            _toggle.value = value;
        }
    }

    public SocialUserInfo UserInfo
    {
        get
        {
            return _userInfo;
        }
        set
        {
            _userInfo = value;
            // Names over 10 characters are cut to their first 9 plus a dot, so an 11-character
            // name shows as 9 characters followed by ".".
            _name.text = _userInfo.FirstName.Length > NameLenghtLimit 
                ? _userInfo.FirstName.Substring(0, 9) + "." : _userInfo.FirstName;
            SetIcon();
            if (_userInfo.GetActualPhoto != string.Empty)
            {
                ImageCashService.GetTexture(_userInfo.GetActualPhoto, SetIcon);	
            }
        }
    }
}
