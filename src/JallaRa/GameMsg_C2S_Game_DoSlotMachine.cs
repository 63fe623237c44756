/*
 * Sends a slot-machine request with no payload and decodes the server's reply: a uint result code,
 * two bytes stored in m_nRewardLv and m_nLeftCount, then a ushort-counted list of RewardItemElem.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    //老虎机
    public class GameMsg_C2S_Sprite_DoSlotMachine : GameMsgBase
    {
        public GameMsg_C2S_Sprite_DoSlotMachine() : base(GameMsgType.MSG_C2S_Sprite_DoSlotMachine)
        {
        }

        /// <summary>
        /// Writes nothing, because the request has no fields of its own, and returning true reports
        /// success.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public class GameMsg_S2C_Sprite_DoSlotMachineRes : GameMsgBase
    {
        public uint m_nRes;
        public byte m_nRewardLv;
        public byte m_nLeftCount;
        public List<RewardItemElem> m_listItems = new List<RewardItemElem>();

        public GameMsg_S2C_Sprite_DoSlotMachineRes():base(GameMsgType.MSG_S2C_Sprite_DoSlotMachineRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRes = DataIn.GetUInt();
            m_nRewardLv = DataIn.GetByte();
            m_nLeftCount = DataIn.GetByte();
            // The ushort count bounds the loop, so a reply holds at most 65,535 items, and a count
            // of 0 leaves the list empty.
            ushort count = DataIn.GetUShort();
            for(int i=0;i<count;i++)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_listItems.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            GameMsg_S2C_Sprite_DoSlotMachineRes msg = new GameMsg_S2C_Sprite_DoSlotMachineRes();
            return msg;
        }

    }
}
