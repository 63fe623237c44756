/*
 * Carries announcement text between client and server. The request writes m_strAnnouncement as one
 * string. The reply holds only an unsigned-int result code, and the notify message reads a new
 * announcement text with the prefixed string read. Each received type has a CreateMsg factory that
 * returns a new, undecoded instance.
 */
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_UpdateAnnouncement : GameMsgBase
    {
        public GameMsg_C2S_DanceGroup_UpdateAnnouncement()
         : base(GameMsgType.MSG_C2S_DanceGroup_UpdateAnnouncement)
        {

        }

        /// <summary>
        /// Starts as an empty string, so an untouched request still has a non-null value to write.
        /// </summary>
        public string m_strAnnouncement = "";

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strAnnouncement);
            return true;
        }
    }

    public class GameMsg_S2C_DanceGroup_UpdateAnnouncementRes : GameMsgBase
    {
        public GameMsg_S2C_DanceGroup_UpdateAnnouncementRes()
         : base(GameMsgType.MSG_S2C_DanceGroup_UpdateAnnouncementRes)
        {

        }

        /// <summary>
        /// Result code of the update, read as one unsigned int; its values are not interpreted in
        /// these types.
        /// </summary>
        public uint m_nMsgCode;

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_UpdateAnnouncementRes();
        }

    }

    public class GameMsg_S2C_DanceGroup_NotifyUpdateAnnouncement : GameMsgBase
    {
        public GameMsg_S2C_DanceGroup_NotifyUpdateAnnouncement()
         : base(GameMsgType.MSG_S2C_DanceGroup_NotifyUpdateAnnouncement)
        {

        }

        /// <summary>
        /// Starts empty and is replaced only when doDecode runs.
        /// </summary>
        public string m_strAnnouncement = "";

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strAnnouncement = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_NotifyUpdateAnnouncement();
        }

    }
}
