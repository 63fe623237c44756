/*
 * Runs a two-step account transfer form. OnShowWnd reads a service base URL from the package
 * config and, when one is present, fills the server drop-down with the currently selected server.
 * The confirm button posts the account, hashed password and server ID to getuserinfo. On code "0"
 * the returned role ID is kept, and a confirmation box leads to SureChangeBack, which posts both
 * role IDs to channeltransfer and quits the app on success. Update counts down a five-second
 * overlay and reports a network failure if no reply has hidden it by then.
 */
using ClientData;
using Common;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using JallaRa.Network.Utility;
using SimpleJSON;

namespace Modules.UI
{
    /// <summary>
    /// Registered as ui_account_transfer through SetWndFlag.
    /// </summary>
    public class UI_AccountTransferWnd : UIWndBase
    {
        //=======账号名称
        [SerializeField]
        UIInput m_InputAccount = null;
        //=====密码;
        [SerializeField]
        UIInput m_InputPwd = null;
        [SerializeField]
        UILabel m_lableTips;
        [SerializeField]
        GameObject m_sureBtn;

        // 服务器选择下拉菜单
        [SerializeField]
        private UILabel m_lableServerName;
        [SerializeField]
        private UILabel m_lableToggleServerName;
        [SerializeField]
        private GameObject m_serverCellBox;
        [SerializeField]
        private GameObject m_serverParent;
        [SerializeField]
        private GameObject m_serverDropBox;
        [SerializeField]
        private GameObject m_serverDropBtn;

        [SerializeField]
        private GameObject m_SubmitInfoBox;
        [SerializeField]
        private UILabel m_SubmitLabel;

        /// <summary>
        /// Seconds the submit overlay stays up before Update treats the request as lost.
        /// </summary>
        private const float m_submitTime = 5.0f;
        private float m_submitLessTime;

        /// <summary>
        /// The typed account and password are kept so SureChangeBack can send the same credentials
        /// that getuserinfo accepted.
        /// </summary>
        private string name;

        private string pwd;
        //域名：
        private string m_url;

        //参数 账号＋密码＋区服ID
        private ClientData.ServerData m_selectTargetServer = null;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_account_transfer;
        }

        // 转移账号操作的类型   1   百度多酷
        private int m_platformType = 1;

        /// <summary>
        /// Maps the absolute value of the getuserinfo code to a message, so "-3" and "3" both
        /// select entry 3.
        /// </summary>
        Dictionary<int, string> m_errorCode = new Dictionary<int, string>()
        {
            // 查看账号是否可以转移  //api/v3/getuserinfo
            { 1, "转移失败，异常问题，请重启游戏后重新操作，如果疑问请联系客服。"},
            { 2, "转移失败，您提供的角色ID不存在。"},
            { 3, "转移失败，您提供的账号密码验证不通过，请核实账号密码。"},
            { 4, "您提供的账号区服内没有数据，请确保提供的账号是同区服账号。"},
            { 5, "转移失败，异常问题，请重启游戏后重新操作，如果疑问请联系客服。"},
            { 6, "转移失败，您提供的账号已经在2025年8月28日之后转移过，不可以再次转移。"},
            { 7, "转移失败，您提供的角色等级大于10级。"},
            { 8, "转移失败，您提供的账号创建日期早于2025年8月28日。"}
        };

        //  //api/v3/channeltransfer
        Dictionary<int, string> m_channeltransferErrorCode = new Dictionary<int, string>()
        {
            { 1, "转移失败，异常问题，请重启游戏后重新操作，如果疑问请联系客服。"},
            { 2, "参数有误"},
            { 3, "转移失败，您的百度账号已经在2025年8月28日之后转移过，不可以再次转移。"},
            { 4, "转移失败，转移数据写入失败"},
            { 5, "转移失败，您提供的账号区服内没有数据，请确保提供的账号是同区服账号"},
            { 6, "转移失败，您提供的账号区服内没有数据，请确保提供的账号是同区服账号"},
            { 7, "转移失败，两个角色ID不能相同"},
            { 8, "转移失败，异常问题，请重启游戏后重新操作，如果疑问请联系客服。"}
        };

        /// <summary>
        /// The role ID returned by a successful getuserinfo call, sent as newroleid in the transfer
        /// step.
        /// </summary>
        private string m_targetRoleId = null;

        /// <summary>
        /// Wires the confirm and drop-down buttons, fills the instruction text and starts with the
        /// overlay hidden.
        /// </summary>
        public override void InitWndOnAwake()
        {
            UIEventListener.Get(m_sureBtn).onClick = OnClickSureBtn;
            UIEventListener.Get(m_serverDropBtn).onClick = OnClickDropBtn;

            m_lableTips.text = Localization.Get("因百度多酷渠道自身运营问题，目前无法正常游戏，心舞官方在2025年8月28日开启账号转移，请尽快完成账号转移\n" +
                                                "1、请登陆taptap，搜索下载心舞游戏，注册官方账号（必须是与原百度账号同区）\n" +
                                                "2、创建账号完成新手引导，等级小于等于10级。账号创建时间必须是2025年8月28日之后（否则账号会转移失败）\n" +
                                                "3、用taptap包注册游牛账号后，在下方输入新注册的游牛账号密码进行账号转移\n" +
                                                "4、转移成功后，使用taptap包正常登录游戏，如果疑问请联系小舞QQ100200300\n" +
                                                "5、百度多酷渠道将于2025年9月30日关闭，如不能完成账号转移，则视为放弃账号（官方不会帮助找回）");

            m_SubmitInfoBox.gameObject.SetActive(false);
        }

        /// <summary>
        /// Only counts while the overlay is active; both request callbacks hide it, which stops the
        /// countdown. With 3.2 seconds left the label shows 4, because Math.Ceiling rounds up.
        /// </summary>
        private void Update()
        {
            if (m_SubmitInfoBox.activeSelf)
            {
                m_submitLessTime -= Time.deltaTime;
                if(m_submitLessTime <= 0)
                {
                    m_SubmitInfoBox.gameObject.SetActive(false);
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("提交失败，请检查网络"), null, null);
                    return;
                }

                m_SubmitLabel.text = String.Format(Localization.Get("提交中({0})"), Math.Ceiling(m_submitLessTime));
            }
        }

        /// <summary>
        /// The base URL comes from a JSON object stored in ftpPackageInfo. When it is empty no
        /// server is chosen, and unless one was chosen earlier, the confirm button reports missing
        /// input.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            JSONNode languageNode = JSON.Parse(PackageConfig.Singleton.GetPackageInfo().ftpPackageInfo);
            m_url = (string)languageNode["cporderurl"];

            if (string.IsNullOrEmpty(m_url))
            {
                return;
            }

            InitCanSelectServer();
        }

        /// <summary>
        /// Only used in the log line below.
        /// </summary>
        private uint currentRegiondId;

        /// <summary>
        /// The list holds just the currently selected server, and its first entry is preselected.
        /// Each entry is cloned from the hidden template cell under the drop-down parent, and a
        /// click on it calls OnSelectServer.
        /// </summary>
        void InitCanSelectServer()
        {
            m_serverDropBox.gameObject.SetActive(false);

            m_platformType = 1;

            ServerData currentServer = CSingleton<ClientServer>.Singleton.GetSelectServer();
            if (currentServer == null)
            {
                return;
            }

            currentRegiondId = currentServer.id;
            

            var canChooseServers = new List<ServerData> { currentServer };

            if (canChooseServers == null || canChooseServers.Count <= 0)
            {
                UnityEngine.Debug.Log($"can not find 对应大区的服务器 currentRegiondId = {currentRegiondId}");
                return;
            }

            m_selectTargetServer = canChooseServers[0];
            for(int i = 0; i < canChooseServers.Count; i++)
            {
                var serverData = canChooseServers[i];
                var serverCell = UnityEngine.Object.Instantiate(m_serverCellBox.gameObject);
                serverCell.transform.parent = m_serverParent.transform;
                serverCell.transform.localScale = Vector3.one;

                serverCell.GetComponent<ServerInfoCell>().InitServer(serverData, OnSelectServer);

                serverCell.gameObject.SetActive(true);

            }

            RefreshCurrentServerInfo();

        }

        /// <summary>
        /// Updates the chosen server and its labels, then closes the drop-down.
        /// </summary>
        void OnSelectServer(ServerData data)
        {
            m_selectTargetServer = data;
            RefreshCurrentServerInfo();
            m_serverDropBox.gameObject.SetActive(false);
        }

        /// <summary>
        /// Toggles the drop-down between open and closed.
        /// </summary>
        void OnClickDropBtn(GameObject go)
        {
            if (m_serverDropBox.activeSelf)
            {
                m_serverDropBox.gameObject.SetActive(false);
                return;
            }

            m_serverDropBox.gameObject.SetActive(true);
        }

        /// <summary>
        /// Writes the server name into both the summary label and the drop-down button label.
        /// </summary>
        void RefreshCurrentServerInfo()
        {
            string serverinfo = m_selectTargetServer.name;

            m_lableServerName.text = string.Format(Localization.Get("转移服务器：{0}"), serverinfo);
            m_lableToggleServerName.text = serverinfo;
        }

        /// <summary>
        /// Sends the lowercase form of CommonFunc.CalculateMD5's result in place of the plain
        /// password; both requests use it.
        /// </summary>
        string Md5Password(string str)
        {
            
            return CommonFunc.CalculateMD5(str).ToLowerInvariant();
        }


        /// <summary>
        /// Checks that account, password and a server are present before showing the overlay and
        /// resetting the countdown.
        /// </summary>
        public void OnClickSureBtn(GameObject go)
        {

            name = m_InputAccount.text;
            pwd = m_InputPwd.text;

            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(pwd) || m_selectTargetServer == null)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("请输入正确的密码账号和服务器"), null, null);
                return;
            }

            m_SubmitInfoBox.gameObject.SetActive(true);
            m_submitLessTime = m_submitTime;

            Hashtable dic = new Hashtable();
            dic.Add("username", name);
            dic.Add("password", Md5Password(pwd));
            dic.Add("serverid", m_selectTargetServer.id.ToString());


            // Step one: verify the credentials on the chosen server.
            WebServer.instance.PostWeb(m_url, "api/v3/getuserinfo", dic,
                (WWW result) =>
                {
                    m_SubmitInfoBox.gameObject.SetActive(false);
                    if (!string.IsNullOrEmpty(result.error))
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("转移失败，异常问题，请重启游戏后重新操作，如果疑问请联系客服。"), null, null);
                        return;
                    }

                    UnityEngine.Debug.Log("result.text = " + result.text);
                    JSONNode resultData = JSON.Parse(result.text);
                    string error_code = (string)resultData["code"];
                    if("0" == error_code)
                    {
                        // The data field holds a JSON string, so it is parsed a second time to
                        // read roleid and rolename.
                        var roleData = JSON.Parse((string)resultData["data"]);
                        m_targetRoleId = (string)roleData["roleid"];
                        string rolename = (string)roleData["rolename"];
                        UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("您提供的账号相关数据验证成功，请确认是否转移至新账号{0}？"), rolename), () =>
                        {
                            SureChangeBack(null);
                        }, null, null);

                    }
                    else
                    {

                        string CloseLoading = error_code;
                        switch (CloseLoading)
                        {
                            default:
                                {
                                    // Non-zero codes go through Math.Abs and int.Parse into
                                    // m_errorCode.
                                    UIMessageMgr.ShowMessageBoxOnlyOK(m_errorCode[Math.Abs(int.Parse(error_code))], null, null);
                                    break;
                                }
                        }
                    }
                    


                }
                , false);

        }

        

        /// <summary>
        /// Step two sends the channel ID as pid, the logged-in role as oldroleid and the verified
        /// role as newroleid, together with the same credentials and server ID.
        /// </summary>
        private void SureChangeBack(GameObject go)
        {
            Hashtable dic = new Hashtable();
            dic.Add("pid", CSingleton<ClientLogin>.Singleton.CurrDraritoSDKInfo.channelid);
            dic.Add("oldroleid", CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);  // 正确的角色ID
            dic.Add("newroleid", m_targetRoleId);  
            dic.Add("username", name);
            dic.Add("password", Md5Password(pwd));
            dic.Add("serverid", m_selectTargetServer.id.ToString());

            // 进行转移前提示
            m_SubmitInfoBox.gameObject.SetActive(true);
            m_submitLessTime = m_submitTime;
            //进行转移操作
            WebServer.instance.PostWeb(m_url, "api/v3/channeltransfer", dic,
                (WWW result) =>
                {
                    m_SubmitInfoBox.gameObject.SetActive(false);
                    // An absent response or a transport error shows the generic failure message.
                    if (result == null || !string.IsNullOrEmpty(result.error))
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("转移失败，异常问题，请重启游戏后重新操作，如果疑问请联系客服。"), null, null);
                        return;
                    }

                    UnityEngine.Debug.Log("result.text = " + result.text);
                    JSONNode temp1 = JSON.Parse(result.text);
                    string error_code = (string)temp1["code"];
                    if("0" == error_code)
                    {
                        // On success the app quits once the player closes the box.
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("转移成功，您的账号转移成功。请使用新账号，在官包登录游戏。"), () =>
                        {
                            CloseGame(null);
                        }, null);
                    }
                    else
                    {
                        string CloseLoading = error_code;
                        switch (CloseLoading)
                        {
                            default:
                                {
                                    UIMessageMgr.ShowMessageBoxOnlyOK(m_channeltransferErrorCode[Math.Abs(int.Parse(error_code))], null, null);
                                    break;
                                }
                        }
                    }


                }
                , false);
        }

        /// <summary>
        /// The GameObject parameter is unused, so the method matches the click-handler signature.
        /// </summary>
        private void CloseGame(GameObject go)
        {
            Application.Quit();
        }

    }
}
