/*
 * Sends a name under the create message type and reads the reply. The request body is the single
 * string m_strName, which starts empty, and the reply body is one unsigned-int result code.
 */
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_Create : GameMsgBase
    {
        public GameMsg_C2S_DanceGroup_Create()
         : base(GameMsgType.MSG_C2S_DanceGroup_Create)
        {

        }

        public string m_strName = "";

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strName);
            return true;
        }
    }

    public class GameMsg_S2C_DanceGroup_CreateRes : GameMsgBase
    {
        public GameMsg_S2C_DanceGroup_CreateRes()
         : base(GameMsgType.MSG_S2C_DanceGroup_CreateRes)
        {

        }

        public uint m_nMsgCode;

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        /// <summary>
        /// Returns a new, undecoded reply for the caller to fill with doDecode.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_CreateRes();
        }

    }
}
