/*
 * Client-side cache of wishing-well state that sends the wishing-well requests and rebroadcasts
 * each reply through Messenger under the string keys declared below. RegisterMessage must run
 * first: it loads the refresh price list from sundry config and hooks the server push, which
 * replaces the refresh count, exchange data, per-type records and per-pool open counts wholesale.
 * Exchange and refresh replies only forward their message code, while draw replies also add to the
 * local open counts. ClearData resets everything, so the next SendMsgGetInfo call asks the server
 * again.
 */
using System.Collections.Generic;
using Common;
using static Common.AppInterface;
using JallaRa;
using JallaRa.Network.Utility;

namespace ClientData
{
	public class ClientWishingWell : CSingleton<ClientWishingWell>, IClentDataProcesser
	{
		public const string Str_OnRefreshInfo = "WishingWellRefreshInfo";


		public const string Str_OnRefreshExchangeItem = "OnRefreshExchangeItem";
		public const string Str_OnExchangeItem = "OnExchangeItem";
		public const string Str_OnWishingWellCall = "OnWishingWellCall";



		/// <summary>
		/// Invoked with false after every info push, once the Str_OnRefreshInfo broadcast has gone
		/// out.
		/// </summary>
		public System.Action<bool> WishingWellEvent;

		private bool m_IsGetInfo;
		private uint m_RefreshCount;

		//是否使用元宝打开（或刷新兑换商店）
		public bool IsUseCurrencyCall { get; private set; }

		public uint MaxRefreshNum
		{
			get { return ClientVIP.Singleton.Config.f_RefreshNumOfWishPoolExchange; }
		}

		public List<uint> ListRefreshPrice
		{
			get { return m_RefreshPrice; }
		}

		public MallCurrencyType RefreshCurrency
		{
			get { return m_RefreshCurrency; }
		}


		public uint mySpriteCoinCount
		{
			get
			{
				return ClientItem.Singleton.GetItemAllCount(
					Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.SpriteCoin));
			}
		}

		public uint myAngelCoinCount
		{
			get
			{
				return ClientItem.Singleton.GetItemAllCount(
					Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.AngelCoin));
			}
		}

		public bool IsGetInfo
		{
			get { return m_IsGetInfo; }
		}

		public uint RefreshCount
		{
			get { return m_RefreshCount; }
		}

		public Dictionary<uint, uint> GetOpenPoolNumDic
		{
			get { return m_DicOpenPoolNum; }
		}

		public void RegisterMessage()
		{
			InitData();

			// Handle
			ClientHandle.RegPushMsgWishingWellInfo(
				new CClientCore.PushMsgWishingWellInfoHandel(OnPushMsgInfo));
		}

		public void RemoveMessage()
		{
			ClientHandle.RemoveAllWishingWellRegisterMsg();
		}

		public void ClearData()
		{
			m_RefreshPrice.Clear();
			// The price list is emptied here and only refilled by InitData, so ListRefreshPrice
			// stays empty until RegisterMessage runs again.
			m_RefreshCurrency = MallCurrencyType.MallCurrencyType_Gold;

			m_IsGetInfo = false;
			m_RefreshCount = 0;
			m_DicExchangeData.Clear();
			m_DicRecord.Clear();
			m_DicOpenPoolNum.Clear();
		}

		public void Update()
		{
		}

		private void InitData()
		{
			// A fresh list, so calling RegisterMessage twice does not append the prices a second
			// time.
			m_RefreshPrice = new List<uint>();
			Item_t_sundry sundry = Config_t_sundry.Singleton.GetConfig(25);
			// The value is a '|' separated list parsed in order; for example "10|20|50" gives [10,
			// 20, 50]. An empty or non-numeric segment makes uint.Parse throw.
			string[] prices = sundry.f_Value.Split('|');
			for (int i = 0, len = prices.Length; i < len; i++)
			{
				m_RefreshPrice.Add(uint.Parse(prices[i]));
			}

			m_RefreshCurrency = (MallCurrencyType)sundry.f_CurrencyType;
		}

		public CWishingWellRecord GetWishingWellRecord(eWishingWellType type)
		{
			byte typeValue = (byte)type;
			if (m_DicRecord.ContainsKey(typeValue))
			{
				return m_DicRecord[typeValue];
			}

			return null;
		}

		public Dictionary<uint, uint> GetWishingWellExchangeData()
		{
			return m_DicExchangeData;
		}

		#region Msg
		private List<uint> m_RefreshPrice = new List<uint>();
		private MallCurrencyType m_RefreshCurrency = MallCurrencyType.MallCurrencyType_Gold;
		private Dictionary<uint, uint> m_DicExchangeData = new Dictionary<uint, uint>();
		private Dictionary<byte, CWishingWellRecord> m_DicRecord = new Dictionary<byte, CWishingWellRecord>();
		private Dictionary<uint, uint> m_DicOpenPoolNum = new Dictionary<uint, uint>();

		public void SendMsgGetInfo()
		{
			// Acts only while no info push has arrived since the last ClearData; after that, calls
			// send nothing.
			if (!m_IsGetInfo)
			{
				GameMsg_C2S_WishingWellInfo msg = new GameMsg_C2S_WishingWellInfo();
				ClientHandle.SendMsgWishingWellGetInfo(msg);
			}
		}

		private void OnPushMsgInfo(GameMsg_S2C_WishingWellInfo msg)
		{
			m_IsGetInfo = true;
			m_RefreshCount = msg.m_ExchangeData.m_RefreshTimes;
			// Stores the message's own dictionary objects rather than copies, so the earlier
			// collections are dropped.
			m_DicExchangeData = msg.m_ExchangeData.m_DicExchangeData;
			m_DicRecord = msg.m_WishRecord;
			m_DicOpenPoolNum = msg.m_mapOpenNum;
			Common.Messenger.Messenger.Broadcast(Str_OnRefreshInfo);
			WishingWellEvent?.Invoke(false);
		}

		public void RefreshExchangeItem()
		{
			GameMsg_C2S_WishingWellRefreshExchangeItem msg = new GameMsg_C2S_WishingWellRefreshExchangeItem();
			ClientHandle.SendMsgWishingWellRefreshExchangeItem(msg,
				new CClientCore.MsgCallbackWishingWellRefreshExchangeResHandel(OnRefreshExchangeItemResHandel));
		}

		private void OnRefreshExchangeItemResHandel(GameMsg_S2C_WishingWellRefreshExchangeItem msg)
		{
			Common.Messenger.Messenger<uint>.Broadcast(
				Str_OnRefreshExchangeItem, msg.m_nMsgCode);
		}

		public void ExchangeItem(uint exchangeID)
		{
			GameMsg_C2S_WishingWellExchangeItem msg = new GameMsg_C2S_WishingWellExchangeItem();
			msg.m_ExchangeID = exchangeID;
			ClientHandle.SendMsgWishingWellExchangeItem(msg,
				new CClientCore.MsgCallbackWishingWellExchangeItemResHandel(OnExchangeItemResHandel));
		}

		private void OnExchangeItemResHandel(GameMsg_S2C_WishingWellExchangeItem msg)
		{
			Common.Messenger.Messenger<uint>.Broadcast(
				Str_OnExchangeItem, msg.m_nMsgCode);
		}

		/// <summary>
		/// Pool and draw count of the last draw request, held until its reply arrives. Only one
		/// request is tracked, so a second call before the reply overwrites both.
		/// </summary>
		private uint tempWishPoolID = 0;
		private uint tempWishPoolNum = 0;

		public void WishingWellCall(uint wishingID, eWishingWellCallType callType)
		{
			GameMsg_C2S_WishingWellCall msg = new GameMsg_C2S_WishingWellCall();
			msg.m_WishingWellID = wishingID;
			msg.m_WishingWellType = (byte)callType;

			tempWishPoolID = wishingID;
			// One maps to 1, Ten to 10 and Hundred to 100. Any other call type leaves the count
			// from the previous request.
			if (callType == (byte)eWishingWellCallType.One)
			{
				tempWishPoolNum = 1;
			}

			if (callType == eWishingWellCallType.Ten)
			{
				tempWishPoolNum = 10;
			}

			if (callType == eWishingWellCallType.Hundred)
			{
				tempWishPoolNum = 100;
			}

			ClientHandle.SendMsgWishingWellCall(msg,
				new CClientCore.MsgCallbackWishingWellCallResHandel(OnWishingWellCallResHandel));
		}


		/// <summary>
		/// Credits the pending draw count to the pool only when the reply's message code reports
		/// success, then clears the pool id so a later reply without a new request adds nothing.
		/// </summary>
		private void OnWishingWellCallResHandel(GameMsg_S2C_WishingWellCall msg)
		{
			if (tempWishPoolID != 0 && msg.m_nMsgCode == 0)
			{
				if (!m_DicOpenPoolNum.ContainsKey(tempWishPoolID))
				{
					// Seeds the pool at zero so the addition below has an entry to add to.
					m_DicOpenPoolNum[tempWishPoolID] = 0;
				}

				// For example, pool 5 at 10 with a successful Ten request becomes 20.
				m_DicOpenPoolNum[tempWishPoolID] += tempWishPoolNum;
			}

			tempWishPoolID = 0;

			// Sent whether or not the draw succeeded, so listeners must check the code before
			// using the item list.
			Common.Messenger.Messenger<uint, List<RewardItemElem>>.Broadcast(Str_OnWishingWellCall, msg.m_nMsgCode,
				msg.m_ListItem);
		}


		#endregion


		public static bool IsSpriteFree()
		{
			return IsFree(eWishingWellType.Sprite);
		}

		public static bool IsAngelFree()
		{
			return IsFree(eWishingWellType.Angel);
		}

		private static bool IsFree(eWishingWellType type)
		{
			// Returns null until an info push has supplied records, and then the pool is never
			// free.
			CWishingWellRecord wishingWellRecord = ClientWishingWell.Singleton.GetWishingWellRecord(type);
			if (wishingWellRecord != null && wishingWellRecord.m_LeftFreeCount > 0)
			{
				// Free once the stored free time is at or before the saved server time; for
				// example, 1000 - 1200 = -200 counts as free. A positive remaining free count is
				// also required.
				if ((int)wishingWellRecord.m_LastFreeTime - ClientPlayer.Singleton.SavedServerTime <= 0)
				{
					return true;
				}
			}

			return false;
		}
	}
}
