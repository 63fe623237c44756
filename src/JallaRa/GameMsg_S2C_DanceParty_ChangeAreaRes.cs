/*
 * Server reply to the dance-area change request, decoding a single uint result code. doDecode
 * returns false only for a null buffer. CreateMsg returns a new empty instance, typed as
 * GameMsgBase, ready for doDecode.
 */
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 舞动派对:进入舞动区域返回
    /// </summary>
    public class GameMsg_S2C_DanceParty_ChangeAreaRes : GameMsgBase
    {
        public uint m_nMsgCode;

        public GameMsg_S2C_DanceParty_ChangeAreaRes() : base(GameMsgType.MSG_S2C_DanceParty_ChangeAreaRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nMsgCode = DataIn.GetUInt();
                return true;
            }

            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceParty_ChangeAreaRes();
        }
    }
}
