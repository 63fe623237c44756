/*
 * Defines the quest-list exchange: client requests that carry either no payload or a single uint,
 * and server replies that decode quest entries, daily data, monthly data and result codes.
 * QuestDataInfo and QuestDayInfo each read their fields in a fixed order from the shared
 * NetReadBuffer. Every caller must invoke them at exactly the point in the stream where those
 * fields sit. Request classes only encode and reply classes only decode. Each reply has a static
 * CreateMsg that returns an empty instance, typed as GameMsgBase, whose fields stay unset until
 * doDecode runs.
 */
using System;
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	using uint_NT = System.UInt32;

	/// <summary>
	/// One quest entry as it sits in the stream: a uint ID, a byte state and a uint progress, read
	/// in that order.
	/// </summary>
	public class QuestDataInfo
	{
		public uint m_nQuestID;
		public eQuestState m_eState;
		public uint m_nProgress;

		public void doDecode(NetReadBuffer DataIn)
		{
			m_nQuestID = DataIn.GetUInt();
			// The state travels as one byte, so only eQuestState values up to 255 can arrive, and
			// the enum cast does not check that the value is a defined member.
			m_eState = (eQuestState)DataIn.GetByte();
			m_nProgress = DataIn.GetUInt();
		}

		/// <summary>
		/// Copies all three fields from another entry; a null argument leaves this entry unchanged
		/// instead of throwing.
		/// </summary>
		public void Update(QuestDataInfo info)
		{
			if (info != null)
			{
				m_nQuestID = info.m_nQuestID;
				m_eState = info.m_eState;
				m_nProgress = info.m_nProgress;
			}
		}

	}

	/// <summary>
	/// Daily quest data: an update time, two byte counters, an activeness score, then a
	/// ushort-counted list of uint records.
	/// </summary>
	public class QuestDayInfo
	{
		public uint m_nUpdateTime;
		public byte m_nFreeNum;
		public byte m_nRandNum;
		public uint m_nActivenessScore;
		public List<uint_NT> m_listRecord = new List<uint_NT>();
		public void doDecode(NetReadBuffer DataIn)
		{
			m_nUpdateTime = DataIn.GetUInt();
			m_nFreeNum = DataIn.GetByte();
			m_nRandNum = DataIn.GetByte();
			m_nActivenessScore = DataIn.GetUInt();
			// The loop counts the ushort length down to zero, so a length of 0 adds nothing and a
			// length of 3 reads three uints; entries are appended to the list created with the
			// instance, so decoding the same instance twice accumulates records.
			for(ushort listRedSize = DataIn.GetUShort();listRedSize > 0;listRedSize--)
			{
				m_listRecord.Add(DataIn.GetUInt());
			}
		}			
	}

	public class GameMsg_C2S_GetQuestList : GameMsgBase
	{
		public GameMsg_C2S_GetQuestList(): base(GameMsgType.MSG_C2S_GetQuestList)
        {

        }

		/// <summary>
		/// Writes no payload fields and always reports success.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
        {
			return true;
        }
	}

	public class GameMsg_S2C_GetQuestListRes : GameMsgBase
	{
		public List<QuestDataInfo> m_listQuest = new List<QuestDataInfo>();
		public QuestDayInfo m_questDayInfo = new QuestDayInfo();
		public QuestMonthInfo m_rMonthInfo = new QuestMonthInfo();
		public GameMsg_S2C_GetQuestListRes() : base(GameMsgType.MSG_S2C_GetQuestListRes)
		{
		}

		/// <summary>
		/// Field order matters: quest entries come first, then the day block, then the month block,
		/// and each decoder continues from where the previous one stopped in DataIn.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
        {
			// A leading ushort of 2 makes exactly two QuestDataInfo reads before the day block
			// starts.
			for(ushort listRedSize = DataIn.GetUShort();listRedSize > 0;listRedSize--)
			{
				QuestDataInfo rTemp = new QuestDataInfo();
				rTemp.doDecode(DataIn);
				m_listQuest.Add(rTemp);
			}

			m_questDayInfo.doDecode(DataIn);

			m_rMonthInfo.doDecode(DataIn);
			return true;			
        }

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_GetQuestListRes();
		}
	}

	/// <summary>
	/// Carries only a day block, decoded with the same layout as the one inside the full list
	/// reply.
	/// </summary>
	public class GameMsg_S2C_UpdateQuestDayRes : GameMsgBase
	{
		public QuestDayInfo m_nDayInfo = new QuestDayInfo();

		public GameMsg_S2C_UpdateQuestDayRes() : base(GameMsgType.MSG_S2C_UpdateQuestDayRes)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nDayInfo.doDecode(DataIn);
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_UpdateQuestDayRes();
		}
	}

	public class GameMsg_S2C_UpdateQuestRes : GameMsgBase
	{
		public List<QuestDataInfo> m_listQuest = new List<QuestDataInfo>();

		public GameMsg_S2C_UpdateQuestRes() : base(GameMsgType.MSG_S2C_UpdateQuestRes)
		{
		}

		/// <summary>
		/// Holds only quest entries, with the same per-entry layout as the full list reply but no
		/// day or month blocks after them.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			for(ushort listRedSize = DataIn.GetUShort();listRedSize > 0;listRedSize--)
			{
				QuestDataInfo rTemp = new QuestDataInfo();
				rTemp.doDecode(DataIn);
				m_listQuest.Add(rTemp);
			}
			return true;			
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_UpdateQuestRes();
		}
	}

	public class GameMsg_C2S_SubmitQuest : GameMsgBase
	{
		public uint m_nQuestID;
		public GameMsg_C2S_SubmitQuest(): base(GameMsgType.MSG_C2S_SubmitQuest)
        {

        }

		/// <summary>
		/// The quest ID, as a uint, is the whole payload.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
        {
			DataOut.PutUInt(m_nQuestID);
			return true;
        }
	}

	public class GameMsg_S2C_SubmitQuestRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public uint m_nQuestID;

		public GameMsg_S2C_SubmitQuestRes() : base(GameMsgType.MSG_S2C_SubmitQuestRes)
		{
		}

		/// <summary>
		/// The result code is read before the quest ID, and swapping these two reads would
		/// misassign both values.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			m_nQuestID = DataIn.GetUInt();
			return true;			
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_SubmitQuestRes();
		}
	}

	public class GameMsg_C2S_RandQuest : GameMsgBase
	{
		public GameMsg_C2S_RandQuest() : base(GameMsgType.MSG_C2S_RandQuest)
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}
	}

	public class GameMsg_S2C_RandQuestRes : GameMsgBase
	{
		public uint m_nMsgCode;

		public GameMsg_S2C_RandQuestRes() : base(GameMsgType.MSG_S2C_RandQuestRes)
		{
		}

		/// <summary>
		/// Only a uint result code is read.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			return true;			
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_RandQuestRes();
		}
	}

	public class GameMsg_C2S_DeleteRandQuest : GameMsgBase
	{
		public uint m_nQuestID;
		public GameMsg_C2S_DeleteRandQuest(): base(GameMsgType.MSG_C2S_DeleteRandQuest)
        {

        }

		public override bool doEncode(NetWriteBuffer DataOut)
        {
			// Like the submit request, only the uint quest ID is written.
			DataOut.PutUInt(m_nQuestID);
			return true;
        }
	}

	public class GameMsg_S2C_DeleteRandQuestRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public uint m_nQuestID;

		public GameMsg_S2C_DeleteRandQuestRes() : base(GameMsgType.MSG_S2C_DeleteRandQuestRes)
		{
		}

		/// <summary>
		/// Same layout as the submit reply: the code first, then the quest ID.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			m_nQuestID = DataIn.GetUInt();
			return true;			
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_DeleteRandQuestRes();
		}
	}
}
