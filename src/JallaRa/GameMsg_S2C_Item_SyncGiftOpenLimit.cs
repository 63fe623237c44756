/*
 * Decodes gift opening limits: a 16-bit count of entries keyed by a 64-bit item ID, each filled by
 * GiftOpenLimit.doDecode, then a 16-bit count of gift ID and open-count pairs.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_S2C_Item_SyncGiftOpenLimit : GameMsgBase
    {
        public Dictionary<ulong, GiftOpenLimit> m_mapGiftOpenLimit;
        public Dictionary<uint, uint> m_mapGiftOpenNum;

        #region 工厂方法

        /// <summary>
        /// 根据基础类创建对象
        /// </summary>
        /// <returns></returns>
        public static GameMsg_S2C_Item_SyncGiftOpenLimit CreateMsg()
        {
            return new GameMsg_S2C_Item_SyncGiftOpenLimit();
        }

        #endregion 工厂方法

        #region 构造函数

        public GameMsg_S2C_Item_SyncGiftOpenLimit()
                : base(GameMsgType.MSG_S2C_Item_SyncGiftOpenLimit)
        {
        }

        #endregion 构造函数
        #region 方法

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Fresh dictionaries on each decode replace any earlier result; both fields stay null
            // until doDecode runs.
            m_mapGiftOpenLimit = new Dictionary<ulong, GiftOpenLimit>();
            m_mapGiftOpenNum = new Dictionary<uint, uint>();
            ushort nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; ++i)
            {
                // This key is read on its own ahead of the entry, whose decode then reads a
                // further 64-bit ID.
                ulong nItemSingleID = DataIn.GetUInt64();
                GiftOpenLimit data = new GiftOpenLimit();
                data.doDecode(DataIn);
                // Indexer assignment keeps the last entry for a repeated key, whereas the Add
                // below throws on a repeated gift ID.
                m_mapGiftOpenLimit[nItemSingleID] = data;
            }
            nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; ++i)
            {
                uint nGiftID = DataIn.GetUInt();
                uint nGiftNum = DataIn.GetUInt();
                m_mapGiftOpenNum.Add(nGiftID, nGiftNum);
            }
            return true;
        }

        #endregion 方法
    }
}
