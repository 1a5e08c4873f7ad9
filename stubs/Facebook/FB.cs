// Stand-in for the Facebook SDK (FB, FBResult, FacebookDelegate): a login signs in one local test user.
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
}

public static class FB
{
    public static bool IsLoggedIn { get; private set; }

    /// <summary>Signs in the local test user, whatever the scope, and calls back.</summary>
    public static void Login(string scope = "", FacebookDelegate callback = null)
    {
        IsLoggedIn = true;
        if (callback != null)
        {
            callback(new FBResult());
        }
    }
}
