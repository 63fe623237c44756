/*
 * Client request for the player's dance-party song records. Its body is empty and doEncode only
 * returns true, so the message type is the whole request.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 请求舞动派对歌曲记录
    /// </summary>
    public class GameMsg_C2S_DanceParty_Record : GameMsgBase
    {
        public GameMsg_C2S_DanceParty_Record() : base(GameMsgType.MSG_C2S_DanceParty_Record)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
