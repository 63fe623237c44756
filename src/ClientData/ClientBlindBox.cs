/*
 * Keeps a client-side cache of the player's blind boxes, badges and the styles collected in each
 * series, and keeps it in step with server messages. RegisterMessage first loads the sorted shop
 * goods and two cost values from config, then registers handlers for the server's sync and push
 * messages. Each SendMsg_ method shows a wait indicator and sends a request with its matching Res
 * callback. That callback hides the indicator, updates the cache and broadcasts the event string
 * declared beside it when the code is 0, and otherwise shows a localized tip keyed by the code.
 * The shop queries filter the sorted goods by gender, recommendation or category, and by whether
 * the series is open at the current server time.
 */
using Common;
using static Common.AppInterface;
using Common.Messenger;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
namespace ClientData
{
	public class ClientBlindBox : CSingleton<ClientBlindBox>, IClentDataProcesser
	{
		#region IClentDataProcesser
		/// <summary>
		/// True as soon as at least one badge ID is stored, whether from the sync message or from a
		/// badge push.
		/// </summary>
		public bool IsHaveBadge
		{
			get
			{
				if (m_ListBadge.Count > 0)
				{
					return true;
				}
				return false;
			}
		}
		public void RegisterMessage()
		{
			GetAllGoods();
			GetData();
			ClientHandle.RegMsg_GetBlindBoxInfo(SyncBlindboxInfo);
			ClientHandle.RegMsg_AddBlindbox(Msg_AddBlindboxRes);
			ClientHandle.RegMsg_AddBlindBoxBadge(Msg_AddBlindBoxBadge);
		}
		public void RemoveMessage()
		{
		}
		public void ClearData()
		{
		}
		public void Update()
		{
		}
		#endregion

		/// <summary>
		/// The three collections are replaced wholesale by the message's own collection objects
		/// rather than merged, so any later local add or remove edits those same objects.
		/// </summary>
		public void SyncBlindboxInfo(GameMsg_S2C_Blindbox_SyncInfo onReturn)
		{
			m_mapBlindbox = onReturn.m_blindbox.m_mapBlindbox;
			m_ListBadge = onReturn.m_blindbox.m_setBadge;
			m_mapBlindBoxSeries = onReturn.m_blindbox.m_mapBlindBoxSeries;
		}

		/// <summary>
		/// 发送换一换请求
		/// </summary>
		/// <param name="seriesID">系列id</param>
		public void SendMsg_RefreshBlindBox(ushort seriesID)
		{
			UIMessageMgr.ShowMsgWait(true,"");
			ClientHandle.SendMsg_RefreshBlindBox(seriesID, RefreshBlindBoxRes);
		}
		public void RefreshBlindBoxRes(GameMsg_S2C_Blindbox_RefreshRes res)
		{
			UIMessageMgr.ShowMsgWait(false, "");
			if (res.m_nMsgCode == 0)
			{
				// The old list is cleared before the response's list replaces it, so a caller
				// still holding the old reference from ListCurrVecID sees it empty.
				m_ListCurrVecID.Clear();
				m_ListCurrVecID = res.m_vecID;
				Messenger.Broadcast(BlindBox_RefreshBlindBox);
			}
			else
			{
				UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
			}
		}
		public static string BlindBox_RefreshBlindBox = "BlindBox_RefreshBlindBox";

		/// <summary>
		/// 发送隐藏修改操作
		/// </summary>
		/// <param name="count">消耗隐藏修改的数量</param>
		/// <param name="styleID">提示信息的配置styleID</param>
		public void SendMsg_UseLucky(uint count, ushort styleID)
		{
			UIMessageMgr.ShowMsgWait(true,"");
			// Stored so that UseLuckyRes can broadcast it with the server's count; a second call
			// made before the reply arrives overwrites it.
			m_CurrTipsStyleID = styleID;
			ClientHandle.SendMsg_UseLucky(count, UseLuckyRes);
		}
		public void UseLuckyRes(GameMsg_S2C_Blindbox_UseLuckyRes res)
		{
			UIMessageMgr.ShowMsgWait(false, "");
			if (res.m_nMsgCode == 0)
			{
				Messenger<int, int>.Broadcast(BlindBox_UseLucky, res.m_nCount, m_CurrTipsStyleID);
			}
			else
			{
				UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
			}
		}
		public static string BlindBox_UseLucky = "BlindBox_UseLucky";

		public static string BlindBox_BuyBlindbox = "BlindBox_BuyBlindbox";

		/// <summary>
		/// 发送购买操作
		/// </summary>
		/// <param name="itemType">道具类型（1.装扮 2.盲盒 3.金币 4.荣耀钻石 5.钻石）</param>
		/// <param name="setID">装扮型盲盒中列表为两个（布娃娃，娃娃）, 盲盒型就为单个</param>
		public void SendMsg_BuyBlindbox(uint itemType, List<ushort> setID)
		{
			UIMessageMgr.ShowMsgWait(true,"");
			ClientHandle.SendMsg_BuyBlindbox(itemType, setID, BuyBlindboxRes);
		}
		public void BuyBlindboxRes(GameMsg_S2C_Blindbox_BuyRes res)
		{
			UIMessageMgr.ShowMsgWait(false, "");
			if (res.m_nMsgCode == 0)
			{
				// Only IDs not already held are added, and existing entries keep their current
				// data and status.
				foreach (var item in res.m_mapBlindbox)
				{
					if (!m_mapBlindbox.ContainsKey(item.Key))
					{
						m_mapBlindbox.Add(item.Key, item.Value);
					}
				}
				// The broadcast code is always 0 here, because only the success branch reaches
				// this line.
				Messenger<uint>.Broadcast(BlindBox_BuyBlindbox, res.m_nMsgCode);
			}
			else
			{
				UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
			}
		}

		public static string BlindBox_OpenBlindBox = "BlindBox_OpenBlindBox";
		/// <summary>
		/// 发送开盲盒操作
		/// </summary>
		/// <param name="ID">盲盒唯一id</param>
		public void SendMsg_OpenBlindBox(uint ID)
		{
			UIMessageMgr.ShowMsgWait(true,"");
			ClientHandle.SendMsg_OpenBlindBox(ID, OpenBlindBoxRes);
		}
		public void OpenBlindBoxRes(GameMsg_S2C_Blindbox_OpenRes res)
		{
			UIMessageMgr.ShowMsgWait(false, "");
			if (res.m_nMsgCode == 0)
			{
				if (m_mapBlindbox.ContainsKey(res.m_nID))
				{
					// Status 1 is the value GetOpenBlindBox selects, so the box moves from the
					// unopened view to the opened view.
					m_mapBlindbox[res.m_nID].m_nStatus = 1;
				}
				else
				{
					Debug.Log("已获得列表中不存在唯一Key:  {0}" + res.m_nID);
				}
				Messenger<uint>.Broadcast(BlindBox_OpenBlindBox, res.m_nMsgCode);
			}
			else
			{
				UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
			}
		}

		public static string BlindBox_SendBlindBox = "BlindBox_SendBlindBox";
		/// <summary>
		/// 发送发送盲盒操作
		/// </summary>
		/// <param name="ID">我的盲盒中的唯一ID</param>
		/// <param name="friendID">赠送好友的ID</param>
		public void SendMsg_SendBlindBox(uint ID, uint friendID)
		{
			UIMessageMgr.ShowMsgWait(true,"");
			ClientHandle.SendMsg_SendBlindBox(ID, friendID, SendBlindBoxRes);
		}
		public void SendBlindBoxRes(GameMsg_S2C_Blindbox_SendRes res)
		{
			UIMessageMgr.ShowMsgWait(false, "");
			if (res.m_nMsgCode == 0)
			{
				if (m_mapBlindbox.ContainsKey(res.m_nID))
				{
					m_mapBlindbox.Remove(res.m_nID);
				}
				Messenger<uint>.Broadcast(BlindBox_SendBlindBox, res.m_nMsgCode);
			}
			else
			{
				UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
			}
		}

		public static string BlindBox_DestroyBlindBox = "BlindBox_DestroyBlindBox";

		/// <summary>
		/// 销毁盲盒
		/// </summary>
		/// <param name="ID">我的盲盒中的唯一ID</param>
		/// <param name="recycle">true为回收 false为销毁</param>
		public void SendMsg_DestroyBlindBox(uint ID, bool recycle)
		{
			UIMessageMgr.ShowMsgWait(true,"");
			ClientHandle.SendMsg_DestroyBlindBox(ID, recycle, DestroyBlindBoxRes);
		}
		public void DestroyBlindBoxRes(GameMsg_S2C_Blindbox_DestroyRes res)
		{
			UIMessageMgr.ShowMsgWait(false, "");
			if (res.m_nMsgCode == 0)
			{
				// Only a destroy (not a recycle) first records the box's style as collected in its
				// series, and the box must still be in the cache for this. For example, a box of
				// type 7 whose config series is 3 adds 7 to series 3's list if the list lacks it,
				// or creates the list [7].
				if (!res.m_bRecycle)
				{
					if (m_mapBlindbox.ContainsKey(res.m_nID))
					{
						ushort recycleType = m_mapBlindbox[res.m_nID].m_nType;
						// The series comes from the blindbox config entry found by the box's
						// m_nType, narrowed to ushort to match the series map's keys.
						ushort recycleSeriesID = (ushort)Config_t_blindbox.Singleton.GetConfig(recycleType).f_SeriesID;
						if (m_mapBlindBoxSeries.ContainsKey(recycleSeriesID))
						{
							if (!m_mapBlindBoxSeries[recycleSeriesID].Contains(recycleType))
							{
								m_mapBlindBoxSeries[recycleSeriesID].Add(recycleType);
							}
						}
						else
						{
							List<ushort> listRecycadles = new List<ushort>();
							listRecycadles.Add(recycleType);
							m_mapBlindBoxSeries.Add(recycleSeriesID, listRecycadles);
						}
					}
				}
				// The box leaves the cache in both the recycle and the destroy case.
				if (m_mapBlindbox.ContainsKey(res.m_nID))
				{
					m_mapBlindbox.Remove(res.m_nID);
				}
				Messenger<uint, bool>.Broadcast(BlindBox_DestroyBlindBox, res.m_nMsgCode, res.m_bRecycle);
			}
			else
			{
				UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
			}
		}

		public static string BlindBox_AddBlindBoxBadge = "BlindBox_AddBlindBoxBadge";
		public void Msg_AddBlindBoxBadge(GameMsg_S2C_Blindbox_AddBadge res)
		{
			// Appended without a duplicate check, so the same badge pushed twice is stored twice.
			m_ListBadge.Add(res.m_nBadgeID);
			UIMessageMgr.ShowMessageTips(Localization.Get("您获得了一个盲盒徽章,快去个人信息界面查看."));
			Messenger.Broadcast(BlindBox_AddBlindBoxBadge);
		}

		public static string BlindBox_AddBlindbox = "BlindBox_AddBlindbox";
		/// <summary>
		/// 新添加盲盒
		/// </summary>
		/// <param name="res"></param>
		public void Msg_AddBlindboxRes(GameMsg_S2C_Blindbox_AddBlindbox res)
		{	 
			 // Dictionary.Add throws when the ID is already present, so each pushed ID must be new
			 // to the cache.
			 m_mapBlindbox.Add(res.m_nID, res.m_blindbox);
            UIMessageMgr.ShowMessageTips(Localization.Get("好友赠送给你一个盲盒，快去盲盒界面开盒"));
            Messenger.Broadcast(BlindBox_AddBlindbox);
		}

		/// <summary>
		/// 得到以 第一个为中奖信息后面为提示消息的List
		/// </summary>
		/// <param name="tipsCount">提示消息条目</param>
		/// <param name="seriesID">所使用的系列ID</param>
		/// <param name="styleID">中奖的款式ID</param>
		/// <returns></returns>
		public List<string> GetTipsListString(uint tipsCount, uint seriesID, ushort styleID)
		{
			// Puts the winning style name first, then tipsCount - 1 other names from the same
			// series, then swaps the winner into a random position. For example, with tipsCount 3,
			// series styles A, B, C, D and a winning B, the list starts as [B, x, y] with x and y
			// taken from A, C and D, and B then ends up at index 0, 1 or 2. styleID must exist in
			// the series, or currItem stays null. tipsCount must be at least 1 and no larger than
			// the series size, or the index loop runs out of range.
			List<string> ListTipsString = new List<string>((int)tipsCount);
			Item_t_blindbox currItem = null;
			List<Item_t_blindbox> listCurrSeriesItem = Config_t_blindbox.Singleton.GetListCurrSeriesItem(seriesID);
			for (int i = 0, iMax = listCurrSeriesItem.Count; i < iMax; i++)
			{
				if (listCurrSeriesItem[i].f_BlindBoxStyleID == styleID)
				{
					currItem = listCurrSeriesItem[i];
					break;
				}
			}
			ListTipsString.Add(currItem.f_StyleName);
			listCurrSeriesItem.Remove(currItem);
			// The other names are taken in the index order that GetRandomSequence returns for the
			// remaining item count.
			int[] sequenceArr = CommonFunc.GetRandomSequence(listCurrSeriesItem.Count);
			for (int i = 0; i < tipsCount - 1; i++)
			{
				ListTipsString.Add(listCurrSeriesItem[sequenceArr[i]].f_StyleName);
			}
			System.Random random = new System.Random();
			int firstIndex = 0;
			string firstMessage = ListTipsString[0];
			// Next has an exclusive upper bound, so any index from 0 to Count - 1 can be picked;
			// picking 0 leaves the winner first.
			firstIndex = random.Next(0, ListTipsString.Count);
			ListTipsString[0] = ListTipsString[firstIndex];
			ListTipsString[firstIndex] = firstMessage;
			return ListTipsString;
		}

		/// <summary>
		/// 得到未开启的盲盒
		/// </summary>
		/// <returns></returns>
		public Dictionary<uint, BlindboxData> GetNotOpenBlindBox()
		{
			// Status 0 marks a box not yet opened. A box with any status other than 0 or 1 appears
			// in neither this view nor the opened view.
			Dictionary<uint, BlindboxData> mapNotOpen = new Dictionary<uint, BlindboxData>();
			foreach (var item in m_mapBlindbox)
			{
				if (item.Value.m_nStatus == 0)
				{
					mapNotOpen.Add(item.Key, item.Value);
				}
			}
			return mapNotOpen;
		}

		/// <summary>
		/// 得到已开启的盲盒
		/// </summary>
		/// <returns></returns>
		public Dictionary<uint, BlindboxData> GetOpenBlindBox()
		{
			Dictionary<uint, BlindboxData> mapHavaOpen = new Dictionary<uint, BlindboxData>();
			foreach (var item in m_mapBlindbox)
			{
				if (item.Value.m_nStatus == 1)
				{
					mapHavaOpen.Add(item.Key, item.Value);
				}
			}
			return mapHavaOpen;
		}

		/// <summary>
		/// Starts as None; UI code reads and writes it through GuideModule.
		/// </summary>
		public enum CurrGuideModule
		{
			None,
			/// <summary>
			/// 商场新手引导
			/// </summary>
			Mall,
			/// <summary>
			/// 购买盲盒新手引导
			/// </summary>
			Buy,
			/// <summary>
			/// 开盲盒新手引导
			/// </summary>
			BlindBox,
			/// <summary>
			/// 盲盒小屋新手引导
			/// </summary>
			Cabine,

		}
		public const string m_BlindBoxCabine = "BlindBoxCabine";
		public const string m_BlindBoxShowCase = "BlindBoxShowCase";
		public const string m_BuyBlindBox = "BuyBlindBox";
		public const string m_BlindBoxMall = "BlindBoxMall";

		/// <summary>
		/// Keyed by each box's unique ID; every add, open, send and destroy handler updates it.
		/// </summary>
		private Dictionary<uint, BlindboxData> m_mapBlindbox = new Dictionary<uint, BlindboxData>(); 

		private List<byte> m_ListBadge = new List<byte>();

		private List<ushort> m_ListCurrVecID = new List<ushort>();

		public List<byte> ListBadge
		{
			get
			{
				return m_ListBadge;
			}
		}

		public List<ushort> ListCurrVecID
		{
			get
			{
				return m_ListCurrVecID;
			}
		}

		/// <summary>
		/// Maps a series ID to the style IDs collected in it. The sync message fills it, and
		/// DestroyBlindBoxRes adds to it.
		/// </summary>
		private Dictionary<ushort, List<ushort>> m_mapBlindBoxSeries = new Dictionary<ushort, List<ushort>>();

		/// <summary>
		/// 小惊喜消耗数量
		/// </summary>
		private byte m_ConsumeLittleLuckyValue;
		
		/// <summary>
		/// 大惊喜消耗的数量
		/// </summary>
		private byte m_ConsumeSuperLuckLuckyValue;
		
		/// <summary>
		/// 提示消息样式id
		/// </summary>
		private ushort m_CurrTipsStyleID;

		public byte ConsumeLittleLuckyValue
		{
			get
			{
				return m_ConsumeLittleLuckyValue;
			}
		}

		public byte ConsumeSuperLuckLuckyValue
		{
			get
			{
				return m_ConsumeSuperLuckLuckyValue;
			}
		}

		private CurrGuideModule m_CurrGuideModule = CurrGuideModule.None;

		public CurrGuideModule GuideModule
		{
			get
			{
				return m_CurrGuideModule;
			}
			set
			{
				m_CurrGuideModule = value;
			}
		}

		//盲盒系统状态基本变量设置与获取
		public void SetBlindBoxSystemState(string key, int value)
		{
			// Writes to PlayerPrefs, which persists on the device across sessions.
			PlayerPrefs.SetInt(key, value);
		}
		public bool GetBlindBoxSystemState(string key)
		{
			// Only checks that the key exists and ignores the stored value, so after
			// SetBlindBoxSystemState(key, 0) this still returns true.
			return PlayerPrefs.HasKey(key);
		}


		public static string BlindBox_OnGetBlindBoxInfo = "BlindBox_OnGetBlindBoxInfo";

		/// <summary>
		/// 各种需要决定隐藏提示的数量和值
		/// </summary>
		public void GetData()
		{
			// byte.Parse throws when a config value is not a whole number from 0 to 255, and
			// RegisterMessage calls this before it registers any handler.
			m_ConsumeLittleLuckyValue = byte.Parse(Config_t_system_config.Singleton.GetConfig(191).f_value);
			m_ConsumeSuperLuckLuckyValue = byte.Parse(Config_t_system_config.Singleton.GetConfig(192).f_value);
		}

		/// <summary>
		/// 获得列表所有商品
		/// </summary>
		private List<Item_t_blindbox_series> m_AllBlindBoxGoodsList = new List<Item_t_blindbox_series>();

		/// <summary>
		/// 得到某系列已经存在的款参数是 款id
		/// </summary>
		/// <param name="seriesID">系列key</param>
		public List<ushort> GetHaveStyeBySeriesID(ushort seriesID)
		{
			// Returns null when the series has no entry, and otherwise the cached list itself, so
			// changes to it alter the cache.
			List<ushort> currHaveStyleList = null;
			if (m_mapBlindBoxSeries.ContainsKey(seriesID))
			{
				currHaveStyleList = m_mapBlindBoxSeries[seriesID];
			}
			return currHaveStyleList;
		}

		/// <summary>
		/// 得到所有商品
		/// </summary>
		public void GetAllGoods()
		{
			m_AllBlindBoxGoodsList = Config_t_blindbox_series.Singleton.Array.ToList();
			// Orders by f_NewHot descending, then f_Discount ascending, then f_Currency ascending,
			// then f_BlindBoxSeriesID ascending. For example, two goods with equal NewHot and
			// discounts 5 and 8 put the 5 first, whatever their currency.
			m_AllBlindBoxGoodsList.Sort((Item_t_blindbox_series good1, Item_t_blindbox_series good2) =>
			{
				return good2.f_NewHot.CompareTo(good1.f_NewHot) == 0 ? good2.f_Discount.CompareTo(good1.f_Discount) == 0 ? good2.f_Currency.CompareTo(good1.f_Currency) == 0 ?
					good1.f_BlindBoxSeriesID.CompareTo(good2.f_BlindBoxSeriesID) : good1.f_Currency.CompareTo(good2.f_Currency) : good1.f_Discount.CompareTo(good2.f_Discount) : good2.f_NewHot.CompareTo(good1.f_NewHot) ;
			});

		}

		/// <summary>
		/// 得到推荐的商品
		/// </summary>
		public List<Item_t_blindbox_series> GetRecommendGoods(Sex_Type currSex)
		{
			List<Item_t_blindbox_series> recommendList = new List<Item_t_blindbox_series>();
			for (int i = 0, iMax = m_AllBlindBoxGoodsList.Count; i < iMax; i++)
			{
				// A good matches when its f_Gender equals the player's sex as a byte, or is 2,
				// which matches either sex.
				if (m_AllBlindBoxGoodsList[i].f_Gender == (byte)currSex || m_AllBlindBoxGoodsList[i].f_Gender == 2)
				{
					if (m_AllBlindBoxGoodsList[i].f_Recommend == 1)
					{
						DateTime CurDtServerTime = JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
						// IsOpen decides, from the current server time, whether the series is on
						// sale now; goods that fail the check are left out.
						if (Config_t_blindbox_series.Singleton.IsOpen(m_AllBlindBoxGoodsList[i], CurDtServerTime))
						{
							recommendList.Add(m_AllBlindBoxGoodsList[i]);
						}
					}
				}	
			}
			return recommendList;
		}

		/// <summary>
		/// 得到所有商品
		/// </summary>
		public List<Item_t_blindbox_series> GetAllGoods(Sex_Type currSex)
		{
			// Same gender and open-time filter as GetRecommendGoods, but without the f_Recommend
			// check, and in the same sorted order.
			List<Item_t_blindbox_series> allGoodList = new List<Item_t_blindbox_series>();
			for (int i = 0, iMax = m_AllBlindBoxGoodsList.Count; i < iMax; i++)
			{
				if (m_AllBlindBoxGoodsList[i].f_Gender == (byte)currSex || m_AllBlindBoxGoodsList[i].f_Gender == 2)
				{
					DateTime CurDtServerTime = JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
					if (Config_t_blindbox_series.Singleton.IsOpen(m_AllBlindBoxGoodsList[i], CurDtServerTime))
					{
						allGoodList.Add(m_AllBlindBoxGoodsList[i]);
					}
				}
			}
			return allGoodList;
		}

		/// <summary>
		/// 商城的各种分类
		/// </summary>
		public enum CurrShowTag
		{
			/// <summary>
			/// 衣物分类
			/// </summary>
			Cloth,
			/// <summary>
			/// 配饰分类
			/// </summary>
			Jewelry,
			/// <summary>
			/// 折扣分类
			/// </summary>
			Discount,
			/// <summary>
			/// 限时分类
			/// </summary>
			LimitedTime,
		}
		
		/// <summary>
		/// 得到某个分类的商品
		/// </summary>
		public List<Item_t_blindbox_series> GetCurrTagGoods(Sex_Type currSex, CurrShowTag currShowTag)
		{
			List<Item_t_blindbox_series> CurrTagGoodstList = new List<Item_t_blindbox_series>();
			for (int i = 0, iMax = m_AllBlindBoxGoodsList.Count; i < iMax; i++)
			{
				if (m_AllBlindBoxGoodsList[i].f_Gender == (byte)currSex || m_AllBlindBoxGoodsList[i].f_Gender == 2)
				{
					// Compares against the tag's numeric value: Cloth 0, Jewelry 1, Discount 2,
					// LimitedTime 3.
					if (m_AllBlindBoxGoodsList[i].f_Classification == (int)currShowTag)
					{
						DateTime CurDtServerTime = JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
						if (Config_t_blindbox_series.Singleton.IsOpen(m_AllBlindBoxGoodsList[i], CurDtServerTime))
						{
							CurrTagGoodstList.Add(m_AllBlindBoxGoodsList[i]);
						}
					}		
				}	
			}
			return CurrTagGoodstList;
		}
	}
}
