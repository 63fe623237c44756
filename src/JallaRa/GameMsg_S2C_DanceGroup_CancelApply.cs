/*
 * Sends one group id under the cancel-apply message type and reads the reply. The request writes
 * that single unsigned int and the reply reads one unsigned-int result code; CreateMsg supplies an
 * empty reply for the decoder.
 */
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_CancelApply : GameMsgBase
    {
        public GameMsg_C2S_DanceGroup_CancelApply()
         : base(GameMsgType.MSG_C2S_DanceGroup_CancelApply)
        {

        }

        public uint m_nDanceGroupID;

        /// <summary>
        /// Always reports success; the body is only m_nDanceGroupID.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nDanceGroupID);
            return true;
        }
    }

    public class GameMsg_S2C_DanceGroup_CancelApplyRes : GameMsgBase
    {
        public GameMsg_S2C_DanceGroup_CancelApplyRes()
         : base(GameMsgType.MSG_S2C_DanceGroup_CancelApplyRes)
        {

        }

        public uint m_nMsgCode;

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_CancelApplyRes();
        }

    }
}
