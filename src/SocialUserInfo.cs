/// <summary>
/// A social network user's profile: id, first name and photo url.
/// </summary>
public class SocialUserInfo
{
    private readonly string _photo;

    public SocialUserInfo(string id, string firstName, string photo)
    {
        Id = id;
        FirstName = firstName;
        _photo = photo;
    }

    /// <summary>
    /// A new profile with no user each time, since callers change its name.
    /// </summary>
    public static SocialUserInfo EmptyPlayerProfile
    {
        get { return new SocialUserInfo(null, string.Empty, string.Empty); }
    }

    public string Id { get; private set; }

    public string FirstName { get; set; }

    /// <summary>
    /// The photo url, or an empty string when there is none.
    /// </summary>
    public string GetActualPhoto
    {
        get { return _photo ?? string.Empty; }
    }
}
