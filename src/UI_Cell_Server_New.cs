/*
 * Server cell driven by UI_BaseWidget. InitUI reads m_ServerData, so InitServerData has to be
 * called before any InitUI that should show that server. Clicking the background sprite broadcasts
 * "OnServerSelect". Each enabled cell then shows its selection background and heart sprite only if
 * its server is ClientServer's selected server. InitUI also shows the role level and id when a
 * saved account exists for this server with a nonzero role id.
 */
using ClientData;

using Common;
using Common.Messenger;
using JallaRa.Network;
using JallaRa.Network.Utility;
using UnityEngine;
using System.Collections.Generic;
public class UI_Cell_Server_New : UI_BaseWidget
{
    public UISprite m_SpriteBg;
    public GameObject m_ObjSelectBg;
    public UISprite m_SpriteLove;
    public UILabel m_ServerName;

    // 角色UI
    [SerializeField]
    GameObject m_RoleInfo;
    [SerializeField]
    UILabel m_RoleID;
    [SerializeField]
    UILabel m_RoleLevel;
    [SerializeField]
    GameObject m_ObjNoRole;


    ClientData.ServerData m_ServerData;

    void Awake()
    {
        UIEventListener.Get(m_SpriteBg.gameObject).onClick = SelectClick;

        InitUI();
    }

    void OnEnable()
    {
        RegistMessage();
    }
    void OnDisable()
    {
        RemoveMessage();
    }

    void RegistMessage()
    {
        Messenger<ServerData>.AddListener("OnServerSelect", OnServerSelect);
    }
    void RemoveMessage()
    {
        Messenger<ServerData>.RemoveListener("OnServerSelect", OnServerSelect);
    }

    void SelectClick(GameObject go)
    {
        Messenger<ServerData>.Broadcast("OnServerSelect", m_ServerData);
    }
    void OnServerSelect(ServerData _sd)
    {
        CheckIsSelect(_sd);
    }
    void CheckIsSelect(ServerData _sd)
    {
        // Compares by reference against ClientServer; the passed server is ignored.
        if (m_ServerData == CSingleton<ClientData.ClientServer>.Singleton.GetSelectServer())
        {
            m_ObjSelectBg.SetActive(true);
            m_SpriteLove.gameObject.SetActive(true);
        }
        else
        {
            m_ObjSelectBg.SetActive(false);
            m_SpriteLove.gameObject.SetActive(false);
        }
    }
    public void InitServerData(ServerData _serverData)
    {
        m_ServerData = _serverData;
    }

    // 刷新UI显示
    public void InitUI()
    {
        CheckIsSelect(m_ServerData);
        m_ServerName.text = m_ServerData.name;

        Account saveValue = CSingleton<ClientLogin>.Singleton.GetSavedAccount();
        List<Account> accountList = CSingleton<ClientLogin>.Singleton.GetSavedAccountList();

        Vector3 pos = m_SpriteLove.transform.localPosition;
        Vector3 serveName = m_ServerName.transform.localPosition;
        if (saveValue != null)
        {
            string strAccount = saveValue.name;

            // With the SDK enabled and SDK info present, accounts are matched by the SDK's cuname
            // instead of the saved name. Passwords are not compared here.
            if (GameConfig.OpenDraritoSDK && CSingleton<ClientLogin>.Singleton.CurrDraritoSDKInfo != null)
            {
                strAccount = CSingleton<ClientLogin>.Singleton.CurrDraritoSDKInfo.cuname;
            }
            var account = accountList.Find((s) =>
            {
                return s.name == strAccount && s.serverId == m_ServerData.id;
            });

            // A role id of 0 counts as no role, the same as having no matching account.
            if (account != null && account.roleId != 0)
            {
                m_RoleLevel.text = string.Format("Lv:{0}",account.roleLevel);
                m_RoleID.text = string.Format("ID:{0}", account.roleId);
            }
            else
            {
                m_RoleID.gameObject.SetActive(false);
                m_RoleLevel.gameObject.SetActive(false);
                // With the role labels hidden, the server name keeps its x and z but takes the
                // heart sprite's local y.
                m_ServerName.transform.localPosition = new Vector3(serveName.x, pos.y, serveName.z);
                
            }
        }
        else
        {
            m_RoleID.gameObject.SetActive(false);
            m_RoleLevel.gameObject.SetActive(false);
            m_ServerName.transform.localPosition = new Vector3(serveName.x, pos.y, serveName.z);
        }
        
    }

    /// <summary>
    /// Returns a copy of this cell under parent, typed as this class.
    /// </summary>
    public UI_Cell_Server_New Instantiate(Transform parent)
    {
        return this.Instantiate<UI_Cell_Server_New>(parent);

    }


    void OnDestroy()
    {
        RemoveMessage();
    }
}
