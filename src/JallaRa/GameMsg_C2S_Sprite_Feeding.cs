/*
 * Encodes a feeding request as a sprite ID string followed by a uint item type, and decodes a
 * reply made of a uint result code.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    //精灵喂养
    public class GameMsg_C2S_Sprite_Feeding : GameMsgBase
    {
        public string m_strSpriteID;
        public uint m_nItemType;

        public GameMsg_C2S_Sprite_Feeding() : base(GameMsgType.MSG_C2S_Sprite_Feeding)
        {
        }

        /// <summary>
        /// The string comes before the uint; this order is part of the wire format and cannot
        /// change on one side alone.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strSpriteID);
            DataOut.PutUInt(m_nItemType);
            return true;
        }
    }

    public class GameMsg_S2C_Sprite_FeedingRes : GameMsgBase
    {
        public uint m_nRes;

        public GameMsg_S2C_Sprite_FeedingRes():base(GameMsgType.MSG_S2C_Sprite_FeedingRes)
        {

        }
        /// <summary>
        /// Returns false for a null buffer; otherwise it reads m_nRes and returns true.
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
            GameMsg_S2C_Sprite_FeedingRes msg = new GameMsg_S2C_Sprite_FeedingRes();
            return msg;
        }
    }
}
