/*
 * Connects the game to an Android Java plugin for login, payment, sharing, permissions, analytics
 * events, video ads, the clipboard and the music volume, and adds a desktop path that logs in
 * through a UI window and pays by opening a web URL. Most public methods check
 * GameConfig.OpenDraritoSDK, and a few also check IsNonExecuteMethod, before they call a private
 * Android* helper. Each helper creates the shared _plugin object if it is missing and calls a
 * static Java method whose name comes from GameConfig. Share and permission requests register a
 * one-shot Messenger callback that a later Broadcast*Listener call fires and then removes. A
 * static table pairs recharge IDs, and login results are copied field by field into and out of the
 * ClientLogin singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClientData;
using Common;
using Common.Messenger;
using LitJson;
using Modules.UI;
using Drarito;
using static Drarito.Sdk;
using UnityEngine;


/// <summary>
/// Static entry point for every platform-kit call the game makes. Each public call returns early
/// when GameConfig.OpenDraritoSDK is false, so with the kit switched off the calls do nothing and
/// GetBillServer returns an empty string.
/// </summary>
public class DraritoSDKManager {
    private readonly Dictionary<string, string> m_YNSpecialIDDic =
        new Dictionary<string, string> {
            {"4004", "40043000"},
            {"4005", "40055000"},
            {"4009", "400965000"}
        };

    /// <summary>
    /// Created on the first read of Singleton; later reads return that same instance.
    /// </summary>
    private static DraritoSDKManager singleton = null;
    public static DraritoSDKManager Singleton {
        get {
            if (singleton == null) {
                singleton = new DraritoSDKManager();
            }
            return singleton;
        }
    }

    public bool isChangeAccount;

    public void Init() {
        if (GameConfig.OpenDraritoSDK == false) {
            return;
           
        }

        // AndroidInit checks the toggle again before it creates _plugin. Registering
        // CopyToClipBoard with LuaHelper sends copy requests from script to the Android clipboard.
        Debug.Log("---init----");
        AndroidInit();
        LuaHelper.SetCopyStringListen(CopyToClipBoard);
    }

    public void Login() {
        if (GameConfig.OpenDraritoSDK == false) {
            return;
   
        }

        // The locale starts as "1" and keeps that value if GetIndexForSDK throws. The empty catch
        // swallows any exception, so login still goes ahead with the default.
        var locale = "1";
        try {
            locale = LanguageSetting.GetIndexForSDK().ToString();
        }
        catch {
          
        }
        AndroidLogin(locale);
    }

    public void Logout() {
        if (GameConfig.OpenDraritoSDK == false) {
            return;
    
        }

        AndroidLogout();
    }

    public void ShowPricyWnd(string url) {
        AndroidShowPricyWnd(url);
    }

    public void Pay(string openGooglePay,string openMolPay, string money, string productName, string productId, string orderId, uint accountId, string roleId, string roleName,
        string roleLevel, string serverId, string serverName, string deviceId, string dgName, string vipLevel, string mGems, string extString) {
        if (GameConfig.OpenDraritoSDK == false) {
            return;
        }

       int packageBuySaveEnum = (int)PlayerPrefs.GetInt("PlayerSavePackageEnum", 0);

        // accountId is widened to long because LitJson's JsonData has no uint conversion; any uint
        // fits exactly, e.g. 4294967295 stays 4294967295. dgName is written under the key
        // "danceClubName" and mGems under "GemsCount", so the Java side sees those key names, not
        // the parameter names.
        var str = new JsonData
        {
            ["money"] = money,
            ["productId"] = productId,
            ["productName"] = productName,
            ["orderId"] = orderId,
            ["accountId"] = (long)accountId,
            ["roleId"] = roleId,
            ["roleName"] = roleName,
            ["roleLevel"] = roleLevel,
            ["serverId"] = serverId,
            ["serverName"] = serverName,
            ["deviceId"] = deviceId,
            ["danceClubName"] = dgName,
            ["vipLevel"] = vipLevel,
            ["GemsCount"] = mGems,
            ["extString"] = extString,
            ["openGooglePay"] = openGooglePay,
            ["openMolPay"] = openMolPay

        }.ToJson();
        // The whole payload goes to Fun_SDKPay as a single JSON string argument.
        AndroidPay(str);
    }

    public void SendUserInfo(int sendEvent, string info) {
        if (GameConfig.OpenDraritoSDK == false) {
            return;
        }

        AndroidSendUserInfo(sendEvent, info);
    }

    public void SetBillServer(string serverIp) {
        if (GameConfig.OpenDraritoSDK == false) {
            return;
        }

        AndroidSetBillServer(serverIp);
    }

    public string GetBillServer() {
        if (GameConfig.OpenDraritoSDK == false) {
            return "";
        }

        return GetSDKBillServer();
    }

    /// <summary>
    /// Picks the branch that PcGenericReturn takes. Both branches report a login failure.
    /// </summary>
    public enum UIType {
        Login,
        Register,
    }

    /// <summary>
    /// Only the latest callback is kept in permissionCallback, so RemovePermissionListener removes
    /// only that one from Messenger. The permission is stored so that GetPermissionToAndroid can
    /// later ask for the same one. The enum is cast to short to match the Java method's argument.
    /// </summary>
    public void CheckPermissionToAndroid(GameConfig.Permissions permissionEnum, Common.Messenger.Callback callback) {
        permissionCallback = callback;
        Messenger.AddListener(MessengerPermission, callback);
        currentNeedPermission = permissionEnum;
        AndroidCheckPermission((short)permissionEnum);
    }

    /// <summary>
    /// Sends whatever permission the last CheckPermissionToAndroid stored. Before any check, that
    /// is the enum's default value, 0.
    /// </summary>
    public void GetPermissionToAndroid() {
        AndroidGetPermission((short)currentNeedPermission);
    }

    public void RemovePermissionListener() {
        if (permissionCallback != null) {
            Messenger.RemoveListener(MessengerPermission, permissionCallback);
            permissionCallback = null;
        }
    }

    /// <summary>
    /// Acts as a one-shot: it broadcasts to every listener on MessengerPermission and then drops
    /// the stored callback. When no callback is stored, nothing is broadcast.
    /// </summary>
    public void BroadcastPermissionListener() {
        if (permissionCallback != null) {
            Messenger.Broadcast(MessengerPermission);
            RemovePermissionListener();
        }
    }

    private GameConfig.Permissions currentNeedPermission;
    /// <summary>
    /// AddListener, RemoveListener and Broadcast must all use this same message name, or the
    /// callback never fires or never gets removed.
    /// </summary>
    private const string MessengerPermission = "MessengerPermission";
    private Common.Messenger.Callback permissionCallback;

    /// <summary>
    /// Init also passes this method to LuaHelper, so script code reaches the same Java clipboard
    /// call.
    /// </summary>
    public void CopyToClipBoard(string text) {
        Debug.Log("dev-----CopyToClipBoard--" + text);
        AndroidCopyToClipBoard(text);
    }

    private const string MessagerShare = "MessengerShare";

    private Common.Messenger.Callback shareCallback;

    /// <summary>
    /// Uses the same one-shot pattern as the permission flow: the callback waits on MessengerShare
    /// until BroadcastShareListener fires and removes it. The SHARE event is tracked before the
    /// Java call, so it is counted whether or not the share completes.
    /// </summary>
    public void share(GameConfig.ShareType shareType, string shareUrl, Common.Messenger.Callback callback) {
        
        Debug.Log("dev----share-----shareType is" + shareType.ToString() + "shareUrl is " + shareUrl);
        shareCallback = callback;
        Messenger.AddListener(MessagerShare, callback);
        // 上报打点数据
        Analysis.AnalysisManager.TrackCommonEvent(Analysis.AnalysisEventType.SHARE);
        AndroidShare((short)shareType, shareUrl);
    }

    public void RemoveShareListener() {
        if (shareCallback != null) {
            Messenger.RemoveListener(MessagerShare, shareCallback);
            shareCallback = null;
        }
    }

    /// <summary>
    /// Does nothing when no share callback is stored, for example after the callback has already
    /// been broadcast once.
    /// </summary>
    public void BroadcastShareListener() {
        Debug.Log("dev---BroadcastShareListener ");
        if (shareCallback != null) {
            Messenger.Broadcast(MessagerShare);
            RemoveShareListener();
        }
    }


    
    /// <summary>
    /// Compares Application.identifier with exact, case-sensitive string equality against four
    /// fixed identifiers. Any other identifier returns false. SendFBEvent,
    /// ShowTipWndForChangePassWorld and SetFloatwindow return early whenever this is true.
    /// </summary>
    public bool IsNonExecuteMethod() {
        // 这里对一些包做屏蔽，防止Appsfly账号在这些包上注册
        var identify = Application.identifier;
        if (identify == "com.au.dance.ru.huawei"  || identify == "com.au.dance.ru.bazar"
            || identify == "com.melderio.sdance" || identify == "com.au.dance.mg") {
            return true;
        }
        return false;
    }


    /// <summary>
    /// The overload with a double goes to Fun_FBEventDouble, and the one without goes to
    /// Fun_FBEvent, so the Java side gets two separate entry points.
    /// </summary>
    public void SendFBEvent(int eventName, double param) {
        if (GameConfig.OpenDraritoSDK == false) {
            return;
        }

        if (IsNonExecuteMethod()) {
            return;
        }

        AndroidFBEvent(eventName, param);
    }

    public void SendFBEvent(int eventName) {
        if (GameConfig.OpenDraritoSDK == false) {
            return;
        }

        if (IsNonExecuteMethod()) {
            return;
        }

        AndroidFBEvent(eventName);
    }

    /// <summary>
    /// Forwards to AndroidSetFloatwindow, the same Java call that SetFloatwindow makes, under the
    /// same toggle and identifier gates. The string is passed on unchanged.
    /// </summary>
    public void ShowTipWndForChangePassWorld(string isShow) {
        if (GameConfig.OpenDraritoSDK == false) {
            
            return;
        }
        if (IsNonExecuteMethod()) {
            
            return;
        }

        AndroidSetFloatwindow(isShow);
    }

    /// <summary>
    /// Unlike most public calls, these three FireBase wrappers and their private helpers have no
    /// OpenDraritoSDK check, so they reach the plugin whenever they are called.
    /// </summary>
    public void FireBaseEvent(string eventName) {
        AndroidFireBaseEvent(eventName);
    }

    public void FireBaseVirtual(string eventName, int count, string currencyId, string spendcurrencyId) {
        AndroidFireBaseVirtual(eventName, count, currencyId, spendcurrencyId);
    }

    public void FireBaseServerEvent(string eventName, string roleid, string time) {
        AndroidFireBaseServerEvent(eventName, roleid, time);
    }

    public void DeleteSDKAccount() {
        if (GameConfig.OpenDraritoSDK == false) {
            return;
        }

        AndroidDeleteSDKAccount();
    }

    /// <summary>
    /// Holds the key of the most recent ShowVideoAds call. VideoShowCallBack uses it to name the
    /// analytics event. It stays empty until the first ad request and is never cleared afterwards.
    /// </summary>
    private string adstype = "";

    /// <summary>
    /// Has no toggle check at either level.
    /// </summary>
    public void ShowVideoAds(string key) {
        adstype = key;
        AndroidShowVideoAds(key);
    }

    /// <summary>
    /// 是不是在框框显示
    /// </summary>
    public void SetFloatwindow(string ishsow) {
        if (GameConfig.OpenDraritoSDK == false) {
           
            return;
        }
        if (IsNonExecuteMethod()) {
            return;
        }
        AndroidSetFloatwindow(ishsow);
    
    }



    private Action<bool> videoShowAct;
    /// <summary>
    /// Holds a single listener, so a new call replaces the previous one instead of adding to it.
    /// </summary>
    public void ListenAdVideoShow(Action<bool> act) {
        videoShowAct = act;
    }
    /// <summary>
    /// The listener gets true only when code equals "7". Any other value, including null, gives
    /// false. The analytics event is sent whatever the code is, e.g. key "reward" gives
    /// "VideoAds_reward". A later callback reuses the same key if no new ad was requested.
    /// </summary>
    public void VideoShowCallBack(string code) {
        if (videoShowAct != null) {
            videoShowAct(code == "7");
        }

        Debug.Log("dev---VideoShowCallBack "+adstype);
        if (adstype != "") {
            // 打点上报
            FireBaseEvent("VideoAds_"+ adstype);
        }

    }

    /// <summary>
    /// _plugin is shared by every Android* helper and created once, when first needed.
    /// _audioManager and STREAM_MUSIC are filled only by AndroidGetStreamVolume and then cached.
    /// </summary>
    private AndroidJavaObject _plugin, _audioManager;
    private int STREAM_MUSIC;

    /// <summary>
    /// Has no toggle check, so it queries the Android audio service even when the kit is switched
    /// off.
    /// </summary>
    public int GetStreamVolume() {
        return AndroidGetStreamVolume();
    }

    /// <summary>
    /// Constructing the AndroidJavaObject creates a Java instance of the class named in GameConfig.
    /// CallStatic then invokes a static method of that class by name. Every helper below repeats
    /// this create-if-missing pattern.
    /// </summary>
    private void AndroidInit() {
        if (GameConfig.OpenDraritoSDK == false) {
            return;
        }

        if (_plugin == null)
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName);
        if (_plugin != null) {
            _plugin.CallStatic(GameConfig.Fun_SDKInit);
        }
    }

    private void AndroidLogin(string locale) {
        if (GameConfig.OpenDraritoSDK == false) {
            return;
        }

        if (_plugin == null)
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName);
        if (_plugin != null) {
            _plugin.CallStatic(GameConfig.Fun_SDKLogin, locale);
        }
    }

    /// <summary>
    /// The toggle check here is the only one on this path, because ShowPricyWnd itself does not
    /// check.
    /// </summary>
    private void AndroidShowPricyWnd(string url) {
        if (GameConfig.OpenDraritoSDK == false) {
            return;
        }

        if (_plugin == null)
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName);
        if (_plugin != null) {
            _plugin.CallStatic(GameConfig.Show_PricyWnd, url);
        }
    }

    private void AndroidLogout() {
        if (GameConfig.OpenDraritoSDK == false) {
            return;
        }

        if (_plugin == null)
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName);
        if (_plugin != null) {
            _plugin.CallStatic(GameConfig.Fun_SDKLogout);

        }
    }

    /// <summary>
    /// Appends roleId straight onto the webPayUrl string from Main.JsonNode, so that value must
    /// already end where a role ID can follow.
    /// </summary>
    private void WebPay(string roleId) {
        OpenURL((string)Main.JsonNode["webPayUrl"] + roleId);
    }

    private void AndroidPay(string param) {
        if (GameConfig.OpenDraritoSDK == false) {
            return;
        }

        if (_plugin == null)
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName);
        if (_plugin != null) {
            _plugin.CallStatic(GameConfig.Fun_SDKPay, param);
        }
    }

    /// <summary>
    /// This helper and the ones after it have no toggle check of their own. They depend on the
    /// public caller to check it, and some callers do not.
    /// </summary>
    private void AndroidSendUserInfo(int sendEvent, string info) {
        if (_plugin == null)
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName);
        if (_plugin != null) {
            _plugin.CallStatic(GameConfig.Fun_SDKSendUserInfo, sendEvent, info);
        }
    }

    private void AndroidSetBillServer(string paycllbackurl) {
        if (_plugin == null)
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName);
        if (_plugin != null) {
            _plugin.CallStatic(GameConfig.Fun_SetBillServer, paycllbackurl);
        }
    }

    /// <summary>
    /// Returns "" only when _plugin is null. Otherwise it returns whatever string the Java method
    /// gives back.
    /// </summary>
    private string GetSDKBillServer() {
        if (_plugin == null)
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName);
        if (_plugin != null) {
            return _plugin.CallStatic<string>(GameConfig.Fun_GetBillServer);
        }
        return "";
    }



    private void AndroidCheckPermission(short permissionEnum) {
        if (_plugin == null)
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName);
        if (_plugin != null) {

            _plugin.CallStatic(GameConfig.Fun_CheckPermission, permissionEnum);
        }
    }
    private void AndroidGetPermission(short permissionEnum) {
        if (_plugin == null)
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName);
        if (_plugin != null) {

            _plugin.CallStatic(GameConfig.Fun_GetPermission, permissionEnum);
        }
    }
    private void AndroidCopyToClipBoard(string text) {
        if (_plugin == null)
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName);
        if (_plugin != null) {

            _plugin.CallStatic(GameConfig.Fun_CopyToClipBoard, text);
        }
    }
    private void AndroidShare(short shareTypeEnum, string shareUrl) {
        if (_plugin == null)
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName);
        if (_plugin != null) {

            _plugin.CallStatic(GameConfig.Fun_Share, shareTypeEnum, shareUrl);
        }
    }

    private void AndroidFBEvent(int eventName, double param) {
        if (_plugin == null)
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName);
        if (_plugin != null) {

            _plugin.CallStatic(GameConfig.Fun_FBEventDouble, eventName, param);
        }
    }

    private void AndroidFBEvent(int eventName) {
        if (_plugin == null)
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName);
        if (_plugin != null) {

            _plugin.CallStatic(GameConfig.Fun_FBEvent, eventName);
        }
    }

    private void AndroidFireBaseEvent(string eventName) {
        if (_plugin == null)
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName);
        if (_plugin != null) {
            _plugin.CallStatic(GameConfig.Fun_FireBaseEvent, eventName);
        }
    }

    private void AndroidFireBaseVirtual(string eventName, int count, string currencyId, string spendcurrencyId) {
        if (_plugin == null)
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName);
        if (_plugin != null) {
            _plugin.CallStatic(GameConfig.Fun_FireBaseVirtual, eventName, count, currencyId, spendcurrencyId);
        }
    }

    private void AndroidFireBaseServerEvent(string eventName, string roleid, string time) {
        if (_plugin == null)
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName);
        if (_plugin != null) {
            _plugin.CallStatic(GameConfig.Fun_FireBaseServerEvent, eventName, roleid, time);
        }
    }

    private void AndroidDeleteSDKAccount() {
        if (_plugin == null)
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName);
        if (_plugin != null) {
            _plugin.CallStatic(GameConfig.Fun_DeleteSDKAccount);
        }
    }

    private void AndroidShowVideoAds(string key) {
        if (_plugin == null)
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName);
        if (_plugin != null) {
            _plugin.CallStatic(GameConfig.Fun_ShowVideoAds, key);
        }
    }

    private void AndroidSetFloatwindow(string isshow) {
        if (_plugin == null)
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName);
        if (_plugin != null) {
            _plugin.CallStatic(GameConfig.Fun_SetFloatwindow, isshow);
        }
    }

    /// <summary>
    /// The first call reads the STREAM_MUSIC constant, gets the application context through
    /// UnityPlayer.currentActivity, and looks up AUDIO_SERVICE, then caches the manager. Later
    /// calls only run getStreamVolume. The result is Android's volume index for that stream, not a
    /// percentage, and it is 0 if the service lookup returned null.
    /// </summary>
    private int AndroidGetStreamVolume() {
        if (_audioManager == null) {
            AndroidJavaClass classContext = new AndroidJavaClass("android.content.Context");
            AndroidJavaClass classAudioManager = new AndroidJavaClass("android.media.AudioManager");
            STREAM_MUSIC = classAudioManager.GetStatic<int>("STREAM_MUSIC");
            AndroidJavaObject context = new AndroidJavaClass("com.unity3d.player.UnityPlayer")
                .GetStatic<AndroidJavaObject>("currentActivity")
                .Call<AndroidJavaObject>("getApplicationContext");
            _audioManager = context.Call<AndroidJavaObject>("getSystemService", classContext.GetStatic<AndroidJavaObject>("AUDIO_SERVICE"));
        }

        if (_audioManager != null) {
            return _audioManager.Call<int>("getStreamVolume", STREAM_MUSIC);
        }

        return 0;
    }


    /// <summary>
    /// PcPay and WebPay use this to send the player to the browser for payment.
    /// </summary>
    public void OpenURL(string url) {
        Application.OpenURL(url);
    }

    private DraritoSDK _draritoSDK;

    /// <summary>
    /// Found by GameObject name on first access and then cached. It throws if no object named
    /// "DraritoSDK" exists or if that object has no DraritoSDK component.
    /// </summary>
    public DraritoSDK DraritoSDK {
        get {
            if (_draritoSDK == null) {
                _draritoSDK = GameObject.Find("DraritoSDK").GetComponent<DraritoSDK>();
            }
            return _draritoSDK;
        }
    }

    #region pc部分代码

    /// <summary>
    /// Initialises the desktop kit with Init(false), then sets the payment address, language, app
    /// ID and app secret in that order. PcLogout runs the same sequence with Init(true).
    /// </summary>
    private static void PcInit() {
        Debug.Log(" DraritoSDKManager  Init ");
        DraritoSdkMsg.CreateInstance();
        DraritoSdkMsg.CreateInstance().Init(false);
        DraritoSdkMsg.CreateInstance().SetPaymentAddress(ApiAddress);
        DraritoSdkMsg.CreateInstance().SetLanguage(LanguageSetting.GetIndexForSDK().ToString());
        DraritoSdkMsg.CreateInstance().SetAppId(SetAppId);
        DraritoSdkMsg.CreateInstance().SetAppSecret(SetAppSecret);
    }

    /// <summary>
    /// Defaults to Login. PcGenericReturn reads it to decide which failure branch to report.
    /// </summary>
    public UIType _pcUesUIType = UIType.Login;

    private const string SetAppSecret = "YOUR_APP_SECRET";
    private const string SetAppId = "YOUR_APP_ID";

    public static Drarito.Sdk.SdkLoginInfCache sdkLonginInfoCache;

    /// <summary>
    /// Read from Main.JsonNode on every access, not cached, so changes to the config node take
    /// effect on the next call. payUrl below works the same way.
    /// </summary>
    private static string ApiAddress => Main.JsonNode["sdkApi"];

    private string payUrl => Main.JsonNode["payUrl"];

    /// <summary>
    /// Maps a recharge row ID (the key) to the row it takes its pricing from (the value), e.g.
    /// 14022 takes from 1001. All values are distinct, so the reverse lookup in PcPay finds exactly
    /// one key for each value.
    /// </summary>
    private static Dictionary<uint, uint> key = new Dictionary<uint, uint>() {
        //--------------滑动模块元宝--------------
        {14022, 1001},
        {14023, 1002},
        {14024, 1003},
        {14025, 1004},
        {14026, 1005},
        {14027, 1006},
        {14028, 1007},
        {14029, 1008},
        {14030, 9001},
        {14031, 9002},
        {14032, 9003},
        {14033, 9004},//--------------滑动模块元宝结束--------------
        {14034, 4001}, //仓鼠
        {14035, 4002},
        {14036, 4003},
        {14037, 4004},
        {14038, 4005},
        {14039, 4006},
        {14040, 4007},
        {14041, 4008},
        {14042, 4009},
    };

    /// <summary>
    /// For each recharge row whose ID is a key in the table, it finds the row with the mapped ID
    /// and copies its pricing fields, e.g. row 14022 receives row 1001's values. The source's
    /// f_ShowPrice goes into the target's f_ShowPrice_old, not into f_ShowPrice. First throws if no
    /// row has the mapped ID, so the recharge config must be fully loaded first. Rows not in the
    /// table stay unchanged.
    /// </summary>
    public static void FixConfigRecharge() {
        uint curValue = 0;
        foreach (var iter in Config_t_Recharge.Singleton.Array) {
            if (key.TryGetValue(iter.f_ID, out curValue)) {
                var source = Config_t_Recharge.Singleton.Array.First(x => x.f_ID == curValue);
                iter.f_GsType = source.f_GsType;
                iter.f_PsType = source.f_PsType;
                iter.f_RechargeLv = source.f_RechargeLv;
                iter.f_CurrencyType = source.f_CurrencyType;
                iter.f_RechargeMoney = source.f_RechargeMoney;
                iter.f_ShowPrice_old = source.f_ShowPrice;
                iter.f_RechargeDiamonds = source.f_RechargeDiamonds;
                iter.f_FirstRechargeExtraDiamonds = source.f_FirstRechargeExtraDiamonds;
                iter.f_dianka = source.f_dianka;
                iter.f_DailyRechargeExtraDiamonds = source.f_DailyRechargeExtraDiamonds;
                iter.f_IOSRechargeDailyRestriction = source.f_IOSRechargeDailyRestriction;
                iter.realamount = source.realamount;
            }
        }
    }

    /// <summary>
    /// Opens the desktop login window synchronously under the login UI, instead of calling the
    /// plugin.
    /// </summary>
    private void PcLogin() {
        UIManager.ShowUISync(UIFlag.ui_login, UIFlag.ui_pc_login_wnd, UIFlag.none, false, null, UIFlag.none);
    }

    /// <summary>
    /// Turns a desktop guest login into the same JSON shape the SDK login produces, with a fixed
    /// channelid and empty idfa and email. It then feeds that JSON to DraritoSDK.LoginCallback, so
    /// the rest of the login flow does not need to tell the two paths apart.
    /// </summary>
    public void PcGuestLoginBack(GuestLoginBack guestLoginBack) {
        string jsonstr = 
            JsonUtility.ToJson(new DraritoSDKLoginRes() {
            cuid = guestLoginBack.UId,
            cuname = guestLoginBack.UserName,
            channelid = "20",
            token = guestLoginBack.Token,
            idfa = "",
            email = ""});
         DraritoSDK.LoginCallback(jsonstr);
    }


    /// <summary>
    /// Re-initialises the desktop kit with Init(true), re-applies the same settings, and then
    /// reports logout success through the same callback the SDK path uses.
    /// </summary>
    private void PcLogout() {
        DraritoSdkMsg.CreateInstance().Init(true);
        DraritoSdkMsg.CreateInstance().SetPaymentAddress(ApiAddress);
        DraritoSdkMsg.CreateInstance().SetLanguage(LanguageSetting.GetIndexForSDK().ToString());
        DraritoSdkMsg.CreateInstance().SetAppId(SetAppId);
        DraritoSdkMsg.CreateInstance().SetAppSecret(SetAppSecret);
        DraritoSDK.LogoutCallback(GameConfig.Res_SDKLogoutSucc);
    }

    /// <summary>
    /// Shows the server's message in an OK box, then reports a login failure for both Login and
    /// Register. The throw is reached only for a UIType value outside the two declared members.
    /// </summary>
    public void PcGenericReturn(GenericReturn genericReturn) {
        UIMessageMgr.ShowMessageBox(MsgBoxType.OK, genericReturn.Message, () => { });
        Debug.Log("PcGenericReturn--_pcUesUIType-- ="+_pcUesUIType.ToString());
        switch (_pcUesUIType) {
            case UIType.Login:
                DraritoSDK.LoginCallback(GameConfig.Res_SDKLoginFailed);
                break;
            case UIType.Register:
                Debug.Log("PcGenericReturn--Register");
                DraritoSDK.LoginCallback(GameConfig.Res_SDKLoginFailed);
                break;
            default: throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// uint.Parse throws if productId is not a non-negative whole number. The reverse lookup turns
    /// a source ID back into its row ID, e.g. 1001 becomes 14022, and First throws if the ID is not
    /// a table value. The query parameters are appended straight onto payUrl, so payUrl must
    /// already end where a parameter can follow, such as after a question mark.
    /// </summary>
    private void PcPay(JsonData data) {
        uint productIndex =uint.Parse(data["productId"].ToString());
        string roleId = data["roleId"].ToString();
        productIndex = key.First(x => x.Value == productIndex).Key;
        string url =
            $"{payUrl }roleid={roleId }&itemid={productIndex}"; 
        DraritoSDKManager.Singleton.OpenURL(url);
    }

    #endregion

    #region 数据存储分析边界

    /// <summary>
    /// Copies twelve fields one by one into the stored LoginBack of the ClientLogin singleton.
    /// getLoginBack reads the same twelve fields back out.
    /// </summary>
    public static void setLoginBack(LoginBack loginBack) {
        ClientData.ClientLogin.Singleton.LoginInfo.LoginBack.UId = loginBack.UId;
        ClientData.ClientLogin.Singleton.LoginInfo.LoginBack.UserName = loginBack.UserName;
        ClientData.ClientLogin.Singleton.LoginInfo.LoginBack.Token = loginBack.Token;
        ClientData.ClientLogin.Singleton.LoginInfo.LoginBack.Expire = loginBack.Expire;
        ClientData.ClientLogin.Singleton.LoginInfo.LoginBack.UserStatus = loginBack.UserStatus;
        ClientData.ClientLogin.Singleton.LoginInfo.LoginBack.UserType = loginBack.UserType;
        ClientData.ClientLogin.Singleton.LoginInfo.LoginBack.BindType = loginBack.BindType;
        ClientData.ClientLogin.Singleton.LoginInfo.LoginBack.ChangedPassword = loginBack.ChangedPassword;
        ClientData.ClientLogin.Singleton.LoginInfo.LoginBack.IsAdult = loginBack.IsAdult;
        ClientData.ClientLogin.Singleton.LoginInfo.LoginBack.IsLegalID = loginBack.IsLegalID;
        ClientData.ClientLogin.Singleton.LoginInfo.LoginBack.IdCard = loginBack.IdCard;
        ClientData.ClientLogin.Singleton.LoginInfo.LoginBack.Pi = loginBack.Pi;
    }

    /// <summary>
    /// Returns a new LoginBack, so setting fields on the result does not change the stored login
    /// data.
    /// </summary>
    public static LoginBack getLoginBack() {
        var temp = new LoginBack();
        temp.UId = ClientData.ClientLogin.Singleton.LoginInfo.LoginBack.UId;
        temp.UserName = ClientData.ClientLogin.Singleton.LoginInfo.LoginBack.UserName;
        temp.Token = ClientData.ClientLogin.Singleton.LoginInfo.LoginBack.Token;
        temp.Expire = ClientData.ClientLogin.Singleton.LoginInfo.LoginBack.Expire;
        temp.UserStatus = ClientData.ClientLogin.Singleton.LoginInfo.LoginBack.UserStatus;
        temp.UserType = ClientData.ClientLogin.Singleton.LoginInfo.LoginBack.UserType;
        temp.BindType = ClientData.ClientLogin.Singleton.LoginInfo.LoginBack.BindType;
        temp.ChangedPassword = ClientData.ClientLogin.Singleton.LoginInfo.LoginBack.ChangedPassword;
        temp.IsAdult = ClientData.ClientLogin.Singleton.LoginInfo.LoginBack.IsAdult;
        temp.IsLegalID = ClientData.ClientLogin.Singleton.LoginInfo.LoginBack.IsLegalID;
        temp.IdCard = ClientData.ClientLogin.Singleton.LoginInfo.LoginBack.IdCard;
        temp.Pi = ClientData.ClientLogin.Singleton.LoginInfo.LoginBack.Pi;
        return temp;
    }


    /// <summary>
    /// Covers seven fields, not twelve, because the stored guest record is a different type from
    /// LoginBack.
    /// </summary>
    public static void setGuestLoginBackInfo(GuestLoginBack guestLoginBack) {
        ClientData.ClientLogin.Singleton.LoginInfo.GuestLogin.UId = guestLoginBack.UId;
        ClientData.ClientLogin.Singleton.LoginInfo.GuestLogin.BindType = guestLoginBack.BindType;
        ClientData.ClientLogin.Singleton.LoginInfo.GuestLogin.ChangedPassword = guestLoginBack.ChangedPassword;
        ClientData.ClientLogin.Singleton.LoginInfo.GuestLogin.Expire = guestLoginBack.Expire;
        ClientData.ClientLogin.Singleton.LoginInfo.GuestLogin.Token = guestLoginBack.Token;
        ClientData.ClientLogin.Singleton.LoginInfo.GuestLogin.UserName = guestLoginBack.UserName;
        ClientData.ClientLogin.Singleton.LoginInfo.GuestLogin.UserType = guestLoginBack.UserType;
    }

    public static GuestLoginBack getGuestLoginBackInfo() {
        var guest = new GuestLoginBack();
        guest.UId = ClientData.ClientLogin.Singleton.LoginInfo.GuestLogin.UId;
        guest.BindType = ClientData.ClientLogin.Singleton.LoginInfo.GuestLogin.BindType;
        guest.ChangedPassword = ClientData.ClientLogin.Singleton.LoginInfo.GuestLogin.ChangedPassword;
        guest.Expire = ClientData.ClientLogin.Singleton.LoginInfo.GuestLogin.Expire;
        guest.Token = ClientData.ClientLogin.Singleton.LoginInfo.GuestLogin.Token;
        guest.UserName = ClientData.ClientLogin.Singleton.LoginInfo.GuestLogin.UserName;
        guest.UserType = ClientData.ClientLogin.Singleton.LoginInfo.GuestLogin.UserType;
        return guest;
    }


    /// <summary>
    /// The body is empty, so the account passed in is not stored anywhere.
    /// </summary>
    public static void setAccountLocal(Account account) {
    }

    /// <summary>
    /// Returns null, not an empty list, so callers must check for null before iterating.
    /// </summary>
    public static List<Account> getAccountLocal() {
        return null;
    }
    #endregion
}
