/*
 * Encodes a request whose only field is the string m_strReplaceID, and decodes a reply that holds
 * a uint result code.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    //更换当前选择携带的精灵
    public class GameMsg_C2S_Sprite_ChangeCarried : GameMsgBase
    {
        public string m_strReplaceID;

        public GameMsg_C2S_Sprite_ChangeCarried() : base(GameMsgType.MSG_C2S_Sprite_ChangeCarried)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strReplaceID);
            return true;
        }
    }

    public class GameMsg_S2C_Sprite_ChangeCarriedRes : GameMsgBase
    {
        public uint m_nRes;

        public GameMsg_S2C_Sprite_ChangeCarriedRes() : base(GameMsgType.MSG_S2C_Sprite_ChangeCarriedRes)
        {
        }

        /// <summary>
        /// Returns false without reading when DataIn is null; otherwise it reads exactly one uint
        /// into m_nRes and returns true.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
                return false;
            m_nRes = DataIn.GetUInt();
            return true;
        }

        /// <summary>
        /// Each call builds a new reply whose m_nRes stays 0 until doDecode fills it.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            GameMsg_S2C_Sprite_ChangeCarriedRes msg = new GameMsg_S2C_Sprite_ChangeCarriedRes();
            return msg;
        }
    }
}
