/*
 * Client message of type DancePowerChange with an empty body. doEncode writes nothing and returns
 * true, so the message type alone carries the request.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 舞动派对:功能开关
    /// </summary>
    public class GameMsg_C2S_DanceParty_DancePowerChange : GameMsgBase
    {
        public GameMsg_C2S_DanceParty_DancePowerChange() : base(GameMsgType.MSG_C2S_DanceParty_DancePowerChange)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
