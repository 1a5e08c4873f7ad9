/*
 * Central table of server endpoints and request names, all built from the host text in the
 * ServerURL resource. LogServerURL uses that text directly, while the others go through ServerURL,
 * which picks a per-network debug or release variant by the current social platform and build
 * type. Endpoint URLs follow host + controller + "/" + method + "/", and GetDailyBonusRequest also
 * sends its controller and method constants as the c and a fields.
 */
using UnityEngine;

public static class RemoteSettings
{
    public const string MarketURL = "https://play.google.com/store/apps/details?id=com.zenverex.runes";
    public const string UpdateURL = "https://play.google.com/store/apps/details?id=com.zenverex.runes";
    /// <summary>
    /// This URL is not tied to the social platform, so error logs can be sent before any network is
    /// chosen.
    /// </summary>
    public static string LogServerURL { get { return SettingServerURL + "Log/"; } }

    /// <summary>
    /// All six per-network variants return the same SettingServerURL value, so the choice in
    /// ServerURL only decides which property is read.
    /// </summary>
    public static string DebugVKServerURL { get { return SettingServerURL; } }
    public static string ReleseVKServerURL { get { return SettingServerURL; } }

    public static string DebugOKServerURL { get { return SettingServerURL; } }
    public static string ReleseOKServerURL { get { return SettingServerURL; } }

    public static string DebugFBServerURL { get { return SettingServerURL; } }
    public static string ReleseFBServerURL { get { return SettingServerURL; } }

    /// <summary>
    /// The server's address ("http://host:port/"), read on each use from the setting
    /// Resources/ServerURL; empty when it is missing.
    /// </summary>
    public static string SettingServerURL
    {
        get
        {
            var setting = Resources.Load("ServerURL", typeof(TextAsset)) as TextAsset;
            return setting == null ? string.Empty : setting.text.Trim();
        }
    }

    public const string SyncControllerName = "Synchronization";
    public const string MailControllerName = "Mail";
    public const string GameControllerName = "Game";
    public const string PaymentControllerName = "Payment";

    public const string SyncMethodName = "synchronize";
    public const string GetMailMethodName = "get";
    public const string RequestLifeMethodName = "requestLife";
    public const string PresentLifeMethodName = "presentLife";
    public const string FlushAllRequestsMethodName = "flushRequests";
    public const string FlushRequestsItemMethodName = "flushRequestItem";
    public const string AcceptAllItemsMethodName = "acceptItemAll";
    public const string AcceptInboxItemMethodName = "acceptItem";
    public const string GetDailyBonusMethodName = "getDailyBonus";
    public const string CheckIosPaymentMethodName = "ios";

    // minutes between full data synchronization
    public const float FullSyncAfterMinutes = 10;

    // maximum number of friends to load
    public const int AllFriendsLimit = 45;


    public static string ServerURL 
    {
        get 
        {
            // Only "vk" and "fb" yield a host. Any other platform, including an empty one, gives
            // an empty string, so the endpoints below become relative paths such as
            // Game/getDailyBonus/.
            switch (SocialNetwork.Get.Platform)
            {
            case "vk":
                return Debug.isDebugBuild ? DebugVKServerURL : ReleseVKServerURL;
            case "fb":
                return Debug.isDebugBuild ? DebugFBServerURL : ReleseFBServerURL;
            default:
                return string.Empty;
            }
        }
    }

    public static string SyncURL
    {
        get { return ServerURL + SyncControllerName + "/" + SyncMethodName + "/"; }
    }
    
    public static string CheckTockenURL
    {
        // Unlike the other endpoints, this path is fixed text rather than built from the
        // controller and method constants.
        get { return ServerURL + "Auth/checkToken/"; }
    }

    public static string GetMailURL
    {
        get { return ServerURL + MailControllerName + "/" + GetMailMethodName + "/"; }
    }

    public static string RequestLifeURL
    {
        get { return ServerURL + MailControllerName + "/" + RequestLifeMethodName + "/"; }
    }

    public static string PresentLifeURL
    {
        get { return ServerURL + MailControllerName + "/" + PresentLifeMethodName + "/"; }
    }

    public static string FlushAllRequestsURL
    {
        get { return ServerURL + MailControllerName + "/" + FlushAllRequestsMethodName + "/"; }
    }

    public static string FlushItemRequestsURL
    {
        get { return ServerURL + MailControllerName + "/" + FlushRequestsItemMethodName + "/"; }
    }

    public static string AcceptAllItemsRequestsURL
    {
        get { return ServerURL + MailControllerName + "/" + AcceptAllItemsMethodName + "/"; }
    }

    public static string AcceptInboxItemRequestsURL
    {
        get { return ServerURL + MailControllerName + "/" + AcceptInboxItemMethodName + "/"; }
    }

    public static string GetDailyBonusRequestsURL
    {
        // Example: host text H and platform fb give H + "Game/getDailyBonus/".
        get { return ServerURL + GameControllerName + "/" + GetDailyBonusMethodName + "/"; }
    }

    public static string CheckIosPaymentRequestURL
    {
        get
        {
            // The empty-platform check gives the same result ServerURL would, so an unset platform
            // yields the relative path Payment/ios/.
            var url = string.IsNullOrEmpty(SocialNetwork.Get.Platform) ? string.Empty : ServerURL;
            return url + PaymentControllerName + "/" + CheckIosPaymentMethodName + "/";
        }
    }
}
