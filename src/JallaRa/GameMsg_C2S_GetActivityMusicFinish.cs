/*
 * Builds a request carrying one music ID, set in the constructor and written by doEncode as an
 * unsigned int with nothing after it.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_GetActivityMusicFinish : GameMsgBase
    {
        public uint m_nMusicID;
        public GameMsg_C2S_GetActivityMusicFinish(uint musicID) : base(GameMsgType.MSG_C2S_GetActivityMusicFinish)
        {
            m_nMusicID = musicID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nMusicID);
            return true;
        }
    }
}
