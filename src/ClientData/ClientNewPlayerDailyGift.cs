/*
 * Keeps the client-side state of a newbie countdown gift: whether it is open, the next gift's
 * config ID, the accumulated online time, and the server time at which the next gift can be
 * claimed. State comes from three places: a server push handled once RegisterMessage has run, the
 * reply to GetCountDownGiftInfo, and the reply to GetCountDownGiftReward. Each one overwrites the
 * fields and raises events so the UI can refresh. IsGiftNotArrived is polled to turn the stored
 * claim time into a remaining-time string, and it flips the gift to claimable once that time has
 * passed.
 */
using Common;
using static Common.AppInterface;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using JallaRa;
using JallaRa.Network.Utility;

namespace ClientData
{
    public class ClientNewPlayerDailyGift : CSingleton<ClientNewPlayerDailyGift>, IClentDataProcesser
    {
        // 是否开启
        private bool m_IsOpen = false;
        // 当前是否有可领取礼包
        private bool m_IsHaveCanOpenGift = false;
        // 下个可领取礼包配置ID
        private byte m_NextGiftID;
        // 下个礼包可领取时间
        private uint m_NextGiftCanRewardTime;
        // 当前累计在线时间
        private uint m_CurOnlineTime;

        // 是否开启
        public bool IsOpen {
            get {
                return m_IsOpen;
            }
        }

        // 当前是否有可领取礼包
        public bool IsHaveCanOpenGift {
            get {
                return m_IsHaveCanOpenGift;
            }
        }

        // 下个可领取礼包配置ID
        public byte NextGiftID {
            get {
                return m_NextGiftID;
            }
        }

        // 当前累计在线时间
        public uint CurOnlineTime {
            get {
                return m_CurOnlineTime;
            }
        }

        // 下个礼包配置
        private Item_t_noobgift m_NextGiftConfig = new Item_t_noobgift();
        // 已领取过的礼包ID
        private List<byte> m_GiftReward = new List<byte>();

        // 已领取过的礼包id列表
        public List<byte> GiftReward {
            get {
                return m_GiftReward;
            }
        }

        /// <summary>
        /// Rebuilt from every gift config and sorted by ascending f_Time on each push and on each
        /// successful info reply.
        /// </summary>
        private List<Item_t_noobgift> m_ListNoobGiftConfig = new List<Item_t_noobgift>();

        /// <summary>
        /// RefreshGiftBoxBtnIsShow is raised when IsOpen may have changed; RefreshGiftBoxBtnStatus
        /// is raised when the claimable state or countdown changed.
        /// </summary>
        public event Action RefreshGiftBoxBtnIsShow;
        public event Action RefreshGiftBoxBtnStatus;
        public event Action CountDownGiftInfoRes;
        /// <summary>
        /// Carries the ID of the gift that was just claimed.
        /// </summary>
        public event Action<byte> CountDownGiftRewardRes;
        // 注册消息
        public void RegisterMessage()
        {
            ClientHandle.RegPushMsgSyncCountDownGiftInfo(SyncCountDownGiftInfo);
        }

        /// <summary>
        /// Registering a null handler detaches SyncCountDownGiftInfo from further pushes.
        /// </summary>
        public void RemoveMessage()
        {
            ClientHandle.RegPushMsgSyncCountDownGiftInfo(null);
        }

        // 礼包是否未达到领取条件
        public bool IsGiftNotArrived(out string leftTimeString, out int leftSeconds)
        {
            // 没有数据
            if (m_NextGiftConfig == null)
            {
                leftTimeString = "";
                leftSeconds = 0; return false;
            }
            // 还未达到领取条件
            leftSeconds = (int)m_NextGiftCanRewardTime - ClientPlayer.Singleton.SavedServerTime;
            // leftSeconds is an int, so comparing it with 0.1 means at least one second is left.
            // Example: a claim time of 1000 and a server time of 940 give 60, shown as "00:01:00".
            if (leftSeconds > 0.1f)
            {
                // Online time is derived backwards from the remaining time: with f_Time 300 and 60
                // seconds left, m_CurOnlineTime becomes 240.
                m_CurOnlineTime = (uint)(m_NextGiftConfig.f_Time - leftSeconds);
                TimeSpan ts = TimeSpan.FromSeconds(leftSeconds);
                int hours = ts.Hours;
                int minutes = ts.Minutes;
                int seconds = ts.Seconds;
                leftTimeString = string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds);
                return true;
            }
            // 达到领取条件时候
            else
            {
                // Once the claim time is reached, the gift is marked claimable on the client
                // without waiting for a server message, and the status event lets the UI switch
                // the button.
                m_IsHaveCanOpenGift = true;
                leftTimeString = "";
                m_CurOnlineTime = m_NextGiftConfig.f_Time;
                RefreshGiftBoxBtnStatus?.Invoke();
                return false;
            }
        }


        /// <summary>
        /// Compares the given ID with f_GiftId of the cached next gift config, and returns false
        /// when no config is cached.
        /// </summary>
        public bool CheckIsNextArrivedGift(uint id) {
            return m_NextGiftConfig != null && m_NextGiftConfig.f_GiftId == id;
        }

        #region 服务器返回详情
        // 同步倒计时礼包信息
        private void SyncCountDownGiftInfo(GameMsg_S2C_SyncCountDownGiftInfo res)
        {
            m_IsOpen = res.m_bOpen;
            // A closed event only needs the button hidden; the rest of the stored state keeps its
            // values.
            if (!m_IsOpen)
            {
                RefreshGiftBoxBtnIsShow?.Invoke();
                return;
            }
             
            // A next gift ID of 0 means nothing is left to claim, so the event is treated as
            // closed even though the server flagged it open.
            if (res.m_gift.m_nNextGiftID == 0)
            {
                m_IsOpen = false;
                RefreshGiftBoxBtnIsShow?.Invoke();
                return;
            }
            m_ListNoobGiftConfig.Clear();
            foreach (var i in Config_t_noobgift.Singleton.configDic)
            {
                m_ListNoobGiftConfig.Add(i.Value);
            }
            m_ListNoobGiftConfig.Sort((Item_t_noobgift a, Item_t_noobgift b) =>
            { return a.f_Time.CompareTo(b.f_Time); });
            m_NextGiftID = res.m_gift.m_nNextGiftID;
            m_CurOnlineTime = res.m_gift.m_nAccumulateOnlineTime;
            Debug.Log("sync========  m_nAccumulateOnlineTime:  " + res.m_gift.m_nAccumulateOnlineTime);
            m_GiftReward.Clear();
            m_GiftReward.AddRange(res.m_gift.m_setReward);
            m_NextGiftConfig = Config_t_noobgift.Singleton.GetConfig(m_NextGiftID);
            // The claim time is stored as an absolute server time so IsGiftNotArrived can count
            // down without new messages. Example: server time 10000, f_Time 600 and accumulated
            // time 450 give 10150. The subtraction only happens in the else branch, where the
            // accumulated time is below f_Time, so it can't go negative.
            if (res.m_gift.m_nAccumulateOnlineTime >= m_NextGiftConfig.f_Time)
            {
                m_IsHaveCanOpenGift = true;
                m_NextGiftCanRewardTime = (uint)ClientPlayer.Singleton.SavedServerTime;
            }
            else
            {
                m_IsHaveCanOpenGift = false;
                m_NextGiftCanRewardTime = (uint)ClientPlayer.Singleton.SavedServerTime + (m_NextGiftConfig.f_Time - res.m_gift.m_nAccumulateOnlineTime);
            }
             
            RefreshGiftBoxBtnIsShow?.Invoke();
            RefreshGiftBoxBtnStatus?.Invoke();
        }
        #endregion 

        #region 获取倒计时礼包信息
        // 请求信息
        public void GetCountDownGiftInfo()
        {
            // The wait overlay shown here is hidden at the start of GetCountDownGiftInfoRes.
            UIMessageMgr.ShowMsgWait(true, "");
            Debug.Log("============GetCountDownGiftInfo");
            GameMsg_C2S_GetCountDownGiftInfo req = new GameMsg_C2S_GetCountDownGiftInfo();
            AppInterface.ClientHandle.SendMsgGetCountDownGiftInfo(req, GetCountDownGiftInfoRes);
        }

        // 获取返回信息
        private void GetCountDownGiftInfoRes(GameMsg_S2C_GetCountDownGiftInfoRes res)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            Debug.Log("============GetCountDownGiftInfoRes");
            // Any non-zero code is handled as the event being closed with nothing to claim.
            if (res.m_nMsgCode != 0)
            {
                m_IsHaveCanOpenGift = false;
                m_IsOpen = false;
                RefreshGiftBoxBtnIsShow?.Invoke();
                return;
            }
            m_ListNoobGiftConfig.Clear();
            foreach (var i in Config_t_noobgift.Singleton.configDic)
            {
                m_ListNoobGiftConfig.Add(i.Value);
            }
            m_ListNoobGiftConfig.Sort((Item_t_noobgift a, Item_t_noobgift b) =>
            { return a.f_Time.CompareTo(b.f_Time); });
            // A successful reply always marks the event open, unlike the push, which checks
            // m_bOpen and the next ID.
            m_IsOpen = true;
            m_NextGiftID = res.m_gift.m_nNextGiftID;
            m_CurOnlineTime = res.m_gift.m_nAccumulateOnlineTime;
            Debug.Log("m_nAccumulateOnlineTime:  " + res.m_gift.m_nAccumulateOnlineTime);
            m_GiftReward.Clear();
            m_GiftReward.AddRange(res.m_gift.m_setReward);
            m_NextGiftConfig = Config_t_noobgift.Singleton.GetConfig(m_NextGiftID);
            if (res.m_gift.m_nAccumulateOnlineTime >= m_NextGiftConfig.f_Time)
            {
                m_IsHaveCanOpenGift = true;
                m_NextGiftCanRewardTime = (uint)ClientPlayer.Singleton.SavedServerTime;
            }
            else
            {
                m_IsHaveCanOpenGift = false;
                m_NextGiftCanRewardTime = (uint)ClientPlayer.Singleton.SavedServerTime + (m_NextGiftConfig.f_Time - res.m_gift.m_nAccumulateOnlineTime);
            }
             
            // Unlike the push, a successful reply raises CountDownGiftInfoRes instead of
            // RefreshGiftBoxBtnIsShow.
            RefreshGiftBoxBtnStatus?.Invoke();
            CountDownGiftInfoRes?.Invoke();
        }
        #endregion

        #region 获取倒计时礼包
        // 请求获取
        public void GetCountDownGiftReward(byte giftID)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            GameMsg_C2S_GetCountDownGiftReward req = new GameMsg_C2S_GetCountDownGiftReward(giftID);
            AppInterface.ClientHandle.SendMsgGetCountDownGiftReward(req, GetCountDownGiftRewardRes);
        }

        // 返回信息
        private void GetCountDownGiftRewardRes(GameMsg_S2C_GetCountDownGiftRewardRes res)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            // On failure, the code is used as a localization key for the message box, and no state
            // changes.
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
                return;
            }
            m_NextGiftID = res.m_nNextGiftID;
            // The claimed ID is appended locally instead of reloading the whole claimed set from
            // the server.
            m_GiftReward.Add(res.m_nGiftID);
            // A next ID of 0 after a claim means the last gift was taken; the reward event still
            // fires before the button is hidden.
            if (m_NextGiftID == 0)
            {
                m_IsOpen = false;
                CountDownGiftRewardRes?.Invoke(res.m_nGiftID);
                RefreshGiftBoxBtnIsShow?.Invoke();
                return;
            }
            Item_t_noobgift lastGiftConfig = Config_t_noobgift.Singleton.GetConfig(res.m_nGiftID);
            m_NextGiftConfig = Config_t_noobgift.Singleton.GetConfig(m_NextGiftID);
            // The next countdown starts now and runs for the difference between the two gifts'
            // f_Time values. Example: a claimed gift at 300 and a next gift at 900 give a claim
            // time 600 seconds after the current server time.
            m_NextGiftCanRewardTime = (uint)ClientPlayer.Singleton.SavedServerTime + (m_NextGiftConfig.f_Time - lastGiftConfig.f_Time);
            m_IsHaveCanOpenGift = false;
            CountDownGiftRewardRes?.Invoke(res.m_nGiftID);
            RefreshGiftBoxBtnStatus?.Invoke();
        }
        #endregion

        #region IClentDataProcesser
        public void Update()
        {

        }

        /// <summary>
        /// Only the two flags are reset; IDs, times and the claimed list keep their values until
        /// the next push or reply.
        /// </summary>
        public void ClearData()
        {
            m_IsOpen = false;
            m_IsHaveCanOpenGift = false;
        }
        #endregion
    }
}
