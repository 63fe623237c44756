/*
 * Sends whether the group photo is custom and reads a notify carrying the same kind of flag. The
 * request writes isCustomDef as one bool, and the notify reads one bool into m_bCustom.
 */
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_ChangedPhoto : GameMsgBase
    {
        public GameMsg_C2S_DanceGroup_ChangedPhoto()
         : base(GameMsgType.MSG_C2S_DanceGroup_ChangedPhoto)
        {

        }

        /// <summary>
        /// Defaults to false, so an untouched request sends false.
        /// </summary>
        public bool isCustomDef = false;

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(isCustomDef);
            return true;
        }
    }

    public class GameMsg_S2C_DanceGroup_NotifyChangedPhoto : GameMsgBase
    {
        public GameMsg_S2C_DanceGroup_NotifyChangedPhoto()
         : base(GameMsgType.MSG_S2C_DanceGroup_NotifyChangedPhoto)
        {

        }

        public bool m_bCustom;

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_bCustom = DataIn.GetBool();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_NotifyChangedPhoto();
        }

    }
}
