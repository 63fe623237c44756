/*
 * Encodes a rename request as two strings, m_strSpriteID then m_strName, and decodes a reply made
 * of a single uint result code.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    //修改名称
    public class GameMsg_C2S_Sprite_ChangeName : GameMsgBase
    {
        public string m_strSpriteID;
        public string m_strName;

        public GameMsg_C2S_Sprite_ChangeName() : base(GameMsgType.MSG_C2S_Sprite_ChangeName)
        {
        }

        /// <summary>
        /// The ID is written before the name, so a reader that took them in the other order would
        /// swap the two values.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strSpriteID);
            DataOut.PutString(m_strName);
            return true;
        }
    }

    public class GameMsg_S2C_Sprite_ChangeNameRes : GameMsgBase
    {
        public uint m_nRes;

        public GameMsg_S2C_Sprite_ChangeNameRes():base(GameMsgType.MSG_S2C_Sprite_ChangeNameRes)
        {
        }

        /// <summary>
        /// A null buffer yields false and leaves m_nRes unchanged.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
                return false;
            m_nRes = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            GameMsg_S2C_Sprite_ChangeNameRes msg = new GameMsg_S2C_Sprite_ChangeNameRes();
            return msg;
        }
    }

}
