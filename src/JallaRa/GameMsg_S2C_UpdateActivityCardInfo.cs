/*
 * Decodes the card state update into two maps from ushort key to uint value, the same layout as
 * the last two sections of the card reward reply. Each map has its own ushort count followed by
 * six-byte key-value entries.
 */
using UnityEngine;
using System.Collections.Generic;
using JallaRa.Network;
namespace JallaRa
{
    //登录时返回消息
    public class GameMsg_S2C_UpdateActivityCardInfo : GameMsgBase
    {
        public Dictionary<ushort, uint> m_mapCard;
        public Dictionary<ushort, uint> m_mapRecord;

        public static GameMsg_S2C_UpdateActivityCardInfo CreateMsg()
        {
            return new GameMsg_S2C_UpdateActivityCardInfo();
        }
        public GameMsg_S2C_UpdateActivityCardInfo()
            : base(GameMsgType.MSG_S2C_UpdateActivityCardInfo)
        {
        }

        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            ushort len = DataIn.GetUShort();
            m_mapCard = new Dictionary<ushort, uint>();
            for (int i = 0; i < len; ++i)
            {
                ushort key = DataIn.GetUShort();
                uint value = DataIn.GetUInt();
                // Dictionary.Add throws on a repeated key, stopping the decode partway.
                m_mapCard.Add(key, value);
            }
            // The second count follows all entries of the first; for example, 2 cards put it 12
            // bytes after the first prefix.
            len = DataIn.GetUShort();
            m_mapRecord = new Dictionary<ushort, uint>();
            for (int i = 0; i < len; ++i)
            {
                ushort key = DataIn.GetUShort();
                uint value = DataIn.GetUInt();
                m_mapRecord.Add(key, value);
            }
            return true;
        }
    }
}
