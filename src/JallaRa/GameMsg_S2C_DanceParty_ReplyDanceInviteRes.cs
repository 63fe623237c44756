/*
 * Server reply to answering an invite. It decodes the result code, invite ID and agree flag, then
 * a ushort-counted map from song ID to a recommended difficulty byte. Each entry is a uint
 * followed by a byte, the same layout DancePartyRoleInfo reads for its highest-difficulty map.
 */
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 舞动派对:同意受到的邀请返回
    /// </summary>
    public class GameMsg_S2C_DanceParty_ReplyDanceInviteRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nInviteID;
        public bool m_bAgree;

        public Dictionary<uint, byte> m_mapInviteStarLevel; //舞动派对邀请各歌曲的推荐难度

        public GameMsg_S2C_DanceParty_ReplyDanceInviteRes() : base(GameMsgType.MSG_S2C_DanceParty_ReplyDanceInviteRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nMsgCode = DataIn.GetUInt();
                m_nInviteID = DataIn.GetUInt();
                m_bAgree = DataIn.GetBool();
                m_mapInviteStarLevel = new Dictionary<uint, byte>();
                ushort nCount = DataIn.GetUShort();
                for (int i = 0; i < nCount; i++)
                {
                    uint nMusicID = DataIn.GetUInt();
                    byte nStarLevel = DataIn.GetByte();
                    // A repeated song ID makes Dictionary.Add throw and stops decoding. For
                    // example, entries (7,2) and (9,3) produce a two-key map in which
                    // m_mapInviteStarLevel[9] is 3.
                    m_mapInviteStarLevel.Add(nMusicID, nStarLevel);
                }

                return true;
            }

            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceParty_ReplyDanceInviteRes();
        }
    }
}
