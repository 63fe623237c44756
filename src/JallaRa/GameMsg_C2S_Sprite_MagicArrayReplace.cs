/*
 * Encodes a replace request as a byte m_nPos followed by the string m_strReplaceID, and decodes a
 * reply made of a single uint result code.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    //魔法阵更换精灵
    public class GameMsg_C2S_Sprite_MagicArrayReplace : GameMsgBase
    {
        public byte m_nPos;
        public string m_strReplaceID;

        public GameMsg_C2S_Sprite_MagicArrayReplace() : base(GameMsgType.MSG_C2S_Sprite_MagicArrayReplace)
        {
        }

        /// <summary>
        /// m_nPos is a single byte, so positions on the wire range from 0 to 255.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nPos);
            DataOut.PutString(m_strReplaceID);
            return true;
        }
    }

    public class GameMsg_S2C_Sprite_MagicArrayReplaceRes : GameMsgBase
    {
        public uint m_nRes;
        public GameMsg_S2C_Sprite_MagicArrayReplaceRes():base(GameMsgType.MSG_S2C_Sprite_MagicArrayReplaceRes)
        {
        }

        /// <summary>
        /// A null buffer returns false without reading.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
                return false;
            m_nRes = DataIn.GetUInt();
            return true;
        }

        /// <summary>
        /// Each call yields a new, undecoded reply.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            GameMsg_S2C_Sprite_MagicArrayReplaceRes msg = new GameMsg_S2C_Sprite_MagicArrayReplaceRes();
            return msg;
        }
    }
}
