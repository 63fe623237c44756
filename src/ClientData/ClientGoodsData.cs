/*
 * Builds client-side mall goods entries from MallData records and supplies the comparers used to
 * order them for display. Create copies the record's flags, sell times and discounts, creates the
 * item object, and turns each nonzero price of the three price slots into a ClientGoodsPrices.
 * Each price is kept both in a list, in slot order, and in a dictionary keyed by price type.
 * Discount takes the lowest of the base discount, the carnival discount while the carnival
 * activity is open, and the limited-time discount while the saved server time is inside its
 * window. The comparer classes sort by SortIndex, price, currency, discount or new/hot flags, and
 * most of them break ties with SortIndex.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using ClientData;
using JallaRa.Network.Utility;

namespace ClientData
{
#region mall
/// <summary>
/// One purchasable mall entry whose fields are filled only by Create; an instance made with new
/// directly has null price collections.
/// </summary>
public class ClientGoodsData 
{
    private uint m_nItemType;
    private ClientItemData m_ItemData;
    /// <summary>
    /// Percentage-style discount where 100 means no discount, as IsDiscount tests; StrDiscount
    /// divides it by 10 for display.
    /// </summary>
    private byte m_nDiscount;
    /// <summary>
    /// Competes with the base discount only while ClientActivity reports the carnival as open.
    /// </summary>
    private byte m_nCarnivalDiscount;
    private bool m_IsNew;
    private bool m_IsHot;
    private bool m_CanSend;
    private bool m_IsNotForSale;
    private bool m_IsShow;
    private bool m_IsShowGift;
    public UInt16 SortIndex;
    public byte m_nCountry = 0;
    private MallCurrencyType m_CurrencyType = MallCurrencyType.MallCurrencyType_Gem;
    /// <summary>
    /// Holds prices in slot order (seven-day, thirty-day, permanent), skipping slots whose price is
    /// zero.
    /// </summary>
    List<ClientGoodsPrices> m_ListPrices;
    public List<ClientGoodsPrices> ListPrices
    {
        get { return m_ListPrices; }
    }
    /// <summary>
    /// The earliest offered slot; if all three record prices were zero the list is empty and this
    /// indexer throws ArgumentOutOfRangeException.
    /// </summary>
    public ClientGoodsPrices FirstPrice
    {
        get { return m_ListPrices[0]; }
    }

    private Dictionary<ePriceType, ClientGoodsPrices> m_DicPrices;
    /// <summary>
    /// Set to each offered slot in turn, so it ends as the last offered slot in slot order rather
    /// than the one with the largest value; null if no slot is offered.
    /// </summary>
    private ClientGoodsPrices m_HighestPrices;
    public ClientGoodsPrices HighestPrices
    {
        get { return m_HighestPrices; }
    }

    /// <summary>
    /// Sell window bounds; a close time of 0 means the goods never close.
    /// </summary>
    public uint m_OpenSellTime = 0;
    public uint m_CloseSellTime = 0;
    /// <summary>
    /// Applies only while the saved server time lies strictly between m_StartTime and m_EndTime.
    /// </summary>
    private byte m_LimitDiscount = 0;
    public uint m_StartTime = 0;
    public uint m_EndTime = 0;

    /// <summary>
    /// Uses the effective Discount, so an active carnival or limited-time discount alone makes this
    /// true.
    /// </summary>
    public bool IsDiscount
    {
        get { return (Discount != 100); }
    }
    string m_StrDiscount = "";
    public string StrDiscount
    {
        get
        {
            // Recomputed on every read; for example 85 gives "8.5" and 80 gives "8", because the
            // "0.#" format drops a zero decimal.
            m_StrDiscount = (Discount / 10.0f).ToString("0.#");
            return m_StrDiscount;
        }
    }
    /// <summary>
    /// Takes the minimum of the active sources: base 90, carnival 80 while open and limit 70 inside
    /// its window returns 70. An active source holding 0 makes the result 0.
    /// </summary>
    public uint Discount
    {
        get
        {
            uint nDis = m_nDiscount;
            if (CSingleton<ClientActivity>.Singleton.CarnivalOpen)
            {
                if (m_nCarnivalDiscount < nDis)
                {
                    nDis = m_nCarnivalDiscount;
                }
            }

            //限时折扣
            if (m_StartTime < CSingleton<ClientPlayer>.Singleton.SavedServerTime && m_EndTime > CSingleton<ClientPlayer>.Singleton.SavedServerTime)
            {
                if (m_LimitDiscount < nDis)
                {
                    nDis = m_LimitDiscount;
                }
            }

            return nDis;
        }
    }
    public uint ItemID { get { return m_nItemType; } }
    public ClientItemData ItemData
    { get { return m_ItemData; } }

    public bool IsNew
    {
        get { return m_IsNew; }
    }

    public bool IsHot
    {
        get { return m_IsHot; }
    }

    public bool IsNotForSale
    {
        get { return m_IsNotForSale; }
    }
    public bool CanGiveaway
    {
        get { return m_CanSend; }
    }

    public MallCurrencyType CurrencyType
    {
        get { return m_CurrencyType; }
    }
    public bool CanUsePt
    {
        get { return (m_CurrencyType == MallCurrencyType.MallCurrencyType_Pt); }
    }

    public bool IsShow
    {
        get { return m_IsShow; }
    }
    public bool IsShowGift
    {
        get { return m_IsShowGift; }
    }

    public bool IsInSellTime(uint curTime)
    {
        return (IsSellOpen(curTime) && !IsSoldOut(curTime));
    }
    public bool IsSellOpen(uint curTime)
    {
        // Strictly after the open time; with an open time of 0 any curTime above 0 counts as open.
        return (curTime > m_OpenSellTime);
    }
    public bool IsSoldOut(uint curTime)
    {
        // A close time of 0 marks unlimited sale, so the goods never count as sold out.
        if (m_CloseSellTime == 0)
        {
            return false;
        }
        return (curTime >= m_CloseSellTime);
    }
    public bool IsLimitSell
    {
        get { return (m_CloseSellTime != 0); }
    }
    public uint CloseSellTime
    {
        get { return m_CloseSellTime; }
    }

    public byte Country { get { return m_nCountry; } }

    public bool CheckSameItemID(uint id)
    {
        return false;
    }

    /// <summary>
    /// Returns null for a price type whose slot had a zero price.
    /// </summary>
    public ClientGoodsPrices GetGoodsPrices(ePriceType t)
    {
        if (m_DicPrices.ContainsKey(t))
        {
            return m_DicPrices[t];
        }
        return null;
    }

    /// <summary>
    /// Cycles through offered price types in list order: with [SevenDay, Permanent], SevenDay gives
    /// Permanent and Permanent wraps to SevenDay. A type not in the list leaves idx at 0, so the
    /// second entry is returned, or the first if only one exists; an empty list throws.
    /// </summary>
    public ePriceType GetNextPriceType(ePriceType t)
    {
        var ret = t;
        var idx = 0;
        for (int i = 0; i < m_ListPrices.Count; i++)
        {
            if (m_ListPrices[i].PriceType == ret)
            {
                idx = i;
                break;
            }
        }
        idx = idx + 1;
        if (idx >= m_ListPrices.Count)
        {
            idx = 0;
        }
        return m_ListPrices[idx].PriceType;
    }

    public static ClientGoodsData Create(MallData elem)
    {
        var myself = new ClientGoodsData();

        myself.m_nDiscount = elem.m_nDiscount;
        myself.m_nCarnivalDiscount = elem.m_nCarnivalDiscount;

        myself.m_nItemType = elem.m_nItemType;

        // The item object is created from the item type and RefreshRate is called on it before the
        // goods entry is used.
        myself.m_ItemData = ClientItemData.CreateItem(myself.m_nItemType);
        myself.m_ItemData.RefreshRate();
        myself.m_IsNew = elem.m_bNew;
        myself.m_IsHot = elem.m_bHot;
        myself.m_CanSend = elem.m_bCanSend;
        myself.m_IsNotForSale = elem.m_bNonsale;
        myself.m_IsShow = elem.m_bShow;
        myself.m_IsShowGift = elem.m_nIsShowGift;
        myself.m_CurrencyType = (MallCurrencyType)elem.m_nCurrency;
        myself.SortIndex = elem.m_nShowIdx;
        myself.m_nCountry = elem.m_nCountry;

        myself.m_OpenSellTime = elem.m_nSellTime0;
        myself.m_CloseSellTime = elem.m_nSellTime1;

        myself.m_ListPrices = new List<ClientGoodsPrices>();
        myself.m_DicPrices = new Dictionary<ePriceType, ClientGoodsPrices>();

        ClientGoodsPrices prices = null;
        // A zero price means the slot is not offered; every created price receives all discount
        // inputs so it can compute its own current price.
        if (elem.m_nPrice1 != 0)
        {
            prices = ClientGoodsPrices.Create(elem.m_nPrice1, ePriceType.ePriceType_SevenDay, myself.m_CurrencyType,
                elem.m_nDiscount, elem.m_nCarnivalDiscount,
                elem.m_nLimitDiscount, elem.m_nStartTime, elem.m_nEndTime);
            myself.m_ListPrices.Add(prices);
            myself.m_DicPrices.Add(ePriceType.ePriceType_SevenDay, prices);
            // Overwritten by any later offered slot, which is why HighestPrices ends as the last
            // slot.
            myself.m_HighestPrices = prices;
        }

        if (elem.m_nPrice2 != 0)
        {
            prices = ClientGoodsPrices.Create(elem.m_nPrice2, ePriceType.ePriceType_ThirtyDay, myself.m_CurrencyType,
                elem.m_nDiscount, elem.m_nCarnivalDiscount,
                elem.m_nLimitDiscount, elem.m_nStartTime, elem.m_nEndTime);
            myself.m_ListPrices.Add(prices);
            myself.m_DicPrices.Add(ePriceType.ePriceType_ThirtyDay, prices);
            myself.m_HighestPrices = prices;
        }

        if (elem.m_nPrice3 != 0)
        {
            prices = ClientGoodsPrices.Create(elem.m_nPrice3, ePriceType.ePriceType_Permanent, myself.m_CurrencyType,
                elem.m_nDiscount, elem.m_nCarnivalDiscount,
                elem.m_nLimitDiscount, elem.m_nStartTime, elem.m_nEndTime);
            myself.m_ListPrices.Add(prices);
            myself.m_DicPrices.Add(ePriceType.ePriceType_Permanent, prices);
            myself.m_HighestPrices = prices;
        }

        // These back the Discount property; the prices above received the same values directly
        // from the record.
        myself.m_LimitDiscount = elem.m_nLimitDiscount;
        myself.m_StartTime = elem.m_nStartTime;
        myself.m_EndTime = elem.m_nEndTime;

        return myself;
    }
}

/// <summary>
/// Plain ascending order by SortIndex.
/// </summary>
public class MallGoodsComparer : IComparer<ClientGoodsData>
{
    public int Compare(ClientGoodsData a, ClientGoodsData b)
    {
        return a.SortIndex.CompareTo(b.SortIndex);
    }
}
//按照最低价格的顺序排序
public class MallGoodsComparerByPriceLowToHigh : IComparer<ClientGoodsData>
{
    public int Compare(ClientGoodsData a, ClientGoodsData b)
    {
        // Compares the current price of each goods' first slot, so both goods need at least one
        // offered price.
        var v = a.FirstPrice.CurrentPrice.CompareTo(b.FirstPrice.CurrentPrice);
        if (v != 0)
        {
            return v;
        }
        return a.SortIndex.CompareTo(b.SortIndex);
    }
}

//按照最低价格由高到低排序
public class MallGoodsComparerByPriceHighToLow : IComparer<ClientGoodsData>
{
    public int Compare(ClientGoodsData a, ClientGoodsData b)
    {
        // Arguments are swapped to sort prices descending, while ties still use ascending
        // SortIndex.
        var v = b.FirstPrice.CurrentPrice.CompareTo(a.FirstPrice.CurrentPrice);
        if (v != 0)
        {
            return v;
        }
        return a.SortIndex.CompareTo(b.SortIndex);
    }
}

/// <summary>
/// Pt-currency items go first, then SortIndex decides.
/// </summary>
public class MallGoodsComparerByPtFirst : IComparer<ClientGoodsData>
{
    public int Compare(ClientGoodsData a, ClientGoodsData b)
    {
        // When exactly one side accepts Pt, that side sorts first; otherwise SortIndex decides.
        if (a.CanUsePt != b.CanUsePt)
        {
            if (false == a.CanUsePt)
                return 1;
            return -1;
        }
        return a.SortIndex.CompareTo(b.SortIndex);
    }
}

//金币优先 在按价格排序
public class MallGoodsComparerByGoldFirst : IComparer<ClientGoodsData>
{
    public int Compare(ClientGoodsData a, ClientGoodsData b)
    {
        // A Gold item goes before any other currency. Other differing currencies are ordered by
        // enum value.
        if (a.CurrencyType != b.CurrencyType)
        {
            if (a.CurrencyType == MallCurrencyType.MallCurrencyType_Gold)
            {
                return -1;
            }
            if (b.CurrencyType == MallCurrencyType.MallCurrencyType_Gold)
            {
                return 1;
            }
            return a.CurrencyType.CompareTo(b.CurrencyType);
        }
        else
        {
            // Within one currency, sorts ascending by the original price of the highest slot.
            // Goods with equal original prices return 0 without consulting SortIndex, so their
            // relative order is left to the sort algorithm.
            if (a.HighestPrices.OriginalPrice != b.HighestPrices.OriginalPrice)
            {
                var v = a.HighestPrices.OriginalPrice.CompareTo(b.HighestPrices.OriginalPrice);
                if (v != 0)
                {
                    return v;
                }
                return a.SortIndex.CompareTo(b.SortIndex);
            }
            return 0;
        }
        return 0;
    }
}


//钻石优先 在按价格排序
public class MallGoodsComparerByGemFirst : IComparer<ClientGoodsData>
{
    /// <summary>
    /// Within the same currency among Gold, Pt and Gem, sorts by current price of the highest slot,
    /// then SortIndex. Between different currencies the order comes only from the currency enum
    /// values.
    /// </summary>
    public int Compare(ClientGoodsData a, ClientGoodsData b)
    {
        if (a.CurrencyType == MallCurrencyType.MallCurrencyType_Gold)
        {
            if (b.CurrencyType == MallCurrencyType.MallCurrencyType_Gold)
            {
                var v = a.HighestPrices.CurrentPrice.CompareTo(b.HighestPrices.CurrentPrice);
                if (v != 0)
                {
                    return v;
                }
                return a.SortIndex.CompareTo(b.SortIndex);
            }
            else
            {
                return a.CurrencyType.CompareTo(b.CurrencyType);
            }
        }

        if (a.CurrencyType == MallCurrencyType.MallCurrencyType_Pt)
        {
            if (b.CurrencyType == MallCurrencyType.MallCurrencyType_Pt)
            {
                var v = a.HighestPrices.CurrentPrice.CompareTo(b.HighestPrices.CurrentPrice);
                if (v != 0)
                {
                    return v;
                }
                return a.SortIndex.CompareTo(b.SortIndex);
            }
            else
            {
                return a.CurrencyType.CompareTo(b.CurrencyType);
            }
        }

        if (a.CurrencyType == MallCurrencyType.MallCurrencyType_Gem)
        {
            if (b.CurrencyType == MallCurrencyType.MallCurrencyType_Gem)
            {
                var v = a.HighestPrices.CurrentPrice.CompareTo(b.HighestPrices.CurrentPrice);
                if (v != 0)
                {
                    return v;
                }
                return a.SortIndex.CompareTo(b.SortIndex);
            }
            else
            {
                return a.CurrencyType.CompareTo(b.CurrencyType);
            }
        }
        // Any currency outside the three handled above is ordered by enum value only.
        return a.CurrencyType.CompareTo(b.CurrencyType);
    }
}

public class MallGoodsComparerByDiscountFirst : IComparer<ClientGoodsData>
{
    public int Compare(ClientGoodsData a, ClientGoodsData b)
    {
        // Discounted goods go first, using the effective Discount at the time of sorting; equal
        // discount status falls back to SortIndex.
        if (a.IsDiscount != b.IsDiscount)
        {
            if (!a.IsDiscount)
                return 1;
            return -1;
        }
        return a.SortIndex.CompareTo(b.SortIndex);
    }
}

/// <summary>
/// Order: new goods by SortIndex, then hot goods by SortIndex, then the rest by currency enum value
/// and SortIndex. For example, a hot Gem item sorts after every new item but before any item that
/// is neither new nor hot.
/// </summary>
public class MallGoodsComparerByIsNew : IComparer<ClientGoodsData>
{
    public int Compare(ClientGoodsData a, ClientGoodsData b)
    {
        if (a.IsNew != b.IsNew)
        {
            if (!a.IsNew)
                return 1;
            return -1;
        }
        // Both are new here, so the hot flag and currency are not considered.
        if (a.IsNew)
        {
            return a.SortIndex.CompareTo(b.SortIndex);
        }

        if (a.IsHot != b.IsHot)
        {
            if (!a.IsHot)
                return 1;
            return -1;
        }
        if (a.IsHot)
        {
            return a.SortIndex.CompareTo(b.SortIndex);
        }
        if(a.CurrencyType != b.CurrencyType)
        {
            return a.CurrencyType.CompareTo(b.CurrencyType);
        }
        return a.SortIndex.CompareTo(b.SortIndex);
    }
}
#endregion
}
