/*
 * Decodes a state change at one gather point. It reads the 16-bit point index, a one-byte state
 * and the 32-bit ID of the role involved, in that order.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_SyncRefreshGatherPointState : GameMsgBase
    {
        /// <summary>
        /// These fields start at zero and keep that value until doDecode runs.
        /// </summary>
        public ushort m_nPoint = 0;
        public byte m_nState = 0;
        public uint m_nRoleID = 0;

        public GameMsg_S2C_SyncRefreshGatherPointState()
            :base(GameMsgType.MSG_S2C_SyncRefreshGatherPointState)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nPoint = DataIn.GetUShort();
            m_nState = DataIn.GetByte();
            m_nRoleID = DataIn.GetUInt();

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncRefreshGatherPointState();
        }
    }
}
