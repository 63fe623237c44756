/*
 * Groups the leader-change and dismiss messages. Change-leader requests carry only the new leader
 * id. The notify message reads the new id before the old one, so swapping those reads would swap
 * the roles. Dismiss requests and dismiss notifications have no body at all, while both replies
 * read a single unsigned-int result code.
 */
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_ChangeLeader : GameMsgBase
    {
        public GameMsg_C2S_DanceGroup_ChangeLeader()
         : base(GameMsgType.MSG_C2S_DanceGroup_ChangeLeader)
        {

        }

        public uint m_nNewLeader;
        /// <summary>
        /// Writes only the new leader id; the old leader is not part of the request.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nNewLeader);
            return true;
        }
    }

    public class GameMsg_S2C_DanceGroup_ChangeLeaderRes : GameMsgBase
    {
        public GameMsg_S2C_DanceGroup_ChangeLeaderRes()
         : base(GameMsgType.MSG_S2C_DanceGroup_ChangeLeaderRes)
        {

        }

        /// <summary>
        /// Result code read as one unsigned int; zero until decoded.
        /// </summary>
        public uint m_nMsgCode;

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_ChangeLeaderRes();
        }

    }

    public class GameMsg_S2C_DanceGroup_NotifyChangeLeader : GameMsgBase
    {
        public GameMsg_S2C_DanceGroup_NotifyChangeLeader()
         : base(GameMsgType.MSG_S2C_DanceGroup_NotifyChangeLeader)
        {

        }
        public uint m_nNewLeader;
        public uint m_nOldLeader;

        /// <summary>
        /// The new leader comes first on the wire and the old one second;
        /// DanceGroupInfo.ChangeLeader takes them in the reverse order, old then new.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nNewLeader = DataIn.GetUInt();
            m_nOldLeader = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_NotifyChangeLeader();
        }
    }

    public class GameMsg_C2S_DanceGroup_Dismiss : GameMsgBase
    {
        public GameMsg_C2S_DanceGroup_Dismiss()
         : base(GameMsgType.MSG_C2S_DanceGroup_Dismiss)
        {

        }

        /// <summary>
        /// The message type alone carries the request, so nothing is written.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public class GameMsg_S2C_DanceGroup_DismissRes : GameMsgBase
    {
        public GameMsg_S2C_DanceGroup_DismissRes()
         : base(GameMsgType.MSG_S2C_DanceGroup_DismissRes)
        {

        }

        public uint m_nMsgCode;

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_DismissRes();
        }
    }

    public class GameMsg_S2C_DanceGroup_NotifyDismiss : GameMsgBase
    {
        public GameMsg_S2C_DanceGroup_NotifyDismiss()
         : base(GameMsgType.MSG_S2C_DanceGroup_NotifyDismiss)
        {

        }

        /// <summary>
        /// Nothing follows the message type, so decoding reads nothing and returns true.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_NotifyDismiss();
        }
    }
}
