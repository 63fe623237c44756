/*
 * Keeps the mall's shopping carts as one list of ShoppingCart_Goods per OpenShoppingCartType and
 * turns their contents into totals per currency. The lists live in a shared ShoppingCartData
 * instance that is created on first access. Callers fill a cart through the Add/Set methods, run
 * CalculateAllPrice for that cart, then read the results with GetTotalPriceByType. Each entry's
 * CalculatePrice writes its own m_DicPrice and draws Pt from a balance passed by reference, so
 * entries earlier in the list spend the player's Pt first. Some cart changes are announced through
 * onChangeCount with the new item count, and the Whether... methods check the selected entries
 * before a purchase or gift.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClientData;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{

    /// <summary>
    /// One cart entry: the goods, which price variant to charge, the quantity, whether it counts
    /// toward totals, and its last computed cost per currency.
    /// </summary>
    public class ShoppingCart_Goods
    {
        public ClientGoodsData m_Goods;
        public ePriceType m_PriceType;
        /// <summary>
        /// Quantity multiplied into every price; the constructor sets it to 1 again, so a new entry
        /// always starts at one.
        /// </summary>
        public ushort m_BuyCount = 1;
        public bool m_IsSelected;
        /// <summary>
        /// Cost per currency written by CalculatePrice; it has a key for every MallCurrencyType
        /// value, so indexing any currency finds an entry.
        /// </summary>
        public Dictionary<MallCurrencyType, uint> m_DicPrice;


        /// <summary>
        /// 购物车初始化
        /// </summary>
        /// <param name="goods"></param>
        /// <param name="priceType"></param>
        public ShoppingCart_Goods(ClientData.ClientGoodsData goods, ClientData.ePriceType priceType)
        {
            m_Goods = goods;
            m_PriceType = priceType;

            // If the goods have no price of the requested type, the type of its first price is
            // used instead, so later lookups use a price the goods actually has.
            if (m_Goods.GetGoodsPrices(priceType) == null)
            {
                m_PriceType = m_Goods.FirstPrice.PriceType;
            }

            m_IsSelected = true;
            m_BuyCount = 1;
            // Seeding every enum value with 0 lets CalculatePrice and the cart totals index any
            // currency without a missing-key exception.
            m_DicPrice = new Dictionary<MallCurrencyType, uint>(ClientData.ItemCommonDef.MallCurrencyTypeEnumComplarer);
            foreach (MallCurrencyType type in System.Enum.GetValues(typeof(MallCurrencyType)))
            {
                m_DicPrice.Add(type, 0);
            }
        }

        /// <summary>
        /// 计算购物车物品价格
        /// </summary>
        /// <param name="leftPtCount"></param>
        /// <param name="isSend"></param>
        public void CalculatePrice(ref uint leftPtCount, bool isSend)
        {
            // All currencies are zeroed first, so an unselected entry, which returns below,
            // contributes nothing and leaves leftPtCount untouched.
            foreach (var currency in Enum.GetValues(typeof (MallCurrencyType)))
            {
                m_DicPrice[(MallCurrencyType) currency] = 0;
            }
            if (!m_IsSelected)
            {
                return;
            }

            // Unit price of the chosen price type times the quantity, e.g. 30 × 3 = 90.
            uint curPrice = m_Goods.GetGoodsPrices(m_PriceType).CurrentPrice * m_BuyCount;
            if (!isSend)
            {
                // Pt goods spend from the shared Pt balance and cover any shortfall in Gem at 10
                // Pt per Gem, rounded down.
                if (m_Goods.CurrencyType == MallCurrencyType.MallCurrencyType_Pt)
                {
                    if (curPrice <= leftPtCount)
                    {
                        m_DicPrice[MallCurrencyType.MallCurrencyType_Pt] = curPrice;
                        leftPtCount -= curPrice;
                    }
                    else
                    {
                        // Example: a cost of 125 Pt with 100 Pt left gives Pt 100 and Gem floor(25
                        // / 10) = 2, and the balance drops to 0 for the entries after this one.
                        m_DicPrice[MallCurrencyType.MallCurrencyType_Pt] = leftPtCount;
                        m_DicPrice[MallCurrencyType.MallCurrencyType_Gem] = (uint)Mathf.FloorToInt((curPrice - leftPtCount) / 10.0F);
                        leftPtCount = 0;
                    }
                }
                else
                {
                    m_DicPrice[m_Goods.CurrencyType] = curPrice;
                }
            }
            else
            {
                // Gifts are charged in Gem only: Pt converts at 10 to 1 and Gold at 100 to 1, both
                // rounded down, so 250 Gold becomes 2 Gem; other currencies use curPrice as the
                // Gem amount unchanged, and the Pt balance is not touched.
                uint extPrice = curPrice;
                if (m_Goods.CurrencyType == MallCurrencyType.MallCurrencyType_Pt)
                {
                    extPrice = (uint)Mathf.FloorToInt(curPrice / 10.0F);
                }
                else if (m_Goods.CurrencyType == MallCurrencyType.MallCurrencyType_Gold)
                {
                    extPrice = (uint) Mathf.FloorToInt(curPrice / 100.0F);
                }
                m_DicPrice[MallCurrencyType.MallCurrencyType_Gem] = extPrice;
            }
        }


        /// <summary>
        /// 计算指定类型的原价
        /// </summary>
        /// <returns></returns>
        public uint CaluclateOriginPriceByType(ClientData.MallCurrencyType t)
        {
            // Undiscounted cost in currency t: price times quantity when the goods are sold in t,
            // otherwise 0. It ignores selection and the Pt-to-Gem split.
            return m_Goods.CurrencyType != t ? 0 : (m_Goods.GetGoodsPrices(m_PriceType).CurrentPrice * m_BuyCount);
        }
    }

    public class ShoppingCartData
    {

        /// <summary>
        /// Raised with a cart type and that cart's new item count.
        /// </summary>
        public delegate void OnChangeGoodsCount(OpenShoppingCartType type, int cout);
        public event OnChangeGoodsCount onChangeCount;

        private static ShoppingCartData m_Singleton;
        /// <summary>
        /// Created on first access; nothing in this class replaces it afterwards.
        /// </summary>
        public static ShoppingCartData Singleton
        {
            get
            {
                if (m_Singleton == null)
                {
                    m_Singleton = new ShoppingCartData();
                }
                return m_Singleton;
            }
        }



        /// <summary>
        /// 是否是全部购买后需要退出 
        /// </summary>
        public bool isExitByBuyAll;


        /// <summary>
        /// One list per OpenShoppingCartType, indexed by the enum's integer value; the constructor
        /// creates 8 lists.
        /// </summary>
        private List<ShoppingCart_Goods>[] m_ListGoods;
        public ShoppingCartData()
        {
            m_ListGoods = new List<ShoppingCart_Goods>[8];
            for (int i = 0; i < 8; ++i)
            {
                m_ListGoods[i] = new List<ShoppingCart_Goods>();
            }
        }


        /// <summary>
        /// Totals from the last CalculateAllPrice call; the field stays null until that method
        /// first runs.
        /// </summary>
        private Dictionary<MallCurrencyType, uint> m_DicTotalPrice;
        /// <summary>
        /// 清除数据
        /// </summary>
        public void CleanData(OpenShoppingCartType type)
        {
            // Max is skipped with no clearing and no notification.
            if (type == OpenShoppingCartType.Max)
            {
                return;
            }
            m_ListGoods[(int)type].Clear();
            OnBroadcastingChange(type, m_ListGoods[(int)type].Count);
        }

        private void OnBroadcastingChange(OpenShoppingCartType type, int cout)
        {
            if (onChangeCount != null)
            {
                onChangeCount(type, cout);
            }
        }

        /// <summary>
        /// Returns the live list, so changes a caller makes to it act on the cart directly.
        /// </summary>
        public List<ShoppingCart_Goods> GetGoodsByType(OpenShoppingCartType type)
        {
            return m_ListGoods[(int)type];
        }

        /// <summary>
        /// 设置购物车其内部所有都为选择
        /// </summary>
        public void SetAllGoodsSelected(OpenShoppingCartType type, bool isSelected)
        {
            var tmpData = GetGoodsByType(type);
            for (int i = 0, count = tmpData.Count; i < count; ++i)
            {
                tmpData[i].m_IsSelected = isSelected;
            }
        }


        /// <summary>
        /// 将物品丢进－购物车－
        /// </summary>
        /// <returns></returns>
        public bool AddInShoppingCart(ClientGoodsData goods, ePriceType priceType)
        {
            if (goods.IsNotForSale)
            {
                return false;
            }
            bool bFirst = false;
            var tmpData = GetGoodsByType(OpenShoppingCartType.OpenShoppingCart);
            // Goods are matched by ItemID, so adding the same item again keeps a single entry and
            // only updates its price type; quantity and selection stay as they were.
            var goodsData = tmpData.Find((data) => { return data.m_Goods.ItemID.Equals(goods.ItemID); });
            if (goodsData == null)
            {
                tmpData.Add(new ShoppingCart_Goods(goods, priceType));
                bFirst = true;
            }
            else
            {
                goodsData.m_PriceType = priceType;
            }

            OnBroadcastingChange(OpenShoppingCartType.OpenShoppingCart, tmpData.Count);
            // True only when a new entry was added; false for a re-add or for goods not for sale.
            return bFirst;
        }

        /// <summary>
        /// 将物品加入到赠送的购物车
        /// </summary>
        /// <returns></returns>
        public bool AddInSendShoppingCart(ClientGoodsData goods, ePriceType priceType)
        {
            if (goods.IsNotForSale)
            {
                return false;
            }

            bool bFirst = false;
            var tmpData = GetGoodsByType(OpenShoppingCartType.SendShoppingCart);
            // Same de-duplication by ItemID as the normal cart, applied to the gift cart.
            var goodsData = tmpData.Find((data) => { return data.m_Goods.ItemID.Equals(goods.ItemID); });
            if (goodsData == null)
            {
                tmpData.Add(new ShoppingCart_Goods(goods, priceType));
                bFirst = true;
            }
            else
            {
                goodsData.m_PriceType = priceType;
            }
            OnBroadcastingChange(OpenShoppingCartType.OpenShoppingCart, tmpData.Count);
            return bFirst;
        }

        /// <summary>
        /// 设置购买数据
        /// </summary>
        /// <param name="goods"></param>
        /// <param name="priceType">显示价格的类型， 1是默认价格，2是限时价格</param>
        /// <returns></returns>
        public bool SetBuyData(ClientGoodsData goods, ePriceType priceType)
        {
            if (goods.IsNotForSale)
            {
                return false;
            }
            // The Buy cart holds only the item being bought: each call clears it and adds one
            // fresh entry of quantity 1.
            var tmpBuyData = GetGoodsByType(OpenShoppingCartType.Buy);
            tmpBuyData.Clear();
            tmpBuyData.Add(new ShoppingCart_Goods(goods, priceType));
            return true;
        }

        /// <summary>
        /// 设置赠送数据
        /// </summary>
        /// <param name="goods"></param>
        /// <param name="priceType"></param>
        /// <returns></returns>
        public bool SetSendData(ClientGoodsData goods, ePriceType priceType)
        {
            if (goods.IsNotForSale)
            {
                return false;
            }
            // The Send cart likewise holds a single fresh entry.
            var tmpData = GetGoodsByType(OpenShoppingCartType.Send);
            tmpData.Clear();
            tmpData.Add(new ShoppingCart_Goods(goods, priceType));
            return true;
        }

        /// <summary>
        /// 设置快速购买数据
        /// </summary>
        /// <param name="goods"></param>
        /// <param name="priceType"></param>
        public void SetQuickBuyData(ClientGoodsData goods, ePriceType priceType)
        {
            // Replaces the QuickBuy cart with one fresh entry; nothing is returned and no change
            // event is raised.
            var tmpData = GetGoodsByType(OpenShoppingCartType.QuickBuy);
            tmpData.Clear();
            tmpData.Add(new ShoppingCart_Goods(goods, priceType));
        }

        /// <summary>
        /// 添加～全部购买～数据
        /// </summary>
        /// <param name="mallID"></param>
        public bool AddBuyAllData(UInt32 mallID, ePriceType priceType)
        {
            // Goods are looked up by mall ID. The BuyAll list is appended to without clearing or
            // de-duplication, so CleanData(BuyAll) is the call that empties it.
            ClientGoodsData clientGoodsData = CSingleton<ClientMall>.Singleton.GetGoodsByID(mallID);
            if (clientGoodsData.IsNotForSale)
            {
                return false;
            }
            var tmpData = GetGoodsByType(OpenShoppingCartType.BuyAll);
            tmpData.Add(new ShoppingCart_Goods(clientGoodsData, priceType));
            return true;
        }

        /// <summary>
        /// 添加～全部赠送～数据
        /// </summary>
        /// <param name="mallID"></param>
        public bool AddSendAllData(UInt32 mallID, ePriceType priceType)
        {
            // SendAll is append-only in the same way.
            ClientGoodsData clientGoodsData = CSingleton<ClientMall>.Singleton.GetGoodsByID(mallID);
            if (clientGoodsData.IsNotForSale)
            {
                return false;
            }
            var tmpData = GetGoodsByType(OpenShoppingCartType.SendAll);
            tmpData.Add(new ShoppingCart_Goods(clientGoodsData, priceType));
            return true;
        }

        /// <summary>
        /// 快速购买直接使用
        /// </summary>
        /// <param name="goods"></param>
        public void AddQuickBuyAndUseData(ClientGoodsData goods, ePriceType priceType)
        {
            // Replaces the QuickBuyAndUse cart with one fresh entry.
            var tmpData = GetGoodsByType(OpenShoppingCartType.QuickBuyAndUse);
            tmpData.Clear();
            tmpData.Add(new ShoppingCart_Goods(goods, priceType));
        }


        /// <summary>
        /// 计算价格前的原价
        /// </summary>
        /// <returns></returns>
        public uint GetOldPriceByType(OpenShoppingCartType openType, MallCurrencyType type)
        {
            // Each selected entry is priced against the player's full Pt balance, because pt is
            // reloaded from RoleInfo on every pass; CalculateAllPrice instead shares one balance
            // across the list. Each entry's m_DicPrice is overwritten as a side effect.
            uint totalPrice = 0;
            var tmpData = GetGoodsByType(openType);
            for (int i = 0, length = tmpData.Count; i < length; ++i)
            {
                uint pt = CSingleton<ClientPlayer>.Singleton.RoleInfo.PtCount;

                if (tmpData[i].m_IsSelected)
                {
                    tmpData[i].CalculatePrice(ref pt,false);
                    // Only the part charged in the requested currency is added, so for Pt goods
                    // the Gem overflow counts only when type is Gem.
                    totalPrice += tmpData[i].m_DicPrice[type];
                }
            }
            return totalPrice;
        }

        /// <summary>
        /// 计算价格
        /// </summary>
        public void CalculateAllPrice(OpenShoppingCartType openType, bool isSend = false,bool useCoupon = true)
        {
            var tmpData = GetGoodsByType(openType);
            if (m_DicTotalPrice == null)
            {
                m_DicTotalPrice = new Dictionary<MallCurrencyType, uint>(ClientData.ItemCommonDef.MallCurrencyTypeEnumComplarer);
            }
            // Totals are reset for the currency values from Gem while the byte value stays below
            // 91; only keys created here are summed below.
            for (MallCurrencyType type = MallCurrencyType.MallCurrencyType_Gem; (byte)type < 91; ++type)
            {
                m_DicTotalPrice[type] = 0;
            }

            uint ptCount = CSingleton<ClientPlayer>.Singleton.RoleInfo.PtCount;
            // Every entry is recomputed, selected or not. Unselected ones zero their m_DicPrice
            // and leave ptCount alone, so only selected entries, in list order, consume Pt.
            for(int i = 0, length = tmpData.Count; i < length; ++i)
            {
                tmpData[i].CalculatePrice(ref ptCount, isSend);
                if (tmpData[i].m_IsSelected)
                {
                    foreach (var dicPrice in Enum.GetValues(typeof (MallCurrencyType)))
                    {
                        if (m_DicTotalPrice.ContainsKey((MallCurrencyType) dicPrice))
                        {
                            m_DicTotalPrice[(MallCurrencyType) dicPrice] += tmpData[i].m_DicPrice[(MallCurrencyType) dicPrice];
                        }
                    }

                }
            }

            // The coupon applies only to purchases, only when a coupon is chosen, and only when
            // useCoupon is true.
            if (CSingleton<ClientMall>.Singleton.SelectCouponId != 0 && isSend == false && useCoupon)
            {
                var couponConfig = Config_t_activity_coupon.Singleton.GetConfig(CSingleton<ClientMall>.Singleton.SelectCouponId);
                // The coupon's f_DeductionID is used as the currency key; if that currency's total
                // is 0, the coupon is ignored.
                if (couponConfig != null && 0 != m_DicTotalPrice[(MallCurrencyType)couponConfig.f_DeductionID])
                {
                    // The subtraction is clamped at zero: a deduction of 50 on a total of 30
                    // yields 0, and on 80 it yields 30.
                    if (m_DicTotalPrice[(MallCurrencyType)couponConfig.f_DeductionID] >= couponConfig.f_DeductionNum)
                    {
                        m_DicTotalPrice[(MallCurrencyType)couponConfig.f_DeductionID]
                           -= couponConfig.f_DeductionNum;

                    }
                    else
                    {
                        m_DicTotalPrice[(MallCurrencyType)couponConfig.f_DeductionID] = 0;
                    }
                }
            }

        }

        /// <summary>
        /// 返回原价
        /// </summary>
        /// <returns></returns>
        public uint GetOriginPriceByType(OpenShoppingCartType openType, MallCurrencyType type)
        {
            // Sums CaluclateOriginPriceByType over every entry, selected or not.
            var tmpData = GetGoodsByType(openType);
            uint totalPrice = 0;
            for (int i = 0, length = tmpData.Count; i < length; ++i)
            {
                totalPrice += tmpData[i].CaluclateOriginPriceByType(type);
            }

            return totalPrice;
        }



        public uint GetTotalPriceByType(MallCurrencyType type)
        {
            switch (type)
            {
                // Min and Max get 0 without a dictionary lookup.
                case MallCurrencyType.Min:
                case MallCurrencyType.Max:
                    return 0u;
            }

            // Reads the last CalculateAllPrice result for this currency; that method has to have
            // run, since it creates the dictionary.
            return m_DicTotalPrice[type];
        }

        /// <summary>
        /// 移除购物车内一格物品
        /// </summary>
        /// <param name="goods"></param>
        public void RemoveOneGoodsData(OpenShoppingCartType type, ShoppingCart_Goods goods)
        {
            var tmpData = GetGoodsByType(type);
            // Removal is by reference, so goods must be the same entry object held in this cart's
            // list.
            tmpData.Remove(goods);
            OnBroadcastingChange(type, tmpData.Count);
        }


        /// <summary>
        /// 判断购物车是否含有选择过的
        /// </summary>
        /// <returns></returns>
        public bool WhetherHaveOneGoodsSelected(OpenShoppingCartType type)
        {
            var tmpData = GetGoodsByType(type);
            for (int i = 0, length = tmpData.Count; i < length; ++i)
            {
                // Returns true at the first selected entry; an empty cart gives false.
                if (tmpData[i].m_IsSelected == true)
                {
                    return true;
                }
            }
            return false;
        }



        /// <summary>
        /// 购物车内的物品是否拥有不同性别
        /// </summary>
        /// <param name="checkType"></param>
        /// <returns></returns>
        public bool WhetherHaveDifferentSex(OpenShoppingCartType type, Sex_Type checkType)
        {
            var tmpData = GetGoodsByType(type);
            for (int i = 0, length = tmpData.Count; i < length; ++i)
            {
                // ComparedToSex is false for an item that does not fit checkType; any such
                // selected item makes the result true.
                if (tmpData[i].m_IsSelected && !tmpData[i].m_Goods.ItemData.ComparedToSex(checkType))
                {
                    return true;
                }
            }

            return false;
             
        }

        /// <summary>
        /// 都是同一性别则返回false
        /// </summary>
        /// <returns></returns>
        public bool WhetherHaveDifferentSex(OpenShoppingCartType type, ref Sex_Type sex)
        {
            var tmpData = GetGoodsByType(type);
            bool lastCheckIsBoy = false;
            bool lastCheckIsGirl = false;
            bool sexIsError = false;

            for (int i = 0, length = tmpData.Count; i < length; ++i)
            {
                if (tmpData[i].m_IsSelected)
                {

                    // An item that fails the Boy check sets the girl flag, and one that passes it
                    // but fails the Girl check sets the boy flag; items passing both checks set
                    // neither.
                    if (!tmpData[i].m_Goods.ItemData.ComparedToSex(Sex_Type.Boy))
                    {
                        lastCheckIsGirl = true;
                    }
                    else if (!tmpData[i].m_Goods.ItemData.ComparedToSex(Sex_Type.Girl))
                    {
                        lastCheckIsBoy = true;
                    }
                }
            }

            // An error is reported only when both flags are set, so the selection mixes both kinds
            // of item.
            if (lastCheckIsBoy  && lastCheckIsBoy == lastCheckIsGirl)
            {
                sexIsError = true;
            }

            // Boy takes priority when set, including the mixed case, then Girl; with neither set,
            // or no selected items, sex is Both.
            if (lastCheckIsBoy)
            {
                sex = Sex_Type.Boy;
            }
            else if (lastCheckIsGirl)
            {
                sex = Sex_Type.Girl;
            }
            else
            {
                sex = Sex_Type.Both;
            }

            return sexIsError;
        }


        /// <summary>
        /// 判断指定赠送物品是否具有赠送要求
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool WhetherCanSend(OpenShoppingCartType type)
        {
            var tmpData = GetGoodsByType(type);
            for (int i = 0, length = tmpData.Count; i < length; ++i)
            {
                // One selected entry whose goods cannot be given away blocks the whole gift;
                // unselected entries are ignored.
                if (!tmpData[i].m_Goods.CanGiveaway && tmpData[i].m_IsSelected)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 判断购物车内的限时商品是否还在上架应为购物车不允许下架物品
        /// </summary>
        /// <returns></returns>
        public bool WhetherAlreadyListed(OpenShoppingCartType type)
        {
            // Server time, cast to uint, is compared with each item's sale window.
            var now = (uint)CSingleton<ClientPlayer>.Singleton.SavedServerTime;
            var tmpData = GetGoodsByType(type);
            for (int i = 0, length = tmpData.Count; i < length; ++i)
            {
                if (tmpData[i].m_IsSelected)
                {
                    // A zero open or close time means there is no bound on that side. A selected
                    // item that is before its open time or after its close time makes the check
                    // fail.
                    if ((now < tmpData[i].m_Goods.m_OpenSellTime && tmpData[i].m_Goods.m_OpenSellTime != 0) || (now > tmpData[i].m_Goods.m_CloseSellTime && tmpData[i].m_Goods.m_CloseSellTime != 0))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
