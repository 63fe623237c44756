/*
 * Lazily created singleton wrapping one Android Java plugin object and calling its static SDK
 * methods. PluginInit creates the object and then requests automatic permissions.
 */
using UnityEngine;

public class PluginSDKManager
{
    static PluginSDKManager singleton;
    public static PluginSDKManager Singleton
    {
        get
        {
            if (singleton == null)
            {
                singleton = new PluginSDKManager();
            }
            return singleton;
        }
    }


    #region Function

    AndroidJavaObject _plugin;

    public void PluginInit()
    {
        Debug.Log("#sdk,DraritoSDKManager.init:");
        AndroidInit();

        //设置自动获取权限
        AndroidgetAutoPermission();
    }

    void AndroidInit()
    {
        // The null check stops a repeated init from replacing an existing plugin object.
        if (null == _plugin)
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName_Plugin);
    }

    /// <summary>
    /// 设置是否打印debugLog
    /// </summary>
    /// <param name="isDebug"></param>
    void AndroidSetsDebugLog(string isDebug)
    {
        if (null == _plugin)
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName_Plugin);
        // Each helper creates the object if it is missing, so it works without PluginInit; the
        // calls are static, so the instance only selects the Java class.
        if(null != _plugin)
            _plugin.CallStatic(GameConfig.Fun_SetsDebugLog, isDebug);
    }

    //设置自动获取权限
    void AndroidgetAutoPermission()
    {
        if (null == _plugin)
            _plugin = new AndroidJavaObject(GameConfig.AndroidJavaObjectName_Plugin);

        if (null != _plugin)
            _plugin.CallStatic(GameConfig.Fun_GetAutoPermission);
    }

    #endregion
}
