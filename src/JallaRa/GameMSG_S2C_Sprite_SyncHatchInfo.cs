/*
 * Decodes a server message listing per-pool hatch counts: a ushort count, then that many pairs of
 * a uint pool ID and a uint count.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	/// <summary>
	/// 同步召唤信息
	/// </summary>
	public class GameMSG_S2C_Sprite_SyncHatchInfo : GameMsgBase
	{
		//池子ID 召唤次数
		public Dictionary<uint, uint> m_mapHatchTimes;

		public GameMSG_S2C_Sprite_SyncHatchInfo() : base(GameMsgType.MSG_S2C_Sprite_SyncHatchInfo)
		{
		}
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			// The map is rebuilt on every decode, and Dictionary.Add throws if one message repeats
			// a pool ID.
			m_mapHatchTimes = new Dictionary<uint, uint>();
			ushort num = DataIn.GetUShort();
            for (int i = 0; i < num; i++)
            {
				uint nPoolID = DataIn.GetUInt();
				uint nTimes = DataIn.GetUInt();
				m_mapHatchTimes.Add(nPoolID, nTimes);
            }
			return true;
        }

		public static GameMsgBase CreateMsg()
		{
			return new GameMSG_S2C_Sprite_SyncHatchInfo();
		}
	}
}
