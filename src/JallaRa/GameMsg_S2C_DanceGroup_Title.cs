/*
 * Carries title edits between client and server. Add and update requests both encode a whole
 * DanceGroupTitle through its own doEncode, while remove requests send only the title id as an
 * unsigned int. Each of the three replies reads one unsigned-int result code. The update notify
 * decodes a whole title and the remove notify reads one id, which match the argument types of
 * DanceGroupInfo.UpdateTitle and RemoveTitle.
 */
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_AddTitle : GameMsgBase
    {
        public GameMsg_C2S_DanceGroup_AddTitle()
         : base(GameMsgType.MSG_C2S_DanceGroup_AddTitle)
        {

        }

        /// <summary>
        /// Created with the message, so doEncode always has a title to write; the wire layout is
        /// set by DanceGroupTitle.doEncode.
        /// </summary>
        public DanceGroupTitle m_title = new DanceGroupTitle();

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_title.doEncode(DataOut);
            return true;
        }
    }

    public class GameMsg_S2C_DanceGroup_AddTitleRes : GameMsgBase
    {
        public GameMsg_S2C_DanceGroup_AddTitleRes()
         : base(GameMsgType.MSG_S2C_DanceGroup_AddTitleRes)
        {

        }

        public uint m_nMsgCode;

        /// <summary>
        /// Result code read as one unsigned int; its values are not interpreted in these types.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_AddTitleRes();
        }

    }

    public class GameMsg_C2S_DanceGroup_UpdateTitle : GameMsgBase
    {
        public GameMsg_C2S_DanceGroup_UpdateTitle()
         : base(GameMsgType.MSG_C2S_DanceGroup_UpdateTitle)
        {

        }

        /// <summary>
        /// Same layout as the add request; the two differ only in message type.
        /// </summary>
        public DanceGroupTitle m_title = new DanceGroupTitle();

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_title.doEncode(DataOut);
            return true;
        }
    }

    public class GameMsg_S2C_DanceGroup_UpdateTitleRes : GameMsgBase
    {
        public GameMsg_S2C_DanceGroup_UpdateTitleRes()
         : base(GameMsgType.MSG_S2C_DanceGroup_UpdateTitleRes)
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
            return new GameMsg_S2C_DanceGroup_UpdateTitleRes();
        }

    }

    public class GameMsg_S2C_DanceGroup_NotifyUpdateTitle : GameMsgBase
    {
        public GameMsg_S2C_DanceGroup_NotifyUpdateTitle()
         : base(GameMsgType.MSG_S2C_DanceGroup_NotifyUpdateTitle)
        {

        }

        /// <summary>
        /// Decoded in place into the title created with the message, so one notify object holds one
        /// title.
        /// </summary>
        public DanceGroupTitle m_title = new DanceGroupTitle();

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_title.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_NotifyUpdateTitle();
        }

    }

    public class GameMsg_C2S_DanceGroup_RemoveTitle : GameMsgBase
    {
        public GameMsg_C2S_DanceGroup_RemoveTitle()
         : base(GameMsgType.MSG_C2S_DanceGroup_RemoveTitle)
        {

        }

        /// <summary>
        /// Only the id is sent; the request names no members.
        /// </summary>
        public uint m_nTitleID;
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nTitleID);
            return true;
        }
    }

    public class GameMsg_S2C_DanceGroup_RemoveTitleRes : GameMsgBase
    {
        public GameMsg_S2C_DanceGroup_RemoveTitleRes()
         : base(GameMsgType.MSG_S2C_DanceGroup_RemoveTitleRes)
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
            return new GameMsg_S2C_DanceGroup_RemoveTitleRes();
        }

    }

    public class GameMsg_S2C_DanceGroup_NotifyRemoveTitle : GameMsgBase
    {
        public GameMsg_S2C_DanceGroup_NotifyRemoveTitle()
         : base(GameMsgType.MSG_S2C_DanceGroup_NotifyRemoveTitle)
        {

        }

        /// <summary>
        /// Id of the removed title, read as one unsigned int; zero until doDecode runs.
        /// </summary>
        public uint m_nTitleID;

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nTitleID = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_NotifyRemoveTitle();
        }
    }
}
