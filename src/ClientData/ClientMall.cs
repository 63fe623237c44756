/*
 * Holds the client's copy of the shop catalogue that the server pushes, sorts each goods item into
 * filter buckets, serves filtered and sorted lists to the shop screens, and sends buy and gift
 * requests. A sync push (OnPushMsgMallAllGoodsInfo) runs InitData once to create the per-category
 * dictionaries, stores every goods item by ItemID and routes it through AddInFilter. The Get and
 * Find queries then read those buckets and apply sex, baby, country, visibility and sale-time
 * filters. Buy and gift requests read the selected shopping-cart entries and record gem spends in
 * the shared GameHelper.buyGoodsDataForStats list; the reply handlers report those spends and
 * broadcast Messenger events. A line switch runs CleanData, which drops the buckets so the next
 * sync rebuilds them, and easter-egg "new item" flags are kept per role in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Analysis;
using Common;
using Common.Messenger;
using Modules.UI;
using UnityEngine;
using JallaRa;

namespace ClientData
{


    //商城管理器，商城逻辑都在这，专门处理物品的显示
    public class ClientMall : JallaRa.Network.Utility.CSingleton<ClientMall>, IClentDataProcesser
    {
        // 比率常量
        public const float RATIO_PT2GEM = 10f;
        public const float RATIO_GOLD2GEM = 100f;

        /// <summary>
        /// Typed as ushort, so the limit sits well inside that type's 0..65535 range.
        /// </summary>
        public const ushort MaxBuyCount = 9999;

        #region 消息宏定义
        /// <summary>
        /// Messenger event names; in this class Str_OnMallBuyResHandle is broadcast with the
        /// reply's buy type after a successful purchase, Str_OnMallSendResHandle after a successful
        /// gift, and Str_OnMallBuyFailResHandle when a purchase reply carries a nonzero code.
        /// </summary>
        public const string Str_OnMallBuyResHandle = "MallBuyResHandle";
        public const string Str_OnMallSendResHandle = "MallSendResHandle";
        public const string Str_OnMallRenewResHandle = "MallRenewResHandle";
        public const string Str_OnMallGiftClickItem = "Str_OnMallGiftClickItem";
        public const string Str_OnMallGiftItemId = "Str_OnMallGiftItemId";
        public const string Str_OnMallBuyFailResHandle = "MallBuyFailResHandle";
        #endregion

        // 商品排序
        public eMallGoodsSortType CurrentSortType { set; get; }



        /*-----------商城数据-------------*/
        /// <summary>
        /// 存储的所有商品数据
        /// </summary>
        private Dictionary<uint, ClientGoodsData> m_DicAllGoods = new Dictionary<uint, ClientGoodsData>();

        /// <summary>
        /// 根据【类型】存储的【推荐】商品数据
        /// </summary>
        private Dictionary<MallFilter_Recommend, List<ClientGoodsData>> m_DicFilter_Recommend;

        /// <summary>
        /// 根据【类型】存储的【服装】商品数据
        /// </summary>
        private Dictionary<MallFilter_Clothing, List<ClientGoodsData>> m_DicFilter_Clothing;

        /// <summary>
        /// 根据【类型】存储的【载具】商品数据
        /// </summary>
        private Dictionary<MallFilter_Jewelry_Vehicle, List<ClientGoodsData>> m_DicFilter_Vehicle;

        /// <summary>
        /// 根据【类型】存储的【首饰】商品数据
        /// </summary>
        private Dictionary<MallFilter_Jewelry, List<ClientGoodsData>> m_DicFilter_Jewelry;

        /// <summary>
        /// 根据【类型】存储的【道具】商品数据
        /// </summary>
        private Dictionary<MallFilter_Props, List<ClientGoodsData>> m_DicFilter_Props;

        /// <summary>
        /// 根据【类型】存储的【特殊道具】商品数据
        /// </summary>
        private Dictionary<MallFilter_Special, List<ClientGoodsData>> m_DicFilter_Special;
        
        /// <summary>
        /// 根据【类型】存储的【非卖品】数据
        /// </summary>
        private Dictionary<MallFilter_NotForMale, List<ClientGoodsData>> m_DicFilter_NotForMale;

        /// <summary>
        /// 根据类型id【类型】存储的【国家类doot】数据
        /// </summary>
        private Dictionary<MallFilter_CountryType1, List<ClientGoodsData>> m_DicFilter_CountryType1;
        /// <summary>
        /// Animation-card config rows whose f_type is 2 or 4, rebuilt by InitData; AddInFilter
        /// finds a vehicle's row by f_item and reads f_player_count to choose the Single, Double or
        /// More bucket.
        /// </summary>
        List<Item_t_animation_card> listVehicleCard = new List<Item_t_animation_card>();
        /// <summary>
        /// 彩蛋数据，，保存在本地，第一次需要手动创建,检查item配置是否由更新通过新表或iskeepnew来检查新的是否添加进来
        /// </summary>
        private Dictionary<uint, bool> m_DicEasterEggs;
        /// <summary>
        /// Returns the IDs whose flag is still false, meaning not yet read. Before the first sync,
        /// or after CleanData has nulled the dictionary, it returns an empty list rather than
        /// failing.
        /// </summary>
        public List<uint> GetEasterEggsNewItemID()
        {
            var list = new List<uint>();
            if (m_DicEasterEggs == null)
                return list;
            foreach (var iter in m_DicEasterEggs)
            {
                if (!iter.Value)
                {
                    //有新物品
                    list.Add(iter.Key);
                }
            }
            return list;
        }
        
        /// <summary>
        /// 一些标识 是否初始化过
        /// </summary>
        private bool isInitData = false;
        /// <summary>
        /// 选中使用的优惠券ID 0 表示没有优惠券
        /// </summary>
        private uint m_selectCouponId = 0;
        /// <summary>
        /// 注册商城消息
        /// </summary>
        public void RegisterMessage()
        {
            // Reset to the default order on each registration, so a previous session's choice does
            // not carry over.
            CurrentSortType = eMallGoodsSortType.DefaultSort;
            // Every catalogue sync pushed by the server is routed to OnPushMsgMallAllGoodsInfo,
            // which fills the stores below.
            Common.AppInterface.ClientHandle.RegPushMsg_Mall_Sync(new Action<object>(OnPushMsgMallAllGoodsInfo));
            //消息处理
            Messenger.AddListener(MessengerEventDef.SwitchLineSuccess, CleanData);
        }

        public void RemoveMessage()
        {
            // Undoes the line-switch listener added in RegisterMessage.
            Messenger.RemoveListener(MessengerEventDef.SwitchLineSuccess, CleanData);
        }

        /// <summary>
        /// 清除所有商城数据
        /// </summary>
        public void ClearData()
        {
            // Public entry point to the same reset a line switch triggers; afterwards the filter
            // dictionaries are null until the next sync runs InitData again.
            CleanData();
        }

        public void Update()
        {
        }
    
        /// <summary>
        /// 阅读彩蛋物品
        /// </summary>
        /// <param name="itemId"></param>
        public void SaveEasterEggs(uint itemId)
        { 
            // Builds the saved string as "id,flag;" pairs, for example IDs 1001 and 1002 become
            // "1001,1;1002,1;". m_DicEasterEggs must already exist, that is InitData has run, or
            // Keys throws.
            StringBuilder stringBuilder = new StringBuilder();
          
            // Keys are copied to a list first because the loop writes into the dictionary, and
            // changing values while enumerating the live key collection is not allowed on all
            // runtimes. Every stored ID is set to true here, so after this call
            // GetEasterEggsNewItemID returns an empty list.
            var keys = m_DicEasterEggs.Keys.ToList();
            for (int i = 0; i < keys.Count; i++)
            {
                var id = keys[i];
                m_DicEasterEggs[id] = true;
                stringBuilder.AppendFormat("{0},{1};", id,
                    m_DicEasterEggs[id] ? 1 : 0);
            }

            // The PlayerPrefs key is the role ID followed by "EasterEggs", so each role on the
            // device keeps its own flags; ReadEasterEggs builds the same key.
            var roleKey = new StringBuilder();
            roleKey.Append(ClientPlayer.Singleton.RoleInfo.RoleID);
            roleKey.Append("EasterEggs");
            PlayerPrefs.SetString(roleKey.ToString(),stringBuilder.ToString());
            // Lets world-side listeners redraw their easter-egg markers now that the flags have
            // changed.
            Messenger.Broadcast(MessengerEventDef.Str_RefeshWorldEasterEggs);
        }

        /// <summary>
        /// Merges the saved flags with the candidate IDs from the latest sync. Saved pairs are kept
        /// only for IDs still in the list, and any listed ID with no saved pair starts as false
        /// (unread). Example: saved "5,1;9,0;" with list {5,7} gives 5→true and 7→false, while 9 is
        /// dropped and vanishes from PlayerPrefs on the next save.
        /// </summary>
        private void ReadEasterEggs(List<uint> list)
        {
            
            var roleKey = new StringBuilder();
            roleKey.Append(ClientPlayer.Singleton.RoleInfo.RoleID);
            roleKey.Append("EasterEggs");
            var str = PlayerPrefs.GetString(roleKey.ToString());
            // A saved string ends with ';', so the last piece is empty; it splits into a single
            // element and fails the Length > 1 test, which skips it. A missing key reads as "",
            // which skips the same way.
            var subS = str.Split(';');
            for (int i = 0, c = subS.Length; i < c; i++)
            {
                var keyValue = subS[i].Split(',');
                if (keyValue.Length > 1)
                {
                    var id = uint.Parse(keyValue[0]);
                    // Only a stored "1" counts as read; any other byte value loads as false.
                    var value = byte.Parse(keyValue[1]) == 1;
                    // The ContainsKey check keeps a duplicated ID in the saved string from
                    // throwing on Add, since the first pair read wins.
                    if (list.Contains(id) && !m_DicEasterEggs.ContainsKey(id))
                        m_DicEasterEggs.Add(id,value);
                }
            }
            // IDs in this sync that had no saved pair are added as unread, which is what makes
            // them show up as new.
            for (int i = 0, c = list.Count; i < c; i++)
            {
                if (!m_DicEasterEggs.ContainsKey(list[i]))
                    m_DicEasterEggs.Add(list[i],false);
            }
        }
        /// <summary>
        /// 商城购买 购物车物品类型 全局功能  刚进入游戏需要全局的购买
        /// </summary>
        /// <param name="type"></param>
        public void MallBuyGoods(OpenShoppingCartType type)
        {
            // Opens the wait overlay that OnMallBuyGoodsResHandle closes; the two-argument
            // overload does not open it, so callers passing their own onReturn manage the overlay
            // themselves.
            UIMessageMgr.ShowMsgWait(true, "");
            MallBuyGoods(type, OnMallBuyGoodsResHandle);
        }
        /// <summary>
        /// 优惠券ID
        /// </summary>
        public uint SelectCouponId
        {
            get { return m_selectCouponId; }
        }

        /// <summary>
        /// 设置优惠券ID
        /// </summary>
        /// <param name="couponId"></param>
        public void SetSelectCoupon(uint couponId)
        {
            // The ID is held until the next MallBuyGoods, which sends it and resets it to 0; gifts
            // sent through MallSendGoods never carry it.
            m_selectCouponId = couponId;
        }

        /// <summary>
        /// 商城购买 购物车物品类型
        /// </summary>
        /// <param name="type"></param>
        public void MallBuyGoods(OpenShoppingCartType type, Action<object> onReturn)
        {
           
            // Takes every cart entry for this cart type, but only entries with m_IsSelected set go
            // into the request.
            List<ShoppingCart_Goods> list = ShoppingCartData.Singleton.GetGoodsByType(type);
            GameMsg_C2S_Mall_Buy buyMsg = new GameMsg_C2S_Mall_Buy();
            //买不是赠送
            if (type == OpenShoppingCartType.BuyAll)
            {
                // Buy-type code by cart type: BuyAll→1, QuickBuy→2, QuickBuyAndUse→3, any other
                // type→0. The reply echoes this value back in m_nBuyType, and the success event
                // carries it to listeners.
                buyMsg.m_nBuyType = (byte) 1;
            }
            else if (type == OpenShoppingCartType.QuickBuy)
            {
                buyMsg.m_nBuyType = 2;
            } else if (type == OpenShoppingCartType.QuickBuyAndUse)
            {
                buyMsg.m_nBuyType = 3;
            }
            else
            {
                buyMsg.m_nBuyType = 0;
            }
            buyMsg.m_listItems = new List<BuyItem>();
            // The stats list is shared with MallSendGoods and is emptied at the start of every
            // request, so it only ever holds the gem spends of the latest request.
            GameHelper.buyGoodsDataForStats.Clear();
            for (int i = 0, c = list.Count; i < c; i++)
            {
                if (list[i].m_IsSelected)
                {
                    BuyItem buyItem = new BuyItem();
                    buyItem.m_nItemType = list[i].m_Goods.ItemData.ItemID;
                    buyItem.m_nCount = list[i].m_BuyCount;
                    buyItem.m_nCurrency = (byte) list[i].m_Goods.CurrencyType;
                    buyItem.m_nPriceType = (byte) list[i].m_PriceType;
                    ClientGoodsPrices gp = list[i].m_Goods.GetGoodsPrices(list[i].m_PriceType);
                    // Cost is the unit price of the chosen price type times the count, for example
                    // a price of 30 with m_BuyCount 3 gives m_nCost 90.
                    buyItem.m_nCost = gp.CurrentPrice*list[i].m_BuyCount;
                    buyMsg.m_listItems.Add(buyItem);
                    // Only gem-priced lines are recorded for the spend report sent after a
                    // successful reply; lines in other currencies are bought but not reported.
                    if (list[i].m_Goods.CurrencyType == MallCurrencyType.MallCurrencyType_Gem)
                    {
                        BuyGoodsDataForStat buyGoodsDataForStat = new BuyGoodsDataForStat();
                        buyGoodsDataForStat.buyItemIDs = buyItem.m_nItemType;
                        buyGoodsDataForStat.costCount = buyItem.m_nCost;
                        GameHelper.buyGoodsDataForStats.Add(buyGoodsDataForStat);
                    }
                }
            }

            // The coupon is copied into the request and then cleared right away, so it is used
            // once whether or not the server accepts the purchase.
            buyMsg.m_nCouponId = m_selectCouponId;
            m_selectCouponId = 0;
            Common.AppInterface.ClientHandle.SendMsg_Mall_Buy(buyMsg, onReturn);
        }

        /// <summary>
        /// Default reply handler for the one-argument MallBuyGoods. When a caller passes its own
        /// onReturn this handler is not run, so the recorded gem spends are neither reported nor
        /// cleared here and wait for the next request to clear them.
        /// </summary>
        private void OnMallBuyGoodsResHandle(object param)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            // The reply is cast with as; the code below reads m_nMsgCode straight away, so a reply
            // of another type would throw here.
            GameMsg_S2C_Mall_BuyRes msg = param as GameMsg_S2C_Mall_BuyRes;
            if (msg.m_nMsgCode != 0)
            {
                // A nonzero code is shown through the localization table, with the code's decimal
                // string as the key, and the purchase stops here without reporting any spend.
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null);
                Messenger.Broadcast(Str_OnMallBuyFailResHandle);
                return;
            }

            List<BuyGoodsDataForStat> list = GameHelper.buyGoodsDataForStats;
            for (int i = 0; i < list.Count; i++)
            {
                // Each recorded gem line is reported as a virtual-currency spend, passing its
                // cost, the fixed string "3" and the item ID as text.
                AnalysisManager.FireBaseVirtual(AnalysisEventType.SPEND_VIRTUAL_SURRENCY, list[i].costCount,"3" , list[i].buyItemIDs.ToString());
            }
            GameHelper.buyGoodsDataForStats.Clear();
            
            // Listeners receive the buy type echoed by the server, so they can tell a quick buy
            // (2) or quick buy-and-use (3) from a full cart purchase (1).
            Messenger<byte>.Broadcast(Str_OnMallBuyResHandle, msg.m_nBuyType);
        }


        /// <summary>
        /// 商城赠送 购物车物品类型
        /// </summary>
        /// <param name="roleID"></param>
        /// <param name="type"></param>
        public void MallSendGoods(uint roleID, OpenShoppingCartType type)
        {
            // Builds the same per-item entries as MallBuyGoods but addressed to the target role
            // and without a buy type or coupon.
            List<ShoppingCart_Goods> list = ShoppingCartData.Singleton.GetGoodsByType(type);
            GameMsg_C2S_Mall_Send sendMsg = new GameMsg_C2S_Mall_Send();
            sendMsg.m_nTargetRoleID = roleID;
            sendMsg.m_listItems = new List<BuyItem>();
            GameHelper.buyGoodsDataForStats.Clear();
            for (int i = 0, c = list.Count; i < c; i++)
            {
                if (list[i].m_IsSelected)
                {
                    BuyItem buyItem = new BuyItem();
                    buyItem.m_nItemType = list[i].m_Goods.ItemData.ItemID;
                    buyItem.m_nCount = list[i].m_BuyCount;
                    buyItem.m_nCurrency = (byte) list[i].m_Goods.CurrencyType;
                    buyItem.m_nPriceType = (byte) list[i].m_PriceType;
                    ClientGoodsPrices gp = list[i].m_Goods.GetGoodsPrices(list[i].m_PriceType);
                    buyItem.m_nCost = gp.CurrentPrice*list[i].m_BuyCount;
                    sendMsg.m_listItems.Add(buyItem);
                    if (list[i].m_Goods.CurrencyType == MallCurrencyType.MallCurrencyType_Gem)
                    {
                        BuyGoodsDataForStat buyGoodsDataForStat = new BuyGoodsDataForStat();
                        buyGoodsDataForStat.buyItemIDs = buyItem.m_nItemType;
                        buyGoodsDataForStat.costCount = buyItem.m_nCost;
                        GameHelper.buyGoodsDataForStats.Add(buyGoodsDataForStat);
                    }
                }
            }

            // The wait overlay opens only after the request is built and is closed by
            // OnMallSendGoodsResHandle.
            UIMessageMgr.ShowMsgWait(true, "");
            Common.AppInterface.ClientHandle.SendMsg_Mall_Send(sendMsg, OnMallSendGoodsResHandle);
        }

        private void OnMallSendGoodsResHandle(object param)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            GameMsg_S2C_Mall_SendRes msg = param as GameMsg_S2C_Mall_SendRes;
            if (msg.m_nMsgCode != 0)
            {
                // Unlike a failed purchase, a failed gift broadcasts no event; callers only see
                // the message box.
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null);
                return;
            }

            // Same spend report as a purchase: every gem-priced line of the gift is sent with the
            // fixed string "3".
            List<BuyGoodsDataForStat> list = GameHelper.buyGoodsDataForStats;
            for (int i = 0; i < list.Count; i++)
            {
                AnalysisManager.FireBaseVirtual(AnalysisEventType.SPEND_VIRTUAL_SURRENCY, list[i].costCount,"3",list[i].buyItemIDs.ToString());
            }
            GameHelper.buyGoodsDataForStats.Clear();
                
            Messenger.Broadcast(Str_OnMallSendResHandle);
        }

        /// <summary>
        /// 续租
        /// </summary>
        public void MallGoodsRenew(ClientItemData renewItem, ClientGoodsData goods, int index)
        {
        }
        /// <summary>
        /// 根据id获取物品
        /// </summary>
        /// <param name="itemID"></param>
        /// <returns></returns>
        public ClientGoodsData GetGoodsByID(uint itemID)
        {
            // Returns null when no goods item with that ItemID has been synced, including after
            // CleanData has emptied the store.
            ClientGoodsData data = null;
           if( m_DicAllGoods.TryGetValue(itemID,out data))
           {
               return data;
           }
            return null;
        }

        #region 内部逻辑
        /// <summary>
        /// 接受商城更新推送消息
        /// </summary>
        /// <param name="param"></param>
        private void OnPushMsgMallAllGoodsInfo(object param)
        {
            // The first sync, or the first one after CleanData, builds the filter dictionaries
            // before any goods item is routed into them.
            GameMsg_S2C_Mall_Sync msg = param as GameMsg_S2C_Mall_Sync;
            if (!isInitData)
            {
                InitData();
            }

            ClientGoodsData clientGoodsData = null;
            // Collects the IDs for the easter-egg flags: goods marked IsNew that also have a key
            // in the quest-condition config, each ID listed at most once.
            List<uint> easterEggsList= new List<uint>();
            for (int i = 0; i < msg.m_listData.Count; i++)
            {
                //创建道具数据
                clientGoodsData = ClientGoodsData.Create(msg.m_listData[i]);
                if (clientGoodsData.IsNew && Config_t_quest_condition.Singleton.ContainsKey(clientGoodsData.ItemID) && !easterEggsList.Contains(clientGoodsData.ItemID))
                    easterEggsList.Add(clientGoodsData.ItemID);
                //存储所有的商品数据
                m_DicAllGoods.Add(clientGoodsData.ItemID, clientGoodsData);
                //根据多个类型分类商品数据
                AddInFilter(clientGoodsData);
            }
            // Runs after the loop so the saved flags are merged against the full candidate list of
            // this sync.
            ReadEasterEggs(easterEggsList);
        }

        /// <summary>
        /// 初始化数据，只创建尚未创建的字典
        /// </summary>
        private void InitData()
        {
            // Each dictionary is created only when null, so calling this again keeps any data that
            // already exists, while CleanData's nulling makes the next call rebuild them.
            isInitData = true;
            
            if (m_DicAllGoods == null)
            {
                m_DicAllGoods = new Dictionary<uint, ClientGoodsData>();
            }
            
            if (m_DicFilter_Recommend == null)
            {
                m_DicFilter_Recommend =
                    new Dictionary<MallFilter_Recommend, List<ClientGoodsData>>(
                        ItemCommonDef.MallFilterRecommendEnumComparer);
                // Every bucket is pre-filled with an empty list so AddInFilter and the getters can
                // index by key without a ContainsKey check. A key outside a loop's range would
                // throw KeyNotFoundException there, so each range must cover every key used later;
                // here Recommend runs Hot through Max inclusive.
                for (MallFilter_Recommend i = MallFilter_Recommend.Hot; i <= MallFilter_Recommend.Max; ++i)
                {
                    m_DicFilter_Recommend.Add(i, new List<ClientGoodsData>());
                }
            }

            if (m_DicFilter_Clothing == null)
            {
                m_DicFilter_Clothing =
                    new Dictionary<MallFilter_Clothing, List<ClientGoodsData>>(ItemCommonDef.MallFilterClothEnumComparer);
                for (MallFilter_Clothing i = MallFilter_Clothing.Hair; i <= MallFilter_Clothing.Leginseam; ++i)
                {
                    m_DicFilter_Clothing.Add(i, new List<ClientGoodsData>());
                }
            }

            if (m_DicFilter_Vehicle == null)
            {
                m_DicFilter_Vehicle =
                    new Dictionary<MallFilter_Jewelry_Vehicle, List<ClientGoodsData>>(
                        ItemCommonDef.MallFilterVehicleEnumComparer);
                for (MallFilter_Jewelry_Vehicle i = MallFilter_Jewelry_Vehicle.Single; i <= MallFilter_Jewelry_Vehicle.All; ++i)
                {
                    m_DicFilter_Vehicle.Add(i, new List<ClientGoodsData>());
                }
            }

            if (m_DicFilter_Jewelry == null)
            {
                m_DicFilter_Jewelry =
                    new Dictionary<MallFilter_Jewelry, List<ClientGoodsData>>(ItemCommonDef.MallFilterJewelryEnumComparer);
                for (MallFilter_Jewelry i = MallFilter_Jewelry.Vehicle; i <= MallFilter_Jewelry.Scrawl; ++i)
                {
                    m_DicFilter_Jewelry.Add(i, new List<ClientGoodsData>());
                }
            }

            if (m_DicFilter_Props == null)
            {
                m_DicFilter_Props =
                    new Dictionary<MallFilter_Props, List<ClientGoodsData>>(ItemCommonDef.MallFilterPropsEnumComparer);
                // This range excludes Max, unlike the inclusive Recommend loop above; every value
                // from GiftBag up to but not including Max gets a list.
                for (MallFilter_Props i = MallFilter_Props.GiftBag; i < MallFilter_Props.Max; ++i)
                {
                    m_DicFilter_Props.Add(i, new List<ClientGoodsData>());
                }
            }

            if (m_DicFilter_Special == null)
            {
                m_DicFilter_Special =
                    new Dictionary<MallFilter_Special, List<ClientGoodsData>>(ItemCommonDef.MallFilterEquipEnumComparer);
                for (MallFilter_Special i = MallFilter_Special.All; i <= MallFilter_Special.TeayEgg; ++i)
                {
                    m_DicFilter_Special.Add(i, new List<ClientGoodsData>());
                }
            }

            if (m_DicFilter_NotForMale == null)
            {
                m_DicFilter_NotForMale =
                    new Dictionary<MallFilter_NotForMale, List<ClientGoodsData>>(
                        ItemCommonDef.MallFilterNotForMaleEnumComparer);
                for (MallFilter_NotForMale i = MallFilter_NotForMale.Clothing; i <= MallFilter_NotForMale.All; ++i)
                {
                    m_DicFilter_NotForMale.Add(i, new List<ClientGoodsData>());
                }
            }

            if (m_DicFilter_CountryType1 == null)
            {
                m_DicFilter_CountryType1 = new Dictionary<MallFilter_CountryType1, List<ClientGoodsData>>();
                // This dictionary is built with the default comparer, while the other filter
                // dictionaries take a comparer from ItemCommonDef; the keys are every value from
                // Japanese up to but not including Max.
                for (MallFilter_CountryType1 i = MallFilter_CountryType1.Japanese; i < MallFilter_CountryType1.Max; ++i)
                {
                    m_DicFilter_CountryType1.Add(i, new List<ClientGoodsData>());
                }
            }

            if (m_DicEasterEggs == null)
            {
                m_DicEasterEggs = new Dictionary<uint, bool>();
            }

            // Rebuilt from config on every InitData call, replacing the previous list rather than
            // adding to it.
            listVehicleCard = Array.FindAll(Config_t_animation_card.Singleton.Array,
                item => item.f_type == 2 || item.f_type == 4).ToList();
        }

        private void CleanData()
        {
            // Clearing the flag makes the next sync call InitData, which recreates the
            // dictionaries nulled below.
            isInitData = false;
            if (m_DicAllGoods != null)
            {
                // The goods store is emptied but keeps its instance, so GetGoodsByID and the name
                // searches still work on an empty store instead of failing.
                m_DicAllGoods.Clear();
            }

            if (m_DicFilter_Recommend != null)
            {
                m_DicFilter_Recommend.Clear();
            }

            // Nulled after clearing; until the next sync, getters that index this or the other
            // nulled dictionaries throw NullReferenceException, so they may only be called once a
            // sync has arrived.
            m_DicFilter_Recommend = null;

            if (m_DicFilter_Clothing != null)
            {
                m_DicFilter_Clothing.Clear();
            }

            m_DicFilter_Clothing = null;

            if (m_DicFilter_Vehicle != null)
            {
                m_DicFilter_Vehicle.Clear();
            }

            m_DicFilter_Vehicle = null;

            if (m_DicFilter_Jewelry != null)
            {
                m_DicFilter_Jewelry.Clear();
            }

            m_DicFilter_Jewelry = null;

            if (m_DicFilter_Props != null)
            {
                m_DicFilter_Props.Clear();
            }

            m_DicFilter_Props = null;

            if (m_DicFilter_Special != null)
            {
                m_DicFilter_Special.Clear();
            }

            m_DicFilter_Special = null;

            if (m_DicFilter_NotForMale != null)
            {
                m_DicFilter_NotForMale.Clear();
            }

            m_DicFilter_NotForMale = null;
            if (m_DicFilter_CountryType1 != null)
            {
                m_DicFilter_CountryType1.Clear();
            }

            m_DicFilter_CountryType1 = null;
            if (m_DicEasterEggs != null)
            {
                m_DicEasterEggs.Clear();
            }

            // Nulling the flags makes GetEasterEggsNewItemID return empty; SaveEasterEggs needs a
            // sync to run first.
            m_DicEasterEggs = null;
        }
        
        /// <summary>
        /// 将数据按默认规则排序
        /// </summary>
        private void SortFilterData()
        {
            // Sorts each bucket in place with the default comparer. Every loop stops before its
            // upper bound, so for example the Clothing loop sorts Hair up to but not including
            // All.
            MallGoodsComparer comparer = new MallGoodsComparer();
            for (MallFilter_Recommend i = MallFilter_Recommend.Hot; i < MallFilter_Recommend.Max; ++i)
            {
                m_DicFilter_Recommend[i].Sort(comparer);
            }

            for (MallFilter_Clothing i = MallFilter_Clothing.Hair; i < MallFilter_Clothing.All; ++i)
            {
                m_DicFilter_Clothing[i].Sort(comparer);
            }

            for (MallFilter_Jewelry i = MallFilter_Jewelry.Face; i < MallFilter_Jewelry.Scrawl; ++i)
            {
                m_DicFilter_Jewelry[i].Sort(comparer);
            }


            for (MallFilter_Props i = MallFilter_Props.GiftBag; i < MallFilter_Props.Other; ++i)
            {
                m_DicFilter_Props[i].Sort(comparer);
            }

            for (MallFilter_Special i = MallFilter_Special.All; i < MallFilter_Special.TeayEgg; ++i)
            {
                m_DicFilter_Special[i].Sort(comparer);
            }

            for (MallFilter_NotForMale i = MallFilter_NotForMale.Clothing; i < MallFilter_NotForMale.All; ++i)
            {
                m_DicFilter_NotForMale[i].Sort(comparer);
            }
        }
        /// <summary>
        /// 将一个商品归类
        /// 分类逻辑 先判断一级类型（物品、消耗道具）
        /// 然后在判断二级类型 1：物品（服饰、首饰、载具）服饰：根据物品不同部位区分类型 2：消耗道具就不区分
        /// </summary>
        /// <param name="goods"></param>
        private void AddInFilter(ClientGoodsData goods)
        {
            //推荐
            if (!goods.IsNotForSale)
            {
                // For-sale goods go to the Hot recommendation bucket if hot, new, or discounted
                // without the gift display flag; a discounted item with IsShowGift set needs IsHot
                // or IsNew to get in.
                if (goods.IsHot || goods.IsNew || (goods.IsDiscount && !goods.IsShowGift))
                {
                    m_DicFilter_Recommend[MallFilter_Recommend.Hot].Add(goods);
                }
            }

            #region 国家

            // Country 1 goes to the Japanese bucket and 2 to the Korea bucket; any other value,
            // including the 0 that the general getters require, adds to no country bucket.
            if (goods.Country == 1)
            {
                m_DicFilter_CountryType1[MallFilter_CountryType1.Japanese].Add(goods);
            }

            if (goods.Country == 2)
            {
                m_DicFilter_CountryType1[MallFilter_CountryType1.Korea].Add(goods);
            }

            #endregion
            ClientItemData item = goods.ItemData;

            // The chain below is exclusive: a goods item lands in exactly one of not-for-sale,
            // clothing, vehicle, jewelry or expendable, tested in that order, or in none. Example:
            // a discounted coat without the gift flag ends up in Recommend.Hot, Clothing.All and
            // Clothing.Coat.
            if (goods.IsNotForSale)
            {
                //非卖品
                m_DicFilter_NotForMale[MallFilter_NotForMale.All].Add(goods);

                if (item.IsNewClothByBag())
                {
                    m_DicFilter_NotForMale[MallFilter_NotForMale.Clothing].Add(goods);
                }
                else if (item.IsNewJewelryByBag())
                {
                    m_DicFilter_NotForMale[MallFilter_NotForMale.Jewelry].Add(goods);
                }
                else if (item.IsNewBagExpandable())
                {
                    m_DicFilter_NotForMale[MallFilter_NotForMale.Props].Add(goods);
                }
                
            }
            //判断是否是服装，和其他类型逻辑不一样
            else if (item.IsNewClothByBag())
            {
                // Clothing.All receives every clothing item; the part checks below add it to at
                // most one more bucket, and a part matching none of them stays in All only.
                m_DicFilter_Clothing[MallFilter_Clothing.All].Add(goods);
                if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Hair))
                {
                    m_DicFilter_Clothing[MallFilter_Clothing.Hair].Add(goods);
                }
                else if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Coat))
                {
                    m_DicFilter_Clothing[MallFilter_Clothing.Coat].Add(goods);
                }
                else if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Pants))
                {
                    m_DicFilter_Clothing[MallFilter_Clothing.Pants].Add(goods);
                }
                else if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.AllBody)
                         || item.IsCloth3rdType_ByType(ItemCloth_3rdType.UpBody)
                         || item.IsCloth3rdType_ByType(ItemCloth_3rdType.All)
                )
                {
                    // Whole-body, upper-body and the generic All part type are grouped together
                    // under Suit.
                    m_DicFilter_Clothing[MallFilter_Clothing.Suit].Add(goods);
                }
                else if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Shoes)
                         || item.IsCloth3rdType_ByType(ItemCloth_3rdType.Socks)
                )
                {
                    m_DicFilter_Clothing[MallFilter_Clothing.Leginseam].Add(goods);
                }
                else if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Gloves))
                {
                    m_DicFilter_Clothing[MallFilter_Clothing.Gloves].Add(goods);
                }
            }
            else if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Vehicle))
            {
                // Vehicle.All gets every vehicle. The seat bucket comes from the matching
                // animation card: f_player_count 1 → Single, 2 → Double, 3 or more → More. With no
                // card, or a count of 0, the vehicle stays in All only.
                m_DicFilter_Vehicle[MallFilter_Jewelry_Vehicle.All].Add(goods);
                var cardData = listVehicleCard.Find(s=>s.f_item == item.ItemID);
                if (cardData!=null)
                {
                    if (cardData.f_player_count == 1)
                    {
                        m_DicFilter_Vehicle[MallFilter_Jewelry_Vehicle.Single].Add(goods);
                    }
                    else if (cardData.f_player_count == 2)
                    {
                        m_DicFilter_Vehicle[MallFilter_Jewelry_Vehicle.Double].Add(goods);
                    }
                    else if (cardData.f_player_count > 2)
                    {
                        m_DicFilter_Vehicle[MallFilter_Jewelry_Vehicle.More].Add(goods);
                    }
                }
                
            }
            else if (item.IsNewJewelryByBag())
            {
                // The Scrawl bucket receives every jewelry item and so acts as the category-wide
                // list; the checks below add at most one part bucket.
                m_DicFilter_Jewelry[MallFilter_Jewelry.Scrawl].Add(goods);
                if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Face))
                {
                    m_DicFilter_Jewelry[MallFilter_Jewelry.NoseAndEars].Add(goods);
                }
                else if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Wing))
                {
                    m_DicFilter_Jewelry[MallFilter_Jewelry.Back].Add(goods);
                }
                else if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Top)
                         || item.IsCloth3rdType_ByType(ItemCloth_3rdType.Finish)
                )
                {
                    m_DicFilter_Jewelry[MallFilter_Jewelry.Hat].Add(goods);
                }
                else if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftHand)
                         || item.IsCloth3rdType_ByType(ItemCloth_3rdType.RightHand)
                         || item.IsCloth3rdType_ByType(ItemCloth_3rdType.Sp_LeftHand)
                         || item.IsCloth3rdType_ByType(ItemCloth_3rdType.Sp_RightHand)
                         || item.IsCloth3rdType_ByType(ItemCloth_3rdType.Ring)
                         || item.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftBangle)
                         || item.IsCloth3rdType_ByType(ItemCloth_3rdType.RightBangle)
                )
                {
                    m_DicFilter_Jewelry[MallFilter_Jewelry.Arms].Add(goods);
                }
                else if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Skin)
                         || item.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftShoulder)
                         || item.IsCloth3rdType_ByType(ItemCloth_3rdType.RightShoulder)
                         || item.IsCloth3rdType_ByType(ItemCloth_3rdType.Necklace)
                         || item.IsCloth3rdType_ByType(ItemCloth_3rdType.Tail)
                         || item.IsCloth3rdType_ByType(ItemCloth_3rdType.Leglet)
                )
                {
                    m_DicFilter_Jewelry[MallFilter_Jewelry.Skin].Add(goods);
                }else if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Badge)
                          || (GameDefine.IsTrackOpen && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Track))
                          || (GameDefine.IsMotionOpen && (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Motion_Walk)
                                                          || item.IsCloth3rdType_ByType(ItemCloth_3rdType.Motion_Run)
                                                          || item.IsCloth3rdType_ByType(ItemCloth_3rdType.Motion_Fly))
                                                          ))
                {
                    m_DicFilter_Jewelry[MallFilter_Jewelry.ExpressionAndAnimation].Add(goods);
                }
                
            }
            else if (item.IsExpandable())
            {
                //对应推荐
                if (goods.IsShowGift)
                {
                    m_DicFilter_Recommend[MallFilter_Recommend.Gift].Add(goods);
                }
                else
                {
                    // Props.Other collects every non-gift expendable; the chain below adds at most
                    // one specific bucket based on the second-level type.
                    m_DicFilter_Props[MallFilter_Props.Other].Add(goods);

                    if (item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Packet))
                    {
                        m_DicFilter_Props[MallFilter_Props.GiftBag].Add(goods);
                    }
                    else if (item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Material))
                    {
                        m_DicFilter_Props[MallFilter_Props.Consumable].Add(goods);
                    }
                    else if (item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.SpiritExp)
                             || item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.SpiritFood)
                             || item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.SpiritChip)
                    )
                    {
                        m_DicFilter_Props[MallFilter_Props.Spill].Add(goods);
                    }
                    else if (item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Social)
                             || item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Present)
                    )
                    {
                        m_DicFilter_Props[MallFilter_Props.Social].Add(goods);
                    }
                    else if (item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.CurrencyOther)
                             || item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Other)
                    )
                    {
                        m_DicFilter_Props[MallFilter_Props.Coins].Add(goods);
                    }
                    else if (item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyFood))
                    {
                        m_DicFilter_Props[MallFilter_Props.FoodAndCookies].Add(goods);
                    }
                    else if (item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyLucky))
                    {
                        m_DicFilter_Props[MallFilter_Props.BabyToys].Add(goods);
                    }
                    else if (item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyTool))
                    {
                        m_DicFilter_Props[MallFilter_Props.BabyHygiene].Add(goods);
                    }
                    else if (item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyGod))
                    {
                        m_DicFilter_Props[MallFilter_Props.BabyBody].Add(goods);
                    }
                    else if (item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyNative))
                    {
                        m_DicFilter_Props[MallFilter_Props.BabyBrith].Add(goods);
                    }
                }
            }
        }
        #endregion

        #region 商品提供给显示的接口

        /// <summary>
        /// 获取推荐界面物品数据 类型为MallFilter_Recommend.Max时返回空列表
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<ClientGoodsData> GetRecommendGoods(MallFilter_Recommend type, Sex_Type sexType, bool baby = false)
        {
            // Returns a new list, empty for Max. A goods item passes when it matches the sex,
            // IsShow is set, its baby flag equals the argument, it is in sale time at the saved
            // server time, Country is 0 and it is not a BabyGift; the inner test already requires
            // sale time, so the Gift-type test adds nothing beyond it.
            List<ClientGoodsData> list = new List<ClientGoodsData>();
            if (type != MallFilter_Recommend.Max)
            {
                uint serverTime = (uint) ClientPlayer.Singleton.SavedServerTime;
                List<ClientGoodsData> listGoods = m_DicFilter_Recommend[type];
                for (int i = 0, c = listGoods.Count; i < c; i++)
                {
                    if ((listGoods[i].ItemData.ComparedToSex(sexType) && listGoods[i].IsShow) &&
                        listGoods[i].ItemData.Isbaby == baby)
                    {
                        if (type != MallFilter_Recommend.Gift || listGoods[i].IsInSellTime(serverTime))
                        {
                            // BabyGift goods are left out here and returned only by
                            // GetBabyGiftGoods, so the two lists from the same bucket never
                            // overlap.
                            if (!listGoods[i].ItemData.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyGift) &&
                                listGoods[i].Country == 0 && listGoods[i].IsInSellTime(serverTime))
                            {
                                list.Add(listGoods[i]);
                            }
                        }
                    }
                }
            }

            return list;
        }
        
        /// <summary>
        /// 获取宝宝礼包物品数据 类型为MallFilter_Recommend.Max时返回空列表
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<ClientGoodsData> GetBabyGiftGoods(MallFilter_Recommend type, Sex_Type sexType, bool baby = false)
        {
            // Same bucket scan as GetRecommendGoods but keeps only BabyGift goods in sale time;
            // there is no Country test, so country-specific baby gifts are included.
            List<ClientGoodsData> list = new List<ClientGoodsData>();
            if (type != MallFilter_Recommend.Max)
            {
                uint serverTime = (uint) ClientPlayer.Singleton.SavedServerTime;
                List<ClientGoodsData> listGoods = m_DicFilter_Recommend[type];
                for (int i = 0, c = listGoods.Count; i < c; i++)
                {
                    if ((listGoods[i].ItemData.ComparedToSex(sexType) && listGoods[i].IsShow) &&
                        listGoods[i].ItemData.Isbaby == baby)
                    {
                        if (type != MallFilter_Recommend.Gift || listGoods[i].IsInSellTime(serverTime))
                        {
                            if (listGoods[i].ItemData.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyGift) &&
                                listGoods[i].IsInSellTime(serverTime))
                            {
                                list.Add(listGoods[i]);
                            }
                        }
                    }
                }
            }

            return list;
        }
        /// <summary>
        /// 获取国家数据 type2国家大类 type1国家小类
        /// </summary>
        /// <returns></returns>
        public List<ClientGoodsData> GetCountryGoods(MallFilter_CountryType2 type2, MallFilter_CountryType1 type1,
            Sex_Type sexType, bool baby = false)
        {
            // type2 picks gifts or normal goods and type1 picks the country bucket. Only entries
            // whose Country byte equals type1's numeric value survive, and AddInFilter fills the
            // Japanese bucket from Country 1 and Korea from 2, so the enum values and the country
            // codes must line up or the list comes back empty.
            List<ClientGoodsData> list = new List<ClientGoodsData>();
            if (type2 != MallFilter_CountryType2.Max)
            {
                uint serverTime = (uint) ClientPlayer.Singleton.SavedServerTime;
                List<ClientGoodsData> listGoods = m_DicFilter_CountryType1[type1];
                for (int i = 0, c = listGoods.Count; i < c; i++)
                {
                    if ((listGoods[i].ItemData.ComparedToSex(sexType) && listGoods[i].IsShow) &&
                        listGoods[i].ItemData.Isbaby == baby && listGoods[i].Country == (byte) type1)
                    {
                        // The gift and normal tests split the bucket on IsShowGift, so any goods
                        // item lands in exactly one of the two lists; other type2 values that are
                        // not Max return an empty list.
                        if (type2 == MallFilter_CountryType2.Gift && listGoods[i].IsShowGift &&
                            listGoods[i].IsInSellTime(serverTime))
                        {
                            list.Add(listGoods[i]);
                        }

                        if (type2 == MallFilter_CountryType2.Normal && !listGoods[i].IsShowGift &&
                            listGoods[i].IsInSellTime(serverTime))
                        {
                            list.Add(listGoods[i]);
                        }
                    }
                }
            }


            return list;
        }

        /// <summary>
        /// 获取服装数据
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<ClientGoodsData> GetClothingGoodsByType(MallFilter_Clothing type, Sex_Type sexType,
            bool baby = false)
        {
            // Country must be 0, so goods in a country bucket are left out of the general clothing
            // listing even when they fit the part.
            List<ClientGoodsData> list = new List<ClientGoodsData>();
            uint serverTime = (uint) ClientPlayer.Singleton.SavedServerTime;
            List<ClientGoodsData> listGoods = m_DicFilter_Clothing[type];
            for (int i = 0, c = listGoods.Count; i < c; i++)
            {
                if ((listGoods[i].ItemData.ComparedToSex(sexType) && listGoods[i].IsShow) &&
                    listGoods[i].ItemData.Isbaby == baby && listGoods[i].Country == 0 && listGoods[i].IsInSellTime(serverTime))
                {
                    list.Add(listGoods[i]);
                }
            }

            return list;
        }

        /// <summary>
        /// 获取首饰数据
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<ClientGoodsData> GetJewelryGoodsByType(MallFilter_Jewelry type, Sex_Type sexType,
            bool baby = false)
        {
            List<ClientGoodsData> list = new List<ClientGoodsData>();
            uint serverTime = (uint) ClientPlayer.Singleton.SavedServerTime;
            // Filtering runs in two passes, FindAll for IsShow and the baby flag and then the loop
            // for sex, Country 0 and sale time; the result matches the single-pass checks of the
            // clothing getter.
            List<ClientGoodsData> listGoods =
                m_DicFilter_Jewelry[type].FindAll(s => s.IsShow && s.ItemData.Isbaby == baby);
            for (int i = 0, c = listGoods.Count; i < c; i++)
            {
                if (listGoods[i].ItemData.ComparedToSex(sexType) && listGoods[i].Country == 0 &&
                    listGoods[i].IsInSellTime(serverTime))
                {
                    list.Add(listGoods[i]);
                }
            }
            return list;
        }

        /// <summary>
        /// 获取道具数据
        /// </summary>
        /// <returns></returns>
        public List<ClientGoodsData> GetPropsGoodsByType(MallFilter_Props type, Sex_Type sexType, bool baby = false)
        {
            List<ClientGoodsData> list = new List<ClientGoodsData>();
            uint serverTime = (uint) ClientPlayer.Singleton.SavedServerTime;
            // Same two-pass filter as the jewelry getter; gift expendables never reach any Props
            // bucket, so they never appear here.
            List<ClientGoodsData> listGoods =
                m_DicFilter_Props[type].FindAll(s => s.IsShow && s.ItemData.Isbaby == baby);
            for (int i = 0, c = listGoods.Count; i < c; i++)
            {
                if (listGoods[i].ItemData.ComparedToSex(sexType) && listGoods[i].Country == 0 &&
                    listGoods[i].IsInSellTime(serverTime))
                {
                    list.Add(listGoods[i]);
                }
            }
            return list;
        }
        /// <summary>
        /// 获取载具数据
        /// </summary>
        /// <returns></returns>
        public List<ClientGoodsData> GetVehicleGoodsByType(MallFilter_Jewelry_Vehicle type, Sex_Type sexType, bool baby = false)
        {
            List<ClientGoodsData> list = new List<ClientGoodsData>();
            uint serverTime = (uint) ClientPlayer.Singleton.SavedServerTime;
            // Same two-pass filter; a vehicle with no card row can only be found through the All
            // type.
            List<ClientGoodsData> listGoods =
                m_DicFilter_Vehicle[type].FindAll(s => s.IsShow && s.ItemData.Isbaby == baby);
            for (int i = 0, c = listGoods.Count; i < c; i++)
            {
                if (listGoods[i].ItemData.ComparedToSex(sexType) && listGoods[i].Country == 0 &&
                    listGoods[i].IsInSellTime(serverTime))
                {
                    list.Add(listGoods[i]);
                }
            }
            return list;
        }


        /// <summary>
        /// 获取非卖品数据
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<ClientGoodsData> GetNotSaleGoodsByType(MallFilter_NotForMale type, Sex_Type sexType,
            bool baby = false)
        {
            List<ClientGoodsData> list = new List<ClientGoodsData>();
            uint serverTime = (uint) ClientPlayer.Singleton.SavedServerTime;
            // Same tests as GetClothingGoodsByType applied to a not-for-sale bucket; note that the
            // All bucket holds every not-for-sale item, including ones in no sub-bucket.
            List<ClientGoodsData> listGoods = m_DicFilter_NotForMale[type];
            for (int i = 0, c = listGoods.Count; i < c; i++)
            {
                if ((listGoods[i].ItemData.ComparedToSex(sexType) && listGoods[i].IsShow) &&
                    listGoods[i].ItemData.Isbaby == baby && listGoods[i].Country == 0 &&
                    listGoods[i].IsInSellTime(serverTime))
                {
                    list.Add(listGoods[i]);
                }
            }

            return list;
        }

        /// <summary>
        /// 检测非卖品列表是否有已解锁的物品
        /// </summary>
        /// <param name="sexType"></param>
        /// <param name="baby"></param>
        /// <returns></returns>
        public bool CheckNotSaleIsHasGoods(Sex_Type sexType,
            bool baby = false)
        {
            uint serverTime = (uint) ClientPlayer.Singleton.SavedServerTime;
            // Scans every not-for-sale bucket, All included, and returns true at the first goods
            // item that passes the same tests as GetNotSaleGoodsByType; false means every bucket
            // has nothing showable for this sex and baby flag right now.
            foreach (var goodsList in m_DicFilter_NotForMale)
            {
                List<ClientGoodsData> listGoods = goodsList.Value;
                for (int i = 0, c = listGoods.Count; i < c; i++)
                {
                    if ((listGoods[i].ItemData.ComparedToSex(sexType) && listGoods[i].IsShow) &&
                        listGoods[i].ItemData.Isbaby == baby && listGoods[i].Country == 0 &&
                        listGoods[i].IsInSellTime(serverTime))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 排序 按照商品的类型 道具数据的排序
        /// </summary>
        /// <param name="list"></param>
        public void SortGoodsByType(ref List<ClientGoodsData> list, eMallGoodsSortType type)
        {
            // Sorts the caller's list in place; a type with no case leaves the order unchanged.
            switch (type)
            {
                case eMallGoodsSortType.DefaultSort:
                    list.Sort(new MallGoodsComparer());
                    break;
                case eMallGoodsSortType.DiscountFirst:
                    list.Sort(new MallGoodsComparerByDiscountFirst());
                    break;
                case eMallGoodsSortType.GemFirst:
                    // Orders by the ascending numeric value of CurrencyType and then by SortIndex
                    // within each currency.
                    list.Sort((a, b) => { 
                        if (a.CurrencyType != b.CurrencyType)
                        {
                            return a.CurrencyType.CompareTo(b.CurrencyType);
                        }

                        return a.SortIndex.CompareTo(b.SortIndex);

                    });
                    break;
                case eMallGoodsSortType.PtFirst:
                    // Pt-priced goods come first, then the remaining currencies by ascending enum
                    // value, with SortIndex as the tie-break. Example: a Pt item against a Gold
                    // item returns -1, so the Pt item goes first whatever their SortIndex values.
                    list.Sort((a, b) => { 
                        if (a.CurrencyType != b.CurrencyType)
                        {
                            if (a.CurrencyType == MallCurrencyType.MallCurrencyType_Pt)
                            {
                                return -1;
                            }
                            if (b.CurrencyType == MallCurrencyType.MallCurrencyType_Pt)
                            {
                                return 1;
                            }
                            return a.CurrencyType.CompareTo(b.CurrencyType);
                        }

                        return a.SortIndex.CompareTo(b.SortIndex);

                    });
                    break;
                case eMallGoodsSortType.GoldFirst:
                    // Same scheme as PtFirst with Gold pulled to the front.
                    list.Sort((a, b) => { 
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

                        return a.SortIndex.CompareTo(b.SortIndex);

                    });
                    break;
                case eMallGoodsSortType.PriceHighToLow:
                    list.Sort(new MallGoodsComparerByPriceHighToLow());
                    break;
                case eMallGoodsSortType.PriceLowToHigh:
                    list.Sort(new MallGoodsComparerByPriceLowToHigh());
                    break;
                case eMallGoodsSortType.ItemIsNew:
                    list.Sort(new MallGoodsComparerByIsNew());
                    break;
                case eMallGoodsSortType.Populer:
                    // Tiers in order: hot items, then new items, then the rest grouped by
                    // ascending CurrencyType; inside each tier the order is by SortIndex. An item
                    // that is both hot and new ranks only in the hot tier.
                    list.Sort((a, b) =>
                    {
                        if (a.IsHot != b.IsHot)
                        {
                            return a.IsHot ? -1 : 1;
                        }

                        if (a.IsHot)
                        {
                            return a.SortIndex.CompareTo(b.SortIndex);
                        }

                        if (a.IsNew != b.IsNew)
                        {
                            return a.IsNew ? -1 : 1;
                        }

                        if (a.IsNew)
                        {
                            return a.SortIndex.CompareTo(b.SortIndex);
                        }

                        if (a.CurrencyType != b.CurrencyType)
                        {
                            return a.CurrencyType.CompareTo(b.CurrencyType);
                        }

                        return a.SortIndex.CompareTo(b.SortIndex);
                    });
                    break;
            }
        }

       


        /// <summary>
        ///  根据名称查找商品，只取指定国家或通用的商品
        /// </summary>
        /// <param name="list"></param>
        /// <param name="name"></param>
        public void CountryFindGoodsByName(ref List<ClientGoodsData> list, string name, Sex_Type sexType, uint countryIndex)
        {
            // The output list is cleared first, so the caller's list is fully replaced. The name
            // test is a case-sensitive substring match on the config name, so an empty name
            // matches every item; sale time and the baby flag are not checked here.
            list.Clear();
            foreach (var goods in m_DicAllGoods.Values)
            {
                if (goods.IsShow
                    && (goods.ItemData.ComparedToSex(sexType))
                    && goods.ItemData.ConfigData.f_Name.Contains(name)
                    && goods.ItemData.ConfigData.f_Type1 != (uint) ItemType.Item_Pack)
                {
                    // Keeps goods for the requested country plus general goods (Country 0).
                    if (goods.Country == countryIndex || goods.Country == 0)
                    {
                        // Equip items qualify only with f_Type2 below 10, and both equip and
                        // decorate items need f_AssignmentType below SwapType.EquipType; items of
                        // any other first-level type are never added.
                        if (goods.ItemData.ConfigData.f_Type1 == (uint)ItemType.Item_Equip && goods.ItemData.ConfigData.f_Type2 < 10 && goods.ItemData.ConfigData.f_AssignmentType < (uint)SwapType.EquipType)
                        {
                            list.Add(goods);
                        }
                        else if (goods.ItemData.ConfigData.f_Type1 == (uint)ItemType.Item_Decorate && goods.ItemData.ConfigData.f_AssignmentType < (uint)SwapType.EquipType)
                        {
                            list.Add(goods);
                        }
                    }
                }
            }

            list.Sort(new MallGoodsComparer());
        }
        /// <summary>
        /// 根据名称查找商品，只取通用的商品
        /// </summary>
        /// <param name="list"></param>
        /// <param name="name"></param>
        public void FindGoodsByName(ref List<ClientGoodsData> list, string name, Sex_Type sexType)
        {
            // Same search as CountryFindGoodsByName limited to general goods with Country 0; the
            // result is again sorted with the default comparer.
            list.Clear();
            foreach (var goods in m_DicAllGoods.Values)
            {
                if (goods.IsShow
                    && (goods.ItemData.ComparedToSex(sexType))
                    && goods.ItemData.ConfigData.f_Name.Contains(name)
                    && goods.ItemData.ConfigData.f_Type1 != (uint) ItemType.Item_Pack)
                {
                    if (goods.Country == 0)
                    {
                        if (goods.ItemData.ConfigData.f_Type1 == (uint)ItemType.Item_Equip && goods.ItemData.ConfigData.f_Type2 < 10 && goods.ItemData.ConfigData.f_AssignmentType < (uint)SwapType.EquipType)
                        {
                            list.Add(goods);
                        }
                        else if (goods.ItemData.ConfigData.f_Type1 == (uint)ItemType.Item_Decorate && goods.ItemData.ConfigData.f_AssignmentType < (uint)SwapType.EquipType)
                        {
                            list.Add(goods);
                        }
                    }
                }
            }

            list.Sort(new MallGoodsComparer());
        }
        /// <summary>
        /// 根据名称查找宝宝商城的商品
        /// </summary>
        /// <param name="list"></param>
        /// <param name="name"></param>
        public void FindBabyMallGoodsByName(ref List<ClientGoodsData> list, string name, Sex_Type sexType)
        {
            // Takes pack items, which the other two searches leave out, plus equip items with
            // f_Type2 from 11 to 14. An equip item with f_Type2 of exactly 10 matches neither this
            // search (needs above 10) nor the general ones (need below 10).
            list.Clear();
            foreach (var goods in m_DicAllGoods.Values)
            {
                if (goods.IsShow
                    && (goods.ItemData.ComparedToSex(sexType))
                    && goods.ItemData.ConfigData.f_Name.Contains(name))
                {
                    if (goods.ItemData.ConfigData.f_Type1 == (uint) ItemType.Item_Pack||(goods.ItemData.ConfigData
                            .f_Type1 == (uint) ItemType.Item_Equip && goods.ItemData.ConfigData.f_Type2 > 10 && goods.ItemData.ConfigData.f_Type2 < 15))
                    {
                        list.Add(goods);
                    }
                }
            }
            list.Sort(new MallGoodsComparer());
        }
        /// <summary>
        /// 获取服装数据
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<ClientGoodsData> GetClothingGoodsWhichCanGiveawayByType(MallFilter_Clothing type,
            Sex_Type sexType,
            bool baby = false)
        {
            // Same filter as GetClothingGoodsByType with CanGiveaway also required, for choosing
            // clothing that can be gifted to another role.
            List<ClientGoodsData> list = new List<ClientGoodsData>();
            uint serverTime = (uint) ClientPlayer.Singleton.SavedServerTime;
            List<ClientGoodsData> listGoods = m_DicFilter_Clothing[type];
            for (int i = 0, c = listGoods.Count; i < c; i++)
            {
                if ((listGoods[i].ItemData.ComparedToSex(sexType) && listGoods[i].IsShow) &&
                    listGoods[i].ItemData.Isbaby == baby && listGoods[i].Country == 0 &&
                    listGoods[i].IsInSellTime(serverTime) && listGoods[i].CanGiveaway)
                {
                    list.Add(listGoods[i]);
                }
            }

            return list;
        }

        #endregion
    }
}
