/*
 * Synthesis reply carrying just the server's unsigned result code; CreateMsg returns a new
 * instance for decoding.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_S2C_Item_SynthesizeRes : GameMsgBase
    {
        public uint m_nMsgCode; // 消息编号


        #region  定义

        #region  工厂方法
        public static GameMsg_S2C_Item_SynthesizeRes CreateMsg()
        {
            return new GameMsg_S2C_Item_SynthesizeRes();
        }
        #endregion  工厂方法
        #region 构造函数

        public GameMsg_S2C_Item_SynthesizeRes() : base(GameMsgType.MSG_S2C_Item_SynthesizeRes)
        {
        }

        #endregion 构造函数

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Exactly one uint is consumed from the buffer.
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        #endregion 定义
    }
}
