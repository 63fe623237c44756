/*
 * Keeps the client's list of game servers, parsed from a JSON array, and tracks which server the
 * player has chosen. UpdateData replaces the list and points the current choice at the refreshed
 * entry with the same id. The choice arrives through the OnServerSelect message and is remembered
 * by name in PlayerPrefs. When no choice is cached, GetSelectServer tries that saved name, then a
 * label match, then the first server in the list. CanLogin decides entry from the address stored
 * by UpdataInsideIP together with each server's whitelist, status and blacklist.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using UnityEngine.Networking;
using SimpleJSON;
using Common.Messenger;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace ClientData
{
    public class ClientServer : CSingleton<ClientServer>
	{
        /// <summary>
        /// Message key shared with senders; a ServerData broadcast under it reaches OnServerSelect.
        /// </summary>
        public const string Str_OnServerSelect = "OnServerSelect";

        /// <summary>
        /// PlayerPrefs key holding the chosen server's name, not its id. Restoring uses the first
        /// server whose name matches, so it relies on names staying unique and unchanged between
        /// sessions.
        /// </summary>
        private const string selectServerName = "SelectServerName";

        /// <summary>
        /// Current selection. It stays null until chosen or resolved, and UpdateData sets it back
        /// to null when the refreshed list lacks its id.
        /// </summary>
        private ServerData m_SelectServer;

        private List<ServerData> m_data = new List<ServerData>();
        private string m_InsideIP;

        /// <summary>
        /// Private, so callers go through the singleton base; it subscribes to the selection
        /// message when the instance is created.
        /// </summary>
        private ClientServer()
        {
            RegisterMessage();
        }

        private void RegisterMessage()
        {
            Messenger<ServerData>.AddListener(Str_OnServerSelect, OnServerSelect);
        }

        private void RemoveMessage()
        {
        }

        private void ClearData()
        {
            if (m_data != null) m_data.Clear();
            m_data = null;
            m_SelectServer = null;
        }

        /// <summary>
        /// Expects _data to be a JSON array of server objects. The list is cleared before parsing,
        /// so a non-numeric id, port or status makes uint.Parse or int.Parse throw and leaves
        /// m_data holding only the servers parsed before that entry.
        /// </summary>
        public void UpdateData(string _data)
        {
            m_data.Clear();
            JSONNode resData = JSON.Parse(_data);
            if (null != resData)
            {
                JSONNode whitelistData = null;
                JSONNode BlacklistData = null;
                for (int index = 0; index < resData.Count; ++index)
                {
                    ServerData server = new ServerData();
                    server.id = uint.Parse(resData[index]["id"].Value.ToString());
                    server.name = resData[index]["name"].Value.ToString();
                    server.ip = resData[index]["ip"].Value.ToString();
                    server.port = int.Parse(resData[index]["port"].Value.ToString());
                    // Status is parsed as int and narrowed to byte before the enum cast, so only
                    // the low eight bits count: "2" gives (ServerStatus)2, and "258" also gives 2.
                    server.serverStatus = (ServerStatus)(byte)int.Parse(resData[index]["status"].Value);
                    server.label = resData[index]["label"].Value.ToString();
                    // When the bserver node compares equal to null, the address falls back to ip
                    // and port joined by a colon; port 8000 gives "<ip>:8000".
                    if (resData[index]["bserver"] == null)
                    {
                        UnityEngine.Debug.Log("bservernull");
                        server.bserver = server.ip + ":" + server.port;
                    }
                    else
                    {
                        UnityEngine.Debug.Log("bservernullnot null");
                        server.bserver = resData[index]["bserver"].Value.ToString();
                    }
                    whitelistData = resData[index]["whitelist"];
                    for(int i = 0; i < whitelistData.Count; i++)
                    {
                        server.whitelist.Add(whitelistData[i].Value.ToString());
                    }
                    BlacklistData = resData[index]["blacklist"];
                    for (int i = 0; i < BlacklistData.Count; i++)
                    {
                        server.blacklist.Add(BlacklistData[i].Value.ToString());
                    }
                    server.lbsWebServiceKey = resData[index]["lbsWebServiceKey"];
                    server.lbsTableID = resData[index]["lbsTableID"];
                    m_data.Add(server);
                }
            }
            // Re-binds the selection to the new objects by id. If the refreshed list has no such
            // id, Find returns null and the next GetSelectServer picks a default again.
            if(m_SelectServer != null)
            {
                m_SelectServer = m_data.Find(p => p.id == m_SelectServer.id);
            }
        }

        /// <summary>
        /// Strips newlines so the stored address can equal the whitelist entries checked in
        /// CanLogin.
        /// </summary>
        public void UpdataInsideIP(string _data)
        {
            m_InsideIP = _data.Replace( "\n", "");
        }
        public string GetInsideIP()
        {
            return m_InsideIP;
        }
        /// <summary>
        /// Ignores null. Otherwise it stores the choice and saves its name, which GetSelectServer
        /// reads in a later session.
        /// </summary>
        public void OnServerSelect(ServerData _data)
        {
            if (_data != null)
            {
                m_SelectServer = _data;
                UnityEngine.PlayerPrefs.SetString(selectServerName, m_SelectServer.name);
            }
        }

        /// <summary>
        /// Resolution order is the cached selection, then the server named by the saved PlayerPrefs
        /// value, then the first server carrying either of the two labels below, then element 0.
        /// Only OnServerSelect writes PlayerPrefs, so a default picked here is not saved. The last
        /// step expects m_data to be non-empty, because indexing element 0 of an empty list throws.
        /// </summary>
        public ServerData GetSelectServer()
        {
            if(m_SelectServer == null)
            {
                ServerData defaultServer = null;
                if (UnityEngine.PlayerPrefs.HasKey(selectServerName))
                {
                    string name = UnityEngine.PlayerPrefs.GetString(selectServerName);
                    defaultServer = m_data.Find(p => p.name == name);
                    if(defaultServer != null)
                    {
                        m_SelectServer = defaultServer;
                        return m_SelectServer;
                    }
                }

                if(defaultServer == null) 
                    defaultServer = m_SelectServer = m_data.Find(p => p.label == "推荐" || p.label == "新区");

                if (defaultServer == null)
                    defaultServer = m_SelectServer = m_data[0];
            }
            else
                return m_SelectServer;

            return m_SelectServer;
        }

        public List<ServerData> GetServerData()
        {
            return m_data;
        }

		/// <summary>
		/// Whitelist membership of the inside address is checked first and overrides every other
		/// rule. Otherwise a server in maintain status refuses entry, and then a blacklist
		/// containing this package's name refuses it. Every other case allows login.
		/// </summary>
		public bool CanLogin(ServerData _data)
		{
            bool inWhiteList = _data.whitelist.Contains(m_InsideIP);
            if (inWhiteList)
                return true;
			if(_data.serverStatus == ServerStatus.maintain && inWhiteList == false)
			{
				return false;
			}
			//黑名单
			if(_data.blacklist.Contains(PackageConfig.Singleton.GetPackageInfo().pakageName))
			{
				return false;
			}
			
			return true;
		}
	}
}   
