/*
 * Keeps the client's copy of the player's VIP state, recharge history, first-charge rewards,
 * activity card data and daily reward time, all filled from server pushes and request responses.
 * RegisterMessage wires the push handlers and RemoveMessage removes them. A purchase goes through
 * Charge, which asks the server to check it, then through SDKCharge, which gets an order id and
 * hands the order to the payment SDK. Later the server pushes GameMsg_S2C_UpdateCharge, and
 * OnUpdateChargeRes reports the order back, updates the charge flags, fires analytics and calls
 * OnChargeFinished for activity-specific follow-up. Other screens learn of changes through
 * Messenger broadcasts such as "OnRefreshVIPInfo" and "OnRefreshRechargeInfo".
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using JallaRa;
using static Common.AppInterface;
using ClientData;
using Common.Messenger;
using Common;
using JallaRa.Network.Utility;
using SimpleJSON;
using Modules.UI;
using Analysis;
using XLua;
using UnityEngine.Networking;

namespace ClientData
{
    /// <summary>
    /// Singleton data processor whose state is written only by its own handlers. Server pushes
    /// reach UpdateVIPInfo, OnUpdateChargeRes and the card handlers only after RegisterMessage has
    /// run.
    /// </summary>
    public class ClientVIP : CSingleton<ClientVIP>, IClentDataProcesser
    {
        /// <summary>
        /// OnChargeFinished sends a charge to the "UI_Activity_LuckEverydayWnd" Lua table only when
        /// both this recharge id and this GsType match the config row.
        /// </summary>
        public static uint ActLittleActRechargeID = 4001;
        public static uint ActLittleActRechargeType = 4;

        /// <summary>
        /// Id and GsType pair that OnChargeFinished must match together before it calls
        /// "OnChargeSucceed" in the "UI_Activity_GrowthFundWnd" Lua table.
        /// </summary>
        public static uint ActGrowthFundRechargeID = 4009;
        public static uint ActGrowthFundRechangetype = 5;

        /// <summary>
        /// Last VIP snapshot pushed by the server. It stays null until the first push, and
        /// UpdateVIPInfo tests that null to detect its first update.
        /// </summary>
        private CVIPUpdateInfo m_VIPInfo;

        /// <summary>
        /// SDKCharge parses this as a minimum role level. When it is empty, not a number or
        /// negative, the molPay flag stays "0".
        /// </summary>
        private string m_tdpayConfig;

        /// <summary>
        /// Maps card id to end time in the server's integer time format. UpdateMonthCardInfo and
        /// GetMonthCardReward replace the whole map rather than merging into it.
        /// </summary>
        private Dictionary<ushort, uint> m_monthCardInfo;
        /// <summary>
        /// Maps card id to the time of its last reward claim. MonthCardRewardReceived reads it to
        /// decide whether the card has been claimed since the last 05:00 reset.
        /// </summary>
        private Dictionary<ushort, uint> m_monthCardRewardRecord;
        /// <summary>
        /// Invoked with true at the end of every successful charge update in OnUpdateChargeRes.
        /// </summary>
        public Action<bool> VIPCardEvent;

        /// <summary>
        /// Only checks that card id 3 is present in the map. Its end time is never compared with
        /// the server clock.
        /// </summary>
        public bool HasForeverCard()
        {
            return m_monthCardInfo != null && m_monthCardInfo.ContainsKey(3);
        }

        /// <summary>
        /// Recharge ids already bought. GetChargeInfo replaces the list, and OnUpdateChargeRes adds
        /// ids of GsType 1 or 4 without duplicates, which turns ThisIsFirstCharge false for them.
        /// </summary>
        public List<uint> ListChargeID { get; private set; }
        /// <summary>
        /// Server reward flag. Value 1 enables the first-charge reward and value 2 the new-gift
        /// reward, while 3 enables both, as the two properties below show.
        /// </summary>
        public byte RewardType { get; private set; }
        public bool CanGetFirstChargeReward
        {
            get { return RewardType == 1 || RewardType == 3; }
        }
        public bool CanGetNewGiftReward
        {
            get { return RewardType == 2 || RewardType == 3; }
        }
        public bool DianKaHasCharged { get; private set; }
        public bool HasCharged { get; private set; }
        public bool HasGiftCharged { get; private set; }
        /// <summary>
        /// Levels the player has reached for first-charge rewards. The list below holds the levels
        /// already claimed. Both stay null until GetChargeInfo gets its answer, so the query
        /// methods treat null as no data.
        /// </summary>
        private List<byte> firstChargeLevel;
        private List<byte> firstChargeReward;
        public bool FirstChargeLevel(byte level)
        {
            if (firstChargeLevel == null)
            {
                return false;
            }
            return firstChargeLevel.Contains(level);
        }

        public bool FirstChargeReward(byte level)
        {
            if (firstChargeReward == null)
            {
                return false;
            }
            return firstChargeReward.Contains(level);
        }

        /// <summary>
        /// True once at least two first-charge rewards are recorded as claimed. One claimed level
        /// gives Count 1 and returns false.
        /// </summary>
        public bool FirstChargeAll()
        {
            return firstChargeReward != null && firstChargeReward.Count > 1;
        }
        /// <summary>
        /// True when some reached level is missing from the claimed list. For example, reached {1,
        /// 2} with claimed {1} returns true when it checks level 2.
        /// </summary>
        public bool HasFirstChargerReward()
        {
            if (firstChargeLevel == null || firstChargeReward == null)
            {
                return false;
            }
            for (int i = 0; i < firstChargeLevel.Count; i++)
            {
                if (!firstChargeReward.Contains(firstChargeLevel[i]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Taken from the last row of the VIP table, so that row must hold the highest level's
        /// limits.
        /// </summary>
        public static int MaxPhotoCount
        {
            get
            {
                return (int)Config_t_vip.Singleton.Array[Config_t_vip.Singleton.Array.Length - 1].f_PhotoNum;
            }
        }

        /// <summary>
        /// Like MaxPhotoCount, relies on the VIP table being ordered so that the last row is the
        /// top level.
        /// </summary>
        public static uint MaxVIPLevel
        {
            get
            {
                return Config_t_vip.Singleton.Array[Config_t_vip.Singleton.Array.Length - 1].f_VIP;
            }
        }

        public uint DailyRewardTime;
        public Action ActDailyRewardTime;

        /// <summary>
        /// Never returns null. Before any push it logs a warning and caches an empty
        /// CVIPUpdateInfo. Because of that cache, m_VIPInfo is no longer null, and UpdateVIPInfo
        /// then treats the next push as a possible level change rather than the first update.
        /// </summary>
        public CVIPUpdateInfo VIPInfo
        {
            get
            {
                if (m_VIPInfo == null)
                {
                    Debug.LogWarning("Vip info not init, msg is: GameMSG_S2C_UpdateVIPInfo");
                    m_VIPInfo = new CVIPUpdateInfo();
                }
                return m_VIPInfo;
            }
        }

        public bool IsHideVIP
        {
            get
            {
                return VIPInfo.m_bHideVIP;
            }
        }

        public byte VIPLevel
        {
            get
            {
                return VIPInfo.m_nLevel;
            }
        }

        /// <summary>
        /// A level of 0 means the player is not a VIP.
        /// </summary>
        public bool IsVIP
        {
            get
            {
                return VIPLevel > 0;
            }
        }

        public Item_t_vip Config
        {
            get
            {
                return Config_t_vip.Singleton.GetConfig(VIPLevel);
            }
        }

        /// <summary>
        /// The first recharge row whose id lies in [1000, 2000) decides the result, and GsType 2
        /// gives true. For example, with rows 999, 1001 and 1500, row 1001 decides. It throws when
        /// no row is in that range.
        /// </summary>
        public static bool IsDianKa
        {
            get
            {
                var array = Config_t_Recharge.Singleton.Array;
                for (int i = 0; i < array.Length; i++)
                {
                    var cfg = array[i];
                    if (cfg.f_ID >= 1000 && cfg.f_ID < 2000)
                        return cfg.f_GsType == 2;
                }
                throw new InvalidOperationException("Only id of 1000 to 2000 will show in client.");
            }
        }

        string m_currentCporder;
        /// <summary>
        /// Fixed to false, so Charge sends false as the iOS flag to the server.
        /// </summary>
        private bool IsIOS
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Falls back to a fixed account string when the login adid is null or empty. The same
        /// value goes to the server check, the SDK pay call and the log.
        /// </summary>
        private String DeviceID
        {
            get
            {
                if (string.IsNullOrEmpty(ClientLogin.Singleton.adid))
                {
                    return "drarito_pc_account";
                }
                return ClientLogin.Singleton.adid;
            }
        }

        /// <summary>
        /// Subscribes to the VIP, charge, card, gift and daily-reward pushes. Charge info is
        /// requested only when the "OnCreateRoleSuc" Messenger event fires.
        /// </summary>
        public void RegisterMessage()
        {
            Common.AppInterface.ClientHandle.RegPushMsgUpdateVIPInfo(UpdateVIPInfo);

            Common.AppInterface.ClientHandle.RegUpdateChargeRes(OnUpdateChargeRes);

            Common.AppInterface.ClientHandle.RegisterMsg_UpdateActivityCardInfo(this.UpdateMonthCardInfo);
            Common.AppInterface.ClientHandle.RegPushMsgSendVIPGiftReward(this.SendVIPGiftReward);

            ClientHandle.RegSyncDailyRewardInfo(RegSyncDailyRewardInfo);

            Messenger.AddListener("OnCreateRoleSuc", GetChargeInfo);
        }

        public void RemoveMessage()
        {
            Common.AppInterface.ClientHandle.RemoveAllVIPPushRegisterMsg();

            Messenger.RemoveListener("OnCreateRoleSuc", GetChargeInfo);
        }

        /// <summary>
        /// Resets only the VIP snapshot and card end times. Charge flags, first-charge lists, card
        /// claim records and DailyRewardTime keep their values.
        /// </summary>
        public void ClearData()
        {
            m_VIPInfo = null;
            m_monthCardInfo = null;
        }

        public void Update()
        {
        }

        public void ShowTimesNotEnough()
        {
            // The OK button runs OpenChargeWnd. Cancel passes null, so it only closes the box.
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("次数已用完，提升VIP等级可增加次数。\n是否前去提升VIP等级？"), OpenChargeWndOk, null);
        }

        private void OpenChargeWndOk()
        {
            OpenChargeWnd();
        }

        private void UpdateVIPInfo(GameMSG_S2C_UpdateVIPInfo msg)
        {
            // Both values must be read before m_VIPInfo is overwritten, to detect the first push
            // and a level change.
            bool first = m_VIPInfo == null;
            int oldLevel = m_VIPInfo != null ? m_VIPInfo.m_nLevel : 0;
            m_VIPInfo = msg.m_VIPInfo;

            Messenger.Broadcast("OnRefreshVIPInfo");
            // On the first push only, the SDK user-info event is sent once. It is the enter-game
            // event for direct entry and the create-role event otherwise.
            if (first)
            {
                // 第一次再上报都准备
                if (ClientLogin.Singleton.IsDirectEnterGame)
                    ClientPlayer.Singleton.DraritoSDKSendUserInfo(GameConfig.Event_EnterGame);
                else
                    ClientPlayer.Singleton.DraritoSDKSendUserInfo(GameConfig.Event_CreateRole);
            }
            else if (oldLevel != m_VIPInfo.m_nLevel)
            {
                // After the first push, the top UI is refreshed only when the level actually
                // changed.
                Messenger.Broadcast("RefreshLocalPlayerTopUI");
            }
        }

        private void SendVIPGiftReward(GameMsg_S2C_SendVIPGiftReward msg)
        {
            // An empty reward list opens no window.
            if(msg.m_Rewards.Count > 0)
            {
                UI_ItemRewardWnd.Create(msg.m_Rewards);
            }
        }
        /// <summary>
        /// 隐藏VIP标记
        /// </summary>
        /// <param name="isHide"></param>
        public void SendMsgSetHideVIP(bool isHide)
        {
            // No request is sent when the flag already has the requested value. Otherwise the wait
            // indicator stays up until the response arrives.
            if (VIPInfo.m_bHideVIP == isHide)
                return;
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendMsgHideVIP(isHide, delegate (GameMsg_S2C_SetHideVIPRes res)
            {
                UIMessageMgr.ShowMsgWait(false, "");
                if (res.m_nMsgCode != 0)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
                    return;
                }

                // The local flag changes only on result code 0, and it takes the server's echoed
                // value rather than the requested one.
                VIPInfo.m_bHideVIP = res.m_bHideVIP;
            });
        }

        /// <summary>
        /// Checks the daily reward against the player's own current level. The VIP daily-reward
        /// window opens and is added to the first-login windows only when the reward can be claimed
        /// now.
        /// </summary>
        public void TryOpenDailyRewardWnd()
        {
            string reason;
            int days;
            ClientVIP.CanGetVipDailyReward reasonType;
            if (CanGetDailyReward(VIPInfo.m_nLevel, out days, out reasonType, out reason))
            {
                UIManager.ShowUISync(UIFlag.ui_vip, UIFlag.ui_vip_daily_reward, UIFlag.ui_world);
                GameLogic.Singleton.AddFirstLoginShowWnds(UIFlag.ui_vip_daily_reward);
            }
        }

        public enum CanGetVIPLevelUpReward
        {
            CanGet,
            HaveReceived,
            NotBecomeVIP,
            NotExitVIPReward,
            LevelNotEnough
        }

        /// <summary>
        /// Checks run in order: the player is not a VIP, the requested level is below 1, the
        /// requested level is above the current level, the level is already in m_listRecord. For
        /// example, a VIP 3 asking for level 2 that is not in the record gets CanGet and true.
        /// strReason is the localized text for the key "CanGetVIPLevelUpReward." plus the enum
        /// name.
        /// </summary>
        public bool CanGetLevelUpReward(ushort level, out CanGetVIPLevelUpReward reason, out string strReason)
        {
            bool result = false;
            if (VIPInfo.m_nLevel < 1)
            {
                reason = CanGetVIPLevelUpReward.NotBecomeVIP;
                result = false;
            }
            else if (level < 1)
            {
                reason = CanGetVIPLevelUpReward.NotExitVIPReward;                
                result = false;
            }
            else if (level > VIPInfo.m_nLevel)
            {
                reason = CanGetVIPLevelUpReward.LevelNotEnough;
                result = false;
            }
            else
            {
                // The byte cast cannot cut the value, because levels above the byte-sized current
                // level were rejected in the branch before.
                bool isGet = VIPInfo.m_listRecord.Contains((byte)level);
                if (isGet)
                    reason = CanGetVIPLevelUpReward.HaveReceived;
                else
                    reason = CanGetVIPLevelUpReward.CanGet;
                result = !isGet;
            }
            strReason = Localization.Get("CanGetVIPLevelUpReward." + reason.ToString());
            return result;
        }

        public enum CanGetVipDailyReward
        {
            CanGet,
            HaveReceived,
            NotBecomeVIP,
            LevelError
        }

        /// <summary>
        /// The level must equal the current VIP level. The last reward time is moved to 05:00 of
        /// its own day, and the reward is open once more than one whole day has passed since then.
        /// For example, a claim at 14:00 on day D gives a base of D 05:00. At D+1 06:00 the gap is
        /// 25h, so TotalDays is 1.04 and the result is CanGet. At D+1 04:00 the gap is 23h, so the
        /// result is HaveReceived.
        /// </summary>
        public bool CanGetDailyReward(ushort level, out int days, out CanGetVipDailyReward reason, out string strReason)
        {
            bool result = false;
            if (VIPInfo.m_nLevel < 1)
            {
                days = 0;
                reason = CanGetVipDailyReward.NotBecomeVIP;
                result = false;
            }
            else if (VIPInfo.m_nLevel != level)
            {
                days = 0;
                reason = CanGetVipDailyReward.LevelError;
                result = false;
            }
            else
            {
                DateTime dt = CommonFunc.ConvertIntDateTime(VIPInfo.m_nRewardTime);
                dt = new DateTime(dt.Year, dt.Month, dt.Day, 5, 0, 0);
                var diff = ClientPlayer.Singleton.CurDtServerTime - dt;
                result = diff.TotalDays > 1;
                // days is the whole-day part of the same gap, so 25h gives 1.
                days = diff.Days;                
                reason = result ? CanGetVipDailyReward.CanGet : CanGetVipDailyReward.HaveReceived;
            }
            strReason = Localization.Get("CanGetVipDailyReward." + reason.ToString());
            return result;
        }

        /// <summary>
        /// The response replaces every charge flag and list at once, then broadcasts
        /// "OnRefreshRechargeInfo" so open windows redraw.
        /// </summary>
        private void GetChargeInfo()
        {
            ClientHandle.SendMsgGetChargeInfo(r =>
            {
                ListChargeID = r.m_listChargeID;
                RewardType = r.m_nRewardType;
                firstChargeLevel = r.m_setFirstChargeLevel;
                firstChargeReward = r.m_setGetFirstReward;
                DianKaHasCharged = r.m_bHasCardCharged;
                HasCharged = r.m_bHasCharged;
                HasGiftCharged = r.m_bHasGiftCharged;
                Messenger.Broadcast("OnRefreshRechargeInfo");
            });
        }

        /// <summary>
        /// Returns true as soon as the check is sent. The purchase goes on only if the server
        /// answers code 0, and then it uses the charge id and account id that the server returned.
        /// </summary>
        public bool Charge(uint id)
        {
            bool ios = IsIOS;
            Debug.Log(string.Format("Check charge, with server, device id: {0}, is ios: {1}", DeviceID, ios));
            UIMessageMgr.ShowMsgWait(true, "");
            ClientHandle.SendMsgCheckCharge(id, DeviceID, ios, (GameMsg_S2C_CheckChargeRes r) =>
            {
                UIMessageMgr.ShowMsgWait(false, "");
                if (r.m_nMsgCode == 0)
                {
                    SDKCharge(r.m_nChargeID, r.m_nAccountID);
                }
                else
                {
                    UIMessageMgr.ShowMsgWait(false, "");
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(r.m_nMsgCode.ToString()));
                }
            });
            return true;
        }

        private void SDKCharge(uint chargeId, uint accountId)
        {
            // An id that is not in the recharge table shows a message and stops before any order
            // is created.
            var config = System.Array.Find(Config_t_Recharge.Singleton.Array, a => { return a.f_ID == chargeId; });
            if (config == null)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("找不到该充值数据，id: {0} "), chargeId));
                return;
            }
            // Cleared before the order request so that OnUpdateChargeRes never sees an older
            // order. State "1" marks order creation, and in that state GetOrderId falls back to a
            // local id when the order service is missing or reports failure.
            m_currentCporder = "";
            GetOrderId(config, "", "1", (string cpOrderId) =>
            {
                m_currentCporder = cpOrderId;
                SDKCharge(chargeId, accountId, config, cpOrderId);
            });
        }

        /// <summary>
        /// Turns the recharge config and role info into the string arguments of the SDK pay call.
        /// The order id comes from GetOrderId and the device id from DeviceID.
        /// </summary>
        private void SDKCharge(uint chargeId, uint accountId, Item_t_Recharge config, string cporder)
        {
            RoleInfoData r = ClientPlayer.Singleton.RoleInfo;

            String money = config.f_RechargeMoney.ToString();
            string diamond = string.Format(Localization.Get("{0}钻"), config.f_RechargeDiamonds);
            string productId = config.f_ID.ToString();
            var orderId = cporder;
            string roleId = r.RoleID.ToString();
            string roleName = r.RoleName;
            string roleLevel = r.Level.ToString();
            string serverId = ClientPlayer.Singleton.RoleInfo.SereverID.ToString();
            string serverName = ClientPlayer.Singleton.RoleInfo.SereverID.ToString();
            string extString = ClientDanceRegiment.Singleton.SelfDGName;

            string vipLevel = r.VipLevel.ToString() ?? "";
            string mGems = r.GemCount.ToString() ?? "";
            string tip = "";

            string googlePay = "0";
            string molPay = "0";

            int showTime;
            // molPay becomes "1" only when m_tdpayConfig parses to n >= 0 and the role level is at
            // least n. For example, "20" with level 25 gives "1", while "-1" or text that is not a
            // number gives "0".
            if (!string.IsNullOrEmpty(this.m_tdpayConfig) && int.TryParse(this.m_tdpayConfig, out showTime) && showTime > -1 && ClientPlayer.Singleton.RoleInfo.Level >= showTime)
            {
                molPay = "1";
            }
            DraritoSDKManager.Singleton.Pay(googlePay, molPay, money, diamond, productId, orderId, accountId, roleId, roleName,
                roleLevel, serverId, serverName, DeviceID, extString, vipLevel, mGems, tip);

            Debug.Log(string.Format(@"pay, with sdk...
openGooglePay {0}
openMolPay {1}
money {2}
productName {3} 
productId {4}
orderId {5}
roleId {6}
roleName {7} 
roleLevel {8}
serverId {9} 
serverName {10} 
extString {11}
accountId {12}
chargeId {13}
DeviceID {14}
danceGroup {15}
vipLevel {16}
mGems {17}
", 
            googlePay,
            molPay, 
            money, 
            diamond, 
            productId, 
            orderId, 
            roleId, 
            roleName,
            roleLevel, 
            serverId, 
            serverName, 
            tip, 
            accountId, 
            chargeId, 
            DeviceID,
            extString,vipLevel,mGems));
        }

        /// <summary>
        /// Posts an order record to the URL in the package info's "cporderurl". State "1" creates
        /// an order before payment and returns its id through back. State "0" reports a finished
        /// order, is sent with back null, and uses the id saved in m_currentCporder.
        /// </summary>
        private void GetOrderId(Item_t_Recharge config, string cporder, string state, Action<string> back)
        {
            var packageInfo = PackageConfig.Singleton.GetPackageInfo();
            var json = JSON.Parse(packageInfo.ftpPackageInfo);
            string cporderurl = (string)json["cporderurl"];
            if (string.IsNullOrEmpty(cporderurl))
            {
                // With no order URL configured, only order creation gets a local id, and a state
                // "0" report is dropped.
                if (state.Equals("1"))
                {
                    var id = GetLocalOrderId();
                    if (back != null)
                        back(id);
                }
                return;
            }

            RoleInfoData r = ClientPlayer.Singleton.RoleInfo;
            string devicetype = "android";
            
            // Seconds since the Unix epoch. The same string is sent as "time" and used in the
            // token, so the two must match.
            System.TimeSpan cha = (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
            string timestamp = System.Convert.ToInt64(cha.TotalSeconds).ToString();
            string channel = ClientLogin.Singleton.CurrDraritoSDKInfo.channelid;
            // The token is the lowercase MD5 of role id + timestamp + server id + cporder. For new
            // orders cporder is the empty string passed in by SDKCharge.
            Hashtable format = new Hashtable()
            {
                {"pid",channel},
                {"roleid",r.RoleID.ToString()},
                {"serverid",ClientPlayer.Singleton.RoleInfo.SereverID.ToString()},
                {"cporder",cporder},
                {"productid",config.f_ID.ToString()},
                {"state",state},
                {"devicetype",devicetype},
                {"time",timestamp},
                {"amount",config.f_RechargeMoney.ToString()},
                {"token",CommonFunc.CalculateMD5(r.RoleID.ToString()+timestamp+ ClientPlayer.Singleton.RoleInfo.SereverID.ToString() + cporder).ToLowerInvariant()}
            };
            UIMessageMgr.ShowMsgWait(true, "");
            WebServer.instance.PostWeb(cporderurl, "api/v3/addorderrecord", format, (result) =>
            {
                UIMessageMgr.ShowMsgWait(false, "");
                // A null result or a non-empty error counts as failure. Only order creation falls
                // back to a local id, and a failed report is at most logged.
                if (result == null || !string.IsNullOrEmpty(result.error))
                {
                    if (state.Equals("1"))
                    {
                        var id = GetLocalOrderId();
                        if (back != null)
                            back(id);
                    }
                    else if (result != null)
                        UnityEngine.Debug.Log("addorderrecord result.error = " + result.error);
                    return;
                }
                var jsonResult = JSON.Parse(result.text);
                // int.Parse throws when "code" is missing or not a number.
                int returnCode = int.Parse(jsonResult["code"]);
                if (returnCode == 0)
                {
                    // The "data" field is itself JSON text, so it is parsed a second time to read
                    // "cporder".
                    if (!String.IsNullOrEmpty(jsonResult["data"]))
                    {
                        var resultjson = JSON.Parse(jsonResult["data"]);
                        string returnId = (string)resultjson["cporder"];
                        if (back != null)
                            back(returnId);
                    }
                }
                else
                {
                    UnityEngine.Debug.Log(string.Format("addorderrecord result code = {0}", returnCode));
                    // On a non-zero code, only order creation falls back to a local id.
                    if (state.Equals("1"))
                    {
                        var id = GetLocalOrderId();
                        if (back != null)
                            back(id);
                    }
                    return;
                }
            }, false);
        }

        private string GetLocalOrderId()
        {
            // Unix milliseconds, a dash, then a random number from 10 to 99, for example a
            // millisecond count followed by "-57".
            string currentOrderId = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds)
                + "-" + new System.Random().Next(10, 100);
            return currentOrderId;
        }

        /// <summary>
        /// On success it reports the order as finished, sends payment analytics, updates the charge
        /// flags, calls the Lua activity hook, broadcasts refreshes and then runs OnChargeFinished
        /// for activity-specific handling.
        /// </summary>
        private void OnUpdateChargeRes(GameMsg_S2C_UpdateCharge r)
        {
            if (r.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(r.m_nMsgCode.ToString()));
                return;
            }
            
            var config = System.Array.Find(Config_t_Recharge.Singleton.Array, i => { return i.f_ID == r.m_nChargeID; });

            // m_currentCporder is null only before the first SDKCharge. After that it is an empty
            // string until the order id arrives.
            if (m_currentCporder != null && config != null)
            {
                GetOrderId(config, m_currentCporder, "0", null);
            }

            // 支付统计
            if (Application.identifier != "com.uniugame.xinwu.zennetro")
            {
                // The payment statistics fields are joined with "@_@": order id, gems, money,
                // currency and payment type.
                string eventParam = string.Format("{0}@_@{1}@_@{2}@_@{3}@_@{4}", r.m_strOrderId, r.m_nGetGem.ToString() + "钻石", config.f_RechargeMoney, config.f_CurrencyType, r.m_nPaymentType);
                DraritoSDKManager.Singleton.SendUserInfo(GameConfig.Event_PayStatis, eventParam);
            }
            // The configured money is scaled by 0.01 before tracking, so a value of 600 is
            // reported as 6.
            AnalysisManager.TrackRechargeEvent(config.f_RechargeMoney * 0.01, config.f_CurrencyType, r.m_strOrderId, config.f_ID.ToString() ?? "");
            AnalysisManager.FireBaseVirtual(AnalysisEventType.GET_VIRTUAL_SURRENCY, r.m_nGetGem, "3","0");

            // The charge flags are only ever set to true here. For example, reward type 3 marks
            // both the normal and the gift charge as done.
            RewardType = r.m_nRewardType;
            if (RewardType == 1)
            {
                HasCharged = true;
            }
            else if (RewardType == 2)
            {
                HasGiftCharged = true;
            }
            else if (RewardType == 3)
            {
                HasCharged = true;
                HasGiftCharged = true;
            }

            // GsType 2 marks a card charge. GsType 1 and 4 are recorded once each in ListChargeID,
            // which stops the first-purchase bonus in GetGemCount.
            if (config.f_GsType == 2)
            {
                DianKaHasCharged = true;
            }
            else if (config.f_GsType == 1 || config.f_GsType == 4)
            {
                if (ListChargeID == null)
                {
                    ListChargeID = new List<uint>();
                }
                if (!ListChargeID.Contains(r.m_nChargeID))
                {
                    ListChargeID.Add(r.m_nChargeID);
                }
            }
            // The first-charge level and reward sets are replaced only when the reward type is
            // exactly 1.
            if (r.m_nRewardType == 1)
            {
                firstChargeLevel = r.m_setFirstChargeLevel;
                firstChargeReward = r.m_setGetFirstReward;
            }

            // Analytics windows counted from sign-in. Under 48 hours with a normal charge fires
            // the two-day event, and under 168 hours fires the seven-day event.
            if(ClientPlayer.Singleton.GetSignInTime().TotalHours < 48 && HasCharged)
            {
                AnalysisManager.TrackCommonEvent(AnalysisEventType.TWODAYS_FIRST_RECHARGE);
            }

            if(ClientPlayer.Singleton.GetSignInTime().TotalHours < 168)
            {
                AnalysisManager.TrackCommonEvent(AnalysisEventType.SEVENDAYS_RECHARGE);
            }

            Messenger.Broadcast("OnRefreshRechargeInfo");
            //小活动-累计充值
            if (GameDefine.IsOpenLua)
            {
                // The Lua callback takes doubles, so the charge id and gem count are widened
                // before the call.
                LuaTable table = XLuaManager.Singleton.GetLuaTable("ClientActivity");
                if (table != null)
                {
                    var func = table.Get<Action<double, double>>("OnRechargeSucceed");
                    if (func != null)
                    {
                        func((double)r.m_nChargeID, (double)r.m_nGetGem);
                    }
                }
            }

            Messenger.Broadcast("OnRefreshVIPInfo");

            OnChargeFinished(config, r.m_nGetGem);

            // Card and dance-group listeners are notified only after the refresh broadcasts and
            // the activity handling have run.
            VIPCardEvent?.Invoke(true);
            
            ClientDanceRegiment.Singleton.DanceRegimentEvent?.Invoke(false);
        }

        /// <summary>
        /// 充值完成
        /// </summary>
        /// <param name="gem">返回获取的钻石数量</param>
        private void OnChargeFinished(Item_t_Recharge config, uint gem)
        {
            // 精灵故事活动充值 lua 活动里有充值完成的消息
            if (config.f_ID == ActLittleActRechargeID && config.f_GsType == ActLittleActRechargeType)
            {
                // When Lua is on, the two special activity recharges return right after their
                // hook. This skips the gem popup and the dancer-gift claim below. With Lua off
                // they fall through to the generic handling.
                if (GameDefine.IsOpenLua)
                {
                    LuaTable table = XLuaManager.Singleton.GetLuaTable("UI_Activity_LuckEverydayWnd");
                    if (table != null)
                    {
                        var func = table.Get<Action<uint>>("PlayBuyAnim");
                        if (func != null)
                        {
                            func(gem);
                        }
                    }
                    return;
                }
            }
            if (config.f_ID == ActGrowthFundRechargeID
                && config.f_GsType == ActGrowthFundRechangetype)
            {
                if (GameDefine.IsOpenLua)
                {
                    LuaTable table = XLuaManager.Singleton.GetLuaTable("UI_Activity_GrowthFundWnd");
                    if (table != null)
                    {
                        var func = table.Get<Action>("OnChargeSucceed");
                        if (func != null)
                        {
                            func();
                        }
                    }
                    return;
                }
            }


            //青春欢乐红包充值活动lua活动里有充值完成的消息
            bool isredpacket = false;

            // Linear scan for a red-packet activity row with the same recharge id. The first match
            // is enough.
            var table_Activity_redpacket = Config_t_activity_redpacket.Singleton.Array;
            for (int i2 = 0; i2 < table_Activity_redpacket.Length; i2++)
            {
                if (table_Activity_redpacket[i2].f_RechargeID == config.f_ID)
                {
                    isredpacket = true;
                    break;
                }
            }

            if (isredpacket)
            {
                // As above, red-packet recharges end here only when Lua is on.
                if (GameDefine.IsOpenLua)
                {
                    LuaTable table = XLuaManager.Singleton.GetLuaTable("UI_Activity_HappyRedPacketWnd");
                    if (table != null)
                    {
                        var func = table.Get<Action<uint>>("OnChargedSucceed");
                        if (func != null)
                        {
                            func(config.f_ID);
                        }
                    }
                    return;
                }
            }

            // 舞动明星活动充值
            bool is_star = false;
            // Starlight recharges only trigger a refresh of the star avenue info, and processing
            // continues.
            for (int j = 0; j < Config_t_activity_starlight_recharge.Singleton.Array.Length; j++)
            {
                if (Config_t_activity_starlight_recharge.Singleton.Array[j].f_RechargeID == config.f_ID)
                {
                    is_star = true;
                    break;
                }
            }
            if (is_star)
            {
                ClientActivity.Singleton.GetStarAvenueInfo();
            }

            // Shows the gained gems as item id 3. A gem count of 0, as passed from the sapphire
            // exchange, shows no popup.
            if (gem > 0)
            {
                List<RewardItemElem> list = new List<RewardItemElem>();
                RewardItemElem item = new RewardItemElem() { m_nItemID = 3, m_nCount = gem };
                list.Add(item);
                UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.none, list);
            }

            //舞团礼包
            bool isgift = false;
            uint gift_id = 0;
            // The first dancer-gift row with this recharge id supplies the gift id that is claimed
            // from the server.
            for (int j1 = 0; j1 < Config_t_dancer_gift.Singleton.Array.Length; j1++)
            {
                if (Config_t_dancer_gift.Singleton.Array[j1].f_RechargeID == config.f_ID)
                {
                    gift_id = Config_t_dancer_gift.Singleton.Array[j1].f_ID;
                    isgift = true;
                    break;
                }
            }
            if (isgift)
            {
                ClientActivity.Singleton.SendMsgGetDancerGiftReward(gift_id);
            }
        }

        /// <summary>
        /// The response goes to OnSaphireExchangeGiftRes. On success it reuses OnChargeFinished
        /// with zero gems, so activity hooks run without a gem popup.
        /// </summary>
        public void Send_SaphireExchangeGiftRes(uint id)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_SaphireExchangeGift sendMsg = new GameMsg_C2S_SaphireExchangeGift();
            sendMsg.m_nID = id;
            Common.AppInterface.ClientHandle.SendMsg_SaphireExchangeGift(sendMsg, OnSaphireExchangeGiftRes);
        }

        public void OnSaphireExchangeGiftRes(GameMsg_S2C_SaphireExchangeGiftRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                var config = System.Array.Find(Config_t_Recharge.Singleton.Array, i => { return i.f_ID == res.m_nID; });
                OnChargeFinished(config, 0);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        /// <summary>
        /// Opens the first-recharge tab when the recharge system is on, the first-charge switch row
        /// (type 1, price 0) has f_switch 1, and the player has not charged or can still claim the
        /// reward. Otherwise it opens the normal recharge tab. Returns true only when the
        /// first-recharge tab was the one opened.
        /// </summary>
        public bool OpenChargeWnd()
        {
            //开启充值
            var rechargeSystem = JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_Recharge);

            //开启首充
            bool firstChargeOpened = false;
            //首冲
            var cfg = Array.Find(Config_t_RechargeFirst.Singleton.Array, s => s.f_type == 1 && s.f_price == 0);
            // Only an f_switch value of exactly 1 turns the first-charge tab on.
            firstChargeOpened = cfg.f_switch==1 ? true : false;


            if (rechargeSystem)
            {
                if (firstChargeOpened && (!HasCharged || CanGetFirstChargeReward))
                {
                    UI_VIPWnd.Create(UI_VIPWnd.Widget.FirstRecharge);
                }
                else
                    UI_VIPWnd.Create(UI_VIPWnd.Widget.Recharge);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("充值功能准备中，敬请期待！"));
            }
            return rechargeSystem && firstChargeOpened && (!HasCharged || CanGetFirstChargeReward);
        }

        /// <summary>
        /// True when charge info has not arrived yet or this id was never bought, so the
        /// first-purchase bonus is shown in both cases.
        /// </summary>
        public bool ThisIsFirstCharge(Item_t_Recharge config)
        {
            return ListChargeID == null || !ListChargeID.Contains(config.f_ID);
        }

        /// <summary>
        /// Returns the gems shown for a purchase: base plus the first-purchase extra while
        /// ThisIsFirstCharge holds, otherwise base plus the daily extra. An unknown id returns 0.
        /// For example, a base of 60 with a first extra of 60 shows 120 the first time.
        /// </summary>
        public uint GetGemCount(int _id)
        {
            var subConfig = System.Array.Find(Config_t_Recharge.Singleton.Array, a => a.f_ID == _id);
            if (subConfig == null)
            {
                return 0;
            }
            
            if (ThisIsFirstCharge(subConfig))
            {
                return subConfig.f_RechargeDiamonds + subConfig.f_FirstRechargeExtraDiamonds;
            }
            return subConfig.f_RechargeDiamonds+subConfig.f_DailyRechargeExtraDiamonds;
        }

        /// <summary>
        /// On success the claimed reward id is added locally before onSucceed and the broadcast.
        /// onSucceed is called without a null check, so callers must pass one.
        /// </summary>
        public void ReceiveFirstChargeReward(byte rewardType, Action onSucceed)
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendMsgGetFirstChargeReward(rewardType, (GameMsg_S2C_GetFirstChargeRewardRes r) =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (r.m_nMsgCode == 0)
                {
                    firstChargeReward.Add(r.m_nRewardId);
                    onSucceed();
                    Messenger.Broadcast("OnRefreshRechargeInfo");
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(r.m_nMsgCode.ToString()));
                }
            });
        }

        /// <summary>
        /// Replaces both card maps, then resets the month-card panel if the VIP window is open so
        /// it redraws from the new data.
        /// </summary>
        private void UpdateMonthCardInfo(GameMsg_S2C_UpdateActivityCardInfo res)
        {
            m_monthCardInfo = res.m_mapCard;
            m_monthCardRewardRecord = res.m_mapRecord;
            var wnd = UIManager.GetUIWnd(UIFlag.ui_vip) as UI_VIPWnd;
            if (wnd)
                wnd.MonthCardWnd.Reset();
        }

        /// <summary>
        /// The response replaces both card maps before the callback gets the reward list. The
        /// callback may be null.
        /// </summary>
        public void GetMonthCardReward(ushort[] rewardsID, Action<List<ushort>> callback)
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendMsg_GetActCardReward(rewardsID, (res) => 
            {
                UIMessageMgr.ShowMsgWait(false);
                m_monthCardInfo = res.m_mapCard;
                m_monthCardRewardRecord = res.m_mapRecord;
                if (callback != null)
                    callback(res.m_listReward);
            });
        }

        /// <summary>
        /// 获取月卡剩余天数
        /// </summary>
        /// <param name="cardId"></param>
        /// <param name="leftDays"></param>
        /// <returns></returns>
        public bool GetMonthCardInfo(ushort cardId, out float leftDays)
        {
            uint endTime;
            // Returns true only for a card present in the map whose end time is still ahead of the
            // server clock. leftDays holds fractional days and turns negative after expiry. It is
            // -1 when the card is absent.
            if(m_monthCardInfo != null && m_monthCardInfo.TryGetValue(cardId, out endTime))
            {
                DateTime endT = CommonFunc.ConvertIntDateTime(endTime);
                // Rebuilding the value keeps year through second and drops any fraction of a
                // second before the subtraction.
                endT = new DateTime(endT.Year, endT.Month, endT.Day, endT.Hour, endT.Minute, endT.Second);
                TimeSpan diff = endT - ClientPlayer.Singleton.CurDtServerTime;
                leftDays = (float)diff.TotalDays;
                return ClientPlayer.Singleton.CurDtServerTime < endT;
            }
            leftDays = -1;
            return false;
        }

        /// <summary>
        /// The claim time is moved to 05:00 of its own day, and the card counts as claimed while
        /// less than one day has passed since then. For example, a claim at 10:00 on day D stays
        /// claimed until D+1 05:00.
        /// </summary>
        public bool MonthCardRewardReceived(ushort cardId)
        {
            uint time;
            if(m_monthCardRewardRecord != null && m_monthCardRewardRecord.TryGetValue(cardId, out time))
            {
                DateTime dt = CommonFunc.ConvertIntDateTime(time);
                // 5点刷
                dt = new DateTime(dt.Year, dt.Month, dt.Day, 5, 0, 0);
                return (ClientPlayer.Singleton.CurDtServerTime - dt).TotalDays < 1;
            }
            return false;
        }

        /// <summary>
        /// has counts cards still running and used counts those already claimed since the reset.
        /// Returns true when some running card is unclaimed.
        /// </summary>
        public bool MonthCardHasRewardsToReceive()
        {
            uint has = 0;
            uint used = 0;

            if (m_monthCardInfo == null)
            {
                return false;
            }

            foreach (var c in m_monthCardInfo)
            {
                float leftdays = -1;

                if (ClientVIP.Singleton.GetMonthCardInfo(c.Key, out leftdays))
                {
                    has += 1;
                    if(ClientVIP.Singleton.MonthCardRewardReceived(c.Key))
                        used += 1;
                }
            }

            // Counts all map entries, expired ones included. Two or more add one extra slot,
            // checked against the claim record of the card-reward row with card id 1010. For
            // example, two running cards both claimed, with that extra reward not yet claimed,
            // gives has 3 and used 2, so the result is true.
            if (m_monthCardInfo.Count >= 2)
            {
                has += 1;
                var cardReward = Array.Find(Config_t_activity_card_reward.Singleton.Array, c => { return c.f_CardID == 1010; });
                if (ClientVIP.Singleton.MonthCardRewardReceived(cardReward.f_CardID))
                    used += 1;
            }


            if (has>used)
            {

                return true;
            }
            return false;
        }

        /// <summary>
        /// True when there was never a claim (time 0), or when the server date's year or day of
        /// year is later than the claim converted to local time. This uses a midnight boundary, not
        /// the 05:00 boundary used above. For example, a claim on day 100 with the server on day
        /// 101 of the same year gives true.
        /// </summary>
        public bool CanDailyReward()
        {
            DateTime dt = ClientPlayer.Singleton.CurDtServerTime;


            DateTimeOffset time = DateTimeOffset.FromUnixTimeSeconds(DailyRewardTime);
            DateTime dayReward = time.LocalDateTime;

            if (dt.Year > dayReward.Year || dt.DayOfYear > dayReward.DayOfYear || DailyRewardTime==0)
            {
                return true;
            }

            return false;
        }

        void RegSyncDailyRewardInfo(GameMsg_S2C_SyncDailyRewardInfo res)
        {
            // Push handler that overwrites the claim time used by CanDailyReward.
            DailyRewardTime = res.m_nDailyRewardTime;
        }

        /// <summary>
        /// On code 0 the response stores the new claim time and fires ActDailyRewardTime. Otherwise
        /// it shows the localized error.
        /// </summary>
        public void GetDailyReward()
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_GetDailyReward req = new GameMsg_C2S_GetDailyReward();
            Common.AppInterface.ClientHandle.SendMsgGetDailyReward(req, OnGetDailyRewardRes);
        }

        void OnGetDailyRewardRes(GameMsg_S2C_GetDailyRewardRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                DailyRewardTime = res.m_nDailyRewardTime;
                ActDailyRewardTime?.Invoke();
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
    }
}
