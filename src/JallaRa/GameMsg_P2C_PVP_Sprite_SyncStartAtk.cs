/*
 * Represents a PVP message with an empty body: decoding reads no bytes and always succeeds, and
 * CreateMsg supplies fresh instances.
 */
namespace JallaRa
{
	/// <summary>
	/// 玩家开始攻击
	/// </summary>
	public class GameMsg_P2C_PVP_Sprite_SyncStartAtk : Network.GameMsgBase
	{
		public GameMsg_P2C_PVP_Sprite_SyncStartAtk() : base(Network.GameMsgType.MSG_P2C_PVP_Sprite_SyncStartAtk)
		{
		}

		public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
		{
			return true;
		}

		public static Network.GameMsgBase CreateMsg()
		{
			return new GameMsg_P2C_PVP_Sprite_SyncStartAtk();
		}
	}
}
