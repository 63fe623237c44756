/*
 * Handles rename messages. The request sends m_strNewName as one string, the reply reads one
 * unsigned-int result code, and the notify reads the new name with the prefixed string read. Both
 * name fields start empty instead of null, and each received type has a CreateMsg factory for a
 * blank instance.
 */
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_Rename : GameMsgBase
    {
        public GameMsg_C2S_DanceGroup_Rename()
         : base(GameMsgType.MSG_C2S_DanceGroup_Rename)
        {

        }

        public string m_strNewName = "";

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strNewName);
            return true;
        }
    }

    public class GameMsg_S2C_DanceGroup_RenameRes : GameMsgBase
    {
        public GameMsg_S2C_DanceGroup_RenameRes()
         : base(GameMsgType.MSG_S2C_DanceGroup_RenameRes)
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
            return new GameMsg_S2C_DanceGroup_RenameRes();
        }

    }

    public class GameMsg_S2C_DanceGroup_NotifyRename : GameMsgBase
    {
        public GameMsg_S2C_DanceGroup_NotifyRename()
         : base(GameMsgType.MSG_S2C_DanceGroup_NotifyRename)
        {

        }

        /// <summary>
        /// Holds the name from the notify; it stays empty if doDecode never runs.
        /// </summary>
        public string m_strNewName = "";

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strNewName = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_NotifyRename();
        }

    }
}
