/*
 * Decodes the reply to a gift request, whose only body is a signed 32-bit error code.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 赠送礼物回复
    /// </summary>
    public class GameMSG_S2C_SendPresentResult : GameMsgBase
    {
        public int					ErrorCode;		//返回错误码

	    public GameMSG_S2C_SendPresentResult() : base(GameMsgType.MSG_S2C_SendPresentResult)
	    {
	    }
	
	    public override bool doDecode(NetReadBuffer DataIn)
	    {
            // The code is kept as a raw int; no enum mapping happens here.
            ErrorCode = DataIn.GetInt();

            return true;
        }
	
	    public static GameMsgBase CreateMsg()
	    {
		    return new GameMSG_S2C_SendPresentResult();
	    }
   }
}
