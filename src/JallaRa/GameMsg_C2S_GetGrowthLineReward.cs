/*
 * Growth-line reward request whose whole body is one function ID, written by doEncode as an
 * unsigned 32-bit value.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_C2S_GetGrowthLineReward : GameMsgBase
    {
        /// <summary>
        /// Set before sending; left unset it is encoded as zero.
        /// </summary>
        public uint m_FuncId;

        #region 构造函数

        public GameMsg_C2S_GetGrowthLineReward()
                : base(GameMsgType.MSG_C2S_GetGrowthLineReward)
        {
        }

        #endregion 构造函数

        #region 定义

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_FuncId);
            return true;
        }

        #endregion 定义
    }
}
