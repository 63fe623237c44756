/*
 * Pairs an empty request with a reply that decodes a single uint recovery time; CreateMsg supplies
 * the reply instance for decoding.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	/// <summary>
	/// 召唤师体力信息获取消息
	/// </summary>
	public class GameMsg_C2S_GetSpriteRolePowerInfo : GameMsgBase
	{
		public GameMsg_C2S_GetSpriteRolePowerInfo() : base(GameMsgType.MSG_C2S_GetSpriteRolePowerInfo)
		{
		}
		
		/// <summary>
		/// No payload fields are written.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
            return true;
        }
	}

	/// <summary>
	/// 召唤师体力信息反馈消息
	/// </summary>
	public class GameMsg_S2C_GetSpriteRolePowerInfoRes : GameMsgBase
	{
		public uint m_nRecoveryTime;

		public GameMsg_S2C_GetSpriteRolePowerInfoRes() : base(GameMsgType.MSG_S2C_GetSpriteRolePowerInfoRes)
		{
		}
		
		/// <summary>
		/// The whole reply body is one uint, and nothing else is read.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
        {
			m_nRecoveryTime = DataIn.GetUInt();
			return true;
        }

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_GetSpriteRolePowerInfoRes();
		}
	}
}
