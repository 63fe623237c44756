/*
 * Requests an exchange of a uint exchange ID for a uint quantity. It decodes the reply as a result
 * code, exchange ID, times, a byte type, then a ushort count of RewardItemElem entries that each
 * decode themselves from the buffer.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 精灵商店兑换消息
    /// </summary>
    public class GameMsg_C2S_SpriteShopExchangeItem : GameMsgBase
    {
        public uint m_nExchangeID;
        public uint m_nExchangeNum;

        public GameMsg_C2S_SpriteShopExchangeItem() : base(GameMsgType.MSG_C2S_SpriteShopExchangeItem)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The ID goes before the quantity, and because both are uints, the encoder cannot
            // detect a swapped order.
            DataOut.PutUInt(m_nExchangeID);
            DataOut.PutUInt(m_nExchangeNum);
            return true;
        }
    }

    /// <summary>
    /// 精灵商店兑换信息反馈消息
    /// </summary>
    public class GameMsg_S2C_SpriteShopExchangeItemRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nExchangeID;
        public uint m_nTimes;
        public byte m_nType;
        public List<RewardItemElem> listRewards = new List<RewardItemElem>();

        public GameMsg_S2C_SpriteShopExchangeItemRes() : base(GameMsgType.MSG_S2C_SpriteShopExchangeItemRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nExchangeID = DataIn.GetUInt();
            m_nTimes = DataIn.GetUInt();
            m_nType = DataIn.GetByte();
            // The reward list is decoded whatever the result code; entries are appended to the
            // list created with the instance, so a count of 0 leaves it empty.
            ushort nSize = DataIn.GetUShort();
            for (int i = 0; i < nSize; i++)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                listRewards.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SpriteShopExchangeItemRes();
        }
    }
}
