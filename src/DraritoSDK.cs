/*
 * Receives string callbacks from the native SDK on a persistent GameObject and routes them to game
 * systems. Login data goes to ClientLogin and anti-addiction, and a logout returns the game to the
 * login flow. Permission and share results notify or remove DraritoSDKManager listeners, and ad
 * codes are passed through unchanged.
 */
using System;
using Common.Messenger;
using UnityEngine;

using JallaRa.Network.Utility;
public class DraritoSDK : MonoBehaviour
{
    string SDKObjName = "DraritoSDK";
    #region 脚本

    private void Awake()
    {
        if (GameConfig.OpenDraritoSDK)
        {
            // Renaming and DontDestroyOnLoad happen only when the SDK is enabled; otherwise the
            // object keeps its name and is destroyed on scene change.
            gameObject.name = SDKObjName;
            DontDestroyOnLoad(gameObject);
        }
    }
    #endregion

    #region 函数
    /// <summary>
    /// android回调
    /// </summary>
    /// <param name="res"></param>
    public void LoginCallback(string res)
    {
        if (GameConfig.OpenDraritoSDK == false)
        {
            return;
        }
        if (res != null)
        {
            // A response that contains the failure marker is only logged: nothing is saved and no
            // event fires.
            if (res.Contains(GameConfig.Res_SDKLoginFailed))
            {
                Debug.Log(res);
                return;
            }

            //登录信息保存
            ClientData.DraritoSDKLoginRes jsonObject = JsonUtility.FromJson<ClientData.DraritoSDKLoginRes>(res);
            // A null parse result is logged and stops the flow before anti-addiction setup.
            if (jsonObject != null)
            {
                CSingleton<ClientData.ClientLogin>.Singleton.SaveSDKInfo(jsonObject);
            }
            else
            {
                Debug.Log(res);
                return;
            }

            //防沉迷初始化
            int isTourist = 0;
            // Visitor accounts pass 2 to Antiaddiction.Init, and every other account passes 0.
            if (jsonObject.IsVisitor())
            {
                isTourist = 2;
            }
            // Init comes before SendUserAction(1), and the button-state broadcast comes last,
            // after the login data has been saved.
            CSingleton<Antiaddiction>.Singleton.Init(isTourist, jsonObject.deviceId, jsonObject.pi);

            //发送你 - 已登录
            CSingleton<Antiaddiction>.Singleton.SendUserAction(1);

            //Event 登录返回
            Messenger<bool>.Broadcast("RefreshLoginButtonState", true);
        }
    }

    /// <summary>
    /// 退出登录回调
    /// </summary>
    /// <param name="res"></param>
    public void LogoutCallback(string res)
    {
        // Logout goes ahead only if res is non-null, lacks the failure marker and contains the
        // success marker; SendUserAction(0) is sent before GoBackLogic.
        if (res != null && 
            !res.Contains(GameConfig.Res_SDKLogoutFailed) &&
            res.Contains(GameConfig.Res_SDKLogoutSucc))
        {
            //发送你 - 已退出
            CSingleton<Antiaddiction>.Singleton.SendUserAction(0);
            CSingleton<ReStartGame>.Singleton.GoBackLogic();
        }
    }

    void sdkGetADID ( string res )
    {
        if(res != null)
        {
            Debug.Log("sdkGetADID-->" + res);
            // The advertising ID is stored exactly as received, and a null res leaves the previous
            // value in place.
            CSingleton<ClientData.ClientLogin>.Singleton.adid = res;
        }       
    }

    void checkPermissionCallBack(string res)
    {
        Debug.Log("dev----checkPermissionCallBack " + res);
        // Only the exact, case-sensitive string true counts as granted; anything else, null
        // included, asks for the permission.
        if (res != null && "true".Equals(res))
            DraritoSDKManager.Singleton.BroadcastPermissionListener();
        else
            DraritoSDKManager.Singleton.GetPermissionToAndroid();
    }

    void getPermissionCallBack(string res)
    {
        Debug.Log("dev----getPermissionCallBack " + res);
        // A refusal here ends the attempt: a tip is shown and the pending listener is removed
        // instead of asking again.
        if (res != null && "true".Equals(res))
            DraritoSDKManager.Singleton.BroadcastPermissionListener();
        else
        {
            UIMessageMgr.ShowMessageTipsById("权限获取失败，请重试");
            DraritoSDKManager.Singleton.RemovePermissionListener();
        }
    }

    void SharedCallback(string res)
    {
        Debug.Log("dev---SharedCallback " + res);
        // On success the share quest action is reported before listeners are notified.
        if (res != null && "success".Equals(res))
        {
            //发送分享的完成任务
            CSingleton<ClientData.ClientTask>.Singleton.SendMsgGetQuestAction(JallaRa.EQuestAction.EQuestAction_Share);
            DraritoSDKManager.Singleton.BroadcastShareListener();
        }else
        {
            UIMessageMgr.ShowMessageTipsById("分享失败，请重试");
            DraritoSDKManager.Singleton.RemoveShareListener();
        }
    }

    /// <summary>
    /// 修复客户端
    /// </summary>
    void RepairingTheclient()
    {
        // Confirming clears the asset cache and quits once clearing finishes, while cancelling
        // calls Login instead.
        UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("确定要修复客户端吗？"),
              new Common.Messenger.Callback(() =>
              {
                  CSingleton<UYooAsset.YooAssetMgr>.Singleton.ClearAllCache(() =>
                  {
                      Debug.Log("ClearAllCache finished");
                      Application.Quit();
                  });
              }),

              new Common.Messenger.Callback(() =>
              {
                  DraritoSDKManager.Singleton.Login();
              }),
              null
            );
    }

    // 广告播放监听
    void VideoAdsCallback(string code)
    {
        Debug.Log("dev---VideoAdsCallback " + code);
        DraritoSDKManager.Singleton.VideoShowCallBack(code);
    }

    /// <summary>
    /// result must not be null because Equals is called on it; values that match none of the cases
    /// are ignored.
    /// </summary>
    void AfterCameraResult(string result)
    {
        //eResult_Success eResult_Cancel eResult_Failed
        if (result.Equals("eResult_Success"))
        {
            Debug.Log("成功");
        }
        else if (result.Equals("eResult_Cancel"))
        {
            Debug.Log("取消");
        }
        else if (result.Equals("eResult_Failed"))
        {
            Debug.Log("失败");
        }
    }

    #endregion
}
