/*
 * Decodes the server reply to LinkStart. It reads a result code and then an unsigned 16-bit count,
 * followed by that many key and value byte pairs that fill m_mapCard.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    public class GameMsg_S2C_DreamIsland_LinkStartRes: GameMsgBase
    {
        public uint m_nMsgCode;
        public Dictionary<byte, byte> m_mapCard;

        public GameMsg_S2C_DreamIsland_LinkStartRes(): base(GameMsgType.MSG_S2C_DreamIsland_LinkStartRes)
        {}

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
                return false;
            m_nMsgCode = DataIn.GetUInt();
            // The ushort is widened to uint, so up to 65535 pairs; for example, a count of 2 makes
            // the loop read four single bytes after it.
            uint nCount = DataIn.GetUShort();
            m_mapCard = new Dictionary<byte, byte>();
            for (int i = 0; i < nCount; i++)
            {
                byte key = DataIn.GetByte();
                byte value = DataIn.GetByte();
                // A repeated key byte makes Add throw. Because keys are bytes, at most 256
                // distinct pairs can be stored.
                m_mapCard.Add(key, value);
            }
            return true;
        }
        
        public static GameMsgBase CreateMsg() { return new GameMsg_S2C_DreamIsland_LinkStartRes(); }
    }
}
