/*
 * Receives a full snapshot of a dance group by passing the buffer to a DanceGroupInfo created with
 * the message. Because that object's lists only grow, each message object should be decoded once.
 */
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_SyncInfo : GameMsgBase
    {
        public GameMsg_S2C_DanceGroup_SyncInfo()
         : base(GameMsgType.MSG_S2C_DanceGroup_SyncInfo)
        {

        }

        public DanceGroupInfo m_info = new DanceGroupInfo();

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_info.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_SyncInfo();
        }

    }
}
