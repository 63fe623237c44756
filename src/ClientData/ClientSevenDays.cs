/*
 * Tracks a seven-day event: its activity config and date window, the quest id for each day, a
 * light count, and two red-point flags read by the UI. RegisterMessage must run first. It
 * registers the server reply handler, finds the activity config and its dates, reads the cost item
 * id, fills the quest id list from the day table, and starts a repeating timer that calls
 * CheckIsClose. CheckIsClose broadcasts a show or hide event only when the closed state flips.
 * Update, called each frame, recomputes the red-point flags every ten seconds. The send methods
 * post requests, and their replies adjust the light count or are relayed through Messenger
 * broadcasts.
 */
using Common;
using static Common.AppInterface;
using Common.Messenger;
using Modules.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace ClientData
{
    public class ClientSevenDays : CSingleton<ClientSevenDays>, IClentDataProcesser
    {
        /// <summary>
        /// Messenger event keys: clientSevenDaysIsShow is sent by CheckIsClose and
        /// clientSevenDaysFightLightRes by the light reply handler.
        /// </summary>
        public const string clientSevenDaysIsShow = "clientSevenDaysIsShow";
        public const string clientSevenDaysFightRewardRes = "clientSevenDaysFightRewardRes";
        public const string clientSevenDaysFightLightRes = "clientSevenDaysFightLightRes";
        public const string clientSevenDaysGetDataRes = "clientSevenDaysGetDataRes";
        /// <summary>
        /// Starts empty and is replaced in RegisterMessage by the day table, keyed by day number
        /// from 1.
        /// </summary>
        private Dictionary<uint, Item_t_activity_7day_fight> data = new Dictionary<uint, Item_t_activity_7day_fight>();
        /// <summary>
        /// Reused by the RewardItem getter, which clears and refills it on every read, so a list
        /// returned earlier changes on the next read.
        /// </summary>
        List<RewardItemElem> rewardItem = new List<RewardItemElem>();
        private List<uint> sevenDyasTaskId = new List<uint>();
        public string m_Pic;
        public string m_UltimateAwardPic;
        /// <summary>
        /// The final-reward red point is the OR of this flag, set by Update, ShowRedPoint and
        /// HideRedPoint, and m_isShowRedPoint2, set by Get.
        /// </summary>
        private bool m_isShowRedPoint = false;
        private uint m_nLightNum = 0;
        private uint m_nDayNum = 0;
        private bool m_bGot = false;
        private uint costLightId = 0;
        private bool m_isShowRedPoint2 = false;
        /// <summary>
        /// Result of the last IsCloseSevenDays call, which CheckIsClose compares against; it starts
        /// false, so a first check that finds the event closed sends a broadcast.
        /// </summary>
        private bool isCloseSevenDays = false;
        System.DateTime beginDate;
        System.DateTime endDate;
        public Dictionary<uint, Item_t_activity_7day_fight> Data { get { return data; } }
        public List<uint> SevenDyasTaskId { get { return sevenDyasTaskId; } }
        Item_t_activity config = null;

        //定义一个定时器
        Timer timer = null;

        /// <summary>
        /// 是否活动结束 结束了就隐藏图标
        /// </summary>
        /// <returns></returns>
        public bool IsCloseSevenDays()
        {
            // A missing config means RegisterMessage found no activity entry with ID 44, or has
            // not run yet, so the event counts as closed.
            if (config == null) return isCloseSevenDays = true;

            var serverTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
            // Both comparisons are strict, so a server time exactly equal to either bound counts
            // as outside the window.
            if (serverTime > beginDate && serverTime < endDate)
            {
                //活动结束了
                if (CSingleton<ClientTask>.Singleton.SevenDaysActivityQuestList.Where(s => s.EState == eQuestState.eQuestState_HasReward).ToList().Count == 7)
                {
                    // Inside the window, the event closes only when exactly seven quests in the
                    // seven-day list have reached HasReward; with six rewarded, the event stays
                    // open.
                    return isCloseSevenDays = true;
                }
                else
                {
                    return isCloseSevenDays = false;
                }
            }
            else
            {
                return isCloseSevenDays = true;
            }
        }

        public List<RewardItemElem> RewardItem
        {
            get
            {
                var v = Config_t_activity_7day_fight_reward.Singleton.Array[0];
                if (v != null)
                {
                    // Only the first reward row is read; the male list is used when RoleSex is
                    // Boy, otherwise the female list.
                    var list = GameHelper.ParseRewards(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? v.f_FinalRewardMale : v.f_FinalRewardFemale);
                    rewardItem.Clear();
                    for (int i = 0; i < list.Count; i++)
                    {
                        RewardItemElem r = new RewardItemElem();
                        r.m_nCount = (uint)list[i].ItemCount;
                        r.m_nItemID = list[i].ItemID;
                        r.m_nMatune = (int)list[i].HoldTime;
                        rewardItem.Add(r);
                    }
                    return rewardItem;
                }
                // Null is returned when the first reward row is null.
                return null;
            }
        }

        public uint DayNum { get { return m_nDayNum; } }

        public uint MyCostItemNum
        {
            // Reads the item id from f_Activate of the first reward row, the same id that
            // RegisterMessage stores in costLightId, and returns how many of that item the player
            // holds.
            get { return CSingleton<ClientItem>.Singleton.GetItemAllCount(GameHelper.ParseRewardItem(Config_t_activity_7day_fight_reward.Singleton.Array[0].f_Activate).m_nItemID); }
        }

        public uint LightNum { get { return m_nLightNum; } }

        public bool Got { get { return m_bGot; } }

        /// <summary>
        /// 注册网络协议响应回调
        /// </summary>
        public void RegisterMessage()
        {
            ClientHandle.RegGetActivitySevenFightRes(OnGetActivitySevenFightRes);


            // Linear search; the break keeps the first entry whose ID is 44.
            for (int i = 0; i < Config_t_activity.Singleton.Array.Count(); i++)
            {
                if (Config_t_activity.Singleton.Array[i].f_ID == 44u)
                {
                    config = Config_t_activity.Singleton.Array[i];
                    break;
                }
            }
            if (config != null)
            {
                // These bounds are only read by IsCloseSevenDays after its config check, so they
                // keep their default values when no config is found.
                beginDate = Convert.ToDateTime(config.f_BeginDate);
                endDate = Convert.ToDateTime(config.f_EndDate);
            }

            var nTemp_1 = GameHelper.ParseRewardItem(Config_t_activity_7day_fight_reward.Singleton.Array[0].f_Activate);
            costLightId = nTemp_1.m_nItemID;

            data = Config_t_activity_7day_fight.Singleton.configDic;
            uint count = (uint)data.Count;
            // Keys start at 1 and run through Count, so with keys 1..7 and Count 7 all seven days
            // are added; this assumes every key in that range exists, otherwise the lookup
            // throws.
            for (uint i = 1; i <= count; i++)
            {
                uint Qid = data[i].f_QuestID;
                // The list is appended to and never cleared, so calling RegisterMessage again adds
                // the ids a second time.
                sevenDyasTaskId.Add(Qid);
            }
            //如果已创建，则先销毁之前的定时器
            if (timer != null)
            {
                TimerManager.Remove(timer);
                timer = null;
            }
            //保存Timer为全局变量
            timer = TimerManager.AddTimerReturn(2f,this.CheckIsClose, 0x7FFFFFFE);
        }

        private void CheckIsClose()
        {
            // For example, going from open to closed sets isCloseSevenDays from false to true and
            // broadcasts false to hide the icon.
            var isSave = isCloseSevenDays;
            IsCloseSevenDays();
            if (isCloseSevenDays != isSave)
            {
                Messenger<bool>.Broadcast(clientSevenDaysIsShow, !isCloseSevenDays);
            }
        }

        /// <summary>
        /// 移除系统消息回调注册
        /// </summary>
        public void RemoveMessage()
        {
        }

        public float m_FloTime = 0;
        public void Update()
        {
            m_FloTime += Time.deltaTime;
            if (m_FloTime >= 10) //每十秒检查一次红点
            {
                // Resetting to 0 instead of subtracting 10 drops any time past the ten seconds.
                m_FloTime = 0;
                // Get refreshes m_isShowRedPoint2 first. The cost item count then decides the
                // other flag: with no items, only that flag is cleared; with items and nothing
                // claimed, it is set; once claimed, both flags are cleared.
                Get();
                var itemCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(costLightId);
                if (itemCount <= 0)
                {
                    HideRedPoint();
                }
                else if (!m_bGot)
                {
                    m_isShowRedPoint = true;
                }
                else
                {
                    m_isShowRedPoint = false;
                    m_isShowRedPoint2 = false;
                }
            }
        }

        /// <summary>
        /// 退出游戏回调
        /// </summary>
        public void ClearData()
        {
        }

        public void SendActivitySevenFightLight()
        {
            // The wait indicator is hidden again in SendActivitySevenFightLightRes.
            UIMessageMgr.ShowMsgWait(true, "");
            ClientHandle.SendMsg_ActivitySevenFightLight(SendActivitySevenFightLightRes);
        }

        private void SendActivitySevenFightLightRes(object ret)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            var msg = (GameMsg_S2C_ActivitySevenFightLightRes)ret;
            // Code 0 means success; the local count goes up by one rather than being read from the
            // reply. The reply is broadcast whatever its code, so listeners also see failures.
            if (msg.m_nMsgCode == 0)
            {
                m_nLightNum += 1;
            }

            Messenger<GameMsg_S2C_ActivitySevenFightLightRes>.Broadcast(clientSevenDaysFightLightRes, msg);
        }

        public void SendActivitySevenFightReward(byte day)
        {
            var msg = new GameMsg_C2S_ActivitySevenFightReward(day);
            ClientHandle.SendMsg_ActivitySevenFightReward(day, SendActivitySevenFightRewardRes);
        }

        public void SendActivitySevenFightRewardRes(object ret)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            var msg = (GameMsg_S2C_ActivitySevenFightRewardRes)ret;
            // The reply is broadcast under the literal key SubmitSevenDayFightDateRes, not under
            // clientSevenDaysFightRewardRes.
            Messenger<GameMsg_S2C_ActivitySevenFightRewardRes>.Broadcast("SubmitSevenDayFightDateRes", (GameMsg_S2C_ActivitySevenFightRewardRes)ret);
        }

        public void SendGetActivitySevenFight()
        {
            ClientHandle.SendMsg_GetActivitySevenFight();
        }

        public void OnGetActivitySevenFightRes(GameMsg_S2C_GetActivitySevenFightRes ret)
        {
            var sevenFight = ret.m_sevenFight;
            // Only the day number is taken from the server snapshot; the light count and claimed
            // flag stay unchanged here.
            m_nDayNum = sevenFight.m_nDayNum;
        }

        public void HideRedPoint()
        {
            m_isShowRedPoint = false;
        }

        public bool FinalisRewardNeedShowRedPoint()
        {
            return m_isShowRedPoint || m_isShowRedPoint2;

        }

        /// <summary>
        /// 每日任务红点
        /// </summary>
        /// <param name="dayNum"></param>
        /// <returns></returns>
        public bool DaysNeedShowRedPoint(uint dayNum)
        {
            // The Dictionary indexer throws KeyNotFoundException for a day number that is not a
            // key. A day shows a red point only while its quest is Completed, not once it reaches
            // HasReward.
            var id = data[dayNum].f_QuestID;
            var questCount = CSingleton<ClientTask>.Singleton.SevenDaysActivityQuestList.Count;
            for (int i = 0; i < questCount; i++)
            {
                if (CSingleton<ClientTask>.Singleton.SevenDaysActivityQuestList[i].QuestID == id &&
                  CSingleton<ClientTask>.Singleton.SevenDaysActivityQuestList[i].EState == eQuestState.eQuestState_Completed)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 下方图标的红点
        /// </summary>
        /// <returns></returns>
        public bool isNeedShowRedPoint()
        {
            return false;
        }

        public bool Get()
        {
            // For example, LightNum 7 with nothing claimed gives true, and LightNum 6 gives false.
            if (m_nLightNum >= 7 && !m_bGot)
            {
                m_isShowRedPoint2 = true;
            }
            else
            {
                m_isShowRedPoint2 = false;
            }
            return m_isShowRedPoint2;
        }

        public void ShowRedPoint()
        {
            m_isShowRedPoint = true;
        }
    }
}
