/*
 * Holds ad-activity data for the client and the request that asks the server for it.
 * RoleAdDataInfo and AdInfoConfigData each read one record from a NetReadBuffer in a fixed field
 * order. AdDataInfo pairs one of each with header values set through SetBase.
 * GameMsg_C2S_GetActivityADType writes a type byte and a config time.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;
using System.Collections.Generic;
using ClientData;

namespace JallaRa
{
	public class AdDataInfo
	{
		public byte m_nType;
		public byte m_nVIPLeft;
		public uint m_nConfigTime;
		public bool m_bChange;
		public RoleAdDataInfo m_RoleData;
		public AdInfoConfigData m_AdConfig;
		/// <summary>
		/// True when the current player's level reaches the config's m_nLevel; for example, level
		/// 20 against 15 gives true. m_AdConfig must be assigned before this is read.
		/// </summary>
		public bool Can => CSingleton<ClientPlayer>.Singleton.RoleInfo.Level >= m_AdConfig.m_nLevel;

		public void SetBase(byte type, byte vipLeft, uint configTime, bool change) {
			m_nType = type;
			m_nVIPLeft = vipLeft;
			m_nConfigTime = configTime;
			m_bChange = change;
		}
	}

	public class RoleAdDataInfo
	{
		public uint m_nID;
		public byte m_nNum;
		public uint m_nUpdateTime;

		public bool doDecode(NetReadBuffer DataIn) {
			m_nID = DataIn.GetUInt();
			m_nNum = DataIn.GetByte();
			m_nUpdateTime = DataIn.GetUInt();

			return true;
		}
	}

	public class AdInfoConfigData
	{
		public uint m_nID;
		public byte m_nPos;
		public byte m_nLimit;
		public uint m_nNextTime;
		public ushort m_nLevel;
		public uint m_nCD;
		public uint m_nValue;
		public string m_strName;
		public string m_strDesc;
		public List<RewardItemElem> m_listRewardMale = new List<RewardItemElem>();
		public List<RewardItemElem> m_listRewardFemale = new List<RewardItemElem>();

		/// <summary>
		/// Reads the scalar fields, then two ushort-counted reward lists, male first and female
		/// second. Items are appended, so decoding twice into one instance keeps the earlier
		/// entries.
		/// </summary>
		public bool doDecode(NetReadBuffer DataIn) {
			m_nID = DataIn.GetUInt();
			m_nPos = DataIn.GetByte();
			m_nLimit = DataIn.GetByte();
			m_nNextTime = DataIn.GetUInt();
			m_nLevel = DataIn.GetUShort();
			m_nCD = DataIn.GetUInt();
			m_nValue = DataIn.GetUInt();
			m_strName = DataIn.GetUTF8String();
			m_strDesc = DataIn.GetUTF8String();
			var len = DataIn.GetUShort();
			for (var i = 0; i < len; i++) {
				var item = new RewardItemElem();
				item.doDecode(DataIn);
				m_listRewardMale.Add(item);
			}
			len = DataIn.GetUShort();
			for (var i = 0; i < len; i++) {
				var item = new RewardItemElem();
				item.doDecode(DataIn);
				m_listRewardFemale.Add(item);
			}

			return true;
		}
	}

	public class GameMsg_C2S_GetActivityADType : GameMsgBase
	{
		private byte m_nType;
		private uint m_nConfigTime;

		public GameMsg_C2S_GetActivityADType(byte type, uint configTime) : base(GameMsgType.MSG_C2S_GetActivityADType) {
			m_nType = type;
			m_nConfigTime = configTime;
		}

		/// <summary>
		/// Writes the type byte before the uint config time.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut) {
			DataOut.PutByte(m_nType);
			DataOut.PutUInt(m_nConfigTime);
			return true;
		}
	}
}
