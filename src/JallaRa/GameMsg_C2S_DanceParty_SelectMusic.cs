/*
 * Client song choice for the dance party. doEncode writes the song ID as a uint followed by the
 * difficulty as a byte, which limits the level to 0 through 255.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 舞动派对:选择歌曲
    /// </summary>
    public class GameMsg_C2S_DanceParty_SelectMusic : GameMsgBase
    {
        public uint m_nMusicID;
        public byte m_nLevel;

        public GameMsg_C2S_DanceParty_SelectMusic() : base(GameMsgType.MSG_C2S_DanceParty_SelectMusic)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nMusicID);
            DataOut.PutByte(m_nLevel);
            return true;
        }
    }
}
