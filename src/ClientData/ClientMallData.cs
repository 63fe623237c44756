/*
 * Supplies mall price data: a currency and amount pair, value-equality comparers for the currency
 * and mall filter enums, and ClientGoodsPrices, which stores a base price with three percentage
 * discounts. Discount picks the lowest discount that currently applies, using the carnival flag
 * from ClientActivity and the server time from ClientPlayer. CurrentPrice then applies that
 * discount and rounds up. Because both checks read global state on every access, the same instance
 * can report different prices over time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace ClientData
{
	public class CurrencyItem
	{
		public MallCurrencyType currencyType;

		public uint count;
	}

	/// <summary>
	/// Compares by value and hashes to the enum's integer value, as the filter comparers below also
	/// do.
	/// </summary>
	public class MallCurrencyTypeEnumComplarer : IEqualityComparer<MallCurrencyType>
	{
		public bool Equals(MallCurrencyType x, MallCurrencyType y)
		{
			return x == y;
		}

		public int GetHashCode(MallCurrencyType x)
		{
			return (int)x;
		}
	}

	public class MallFilterRecommendEnumComparer : IEqualityComparer<MallFilter_Recommend>
	{
		public bool Equals(MallFilter_Recommend x, MallFilter_Recommend y)
		{
			return x == y;
		}

		public int GetHashCode(MallFilter_Recommend x)
		{
			return (int)x;
		}
	}

	public class MallFilterClothEnumComparer : IEqualityComparer<MallFilter_Clothing>
	{
		public bool Equals(MallFilter_Clothing x, MallFilter_Clothing y)
		{
			return x == y;
		}

		public int GetHashCode(MallFilter_Clothing x)
		{
			return (int)x;
		}
	}

	public class MallFilterVehicleEnumComparer : IEqualityComparer<MallFilter_Jewelry_Vehicle>
	{
		public bool Equals(MallFilter_Jewelry_Vehicle x, MallFilter_Jewelry_Vehicle y)
		{
			return x == y;
		}

		public int GetHashCode(MallFilter_Jewelry_Vehicle x)
		{
			return (int)x;
		}
	}

	public class MallFilterJewelryEnumComparer : IEqualityComparer<MallFilter_Jewelry>
	{
		public bool Equals(MallFilter_Jewelry x, MallFilter_Jewelry y)
		{
			return x == y;
		}

		public int GetHashCode(MallFilter_Jewelry x)
		{
			return (int)x;
		}
	}

	public class MallFilterPropsEnumComparer : IEqualityComparer<MallFilter_Props>
	{
		public bool Equals(MallFilter_Props x, MallFilter_Props y)
		{
			return x == y;
		}

		public int GetHashCode(MallFilter_Props x)
		{
			return (int)x;
		}
	}

	public class MallFilterEquipEnumComparer : IEqualityComparer<MallFilter_Special>
	{
		public bool Equals(MallFilter_Special x, MallFilter_Special y)
		{
			return x == y;
		}

		public int GetHashCode(MallFilter_Special x)
		{
			return (int)x;
		}
	}

	public class MallFilterNotForMaleEnumComparer : IEqualityComparer<MallFilter_NotForMale>
	{
		public bool Equals(MallFilter_NotForMale x, MallFilter_NotForMale y)
		{
			return x == y;
		}

		public int GetHashCode(MallFilter_NotForMale x)
		{
			return (int)x;
		}
	}

	public class ClientGoodsPrices : IComparable<ClientGoodsPrices>
	{
		private ePriceType m_PriceType;

		private uint m_OriginalPrice;

		/// <summary>
		/// Gem is only the starting value, because Create always overwrites it.
		/// </summary>
		private MallCurrencyType m_CurrencyType = MallCurrencyType.MallCurrencyType_Gem;

		private byte m_discount;

		private byte m_carnivalDiscount;

		private byte m_limitDiscount;

		private uint m_limitStartTime;

		private uint m_limitEndTime;

		public uint OriginalPrice
		{
			get
			{
				return this.m_OriginalPrice;
			}
		}

		public uint CurrentPrice
		{
			get
			{
				// Discount is a percentage and the result rounds up: price 199 at discount 70
				// gives 13930 / 100 = 139.3, which is charged as 140. A discount of 100 leaves the
				// price unchanged.
				return (uint)Math.Ceiling((double)((float)(this.m_OriginalPrice * this.Discount) / 100f));
			}
		}

		public bool CanUsePt
		{
			get
			{
				return MallCurrencyType.MallCurrencyType_Pt == this.m_CurrencyType;
			}
		}

		public ePriceType PriceType
		{
			get
			{
				return this.m_PriceType;
			}
		}

		public uint Discount
		{
			get
			{
				// Starts from the base discount. The carnival and timed discounts replace it only
				// while carnival is open or the time window is active, and only when they are
				// strictly lower, so base 90, an open carnival at 80 and an active timed 70 give
				// 70.
				uint num = (uint)this.m_discount;
				if (CSingleton<ClientActivity>.Singleton.CarnivalOpen && (uint)this.m_carnivalDiscount < num)
				{
					num = (uint)this.m_carnivalDiscount;
				}
				if (this.IsOpenLimitDiscount && (uint)this.m_limitDiscount < num)
				{
					num = (uint)this.m_limitDiscount;
				}
				return num;
			}
		}

		public bool IsOpenLimitDiscount
		{
			get
			{
				// Both bounds are exclusive, so at exactly the start or end time the timed
				// discount is off.
				return (long)this.m_limitStartTime < CSingleton<ClientPlayer>.Singleton.SavedServerTime && (long)this.m_limitEndTime > CSingleton<ClientPlayer>.Singleton.SavedServerTime;
			}
		}

		public static ClientGoodsPrices Create(uint price, ePriceType priceTpe, MallCurrencyType currency, byte discount, byte carnivalDiscount, byte limitDiscount, uint limitStartTime, uint limitEndTime)
		{
			return new ClientGoodsPrices
			{
				m_OriginalPrice = price,
				m_PriceType = priceTpe,
				m_CurrencyType = currency,
				m_discount = discount,
				m_limitDiscount = limitDiscount,
				m_carnivalDiscount = carnivalDiscount,
				m_limitStartTime = limitStartTime,
				m_limitEndTime = limitEndTime
			};
		}

		public int CompareTo(ClientGoodsPrices a)
		{
			// The arguments are reversed, so sorting a list of prices puts the highest PriceType
			// first.
			return a.m_PriceType.CompareTo(this.m_PriceType);
		}
	}
}
