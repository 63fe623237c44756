/*
 * Sends a sports-meeting request with an empty payload and decodes a reply laid out like the
 * slot-machine reply: a uint result, two bytes, then a ushort-counted list of RewardItemElem.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    //运动会
    public class GameMsg_C2S_Sprite_DoSportsMeeting : GameMsgBase
    {
        public GameMsg_C2S_Sprite_DoSportsMeeting() : base(GameMsgType.MSG_C2S_Sprite_DoSportsMeeting)
        {
        }

        /// <summary>
        /// No fields are written; the only data this class supplies is the message type it passes
        /// to the base constructor.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public class GameMsg_S2C_Sprite_DoSportsMeetingRes : GameMsgBase
    {
        public uint m_nRes;
        public byte m_nRewardLv;
        public byte m_nLeftCount;
        public List<RewardItemElem> m_listItems = new List<RewardItemElem>();

        public GameMsg_S2C_Sprite_DoSportsMeetingRes() : base(GameMsgType.MSG_S2C_Sprite_DoSportsMeetingRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRes = DataIn.GetUInt();
            m_nRewardLv = DataIn.GetByte();
            m_nLeftCount = DataIn.GetByte();
            // Each RewardItemElem decodes itself from the same buffer, so each one must consume
            // exactly its own bytes for the next read to line up.
            ushort count = DataIn.GetUShort();
            for (int i = 0; i < count; i++)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_listItems.Add(item);
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            GameMsg_S2C_Sprite_DoSportsMeetingRes msg = new GameMsg_S2C_Sprite_DoSportsMeetingRes();
            return msg;
        }
    }
}
