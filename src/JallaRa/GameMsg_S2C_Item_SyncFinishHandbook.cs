/*
 * Decodes the server's finished-handbook sync. It reads three count-prefixed sections: finished
 * handbook IDs, claimed additional IDs, then activity reward times keyed by a byte. One 32-bit end
 * time follows them. Each section starts with its own 16-bit count, and one counter variable is
 * reused for all three.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_S2C_Item_SyncFinishHandbook : GameMsgBase
    {
        public List<uint> m_HandbookIdList = new List<uint>();
        public List<uint> m_GotAdditionalList = new List<uint>();
        public Dictionary<byte, uint> m_ActivityIdRewardTimeDict = new Dictionary<byte, uint>();
        public uint m_nEndTime;


        #region 工厂方法

        /// <summary>
        /// 根据基础类创建对象
        /// </summary>
        /// <returns></returns>
        public static GameMsg_S2C_Item_SyncFinishHandbook CreateMsg()
        {
            return new GameMsg_S2C_Item_SyncFinishHandbook();
        }

        #endregion 工厂方法

        #region 构造函数

        public GameMsg_S2C_Item_SyncFinishHandbook()
                : base(GameMsgType.MSG_S2C_Item_SyncFinishHandbook)
        {
        }

        #endregion 构造函数
        #region 方法

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Clearing first lets one instance be decoded again without keeping entries from an
            // earlier sync.
            m_HandbookIdList.Clear();
            m_GotAdditionalList.Clear();
            m_ActivityIdRewardTimeDict.Clear();
            ushort nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; ++i)
            {
                m_HandbookIdList.Add(DataIn.GetUInt());
            }
            nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; ++i)
            {
                m_GotAdditionalList.Add(DataIn.GetUInt());
            }
            nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; ++i)
            {
                // The key byte is read before its uint value; a key repeated within one message
                // makes Add throw.
                m_ActivityIdRewardTimeDict.Add(DataIn.GetByte(), DataIn.GetUInt());
            }
            // The end time sits after all three sections, so a wrong count in any section shifts
            // where it is read from.
            m_nEndTime = DataIn.GetUInt();
            return true;
        }
        #endregion
    }
}
