/*
 * Encodes a level-up request as a sprite ID string, a ushort item count and each RewardItemElem
 * encoding itself in turn, and decodes a reply made of a uint result code.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    //精灵升级
    public class GameMsg_C2S_Sprite_LevelUp : GameMsgBase
    {
        public string m_strSpriteID;
        public List<RewardItemElem> m_listItem = new List<RewardItemElem>();

        public GameMsg_C2S_Sprite_LevelUp() : base(GameMsgType.MSG_C2S_Sprite_LevelUp)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strSpriteID);
            // The list must fit in a ushort, at most 65,535 items; the loop then leaves each
            // item's bytes to its own doEncode and keeps the list order.
            ushort count = (ushort)m_listItem.Count;
            DataOut.PutUShort(count);
            for (int i = 0; i < count; i++)
            {
                m_listItem[i].doEncode(DataOut);
            }
            return true;
        }
    }

    public class GameMsg_S2C_Sprite_LevelUpRes : GameMsgBase
    {
        public uint m_nRes;

        public GameMsg_S2C_Sprite_LevelUpRes():base(GameMsgType.MSG_S2C_Sprite_LevelUpRes)
        {
        }

        /// <summary>
        /// Returns false on a null buffer.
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
            GameMsg_S2C_Sprite_LevelUpRes msg = new GameMsg_S2C_Sprite_LevelUpRes();
            return msg;
        }
    }
}
