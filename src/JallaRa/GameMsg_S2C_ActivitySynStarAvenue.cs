/*
 * Decodes a level byte and then a uint experience value, five bytes in that order. CreateMsg
 * returns an instance whose fields stay 0 until doDecode runs.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_ActivitySynStarAvenue : GameMsgBase
    {
        public byte m_nLevel;
        public uint m_nExp;

        public GameMsg_S2C_ActivitySynStarAvenue()
            : base(GameMsgType.MSG_S2C_Activity_SynStarAvenue)
        {
        }       

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nLevel = DataIn.GetByte();

            m_nExp = DataIn.GetUInt();

            return true;
        }

        public static GameMsg_S2C_ActivitySynStarAvenue CreateMsg()
        {
            return new GameMsg_S2C_ActivitySynStarAvenue();
        }
    }
}
