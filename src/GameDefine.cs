/*
 * Global static settings and startup steps for the client: feature toggles read elsewhere, the
 * asset-bundle root URL, one-time initialization and a per-frame timer tick. Init must run first
 * with a host MonoBehaviour, which it keeps in Mono. It then sets the UI fit, audio, quality and
 * NGUI sizing, and finally runs the base class's Initial. Update only forwards to TimerManager, so
 * a host has to call it every frame.
 */
using ClientData; using GameHelper = JallaRa.GameHelper;
using Common;
using UnityEngine;

public class GameDefine : GameDefineAot
{
    public static MonoBehaviour Mono = null;

    /// <summary>
    /// Screens narrower than this width/height ratio make InitUI fit the UI root by width; for
    /// example, 1440x1080 gives about 1.33, which is below 1.5.
    /// </summary>
    public static float MinAsp = 1.5f;//最小宽高比

    /// <summary>
    /// 是否显示录入配音界面
    /// </summary>
    public static bool IsShowCreateRoleDub = false;
    public static bool IsOpenGuideAudio = true;
    public static bool RandomBGMBySelect = true;
    public static bool IsOpenSpiritCityRedPoint_Task = true;
    public static bool IsOpenSpiritCityRedPoint_Trainer = true;
    public static bool IsOpenEnterGame = false;
    public static bool ISOpenDelAccount = true;
    public static bool IsOpenLua = true;
    public static bool IsAuditToggleChoose = true;
    public static bool IsAuditReportOpen = true;
    public static bool IsBagPreviewOpen = true;
    public static bool IsTrackOpen = true;
    public static bool IsMotionOpen = true;
    public static bool IsStaticFaceOpen = true;
    public static bool IsShowDreamIsLandCameraAnim = true;
    public static bool IsShowExclusiveCustomerService = false;//隐藏专属客服入口
    public static bool IsShow_QQ_AdditiveGroup = false;//隐藏QQ好友申请
    public static bool IsShow_WX_AdditiveGroup = false; //隐藏微信好友申请

    public static bool IsVN_AuditHide = false;//VN包 老版本做审核用

    public static string YooAssetUrl(bool isLocalAssetPath = false, bool withFile = true)
    {
        if (GameConfig.UseLocalAsset || isLocalAssetPath)
        {
            string path = System.IO.File.ReadAllText("Assets/Editor/YooAsset/YooAssetBundlePath.txt");
            if (!System.IO.Directory.Exists(path))
            {
                Debug.LogError("AsssetBundle 路径不正确，Config重新设置");
            }
            if (!path.EndsWith("/"))
            {
                path += "/";
            }
            if (!withFile)
            { 
                return path;
            }
            return "file://" + path;
        }
        return PackageConfig.Singleton.GetFtpUrl() + "/Abs/Android/";
    }

    public static void Init(MonoBehaviour mono)
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Mono = mono;
        InitUI();
        AudioManager.Init();
        ClientQuality.instance.Initial();
        GameHelper.InitNGUISize();
        GameDefineAot.Initial();
    }

    private static void InitUI()
    {
        var root = GameObject.Find("UI Root").GetComponent<UIRoot>();
        // The float cast avoids integer division, which would turn 1920x1080 into 1 instead of
        // about 1.78.
        var asp = Screen.width / (float)Screen.height;
        Debug.Log(string.Format("Aspect ratio: {0}, size: ({1}, {2})", asp, Screen.width, Screen.height));
        // Only narrow screens are changed; wider ones keep whatever fit settings the UIRoot
        // already has.
        if (asp < MinAsp)
        {
            root.fitWidth = true;
            root.fitHeight = false;
        }
    }

    public static void Update()
    {
        TimerManager.Update();
    }
}
