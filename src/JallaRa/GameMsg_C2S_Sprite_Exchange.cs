/*
 * Encodes an exchange request holding a ushort m_nExchangeID, and decodes the reply: a uint
 * result, a ushort m_nExchangeID, and a ushort-counted list of RewardItemElem stored in rewards.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    //兑换
    public class GameMsg_C2S_Sprite_Exchange : GameMsgBase
    {
        public ushort m_nExchangeID;

        public GameMsg_C2S_Sprite_Exchange() : base(GameMsgType.MSG_C2S_Sprite_Exchange)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nExchangeID);
            return true;
        }
    }

    public class GameMsg_S2C_Sprite_ExchangeRes : GameMsgBase
    {
        public uint m_nRes;
        public ushort m_nExchangeID;
        public List<RewardItemElem> rewards = new List<RewardItemElem>();

        public GameMsg_S2C_Sprite_ExchangeRes() : base(GameMsgType.MSG_S2C_Sprite_ExchangeRes)
        {
        }

        /// <summary>
        /// Reads strictly in wire order; the list count comes after the ID, so reading the count
        /// first would take the ID's bytes as the count.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
                return false;
            m_nRes = DataIn.GetUInt();
            m_nExchangeID = DataIn.GetUShort();
            ushort count = DataIn.GetUShort();
            // For a count of 3, three RewardItemElem objects are created, and each decodes its own
            // bytes before it is added.
            for (int i = 0; i < count; i++)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                rewards.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            GameMsg_S2C_Sprite_ExchangeRes msg = new GameMsg_S2C_Sprite_ExchangeRes();
            return msg;
        }
    }
}
