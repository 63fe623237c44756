/*
 * Decodes a server notice that carries no payload; decode reads nothing and returns true, so the
 * message type alone is the signal.
 */
using UnityEngine;
using JallaRa.Network;
namespace JallaRa
{
    public class GameMsg_S2C_RechargeBuy_SyncInfo : GameMsgBase
    {
        public static GameMsg_S2C_RechargeBuy_SyncInfo CreateMsg()
        {
            return new GameMsg_S2C_RechargeBuy_SyncInfo();
        }
        public GameMsg_S2C_RechargeBuy_SyncInfo()
            : base(GameMsgType.MSG_S2C_RechargeBuy_SyncInfo)
        {
        }

        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            return true;
        }
    }
}//end namespace
