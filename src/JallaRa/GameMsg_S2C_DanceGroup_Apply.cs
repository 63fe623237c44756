/*
 * Sends one group id under the apply message type and reads the server's answer. The request body
 * is that single unsigned int, and the reply body is one unsigned-int result code, read into
 * m_nMsgCode.
 */
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_Apply : GameMsgBase
    {
        public GameMsg_C2S_DanceGroup_Apply()
         : base(GameMsgType.MSG_C2S_DanceGroup_Apply)
        {

        }

        public uint m_nDanceGroupID;

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nDanceGroupID);
            return true;
        }
    }

    public class GameMsg_S2C_DanceGroup_ApplyRes : GameMsgBase
    {
        public GameMsg_S2C_DanceGroup_ApplyRes()
         : base(GameMsgType.MSG_S2C_DanceGroup_ApplyRes)
        {

        }

        /// <summary>
        /// Stays zero until doDecode runs; its values are not interpreted in these types.
        /// </summary>
        public uint m_nMsgCode;

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_ApplyRes();
        }

    }
}
