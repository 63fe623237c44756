/*
 * Server notice of a received dance-party invite or its withdrawal. It decodes the inviter's ID, a
 * UTF-8 name and the cancel flag in wire order. The cancel flag is read correctly only if
 * GetUTF8String consumes exactly the string's bytes. A null buffer returns false.
 */
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 被舞动派对邀请
    /// </summary>
    public class GameMsg_S2C_DanceParty_NotifyDanceInvite : GameMsgBase
    {
        public uint m_nInviteID;
        public string m_strInviteName;
        public bool m_bCancel;

        public GameMsg_S2C_DanceParty_NotifyDanceInvite() : base(GameMsgType.MSG_S2C_DanceParty_NotifyDanceInvite)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                m_nInviteID = DataIn.GetUInt();
                m_strInviteName = DataIn.GetUTF8String();
                m_bCancel = DataIn.GetBool();
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceParty_NotifyDanceInvite();
        }
    }
}
