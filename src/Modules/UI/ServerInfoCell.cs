/*
 * Shows one server's name in a list cell and, when its button is clicked, passes the server record
 * stored by InitServer to the callback supplied with it.
 */
using System;
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// 服务器列表子单元
    /// </summary>
    public class ServerInfoCell:MonoBehaviour
    {
        [SerializeField]private UILabel m_serverNameText;
        [SerializeField]private GameObject m_serverNameTBtn;

        private ClientData.ServerData m_currentServer;
        private Action<ClientData.ServerData> m_back;

        public void Start()
        {
            // Wired in Start, so a click before InitServer finds m_back null and does nothing.
            UIEventListener.Get(m_serverNameTBtn).onClick = OnClickSelectServer;
        }

        public void InitServer(ClientData.ServerData data,Action<ClientData.ServerData> back)
        {
            m_serverNameText.text = data.name;
            m_currentServer = data;
            m_back = back;
        }

        private void OnClickSelectServer(GameObject go)
        {
            m_back?.Invoke(m_currentServer);
        }

    }
}
