/*
 * Keeps the client's daily check-in state. RegisterMessage hooks two server handlers and loads the
 * check-in table from Config_t_check into m_ListInfo. The server's info push then stores today's
 * flag and the running total, marks the first TotalCheckInCount entries as done, and raises
 * ChickInEvent. CheckIn() shows a wait overlay and sends the request; the reply handler hides the
 * overlay and rebroadcasts the server message under CheckInCommonDef.Str_OnCheckInRes.
 * RegisterMessage should run before the info push arrives so that the entries exist when they are
 * marked.
 */
using JallaRa;
using JallaRa.Network.Utility;
using System.Collections.Generic;
using Common;
using static Common.AppInterface;
using Common.Messenger;

namespace ClientData
{
    public class ClientCheckIn : CSingleton<ClientCheckIn>, IClentDataProcesser
    {
        public const string Str_TxCheckInFolderName = "CheckIn/";       //固定名称

        private bool m_IsCheckIn;                                       //当天是否签到
        private byte m_TotalCheckInCount;                               //总签到天数
        public List<CheckInItemnfo> m_ListInfo = new List<CheckInItemnfo>();  //签到配置表
        public System.Action<bool> ChickInEvent;                        //签到事件

        public bool IsCheckIn
        {
            get
            {
                return m_IsCheckIn;
            }
        }

        public byte TotalCheckInCount
        {
            get
            {
                return m_TotalCheckInCount;
            }
        }

        public string ResourcePic
        {
            get
            {
                // Converts the one-based count to a zero-based index, with zero treated as the
                // first entry. For example, count 3 gives index 2, and count 0 gives index 0. This
                // needs at least one entry in m_ListInfo and a count no larger than the number of
                // entries.
                byte index = (byte)((m_TotalCheckInCount > 0) ? (m_TotalCheckInCount - 1) : m_TotalCheckInCount);
                return m_ListInfo[index].Config.f_Picture;
            }
        }

        #region Event Register
        public void RegisterMessage()
        {
            Common.AppInterface.ClientHandle.RegPushMsgCheckInInfo(OnPushMsgGetCheckInInfo);    //获取是否签到信息回调
            Common.AppInterface.ClientHandle.RegPushMsgCheckIn(OnCheckInResHandle);             //签到回调
            // The table is loaded here, so the info push can only mark entries that exist by the
            // time it arrives.
            InitData();
        }

        public void RemoveMessage()
        {
            Common.AppInterface.ClientHandle.RemoveAllCheckInRegisterMsg();         //移除签到模块的监听事件
        }
        #endregion Event Register
        #region Data Interface
        public void ClearData()
        {
            if (m_ListInfo != null)
            {
                m_ListInfo.Clear();
            }
        }
        #endregion Data Interface

        public void Update()
        {
        }

        #region Local Methods

        //初始化签到配置
        public void InitData()
        {
            // Clearing first keeps repeated calls from appending a second copy of every row.
            m_ListInfo.Clear();
            Item_t_check[] configList = Config_t_check.Singleton.Array;
            if (configList != null)
            {
                for (int i = 0, len = configList.Length; i < len; i++)
                {
                    CheckInItemnfo tmp = CheckInItemnfo.CreateAward(configList[i]);
                    m_ListInfo.Add(tmp);
                }
            }
        }
        //签到
        public void CheckIn()
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_CheckIn msg = new GameMsg_C2S_CheckIn();
            ClientHandle.SendMsgCheckIn(msg);
        }

        #endregion Local Methods

        #region Network Methods

        //当前玩家是否签到成功
        private void OnPushMsgGetCheckInInfo(GameMsg_S2C_GetCheckInInfo msg)
        {
            m_IsCheckIn = msg.m_bCheckIn;
            m_TotalCheckInCount = msg.m_nCheckInCount;
            //刷新签到面板
            for (int i = 0, len = m_ListInfo.Count; i < len; i++)
            {
                // Stops after TotalCheckInCount entries. With a count of 2, entries 0 and 1 are
                // set; later entries are left as they are rather than reset.
                if ((uint)i >= m_TotalCheckInCount)
                {
                    break;
                }
                m_ListInfo[i].SetState(true);
            }
            // Listeners receive false on this path.
            ChickInEvent?.Invoke(false);
        }
        //签到回调
        private void OnCheckInResHandle(GameMsg_S2C_CheckIn msg)
        {
            // Hides the overlay that CheckIn() showed before sending.
            UIMessageMgr.ShowMsgWait(false);
            Messenger<GameMsg_S2C_CheckIn>.Broadcast(CheckInCommonDef.Str_OnCheckInRes, msg);
        }

        #endregion Network Methods

        /// <summary>
        /// The red point shows until today's check-in flag is set.
        /// </summary>
        public bool ShowRedPoint()
        {
            return !IsCheckIn;
        }
    }
}
