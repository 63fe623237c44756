/*
 * Request carrying an item ID as a uint followed by a byte item count, so one message can carry a
 * count of at most 255.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_God_AddExp : GameMsgBase
    {
        public uint itemId;
        public byte itemCount;
        public GameMsg_C2S_God_AddExp() : base(GameMsgType.MSG_C2S_God_AddExp)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(itemId);
            DataOut.PutByte(itemCount);
            return true;
        }
    }
}
