/*
 * Carries no payload. Decoding succeeds for any non-null buffer without reading from it, and
 * returns false for a null buffer.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_S2C_SyncEsteemGuide : GameMsgBase
    {	
        public GameMsg_S2C_SyncEsteemGuide()
            : base(GameMsgType.MSG_S2C_SyncEsteemGuide)
        {
        }

		// 反序列化
        public override bool doDecode(NetReadBuffer DataIn)
        {
			if(null !=  DataIn){
				return true;
			}
			return false;
        }
		
		public static GameMsg_S2C_SyncEsteemGuide CreateMsg()
		{
			return new GameMsg_S2C_SyncEsteemGuide();
		}
    }
}
