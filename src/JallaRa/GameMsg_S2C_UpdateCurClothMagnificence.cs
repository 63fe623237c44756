/*
 * Decodes a role's current clothing magnificence, reading the 32-bit role ID before the 32-bit
 * value; the total-magnificence message uses the same layout.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_UpdateCurClothMagnificence : GameMsgBase
    {
        public uint m_nRoleID;

        public uint m_nCurClothMagnificence;

        public GameMsg_S2C_UpdateCurClothMagnificence()
            : base(GameMsgType.MSG_S2C_UpdateCurClothMagnificence)
        {

        }


        /// <summary>
        /// There is no null guard; if neither read throws, success is always reported.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_nCurClothMagnificence = DataIn.GetUInt();

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateCurClothMagnificence();
        }





    }
}
