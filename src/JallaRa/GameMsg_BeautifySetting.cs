/*
 * Sends a set of beautify settings as a ushort count followed by one byte key and one ushort value
 * per entry, and decodes the server's uint result code.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa {
	public class GameMsg_C2S_BeautifySetting : GameMsgBase {
		private Dictionary<EBeautifySetting, ushort> m_dic;

		public GameMsg_C2S_BeautifySetting(Dictionary<EBeautifySetting, ushort> settings) : base(GameMsgType.MSG_C2S_BeautifySetting) {
			m_dic = settings;
		}

		public override bool doEncode(NetWriteBuffer DataOut) {
			// With a null dictionary nothing is written, not even the count, yet encoding still
			// reports success.
			if (null != m_dic) {
				DataOut.PutUShort((ushort)m_dic.Count);
				foreach (var item in m_dic) {
	                // The enum key is narrowed to one byte; for example, a key with value 3 mapped
	                // to 12 is written as byte 3 and then ushort 12.
	                DataOut.PutByte((byte)item.Key);
	                DataOut.PutUShort(item.Value);
	            }
			}

			return true;
		}
	}

	public class GameMsg_S2C_BeautifySettingRes : GameMsgBase {
		public uint code;

		public GameMsg_S2C_BeautifySettingRes() : base(GameMsgType.MSG_S2C_BeautifySettingRes) {
		}

		public override bool doDecode(NetReadBuffer DataIn) {
			code = DataIn.GetUInt();
			return true;
		}

		public static GameMsg_S2C_BeautifySettingRes CreateMsg() {
			return new GameMsg_S2C_BeautifySettingRes();
		}
	}
}
