/*
 * Decodes a server notice that carries no payload, so receiving the message is the whole signal
 * and decoding only checks that a buffer exists.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_GodBless_SyncClosed : GameMsgBase
    {
        public GameMsg_S2C_GodBless_SyncClosed()
            : base(GameMsgType.MSG_S2C_GodBless_SyncClose)
        {


        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Nothing is read here, so any non-null buffer succeeds and a null one fails.
            if( DataIn != null )
            {
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GodBless_SyncClosed();
        }

    }
}
