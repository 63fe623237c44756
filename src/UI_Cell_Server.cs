/*
 * Renders one row of a server list. Start caches the server list and the saved accounts from
 * singletons. InitUI(index) then fills in the name, the label badge, the status colour and any
 * saved role for that server. Clicking the row broadcasts "OnServerSelect" with its server. Every
 * enabled row listens for that message and redraws its background by comparing its own server with
 * ClientServer's selected server, so the highlight follows ClientServer, not the broadcast
 * argument.
 */
using ClientData;
using Common;
using Common.Messenger;
using JallaRa.Network.Utility;
using UnityEngine;
using System.Collections.Generic;

public class UI_Cell_Server : MonoBehaviour
{
    public UISprite m_spriteState;
    public UISprite m_spriteBack;
    public UISprite m_spriteLabel;
    public UILabel m_labelName;
    public GameObject m_ButtonSelect;
    [SerializeField]
    GameObject m_RoleInfo;
    [SerializeField]
    UILabel m_RoleLevel;
    [SerializeField]
    UILabel m_RoleName;

    /// <summary>
    /// Starts at -1, so the first InitUI with any valid index always refreshes the row, and a
    /// repeat call with the same index changes nothing.
    /// </summary>
    int m_index = -1; // UI显示的id
    const string m_LabelNew = "新服";
    const string m_LabelRecommend = "推荐";
    const string m_LabelHot = "火爆";

    GameObject m_Obj;

    List<Account> m_AccountList;
    public GameObject cachedGameObject
    {
        get
        {
            if (null == m_Obj)
            {
                m_Obj = gameObject;
            }
            return m_Obj;
        }
    }

    /// <summary>
    /// An InitUI call made before Start sees this empty list and changes nothing for index 0 or
    /// above.
    /// </summary>
    System.Collections.Generic.List<ClientData.ServerData> m_ServerDataList = new System.Collections.Generic.List<ClientData.ServerData>();
    ClientData.ServerData m_ServerData;

    void Awake()
    {
        UIEventListener.Get(m_ButtonSelect).onClick = SelectClick;
    }

    void Start()
    {
        m_ServerDataList = CSingleton<ClientData.ClientServer>.Singleton.GetServerData();
        m_AccountList = CSingleton<ClientData.ClientLogin>.Singleton.GetSavedAccountList();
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
        // The _sd argument is not read. The highlight changes after a broadcast only if
        // ClientServer's selected server, compared by reference, has been updated by then.
        if (m_ServerData == CSingleton<ClientData.ClientServer>.Singleton.GetSelectServer())
        {
            m_spriteBack.spriteName = "new/s_sprite_34";
        }
        else
        {
            m_spriteBack.spriteName = "new/s_sprite_17";
        }
    }
    // 刷新UI显示
    public void InitUI(int _index)
    {
        // Out-of-range indexes are skipped. For example, with 5 servers, index 5 leaves the row
        // unchanged.
        if (m_index != _index && _index < m_ServerDataList.Count)
        {
            m_ServerData = m_ServerDataList[_index];

            CheckIsSelect(m_ServerData);
            m_labelName.text = m_ServerData.name;

            // Each of the three label constants picks its own badge sprite. Any other label,
            // including an empty one, hides the badge.
            switch (m_ServerData.label)
            {
                case (m_LabelNew):
                    {
                        m_spriteLabel.enabled = true;
                        m_spriteLabel.spriteName = "new/s_sprite_1";
                        break;
                    }
                case (m_LabelRecommend):
                    {
                        m_spriteLabel.enabled = true;
                        m_spriteLabel.spriteName = "new/s_sprite_3";
                        break;
                    }
                case (m_LabelHot):
                    {
                        m_spriteLabel.enabled = true;
                        m_spriteLabel.spriteName = "new/s_sprite_2";
                        break;
                    }
                default :
                    {
                        m_spriteLabel.enabled = false;
                        break;
                    }
            }

            m_spriteState.color = CommonFunc.GetServerColor(m_ServerData.serverStatus); 


            var SaveAccount = CSingleton<ClientData.ClientLogin>.Singleton.GetSavedAccount();
            // A saved role is shown only for an account that matches the saved account's name and
            // password and this server's id. Otherwise the role node is hidden.
            var Account = m_AccountList.Find((s) =>
            {
                return s.name == SaveAccount.name && s.password == SaveAccount.password && s.serverId == m_ServerData.id;
            });
            m_RoleInfo.SetActive(Account != null);
            if (Account != null)
            {
                m_RoleLevel.text = "Lv" + Account.roleLevel.ToString();
                m_RoleName.text = Account.roleName;
            }

            // Set last, so a skipped call keeps the previously shown index.
            m_index = _index;
        }
    }

    void OnDestroy()
    {
        RemoveMessage();
    }
}
