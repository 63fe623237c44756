/*
 * Defines the client's wire messages for several reward activities. Each request class stores its
 * constructor arguments in private fields and writes them in a fixed order in doEncode. Each reply
 * class reads its public fields back from a NetReadBuffer in doDecode, and most replies offer a
 * static factory that returns an empty instance for decoding. Lists travel as a ushort count
 * followed by that many entries, so a list holds between 0 and 65535 items. The helper records
 * ActivityExchange, ActivityText and DailyChargeReward read nested data from the same buffer,
 * moving its read position forward, so the order of every read must match the sender exactly.
 */
using System;
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	#region 累计登录活动

	/// <summary>
	/// Reply carrying accumulated-login state; its fields stay at their defaults until doDecode
	/// fills them.
	/// </summary>
	public class GameMsg_S2C_Activity_GetAcumLoginInfo : GameMsgBase
	{
		public uint ErrorCode;
		public ushort ActivityId;
		public uint LastTime;
		public byte AccumNum;
		/// <summary>
		/// Each entry arrives as a single byte and is widened to int, so every value lies in
		/// 0..255.
		/// </summary>
		public int[] RecordList;

		public GameMsg_S2C_Activity_GetAcumLoginInfo()
			: base(GameMsgType.MSG_S2C_Activity_GetAcumLoginInfo)
		{
		}

		/// <summary>
		/// Returns a fresh, undecoded instance; callers run doDecode on it before reading any
		/// field.
		/// </summary>
		public static GameMsg_S2C_Activity_GetAcumLoginInfo CreateMsg()
		{
			return new GameMsg_S2C_Activity_GetAcumLoginInfo();
		}

		/// <summary>
		/// Reads ErrorCode, ActivityId, LastTime and AccumNum, then a ushort count and that many
		/// one-byte records. For example, a count of 3 followed by bytes 1, 0, 1 gives RecordList =
		/// [1, 0, 1].
		/// </summary>
		public override bool doDecode(NetReadBuffer buffer)
		{
			ErrorCode = buffer.GetUInt();
			ActivityId = buffer.GetUShort();
			LastTime = buffer.GetUInt();
			AccumNum = buffer.GetByte();
			ushort num = buffer.GetUShort();
			// Allocating from the count means a count of 0 leaves RecordList as an empty array
			// rather than null.
			RecordList = new int[num];
			for (int i = 0; i < num; i++)
			{
				RecordList[i] = buffer.GetByte();
			}
			// Returns true whatever the values are; ErrorCode is stored but not checked here.
			return true;
		}
	}
	/// <summary>
	/// Request to claim an accumulated-login reward; the single byte given to the constructor is
	/// its whole payload.
	/// </summary>
	public class GameMsg_C2S_Activity_GetAcumLoginReward : GameMsgBase
	{
		private byte m_acumNum;

		public GameMsg_C2S_Activity_GetAcumLoginReward(byte acumNum)
			: base(GameMsgType.MSG_C2S_Activity_GetAcumLoginReward)
		{
			this.m_acumNum = acumNum;
		}

		/// <summary>
		/// Writes m_acumNum as one byte; nothing else goes into the body.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(this.m_acumNum);
			return true;
		}
	}

	/// <summary>
	/// Reply to the claim, decoded as ErrorCode followed by the one-byte AcumNum.
	/// </summary>
	public class GameMsg_S2C_Activity_GetAcumLoginReward : GameMsgBase
	{
		public uint ErrorCode;
		public byte AcumNum;

		public GameMsg_S2C_Activity_GetAcumLoginReward()
			: base(GameMsgType.MSG_S2C_Activity_GetAcumLoginReward)
		{
		}

		public static GameMsg_S2C_Activity_GetAcumLoginReward CreateMsg()
		{
			return new GameMsg_S2C_Activity_GetAcumLoginReward();
		}

		/// <summary>
		/// Reads the two fields in wire order; reading them in the other order would misplace every
		/// byte.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			ErrorCode = DataIn.GetUInt();
			AcumNum = DataIn.GetByte();
			return true;
		}
	}
	#endregion

	#region 7日礼包
	/// <summary>
	/// Request with no fields of its own, so it adds nothing to the encoded body.
	/// </summary>
	public class GameMsg_C2S_Activity_GetSevenDayInfo : GameMsgBase
	{
		public GameMsg_C2S_Activity_GetSevenDayInfo()
			: base(GameMsgType.MSG_C2S_Activity_GetSevenDayInfo)
		{
		}
	}
	/// <summary>
	/// Seven-day info reply; BitRecord is read as a single raw byte and stored unchanged.
	/// </summary>
	public class GameMsg_S2C_Activity_GetSevenDayInfoRes : GameMsgBase
	{
		public uint ErrorCode;
		public ushort ActivityId;
		public uint FirstTime;
		public byte BitRecord;

		public GameMsg_S2C_Activity_GetSevenDayInfoRes()
			: base(GameMsgType.MSG_S2C_Activity_GetSevenDayInfoRes)
		{
		}

		public static GameMsg_S2C_Activity_GetSevenDayInfoRes CreateMsg()
		{
			return new GameMsg_S2C_Activity_GetSevenDayInfoRes();
		}

		/// <summary>
		/// Reads ErrorCode, ActivityId, FirstTime and BitRecord in this order, with no list
		/// section.
		/// </summary>
		public override bool doDecode(NetReadBuffer buffer)
		{
			ErrorCode = buffer.GetUInt();
			ActivityId = buffer.GetUShort();
			FirstTime = buffer.GetUInt();
			BitRecord = buffer.GetByte();
			return true;
		}
	}

	/// <summary>
	/// Claim request whose only payload is the day index, written as one byte.
	/// </summary>
	public class GameMsg_C2S_Activity_GetSevenDayReward : GameMsgBase
	{
		private byte m_nDayIndex;

		public GameMsg_C2S_Activity_GetSevenDayReward(byte dayIndex)
			: base(GameMsgType.MSG_C2S_Activity_GetSevenDayReward)
		{
			m_nDayIndex = dayIndex;
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_nDayIndex);
			return true;
		}
	}

	/// <summary>
	/// Claim reply holding ErrorCode and then a fresh BitRecord byte.
	/// </summary>
	public class GameMsg_S2C_Activity_GetSevenDayRewardRes : GameMsgBase
	{
		public uint ErrorCode;
		public byte BitRecord;

		public GameMsg_S2C_Activity_GetSevenDayRewardRes()
			: base(GameMsgType.MSG_S2C_Activity_GetSevenDayRewardRes)
		{
		}

		public static GameMsg_S2C_Activity_GetSevenDayRewardRes CreateMsg()
		{
			return new GameMsg_S2C_Activity_GetSevenDayRewardRes();
		}

		/// <summary>
		/// Reads the code first and the byte second, matching the sender's layout.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			ErrorCode = DataIn.GetUInt();
			BitRecord = DataIn.GetByte();
			return true;
		}
	}
	#endregion

	#region 等级豪礼

	/// <summary>
	/// Level-info request with no payload.
	/// </summary>
	public class GameMsg_C2S_Activity_GetActivityLevelInfo : GameMsgBase
	{
		public GameMsg_C2S_Activity_GetActivityLevelInfo()
			: base(GameMsgType.MSG_C2S_Activity_GetActivityLevelInfo)
		{
		}
	}

	/// <summary>
	/// Despite the C2S in its name, the base constructor receives the S2C reply type, and the class
	/// decodes an incoming reply.
	/// </summary>
	public class GameMsg_C2S_Activity_GetActivityLevelInfoRes : GameMsgBase
	{
		public uint ErrorCode;
		public ushort ActivityId;
		public ushort[] ListRecord;

		public GameMsg_C2S_Activity_GetActivityLevelInfoRes()
			: base(GameMsgType.MSG_S2C_Activity_GetActivityLevelInfoRes)
		{
		}

		public static GameMsg_C2S_Activity_GetActivityLevelInfoRes CreateMsg()
		{
			return new GameMsg_C2S_Activity_GetActivityLevelInfoRes();
		}

		/// <summary>
		/// Reads ErrorCode and ActivityId, then a ushort count and that many ushort records. For
		/// example, count 2 followed by 10 and 20 gives ListRecord = [10, 20].
		/// </summary>
		public override bool doDecode(NetReadBuffer buffer)
		{
			ErrorCode = buffer.GetUInt();
			ActivityId = buffer.GetUShort();
			int num = buffer.GetUShort();
			ListRecord = new ushort[num];
			for (int i = 0; i < num; i++)
			{
				ListRecord[i] = buffer.GetUShort();
			}
			return true;
		}
	}

	/// <summary>
	/// Level claim request; the level is written as a ushort.
	/// </summary>
	public class GameMsg_C2S_Activity_GetActivityLevelReward : GameMsgBase
	{
		private ushort m_level;

		public GameMsg_C2S_Activity_GetActivityLevelReward(ushort level)
			: base(GameMsgType.MSG_C2S_Activity_GetActivityLevelReward)
		{
			m_level = level;
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUShort(m_level);
			return true;
		}
	}

	/// <summary>
	/// Level claim reply, again named with C2S but built with its own reply type; it decodes
	/// ErrorCode and then Level.
	/// </summary>
	public class GameMsg_C2S_Activity_GetActivityLevelRewardRes : GameMsgBase
	{
		public uint ErrorCode;
		public ushort Level;

		public GameMsg_C2S_Activity_GetActivityLevelRewardRes()
			: base(GameMsgType.MSG_C2S_Activity_GetActivityLevelRewardRes)
		{
		}

		public static GameMsg_C2S_Activity_GetActivityLevelRewardRes CreateMsg()
		{
			return new GameMsg_C2S_Activity_GetActivityLevelRewardRes();
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			ErrorCode = DataIn.GetUInt();
			Level = DataIn.GetUShort();
			return true;
		}
	}
	#endregion

	#region 战力豪礼

	/// <summary>
	/// Power-info request with no payload.
	/// </summary>
	public class GameMsg_C2S_Activity_GetActivityPowerInfo : GameMsgBase
	{
		public GameMsg_C2S_Activity_GetActivityPowerInfo()
			: base(GameMsgType.MSG_C2S_Activity_GetActivityPowerInfo)
		{
		}
	}

	/// <summary>
	/// Power-info reply; ListRecord is an int array, but each entry is read as one byte.
	/// </summary>
	public class GameMsg_S2C_Activity_GetActivityPowerInfoRes : GameMsgBase
	{
		public uint ErrorCode;
		public ushort ActivityId;
		public int[] ListRecord;

		public GameMsg_S2C_Activity_GetActivityPowerInfoRes()
			: base(GameMsgType.MSG_S2C_Activity_GetActivityPowerInfoRes)
		{
		}

		public static GameMsg_S2C_Activity_GetActivityPowerInfoRes CreateMsg()
		{
			return new GameMsg_S2C_Activity_GetActivityPowerInfoRes();
		}

		/// <summary>
		/// Same layout as the accumulated-login list: a ushort count, then one byte per record
		/// widened to int.
		/// </summary>
		public override bool doDecode(NetReadBuffer buffer)
		{
			ErrorCode = buffer.GetUInt();
			ActivityId = buffer.GetUShort();
			int num = buffer.GetUShort();
			ListRecord = new int[num];
			for (int i = 0; i < num; i++)
			{
				ListRecord[i] = buffer.GetByte();
			}
			return true;
		}
	}

	/// <summary>
	/// Power reward claim, sending the reward id as a single byte.
	/// </summary>
	public class GameMsg_C2S_Activity_GetActivityPowerReward : GameMsgBase
	{
		private byte m_id;

		public GameMsg_C2S_Activity_GetActivityPowerReward(byte id)
			: base(GameMsgType.MSG_C2S_Activity_GetActivityPowerReward)
		{
			m_id = id;
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_id);
			return true;
		}
	}

	/// <summary>
	/// Reply echoing ErrorCode and the one-byte ID.
	/// </summary>
	public class GameMsg_S2C_Activity_GetActivityPowerRewardRes : GameMsgBase
	{
		public uint ErrorCode;
		public byte ID;

		public GameMsg_S2C_Activity_GetActivityPowerRewardRes()
			: base(GameMsgType.MSG_S2C_Activity_GetActivityPowerRewardRes)
		{
		}

		public static GameMsg_S2C_Activity_GetActivityPowerRewardRes CreateMsg()
		{
			return new GameMsg_S2C_Activity_GetActivityPowerRewardRes();
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			ErrorCode = DataIn.GetUInt();
			ID = DataIn.GetByte();
			return true;
		}
	}
	#endregion

	#region 活动兑换

	/// <summary>
	/// Nested exchange record, decoded from a buffer another message is already reading, that maps
	/// exchange ids to counts.
	/// </summary>
	public class ActivityExchange
	{
		public ushort m_nActivityId;
		/// <summary>
		/// Keys must be unique: Dictionary.Add throws ArgumentException on a repeated id, which
		/// ends the decode with an exception.
		/// </summary>
		public Dictionary<ushort, byte> m_mapRecord;

		public ActivityExchange()
		{
			m_mapRecord = new Dictionary<ushort, byte>();
		}

		/// <summary>
		/// Reads the activity id, then a ushort pair count, then for each pair a ushort id and a
		/// byte count. Entries are added to the existing map without clearing it, so decoding twice
		/// into one instance merges the two maps. For example, count 2 with pairs (5, 1) and (7, 3)
		/// yields {5:1, 7:3}.
		/// </summary>
		public bool doDecode(NetReadBuffer buff)
		{
			m_nActivityId = buff.GetUShort();
			ushort nNum = buff.GetUShort();
			// The ushort counter compares below nNum, so it stops at most at 65535 and cannot
			// wrap.
			for (ushort i = 0; i < nNum; ++i)
			{
				ushort nId = buff.GetUShort();
				byte nCnt = buff.GetByte();
				m_mapRecord.Add(nId, nCnt);
			}

			return true;
		}
	}

	/// <summary>
	/// Exchange-info request; the activity id is stored and written as a uint.
	/// </summary>
	public class GameMsg_C2S_Activity_GetActivityExchangeInfo : GameMsgBase
	{
		private uint m_nActivityId;

		public GameMsg_C2S_Activity_GetActivityExchangeInfo(uint activityID)
			: base(GameMsgType.MSG_C2S_Activity_GetActivityExchangeInfo)
		{
			m_nActivityId = activityID;
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nActivityId);
			return true;
		}
	}

	/// <summary>
	/// Exchange-info reply: a result code followed by one nested ActivityExchange.
	/// </summary>
	public class GameMsg_S2C_Activity_GetActivityExchangeInfoRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public ActivityExchange m_exchange;

		public GameMsg_S2C_Activity_GetActivityExchangeInfoRes()
			: base(GameMsgType.MSG_S2C_Activity_GetActivityExchangeInfoRes)
		{
		}

		public static GameMsg_S2C_Activity_GetActivityExchangeInfoRes CreateMsg()
		{
			return new GameMsg_S2C_Activity_GetActivityExchangeInfoRes();
		}

		/// <summary>
		/// A new ActivityExchange is created on every decode, so its map starts empty. Its own
		/// return value is ignored, and this method returns true.
		/// </summary>
		public override bool doDecode(NetReadBuffer buffer)
		{
			m_nMsgCode = buffer.GetUInt();
			m_exchange = new ActivityExchange();
			m_exchange.doDecode(buffer);
			return true;
		}
	}

	/// <summary>
	/// Exchange claim request carrying the activity id, exchange id and count.
	/// </summary>
	public class GameMsg_MSG_C2S_Activity_GetActivityExchangeReward : GameMsgBase
	{
		private ushort m_nActivityId;
		private ushort m_nId;
		private byte m_nNum;

		public GameMsg_MSG_C2S_Activity_GetActivityExchangeReward(ushort activityID, ushort exchangeID, byte exchargeCount)
			: base(GameMsgType.MSG_C2S_Activity_GetActivityExchangeReward)
		{
			m_nActivityId = activityID;
			m_nId = exchangeID;
			m_nNum = exchargeCount;
		}

		/// <summary>
		/// Writes ushort, ushort, byte; the reply below reads back the same three fields in the
		/// same order.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUShort(m_nActivityId);
			DataOut.PutUShort(m_nId);
			DataOut.PutByte(m_nNum);
			return true;
		}
	}
	/// <summary>
	/// Exchange claim reply echoing the request fields after m_nMsgCode.
	/// </summary>
	public class GameMsg_S2C_Activity_GetActivityExchangeRewardRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public ushort m_nActivityId;
		public ushort m_nId;
		public byte m_nNum;

		public GameMsg_S2C_Activity_GetActivityExchangeRewardRes()
			: base(GameMsgType.MSG_S2C_Activity_GetActivityExchangeRewardRes)
		{
		}

		public static GameMsg_S2C_Activity_GetActivityExchangeRewardRes CreateMsg()
		{
			return new GameMsg_S2C_Activity_GetActivityExchangeRewardRes();
		}

		/// <summary>
		/// Reads m_nMsgCode first, then activity id, exchange id and count, mirroring the request's
		/// layout.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			m_nActivityId = DataIn.GetUShort();
			m_nId = DataIn.GetUShort();
			m_nNum = DataIn.GetByte();
			return true;
		}
	}
	#endregion

	#region 消耗豪礼

	/// <summary>
	/// Consume-info request with no payload.
	/// </summary>
	public class GameMsg_C2S_Activity_GetActivityConsumeInfo : GameMsgBase
	{
		public GameMsg_C2S_Activity_GetActivityConsumeInfo()
			: base(GameMsgType.MSG_C2S_Activity_GetActivityConsumeInfo)
		{
		}
	}

	/// <summary>
	/// Consume-info reply; Consume and every ListRecord entry are read as uints.
	/// </summary>
	public class GameMsg_S2C_Activity_GetActivityConsumeInfoRes : GameMsgBase
	{
		public uint ErrorCode;
		public ushort ActivityId;
		public uint Consume;
		public uint[] ListRecord;


		public GameMsg_S2C_Activity_GetActivityConsumeInfoRes()
			: base(GameMsgType.MSG_S2C_Activity_GetActivityConsumeInfoRes)
		{
		}

		public static GameMsg_S2C_Activity_GetActivityConsumeInfoRes CreateMsg()
		{
			return new GameMsg_S2C_Activity_GetActivityConsumeInfoRes();
		}

		/// <summary>
		/// Reads ErrorCode, ActivityId and Consume, then a ushort count and that many uint records.
		/// </summary>
		public override bool doDecode(NetReadBuffer buffer)
		{
			ErrorCode = buffer.GetUInt();
			ActivityId = buffer.GetUShort();
			Consume = buffer.GetUInt();
			int num = buffer.GetUShort();
			ListRecord = new uint[num];
			for (int i = 0; i < num; i++)
			{
				ListRecord[i] = buffer.GetUInt();
			}
			return true;
		}
	}

	/// <summary>
	/// Consume reward claim; the id is written as a uint.
	/// </summary>
	public class GameMsg_C2S_Activity_GetActivityConsumeReward : GameMsgBase
	{
		private uint m_ID;
		public GameMsg_C2S_Activity_GetActivityConsumeReward(uint id)
			: base(GameMsgType.MSG_C2S_Activity_GetActivityConsumeReward)
		{
			m_ID = id;
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_ID);
			return true;
		}
	}

	/// <summary>
	/// Consume claim reply: ErrorCode, then the echoed uint id.
	/// </summary>
	public class GameMsg_S2C_Activity_GetActivityConsumeRewardRes : GameMsgBase
	{
		public uint ErrorCode;
		public uint m_ID;

		public GameMsg_S2C_Activity_GetActivityConsumeRewardRes()
			: base(GameMsgType.MSG_S2C_Activity_GetActivityConsumeRewardRes)
		{
		}

		public static GameMsg_S2C_Activity_GetActivityConsumeRewardRes CreateMsg()
		{
			return new GameMsg_S2C_Activity_GetActivityConsumeRewardRes();
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			ErrorCode = DataIn.GetUInt();
			m_ID = DataIn.GetUInt();
			return true;
		}
	}
	#endregion

	#region facebook相关

	/// <summary>
	/// Share-state sync from the server; m_bShare stays false until doDecode reads a bool.
	/// </summary>
	public class GameMsg_S2C_Facebook_SynInfo : GameMsgBase
	{
		public bool m_bShare = false;

		/// <summary>
		/// Factory under the name CreatMsg, which returns an empty instance to decode into.
		/// </summary>
		public static GameMsg_S2C_Facebook_SynInfo CreatMsg()
		{
			return new GameMsg_S2C_Facebook_SynInfo();
		}
		public GameMsg_S2C_Facebook_SynInfo()
			: base(GameMsgType.MSG_S2C_Facebook_SyncInfo)
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_bShare = DataIn.GetBool();
			return true;
		}

	};

	/// <summary>
	/// Client sharing reward request
	/// </summary>
	public class GameMsg_C2S_GetFacebookShareReward : GameMsgBase
	{
		public static GameMsg_C2S_GetFacebookShareReward CreatMsg()
		{
			return new GameMsg_C2S_GetFacebookShareReward();
		}
		public GameMsg_C2S_GetFacebookShareReward()
			: base(GameMsgType.MSG_C2S_GetFacebookShareReward)
		{
		}
		/// <summary>
		/// Reads nothing and reports success, since this request carries no body.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			return true;
		}

	};

	/// <summary>
	/// Server share reward feedback
	/// </summary>
	public class GameMsg_S2C_GetFacebookShareRewardRes : GameMsgBase
	{
		/// <summary>
		/// Result code; it reads 0 until doDecode overwrites it.
		/// </summary>
		public UInt32 m_nMsgCode = 0u;
		public static GameMsg_S2C_GetFacebookShareRewardRes CreatMsg()
		{
			return new GameMsg_S2C_GetFacebookShareRewardRes();
		}
		public GameMsg_S2C_GetFacebookShareRewardRes()
			: base(GameMsgType.MSG_S2C_GetFacebookShareRewardRes)
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			return true;
		}
	};
	#endregion

	#region 礼包码
	/// <summary>
	/// Client redemption code request
	/// </summary>
	public class GameMsg_C2S_GetGiftCodeReward : GameMsgBase
	{
		/// <summary>
		/// The gift code text exactly as passed to the constructor.
		/// </summary>
		private string m_strCode;

		public GameMsg_C2S_GetGiftCodeReward(string code)
			: base(GameMsgType.MSG_C2S_GetGiftCodeReward)
		{
			m_strCode = code;
		}
		/// <summary>
		/// Writes the code with PutString and no other fields.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutString(m_strCode);
			return true;
		}

	};

	/// <summary>
	/// Server gift code reward return
	/// </summary>
	public class GameMsg_S2C_GetGiftCodeRewardRes : GameMsgBase
	{
		/// <summary>
		/// Result code, 0 until decoded; m_listItem stays null until then.
		/// </summary>
		public UInt32 m_nMsgCode = 0u;
		public List<RewardItemElem> m_listItem;
		public static GameMsg_S2C_GetGiftCodeRewardRes CreateMsg()
		{
			return new GameMsg_S2C_GetGiftCodeRewardRes();
		}
		public GameMsg_S2C_GetGiftCodeRewardRes()
			: base(GameMsgType.MSG_S2C_GetGiftCodeRewardRes)
		{
		}
		/// <summary>
		/// Builds a new list on each decode, then reads a ushort count. Each RewardItemElem decodes
		/// itself from the shared buffer, so each element must consume exactly its own bytes before
		/// the next one starts.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			m_listItem = new List<RewardItemElem>();
			UInt16 num = DataIn.GetUShort();
			for (UInt16 i = 0; i < num; ++i)
			{
				RewardItemElem elem = new RewardItemElem();
				elem.doDecode(DataIn);
				m_listItem.Add(elem);
			}
			return true;
		}
	};
	#endregion

	#region 累充活动

	/// <summary>
	/// Client get total charge info
	/// </summary>
	public class GameMsg_C2S_GetActivityChargeInfo : GameMsgBase
	{
		/// <summary>
		/// Total-charge info request with no payload.
		/// </summary>
		public GameMsg_C2S_GetActivityChargeInfo()
			: base(GameMsgType.MSG_C2S_GetActivityChargeInfo)
		{
		}
	};

	/// <summary>
	/// Server give back total charge info
	/// </summary>
	public class GameMsg_S2C_GetActivityChargeInfoRes : GameMsgBase
	{
		public UInt32 m_nMsgCode = 0u;
		public UInt32 m_nTotalCharge = 0u;
		/// <summary>
		/// Holds one uint per record; it stays null until doDecode allocates it.
		/// </summary>
		public UInt32[] m_listRecord;
		public static GameMsg_S2C_GetActivityChargeInfoRes CreateMsg()
		{
			return new GameMsg_S2C_GetActivityChargeInfoRes();
		}
		public GameMsg_S2C_GetActivityChargeInfoRes()
			: base(GameMsgType.MSG_S2C_GetActivityChargeInfoRes)
		{
		}
		/// <summary>
		/// Reads the result code and the total charge, then a ushort count and that many uint
		/// records. A count of 0 gives an empty array.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			m_nTotalCharge = DataIn.GetUInt();
			UInt16 num = DataIn.GetUShort();
			m_listRecord = new UInt32[num];
			for (UInt16 i = 0; i < num; ++i)
			{
				m_listRecord[i] = DataIn.GetUInt();
			}
			return true;
		}
	};

	/// <summary>
	/// Client charge reward request
	/// </summary>
	public class GameMsg_C2S_GetActivityChargeReward : GameMsgBase
	{
		private UInt32 m_ID;
		/// <summary>
		/// Charge reward claim; the id is written as a uint.
		/// </summary>
		public GameMsg_C2S_GetActivityChargeReward(uint id)
			: base(GameMsgType.MSG_C2S_GetActivityChargeReward)
		{
			m_ID = id;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_ID);
			return true;
		}
	}

	/// <summary>
	/// Server returns charge reward request feedback
	/// </summary>
	public class GameMsg_S2C_GetActivityChargeRewardRes : GameMsgBase
	{
		public UInt32 m_nMsgCode = 0u;
		public UInt32 m_ID;
		public static GameMsg_S2C_GetActivityChargeRewardRes CreateMsg()
		{
			return new GameMsg_S2C_GetActivityChargeRewardRes();
		}
		public GameMsg_S2C_GetActivityChargeRewardRes()
			: base(GameMsgType.MSG_S2C_GetActivityChargeRewardRes)
		{
		}
		/// <summary>
		/// Reads the result code and then the echoed uint id.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			m_ID = DataIn.GetUInt();
			return true;
		}
	}
	#endregion

	#region 文本发布

	/// <summary>
	/// Announcement record decoded entirely in its constructor, so constructing one consumes six
	/// strings from the buffer.
	/// </summary>
	public class ActivityText
	{
		public string m_strTitle;
		public string m_strContent;
		public string m_strBanner;
		public string m_strTime;
		public string m_strName;
		public string m_strPics;
		/// <summary>
		/// Reads the six UTF-8 strings in a fixed order: title, content, banner, time, name, pics.
		/// Reordering these reads would swap the fields.
		/// </summary>
		public ActivityText(NetReadBuffer DataIn)
		{
			m_strTitle = DataIn.GetUTF8String();
			m_strContent = DataIn.GetUTF8String();
			m_strBanner = DataIn.GetUTF8String();
			m_strTime = DataIn.GetUTF8String();
			m_strName = DataIn.GetUTF8String();
			m_strPics = DataIn.GetUTF8String();
		}
	}

	/// <summary>
	/// Client get activity announcement
	/// </summary>
	public class GameMsg_C2S_GetActivityTextInfo : GameMsgBase
	{
		/// <summary>
		/// Announcement request with no payload.
		/// </summary>
		public GameMsg_C2S_GetActivityTextInfo()
			: base(GameMsgType.MSG_C2S_GetActivityTextInfo)
		{
		}
	}

	/// <summary>
	/// Server give back activity announcement
	/// </summary>
	public class GameMsg_S2C_GetActivityTextInfoRes : GameMsgBase
	{
		public UInt32 m_nMsgCode;
		/// <summary>
		/// Stays null until doDecode runs, then holds one ActivityText per record received.
		/// </summary>
		public List<ActivityText> m_listText;
		public GameMsg_S2C_GetActivityTextInfoRes()
			: base(GameMsgType.MSG_S2C_GetActivityTextInfoRes)
		{
		}
		/// <summary>
		/// Reads the result code and a ushort count, then builds that many ActivityText objects,
		/// each reading its own six strings.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			UInt16 nSize = DataIn.GetUShort();
			m_listText = new List<ActivityText>();
			for (UInt16 i = 0; i < nSize; ++i)
			{
				m_listText.Add(new ActivityText(DataIn));
			}
			return true;
		}
		/// <summary>
		/// Returns the object as GameMsgBase, so callers must cast it to reach m_listText.
		/// </summary>
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_GetActivityTextInfoRes();
		}
	}
	#endregion

	#region 在线时长奖励
	/// <summary>
	/// Client get online info
	/// </summary>
	public class GameMsg_C2S_GetActivityOnlineInfo : GameMsgBase
	{
		/// <summary>
		/// Online-time info request with no payload.
		/// </summary>
		public GameMsg_C2S_GetActivityOnlineInfo()
			: base(GameMsgType.MSG_C2S_GetActivityOnlineInfo)
		{
		}
	}

	/// <summary>
	/// Server give back activity online info
	/// </summary>
	public class GameMsg_S2C_GetActivityOnlineInfoRes : GameMsgBase
	{
		public UInt32 m_nMsgCode = 0u;
		public UInt16 m_nActivityId = 0;
		public UInt32 m_nOnlineTime = 0u;
		/// <summary>
		/// Record list; it stays null until decoded.
		/// </summary>
		public List<UInt16> m_listRecord;
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_GetActivityOnlineInfoRes();
		}
		public GameMsg_S2C_GetActivityOnlineInfoRes()
			: base(GameMsgType.MSG_S2C_GetActivityOnlineInfoRes)
		{
		}
		/// <summary>
		/// Reads the result code, activity id and online time, then a ushort count and that many
		/// ushort records appended to a new list.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			m_nActivityId = DataIn.GetUShort();
			m_nOnlineTime = DataIn.GetUInt();
			UInt16 nRecordSize = DataIn.GetUShort();
			m_listRecord = new List<UInt16>();
			for (UInt16 i = 0; i < nRecordSize; ++i)
			{
				m_listRecord.Add(DataIn.GetUShort());
			}
			return true;
		}
	}

	/// <summary>
	/// Client online reward request
	/// </summary>
	public class GameMsg_C2S_GetActivityOnlineReward : GameMsgBase
	{
		private UInt32 m_nID;
		/// <summary>
		/// Online reward claim; the id is written as a uint.
		/// </summary>
		public GameMsg_C2S_GetActivityOnlineReward(uint id)
			: base(GameMsgType.MSG_C2S_GetActivityOnlineReward)
		{
			m_nID = id;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nID);
			return true;
		}
	}

	/// <summary>
	/// Server give back online reward info
	/// </summary>
	public class GameMsg_S2C_GetActivityOnlineRewardRes : GameMsgBase
	{
		public UInt32 m_nMsgCode = 0u;
		public UInt32 m_nID;
		/// <summary>
		/// Factory typed as GameMsgBase, like the announcement reply, so a cast is needed to read
		/// m_nID.
		/// </summary>
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_GetActivityOnlineRewardRes();
		}
		public GameMsg_S2C_GetActivityOnlineRewardRes()
			: base(GameMsgType.MSG_S2C_GetActivityOnlineRewardRes)
		{
		}
		/// <summary>
		/// Reads the result code and then the echoed uint id.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			m_nID = DataIn.GetUInt();
			return true;
		}
	}
	#endregion

	#region 每日充值

	/// <summary>
	/// The reward info of every day
	/// </summary>
	public class DailyChargeReward
	{
		/// <summary>
		/// Per-day reward entry: a byte id, a claimed flag and a ushort day count.
		/// </summary>
		public byte m_nID;
		public bool m_bGot;
		public UInt16 m_CurCumulativeDays;
		/// <summary>
		/// Reads the id, the flag and the day count in this order from the caller's buffer.
		/// </summary>
		public void doDecode(NetReadBuffer DataIn)
		{
			m_nID = DataIn.GetByte();
			m_bGot = DataIn.GetBool();
			m_CurCumulativeDays = DataIn.GetUShort();
		}
	}

	/// <summary>
	/// Client get daily charge info
	/// </summary>
	public class GameMsg_C2S_GetDailyChargeInfo : GameMsgBase
	{
		/// <summary>
		/// Daily charge info request with no payload.
		/// </summary>
		public GameMsg_C2S_GetDailyChargeInfo()
			: base(GameMsgType.MSG_C2S_GetDailyChargeInfo)
		{
		}
	}

	/// <summary>
	/// Server give back daily charge info
	/// </summary>
	public class GameMsg_S2C_GetDailyChargeInfoRes : GameMsgBase
	{
		public UInt32 m_nMsgCode = 0u;
		public UInt16 m_nActivityID;
		public UInt16 m_dayNum;
		public UInt32 m_nTotalCharge;
		public UInt32[] m_listRecord;
		/// <summary>
		/// Created with the instance and never cleared in doDecode, so decoding twice into one
		/// object appends a second set of rewards.
		/// </summary>
		public List<DailyChargeReward> m_listRewardItem = new List<DailyChargeReward>();
		public static GameMsg_S2C_GetDailyChargeInfoRes CreateMsg()
		{
			return new GameMsg_S2C_GetDailyChargeInfoRes();
		}
		public GameMsg_S2C_GetDailyChargeInfoRes()
			: base(GameMsgType.MSG_S2C_GetDailyChargeInfoRes)
		{
		}
		/// <summary>
		/// Reads the result code, activity id, day number and total charge, then two counted
		/// sections: first a ushort count of uint records, then a ushort count of reward entries.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			m_nActivityID = DataIn.GetUShort();
			m_dayNum = DataIn.GetUShort();
			m_nTotalCharge = DataIn.GetUInt();
			UInt16 nSize = DataIn.GetUShort();
			m_listRecord = new UInt32[nSize];
			for (UInt16 i = 0; i < nSize; ++i)
			{
				m_listRecord[i] = DataIn.GetUInt();
			}

			// In the second section, each entry begins with a byte read into id, and then
			// DailyChargeReward reads its own fields. For example, nSize2 = 2 means two rounds of
			// that leading byte plus a byte, a bool and a ushort.
			UInt16 nSize2 = DataIn.GetUShort();
			for (UInt16 i = 0; i < nSize2; ++i)
			{
				byte id = DataIn.GetByte();
				DailyChargeReward reward = new DailyChargeReward();
				reward.doDecode(DataIn);
				m_listRewardItem.Add(reward);
			}
			return true;
		}
	}

	/// <summary>
	/// Client daily charge reward request
	/// </summary>
	public class GameMsg_C2S_DailyChargeReward : GameMsgBase
	{
		/// <summary>
		/// Daily charge reward claim; the value is written as a uint.
		/// </summary>
		private UInt32 m_nChargeNum;
		public GameMsg_C2S_DailyChargeReward(UInt32 chargeNum)
			: base(GameMsgType.MSG_C2S_GetDailyChargeReward)
		{
			m_nChargeNum = chargeNum;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nChargeNum);
			return true;
		}
	}

	/// <summary>
	/// Server return daily charge reward request feedback
	/// </summary>
	public class GameMsg_S2C_DailyChargeRewardRes : GameMsgBase
	{
		public UInt32 m_nMsgCode = 0u;
		public UInt32 m_nChargeNum;
		public static GameMsg_S2C_DailyChargeRewardRes CreateMsg()
		{
			return new GameMsg_S2C_DailyChargeRewardRes();
		}
		public GameMsg_S2C_DailyChargeRewardRes()
			: base(GameMsgType.MSG_S2C_GetDailyChargeRewardRes)
		{
		}
		/// <summary>
		/// Reads the result code and then the echoed uint value.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			m_nChargeNum = DataIn.GetUInt();
			return true;
		}
	}

	/// <summary>
	/// Cumulative daily-charge claim; the chosen id is written as one byte.
	/// </summary>
	public class GameMsg_C2S_CumulativeDailyChargeReward : GameMsgBase
	{
		private byte m_nID;
		public GameMsg_C2S_CumulativeDailyChargeReward(byte chargeID)
			: base(GameMsgType.MSG_C2S_GetCumulativDailyChargeReward)
		{
			m_nID = chargeID;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_nID);
			return true;
		}
	}
	/// <summary>
	/// Reply listing the rewards granted; m_listReward stays null until decoded.
	/// </summary>
	public class GameMsg_S2C_CumulativeDailyChargeRewardRes : GameMsgBase
	{
		public UInt32 m_nMsgCode = 0u;
		public List<RewardItemElem> m_listReward;
		public static GameMsg_S2C_CumulativeDailyChargeRewardRes CreateMsg()
		{
			return new GameMsg_S2C_CumulativeDailyChargeRewardRes();
		}
		public GameMsg_S2C_CumulativeDailyChargeRewardRes()
			: base(GameMsgType.MSG_S2C_GetCumulativDailyChargeRewardRes)
		{
		}
		/// <summary>
		/// Reads the result code, then a ushort count of RewardItemElem records. Each record
		/// decodes itself in sequence from the shared buffer into a new list.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			UInt16 nSize = DataIn.GetUShort();
			m_listReward = new List<RewardItemElem>();
			for (UInt16 i = 0; i < nSize; ++i)
			{
				RewardItemElem item = new RewardItemElem();
				item.doDecode(DataIn);
				m_listReward.Add(item);
			}
			return true;
		}
	}
	#endregion

}
