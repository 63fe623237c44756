/*
 * Client-side state and request flow for the player's family. Each SendMsg method shows a wait
 * indicator, stores its request values in shared fields, and sends through ClientHandle with a
 * reply callback. Each callback hides the indicator. On a non-zero code it shows the localized
 * error, and otherwise it broadcasts over Messenger. The player's own member list and maximum
 * kinship are cached only from info replies about the local role. Incoming applications are queued
 * without duplicates and answered one at a time. The request fields are shared, so a second
 * request sent before the first reply arrives overwrites the values that the first reply will
 * broadcast.
 */
using System;
using System.Collections.Generic;
using static Common.AppInterface;
using Common.Messenger;

namespace ClientData
{
    public class ClientFamily : JallaRa.Network.Utility.CSingleton<ClientFamily>, IClentDataProcesser
    {
        /// <summary>
        /// These are Messenger event names. Listeners must subscribe with the same generic
        /// signature used to broadcast, for example strGetFamilyInfoRes with bool, uint and
        /// List&lt;ClientFamilyMember&gt;.
        /// </summary>
        public static string strGetFamilyInfoRes = "strGetFamilyInfoRes";
        public static string strUpdateFamilyRemarksRes = "strUpdateFamilyRemarksRes";
        public static string strDeleteFamilyMemberRes = "strDeleteFamilyMemberRes";

        public static string strFamilyInviteRes = "strFamilyInviteRes";
        public static string strFamilySendExchangeGiftRes = "strFamilySendExchangeGiftRes";
        public static string strGetFamilyHeadFrameRes = "strGetFamilyHeadFrameRes";
        public static string strRecvFamilyApplyRes = "strRecvFamilyApplyRes";
        public static string strSendFamilyMemberKinshipGiftRes = "strSendFamilyMemberKinshipGiftRes";
        public static string strUpdateFamilyMemberPosRes = "strUpdateFamilyMemberPosRes";

        /// <summary>
        /// These two names are not broadcast from this class.
        /// </summary>
        public static string strFamilySendToggleSelect = "strFamilySendToggleSelect";
        public static string strFamilyClickSendMember = "strFamilyClickSendMember";

        /// <summary>
        /// Once set, HasExchangeIDs skips the PlayerPrefs comparison and returns the stored flag.
        /// </summary>
        private bool m_InitShop = false;
        public bool ExchangeRedPoint = false;

        public void RegisterMessage()
        {
            // Incoming family applications reach RegisterRecvFamilyApplicationHandle through this
            // registration.
            ClientHandle.RegNotifyRecvFamilyApplication(RegisterRecvFamilyApplicationHandle);
        }

        public void RemoveMessage()
        {
        }

        public void ClearData()
        {
            // Only the applicant queue is emptied. The cached member list and MaxKinshipValue stay
            // as they were.
            applyFamilyQueue.Clear();
        }

        public void Update()
        {
        }

        /// <summary>
        /// Set from an info reply about the local role. A gift reply can raise it locally when
        /// CurrentKinship goes above it.
        /// </summary>
        public uint MaxKinshipValue { get; private set; }

        public List<ClientFamilyMember> SelfFamilyMemberList { get; private set; }

        /// <summary>
        /// Sums kinshipValue over the cached own members, and is 0 before the list is loaded.
        /// </summary>
        public uint CurrentKinship
        {
            get
            {
                uint kin = 0;
                if (SelfFamilyMemberList != null)
                {
                    for (int i = 0; i < SelfFamilyMemberList.Count; i++)
                    {
                        kin += SelfFamilyMemberList[i].kinshipValue;
                    }
                }
                return kin;
            }
        }

        public bool IsFamilyMember(uint roleID)
        {
            if (SelfFamilyMemberList != null)
            {
                for (int i = 0; i < SelfFamilyMemberList.Count; i++)
                {
                    if (SelfFamilyMemberList[i].roleID == roleID)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// On the first call, this joins the exchange ids of lists 0 and 1 for the player's sex
        /// into a string such as "5,8,12". It compares that string with the one saved under
        /// "FamilyShopCount": the red point is on when nothing was saved or the strings differ, and
        /// the new string is then saved. Later calls return the cached flag, even if the config
        /// changes.
        /// </summary>
        public bool HasExchangeIDs()
        {
            if (!m_InitShop)
            {
                m_InitShop = true;
                var exchangeIDs = new List<uint>();

                var sex = JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
                var boyExchange = Config_t_family_exchange.Singleton.GetExchangeList(0, (Byte)sex);
                var girlExchange = Config_t_family_exchange.Singleton.GetExchangeList(1, (Byte)sex);

                for (int i = 0, count = boyExchange.Count; i < count; ++i)
                {
                    exchangeIDs.Add(boyExchange[i].f_ExchangeID);
                }

                for (int i = 0, count = girlExchange.Count; i < count; ++i)
                {
                    exchangeIDs.Add(girlExchange[i].f_ExchangeID);
                }

                var builder = new System.Text.StringBuilder();
                // Only the last id is written without a trailing comma, so ids 5 and 8 give "5,8".
                for (int i = 0, count = exchangeIDs.Count; i < count; ++i)
                {
                    if (i == exchangeIDs.Count - 1)
                    {
                        builder.Append(exchangeIDs[i].ToString());
                    }
                    else
                    {
                        builder.AppendFormat("{0},", exchangeIDs[i].ToString());
                    }
                }
                var dataStr = builder.ToString();
                var key = "FamilyShopCount";
                if (UnityEngine.PlayerPrefs.HasKey(key))
                {
                    var oldValue = UnityEngine.PlayerPrefs.GetString(key);
                    // The new string is saved before the comparison, which uses the old value
                    // already held in oldValue. The next check will therefore compare against this
                    // list.
                    UnityEngine.PlayerPrefs.SetString(key, dataStr);
                    ExchangeRedPoint = !dataStr.Equals(oldValue);
                }
                else
                {
                    UnityEngine.PlayerPrefs.SetString(key, dataStr);
                    ExchangeRedPoint = true;
                }
            }

            return ExchangeRedPoint;
        }

        public void SendMsgGetInfo(uint roleID)
        {
            // When the baby function switch is closed, nothing is sent, no wait indicator is
            // shown, and no reply will broadcast.
            if (JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_Baby))
            {
                UIMessageMgr.ShowMsgWait(true, "");
                ClientHandle.SendMsgGetFamilyInfo(roleID, OnGetFamilyInfoRes);
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one does not return on an error code. It still builds
        /// the list from the message map and broadcasts with success set to false.
        /// </summary>
        void OnGetFamilyInfoRes(JallaRa.GameMsg_S2C_GetFamilyInfoRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (msg.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null, null);
            }
            var list = new List<ClientFamilyMember>();
            uint kinshipValue = 0;
            foreach (var roleId in msg.m_mapFamilyMember.Keys)
            {
                var cf = new ClientFamilyMember();
                cf.Encode(roleId, msg.m_mapFamilyMember[roleId]);
                list.Add(cf);
                kinshipValue += cf.kinshipValue;
            }

            // Only a reply about the local role replaces the cache, so viewing another role's
            // family leaves the player's own list alone.
            if (msg.m_nRoleID == JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                MaxKinshipValue = msg.m_nMaxKinship;
                SelfFamilyMemberList = list;
            }

            Messenger<bool, uint, List<ClientFamilyMember>>.Broadcast(strGetFamilyInfoRes, msg.m_nMsgCode == 0, kinshipValue, list);
        }

        /// <summary>
        /// updateRoleID is shared by the remark, delete, invite and position requests. Each reply
        /// broadcasts whatever value was stored last.
        /// </summary>
        uint updateRoleID = 0;
        byte updatePos;
        string updateRemarks;
        public void SendMsgUpdateRemarks(uint roleID, string remarks)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            updateRoleID = roleID;
            updateRemarks = remarks;
            ClientHandle.SendMsgUpdateFamilyMemberRemark(roleID, remarks, OnUpdateFamilyRemarkRes);
        }

        void OnUpdateFamilyRemarkRes(JallaRa.GameMsg_S2C_UpdateFamilyMemberRemarkRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (msg.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null, null);
                return;
            }
            // The broadcast uses the values stored at send time, not values from the reply.
            Messenger<uint, string>.Broadcast(strUpdateFamilyRemarksRes, updateRoleID, updateRemarks);
        }

        public void SendMsgDeleteMember(uint roleID)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            updateRoleID = roleID;
            ClientHandle.SendMsgDeleteFamilyMember(roleID, OnDeleteFamilyMemberRes);
        }

        void OnDeleteFamilyMemberRes(JallaRa.GameMsg_S2C_DeleteFamilyMemberRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (msg.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null, null);
                return;
            }
            Messenger<uint>.Broadcast(strDeleteFamilyMemberRes, updateRoleID);
        }

        public void SendMsgFamilyInvite(uint roleID)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            updateRoleID = roleID;
            ClientHandle.SendMsgFamilyApplication(roleID, OnFamilyInviteRes);
        }

        void OnFamilyInviteRes(JallaRa.GameMsg_S2C_FamilyApplicationRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (msg.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null, null);
                return;
            }
            Messenger<uint>.Broadcast(strFamilyInviteRes, updateRoleID);
        }

        /// <summary>
        /// Nothing is stored for this request, because the reply carries the role id and the new
        /// kinship.
        /// </summary>
        public void SendMsgFamilySendKinshipGift(uint roleID, uint itemID, byte count)
        {
            UIMessageMgr.ShowMsgWait(true, "");

            ClientHandle.SendMsgSendFamilyMemberKinshipGift(roleID, itemID, count, OnSendFamilyMemberKinshipGiftRes);
        }

        void OnSendFamilyMemberKinshipGiftRes(JallaRa.GameMsg_S2C_SendFamilyMemberKinshipGiftRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (msg.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null, null);
                return;
            }

            // Updates the cached member only when SelfFamilyMemberList has been loaded.
            for (int i = 0; SelfFamilyMemberList != null && i < SelfFamilyMemberList.Count; i++)
            {
                if (SelfFamilyMemberList[i].roleID == msg.m_nRoleId)
                {
                    // The member's kinship is overwritten with the server's value, not added to.
                    SelfFamilyMemberList[i].kinshipValue = msg.m_nKinship;
                }
            }
            // MaxKinshipValue only ever rises here. With a max of 100, a new sum of 120 raises it
            // to 120, while a sum of 90 leaves it at 100.
            var kin = CurrentKinship;
            if (kin > MaxKinshipValue)
            {
                MaxKinshipValue = kin;
            }

            Messenger<uint, uint>.Broadcast(strSendFamilyMemberKinshipGiftRes, msg.m_nRoleId, msg.m_nKinship);
        }

        public void SendMsgFamilySendExchangeGift(uint roleID, uint exchangeID, bool buyType = false)
        {
            UIMessageMgr.ShowMsgWait(true, "");

            ClientHandle.SendMsgSendFamilyMemberExchangeGift(roleID, exchangeID, buyType, OnFamilySendExchangeGiftRes);
        }

        void OnFamilySendExchangeGiftRes(JallaRa.GameMsg_S2C_SendFamilyMemberExchangeGiftRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (msg.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null, null);
                return;
            }
            // The buy type is taken from the reply.
            Messenger<bool>.Broadcast(strFamilySendExchangeGiftRes, msg.m_nBuyType);
        }

        public void SendMsgGetFamilyHeadFrame(uint itemID)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            ClientHandle.SendMsgGetFamilyHeadFrame(itemID, OnGetFamilyHeadFrameRes);
        }

        void OnGetFamilyHeadFrameRes(JallaRa.GameMsg_S2C_GetFamilyHeadFrameRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (msg.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null, null);
                return;
            }
            // This broadcast carries no payload.
            Messenger.Broadcast(strGetFamilyHeadFrameRes);
        }

        /// <summary>
        /// Pending applicants wait here in arrival order. FirstApplyFamilyPlayer looks at the head
        /// without removing it and returns null when the queue is empty.
        /// </summary>
        Queue<JallaRa.BasePlayerInfo> applyFamilyQueue = new Queue<JallaRa.BasePlayerInfo>();
        public JallaRa.BasePlayerInfo FirstApplyFamilyPlayer
        {
            get
            {
                if (applyFamilyQueue.Count > 0)
                {
                    return applyFamilyQueue.Peek();
                }
                return null;
            }
        }
        public bool HasApplicant
        {
            get
            {
                return applyFamilyQueue.Count > 0;
            }
        }

        /// <summary>
        /// The whole queue is scanned for the same role id. A repeat application is ignored and no
        /// broadcast is sent. A new one is queued and announced.
        /// </summary>
        void RegisterRecvFamilyApplicationHandle(JallaRa.GameMsg_S2C_RecvFamilyApplication msg)
        {
            bool _isAlreadyOne = false;
            var ie = applyFamilyQueue.GetEnumerator();
            while (ie.MoveNext())
            {
                if (ie.Current.m_nRoleID == msg.m_playerInfo.m_nRoleID)
                {
                    _isAlreadyOne = true;
                }
            }
            if (!_isAlreadyOne)
            {
                applyFamilyQueue.Enqueue(msg.m_playerInfo);
                Messenger.Broadcast(strRecvFamilyApplyRes);
            }
        }

        JallaRa.BasePlayerInfo replyTempPlayer;
        /// <summary>
        /// The head applicant is removed whether the player accepts or declines. A decline, or a
        /// role id of 0, sends nothing to the server. If the queue is empty, replyTempPlayer keeps
        /// its previous value.
        /// </summary>
        public void SendMsgAppectFamilyApple(bool isAccapt)
        {
            uint roleId = 0;
            if (HasApplicant)
            {
                replyTempPlayer = applyFamilyQueue.Dequeue();
                roleId = replyTempPlayer.m_nRoleID;
            }
            if (isAccapt && roleId != 0)
            {
                UIMessageMgr.ShowMsgWait(true, "");
                ClientHandle.SendMsgProcessFamilyApplication(roleId, OnAppectFamilyAppleRes);
            }
        }

        void OnAppectFamilyAppleRes(JallaRa.GameMsg_S2C_ProcessFamilyApplicationRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (msg.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null, null);
                return;
            }
            // The success tip names the applicant removed by the last SendMsgAppectFamilyApple
            // call. The colour prefix is chosen by indexing NameColor_World with the applicant's
            // m_nSex.
            if (replyTempPlayer != null)
            {
                var name = ChatCommonDef.NameColor_World[replyTempPlayer.m_nSex] + replyTempPlayer.m_strName + ChatCommonDef.BBColorEndStr;
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("您和{0}成为了家属"), name));
            }
        }

        public void SendMsgUpdateMemberPosition(uint roleID, byte targetPos)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            updateRoleID = roleID;
            updatePos = targetPos;
            ClientHandle.SendMsgUpdateFamilyMemberPosition(roleID, targetPos, OnUpdateMemberPositionRes);
        }

        void OnUpdateMemberPositionRes(JallaRa.GameMsg_S2C_UpdateFamilyMemberPositionRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (msg.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null, null);
                return;
            }
            // The role id and position stored at send time are broadcast.
            Messenger<uint, byte>.Broadcast(strUpdateFamilyMemberPosRes, updateRoleID, updatePos);
        }
    }

    /// <summary>
    /// A flat copy of one server family member, filled in by Encode from a map key and its entry.
    /// </summary>
    public class ClientFamilyMember
    {
        public uint roleID;
        public byte pos;
        public uint kinshipValue;
        public bool isCouple;
        public string remarks;
        public JallaRa.BasePlayerInfo playerInfo;
        public void Encode(uint roleID, JallaRa.FamilyMember member)
        {
            this.roleID = roleID;
            pos = member.m_nPositon;
            kinshipValue = member.m_nKinship;
            // isCouple is true only for the Couple relation; every other relation gives false.
            isCouple = (member.m_nRelation == JallaRa.EFamily_Relation.EFamily_Relation_Couple);
            remarks = member.m_strRemarks;
            playerInfo = member.baseInfo;
        }
    }
}
