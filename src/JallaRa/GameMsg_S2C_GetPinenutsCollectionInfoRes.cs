/*
 * Pinenuts collection info reply. doDecode reads a uint result code, a uint time and a byte count,
 * then a ushort length followed by that many uint values into a fresh list.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_S2C_GetPinenutsCollectionInfoRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public uint m_nTime;
		public byte m_nCount;
		public List<uint> m_listStrMagnification;

		public GameMsg_S2C_GetPinenutsCollectionInfoRes() : base(GameMsgType.MSG_S2C_GetPinenutsCollectionInfoRes) { }

		public override bool doDecode(NetReadBuffer DataIn) {
			m_nMsgCode = DataIn.GetUInt();
			m_nTime = DataIn.GetUInt();
			m_nCount = DataIn.GetByte();
			// Replaced on each decode, so an earlier result is not merged in.
			m_listStrMagnification = new List<uint>();
			var len = DataIn.GetUShort();
			for (var i = 0; i < len; i++) {
				var mag = DataIn.GetUInt();
				m_listStrMagnification.Add(mag);
			}

			return true;
		}

		public static GameMsg_S2C_GetPinenutsCollectionInfoRes CreateMsg() {
			return new GameMsg_S2C_GetPinenutsCollectionInfoRes();
		}
	}
}
