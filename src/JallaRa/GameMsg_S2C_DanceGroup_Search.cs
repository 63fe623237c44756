/*
 * Looks up one group by id. The request writes the id as an unsigned int. The reply reads a found
 * flag and, only when that flag is true, a rank followed by a full DanceGroupListInfo.
 */
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_SearchGroup : GameMsgBase
    {
        public GameMsg_C2S_DanceGroup_SearchGroup()
         : base(GameMsgType.MSG_C2S_DanceGroup_SearchGroup)
        {

        }

        public uint m_nDanceGroupID;

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nDanceGroupID);
            return true;
        }
    }

    public class GameMsg_S2C_DanceGroup_SearchGroupRes : GameMsgBase
    {
        public GameMsg_S2C_DanceGroup_SearchGroupRes()
         : base(GameMsgType.MSG_S2C_DanceGroup_SearchGroupRes)
        {

        }

        public bool m_bFound;

        public uint m_nRank;

        public DanceGroupListInfo m_info = new DanceGroupListInfo();

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // When m_bFound is false nothing else is read, so m_nRank stays zero and m_info stays
            // a blank object whose m_leaderPlayer is null.
            m_bFound = DataIn.GetBool();
            if (m_bFound)
            {
                m_nRank = DataIn.GetUInt();
                m_info.doDecode(DataIn);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_SearchGroupRes();
        }

    }
}
