/*
 * Tracks the mystic shop activity. A server push says whether the activity runs; the client then
 * requests a map from reward group id to end time and uses config start dates to work out whether
 * a group is open, when it ends and when the next one starts. Each visibility change is broadcast
 * on clientMysticIsShow with a bool, and list and purchase results go out on the other two event
 * names. Update polls these times every 31 calls, so the shop closes or opens without a new push.
 * RegisterMessage must run before pushes arrive.
 */
using Common;
using Common.Messenger;
using System;
using System.Collections.Generic;
using System.Linq;
using JallaRa;
using JallaRa.Network.Utility;

namespace ClientData
{
	/// <summary>  神秘商店管理器  </summary>  
	public class ClientMysticShop : CSingleton<ClientMysticShop>, IClentDataProcesser
	{
		// 神秘商店商品列表
		public const string clientMysticShopGetMysticList = "clientMysticShopGetMysticList";
		// 神秘商店购买
		public const string clientMysticShopBuyMystic = "clientMysticShopBuyMystic";

        //神秘商店是否开启
        public const string clientMysticIsShow = "clientMysticIsShow";
		#region Field

        /// <summary>
        /// Whether a group is open now; set by RefreshNextStart and flipped by Update when times
        /// pass.
        /// </summary>
        private bool m_isOpen;
        /// <summary>
        /// Last open flag pushed by the server; Update makes no time checks while it is false.
        /// </summary>
        private bool pushActivityMystic;

        /// <summary>
        /// Earliest start among groups not yet open; DateTime.MinValue means none is pending, which
        /// keeps Update from opening the shop.
        /// </summary>
        private DateTime nextStartTime = DateTime.MinValue;

        /// <summary>
        /// Besides the red point, this flag chooses how the next list response orders m_mysticDic.
        /// </summary>
        private bool m_isShowRedPoint = false;
        /// <summary>
        /// End time, in SavedServerTime units, of the open group or the latest pending one; 0 means
        /// nothing to wait for and stops Update's checks.
        /// </summary>
        private uint m_maxEndTime;

        private Dictionary<byte, uint> m_mysticDic;     //神秘商店奖励分组信息：Dictionary<rewardID,endTime>

        public bool isOpen
        {
            get { return m_isOpen; }
        }
        public Dictionary<byte, uint> mysticDic
        {
            get { return m_mysticDic; }
        }

        #endregion

        #region RegisterReceiveMessage

        public void RegisterMessage()
        {
            AppInterface.ClientHandle.RegMsg_SynActivityMystic(OnPushMsgSynActivityMystic);
        }

        public void RemoveMessage()
        {
            AppInterface.ClientHandle.RemoveMysticRegisterMsg();
        }

        #endregion

        /// <summary>
        /// Update runs its checks on every 31st call: the count goes 1..31, passes 30, resets to 0
        /// and checks once.
        /// </summary>
        uint m_calCount = 0;
        public void Update()
        {
            if(pushActivityMystic && m_maxEndTime > 0)
            {
                m_calCount++;
                if(m_calCount > 30)
                {
                    m_calCount = 0;
                    if (m_isOpen)
                    {
                        // Closing re-runs RefreshNextStart, which may reopen the shop at once with
                        // another group whose window has begun.
                        if (m_maxEndTime <= ClientPlayer.Singleton.SavedServerTime)
                        {
                            Messenger<bool>.Broadcast(clientMysticIsShow, false);
                            m_isOpen = false;
                            m_isShowRedPoint = false;
                            RefreshNextStart();
                        }
                    }
                    else
                    {
                        if (ClientPlayer.Singleton.CurDtServerTime >= (nextStartTime) && nextStartTime != DateTime.MinValue)
                        {
                            Messenger<bool>.Broadcast(clientMysticIsShow, true);
                            m_isOpen = true;
                            m_isShowRedPoint = true;
                            RefreshNextStart();
                        }
                    }
                }
                
            }
            
        }

        public void ClearData() { }

        #region Group

        #region C2S
        ///<summary>神秘商店活动推送</summary>
        private void OnPushMsgSynActivityMystic(object msg)
        {
            // When the server reports the activity running, the list is requested. A false push
            // only stops Update's polling and leaves the current state shown.
            pushActivityMystic = ((GameMsg_S2C_SynActivityMystic)msg).isOpen;
            if (pushActivityMystic)
            {
                Messenger<bool>.Broadcast(clientMysticIsShow, true);
                SendGetActivityMystic();
                m_isShowRedPoint = true;
            }
        }

        /// <summary>神秘商店数据请求</summary>  
        public void SendGetActivityMystic()
        {
            // The wait indicator stays up until SendGetActivityMysticRes hides it.
            UIMessageMgr.ShowMsgWait(true,"");
            AppInterface.ClientHandle.SendMsg_GetActivityMystic(SendGetActivityMysticRes);
        }
        private void SendGetActivityMysticRes(object ret)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            Dictionary<byte, uint> map = ((GameMsg_S2C_GetActivityMysticRes)ret).mysticDic;
            // An empty or missing map closes the shop and drops the groups.
            if (map == null || map.Count == 0)
            {
                m_isOpen = false;
                Messenger<bool>.Broadcast(clientMysticIsShow, false);
                m_isShowRedPoint = false;
                m_mysticDic = null;
            }
            else
            {
                // With the red point pending, groups are ordered by descending id; otherwise they
                // are ordered by ascending end time. RefreshNextStart stops at the first open
                // group it enumerates, so this ordering decides which group wins when several are
                // open.
                if (m_isShowRedPoint)
                {
                    m_mysticDic = map.OrderByDescending(p => p.Key).ToDictionary(p => p.Key, o => o.Value);
                }
                else
                {
                    m_mysticDic = map.OrderBy(o => o.Value).ToDictionary(p => p.Key, o => o.Value);
                }

                RefreshNextStart();
            }
           
            Messenger.Broadcast(clientMysticShopGetMysticList);
        }

        /// <summary>
        /// Recomputes m_isOpen, m_maxEndTime and nextStartTime from scratch. Start dates come from
        /// each group's config f_Value and are compared with CurDtServerTime, while end times are
        /// compared as numbers with SavedServerTime. For example, a group whose start has passed
        /// and whose end lies ahead opens the shop and ends the scan, while a group starting
        /// tomorrow only sets nextStartTime and m_maxEndTime.
        /// </summary>
        private void RefreshNextStart()
        {
            Item_t_shop_mystic[] mysticList = Config_t_shop_mystic.Singleton.Array;
            m_maxEndTime = 0;
            m_isOpen = false;
            nextStartTime = DateTime.MinValue;
            if (m_mysticDic != null)
            {
                DateTime time;
                foreach (var item in m_mysticDic)
                {
                    
                    // If f_Value does not parse, TryParse yields DateTime.MinValue, so the group
                    // counts as already started.
                    DateTime.TryParse(Array.Find(mysticList, (s) => s.f_ShopID == item.Key).f_Value, out time);
                    //当前服务器时间在开启时间内
                    if (ClientPlayer.Singleton.CurDtServerTime >= time && ClientPlayer.Singleton.SavedServerTime < item.Value)
                    {
                        m_maxEndTime = item.Value;
                        m_isOpen = true;
                        break;
                    }
                    else if(ClientPlayer.Singleton.SavedServerTime < item.Value)
                    {
                        if (m_maxEndTime < item.Value)
                        {
                            m_maxEndTime = item.Value;
                        }
                        // nextStartTime is reset at the start of each refresh, so an earlier value
                        // from this pass stays unless this start is the same or earlier.
                        if (nextStartTime == DateTime.MinValue || nextStartTime >= time)
                        {
                            nextStartTime = time;
                        }
                        m_isOpen = false;
                    }
                }

                if (m_maxEndTime == 0 && m_mysticDic.Count > 0)
                {
                    uint minEndTime = m_mysticDic.Values.Min();

                    foreach (var item in m_mysticDic)
                    {
                        if (item.Value == minEndTime && ClientPlayer.Singleton.SavedServerTime < item.Value)
                        {
                            m_maxEndTime = minEndTime;
                            DateTime.TryParse(Array.Find(mysticList, (s) => s.f_ShopID == item.Key).f_Value, out nextStartTime);
                            break;
                        }
                    }

                    
                }

                // The result is broadcast even when unchanged, so listeners always end up matching
                // m_isOpen.
                Messenger<bool>.Broadcast(clientMysticIsShow, m_isOpen);
            }
            else
            {
                Messenger<bool>.Broadcast(clientMysticIsShow, false);
            }
        }

        /// <summary>
        /// Also switches the next list response to end-time ordering.
        /// </summary>
        public void HideRedPoint()
        {
            m_isShowRedPoint = false;
        }

        /// <summary>
        /// Sends the purchase; the reply's code and id are broadcast on clientMysticShopBuyMystic.
        /// </summary>
        public void SendBuyMystic(byte id)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            AppInterface.ClientHandle.SendMsg_ActivityMysticBuy(id, SendBuyMysticRes);
        }
        
        private void SendBuyMysticRes(object ret)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            GameMsg_S2C_ActivityMysticBuyRes res = (GameMsg_S2C_ActivityMysticBuyRes)ret;
            Messenger<uint, byte>.Broadcast(clientMysticShopBuyMystic, res.code, res.id);
        }

        #endregion

        #endregion

        public bool isNeedShowRedPoint()
        {
            return false;
        }
	}
}
