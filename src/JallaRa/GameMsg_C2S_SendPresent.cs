/*
 * Builds the gift request from three uint fields, receiver, gift and count, written in that order.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 赠送礼物请求
    /// </summary>
    public class GameMSG_C2S_SendPresent : GameMsgBase
    {
        public uint					ReceiverID;				//赠送对象ID
        public uint					PresentID;				//礼品ID
        public uint					Count;					//数量

	    public GameMSG_C2S_SendPresent() : base(GameMsgType.MSG_C2S_SendPresent)
	    {

	    }
	
	    public override bool doEncode(NetWriteBuffer DataOut)
	    {
		    // When DataOut is null nothing is written, but the method still returns true.
		    if(null != DataOut)
		    {
                DataOut.PutUInt(ReceiverID);
                DataOut.PutUInt(PresentID);
                DataOut.PutUInt(Count);
            }
		
		    return true;
	    }
    }
}
