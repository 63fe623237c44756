/*
 * Notification with no body; doDecode reads nothing and returns true, so arrival of the message
 * type is the whole signal.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_NotifyResetContribute : GameMsgBase
    {
        public GameMsg_S2C_DanceGroup_NotifyResetContribute() : base(GameMsgType.MSG_S2C_DanceGroup_NotifyResetContribute)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_NotifyResetContribute();
        }
    }
}
