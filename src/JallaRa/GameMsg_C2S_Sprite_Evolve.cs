/*
 * Encodes an evolve request as a sprite ID string, a ushort count and that many further ID
 * strings, and decodes a reply made of a uint result followed by a ushort-counted list of strings.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    //精灵进化
    public class GameMsg_C2S_Sprite_Evolve : GameMsgBase
    {
        public string m_strSpriteID;
        public List<string> m_listOtherSprites = new List<string>();

        public GameMsg_C2S_Sprite_Evolve() : base(GameMsgType.MSG_C2S_Sprite_Evolve)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strSpriteID);
            // The count is written as a ushort, so the list must hold no more than 65,535 IDs;
            // with an empty list, only the count 0 is sent after the ID.
            ushort count = (ushort)m_listOtherSprites.Count;
            DataOut.PutUShort(count);
            for (int i = 0; i < count; i++)
            {
                DataOut.PutString(m_listOtherSprites[i]);
            }
            return true;
        }
    }

    public class GameMsg_S2C_Sprite_EvolveRes : GameMsgBase
    {
        public uint m_nRes;
        public List<string> m_listOtherSprites = new List<string>();
        public GameMsg_S2C_Sprite_EvolveRes() : base(GameMsgType.MSG_S2C_Sprite_EvolveRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
                return false;
            m_nRes = DataIn.GetUInt();

            // Entries are appended, so m_listOtherSprites holds exactly the counted strings only
            // when the instance is decoded once.
            ushort count2 = DataIn.GetUShort();
            for (int i = 0; i < count2; i++)
            {
                m_listOtherSprites.Add(DataIn.GetPerfixString());
            }

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            GameMsg_S2C_Sprite_EvolveRes msg = new GameMsg_S2C_Sprite_EvolveRes();
            return msg;
        }
    }
}
