/*
 * Server reply to a song choice. doDecode reads a uint result code and a time-out flag, returning
 * false only on a null buffer. CreateMsg returns a fresh instance to decode into.
 */
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 舞动派对:选择歌曲返回
    /// </summary>
    public class GameMsg_S2C_DanceParty_SelectMusicRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public bool m_bTimeOut;

        public GameMsg_S2C_DanceParty_SelectMusicRes() : base(GameMsgType.MSG_S2C_DanceParty_SelectMusicRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nMsgCode = DataIn.GetUInt();
                m_bTimeOut = DataIn.GetBool();
                return true;
            }

            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceParty_SelectMusicRes();
        }
    }
}
