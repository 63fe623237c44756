/*
 * Decodes a reply made of a uint code and then a byte id, five bytes in that order, into public
 * fields that start at 0. CreateMsg builds a new, undecoded instance.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_ActivityMysticBuyRes : GameMsgBase
    {
        public uint code = 0;
        public byte id = 0;
        
        public static GameMsg_S2C_ActivityMysticBuyRes CreateMsg()
        {
            return new GameMsg_S2C_ActivityMysticBuyRes();
        }

        public GameMsg_S2C_ActivityMysticBuyRes()
            : base(GameMsgType.MSG_S2C_ActivityMysticBuyRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            code = DataIn.GetUInt();
            id = DataIn.GetByte();
            return true;
        }
    }
}
