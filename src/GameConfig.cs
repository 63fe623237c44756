/// <summary>
/// Build switches of the client and the names it uses to talk to the publisher's Android plugin.
/// This build runs without the publisher SDK (OpenDraritoSDK false: the SDK calls do nothing and
/// the game's own login is used), without hot patching and without voice chat keys.
/// </summary>
public static class GameConfig
{
    /// <summary>
    /// The release channels; a name starting with "CN" is a mainland China build.
    /// </summary>
    public enum EPackage
    {
        Global,
        CN,
    }

    /// <summary>
    /// Android permissions, by the number the plugin expects.
    /// </summary>
    public enum Permissions : short
    {
        ReadExternalStorage = 0,
        Camera = 1,
        PermissionCamera = Camera,
        PHONE_STATE = 2,
        Location = 3,
    }

    /// <summary>
    /// Share targets, by the number the plugin expects.
    /// </summary>
    public enum ShareType : short
    {
        FACEBOOK = 0,
        Facebook = FACEBOOK,
        Real = 1,
    }

    public static EPackage PackageEnum = EPackage.Global;

    public static bool OpenDraritoSDK = false;
    public static bool HotPatching = false;
    public static bool UseLocalAsset = false;
    public static bool OpenNoviceGuide = true;
    public static bool OpenSkipNoviceGUI = false;

    // Voice chat (Zego) keys; none in this build.
    public static uint ZEGO_APPID = 0;
    public static string ZEGO_SIGN = "";

    // The Android plugin classes.
    public const string AndroidJavaObjectName = "com.drarito.sdk.DraritoSDK";
    public const string AndroidJavaObjectName_Plugin = "com.drarito.sdk.NativePlugin";

    // Results the SDK sends back.
    public const string Res_SDKLoginFailed = "SDKLoginFailed";
    public const string Res_SDKLogoutSucc = "SDKLogoutSucc";
    public const string Res_SDKLogoutFailed = "SDKLogoutFailed";

    // Plugin methods.
    public const string Fun_SDKInit = "SDKInit";
    public const string Fun_SDKLogin = "SDKLogin";
    public const string Fun_SDKLogout = "SDKLogout";
    public const string Fun_SDKPay = "SDKPay";
    public const string Fun_SDKSendUserInfo = "SDKSendUserInfo";
    public const string Fun_SetBillServer = "SetBillServer";
    public const string Fun_GetBillServer = "GetBillServer";
    public const string Fun_CheckPermission = "CheckPermission";
    public const string Fun_GetPermission = "GetPermission";
    public const string Fun_GetAutoPermission = "GetAutoPermission";
    public const string Fun_CopyToClipBoard = "CopyToClipBoard";
    public const string Fun_Share = "Share";
    public const string Fun_FBEvent = "FBEvent";
    public const string Fun_FBEventDouble = "FBEventDouble";
    public const string Fun_FireBaseEvent = "FireBaseEvent";
    public const string Fun_FireBaseVirtual = "FireBaseVirtual";
    public const string Fun_FireBaseServerEvent = "FireBaseServerEvent";
    public const string Fun_DeleteSDKAccount = "DeleteSDKAccount";
    public const string Fun_ShowVideoAds = "ShowVideoAds";
    public const string Fun_SetFloatwindow = "SetFloatwindow";
    public const string Fun_SetsDebugLog = "SetsDebugLog";
    public const string Show_PricyWnd = "ShowPrivacyWnd";

    // User-info events sent to the SDK.
    public const int Event_EnterGame = 1;
    public const int Event_CreateRole = 2;
    public const int Event_RoleUpgrade = 3;
    public const int Event_PayStatis = 4;
}
