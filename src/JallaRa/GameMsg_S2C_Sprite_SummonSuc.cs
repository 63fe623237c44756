/*
 * Declares a server notification with no body: doDecode reads nothing and returns true, and
 * CreateMsg supplies the instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	/// <summary>
	/// 精灵召唤成功
	/// </summary>
	public class GameMsg_S2C_Sprite_SummonSuc : GameMsgBase
	{
		public GameMsg_S2C_Sprite_SummonSuc() : base(GameMsgType.MSG_S2C_Sprite_SummonSuc)
		{
		}
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_Sprite_SummonSuc();
		}
	}
}
