/*
 * Message decoded as a ushort level followed by a uint exp, read in that order with no result code
 * before them; the level can therefore range from 0 to 65535.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_God_SyncLevel : GameMsgBase
    {
        public ushort m_nLevel;
        public uint m_nExp;
        public GameMsg_S2C_God_SyncLevel() : base(GameMsgType.MSG_S2C_God_SyncLevel)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
			m_nLevel = DataIn.GetUShort();
			m_nExp = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_God_SyncLevel();
        }
    }
}
