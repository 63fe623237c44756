/*
 * Decodes a single bool into isOpen, which stays false from construction until doDecode runs.
 * CreateMsg returns a fresh instance bound to MSG_S2C_SynActivityMystic.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_SynActivityMystic : GameMsgBase
    {
        public bool isOpen = false;

        public static GameMsg_S2C_SynActivityMystic CreateMsg()
        {
            return new GameMsg_S2C_SynActivityMystic();
        }

        public GameMsg_S2C_SynActivityMystic()
            : base(GameMsgType.MSG_S2C_SynActivityMystic)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            isOpen = DataIn.GetBool();

            return true;
        }
    }
}
