/*
 * Sends a request with no payload and decodes a reply that carries only a uint result code.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    //兑换手动刷新
    public class GameMsg_C2S_Sprite_ExchangeRefresh : GameMsgBase
    {
        public GameMsg_C2S_Sprite_ExchangeRefresh() : base(GameMsgType.MSG_C2S_Sprite_ExchangeRefresh)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public class GameMsg_S2C_Sprite_ExchangeRefreshRes : GameMsgBase
    {
        public uint m_nRes;

        public GameMsg_S2C_Sprite_ExchangeRefreshRes():base(GameMsgType.MSG_S2C_Sprite_ExchangeRefreshRes)
        {
        }
        /// <summary>
        /// Returns false on a null buffer; given a buffer, it reads one uint into m_nRes and
        /// returns true.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
                return false;
            m_nRes = DataIn.GetUInt();
            return true;
        }

        /// <summary>
        /// Each call returns a new reply object, so results from separate replies never share
        /// state.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            GameMsg_S2C_Sprite_ExchangeRefreshRes msg = new GameMsg_S2C_Sprite_ExchangeRefreshRes();
            return msg;
        }
    }
}
