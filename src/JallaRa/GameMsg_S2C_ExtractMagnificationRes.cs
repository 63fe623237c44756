/*
 * Reply to an extract magnification request. doDecode reads a uint result code, two bytes for the
 * key count and the index, then a ushort count followed by that many uint values.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_S2C_ExtractMagnificationRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public byte m_nKeyCount;
		public byte m_Index;
		public List<uint> m_listStrMagnification;

		public GameMsg_S2C_ExtractMagnificationRes() : base(GameMsgType.MSG_S2C_ExtractMagnificationRes) { }

		public override bool doDecode(NetReadBuffer DataIn) {
			m_nMsgCode = DataIn.GetUInt();
			m_nKeyCount = DataIn.GetByte();
			m_Index = DataIn.GetByte();
			// Rebuilt on every decode; a zero count yields an empty list.
			m_listStrMagnification = new List<uint>();
			var len = DataIn.GetUShort();
			for (var i = 0; i < len; i++) {
				var mag = DataIn.GetUInt();
				m_listStrMagnification.Add(mag);
			}

			return true;
		}

		public static GameMsg_S2C_ExtractMagnificationRes CreateMsg() {
			return new GameMsg_S2C_ExtractMagnificationRes();
		}
	}
}
