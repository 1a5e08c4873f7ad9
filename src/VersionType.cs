/// <summary>
/// The update PopupCheckVersion offers: a new version that may be skipped, or a required one.
/// </summary>
public enum VersionType
{
    Update,
    Critical,
    NewVersion = Update,
    RequireUpdate = Critical
}
