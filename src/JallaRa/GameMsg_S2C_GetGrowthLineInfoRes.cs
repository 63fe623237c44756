/*
 * Decodes growth-line info: a result code, an all-claimed flag, then a 16-bit count of entries,
 * each read as one byte and widened into m_GetFuncId.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_S2C_GetGrowthLineInfoRes : GameMsgBase
    {
        public uint m_nMsgCode; // 消息编号
        public bool m_AllGetReward;
        public List<uint> m_GetFuncId = new List<uint>();

        #region 工厂方法
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetGrowthLineInfoRes();
        }
        #endregion 工厂方法

        #region 构造函数
        public GameMsg_S2C_GetGrowthLineInfoRes()
                : base(GameMsgType.MSG_S2C_GetGrowthLineInfoRes)
        {
        }
        #endregion 构造函数

        /// <summary>
        /// The list is not cleared first, so decoding twice into one instance appends to it;
        /// CreateMsg gives a fresh instance with an empty list.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_AllGetReward = DataIn.GetBool();
            ushort nCnt = DataIn.GetUShort();
            for (int i = 0; i < nCnt; ++i)
            {
                // Each ID occupies one byte on the wire and is widened to uint; for example, byte
                // 7 becomes 7u.
                byte nFuncId = DataIn.GetByte();
                m_GetFuncId.Add(nFuncId);
            }
            return true;
        }
    }
}
