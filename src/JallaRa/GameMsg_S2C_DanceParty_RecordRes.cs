/*
 * Server reply with the player's song records. The body is a ushort count followed by that many
 * DancePartyMusicRecord entries, decoded in order. Because a list holds them, repeated song IDs
 * are all kept. A null buffer returns false.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 舞动派对歌曲记录通知
    /// </summary>
    public class GameMsg_S2C_DanceParty_RecordRes : GameMsgBase
    {
        public List<DancePartyMusicRecord> m_mapRecord; //舞动派对歌曲记录

        public GameMsg_S2C_DanceParty_RecordRes() : base(GameMsgType.MSG_S2C_DanceParty_RecordRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                // The return value of DancePartyMusicRecord.doDecode is not checked here; that
                // method always returns true.
                m_mapRecord = new List<DancePartyMusicRecord>();
                ushort nCount = DataIn.GetUShort();
                for (int i = 0; i < nCount; i++)
                {
                    DancePartyMusicRecord record = new DancePartyMusicRecord();
                    record.doDecode(DataIn);
                    m_mapRecord.Add(record);
                }

                return true;
            }

            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceParty_RecordRes();
        }
    }
}
