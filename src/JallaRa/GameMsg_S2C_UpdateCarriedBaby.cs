/*
 * Decodes which baby a role carries: the 32-bit role ID, then a RoomBaby that reads its own fields
 * from the rest of the buffer.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_UpdateCarriedBaby : GameMsgBase
    {
        public uint m_nRoleID;

        public RoomBaby m_baby;

        public GameMsg_S2C_UpdateCarriedBaby() : base(GameMsgType.MSG_S2C_UpdateCarriedBaby)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            // A new RoomBaby is built on each decode, so the previous object is replaced rather
            // than updated in place.
            m_baby = new RoomBaby();
            m_baby.doDecode(DataIn);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateCarriedBaby();
        }
    }
}
