/*
 * Builds a snapshot of another player from a COtherRoleInfo message. The constructor copies the
 * scalar fields, turns equipment ids into item data (logging and dropping unknown ids), builds
 * spirit data, picks the leading spirit, sorts the spirits and groups beautify cards by setting
 * type. Name, level, VIP and frame getters read straight through to the shared BasePlayerInfo
 * rather than to copies. GetPositionString turns the online flag, room type, room id and server
 * line into a location label and reports whether the location can be traced.
 */
using System.Collections.Generic;
using System.Text;
using JallaRa;

namespace ClientData
{
	/// <summary>
	/// 他人信息
	/// </summary>
	public class OtherPlayerInfo : CommonPlayerInfo
	{
		private List<ClientItemData> m_ListEquip = new List<ClientItemData>();
		private List<ClientSpiritData> m_ListSpirit = new List<ClientSpiritData>();

		private BasePlayerInfo	m_BaseInfo;
		private byte			m_ModelID;

		private string			m_Signature;

		private ClientSpiritData m_LeadingSpirit;

		/// <summary>
		/// Server time passed in at construction, kept so callers can tell how old the snapshot is.
		/// </summary>
		public int				InitTime;

		private int				curLine;
		private bool			m_IsOnline;
		private uint			m_nPopularity; //人气（人气=魅力）
		private uint m_nWealth; //财富
		private uint			m_OffTime;
		private ERoomType		m_RoomType;
		private uint			m_RoomID;

		private uint			m_nCoupleDate; //情侣天数
		private uint			m_nCoupleID;
		private Sex_Type		m_nCoupleSex;
		private string			m_strCoupleName;	//情侣名字

		private Dictionary<EBeautifySetting, ushort> m_beautifyDic = new Dictionary<EBeautifySetting, ushort>();
        private uint m_nTheme; //主题
        private uint m_nBackground; //背景

		public uint Wealth
		{
		    get { return m_nWealth; }
		}

		public uint Popularity
		{
		    get { return m_nPopularity; }
		}

		public uint Theme
		{
		    get { return m_nTheme; }
		}

		public uint Background
		{
		    get { return m_nBackground; }
		}
		private List<PlayerPopularity> m_setPopularityRank;
		public List<PlayerPopularity> PopularityRank
		{
			get { return m_setPopularityRank; }
		}
		private uint m_nHorseCardID;
		public uint HorseCardID
		{
			get { return m_nHorseCardID; }
		}

		public OtherPlayerInfo(COtherRoleInfo info, int serverTime)
		{
			m_BaseInfo = info.basePlayerInfo;
			InitTime = serverTime;
			
			m_RoleID = info.basePlayerInfo.m_nRoleID;
			// Any sex value other than Boy, including unexpected ones, becomes Girl.
			m_Sex = (info.basePlayerInfo.m_nSex == (int)Sex_Type.Boy) ? Sex_Type.Boy : Sex_Type.Girl;
			m_ModelID = info.m_ModelID;
			
			m_Signature = info.m_strSign;

			// Goes through the overridden setter, which writes into m_BaseInfo, so m_BaseInfo must
			// already be assigned above; the value is cast to byte.
			VipLevel = info.basePlayerInfo.m_nVipLev;
			
			curLine = info.m_nCurLine;
			m_RoomType = (ERoomType)info.m_nRoomType;
			m_RoomID = info.m_nRoomId;

			m_IsOnline = info.m_bIsOnline;
			m_nPopularity = info.m_nPopularity;
			m_nWealth = info.m_nWealth;
			m_OffTime = info.m_nTime;
			m_nCoupleDate = info.m_nMarriageDate;
			m_nCoupleID = info.m_nCoupleID;
			m_nCoupleSex = (Sex_Type)info.m_nCoupleSex;
			m_strCoupleName = info.m_strCoupleName;
			m_RingID = info.m_nRingID;

			// Keys are item ids and values are their discolor data; ids the item factory returns
			// null for are logged and skipped.
			var enumResult = info.m_ListEquip.GetEnumerator();
			while (enumResult.MoveNext())
			{
				ClientItemData equip = ClientItemData.CreateItem(enumResult.Current.Key);
				if (equip != null)
				{
					equip.itemDiscolor = enumResult.Current.Value;
					m_ListEquip.Add(equip);
				}
				else
				{
					UnityEngine.Debug.LogError("OtherRoleInfo equip not find.. roleid: " + info.basePlayerInfo.m_nRoleID + " equipID: " + enumResult.Current.Key);
				}
			}
			int spiritCount = info.m_SpriteList.Count;
			for (int i = 0; i < spiritCount; i++)
			{
				ClientSpiritData spirit = ClientSpiritData.CreateSpiritData(info.m_SpriteList[i]);
                // If more than one spirit is marked Leading, the last one in the message becomes
                // m_LeadingSpirit.
                if (spirit.CurrentState == eSpiritState.Leading)
                {
                    m_LeadingSpirit = spirit;
					// A star skill of 0 means none, so the leading spirit's skill is only set when
					// it is nonzero.
					if (info.m_nUsingStarSkill != 0)
					{
						m_LeadingSpirit.SetUseSkill((eSpiritSkillType)info.m_nUsingStarSkill);
					}
                }
                m_ListSpirit.Add(spirit);
			}
			ClientSpiritDataComparer comparer = new ClientSpiritDataComparer();
			// Sorting reorders the list only, so m_LeadingSpirit still points at the same object
			// afterwards.
			m_ListSpirit.Sort(comparer);

			Presents = info.Presents;
			
			CoupleActions = info.m_listCoupleActions;
			ListAchievement = info.m_listAchievement;
			
			// Card ids missing from the config are ignored; if two cards map to the same setting
			// type, the later one overwrites the earlier.
			foreach (var cardId in info.m_listBeautifyCard)
			{
				if (Config_t_beautify_card.Singleton.configDic.ContainsKey(cardId))
				{
					var card = Config_t_beautify_card.Singleton.configDic[cardId];
					m_beautifyDic[Config_t_beautify_card.Singleton.GetType(card)] = cardId;
				}
			}

			m_ListBadge = info.m_listBadge;

			m_nTheme = info.m_nTheme;
			m_nBackground = info.m_nBackground;

			m_setPopularityRank = info.m_setPopularityRank;
			m_nHorseCardID = info.m_nHorseCardID;
		}

		/// <summary>
		/// Reused across calls and cleared at the start of each, so the returned ToString result is
		/// a separate string.
		/// </summary>
		private StringBuilder posSb = new StringBuilder();
		public string GetPositionString(out bool canTrace)
		{
			// canTrace starts true and is cleared by every branch that cannot be traced; isAdded
			// marks the lobby case, which is shown but not traceable.
			canTrace = true;
			var isAdded = false;
			posSb.Length = 0;
			string flagStr = string.Empty;
			if (IsOnline)
			{
				// An unknown room type or room id 0 both count as being in the lobby.
				if (m_RoomType == ERoomType.ERoomType_Unknown || m_RoomID == 0u)
				{
					isAdded = true;
					canTrace = false;
					flagStr = Localization.Get("大厅");
				}
				else
				{
					switch (m_RoomType)
					{
						case ERoomType.ERoomType_Common:
							// D3 pads the room id to three digits, so room 7 becomes "007".
							flagStr = string.Format(Localization.Get("普通{0:D3}房"), m_RoomID);
							break;
						case ERoomType.ERoomType_SignStar:
							flagStr = string.Format(Localization.Get("星座{0:D3}房"), m_RoomID);
							break;
						case ERoomType.ERoomType_Sprite:
							flagStr = Localization.Get("精灵城");
							break;
						case ERoomType.ERoomType_DanceGroup:
							flagStr = Localization.Get("舞团基地");
							break;
						default:
							// isAdded stays false here, so other room types fall through to the
							// untraceable label.
							canTrace = false;
							break;
					}
				}
			}
			else
			{
				canTrace = false;
				isAdded = false;
			}

			if (isAdded || canTrace)
			{
				// If no line config matches curLine, the name is skipped and the text starts with
				// " - ".
				var info = System.Array.Find(Config_t_change_line.Singleton.Array, i => i.f_LineID == curLine);
				if (null != info)
				{
					posSb.Append(info.f_LineName);
				}
				posSb.Append(" - ");
				posSb.Append(flagStr);
			}
			else
			{
				posSb.Append(Localization.Get("不可追踪"));
			}
			return posSb.ToString();
		}

		public string Name
		{
			get { return m_BaseInfo.m_strName; }
		}

		public uint ModelID
		{
			get { return m_ModelID; }
		}

		public ushort Level
		{
			get { return m_BaseInfo.m_nLev; }
		}

		public byte Constellation
		{
			get { return m_BaseInfo.m_nConstellation; }
		}

		public string CityName
		{
			get { return m_BaseInfo.m_strCity; }
		}

		public string BirthDay
		{
			get { return m_BaseInfo.m_strBirthDay; }
		}

		public List<ClientItemData> Equip
		{
			get { return m_ListEquip; }
		}

		public List<ClientSpiritData> SpiritDatas
		{
			get { return m_ListSpirit; }
		}

		public ClientSpiritData LeadingSpirit
		{
			get { return m_LeadingSpirit; }
		}

		public override ushort VipLevel
		{
			get { return m_BaseInfo.m_nVipLev; }
			// Values above 255 are truncated by the byte cast.
			set { m_BaseInfo.m_nVipLev = (byte)value; }
		}
		
		public bool IsHideVIP
		{
			get { return m_BaseInfo.m_bHideVIP; }
		}

		public string DanceGroupName
		{
			get { return m_BaseInfo.m_strDanceGroupName; }
		}

		public bool IsOnline
		{
			get { return m_IsOnline; }
		}

		public uint OffTime
		{
			get { return m_OffTime; }
		}

		public string Signature
		{
			get { return m_Signature; }
		}

		public string CoupleName
		{
			get { return m_strCoupleName; }
		}

		public Sex_Type CoupleSexType
		{
			get { return m_nCoupleSex; }
		}

		public uint CoupleID
		{
			get { return m_nCoupleID; }
		}

		public uint CoupleDayData
		{
			get { return m_nCoupleDate; }
		}

		public bool IsSingle
		{
			// A couple id of 0 means no partner.
			get { return CoupleID == 0; }
		}

		public BasePlayerInfo BaseInfo
		{
			get { return m_BaseInfo; }
		}

		/// <summary>
		/// 一起听头饰Id
		/// </summary>
		public uint HeadFrame
		{
			get { return m_BaseInfo.m_nHeadFrame; }
		}

		/// <summary>
		/// 心情Id
		/// </summary>
		public uint Mood
		{
			// A stored mood of 0 is shown as mood 6.
			get { return m_BaseInfo.m_nMood == 0 ? 6u : m_BaseInfo.m_nMood; }
		}
		
		/// <summary>
		/// 名字染色
		/// </summary>
		public uint NameColorChange
		{
			get { return m_BaseInfo.m_nNameColor; }
		}

		/// <summary>
		/// 亲密度表情互动
		/// </summary>
		public List<PresentDB> Presents { get; set; }

		/// <summary>
		/// 情侣动作
		/// </summary>
		public List<uint> CoupleActions { get; set; }

		/// <summary>
		/// 成就
		/// </summary>
		public List<uint> ListAchievement { get; set; }

		/// <summary>
		/// 收集册
		/// </summary>
		public List<ushort> ListHandBook { get; set; }

		public Dictionary<EBeautifySetting, ushort> beautifyDic { get { return m_beautifyDic; } }
	}
}
