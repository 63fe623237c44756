/*
 * Decodes the server's gift-show notice as four consecutive uint values: sender, receiver, gift ID
 * and count.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMSG_S2C_MSG_S2C_PlayPresentShow : GameMsgBase
    {
        public uint					SenderID;				//玩家ID
        public uint					ReceiverID;				//玩家ID
        public uint					PresentID;				//礼物ID
        public uint					PresentCount;				//数量


        public GameMSG_S2C_MSG_S2C_PlayPresentShow() : base(GameMsgType.MSG_S2C_PlayPresentShow)
	    {
	    }
	
	    public override bool doDecode(NetReadBuffer DataIn)
	    {
            SenderID = DataIn.GetUInt();
            ReceiverID = DataIn.GetUInt();
            PresentID = DataIn.GetUInt();
            PresentCount = DataIn.GetUInt();

            return true;
        }
	
	    /// <summary>
	    /// Unlike the other factories in these messages, this one returns the concrete type instead
	    /// of GameMsgBase, so callers get the fields without a cast.
	    /// </summary>
	    public static GameMSG_S2C_MSG_S2C_PlayPresentShow CreateMsg()
	    {
		    return new GameMSG_S2C_MSG_S2C_PlayPresentShow();
	    }
   }
}
