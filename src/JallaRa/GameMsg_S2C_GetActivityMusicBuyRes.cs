/*
 * Decodes a reply carrying a result code and a music ID, both four-byte unsigned ints, followed by
 * a total buy count held in one byte, read in exactly that order.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_S2C_GetActivityMusicBuyRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nMusicID;
        public byte m_nTotalBuyCount;

        public static GameMsg_S2C_GetActivityMusicBuyRes CreateMsg()
        {
            GameMsg_S2C_GetActivityMusicBuyRes Msg = new GameMsg_S2C_GetActivityMusicBuyRes();
            return Msg;
        }

        public GameMsg_S2C_GetActivityMusicBuyRes() : base(GameMsgType.MSG_S2C_GetActivityMusicBuyRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nMusicID = DataIn.GetUInt();
            // Because this is one byte, the total can only reach 255.
            m_nTotalBuyCount = DataIn.GetByte();
            return true;
        }
    }
}
