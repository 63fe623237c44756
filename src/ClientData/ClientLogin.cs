/*
 * Drives the client login flow. It sends login and account-creation requests, and on success it
 * remembers the account in a most-recent-first list. The role details are written to PlayerPrefs
 * once a role is created. It also answers server heartbeats, fetches and switches server lines,
 * deletes accounts, and keeps the latest SDK login data in CurrDraritoSDKInfo for SDK logins and
 * the query and bind web calls. m_Account and m_Password are set when a login is sent and read
 * back when the reply arrives, so a second login sent before the first reply changes what gets
 * saved. The wait indicator is shown on each request and hidden in the matching reply handler.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Common;
using static Common.AppInterface;
using Common.Messenger;
using Network.Core.Network;
using SimpleJSON;
using UnityEngine;
using static Drarito.Sdk;
using JallaRa;
using JallaRa.Network.Utility;

namespace ClientData
{
    /// <summary>
    /// Singleton that works as a client data processor. RegisterMessage and RemoveMessage attach
    /// and detach its heartbeat and role-creation handlers.
    /// </summary>
    public class ClientLogin : CSingleton<ClientLogin>, IClentDataProcesser
    {
        /// <summary>
        /// PlayerPrefs key for the per-server account list. GetSavedAccountListByArea appends a
        /// number to it, so area 2 reads "Accounts2".
        /// </summary>
        private const string AccountName = "Accounts";
        /// <summary>
        /// PlayerPrefs key for the PC account list, which stores only names and passwords.
        /// </summary>
        private const string PcAccountName = "PcAccounts";
        /// <summary>
        /// Shared with MD5 by GemMd5. Its length is reset at the start of every call, so it never
        /// carries text from one call into the next.
        /// </summary>
        private static readonly StringBuilder StringBuilder = new StringBuilder();

        private static readonly MD5 MD5 = System.Security.Cryptography.MD5.Create();

        public const string Str_OnLoginResHandle = "OnLoginRes";
        public const string Str_OnCreateAccountResHandle = "OnCreateAccountRes";
        public string StrAccount { get { return m_Account; } }
        public string StrPassword { get { return m_Password; } }
        /// <summary>
        /// Line reported by the last server-lines reply, or the destination line of the last switch
        /// reply.
        /// </summary>
        public int CurrentLine;
        /// <summary>
        /// Sorted by m_nLine in ascending order each time GetServerLinesInfo gets a reply.
        /// </summary>
        public CGameServerInfo[] ServerLines;
        public string adid;
        /// <summary>
        /// Account and password of the most recent login request; LoginResultHandle saves these
        /// when the server answers with code 0.
        /// </summary>
        private string m_Account = "";
        private string m_Password = "";
        /// <summary>
        /// Most recently used first, keyed by name plus server id. It is rebuilt from PlayerPrefs
        /// by GetSavedAccount and written back by OnCreateRoleSuc.
        /// </summary>
        private List<Account> m_AccountsList = new List<Account>();
        /// <summary>
        /// Most recently used first, keyed by name only, and written to PlayerPrefs on every
        /// SavePcAccount.
        /// </summary>
        private List<Account> m_PcAccountList = new List<Account>();

        private SdkLoginInfCache loginbackInfo = SdkLoginInfCache.GetInstance();
        public DraritoSDKLoginRes CurrDraritoSDKInfo;
        public SdkLoginInfCache LoginInfo
        {
            get { return loginbackInfo; }
            set { loginbackInfo = value; }
        }

        private UpdateTokenBack _updateTokenBack = UpdateTokenBack.GetInstance();

        public UpdateTokenBack UpdateTokenBack
        {
            get { return _updateTokenBack; }
            set { _updateTokenBack = value; }
        }


        /// <summary>
        /// Updates memory only; the list reaches PlayerPrefs when OnCreateRoleSuc serializes it. An
        /// existing name and server pair moves to the front with the new password. For example,
        /// [A@1, B@2] becomes [B@2, A@1] after saving B on server 2, and saving A on server 3 adds
        /// a new front entry.
        /// </summary>
        public void SaveAccount(string _count, string _password, uint serverId)
        {
            var account = m_AccountsList.Find((p) => p.name == _count && p.serverId == serverId);
            if (account != null)
            {
                account.password = _password;
                account.serverId = serverId;
                m_AccountsList.Remove(account);
                m_AccountsList.Insert(0, account);
            }    // if
            else
            {
                account = new Account(_count, _password, serverId);
                m_AccountsList.Insert(0, account);
            }
        }    // func SaveAccount

        /// <summary>
        /// Clears the in-memory list and rebuilds it from PlayerPrefs, then returns the front
        /// entry, the most recently used one. If nothing is stored, the list is not cleared and
        /// null is returned even when memory still holds accounts.
        /// </summary>
        public Account GetSavedAccount()
        {
            string savedAccount = PlayerPrefs.GetString(AccountName, "");
            if (!string.IsNullOrEmpty(savedAccount))
            {
                m_AccountsList.Clear();
                JSONArray jsonArr = JSON.Parse(savedAccount).AsArray;
                if (null != jsonArr)
                {
                    int size = jsonArr.Count;
                    for (int i = 0; i < size; i++)
                    {
                        uint tempServerId;
                        ushort role_level;
                        uint role_Id;
                        // A missing or non-numeric field makes TryParse leave the value as 0, so
                        // damaged entries still load with zero ids and level.
                        uint.TryParse(jsonArr[i]["serverId"].Value, out tempServerId);
                        ushort.TryParse(jsonArr[i]["roleLevel"].Value, out role_level);
                        uint.TryParse(jsonArr[i]["roleId"].Value, out role_Id);
                        Account temp = new Account(jsonArr[i]["name"].Value.ToString(),
                            jsonArr[i]["password"].Value.ToString(),
                            tempServerId,
                            role_level,
                            jsonArr[i]["roleName"].Value.ToString(),
                            role_Id);
                        m_AccountsList.Add(temp);
                    }

                    if (m_AccountsList.Count > 0)
                        return m_AccountsList[0];
                }    // JSONArray != null
            }    // string.IsNullOrEmpty

            return null;
        }    // func GetSavedAccount

        /// <summary>
        /// Loads from PlayerPrefs only when the list is empty. It returns the live list itself, so
        /// changes made by a caller affect what is saved later.
        /// </summary>
        public List<Account> GetSavedAccountList()
        {
            if (m_AccountsList.Count == 0)
            {
                string savedAccount = PlayerPrefs.GetString(AccountName, "");
                if (!string.IsNullOrEmpty(savedAccount))
                {
                    JSONArray jsonArr = JSON.Parse(savedAccount).AsArray;
                    if (null != jsonArr)
                    {
                        int size = jsonArr.Count;
                        for (int i = 0; i < size; i++)
                        {
                            uint tempServerId;
                            ushort role_level;
                            uint role_Id;
                            uint.TryParse(jsonArr[i]["serverId"].Value, out tempServerId);
                            ushort.TryParse(jsonArr[i]["roleLevel"].Value, out role_level);
                            uint.TryParse(jsonArr[i]["roleId"].Value, out role_Id);
                            Account temp = new Account(jsonArr[i]["name"].Value.ToString(),
                                jsonArr[i]["password"].Value.ToString(),
                                tempServerId,
                                role_level,
                                jsonArr[i]["roleName"].Value.ToString(),
                                role_Id);
                            m_AccountsList.Add(temp);
                        }
                    }    // JSONArray != null
                }    // if !string.IsNullOrEmpty            
            }
            return m_AccountsList;
        }
        /// <summary>
        /// Unlike SaveAccount, entries match on name alone, and the whole list is written back to
        /// PlayerPrefs at once. Role fields are never stored.
        /// </summary>
        public void SavePcAccount(string _count, string _password)
        {
            Account account = m_PcAccountList.Find((p) => p.name == _count);
            if (account != null)
            {
                account.password = _password;
                m_PcAccountList.Remove(account);
                m_PcAccountList.Insert(0, account);
            }
            else
            {
                account = new Account(_count, _password);
                m_PcAccountList.Insert(0, account);
            }

            JSONArray jsonArr = new JSONArray();
            for (int i = 0, i_cnt = m_PcAccountList.Count; i < i_cnt; ++i)
            {
                JSONClass jsonCls = new JSONClass();
                jsonCls["name"] = m_PcAccountList[i].name;
                jsonCls["password"] = m_PcAccountList[i].password;
                jsonArr.Add(string.Empty, jsonCls);
            }
            PlayerPrefs.SetString(PcAccountName, jsonArr.ToString());
        }    // func SavePcAccount

        /// <summary>
        /// Same rebuild-and-return-front behaviour as GetSavedAccount, for the PC list.
        /// </summary>
        public Account GetPcSavedAccount()
        {
            string savedAccount = PlayerPrefs.GetString(PcAccountName, "");
            if (!string.IsNullOrEmpty(savedAccount))
            {
                m_PcAccountList.Clear();
                JSONArray jsonArr = JSON.Parse(savedAccount).AsArray;
                if (null != jsonArr)
                {
                    int size = jsonArr.Count;
                    for (int i = 0; i < size; i++)
                    {
                        Account temp = new Account(jsonArr[i]["name"].Value.ToString(),
                            jsonArr[i]["password"].Value.ToString());
                        m_PcAccountList.Add(temp);
                    }

                    if (m_PcAccountList.Count > 0)
                        return m_PcAccountList[0];
                }    // JSONArray != null
            }    // string.IsNullOrEmpty
            return null;
        }    // func GetPcSavedAccount

        /// <summary>
        /// Lazy load, like GetSavedAccountList; it returns the shared PC list.
        /// </summary>
        public List<Account> GetPcSavedAccountList()
        {
            if (m_PcAccountList.Count == 0)
            {
                string savedAccount = PlayerPrefs.GetString(PcAccountName, "");
                if (!string.IsNullOrEmpty(savedAccount))
                {
                    JSONArray jsonArr = JSON.Parse(savedAccount).AsArray;
                    if (null != jsonArr)
                    {
                        int size = jsonArr.Count;
                        for (int i = 0; i < size; i++)
                        {
                            Account temp = new Account(jsonArr[i]["name"].Value.ToString(),
                                jsonArr[i]["password"].Value.ToString());
                            m_PcAccountList.Add(temp);
                        }
                    }    // JSONArray != null
                }    // if !string.IsNullOrEmpty
            }
            return m_PcAccountList;
        }

        public void RegisterMessage()
        {
            // The server pushes heartbeat requests to this handler, which must reply or the
            // connection is not kept alive.
            Common.AppInterface.ClientHandle.RegPushMsgLoginHeartBeatRequest(PushMsgHeartBeatHandle);

            Messenger.AddListener("OnCreateRoleSuc", OnCreateRoleSuc);
        }
        public void RemoveMessage()
        {
            Common.AppInterface.ClientHandle.RemoveAllLoginRegisterMsg();

            Messenger.RemoveListener("OnCreateRoleSuc", OnCreateRoleSuc);
        }
        public void ClearData()
        {
            // Only the login flag is reset; the saved account lists and the SDK info stay in
            // memory.
            GameDefineAot.IsLogined = false;
        }
        public void Update()
        {

        }
        /// <summary>
        /// Login with account and password. The password is hashed by XQMD5 before sending, and a
        /// fixed product id of 1 is used. The wait indicator stays up until LoginResultHandle hides
        /// it.
        /// </summary>
        public void DraritoLogin(string account, string password)
        {
            m_Account = account;
            m_Password = password;
            GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
            msg.m_nPID = 1;
            msg.m_strAccountName = account;
            msg.m_arPwd = XQMD5.getMd5Hash(password);
            msg.m_strDeviceId = "";
            msg.m_email = "";
            msg.m_idfa = "";

            ClientHandle.SendMsgLoginSystemReqLogin(msg, LoginResultHandle);

            UIMessageMgr.ShowMsgWait(true, "");
        }    // func DraritoLogin

        /// <summary>
        /// The account argument goes into the token field rather than the account name, and the
        /// password field is the hash of a fixed string. The password argument is only kept for
        /// saving after a successful reply.
        /// </summary>
        public void PuidLogin(string account, string password)
        {
            m_Account = account;
            m_Password = password;

            GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
            msg.m_nPID = 1;

            msg.m_arPwd = XQMD5.getMd5Hash("SUPER_LOGIN_PASSWORD");
            msg.m_strDeviceId = "";
            msg.m_email = "";
            msg.m_idfa = "";
            msg.m_strToken = account;
            ClientHandle.SendMsgLoginSystemReqLogin(msg, LoginResultHandle);
            UIMessageMgr.ShowMsgWait(true, "");
        }

        /// <summary>
        /// Does nothing when no SDK info has been stored by SaveSDKInfo. m_Password is not changed
        /// here, so a successful reply saves whatever password was last set.
        /// </summary>
        public void DraritoSDKLogin()
        {
            if (CurrDraritoSDKInfo != null)
            {
                m_Account = CurrDraritoSDKInfo.cuname;
                GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
                msg.m_nLine = 0;
                // ushort.Parse throws if channelid is null, empty, not numeric or above 65535; in
                // that case nothing is sent and the wait indicator is never shown.
                msg.m_nPID = ushort.Parse(CurrDraritoSDKInfo.channelid);
                msg.m_nPUID = CurrDraritoSDKInfo.cuid;
                msg.m_strAccountName = CurrDraritoSDKInfo.cuname;
                msg.m_strToken = CurrDraritoSDKInfo.token;
                msg.m_arPwd = XQMD5.getMd5Hash("XXXXXXX");
                string devID = SystemInfo.deviceUniqueIdentifier;
                // The device id falls back to the device's unique identifier when adid is empty,
                // and that value is cached in adid for later logins.
                if (string.IsNullOrEmpty(adid))
                {
                    adid = devID;
                }
                msg.m_strDeviceId = adid;

                // Null or empty SDK fields are sent as empty strings so the message never carries
                // null.
                msg.m_email = string.IsNullOrEmpty(CurrDraritoSDKInfo.email) ? "" : CurrDraritoSDKInfo.email;
                msg.m_idfa = string.IsNullOrEmpty(CurrDraritoSDKInfo.idfa) ? "" : CurrDraritoSDKInfo.idfa;
                Debug.Log("=msg.m_idfa==>" + msg.m_idfa + "=msg.m_idfa==>" + msg.m_idfa);
                ClientHandle.SendMsgLoginSystemReqLogin(msg, LoginResultHandle);
                UIMessageMgr.ShowMsgWait(true, "");
            }
        }

        /// <summary>
        /// Saving runs before the broadcast, so listeners that read the saved list already see this
        /// account at the front. The server id comes from the server currently selected in
        /// ClientServer. Failure codes are broadcast without saving anything.
        /// </summary>
        private void LoginResultHandle(GameMsg_S2C_LoginResult msg)
        {
            if (msg.m_nMsgCode == 0)
            {
                SaveAccount(m_Account, m_Password, ClientServer.Singleton.GetSelectServer().id);
            }    // if
            UIMessageMgr.ShowMsgWait(false, "");

            Messenger<uint>.Broadcast(ClientLogin.Str_OnLoginResHandle, msg.m_nMsgCode);
            if (msg.m_nMsgCode == 0)
            {
                PlayerPrefs.SetInt("ChatTipsOnce", 0);
            }
        }    // func LoginResultHandle

        /// <summary>
        /// The password is hashed the same way as in DraritoLogin. The result comes back through
        /// CreateAccountHandle.
        /// </summary>
        public void DraritoCreateAccount(string account, string password)
        {
            GameMsg_C2S_CreateAccount msg = new GameMsg_C2S_CreateAccount();
            msg.m_strAccount = account;
            msg.m_arPwd = XQMD5.getMd5Hash(password);
            ClientHandle.SendMsgLoginSystemCreateAccount(msg, CreateAccountHandle);

            UIMessageMgr.ShowMsgWait(true, "");
        }    // func DraritoCreateAccount

        private void CreateAccountHandle(GameMsg_S2C_CreateAccountResult msg)
        {
            // Listeners receive a success flag, which is true only for code 0, and the code as a
            // string.
            Messenger<bool, string>.Broadcast(ClientLogin.Str_OnCreateAccountResHandle, msg.m_nMsgCode == 0, msg.m_nMsgCode.ToString());
            UIMessageMgr.ShowMsgWait(false, "");
        }    // func CreateAccountHandle

        /// <summary>
        /// The server time is stored first, then the reply is sent. A PVP ping goes out as well,
        /// but only while the PVP client is connected.
        /// </summary>
        private void PushMsgHeartBeatHandle(GameMsg_HeartBeatRequest msg)
        {
            ClientPlayer.Singleton.SavedServerTime = msg.m_nServerTime;
            SendHeartBeat();
            if (CPVPGameClient.Singleton.net.IsConnected)
                SendPVPHeartBeat();
        }    // func PushMsgHeartBeatHandle

        private void SendPVPHeartBeat()
        {
            GameMsg_MSG_C2P_PVP_Ping msg = new GameMsg_MSG_C2P_PVP_Ping();

            Common.AppInterface.PVPClientHandle.SendMsgLoginHeartBeatResponse(msg);
        }    // func SendPVPHeartBeat

        private void SendHeartBeat()
        {
            GameMsg_HeartBeatResponse msg = new GameMsg_HeartBeatResponse();

            Common.AppInterface.ClientHandle.SendMsgLoginHeartBeatResponse(msg);
        }    // func SendHeartBeat

        public bool IsDirectEnterGame
        {
            get;
            set;
        }

        /// <summary>
        /// Copies into the existing object instead of replacing it, so references to
        /// CurrDraritoSDKInfo see the new values. A null argument leaves the fields as they were,
        /// or leaves a freshly created empty object.
        /// </summary>
        public void SaveSDKInfo(DraritoSDKLoginRes data)
        {
            if (CurrDraritoSDKInfo == null)
            {
                CurrDraritoSDKInfo = new DraritoSDKLoginRes();
            }

            if (data != null)
            {
                CurrDraritoSDKInfo.cuid = data.cuid;
                CurrDraritoSDKInfo.cuname = data.cuname;
                // An empty nickname falls back to cuid, so DraritoSDKLogin always has an account
                // name when the SDK gave a user id.
                if (string.IsNullOrEmpty(CurrDraritoSDKInfo.cuname))
                {
                    CurrDraritoSDKInfo.cuname = data.cuid;
                }
                CurrDraritoSDKInfo.channelid = data.channelid;
                CurrDraritoSDKInfo.token = data.token;
                CurrDraritoSDKInfo.email = data.email;
                CurrDraritoSDKInfo.idfa = data.idfa;
                CurrDraritoSDKInfo.pi = data.pi;
                CurrDraritoSDKInfo.adult = data.adult;
                CurrDraritoSDKInfo.deviceId = data.deviceId;
            }


        }

        bool m_needShowBindAccountBtn;
        bool m_showSetBindBtn;
        bool m_isFaceBook;
        public bool IsDraritoLogin = false;
        public bool IsFaceBookLogin
        {
            get { return m_isFaceBook; }
        }
        ///是否显示设置绑定按钮
        public bool ShowSetBindBtn
        {
            get { return false; }
        }

        public bool ShowBindAccountBtn()
        {
            return false;
        }


        public void SetShowBindAccountBtn(bool show)
        {
            m_needShowBindAccountBtn = show;
        }

        public bool CheckIsOldAndroidPackage()
        {
            return false;
        }

        /// <summary>
        /// True only when CheckIsOldAndroidPackage is true and SDK info exists.
        /// BindFacebookToDrarito relies on this check, so CurrDraritoSDKInfo is non-null there.
        /// </summary>
        public bool CheckIsYNSmFaceBookLogin()
        {
            if (CheckIsOldAndroidPackage())
            {
                if (CurrDraritoSDKInfo == null)
                {
                    return false;
                }
                Debug.Log("CurrDraritoSDKInfo.cuname = " + CurrDraritoSDKInfo.cuname);
                return true;
            } 
            return false;
        }

        /// <summary>
        /// Returns without calling back when no SDK info exists. Otherwise it either posts to the
        /// query endpoint or calls back at once with an empty string, depending on
        /// CheckIsOldAndroidPackage.
        /// </summary>
        public void QueryUserInfo(Action<string> back)
        {
            if (CurrDraritoSDKInfo == null)
            {
                return;
            }
            if (CheckIsOldAndroidPackage())
            {
                CheckInfo cInfo = new CheckInfo()
                {
                    UId = CurrDraritoSDKInfo.cuid,
                    Token = CurrDraritoSDKInfo.token
                };

                string url = Main.JsonNode["sdkApi"];

                // The flags are cleared before the request goes out, so they read false until the
                // reply sets them.
                IsDraritoLogin = false;
                m_isFaceBook = false;
                m_needShowBindAccountBtn = false;
                m_showSetBindBtn = false;
                Debug.Log("check = " + CurrDraritoSDKInfo.cuid);
                WebServer.instance.Post(url, "security/queryuser", JsonUtility.ToJson(cInfo), (string result) =>
                {
                    if (!string.IsNullOrEmpty(result))
                    {
                        Debug.Log("result.text = " + result);
                        JSONNode node = JSONNode.Parse(result);

                        JSONNode Codenode = node["Code"];
                        m_isFaceBook = false;
                        // An empty Code means the query succeeded. A missing CUId then sets
                        // IsDraritoLogin and hides both buttons.
                        if (string.IsNullOrEmpty(Codenode))
                        {
                            string CUId = node["CUId"];
                            string UserName = node["UserName"];
                           
                            if (!string.IsNullOrEmpty(CUId))
                            {
                                m_showSetBindBtn = true;
                                // The prefix checks run in order. "guest-4a" shows the bind button
                                // and sets m_isFaceBook. "guest-50a" matches "guest-" but not
                                // "guest-4", and then the last check hides both buttons. Any other
                                // user name hides only the bind-account button.
                                if (UserName.StartsWith("guest-"))
                                {
                                    m_needShowBindAccountBtn = true;
                                    if (UserName.StartsWith("guest-4"))
                                    {
                                        m_isFaceBook = true;
                                    }
                                    if (UserName.StartsWith("guest-50"))  //游客账号登录
                                    {
                                        m_needShowBindAccountBtn = false;
                                        m_showSetBindBtn = false;
                                    }
                                } 
                                else
                                {
                                    m_needShowBindAccountBtn = false;
                                }
                            }
                            else
                            {
                                m_showSetBindBtn = false;
                                m_needShowBindAccountBtn = false;
                                IsDraritoLogin = true;
                            }
                   
                        }
                        else
                        {
                            m_needShowBindAccountBtn = false;
                            m_showSetBindBtn = false;
                        }
                   
                    }
                    // The callback runs even for an empty result, after the flags have been
                    // updated.
                    if (back != null)
                        back(result);
                });
            }
            else
            { 
                if (back != null)
                    back("");
            }
        
        }

        /// <summary>
        /// Gem a 32-character length Md5
        /// </summary>

        private string GemMd5(string @string)
        {
            StringBuilder.Length = 0;

            foreach (byte b in MD5.ComputeHash(Encoding.UTF8.GetBytes(@string)))
            {
                StringBuilder.Append(b.ToString("X2"));
            }

            return StringBuilder.ToString().ToLower();
        }


        /// <summary>
        /// Calls back with an empty string without posting whenever CheckIsYNSmFaceBookLogin is
        /// false. Otherwise it sends the user name, the lowercase MD5 of the password and the SDK
        /// id and token.
        /// </summary>
        public void BindFacebookToDrarito(string UserName, string Password, Action<string> back)
        {
            if (!CheckIsYNSmFaceBookLogin())
            {
                if (back != null)
                {
                    back("");
                }
                return;
            }
            BindInfo cInfo = new BindInfo()
            {
                UserName = UserName,
                Password = GemMd5(Password),
                UId = CurrDraritoSDKInfo.cuid,
                Token = CurrDraritoSDKInfo.token,
                UserType = 4
            };

            string url = Main.JsonNode["sdkApi"];
            WebServer.instance.Post(url, "security/updatethirdlogin", JsonUtility.ToJson(cInfo), (string result) =>
            {
                Debug.Log("bind result = " + result);
                JSONNode node = JSONNode.Parse(result);
                JSONNode Codenode = node["Code"];
                // Only a Code of "0" clears the bind-account flag; any other code leaves the flags
                // unchanged. The callback always gets the raw result.
                if (!string.IsNullOrEmpty(Codenode))
                {
                    if (Codenode.Equals("0"))
                    {
                        m_needShowBindAccountBtn = false;
                    }
                }

                if (back != null)
                    back(result);
            });
        }

        /// <summary>
        /// Matches the new role to an account by the role's server id and the name of the last
        /// login, and records the role's level, name and id on it. Then it writes the whole
        /// per-server list to PlayerPrefs, which is the only place that list is saved. It finishes
        /// by refreshing the server lines.
        /// </summary>
        void OnCreateRoleSuc()
        {

            RoleInfoData roleInfo = ClientPlayer.Singleton.RoleInfo;
            var account = m_AccountsList.Find((p) => (p.serverId == roleInfo.SereverID) && (p.name == m_Account));
            if (account != null)
            {
                account.UpdateRole(roleInfo.Level, roleInfo.RoleName, roleInfo.RoleID);
            }


            JSONArray jsonArr = new JSONArray();
            for (int i = 0, i_cnt = m_AccountsList.Count; i < i_cnt; ++i)
            {
                JSONClass jsonCls = new JSONClass();
                jsonCls["name"] = m_AccountsList[i].name;
                jsonCls["password"] = m_AccountsList[i].password;
                // Numbers are stored as strings and read back with TryParse in the loaders.
                jsonCls["serverId"] = m_AccountsList[i].serverId.ToString();

                jsonCls["roleLevel"] = m_AccountsList[i].roleLevel.ToString();
                jsonCls["roleName"] = m_AccountsList[i].roleName;
                jsonCls["roleId"] = m_AccountsList[i].roleId.ToString();

                jsonArr.Add(string.Empty, jsonCls);
            }
            PlayerPrefs.SetString(AccountName, jsonArr.ToString());

            GetServerLinesInfo(null);
        }

        /// <summary>
        /// Reads a separate numbered key without touching m_AccountsList, and returns a new list,
        /// empty when nothing is stored.
        /// </summary>
        public List<Account> GetSavedAccountListByArea(int selectPackage)
        {
            string accountName = string.Format("{0}{1}", AccountName, selectPackage);
            string savedAccount = PlayerPrefs.GetString(accountName, "");

            List<Account> list = new List<Account>();
            if (!string.IsNullOrEmpty(savedAccount))
            {
                JSONArray jsonArr = JSON.Parse(savedAccount).AsArray;
                if (null != jsonArr)
                {
                    int size = jsonArr.Count;
                    for (int i = 0; i < size; i++)
                    {
                        uint tempServerId;
                        ushort role_level;
                        uint role_Id;
                        uint.TryParse(jsonArr[i]["serverId"].Value, out tempServerId);
                        ushort.TryParse(jsonArr[i]["roleLevel"].Value, out role_level);
                        uint.TryParse(jsonArr[i]["roleId"].Value, out role_Id);
                        Account temp = new Account(jsonArr[i]["name"].Value.ToString(),
                            jsonArr[i]["password"].Value.ToString(),
                            tempServerId,
                            role_level,
                            jsonArr[i]["roleName"].Value.ToString(),
                            role_Id);
                        list.Add(temp);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// On reply it stores the current line and the line list, then broadcasts
        /// OnGetServerLineInfo before calling onRet, so listeners see the sorted array first.
        /// </summary>
        public void GetServerLinesInfo(Action onRet)
        {
            ClientHandle.SendMsgGetGameServersInfo((r) =>
            {
                CurrentLine = r.m_currentLine;
                ServerLines = r.m_listGameServersInfo;
                Array.Sort(ServerLines, (CGameServerInfo a, CGameServerInfo b) =>
                {
                    return a.m_nLine - b.m_nLine;
                });
                Messenger.Broadcast("OnGetServerLineInfo");
                if (onRet != null)
                    onRet();
            });
        }

        public void SwitchLine(int line, Action<SwitchLineResult> onRet)
        {
            ClientHandle.SendMsgSwitchLine(line, (r) =>
            {
                // CurrentLine takes the destination line whatever the result code is; callers can
                // tell success from failure only through the result passed to onRet.
                CurrentLine = r.m_dstLine;
                if (onRet != null)
                {
                    onRet(r.m_enumResult);
                }
            });
        }

        public void DeleteAccount()
        {
            string userId = "";
            // The user id is sent empty unless the SDK is enabled in GameConfig and SDK info has
            // been stored.
            if (GameConfig.OpenDraritoSDK && CurrDraritoSDKInfo != null)
            {
                userId = CurrDraritoSDKInfo.cuid;
            }
            ClientHandle.SendMsgDeleteAccount(userId, DeleteAccountRes);

            UIMessageMgr.ShowMsgWait(true, "");
        }
        private void DeleteAccountRes(GameMsg_S2C_DeleteAccountRes msg)
        {

            UIMessageMgr.ShowMsgWait(false, "");
            // A non-zero code shows the localized text keyed by the code's string form. Success
            // only hides the wait indicator here.
            if (msg.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null, null);
                return;
            }
        }
    }    // class ClientLogin
}
