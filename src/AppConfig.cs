/// <summary>
/// Holds build and runtime settings as public static fields that the whole process shares. The
/// static constructor assigns some of them once, before any member is first used. Every field it
/// leaves out keeps the C# default of false, zero or null unless other code writes it.
/// </summary>
public class AppConfig
{
    public static string adjustAppToken;
    public static string buildHash;
    public static string buildDate;
    public static string clientOS;
    public static SceneRegistry defaultScene;
    public static int bundledDataModelVersion;
    public static int networkTimeout;
    public static int networkRetries;
    public static string specName;
    public static bool LCDSandbox;
    public static string serverUrl;
    public static string appId;
    public static readonly bool DEVELOPMENT;
    public static bool verboseErrors;
    public static bool showDebugErrorPopup;
    public static bool traceNetworkRequests;
    public static bool simulateBadNetwork;
    public static bool logAssetBundles;
    public static bool logAssetErrors;
    public static bool compressedAssetBundles;
    public static bool traceAnalytics;
    public static string clientVersion;

    /// <summary>
    /// Runs exactly once per application domain, before the first read of any field, so readers
    /// never see these fields before they are assigned.
    /// </summary>
    static AppConfig()
    {
        AppConfig.buildHash = "943b2d2";
        AppConfig.buildDate = "Mar-02";
        AppConfig.clientOS = "google";
        AppConfig.networkTimeout = 10000;
        AppConfig.networkRetries = 3;
        AppConfig.specName = "ProdG";
        AppConfig.serverUrl = "https://game-server.example";
        AppConfig.appId = "rd2-Android";
        AppConfig.compressedAssetBundles = true;
        AppConfig.clientVersion = "1.6.0";
        AppConfig.adjustAppToken = "YOUR_ADJUST_APP_TOKEN";
    }
}
