/*
 * Wraps one item for the client by pairing per-instance state (unique ID, count, expiry, equipped
 * flag, star rate) with the item's config row, which every type check reads through f_Type1 and
 * f_Type2. The CreateItem overloads are the usual way in, and each looks up the config and calls
 * RefreshRate. RefreshRate loads a part coefficient and a star score table, which
 * UpdateClothStarMag and DefaultStarMagnificence turn into a rounded magnificence value. The
 * bag-category helpers go through IsEquip or IsExpandable, so they return false when no config row
 * was found.
 */
using System;
using UnityEngine;
using JallaRa;

namespace ClientData
{
	public class ClientItemData
	{
		private long m_nSingleID;
		private uint m_nItemID;
		/// <summary>
		/// Defaults to 1, so CreateItem(uint) yields a single-count item unless a caller sets
		/// Count.
		/// </summary>
		private uint m_nCount = 1U;
		/// <summary>
		/// Zero means the item never expires (see IsForever); MatureTimestamp exposes the same
		/// value.
		/// </summary>
		private int m_nExpiredTime;
		private bool m_bEquiped;
		public uint m_nAddCount;
		/// <summary>
		/// Index into ArrayStarRate used by UpdateClothStarMag; CreateItem(Item) forces it to 0 for
		/// items that can expire.
		/// </summary>
		public byte m_nStarRate;
		public int m_UpdateTime;
		public bool IsSelect = true;
		public string SpecialDropItemTip;
		private Item_t_item m_ConfigData;
		/// <summary>
		/// Per-star score table that RefreshRate fills from the score constant config; it stays
		/// null until that lookup succeeds.
		/// </summary>
		public uint[] ArrayStarRate;
		/// <summary>
		/// Part multiplier as a fraction: RefreshRate stores the config's percent value times 0.01,
		/// so 80 becomes 0.8. It stays 0 when no part row matches, which makes every magnificence
		/// 0.
		/// </summary>
		public double PartCoefficient;
		/// <summary>
		/// Cached result of UpdateClothStarMag; among the factories only CreateItem(Item) computes
		/// it, so the others leave it at 0.
		/// </summary>
		private uint clothStarMagnificence;
		private bool m_IsShowCount = true;

		public JallaRa.ItemDiscolor itemDiscolor
		{
			get;
			set;
		}

		/// <summary>
		/// Shallow copy: the clone shares the ArrayStarRate array with the source. itemDiscolor and
		/// IsLimitTimeGift are not copied, so the clone has them at their defaults.
		/// </summary>
		public ClientItemData Clone()
		{
			return new ClientItemData
			{
				m_nSingleID = this.m_nSingleID,
				m_nItemID = this.m_nItemID,
				m_nCount = this.m_nCount,
				m_nExpiredTime = this.m_nExpiredTime,
				m_bEquiped = this.m_bEquiped,
				m_nAddCount = this.m_nAddCount,
				m_nStarRate = this.m_nStarRate,
				m_UpdateTime = this.m_UpdateTime,
				IsSelect = this.IsSelect,
				SpecialDropItemTip = this.SpecialDropItemTip,
				m_ConfigData = this.m_ConfigData,
				m_IsShowCount = this.m_IsShowCount,
				ArrayStarRate = this.ArrayStarRate,
				PartCoefficient = this.PartCoefficient,
				clothStarMagnificence = this.clothStarMagnificence
			};
		}

		public bool canDiscolor
		{
			get
			{
				// True when the discolor config has an entry for this item ID; the lookup runs on
				// every read.
				return Config_t_discolor.Singleton.GetConfig(this.ItemID) != null;
			}
		}

		/// <summary>
		/// Returns the same instance so the call can be chained after a CreateItem factory.
		/// </summary>
		public ClientItemData SetIsShowCount(bool _data)
		{
			this.m_IsShowCount = _data;
			return this;
		}

		public int ExpiredTime
		{
			get
			{
				return this.m_nExpiredTime;
			}
		}

		public bool IsShowCount
		{
			get
			{
				return this.m_IsShowCount;
			}
		}

		public bool Isbaby
		{
			get
			{
				return this.m_ConfigData.f_Type1 == 2 || (this.m_ConfigData.f_Type1 == 1 && ((this.m_ConfigData.f_Type2 >= 11 && this.m_ConfigData.f_Type2 <= 15) || this.m_ConfigData.f_Type2 == 17));
			}
		}

		public bool IsRidePlayer
		{
			get
			{
				return this.m_ConfigData.f_Type1 == 0 && this.m_ConfigData.f_Type2 == 25;
			}
		}

		public bool IsBingoNum
		{
			get
			{
				// Both bounds are exclusive: IDs 6501 through 6599 qualify, while 6500 and 6600 do
				// not.
				return this.ItemID > 6500U && this.ItemID < 6600U;
			}
		}

		/// <summary>
		/// Only CreateItem(Item) sets this, and only for an owned Packet expendable whose gift
		/// config has f_LimitType 1.
		/// </summary>
		public bool IsLimitTimeGift
		{
			get;
			private set;
		}

		public bool HasStarRate
		{
			get
			{
				// Unlike HasDefaultStarRate, this also requires a non-expiring item, so timed
				// items fall back to DefaultStarMagnificence.
				return this.IsForever && this.ConfigData.f_BasicScoreIndex != 0U;
			}
		}

		public bool HasDefaultStarRate
		{
			get
			{
				return !(this.ConfigData == null) && this.ConfigData.f_BasicScoreIndex != 0U;
			}
		}

		public uint ClothStarMagnificence
		{
			get
			{
				return this.clothStarMagnificence;
			}
		}

		/// <summary>
		/// Loads the two inputs of the magnificence formula. The coefficient comes from the first
		/// part-constant row whose f_Part equals f_Type2, and the score array comes from the score
		/// constant row at f_BasicScoreIndex. Each input is left unchanged when its row is missing,
		/// and nothing happens when there is no config or the score index is zero.
		/// </summary>
		public void RefreshRate()
		{
			if (this.HasDefaultStarRate)
			{
				Item_t_equip_part_constant item_t_equip_part_constant = Array.Find<Item_t_equip_part_constant>(Config_t_equip_part_constant.Singleton.Array, (Item_t_equip_part_constant s) => s.f_Part == this.ConfigData.f_Type2);
				if (item_t_equip_part_constant != null)
				{
					this.PartCoefficient = (double)item_t_equip_part_constant.f_Coefficient * 0.01;
				}
				Item_t_equip_score_constant config = Config_t_equip_score_constant.Singleton.GetConfig(this.ConfigData.f_BasicScoreIndex);
				if (config != null)
				{
					this.ArrayStarRate = GameHelper.ParseUIntArray(config.f_Score);
				}
			}
		}

		public uint DefaultStarMagnificence
		{
			get
			{
				uint result = 0U;
				if (this.HasDefaultStarRate && this.ArrayStarRate != null)
				{
					// Uses the first score entry, so scores {100, 120, 153} with coefficient 0.8
					// give 80; halves round away from zero.
					result = (uint)Math.Round(this.ArrayStarRate[0] * this.PartCoefficient, 0, MidpointRounding.AwayFromZero);
				}
				return result;
			}
		}

		/// <summary>
		/// Must run after RefreshRate, because it reads ArrayStarRate and PartCoefficient.
		/// </summary>
		public void UpdateClothStarMag()
		{
			if (this.HasStarRate)
			{
				// The star rate picks the entry: with scores {100, 120, 153}, coefficient 0.8 and
				// star rate 2, the product 153 * 0.8 = 122.4 rounds to 122.
				double magnificence = this.ArrayStarRate[(int)this.m_nStarRate] * this.PartCoefficient;
				magnificence = Math.Round(magnificence, 0, MidpointRounding.AwayFromZero);
				this.clothStarMagnificence = (uint)magnificence;
			}
			else
			{
				this.clothStarMagnificence = this.DefaultStarMagnificence;
			}
		}

		/// <summary>
		/// Builds an owned item from a server record; this is the only factory that computes the
		/// cached magnificence.
		/// </summary>
		public static ClientItemData CreateItem(JallaRa.Item item)
		{
			ClientItemData clientItemData = new ClientItemData();
			clientItemData.m_nSingleID = item.m_nID;
			clientItemData.m_nItemID = item.m_nType;
			clientItemData.m_nCount = item.m_nCount;
			clientItemData.m_nExpiredTime = (int)item.m_nExpiredTime;
			clientItemData.m_bEquiped = item.m_bEquiped;
			clientItemData.m_UpdateTime = item.m_nUpdateTime;
			// m_nExpiredTime is assigned first because IsForever reads it; expiring items get star
			// rate 0 whatever the record holds.
			clientItemData.m_nStarRate = (clientItemData.IsForever ? item.m_nStarRate : (byte)0);
			clientItemData.m_ConfigData = Config_t_item.Singleton.GetConfig(item.m_nType);
			// Needs m_ConfigData from the line above, because the Packet check reads the config
			// type fields.
			if (clientItemData.m_nSingleID != 0L && clientItemData.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Packet))
			{
				Item_t_gift config = Config_t_gift.Singleton.GetConfig(clientItemData.m_nItemID);
				if (config != null && config.f_LimitType == 1)
				{
					clientItemData.IsLimitTimeGift = true;
				}
			}
			// RefreshRate must come before UpdateClothStarMag, which uses the coefficient and
			// score array it loads.
			clientItemData.RefreshRate();
			clientItemData.UpdateClothStarMag();
			return clientItemData;
		}

		/// <summary>
		/// Baby records carry no star rate or update time, and the item counts as equipped whenever
		/// its baby ID is above zero.
		/// </summary>
		public static ClientItemData CreateItem(JallaRa.DBBabyItem babyItem)
		{
			ClientItemData clientItemData = new ClientItemData
			{
				m_nSingleID = babyItem.m_nID,
				m_nItemID = babyItem.m_nType,
				m_nCount = babyItem.m_nCount,
				m_nExpiredTime = (int)babyItem.m_nExpiredTime,
				m_bEquiped = (babyItem.m_nEquipBabyID > 0U),
				m_ConfigData = Config_t_item.Singleton.GetConfig(babyItem.m_nType)
			};
			clientItemData.RefreshRate();
			return clientItemData;
		}

		/// <summary>
		/// Creates an unowned template item (SingleID 0, count 1, never expiring) directly from
		/// config, and returns null when the ID has no config row.
		/// </summary>
		public static ClientItemData CreateItem(uint nId)
		{
			ClientItemData clientItemData = null;
			Item_t_item config = Config_t_item.Singleton.GetConfig(nId);
			if (config == null)
			{
				return clientItemData;
			}
			clientItemData = new ClientItemData
			{
				m_ConfigData = config,
				m_nItemID = nId
			};
			clientItemData.RefreshRate();
			return clientItemData;
		}

		/// <summary>
		/// Builds on CreateItem(uint) and then overrides the count; RefreshRate runs a second time
		/// even though the count does not feed into it.
		/// </summary>
		public static ClientItemData CreateItem(uint nId, uint count)
		{
			ClientItemData clientItemData = ClientItemData.CreateItem(nId);
			clientItemData.m_nCount = count;
			clientItemData.RefreshRate();
			return clientItemData;
		}

		/// <summary>
		/// Same as the count overload but also sets an expiry; a nonzero time makes IsForever, and
		/// with it HasStarRate, false.
		/// </summary>
		public static ClientItemData CreateItem(uint nId, uint count, int time)
		{
			ClientItemData clientItemData = ClientItemData.CreateItem(nId);
			clientItemData.m_nCount = count;
			clientItemData.m_nExpiredTime = time;
			clientItemData.RefreshRate();
			return clientItemData;
		}

		public uint GetMaxStackCount()
		{
			if (this.m_ConfigData == null)
			{
				return 0U;
			}
			return this.m_ConfigData.f_MaxStackCount;
		}

		public bool IsValid()
		{
			// Valid only with a config row and a nonzero count, so setting Count to 0 makes the
			// item invalid.
			return this.m_ConfigData != null && this.m_nCount != 0U;
		}

		public bool IsEquiped
		{
			get
			{
				return this.m_bEquiped;
			}
		}

		public void SetHaveEquiped(bool val)
		{
			this.m_bEquiped = val;
		}

		public string ColorName
		{
			get
			{
				if (this.m_ConfigData == null)
				{
					return "";
				}
				// Places the name between the configured color prefix and the "[-]" suffix; a
				// missing config gives an empty string.
				return this.m_ConfigData.f_NameColor + this.m_ConfigData.f_Name + "[-]";
			}
		}

		public long SingleID
		{
			get
			{
				return this.m_nSingleID;
			}
		}

		public int UpdateTime
		{
			get
			{
				return this.m_UpdateTime;
			}
			set
			{
				this.m_UpdateTime = value;
			}
		}

		public bool IsOwn
		{
			get
			{
				// Server-backed items carry a nonzero unique ID, so config-only items from
				// CreateItem(uint) report false.
				return this.m_nSingleID != 0L;
			}
		}

		public uint ItemID
		{
			get
			{
				return this.m_nItemID;
			}
		}

		public uint AddCount
		{
			get
			{
				return this.m_nAddCount;
			}
			set
			{
				this.m_nAddCount = value;
			}
		}

		public Item_t_item ConfigData
		{
			get
			{
				return this.m_ConfigData;
			}
		}

		public uint Count
		{
			get
			{
				return this.m_nCount;
			}
			set
			{
				this.m_nCount = value;
			}
		}

		public int MatureTimestamp
		{
			get
			{
				return this.m_nExpiredTime;
			}
		}

		public bool IsForever
		{
			get
			{
				return this.m_nExpiredTime == 0;
			}
		}

		public bool CanSell
		{
			get
			{
				return false;
			}
		}

		public bool CanUse
		{
			get
			{
				// Usable when the config has a link, when the item is a Packet expendable, or when
				// it is an Other expendable whose gene is one of five listed IDs. Each gene check
				// parses f_Gene again through GetGeneData.
				return this.m_ConfigData != null && (!string.IsNullOrEmpty(this.m_ConfigData.f_Link) || this.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Packet) || this.IsExpendableOther_ByGene(EGeneID.DanceGroupBuildItem) || this.IsExpendableOther_ByGene(EGeneID.Title) || this.IsExpendableOther_ByGene(EGeneID.SpiritId) || this.IsExpendableOther_ByGene(EGeneID.AddBeautify) || this.IsExpendableOther_ByGene(EGeneID.CoupleAction));
			}
		}

		public bool CanRenew
		{
			get
			{
				return false;
			}
		}

		public bool NoResolve
		{
			get
			{
				return this.m_ConfigData != null && this.m_ConfigData.f_Decompose == 0;
			}
		}

		public bool CanResolve
		{
			get
			{
				return this.m_ConfigData != null && this.m_ConfigData.f_Decompose == 1;
			}
		}

		public bool IsPresent
		{
			get
			{
				return this.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Present);
			}
		}

		public MallCurrencyType SellCurrencyType
		{
			get
			{
				return MallCurrencyType.MallCurrencyType_Gold;
			}
		}

		public bool IsHideExpandable()
		{
			return this.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Hide) || this.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Hide_Furniture);
		}

		public UseItemLimit_Type ItemLimitType
		{
			get
			{
				return UseItemLimit_Type.None;
			}
		}

		/// <summary>
		/// The sex argument is not read, so every sex gets the same icon name.
		/// </summary>
		public string GetTxIconName(Sex_Type type)
		{
			return this.ConfigData.f_IconName;
		}

		public bool ComparedToSex(Sex_Type type)
		{
			// Both accepts either sex; any other value must match the argument exactly.
			Sex_Type sex_Type = (Sex_Type)this.m_ConfigData.f_SexNeed;
			if (sex_Type != Sex_Type.Both)
			{
				return sex_Type == type;
			}
			return true;
		}

		public string TypeName
		{
			get
			{
				string result = "";
				// Only Equip and Expendable get a localized label; every other first type yields
				// an empty string.
				Item_1stType item_1stType = (Item_1stType)this.m_ConfigData.f_Type1;
				if (item_1stType != Item_1stType.Equip)
				{
					if (item_1stType == Item_1stType.Expendable)
					{
						result = Localization.Get("消耗品");
					}
				}
				else
				{
					result = Localization.Get("衣服");
				}
				return result;
			}
		}

		public bool IsExpandable()
		{
			return this.m_ConfigData != null && (Item_1stType)this.m_ConfigData.f_Type1 == Item_1stType.Expendable;
		}

		public bool IsEquip()
		{
			// First type 2 also counts as equipment, so every IsEquip-based helper below accepts
			// those items too.
			return this.m_ConfigData != null && ((Item_1stType)this.m_ConfigData.f_Type1 == Item_1stType.Equip || this.m_ConfigData.f_Type1 == 2);
		}

		public bool IsExpendable2ndType_ByType(ItemExpendable_2ndType type)
		{
			// Only the low byte of f_Type2 is compared with the enum value.
			return this.IsExpandable() && (byte)this.m_ConfigData.f_Type2 == (byte)type;
		}

		public bool IsExpendableOther_ByGene(EGeneID geneId)
		{
			// Calls GetGeneData, which allocates and parses a new GeneData on every call.
			return this.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Other) && this.GetGeneId() == geneId;
		}

		public EGeneID GetGeneId()
		{
			// EGeneID.None covers both a missing config and an empty f_Gene field.
			GeneData geneData = this.GetGeneData();
			if (geneData != null)
			{
				return geneData.geneId;
			}
			return EGeneID.None;
		}

		/// <summary>
		/// Parses f_Gene as a comma-separated list: field 0 is the gene ID, field 1 the second type
		/// and field 2 the per-add experience, so "5,2,100" gives 5, 2 and 100. Empty entries are
		/// dropped before indexing, so "5,,100" reads 100 as the second type. A field that fails to
		/// parse leaves its GeneData member unset.
		/// </summary>
		public GeneData GetGeneData()
		{
			if (this.m_ConfigData != null && !string.IsNullOrEmpty(this.m_ConfigData.f_Gene))
			{
				GeneData geneData = new GeneData();
				string[] parts = this.m_ConfigData.f_Gene.Split(new char[]
				{
					','
				}, StringSplitOptions.RemoveEmptyEntries);
				int geneId = 0;
				int perAddExp = 0;
				int secondType = 0;
				if (parts.Length > 0 && int.TryParse(parts[0], out geneId))
				{
					geneData.geneId = (EGeneID)geneId;
				}
				if (parts.Length > 1 && int.TryParse(parts[1], out secondType))
				{
					geneData.gene2rdType = secondType;
				}
				// Reads index 2 only when a third field is present.
				if (parts.Length > 2 && int.TryParse(parts[2], out perAddExp))
				{
					geneData.perAddExp = perAddExp;
				}
				return geneData;
			}
			return null;
		}

		public bool IsClothByBag()
		{
			bool result = false;
			if (this.IsEquip())
			{
				ItemCloth_3rdType itemCloth_3rdType = (ItemCloth_3rdType)this.m_ConfigData.f_Type2;
				// Hair, Coat, Pants, AllBody, UpBody, All, Shoes, Socks and ColorCloth count as
				// clothing; IsNewClothByBag adds Gloves to this set.
				if (itemCloth_3rdType != ItemCloth_3rdType.Hair && itemCloth_3rdType != ItemCloth_3rdType.Coat && itemCloth_3rdType != ItemCloth_3rdType.Pants && itemCloth_3rdType != ItemCloth_3rdType.AllBody && itemCloth_3rdType != ItemCloth_3rdType.UpBody && itemCloth_3rdType != ItemCloth_3rdType.All && itemCloth_3rdType != ItemCloth_3rdType.Shoes && itemCloth_3rdType != ItemCloth_3rdType.Socks)
				{
					if (itemCloth_3rdType == ItemCloth_3rdType.ColorCloth)
					{
						result = true;
					}
				}
				else
				{
					result = true;
				}
			}
			return result;
		}

		public bool IsNewClothByBag()
		{
			bool result = false;
			if (this.IsEquip())
			{
				ItemCloth_3rdType itemCloth_3rdType = (ItemCloth_3rdType)this.m_ConfigData.f_Type2;
				if (itemCloth_3rdType == ItemCloth_3rdType.Hair || itemCloth_3rdType == ItemCloth_3rdType.Coat || itemCloth_3rdType == ItemCloth_3rdType.Pants || itemCloth_3rdType == ItemCloth_3rdType.AllBody || itemCloth_3rdType == ItemCloth_3rdType.UpBody || itemCloth_3rdType == ItemCloth_3rdType.All || itemCloth_3rdType == ItemCloth_3rdType.Shoes || itemCloth_3rdType == ItemCloth_3rdType.Socks || itemCloth_3rdType == ItemCloth_3rdType.Gloves || itemCloth_3rdType == ItemCloth_3rdType.ColorCloth)
				{
					result = true;
				}
			}
			return result;
		}

		public bool IsJewelryByBag()
		{
			bool result = false;
			if (this.IsEquip())
			{
				ItemCloth_3rdType itemCloth_3rdType = (ItemCloth_3rdType)this.m_ConfigData.f_Type2;
				// This is an exclusion list: any equipment slot value not named below counts as
				// jewelry.
				switch (itemCloth_3rdType)
				{
				case ItemCloth_3rdType.Hair:
				case ItemCloth_3rdType.Coat:
				case ItemCloth_3rdType.Pants:
				case ItemCloth_3rdType.AllBody:
				case ItemCloth_3rdType.UpBody:
				case ItemCloth_3rdType.All:
				case ItemCloth_3rdType.Shoes:
				case ItemCloth_3rdType.Socks:
				case ItemCloth_3rdType.Ring:
				case ItemCloth_3rdType.Badge:
				case ItemCloth_3rdType.ColorCloth:
				case ItemCloth_3rdType.Track:
				case ItemCloth_3rdType.Motion_Walk:
				case ItemCloth_3rdType.Motion_Run:
				case ItemCloth_3rdType.Motion_Fly:
					result = false;
					break;
				default:
					result = true;
					break;
				}
			}
			return result;
		}

		public bool IsNewJewelryByBag()
		{
			bool result = false;
			if (this.IsEquip())
			{
				ItemCloth_3rdType itemCloth_3rdType = (ItemCloth_3rdType)this.m_ConfigData.f_Type2;
				// Unlike IsJewelryByBag, this is an allow-list, and it includes Ring, Badge, Track
				// and the motion types, so those items also pass IsSpecialByBag.
				if (itemCloth_3rdType != ItemCloth_3rdType.Vehicle && itemCloth_3rdType != ItemCloth_3rdType.Face && itemCloth_3rdType != ItemCloth_3rdType.Wing && itemCloth_3rdType != ItemCloth_3rdType.Top && itemCloth_3rdType != ItemCloth_3rdType.Finish && itemCloth_3rdType != ItemCloth_3rdType.LeftHand && itemCloth_3rdType != ItemCloth_3rdType.RightHand && itemCloth_3rdType != ItemCloth_3rdType.Sp_LeftHand && itemCloth_3rdType != ItemCloth_3rdType.Sp_RightHand && itemCloth_3rdType != ItemCloth_3rdType.Ring && itemCloth_3rdType != ItemCloth_3rdType.LeftBangle && itemCloth_3rdType != ItemCloth_3rdType.RightBangle && itemCloth_3rdType != ItemCloth_3rdType.Skin && itemCloth_3rdType != ItemCloth_3rdType.LeftShoulder && itemCloth_3rdType != ItemCloth_3rdType.RightShoulder && itemCloth_3rdType != ItemCloth_3rdType.Necklace && itemCloth_3rdType != ItemCloth_3rdType.Tail && itemCloth_3rdType != ItemCloth_3rdType.Leglet && itemCloth_3rdType != ItemCloth_3rdType.Badge && itemCloth_3rdType != ItemCloth_3rdType.Track && itemCloth_3rdType != ItemCloth_3rdType.Motion_Walk && itemCloth_3rdType != ItemCloth_3rdType.Motion_Run && itemCloth_3rdType != ItemCloth_3rdType.Motion_Fly)
				{
					result = false;
				}
				else
				{
					result = true;
				}
			}
			return result;
		}

		public bool IsVehicle()
		{
			bool result = false;
			// Compares the low byte of f_Type2 with 25, the same second type that IsRidePlayer
			// checks under f_Type1 0.
			if (this.IsEquip() && (byte)this.m_ConfigData.f_Type2 == 25)
			{
				result = true;
			}
			return result;
		}

		public bool IsSpecialByBag()
		{
			bool result = false;
			if (this.IsEquip())
			{
				ItemCloth_3rdType itemCloth_3rdType = (ItemCloth_3rdType)this.m_ConfigData.f_Type2;
				if (itemCloth_3rdType == ItemCloth_3rdType.Ring || itemCloth_3rdType == ItemCloth_3rdType.Badge || itemCloth_3rdType == ItemCloth_3rdType.Track || itemCloth_3rdType == ItemCloth_3rdType.Motion_Walk || itemCloth_3rdType == ItemCloth_3rdType.Motion_Run || itemCloth_3rdType == ItemCloth_3rdType.Motion_Fly)
				{
					result = true;
				}
			}
			return result;
		}

		public bool IsNewSpecialByBag()
		{
			bool result = false;
			if (this.IsEquip())
			{
				ItemCloth_3rdType itemCloth_3rdType = (ItemCloth_3rdType)this.m_ConfigData.f_Type2;
				// Same set as IsSpecialByBag, except that Ring is left out.
				if (itemCloth_3rdType == ItemCloth_3rdType.Badge || itemCloth_3rdType == ItemCloth_3rdType.Track || itemCloth_3rdType == ItemCloth_3rdType.Motion_Walk || itemCloth_3rdType == ItemCloth_3rdType.Motion_Run || itemCloth_3rdType == ItemCloth_3rdType.Motion_Fly)
				{
					result = true;
				}
			}
			return result;
		}

		public bool IsNewBagExpandable()
		{
			bool result = false;
			if (this.IsExpandable())
			{
				ItemExpendable_2ndType itemExpendable_2ndType = (ItemExpendable_2ndType)this.m_ConfigData.f_Type2;
				if (itemExpendable_2ndType == ItemExpendable_2ndType.Packet || itemExpendable_2ndType == ItemExpendable_2ndType.BabyGift || itemExpendable_2ndType == ItemExpendable_2ndType.Material || itemExpendable_2ndType == ItemExpendable_2ndType.SpiritChip || itemExpendable_2ndType == ItemExpendable_2ndType.SpiritExp || itemExpendable_2ndType == ItemExpendable_2ndType.SpiritFood || itemExpendable_2ndType == ItemExpendable_2ndType.Social || itemExpendable_2ndType == ItemExpendable_2ndType.Present || itemExpendable_2ndType == ItemExpendable_2ndType.CurrencyOther || itemExpendable_2ndType == ItemExpendable_2ndType.Other)
				{
					result = true;
				}
			}
			return result;
		}

		public bool IsBabyBag()
		{
			// An item counts when either the travel check or the second-type-15 native check
			// passes.
			return this.IsBabyTravelByBag() || this.IsBabyNativeByBag();
		}

		public bool IsBabyTravelByBag()
		{
			bool result = false;
			if (this.IsExpandable())
			{
				ItemExpendable_2ndType itemExpendable_2ndType = (ItemExpendable_2ndType)this.m_ConfigData.f_Type2;
				if (itemExpendable_2ndType == ItemExpendable_2ndType.BabyFood || itemExpendable_2ndType == ItemExpendable_2ndType.BabyGod || itemExpendable_2ndType == ItemExpendable_2ndType.BabyLucky || itemExpendable_2ndType == ItemExpendable_2ndType.BabyTool)
				{
					result = true;
				}
			}
			return result;
		}

		public bool IsBabyNativeByBag()
		{
			bool result = false;
			if (this.IsExpandable() && (byte)this.m_ConfigData.f_Type2 == 15)
			{
				result = true;
			}
			return result;
		}

		public ushort GetClothPos()
		{
			if (this.IsEquip())
			{
				// Items that are not equipment, including those with a missing config, give 0.
				return this.m_ConfigData.f_Type2;
			}
			return 0;
		}

		public bool IsCloth3rdType_ByType(ItemCloth_3rdType type)
		{
			// Compares only the low byte of f_Type2, like IsExpendable2ndType_ByType.
			return this.IsEquip() && (byte)this.m_ConfigData.f_Type2 == (byte)type;
		}
	}
}
