/*
 * Decodes a ushort count followed by that many pairs of byte key and uint value into mysticDic,
 * which is created together with the message.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_GetActivityMysticRes : GameMsgBase
    {
        public Dictionary<byte, uint> mysticDic = new Dictionary<byte, uint>();

        public static GameMsg_S2C_GetActivityMysticRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivityMysticRes();
        }

        public GameMsg_S2C_GetActivityMysticRes()
            : base(GameMsgType.MSG_S2C_GetActivityMysticRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {

            ushort size = DataIn.GetUShort();

            for( int i =0;i< size;i++)
            {
                // Arguments evaluate left to right, so the byte key is read before its value;
                // Dictionary.Add throws ArgumentException when a key repeats.
                mysticDic.Add(DataIn.GetByte(),DataIn.GetUInt());
            }

            return true;
        }
    }
}
