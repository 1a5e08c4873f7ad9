/// <summary>
/// The game's bundle version, sent to the server and shown in the credits.
/// </summary>
public class TrackedBundleVersion
{
    private static readonly TrackedBundleVersion _current = new TrackedBundleVersion("1.0");

    private TrackedBundleVersion(string version)
    {
        this.version = version;
    }

    public static TrackedBundleVersion current
    {
        get { return _current; }
    }

    public string version { get; private set; }
}
