/*
 * Keeps the client-side copy of the player's inventory and the requests and queries built on it.
 * Server pushes registered in RegisterMessage fill three linked stores: every held stack by its
 * single ID, a running total per item ID, and the stacks grouped per item ID; OnNotifyItemUpdate
 * applies deletes and updates to all three together, then broadcasts Messenger events so screens
 * refresh. Request methods show a wait indicator and send a C2S message; each response handler
 * hides it, then shows the localized error for a nonzero code or updates local state and
 * broadcasts. The filter, sort, handbook and warehouse methods read these stores to build lists
 * for the bag, handbook and home screens. Stacks just gained are tracked in justGetItems, which
 * drives NewGetEvent and puts those stacks first in bag lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JallaRa;
using JallaRa.Network.Utility;
using UnityEngine;
using static Common.AppInterface;
using Common.Messenger;

namespace ClientData
{
    /// <summary>
    /// 玩家道具管理数据类
    /// </summary>
    class ClientItem : CSingleton<ClientItem>, IClentDataProcesser
    {

        /// <summary>
        /// Event names used with Messenger. Several are broadcast by the handlers below, and a
        /// listener must subscribe with the same constant to receive them. Two different constants
        /// can hold the same text, so what matters for delivery is the string value, not the
        /// constant's name.
        /// </summary>
        public const string Str_ItemErrorHand = "ItemError_";

        public const string Str_OnSellItemResHandle = "OnSellItemRes";

        public const string Str_OnUseItemResHandle = "OnUseItemRes";

        public const string Str_OnOpenPackageResHandle = "Str_OnOpenPackageResHandle";

        public const string Str_OnResolveItemResHandle = "Str_OnResolveItemResHandle";

        public const string Str_OnRefreshStarStone = "OnRefreshStarStone";

        public const string Str_OnRefreshGoldStar = "OnRefreshGoldStar";

        public const string Str_OnRefreshGemStar = "OnRefreshGemStar";

        public const string Str_OnRefreshSpiritExchangeItem = "OnRefreshSpiritExchangeItem";

        public const string Str_OnRefreshDanceGroupCoin = "OnRefreshDanceGroupCoin";

        public const string Str_OnRefreshSpiritBall = "OnRefreshSpiritBall";

        public const string Str_OnRefreshWishSpriteCoin = "OnRefreshWishSpriteCoin";

        public const string Str_OnRefreshWishAngelCoin = "OnRefreshWishAngelCoin";

        public const string Str_OnRefreshSpriteHatchCoin = "OnRefreshSpriteHatchCoin";

        public const string Str_OnRefreshActGrabTreasureCoin = "OnRefreshActGrabTreasureCoin";

        public const string Str_OnRefreshActGrabLuckStarCoin = "OnRefreshActGrabLuckStarCoin";

        public const string Str_OnRefreshIdolCoin = "OnRefreshIdolCoin";

        public const string Str_OnRefreshLoveTreeCoin = "OnRefreshLoveTreeCoin";

        public const string Str_OnRefreshSakuraCoin = "Str_OnRefreshSakuraCoin";

        public const string Str_OnRefreshRainbowCoin = "Str_OnRefreshRainbowCoin";

        public const string Str_OnRefreshFamilyCoin = "Str_OnRefreshFamilyCoin";

        public const string Str_OnRefreshFishMeat = "Str_OnRefreshFishMeat";

        public const string Str_OnRefreshPrayHandle = "OnRefreshPrayHandle";

        public const string Str_OnGetFinishHandbookReward = "Str_OnGetFinishHandbookReward";


        public const string Str_HandBookActivityReward = "Str_HandBookActivityReward";

        public const string Str_HandBookMallExchangeReward = "Str_HandBookMallExchangeReward";


        public const string Str_HandBookAdditionalReward = "Str_HandBookAdditionalReward";

        public const string Str_OnRefreshHomeItemInfo = "Str_OnRefreshHomeItemInfo";

        public const string Str_OnRefreshFurnitureItemInfo = "Str_OnRefreshFurnitureItemInfo";

        public const string Str_OnRefreshSirenCoin = "Str_OnRefreshFishMeat";

        public const string Str_OnRefreshCrystalSource = "Str_OnRefreshCrystalSource";

        public const string Str_OnRefreshRedGem = "Str_OnRefreshRedGem";

        /// <summary>
        /// Handbook entries read by GetHandbookById, GetEHandbookStateByID and the suit counters.
        /// ClearData empties it, and after that any handbook ID reads as EHandbookState_Init until
        /// the list is filled again.
        /// </summary>
        public List<Handbook> handbookList = new List<Handbook>();

        /// <summary>
        /// IDs of handbooks whose completion reward has been claimed. It is rebuilt from each
        /// finish-handbook sync and extended locally after a successful GetFinishHandbookReward.
        /// The red-point checks (CollectFinished, ShowSpilitRP, ShowBabyRP) treat an ID found here
        /// as already handled.
        /// </summary>
        public List<uint> FinishHandBookList = new List<uint>();

        /// <summary>
        /// IDs of handbooks whose additional reward was claimed; rebuilt on sync and extended after
        /// a successful GetHandbookAdditional.
        /// </summary>
        public List<uint> HasGotAdditionalHandBookList = new List<uint>();

        /// <summary>
        /// Activity reward records keyed by a byte activity ID. HandBookActivityRewardRes converts
        /// the pending uint ID to byte before using it as a key.
        /// </summary>
        public Dictionary<byte, uint> ActivityIdRewardTimeDict = new Dictionary<byte, uint>();

        /// <summary>
        /// End time copied from the last finish-handbook sync message.
        /// </summary>
        public uint EndTime;

        /// <summary>
        /// Every held stack, keyed by its single ID. Together with m_dicItemsCount and
        /// m_dicItemTypes it forms one store: the same ClientItemData object sits here and in its
        /// item ID's list in m_dicItemTypes, and m_dicItemsCount holds the sum of Count over those
        /// stacks. Any change must update all three, as OnNotifyItemSync and OnNotifyItemUpdate do,
        /// or totals and lists drift apart.
        /// </summary>
        private Dictionary<long, ClientItemData> m_dicAllItems = new Dictionary<long, ClientItemData>();

        /// <summary>
        /// Total quantity per item ID across all of its stacks. A delete that brings a total to
        /// exactly 0 removes the key, and GetItemAllCount reports 0 for a missing key, so absent
        /// and zero look the same to callers.
        /// </summary>
        private Dictionary<uint, uint> m_dicItemsCount = new Dictionary<uint, uint>();

        /// <summary>
        /// Stacks grouped by item ID, in arrival order. Many queries read only index 0 as the
        /// representative of an item ID (its config and slot type), so this order decides which
        /// stack GetItemByItemID and the type counters look at.
        /// </summary>
        private Dictionary<uint, List<ClientItemData>> m_dicItemTypes = new Dictionary<uint, List<ClientItemData>>();

        /// <summary>
        /// For each clothing item ID, the single ID of its stack with the highest
        /// ClothStarMagnificence, filled by UpdateClothStarMagnificence. An entry starts at 0 when
        /// a star-rated stack of that ID is first seen.
        /// </summary>
        private Dictionary<uint, long> dicMaxCloth = new Dictionary<uint, long>();

        public List<uint> FirstShowNotHaveIDs = new List<uint>();


        public bool m_OpenResolveItem;

        /// <summary>
        /// Items from the last auto-exchange push; AutoExChangeItemRes stores them here and sends
        /// the same list back as the exchange request.
        /// </summary>
        public List<RewardItemElem> ListOfItemsThatCanBeConverted = new List<RewardItemElem>();

        public bool isFirstShowBagDetail;

        public bool isShowBagDetail;

        public Action<ClientItemData> ActResolveShow;

        #region 重铸
        /// <summary>
        /// Single IDs of stacks gained and not yet cleared as seen. AddJustGetItems and
        /// RemoveJustGetItem keep NewGetEvent in step with it, and the bag sorts place these stacks
        /// ahead of all others.
        /// </summary>
        private List<long> justGetItems = new List<long>();

        private List<uint> listStarCloth = new List<uint>();

        /// <summary>
        /// Item IDs touched by the current OnNotifyItemUpdate. The list is cleared at the start of
        /// each update and read by its closing broadcast loop, so an ID that was both deleted and
        /// updated appears twice.
        /// </summary>
        private List<uint> listRefreshItemID = new List<uint>();

        /// <summary>
        /// Item IDs whose quantity grew in the current update, plus new stacks that are not
        /// wall-type warehouse items. The home warehouse and furniture highlight lists are filled
        /// from it.
        /// </summary>
        private List<uint> listOnlyAddItemID = new List<uint>();

        /// <summary>
        /// Single IDs the UI has marked as seen but which stay in justGetItems until
        /// RemoJustGetItemShowed, so the highlights are cleared together in one batch.
        /// </summary>
        List<long> justGetItemsShowed = new List<long>();
        #endregion

        #region 限时礼包
        /// <summary>
        /// Limited-time gift data keyed by the single ID decoded from each entry, refilled
        /// completely on every gift-limit sync.
        /// </summary>
        private Dictionary<long, LimitTimeGiftData> dicLimitGift = new Dictionary<long, LimitTimeGiftData>();

        /// <summary>
        /// Per gift item ID, how many have been opened. Each SyncGiftOpenLimit replaces it
        /// wholesale, and single-stack uses increase it locally between syncs.
        /// </summary>
        private Dictionary<uint, uint> dicOpenCountGift = new Dictionary<uint, uint>();
        #endregion

        /// <summary>
        /// Item IDs newly added to the home warehouse. Entries are only ever added here;
        /// GetWarehouseItem gives these IDs sort key 0 so they are listed first.
        /// </summary>
        private List<uint> homeRefreshList = new List<uint>();

        public List<uint> homeFurnitureList = new List<uint>();

        /// <summary>
        /// Server-time value captured at the last gift-limit sync; LeftOnlineTime measures from
        /// this point.
        /// </summary>
        int saveOnlineTimePoint = 0;

        /// <summary>
        /// 当前背包物品排序类型
        /// </summary>
        public eBagGoodsSortType CurrentBagSortType { get; set; }

        /// <summary>
        /// 当获得新物品时触发
        /// </summary>
		public event Action<bool> NewGetEvent;

		/// <summary>
		/// Must run before the server pushes arrive, because the item stores are filled only by
		/// these handlers. The SwitchLineSuccess listener clears the stores, so a fresh
		/// OnNotifyItemSync after a line switch starts from empty stores instead of adding to the
		/// old totals.
		/// </summary>
		public void RegisterMessage()
        {
            ClientHandle.RegPushMsg_Item_Sync(OnNotifyItemSync);
            ClientHandle.RegPushMsg_Item_OpenGiftRes(OnNotifyOpenGiftRes);
            ClientHandle.RegPushMsg_Item_Update(OnNotifyItemUpdate);
            ClientHandle.RegPushMsg_Item_SyncFinishHandBook(OnNotifySyncFinishHandBook);
            ClientHandle.RegPushMsg_Item_SyncDecomposeCode(SyncDecomposeCode);
            ClientHandle.RegPushMsg_Item_SyncGiftOpenLimit(SyncGiftOpenLimit);
            ClientHandle.RegPushMsg_Item_AutoExChangeItemRes(AutoExChangeItemRes);
            Messenger.AddListener("SwitchLineSuccess", ClearData);

        }

        /// <summary>
        /// Removes only the SwitchLineSuccess listener that RegisterMessage added.
        /// </summary>
        public void RemoveMessage()
        {
            Messenger.RemoveListener("SwitchLineSuccess", ClearData);
        }

        /// <summary>
        /// Empties the three item stores together so their shared invariant still holds, and also
        /// drops the handbook entries, the star-cloth ID list and the best-stack map. Other state,
        /// such as the just-gained highlights and gift counts, is left as it is.
        /// </summary>
        public void ClearData()
        {
            m_dicAllItems.Clear();
            m_dicItemsCount.Clear();
            m_dicItemTypes.Clear();

            handbookList.Clear();
            listStarCloth.Clear();
            dicMaxCloth.Clear();
        }

        public void Update()
        {

        }

        /// <summary>
        /// Handles a full inventory push by appending every stack to the three stores. It does not
        /// clear anything first, so totals accumulate with whatever is already held: two stacks of
        /// item 200 with counts 3 and 4 leave m_dicItemsCount[200] = 7 and a two-entry list in
        /// m_dicItemTypes. The cloth magnificence totals are recomputed once, after all stacks are
        /// in place.
        /// </summary>
        void OnNotifyItemSync(object param)
        {
            GameMsg_S2C_Item_Sync msg = param as GameMsg_S2C_Item_Sync;
            for (int i = 0, imax = msg.m_listItems.Count; i < imax; i++)
            {
                ClientItemData item = ClientItemData.CreateItem(msg.m_listItems[i]);
                
                // When a single ID is already present, the error is logged and the object stored
                // first stays in m_dicAllItems.
                if (!m_dicAllItems.ContainsKey(item.SingleID))
                {
                    m_dicAllItems.Add(item.SingleID, item);
                }
                else
                {
                    Debug.LogError("ItemSync Error Same ItemSingleID: " + item.SingleID);
                }

                if (m_dicItemsCount.ContainsKey(item.ItemID))
                {
                    m_dicItemsCount[item.ItemID] += item.Count;
                }
                else
                {
                    m_dicItemsCount[item.ItemID] = item.Count;
                }

                ClientSpirit.Singleton.SpiritEvent?.Invoke(false);

                if (!m_dicItemTypes.ContainsKey(item.ItemID))
                {
                    m_dicItemTypes.Add(item.ItemID, new List<ClientItemData>());
                }

                m_dicItemTypes[item.ItemID].Add(item);
            }
            // Runs after every stack is in m_dicItemTypes, because the calculation scans the
            // grouped lists. It only does work while the role's TotalClothMagnificence is still 0.
            UpdateClothStarMagnificence();



        }

        /// <summary>
        /// Forwards the opened gift's reward list to listeners of Str_OnOpenPackageResHandle; none
        /// of the item stores are touched here.
        /// </summary>
        void OnNotifyOpenGiftRes(object param)
        {
            GameMsg_S2C_Item_OpenGiftRes msg = param as GameMsg_S2C_Item_OpenGiftRes;

            Messenger<List<RewardItemElem>>.Broadcast(Str_OnOpenPackageResHandle, msg.m_listItems);
        }

        /// <summary>
        /// Marks a just-gained stack as seen without clearing its highlight yet, so the bag can
        /// keep showing it until RemoJustGetItemShowed runs. An ID already marked is not added
        /// twice.
        /// </summary>
        public void AddjustGetItemsShowed(long id)
        {
            if(!justGetItemsShowed.Contains(id))
            {
                justGetItemsShowed.Add(id);
            }
           
        }

        /// <summary>
        /// Clears the highlight of every stack marked as seen. RemoveJustGetItem fires
        /// NewGetEvent(false) once for each ID still in justGetItems, and the pending list is
        /// emptied afterwards.
        /// </summary>
        public void RemoJustGetItemShowed()
        {
            foreach(var showedId in justGetItemsShowed)
            {
                RemoveJustGetItem(showedId);
            }
            justGetItemsShowed.Clear();
        }
        /// <summary>
        /// Applies an incremental inventory change in three phases: deletions, then updates, then
        /// broadcasts. For each updated stack it works out whether the item's total grows, which
        /// drives the just-gained highlight and the home lists, and then rewrites the stack in all
        /// three stores. Spirit listeners are notified once at the very end.
        /// </summary>
        void OnNotifyItemUpdate(object param)
        {
            // Both per-update lists are reset here, so the broadcasts at the end of this method
            // see only this message's items.
            listRefreshItemID.Clear();
            listOnlyAddItemID.Clear();
            GameMsg_S2C_Item_Update msg = param as GameMsg_S2C_Item_Update;
            for (int i = 0, imax = msg.m_setDelete.Count; i < imax; i++)
            {
                // A single ID that is not held is skipped, and the stores stay unchanged for it.
                if (m_dicAllItems.ContainsKey(msg.m_setDelete[i]))
                {
                    // The stored object is taken from its item ID list first; every lookup in this
                    // block reads it from m_dicAllItems, so the entry there is removed last.
                    if (m_dicItemTypes.ContainsKey(m_dicAllItems[msg.m_setDelete[i]].ItemID))
                    {
                        m_dicItemTypes[m_dicAllItems[msg.m_setDelete[i]].ItemID].Remove(m_dicAllItems[msg.m_setDelete[i]]);

                    }

                    listRefreshItemID.Add(m_dicAllItems[msg.m_setDelete[i]].ItemID);

                    // Subtracts the deleted stack's quantity from the total. When the total
                    // becomes exactly 0 the key is removed, so GetItemAllCount and the warehouse
                    // lists stop showing the item. Example: a total of 7 from stacks of 3 and 4;
                    // deleting the 4 leaves 3 and the key stays.
                    m_dicItemsCount[m_dicAllItems[msg.m_setDelete[i]].ItemID] -= m_dicAllItems[msg.m_setDelete[i]].Count;
                    if (m_dicItemsCount[m_dicAllItems[msg.m_setDelete[i]].ItemID] == 0)
                    {
                        m_dicItemsCount.Remove(m_dicAllItems[msg.m_setDelete[i]].ItemID);
                    }

                    m_dicAllItems.Remove(msg.m_setDelete[i]);

                    // A deleted stack loses any just-gained highlight, which also fires
                    // NewGetEvent(false) if it had one.
                    RemoveJustGetItem(msg.m_setDelete[i]);
                }
            }

            for (int i = 0, imax = msg.m_setUpdate.Count; i < imax; i++)
            {
                uint nCount = 0;
                ClientItemData newItem = ClientItemData.CreateItem(msg.m_setUpdate[i]);
                
                // Every updated item ID is queued for a refresh broadcast, whether its quantity
                // rose or fell.
                listRefreshItemID.Add(newItem.ItemID);
                // Existing stack: the old object is taken out of its list now and the new object
                // is stored in its place further down.
                if (m_dicAllItems.ContainsKey(newItem.SingleID))
                {
                    if (m_dicItemTypes.ContainsKey(newItem.ItemID))
                    {
                        m_dicItemTypes[newItem.ItemID].Remove(m_dicAllItems[newItem.SingleID]);
                    }
                    //长连加的物品, 更新背包的时候并没有改，鞥的话要再剔除掉本身
                    var newSameConfigItemList = m_dicAllItems.Where(s => s.Value.ConfigData != null && s.Value.ConfigData.f_ItemID == newItem.ConfigData.f_ItemID);
                    // Stacks with no ConfigData cannot match any config item ID; they are listed
                    // only to log their single IDs.
                    var noContentList = m_dicAllItems.Where(s => s.Value.ConfigData == null).ToList();
                    foreach (var noContent in noContentList)
                    {
                        Debug.Log(noContent.Key + "该物品只有singleID没有内容");
                    }
                    // Projects the item's total after this update: every other stack of the same
                    // config item ID keeps its stored Count, and this stack adds its new Count.
                    // The Where query above is lazy, so it is evaluated in this loop, while
                    // m_dicAllItems still holds the old object for this single ID.
                    uint newCount = 0;
                    foreach (var sameConfgItem in newSameConfigItemList)
                    {
                        if (sameConfgItem.Key != newItem.SingleID)
                        {
                            newCount += sameConfgItem.Value.Count;
                        }
                        else
                        {
                            newCount += newItem.Count;
                        }
                    }

                    // A projected total above the stored one means the player gained this item.
                    // Example: item 300 held as stack A (5) and stack B (2) totals 7; A updated to
                    // 8 projects 8 + 2 = 10 > 7, so A's stored UpdateTime takes the message's
                    // time, the ID joins listOnlyAddItemID and A is marked just gained. A lower or
                    // equal count does none of this.
                    if (m_dicItemsCount[newItem.ItemID] < newCount)
                    {
                        m_dicAllItems[newItem.SingleID].UpdateTime = newItem.m_UpdateTime;
                        listOnlyAddItemID.Add(newItem.ItemID);
                        AddJustGetItems(newItem.SingleID);
                    }
                    // Passes this stack's new Count on to the courtyard room; AddFurniture does
                    // nothing unless the player is in their own room.
                    AddFurniture(newItem.ItemID, (int)newItem.Count);

                    //m_dicAllItems用singleID保存对应数量的物品，删除物品的时候就会相应的删除
                    m_dicItemsCount[newItem.ItemID] -= m_dicAllItems[newItem.SingleID].Count;
                }
                else
                {
                    // A single ID not seen before always counts as gained and is marked just
                    // gained.
                    AddJustGetItems(newItem.SingleID);
                    AddFurniture(newItem.ItemID, (int)newItem.Count);
                    // The warehouse config is looked up by the message's m_nType. Wall-type
                    // warehouse items stay out of listOnlyAddItemID; every other new stack,
                    // including those with no warehouse config, goes in.
                    Item_t_home_warehouse config = Config_t_home_warehouse.Singleton.GetConfig(msg.m_setUpdate[i].m_nType);
                    if (config == null || config.f_type != (uint)WarehouseType.Wall)
                    {
                        listOnlyAddItemID.Add(newItem.ItemID);
                    }

                }

                // The old stack's Count was already subtracted in the existing-stack branch, so
                // adding the new Count here leaves the total equal to the sum over current stacks.
                // Continuing the example: 7 − 5 = 2, then 2 + 8 = 10, which equals 8 + 2.
                if (!m_dicItemsCount.ContainsKey(newItem.ItemID))
                {
                    m_dicItemsCount[newItem.ItemID] = 0;
                }
                m_dicItemsCount[newItem.ItemID] += newItem.Count;

                // Stores or replaces the object for this single ID; it is then appended to its
                // item ID list, from which any old object was removed earlier.
                m_dicAllItems[newItem.SingleID] = newItem;

                nCount = m_dicItemsCount[newItem.ItemID] + newItem.Count;
                newItem.m_nAddCount = nCount;
                if (!m_dicItemTypes.ContainsKey(newItem.ItemID))
                {
                    m_dicItemTypes[newItem.ItemID] = new List<ClientItemData>();
                }
                m_dicItemTypes[newItem.ItemID].Add(newItem);

            }

            //update refreshItem
            for (int i = 0, imax = listRefreshItemID.Count; i < imax; i++)
            {
                // One refresh broadcast per queued ID, in queue order; BroadcastRefreshItem
                // ignores IDs that match no currency.
                BroadcastRefreshItem(listRefreshItemID[i]);
            }

            // Both home broadcasts read listOnlyAddItemID, so they run only after every update in
            // the message has been applied.
            BroadCastRefreshHomeItem();

            BroadCastRefreshFurnitureItem();

            ClientSpirit.Singleton.SpiritEvent?.Invoke(false);

        }

        /// <summary>
        /// Sets a furniture count in the courtyard room only when the player is in their own room
        /// (selfState SelfInRoom), the current room is a CourtyardInternalRoom and the item has
        /// furniture config; in every other case nothing happens. The count given is the updated
        /// stack's Count, not the item's total.
        /// </summary>
        void AddFurniture(uint itemId, int count)
        {
            //check if is in courtyard room
            if (CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.SelfInRoom)
            {
                Room.CourtyardInternalRoom room = RoomModule.GetRoom() as Room.CourtyardInternalRoom;
                if (room != null && Config_t_home_furniture.Singleton.GetFurnitureInfo(itemId) != null)
                {
                    room.SetTotalFurniture(itemId, count);
                }

            }
        }

        /// <summary>
        /// Handles the server's list of items that can be converted automatically. It stores the
        /// list, prepares an exchange request around it and opens the bag's auto-exchange UI with
        /// happenCan_R as the callback, so the exchange is sent only when that callback runs. A
        /// message that is null or of another type is ignored.
        /// </summary>
        void AutoExChangeItemRes(object param)
        {
            GameMsg_S2C_Item_AutoExChangeItemRes msg = param as GameMsg_S2C_Item_AutoExChangeItemRes;
            if (msg == null)
                return;
            ListOfItemsThatCanBeConverted = msg.ListItem;
            GameMsg_C2S_Item_Exchange exR = new GameMsg_C2S_Item_Exchange();
            // The request holds the same list object that was just stored in
            // ListOfItemsThatCanBeConverted, so it carries exactly what the push delivered.
            exR.ListItem = ListOfItemsThatCanBeConverted;
            Action happenCan_R = () =>
            {
                // A null or empty list sends nothing. On reply the wait indicator is hidden first;
                // then a nonzero code shows the localized error, and a zero code opens the reward
                // window with the items the server returned.
                if (ListOfItemsThatCanBeConverted != null && ListOfItemsThatCanBeConverted.Count > 0)
                {
                    UIMessageMgr.ShowMsgWait(true, "");
                    ClientHandle.SendMsg_Item_ExChange(exR, (res) =>
                    {
                        UIMessageMgr.ShowMsgWait(false);
                        var msg_r = res as GameMsg_S2C_Item_ExchangeRes;
                        if (msg_r == null)
                            return;
                        if (msg_r.m_nMsgCode != 0)
                        {
                            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg_r.m_nMsgCode.ToString()));
                            return;
                        }

                        Modules.UI.UI_ItemRewardWnd.Create(msg_r.ListItem, Modules.UI.UIFlag.none);
                    });
                }
            };

            Modules.UI.UIManager.ShowUISync(Modules.UI.UIFlag.ui_bag, Modules.UI.UIFlag.ui_bag_AutoExChangeItem, Modules.UI.UIFlag.none, false, happenCan_R, Modules.UI.UIFlag.none);

        }

        /// <summary>
        /// Requests one star-rate upgrade for the stack with this single ID; the wait indicator
        /// stays up until OnUpGradeClothRateRes hides it.
        /// </summary>
        public void OnUpGradeClothRate(long singleId)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Item_UpGradeClothRate msg = new GameMsg_C2S_Item_UpGradeClothRate();
            msg.m_nItemID = singleId;
            ClientHandle.SendMsg_Item_UpGradeClothRate(msg, OnUpGradeClothRateRes);
        }

        public event Action<uint, long, bool> ActUpStarRate;
        /// <summary>
        /// Applies the upgrade locally only when the code is 0, the server reports success and the
        /// stack is still held: its star rate rises by one and its magnificence is recomputed.
        /// ActUpStarRate is raised in every case, errors included, with the code, the single ID and
        /// the success flag, so listeners have to check those values themselves.
        /// </summary>
        void OnUpGradeClothRateRes(object param)
        {
            UIMessageMgr.ShowMsgWait(false);
            GameMsg_S2C_Item_UpGradeClothRateRes msg = param as GameMsg_S2C_Item_UpGradeClothRateRes;
            if (msg.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
            }
            else if (msg.m_bSuccess && m_dicAllItems.ContainsKey(msg.m_nItemID))
            {
                //差距玩家时装的魅力值分数
                m_dicAllItems[msg.m_nItemID].m_nStarRate++;
                m_dicAllItems[msg.m_nItemID].UpdateClothStarMag();
            }
            if (ActUpStarRate != null)
            {                
                ActUpStarRate(msg.m_nMsgCode, msg.m_nItemID, msg.m_bSuccess);
            }
        }

        /// <summary>
        /// Computes the role's clothing magnificence only while TotalClothMagnificence is 0. For
        /// each item ID whose first stack is equipment, it scans the stacks that have a star rate:
        /// the highest ClothStarMagnificence among them is added to the total and its single ID
        /// stored in dicMaxCloth, and each equipped stack adds its own value to the current sum.
        /// Example: stacks worth 30 and 50 with the 30 equipped add 50 to the total and 30 to the
        /// current sum.
        /// </summary>
        public void UpdateClothStarMagnificence(bool refresh = true)
        {
            RoleInfoData roleInfo = ClientPlayer.Singleton.RoleInfo;
            if (roleInfo.TotalClothMagnificence == 0)
            {
                uint last = 0;

                uint current = 0;

                List<uint> lastItemID = new List<uint>();

                Dictionary<byte, uint> curItemId = new Dictionary<byte, uint>();

                List<ClientItemData> lastItem = new List<ClientItemData>();

                foreach (var item in m_dicItemTypes)
                {
                    if (item.Value.Count > 0 && item.Value[0].IsEquip())
                    {
                        lastItem.Add(item.Value[0]);
                    }
                }

                foreach (var item in lastItem)
                {
                    if (!lastItemID.Contains(item.ItemID))
                    {
                        lastItemID.Add(item.ItemID);
                        List<ClientItemData> result = m_dicItemTypes[item.ItemID];
                        uint startRate = 0;
                        foreach (var it in result)
                        {
                            if (it.HasStarRate)
                            {

                                if (!dicMaxCloth.ContainsKey(item.ItemID))
                                {
                                    dicMaxCloth.Add(item.ItemID, 0);

                                }
                                // Equipped stacks are recorded by slot type, the config's f_Type2
                                // narrowed to a byte, so MaxClothType below receives the slots
                                // behind the current sum.
                                byte type = (byte)it.ConfigData.f_Type2;
                                if (it.ClothStarMagnificence > startRate)
                                {
                                    startRate = it.ClothStarMagnificence;
                                    dicMaxCloth[item.ItemID] = it.SingleID;

                                }
                                if (it.IsEquiped)
                                {
                                    current += it.ClothStarMagnificence;

                                    curItemId.Add(type, it.ItemID);

                                }
                            }

                        }
                        last += startRate;

                    }
                }

                // The best current value is kept as a record: MaxClothMagnificence and its slot
                // map change only when the new current sum is strictly larger.
                if (roleInfo.MaxClothMagnificence < current)
                {
                    roleInfo.MaxClothMagnificence = current;
                    roleInfo.MaxClothType(curItemId);

                }
                roleInfo.TotalClothMagnificence = last;

                roleInfo.CurClothMagnificence = current;

            }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy; after SyncGiftOpenLimit it is the very
        /// dictionary object that came with the message.
        /// </summary>
        public Dictionary<uint, uint> OpenCountGiftNumData
        {
            get { return dicOpenCountGift; }
        }

        /// <summary>
        /// The getter returns how far SavedServerTime has moved since the stored point; the setter
        /// stores the point. SyncGiftOpenLimit sets it to the current server time, so right after a
        /// sync the getter reads 0, and it reads 120 once SavedServerTime has advanced by 120.
        /// </summary>
        public int LeftOnlineTime
        {
            get
            {
                return ClientPlayer.Singleton.SavedServerTime - saveOnlineTimePoint;
            }
            set
            {
                saveOnlineTimePoint = value;
            }
        }

        /// <summary>
        /// Replaces all limited-time gift data with the server's snapshot. Each map value is
        /// decoded into a LimitTimeGiftData and stored under the single ID it decodes, not under
        /// the map key. The open-count dictionary is replaced by the message's own dictionary
        /// rather than merged, so counts added locally by OnUseItemResHandle since the previous
        /// sync give way to the server's.
        /// </summary>
        void SyncGiftOpenLimit(object param)
        {
            dicLimitGift.Clear();
            dicOpenCountGift.Clear();

            LeftOnlineTime = ClientPlayer.Singleton.SavedServerTime;

            GameMsg_S2C_Item_SyncGiftOpenLimit msg = param as GameMsg_S2C_Item_SyncGiftOpenLimit;

            foreach (var single in msg.m_mapGiftOpenLimit.Keys)
            {
                LimitTimeGiftData data = new LimitTimeGiftData();
                data.DoDecode(msg.m_mapGiftOpenLimit[single]);
                dicLimitGift[data.singleID] = data;
            }
            dicOpenCountGift = msg.m_mapGiftOpenNum;
        }

        /// <summary>
        /// Returns null when no gift data was synced for this single ID.
        /// </summary>
        public LimitTimeGiftData GetLimitTimeGiftData(long singleID)
        {
            if (dicLimitGift.ContainsKey(singleID))
            {
                return dicLimitGift[singleID];
            }
            return null;
        }

        /// <summary>
        /// Returns the live list. A caller that clears or edits it changes which items
        /// GetWarehouseItem lists first and whether BroadCastRefreshHomeItem broadcasts.
        /// </summary>
        public List<uint> HomeRefreshList
        {
            get
            {
                return homeRefreshList;
            }
        }

        public List<uint> HomeFurnitureList
        {
            get
            {
                return homeFurnitureList;
            }
        }

        /// <summary>
        /// Copies item IDs that grew in this update and have home warehouse config into
        /// homeRefreshList, skipping duplicates. The event fires whenever the list is non-empty, so
        /// once an ID is in it every later update broadcasts again until some caller empties the
        /// list.
        /// </summary>
        void BroadCastRefreshHomeItem()
        {
            for (int i = 0, imax = listOnlyAddItemID.Count; i < imax; i++)
            {
                if (Config_t_home_warehouse.Singleton.configDic.ContainsKey(listOnlyAddItemID[i]))
                {
                    if (!homeRefreshList.Contains(listOnlyAddItemID[i]))
                    {
                        homeRefreshList.Add(listOnlyAddItemID[i]);
                    }
                }
            }
            if (homeRefreshList.Count > 0)
            {
                Messenger.Broadcast(Str_OnRefreshHomeItemInfo);
            }
        }

        /// <summary>
        /// Same pattern as BroadCastRefreshHomeItem, but matching furniture config and filling
        /// homeFurnitureList.
        /// </summary>
        void BroadCastRefreshFurnitureItem()
        {
            for (int i = 0, imax = listOnlyAddItemID.Count; i < imax; i++)
            {
                if (Config_t_home_furniture.Singleton.configDic.ContainsKey(listOnlyAddItemID[i]))
                {
                    if (!homeFurnitureList.Contains(listOnlyAddItemID[i]))
                    {
                        homeFurnitureList.Add(listOnlyAddItemID[i]);
                    }
                }
            }
            if (homeFurnitureList.Count > 0)
            {
                Messenger.Broadcast(Str_OnRefreshFurnitureItemInfo);
            }
        }

        /// <summary>
        /// Maps an updated item ID to the event of the currency or consumable it matches. The
        /// configured consume item IDs are checked in a fixed order and at most one event fires; an
        /// ID matching none fires nothing. GroupCoin and DCHightCoin both fire
        /// Str_OnRefreshDanceGroupCoin, and a few events are named by string literals instead of
        /// the constants above, so their listeners must use the same literals.
        /// </summary>
        void BroadcastRefreshItem(uint refreshId)
        {
            if (refreshId == Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.RedCrystal))
            {
                Messenger.Broadcast(Str_OnRefreshStarStone);
            }
            else if (refreshId == Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.GoldStar))
            {
                Messenger.Broadcast(Str_OnRefreshGoldStar);
            }
            else if (refreshId == Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.GemStar))
            {
                Messenger.Broadcast(Str_OnRefreshGemStar);
            }
            else if (refreshId == Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.GoldBell))
            {
                Messenger.Broadcast(Str_OnRefreshSpiritExchangeItem);
            }
            else if (refreshId == Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.GroupCoin))
            {
                Messenger.Broadcast(Str_OnRefreshDanceGroupCoin);
            }
            else if (refreshId == Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.SpriteBall))
            {
                Messenger.Broadcast(Str_OnRefreshSpiritBall);
            }
            else if (refreshId == Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.DCHightCoin))
            {
                Messenger.Broadcast(Str_OnRefreshDanceGroupCoin);
            }
            else if (refreshId == Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.LoveTreeCoin))
            {
                Messenger.Broadcast(Str_OnRefreshLoveTreeCoin);
            }
            else if (refreshId == Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.SakuraCoin))
            {
                Messenger.Broadcast(Str_OnRefreshSakuraCoin);
            }
            else if (refreshId == Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.RainbowCoin))
            {
                Messenger.Broadcast(Str_OnRefreshRainbowCoin);
            }
            else if (refreshId == Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.IllustrationCion))
            {
                Messenger.Broadcast("Str_OnRefreshIllustrationHandle");
            }
            else if (refreshId == Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.Family))
            {
                Messenger.Broadcast(Str_OnRefreshFamilyCoin);
            }
            else if (refreshId == Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.IdolEnergy))
            {
                Messenger.Broadcast("Str_OnRefreshIdolEnergyHandle");
            }
            else if (refreshId == Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.FishMeat))
            {
                Messenger.Broadcast(Str_OnRefreshFishMeat);
            }
            else if (refreshId == Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.Courtyard))
            {
                Messenger.Broadcast("OnRefreshCourtyard");
            }
        }

        /// <summary>
        /// 获取消耗类物品数量
        /// </summary>
        public uint GetItemNum(Config_t_consume.eConsumeItemType eConsumeItemType)
        {
            // Resolves the consume type to its configured item ID and returns that ID's total
            // across all stacks, 0 when none is held.
            return GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(eConsumeItemType));
        }

        /// <summary>
        /// Pending request parameters. Each request method stores its argument here, and the
        /// matching response handler reads it back instead of taking it from the reply. A second
        /// request of the same kind sent before the first reply overwrites the slot, so the earlier
        /// reply is recorded under the later ID.
        /// </summary>
        uint currentHandBookID;
        uint currentAdditionalHandBookID;
        uint currentActivityId;
        uint currentExchangeID;
        ushort currentExcngeCount;

        public const byte MAXUSECOUNT = 99;  //最大使用数量
        /// <summary>
        /// Rebuilds the three handbook reward records from the server snapshot: all three are
        /// cleared first, then the finished IDs, the claimed additional-reward IDs and the activity
        /// reward map are copied in, and the end time is stored. Local additions made since the
        /// previous sync are replaced by the server's view.
        /// </summary>
        void OnNotifySyncFinishHandBook(object param)
        {
            FinishHandBookList.Clear();
            ActivityIdRewardTimeDict.Clear();
            HasGotAdditionalHandBookList.Clear();
            GameMsg_S2C_Item_SyncFinishHandbook msg = param as GameMsg_S2C_Item_SyncFinishHandbook;

            for (int i = 0, imax = msg.m_HandbookIdList.Count; i < imax; i++)
            {
                FinishHandBookList.Add(msg.m_HandbookIdList[i]);
            }

            for (int i = 0, imax = msg.m_GotAdditionalList.Count; i < imax; i++)
            {
                HasGotAdditionalHandBookList.Add(msg.m_GotAdditionalList[i]);
            }

            foreach (var item in msg.m_ActivityIdRewardTimeDict)
            {
                ActivityIdRewardTimeDict.Add(item.Key, item.Value);
            }

            EndTime = msg.m_nEndTime;
        }

        /// <summary>
        /// Sends the claim for one completed handbook; currentHandBookID lets the reply handler
        /// know which one to record.
        /// </summary>
        public void GetFinishHandbookReward(uint handBookID)
        {
            currentHandBookID = handBookID;
            UIMessageMgr.ShowMsgWait(true);
            var msg = new GameMsg_C2S_Item_GetFinishHandbookReward();

            msg.m_nHandbookID = handBookID;
            ClientHandle.SendMsg_Item_GetFinishHandbookReward(msg, GetFinishHandbookRewardRes);
        }

        /// <summary>
        /// On code 0 the claimed ID is added to FinishHandBookList once, which turns off its red
        /// point in CollectFinished, and the ID is broadcast. On a nonzero code only the localized
        /// message is shown and nothing is recorded.
        /// </summary>
        void GetFinishHandbookRewardRes(object obj)
        {
            UIMessageMgr.ShowMsgWait(false);
            GameMsg_S2C_Item_GetFinishHandbookRewardRes msg = obj as GameMsg_S2C_Item_GetFinishHandbookRewardRes;
            if (msg.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
                return;
            }

            if (!FinishHandBookList.Contains(currentHandBookID))
            {
                FinishHandBookList.Add(currentHandBookID);
            }

            Messenger<uint>.Broadcast(Str_OnGetFinishHandbookReward, currentHandBookID);
        }

        /// <summary>
        /// Sends the claim for a handbook's additional reward; the ID is kept in
        /// currentAdditionalHandBookID for the reply.
        /// </summary>
        public void GetHandbookAdditional(uint handBookID)
        {
            currentAdditionalHandBookID = handBookID;
            UIMessageMgr.ShowMsgWait(true);
            var msg = new GameMsg_C2S_Item_GetHandBookAdditional();

            msg.m_nHandBookID = handBookID;
            ClientHandle.SendMsg_Item_GetHandBookAdditional(msg, GetHandbookAdditionalRes);
        }

        /// <summary>
        /// On success the ID is recorded once in HasGotAdditionalHandBookList and a parameterless
        /// event fires; on error only the message is shown.
        /// </summary>
        void GetHandbookAdditionalRes(object obj)
        {
            UIMessageMgr.ShowMsgWait(false);
            GameMsg_S2C_Item_GetHandBookAdditionalRes msg = obj as GameMsg_S2C_Item_GetHandBookAdditionalRes;
            if (msg.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
                return;
            }

            if (!HasGotAdditionalHandBookList.Contains(currentAdditionalHandBookID))
            {
                HasGotAdditionalHandBookList.Add(currentAdditionalHandBookID);
            }

            Messenger.Broadcast(Str_HandBookAdditionalReward);
        }


        /// <summary>
        /// Sends the claim for a handbook activity reward; the ID is kept in currentActivityId for
        /// the reply.
        /// </summary>
        public void GetHandBookActivityReward(uint activityId)
        {
            UIMessageMgr.ShowMsgWait(true);
            currentActivityId = activityId;
            GameMsg_C2S_Item_GetHandBookActivityReward msg = new GameMsg_C2S_Item_GetHandBookActivityReward();
            msg.m_nHandBookActivityId = activityId;
            ClientHandle.SendMsg_Item_GetHandBookActivityReward(msg, HandBookActivityRewardRes);
        }

        /// <summary>
        /// On success the activity ID is narrowed with Convert.ToByte, which throws
        /// OverflowException for values above 255, because the reward dictionary is keyed by byte.
        /// An activity already in the dictionary keeps its stored value; a new one is set to 1.
        /// Listeners receive the original uint ID.
        /// </summary>
        void HandBookActivityRewardRes(object obj)
        {
            UIMessageMgr.ShowMsgWait(false);
            GameMsg_S2C_Item_GetHandBookActivityRewardRes msg = obj as GameMsg_S2C_Item_GetHandBookActivityRewardRes;
            if (msg.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
                return;
            }
            byte byteActivityID = Convert.ToByte(currentActivityId);
            if (!ActivityIdRewardTimeDict.ContainsKey(byteActivityID))
            {
                ActivityIdRewardTimeDict[byteActivityID] = 1;
            }

            Messenger<uint>.Broadcast(Str_HandBookActivityReward, currentActivityId);
        }

        /// <summary>
        /// Sends a handbook mall exchange; the exchange ID and count are kept so the reply handler
        /// can broadcast them.
        /// </summary>
        public void HandBookMallExchange(uint exchangeId, ushort count)
        {
            currentExchangeID = exchangeId;
            currentExcngeCount = count;
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Item_HandBookMallExchange msg = new GameMsg_C2S_Item_HandBookMallExchange();
            msg.m_nExchangeId = exchangeId;
            msg.m_nCount = count;
            ClientHandle.SendMsg_Item_HandBookMallExchange(msg, handBookMallExchangeRes);
        }

        /// <summary>
        /// On success broadcasts the stored exchange ID and count; the item stores are not changed
        /// here.
        /// </summary>
        void handBookMallExchangeRes(object obj)
        {
            UIMessageMgr.ShowMsgWait(false);
            GameMsg_S2C_Item_HandBookMallExchangeRes msg = obj as GameMsg_S2C_Item_HandBookMallExchangeRes;
            if (msg.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
                return;
            }

            Messenger<uint, ushort>.Broadcast(Str_HandBookMallExchangeReward, currentExchangeID, currentExcngeCount);                 
        }

     
        /// <summary>
        /// 根据长链ID获取道具
        /// </summary>
        /// <param name="singleID"></param>
        /// <returns></returns>
        public ClientItemData GetItemBySingleID(long singleID)
        {
            // Returns null when the stack is not held, for example after OnNotifyItemUpdate
            // deleted it.
            if (m_dicAllItems.ContainsKey(singleID))
            {
                return m_dicAllItems[singleID];
            }
            return null;
        }



        public void SellItem(uint itemID, uint count)
        { }

        /// <summary>
        ///  契约符
        /// </summary>
        /// <param name="itemID"></param>
        /// <returns></returns>
        public bool IsPtItem(uint itemID)
        {

            // True only for these three item IDs.
            return itemID == 1017 || itemID == 1018 || itemID == 1019;
        }

        public uint CurrentUseItemID { get; set; }


        /// <summary>
        /// Uses count items from one stack. The stack must be held: its item ID is read through
        /// GetItemBySingleID to remember which gift is being opened, and that call returns null for
        /// an unknown single ID. The remembered ID and count are added to the open counts when the
        /// reply arrives.
        /// </summary>
        public void UseItem(long singleID, byte count,byte m_nOptional = 0)
        {
          
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Item_Use msg = new GameMsg_C2S_Item_Use();
            Dictionary<long, byte> map = new Dictionary<long, byte>();
            map.Add(singleID, count);
            msg.m_mapUseItem = map;
            msg.m_nOptional = m_nOptional;
            willOpenGiftID = GetItemBySingleID(singleID).ItemID;
            willOpenGiftNum = count;
            ClientHandle.SendMsg_Item_Use(msg, OnUseItemResHandle);
        }

        /// <summary>
        /// Uses several stacks at once; unlike the single-stack overload it records no pending
        /// gift, so OnUseItemResHandle does not change open counts for these uses.
        /// </summary>
        public void UseItem(Dictionary<long, byte> map, byte m_nOptional = 0)
        {

            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Item_Use msg = new GameMsg_C2S_Item_Use();
            msg.m_mapUseItem = map;
            msg.m_nOptional = m_nOptional;
            ClientHandle.SendMsg_Item_Use(msg, OnUseItemResHandle);
        }

        uint willOpenGiftID;
        uint willOpenGiftNum;
        /// <summary>
        /// Hides the wait indicator and shows the localized error for a nonzero code. A pending
        /// gift ID recorded by the single-stack UseItem is added to dicOpenCountGift with its
        /// count, so opening 3 of an item whose entry holds 2 makes it 5, and the ID is reset to 0
        /// so each use is counted once. Listeners of Str_OnUseItemResHandle get true only when the
        /// code is 0.
        /// </summary>
        void OnUseItemResHandle(object param)
        {
            UIMessageMgr.ShowMsgWait(false);
            GameMsg_S2C_Item_UseRes msg = param as GameMsg_S2C_Item_UseRes;
            if (msg.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
            }
            if (willOpenGiftID != 0)
            {
                if(!dicOpenCountGift.ContainsKey(willOpenGiftID))
                {
                    dicOpenCountGift[willOpenGiftID] = 0;
                }
                dicOpenCountGift[willOpenGiftID] += willOpenGiftNum;
                willOpenGiftID = 0;
            }
            Messenger<bool>.Broadcast(ClientItem.Str_OnUseItemResHandle, msg.m_nMsgCode == 0);
        }

        /// <summary>
        /// 分解物品
        /// </summary>
        /// <param name="m_map"></param>
        /// <param name="strCode"></param>
        public void ResolveItem(Dictionary<long, byte> m_map, string strCode)
        {
            // The map gives each stack's single ID and the quantity to decompose; strCode is the
            // decompose code sent along with them (see ResolvePwd).
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Item_Decompose msg = new GameMsg_C2S_Item_Decompose();
            msg.m_mapItems = m_map;
            msg.m_strCode = strCode;
            ClientHandle.SendMsg_Item_Decompose(msg, OnResolveItemResHandle);
        }

        /// <summary>
        /// 分解返回
        /// </summary>
        /// <param name="param"></param>
        void OnResolveItemResHandle(object param)
        {
            // Listeners are told only whether the code was 0; the inventory change itself is not
            // applied here.
            GameMsg_S2C_Item_DecomposeRes msg = param as GameMsg_S2C_Item_DecomposeRes;
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
            }
            Messenger<bool>.Broadcast(Str_OnResolveItemResHandle, msg.m_nMsgCode == 0);
        }

        /// <summary>
        /// Stores the server's current decompose code through ResolvePwd, which writes it to
        /// PlayerPrefs.
        /// </summary>
        public void SyncDecomposeCode(object param)
        {
            MSG_S2C_Item_SyncDecomposeCode msg = param as MSG_S2C_Item_SyncDecomposeCode;
            CSingleton<ClientItem>.Singleton.ResolvePwd = msg.m_strCurCode;
        }

        /// <summary>
        /// Asks the server to change the decompose code from oldCode to newCode. Only on code 0 is
        /// the new code stored locally and the optional action run; on error the stored code stays
        /// as it was and the action is skipped.
        /// </summary>
        public void DecomposeCode(string oldCode, string newCode, Action action)
        {
            UIMessageMgr.ShowMsgWait(true);
            MSG_C2S_Item_DecomposeCode req = new MSG_C2S_Item_DecomposeCode();
            req.m_strOldCode = oldCode;
            req.m_strNewCode = newCode;
            ClientHandle.SendMsg_Item_DecomposeCode(req, (res) =>
            {
                UIMessageMgr.ShowMsgWait(false);
                MSG_S2C_Item_DecomposeCodeRes msg = res as MSG_S2C_Item_DecomposeCodeRes;
                if (msg.m_nMsgCode == 0)
                {
                    CSingleton<ClientItem>.Singleton.ResolvePwd = msg.m_strNewCode;
                    if (action != null)
                    {
                        action();
                    }
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
                }
            });
        }
        /// <summary>
        /// Read and written through Unity PlayerPrefs under the key "ResolvePwd", so the value is
        /// kept on the device across sessions instead of in this object.
        /// </summary>
        public string ResolvePwd
        {
            get
            {
                return PlayerPrefs.GetString("ResolvePwd");
            }
            set
            {
                PlayerPrefs.SetString("ResolvePwd", value);
            }
        }

        /// <summary>
        /// True only when the key exists and holds a non-empty string.
        /// </summary>
        public bool HasResolvePwd
        {
            get
            {
                return PlayerPrefs.HasKey("ResolvePwd") && !string.IsNullOrEmpty(ResolvePwd);
            }
        }

        /// <summary>
        /// 分离衣服装备和首饰装备数据
        /// </summary>
        /// <param name="inData">输入数据</param>
        /// <param name="outCloth">输出服装数据</param>
        /// <param name="outJewelry">输出首饰数据</param>
        public void SplitClothList(List<ClientItemData> inData, ref List<ClientItemData> outCloth, ref List<ClientItemData> outJewelry)
        {
            // Both output lists are created if null and always cleared, so callers can reuse them
            // between calls; a null input leaves both outputs empty.
            if (outCloth == null) outCloth = new List<ClientItemData>();
            if (outJewelry == null) outJewelry = new List<ClientItemData>();
            outCloth.Clear();
            outJewelry.Clear();
            if (inData == null) return;

            for (int i = 0, imax = inData.Count; i < imax; i++)
            {
                if (inData[i] == null) continue;
                // Stacks in any of these nine body slots go to outCloth; every other non-null
                // stack goes to outJewelry.
                if (inData[i].IsCloth3rdType_ByType(ItemCloth_3rdType.All) ||
                    inData[i].IsCloth3rdType_ByType(ItemCloth_3rdType.AllBody) ||
                    inData[i].IsCloth3rdType_ByType(ItemCloth_3rdType.Coat) ||
                    inData[i].IsCloth3rdType_ByType(ItemCloth_3rdType.Hair) ||
                    inData[i].IsCloth3rdType_ByType(ItemCloth_3rdType.Pants) ||
                    inData[i].IsCloth3rdType_ByType(ItemCloth_3rdType.Shoes) ||
                    inData[i].IsCloth3rdType_ByType(ItemCloth_3rdType.UpBody) ||
                    inData[i].IsCloth3rdType_ByType(ItemCloth_3rdType.Gloves) ||
                    inData[i].IsCloth3rdType_ByType(ItemCloth_3rdType.Face))
                    outCloth.Add(inData[i]);
                else outJewelry.Add(inData[i]);
            }
        }
        /// <summary>
        /// Same selection as SplitClothList with Skin added to the clothing slots; stacks outside
        /// these ten slots are not collected anywhere.
        /// </summary>
        public void IdolCombinationSplitClothList(List<ClientItemData> inData, ref List<ClientItemData> outCloth)
        {
            if (outCloth == null) outCloth = new List<ClientItemData>();
            outCloth.Clear();
            if (inData == null) return;

            for (int i = 0, imax = inData.Count; i < imax; i++)
            {
                if (inData[i] == null) continue;
                if (inData[i].IsCloth3rdType_ByType(ItemCloth_3rdType.All) ||
                    inData[i].IsCloth3rdType_ByType(ItemCloth_3rdType.AllBody) ||
                    inData[i].IsCloth3rdType_ByType(ItemCloth_3rdType.Coat) ||
                    inData[i].IsCloth3rdType_ByType(ItemCloth_3rdType.Hair) ||
                    inData[i].IsCloth3rdType_ByType(ItemCloth_3rdType.Pants) ||
                    inData[i].IsCloth3rdType_ByType(ItemCloth_3rdType.Shoes) ||
                    inData[i].IsCloth3rdType_ByType(ItemCloth_3rdType.UpBody) ||
                    inData[i].IsCloth3rdType_ByType(ItemCloth_3rdType.Gloves) ||
                    inData[i].IsCloth3rdType_ByType(ItemCloth_3rdType.Face) ||
                    inData[i].IsCloth3rdType_ByType(ItemCloth_3rdType.Skin))
                    outCloth.Add(inData[i]);
            }
        }

        /// <summary>
        /// 是否是角色装备类型
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool IsClothByCharacter(ItemCloth_3rdType type)
        {
            // The same nine slots that SplitClothList sends to outCloth return true; every other
            // value returns false.
            bool isType = false;
            switch (type)
            {
                case ItemCloth_3rdType.All:
                case ItemCloth_3rdType.AllBody:
                case ItemCloth_3rdType.Coat:
                case ItemCloth_3rdType.Hair:
                case ItemCloth_3rdType.Pants:
                case ItemCloth_3rdType.Shoes:
                case ItemCloth_3rdType.UpBody:
                case ItemCloth_3rdType.Gloves:
                case ItemCloth_3rdType.Face:
                    isType = true;
                    break;
            }

            return isType;
        }

        /// <summary>
        /// 
        /// 获取物品图标 Icon
        /// </summary>
        /// <param name="item">物品配置表项</param>
        /// <returns> string</returns>
        public string GetItemIconName(Item_t_item item)
        {
            // Falls back to the "0_default" icon name when the config has no icon name.
            string str;

            if (string.IsNullOrEmpty(item.f_IconName))
            {
                str = "0_default";
            }
            else
            {
                str = item.f_IconName;
            }

            return str;
        }

        /// <summary>
        /// 
        /// 获取物品Tag表示（当前显示服装）
        /// </summary>
        /// <param name="item"> 物品配置表项</param>
        /// <returns> string</returns>
        public string GetItemTagName(Item_t_item item)
        {
            // Label types 1, 2 and 3 map to localized tag texts; any other value returns null,
            // which callers must treat as no tag.
            string str = null;

            if (item.f_LabelType == 1)
            {
                str = Localization.Get("绝版");
            }
            else if (item.f_LabelType == 2)
            {
                str = Localization.Get("稀有");
            }
            else if (item.f_LabelType == 3)
            {
                str = Localization.Get("典藏");
            }

            return str;
        }

        /// <summary>
        /// 获取系统物品总数
        /// </summary>
        /// <param name="itemID"></param>
        /// <returns></returns>
        public uint GetItemAllCount(uint itemID)
        {
            // Reads the running total kept in m_dicItemsCount, so it counts every stack, equipped
            // or not, without scanning; 0 when the ID is not held.
            if (m_dicItemsCount.ContainsKey(itemID))
            {
                return m_dicItemsCount[itemID];
            }
            return 0;
        }

        public uint GetItemCount(uint itemId)
        {
            // Delegates to ClientPlayer's currency count instead of the item stores.
            return ClientPlayer.Singleton.GetCurrencyCount(itemId);
        }

        /// <summary>
        /// Same lookup as GetItemNum: the total for the configured consume item ID.
        /// </summary>
        public uint GetItemAllCountByType(Config_t_consume.eConsumeItemType type)
        {
            return GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(type));
        }



        /// <summary>
        /// 根据道具ID获取某类道具数据
        /// </summary>
        /// <param name="itemID"></param>
        /// <returns></returns>
        public List<ClientItemData> GetItemInfoByItemID(long itemID)
        {
            // The long ID is narrowed to uint, keeping only its low 32 bits. A found list is
            // returned as the stored object, so changing it changes m_dicItemTypes; a missing ID
            // yields a fresh empty list, never null.
            uint itemId = (uint)itemID;
            List<ClientItemData> result = null;
            m_dicItemTypes.TryGetValue(itemId, out result);
            return result ?? new List<ClientItemData>();
        }

        /// <summary>
        /// Returns the stack of the same item ID whose ClothStarMagnificence beats the given item's
        /// value. The search starts from that value with index 0, so when no stack beats it the
        /// first stack in the list comes back: with the item at 40 and stacks [20, 60, 50] the 60
        /// wins, while with stacks [20, 30] the 20 is returned. Only when the item ID has no stacks
        /// is the given item refreshed and returned itself.
        /// </summary>
        public ClientItemData GetMaxItemStarMagnificence(ClientItemData item)
        {
            var list = GetItemInfoByItemID(item.ItemID);
            int index = 0;
            uint last = item.ClothStarMagnificence;
            if (list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].ClothStarMagnificence > last)
                    {
                        last = list[i].ClothStarMagnificence;
                        index = i;
                    }
                }
                return list[index];
            }
            item.UpdateClothStarMag();
            return item;

        }

        /// <summary>
        /// 返回除了角色身上的概述
        /// </summary>
        /// <param name="itemID"></param>
        /// <returns></returns>
        public uint GetUnEquipedItemAllCount(uint itemID)
        {
            // Sums Count over stacks that are not equipped: stacks of 1 (equipped) and 2 give 2,
            // while GetItemAllCount gives 3.
            uint nAllCount = 0;
            if (m_dicItemTypes.ContainsKey(itemID))
            {
                for (int i = 0; i < m_dicItemTypes[itemID].Count; i++)
                {
                    if (!m_dicItemTypes[itemID][i].IsEquiped)
                    {
                        nAllCount += m_dicItemTypes[itemID][i].Count;
                    }
                }
            }

            return nAllCount;
        }

        /// <summary>
        /// 获取某个道具数据
        /// </summary>
        /// <param name="itemID"></param>
        /// <returns></returns>
        public ClientItemData GetItemByItemID(uint itemID)
        {
            // Returns the first stack in arrival order, or null when the ID has no stacks.
            if (m_dicItemTypes.ContainsKey(itemID))
            {
                if (m_dicItemTypes[itemID].Count > 0)
                {
                    return m_dicItemTypes[itemID][0];
                }
            }

            return null;
        }

        /// <summary>
        /// 获取同一类道具数据
        /// </summary>
        /// <param name="itemID"></param>
        /// <returns></returns>
        public List<ClientItemData> GetItemByItemID(uint itemID, int count)
        {
            // Copies the first count entries in list order. The check uses the total count, not
            // the number of entries, so the loop stops at the end of the list when slots hold
            // more than one item.
            if (m_dicItemTypes.ContainsKey(itemID) && m_dicItemTypes[itemID].Count > 0 && count <= GetItemAllCount(itemID))
            {
                List<ClientItemData> result = new List<ClientItemData>();
                for (int i = 0; i < count && i < m_dicItemTypes[itemID].Count; i++)
                {
                    result.Add(m_dicItemTypes[itemID][i]);
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// 获取指定名称的物品列表
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public List<ClientItemData> GetItemByItemID(List<ClientItemData> listItem, string name)
        {
            // Ordinal, case-sensitive substring match on the config name; stacks without config
            // are left out.
            return listItem.FindAll(s => s.ConfigData != null && s.ConfigData.f_Name.Contains(name));
        }

        /// <summary>
        /// 根据物品类型获取最久到期的那个
        /// </summary>
        /// <param name="itemID"></param>
        /// <returns></returns>
        public ClientItemData GetItemByLongestTime(uint itemID)
        {
            // A stack with MatureTimestamp 0 is returned at once; otherwise the latest timestamp
            // wins, and null comes back when the ID is not held. Example: timestamps 500 and 900
            // give the 900 stack, while 500, 0, 900 return the 0 stack as soon as it is reached.
            ClientItemData result = null;
            if (m_dicItemTypes.ContainsKey(itemID))
            {
                for (int i = 0; i < m_dicItemTypes[itemID].Count; i++)
                {
                    if (m_dicItemTypes[itemID][i].MatureTimestamp == 0)
                    {
                        return m_dicItemTypes[itemID][i];
                    }
                    else
                    {
                        if (result == null || m_dicItemTypes[itemID][i].MatureTimestamp > result.MatureTimestamp)
                        {
                            result = m_dicItemTypes[itemID][i];
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 判断时间是否过期
        /// </summary>
        /// <param name="matureTimestamp">时间戳</param>
        /// <returns></returns>
        public bool IsTimeOverdue(int matureTimestamp)
        {
            // Zero or negative timestamps never count as overdue; a positive one is overdue from
            // the moment SavedServerTime reaches it, inclusive.
            bool result = false;
            if (matureTimestamp > 0 && ClientPlayer.Singleton.SavedServerTime >= matureTimestamp)
            {
                result = true;
            }
            return result;
        }

        #region 魅魔包

        /// <summary>
        /// Scans every held stack and keeps valid equipment matching the chosen category. All takes
        /// clothing or jewelry bag items; each slot category maps to one slot, with AllBody
        /// matching ItemCloth_3rdType.All, while Jewelry uses the jewelry bag test and Vehicle the
        /// vehicle test. A category with no branch here yields an empty list.
        /// </summary>
        public List<ClientItemData> GetFilteredMagicBagOfAll(ItemMagicBagFilter_Main type)
        {
            #region 魅魔藏品
            List<ClientItemData> result = new List<ClientItemData>();
            foreach (var item in m_dicAllItems.Values)
            {
                if (item.IsEquip())
                {
                    bool add = false;
                    if (item != null && item.IsValid())
                    {
                        if (type == ItemMagicBagFilter_Main.All && (item.IsClothByBag() || item.IsJewelryByBag()))
                        {
                            add = true;
                        }
                        else if (type == ItemMagicBagFilter_Main.Hair && item != null && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Hair))
                        {
                            add = true;
                        }
                        else if (type == ItemMagicBagFilter_Main.Coat && item != null && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Coat))
                        {
                            add = true;
                        }
                        else if (type == ItemMagicBagFilter_Main.Pants && item != null && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Pants))
                        {
                            add = true;
                        }
                        else if (type == ItemMagicBagFilter_Main.AllBody && item != null && item.IsCloth3rdType_ByType(ItemCloth_3rdType.All))
                        {
                            add = true;
                        }
                        else if (type == ItemMagicBagFilter_Main.Shoes && item != null && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Shoes))
                        {
                            add = true;
                        }

                        else if (type == ItemMagicBagFilter_Main.Jewelry && item.IsJewelryByBag())
                        {
                            add = true;
                        }

                        else if (type == ItemMagicBagFilter_Main.Vehicle && item.IsVehicle())
                        {
                            add = true;
                        }
                    }

                    if (add)
                    {
                        result.Add(item);
                    }
                }
            }
            return result;

            #endregion
        }

        /// <summary>
        /// Each single-slot helper in this region returns matches only when type equals its own
        /// category, here Hair; any other value yields an empty list.
        /// </summary>
        public List<ClientItemData> GetFilteredMagicBagOfHair(ItemMagicBagFilter_Main type)
        {
            #region 魅魔藏品
            List<ClientItemData> result = new List<ClientItemData>();
            foreach (var item in m_dicAllItems.Values)
            {
                if (item.IsEquip())
                {
                    bool add = false;
                    if (item != null && item.IsValid() && type == ItemMagicBagFilter_Main.Hair && item != null && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Hair))
                    {
                        add = true;
                    }

                    if (add)
                    {
                        result.Add(item);
                    }
                }
            }

            return result;

            #endregion
        }

        /// <summary>
        /// Returns valid Coat-slot equipment only when type is Coat.
        /// </summary>
        public List<ClientItemData> GetFilteredMagicBagOfCoat(ItemMagicBagFilter_Main type)
        {
            #region 魅魔藏品
            List<ClientItemData> result = new List<ClientItemData>();
            foreach (var item in m_dicAllItems.Values)
            {
                if (item.IsEquip())
                {
                    bool add = false;
                    if (item != null && item.IsValid() && type == ItemMagicBagFilter_Main.Coat && item != null && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Coat))
                    {
                        add = true;
                    }

                    if (add)
                    {
                        result.Add(item);
                    }
                }
            }

            return result;

            #endregion
        }

        /// <summary>
        /// Returns valid Pants-slot equipment only when type is Pants.
        /// </summary>
        public List<ClientItemData> GetFilteredMagicBagOfPants(ItemMagicBagFilter_Main type)
        {
            #region 魅魔藏品
            List<ClientItemData> result = new List<ClientItemData>();
            foreach (var item in m_dicAllItems.Values)
            {
                if (item.IsEquip())
                {
                    bool add = false;
                    if (item != null && item.IsValid() && type == ItemMagicBagFilter_Main.Pants && item != null && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Pants))
                    {
                        add = true;
                    }

                    if (add)
                    {
                        result.Add(item);
                    }
                }
            }

            return result;

            #endregion
        }

        /// <summary>
        /// AllBody matches the All slot, as it does in GetFilteredMagicBagOfAll; any other type
        /// yields nothing.
        /// </summary>
        public List<ClientItemData> GetFilteredMagicBagOfAllBody(ItemMagicBagFilter_Main type)
        {
            #region 魅魔藏品
            List<ClientItemData> result = new List<ClientItemData>();
            foreach (var item in m_dicAllItems.Values)
            {
                if (item.IsEquip())
                {
                    bool add = false;
                    if (item != null && item.IsValid() && type == ItemMagicBagFilter_Main.AllBody && item != null && item.IsCloth3rdType_ByType(ItemCloth_3rdType.All))
                    {
                        add = true;
                    }

                    if (add)
                    {
                        result.Add(item);
                    }
                }
            }

            return result;
            #endregion
        }

        /// <summary>
        /// Returns valid Shoes-slot equipment only when type is Shoes.
        /// </summary>
        public List<ClientItemData> GetFilteredMagicBagOfShoes(ItemMagicBagFilter_Main type)
        {
            #region 魅魔藏品
            List<ClientItemData> result = new List<ClientItemData>();
            foreach (var item in m_dicAllItems.Values)
            {
                if (item.IsEquip())
                {
                    bool add = false;
                    if (item != null && item.IsValid() && type == ItemMagicBagFilter_Main.Shoes && item != null && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Shoes))
                    {
                        add = true;
                    }

                    if (add)
                    {
                        result.Add(item);
                    }
                }
            }

            return result;
            #endregion
        }

        /// <summary>
        /// Top, Body and Back each group several jewelry slots. Tail belongs to both Body and Back,
        /// so a tail item appears under either, and Face and Gloves also appear here under Top and
        /// Body. All uses the jewelry bag test instead of a slot list.
        /// </summary>
        public List<ClientItemData> GetFilteredMagicBagOfJewelry(ItemBagFilter_Jewelry type)
        {
            List<ClientItemData> result = new List<ClientItemData>();
            foreach (var item in m_dicAllItems.Values)
            {
                if (item.IsEquip())
                {
                    bool add = false;
                    if (item != null && item.IsValid())
                    {
                        if (type == ItemBagFilter_Jewelry.All && item.IsJewelryByBag())
                        {
                            add = true;
                        }
                        else if (type == ItemBagFilter_Jewelry.Top && (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Top) ||
                            item.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftShoulder) ||
                            item.IsCloth3rdType_ByType(ItemCloth_3rdType.RightShoulder) ||
                            item.IsCloth3rdType_ByType(ItemCloth_3rdType.Necklace) ||
                            item.IsCloth3rdType_ByType(ItemCloth_3rdType.Finish) ||
                            item.IsCloth3rdType_ByType(ItemCloth_3rdType.Face)))
                        {
                            add = true;
                        }
                        else if (type == ItemBagFilter_Jewelry.Body && (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Tail) ||
                                item.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftBangle) ||
                                item.IsCloth3rdType_ByType(ItemCloth_3rdType.RightBangle) ||
                                item.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftHand) ||
                                item.IsCloth3rdType_ByType(ItemCloth_3rdType.RightHand) ||
                                item.IsCloth3rdType_ByType(ItemCloth_3rdType.Sp_LeftHand) ||
                                item.IsCloth3rdType_ByType(ItemCloth_3rdType.Sp_RightHand) ||
                                item.IsCloth3rdType_ByType(ItemCloth_3rdType.Gloves) ||
                                item.IsCloth3rdType_ByType(ItemCloth_3rdType.Leglet) ||
                                item.IsCloth3rdType_ByType(ItemCloth_3rdType.Skin)))
                        {
                            add = true;
                        }
                        else if (type == ItemBagFilter_Jewelry.Back && (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Tail) ||
                                 item.IsCloth3rdType_ByType(ItemCloth_3rdType.Wing))
                        )
                        {
                            add = true;
                        }
                    }

                    if (add)
                    {
                        result.Add(item);
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Returns valid Vehicle-slot equipment only when type is Vehicle.
        /// </summary>
        public List<ClientItemData> GetFilteredMagicBagOfVehicle(ItemBagFilter_Jewelry type)
        {
            List<ClientItemData> result = new List<ClientItemData>();
            foreach (var item in m_dicAllItems.Values)
            {
                if (item.IsEquip())
                {
                    bool add = false;
                    if (item != null && item.IsValid() && type == ItemBagFilter_Jewelry.Vehicle && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Vehicle))
                    {
                        add = true;
                    }


                    if (add)
                    {
                        result.Add(item);
                    }
                }
            }

            return result;
        }
        #endregion
        #region 新 衣服、饰品 背包
        #region 衣服背包
        /// <summary>
        /// 筛选衣服
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<ClientItemData> GetFilteredBagOfClothing(ItemBagFilter_Clothing type)
        {
            // AllBody groups the AllBody, UpBody and All slots, and Shoes includes socks; All uses
            // the clothing bag test.
            List<ClientItemData> result = new List<ClientItemData>();
            foreach (var item in m_dicAllItems.Values)
            {
                if (item.IsEquip())
                {
                    bool add = false;
                    if (item != null && item.IsValid())
                    {
                        if (type == ItemBagFilter_Clothing.All && item.IsClothByBag())
                        {
                            add = true;
                        }
                        else if (type == ItemBagFilter_Clothing.Hair && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Hair))
                        {
                            add = true;
                        }
                        else if (type == ItemBagFilter_Clothing.Coat && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Coat))
                        {
                            add = true;
                        }
                        else if (type == ItemBagFilter_Clothing.Pants && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Pants))
                        {
                            add = true;
                        }
                        else if (type == ItemBagFilter_Clothing.AllBody &&
                            (item.IsCloth3rdType_ByType(ItemCloth_3rdType.AllBody) ||
                            item.IsCloth3rdType_ByType(ItemCloth_3rdType.UpBody) ||
                            item.IsCloth3rdType_ByType(ItemCloth_3rdType.All)))
                        {
                            add = true;
                        }
                        else if (type == ItemBagFilter_Clothing.Shoes && (
                            item.IsCloth3rdType_ByType(ItemCloth_3rdType.Shoes) ||
                            item.IsCloth3rdType_ByType(ItemCloth_3rdType.Socks)))
                        {
                            add = true;
                        }

                    }

                    if (add)
                    {
                        result.Add(item);
                    }
                }
            }

            return result;
        }
        #endregion

        #region 星耀系列

        /// <summary>
        /// 初始化星耀系列
        /// </summary>
        public void InitStarCloth()
        {
            // Builds listStarCloth once: a synthesis formula key counts as star-series cloth when
            // any ID in its formula list appears in the star-synthesis config, so key 800 with
            // list [11, 12] qualifies if 12 is configured. It does nothing while the list has
            // entries, and ClearData empties it, so it must run again after a clear before the
            // Star filters give results.
            if (listStarCloth.Count == 0)
            {
                var formulas = Config_t_synthetise.Singleton.GetFormulas();
                var tStarSynthetise = Config_t_star_synthetise.Singleton.configDic;
                foreach (var item in formulas)
                {
                    int count = item.Value.Count;
                    for (int i = 0; i < count; i++)
                    {
                        if (tStarSynthetise.ContainsKey(item.Value[i]))
                        {
                            if (!listStarCloth.Contains(item.Key))
                            {
                                listStarCloth.Add(item.Key);
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// 是否是星耀服装
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public bool IsStarCloth(uint itemId)
        {
            // Returns false for every ID until InitStarCloth has filled the list.
            return listStarCloth.Contains(itemId);
        }


        #endregion

        /// <summary>
        /// 新增挂件
        /// </summary>
        public List<ClientItemData> GetFilteredBagOfSSCloth()
        {
            List<ClientItemData> result = new List<ClientItemData>();

            return result;
        }
        /// <summary>
        /// 筛选衣服
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<ClientItemData> GetFilteredBagOfCloth(NewBagFilter_Cloth type)
        {
            // Considers only valid equipment that passes the new clothing bag test. Max returns
            // all of it, Star returns only star-series items, and every slot category leaves
            // star-series items out, so a star-series coat shows under Star but not under Coat.
            List<ClientItemData> result = new List<ClientItemData>();
            foreach (var item in m_dicAllItems)
            {
                if (!item.Value.IsValid() || !item.Value.IsEquip() || !item.Value.IsNewClothByBag())
                {
                    continue;
                }

                if (type == NewBagFilter_Cloth.Max)
                {
                    result.Add(item.Value);
                }
                else if (type == NewBagFilter_Cloth.Hair &&
                         !listStarCloth.Contains(item.Value.ItemID) &&
                         item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.Hair))
                {
                    result.Add(item.Value);
                }
                else if (type == NewBagFilter_Cloth.Coat &&
                         !listStarCloth.Contains(item.Value.ItemID) &&
                         item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.Coat))
                {
                    result.Add(item.Value);
                }
                else if (type == NewBagFilter_Cloth.Pants &&
                         !listStarCloth.Contains(item.Value.ItemID) &&
                         item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.Pants))
                {
                    result.Add(item.Value);
                }
                else if (type == NewBagFilter_Cloth.AllBody &&
                    !listStarCloth.Contains(item.Value.ItemID) &&
                    (item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.AllBody) ||
                            item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.UpBody) ||
                            item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.All)))
                {
                    result.Add(item.Value);
                }
                else if (type == NewBagFilter_Cloth.Shoes &&
                    !listStarCloth.Contains(item.Value.ItemID) &&
                    (item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.Shoes) ||
                     item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.Socks)))
                {
                    result.Add(item.Value);
                }
                else if (type == NewBagFilter_Cloth.Gloves &&
                         !listStarCloth.Contains(item.Value.ItemID) &&
                         item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.Gloves))
                {
                    result.Add(item.Value);
                }
                else if (type == NewBagFilter_Cloth.Star && listStarCloth.Contains(item.Value.ItemID))
                {
                    result.Add(item.Value);
                }

            }

            return result;
        }
        #region List -> List
        /// <summary>
        /// 鞋/袜 筛选
        /// </summary>
        /// <param name="type"></param>
        public List<ClientItemData> GetFilteredBagOfClothShoes(List<ClientItemData> listShoes, NewBagFilter_Cloth_Shoes type)
        {
            // Max returns the input list itself, not a copy; Shoes and Socks each filter to their
            // one slot, and any other value filters on the Max slot.
            if (type == NewBagFilter_Cloth_Shoes.Max)
            {
                return listShoes;
            }

            ItemCloth_3rdType itemClothType = ItemCloth_3rdType.Max;
            switch (type)
            {
                case NewBagFilter_Cloth_Shoes.Shoes:
                    itemClothType = ItemCloth_3rdType.Shoes;
                    break;
                case NewBagFilter_Cloth_Shoes.Socks:
                    itemClothType = ItemCloth_3rdType.Socks;
                    break;
            }

            return listShoes.FindAll(s => s.IsCloth3rdType_ByType(itemClothType));
        }

        #endregion

        #region List -> Type
        /// <summary>
        /// 服装-鞋子/袜子
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<ClientItemData> GetFilteredBagOfClothShoes(NewBagFilter_Cloth_Shoes type)
        {
            // Starts from the Shoes category of GetFilteredBagOfCloth, which already holds shoes
            // and socks, then narrows to one of them.
            var listShoes = GetFilteredBagOfCloth(NewBagFilter_Cloth.Shoes);

            if (type == NewBagFilter_Cloth_Shoes.Max)
            {
                return listShoes;
            }

            ItemCloth_3rdType itemClothType = ItemCloth_3rdType.Max;
            switch (type)
            {
                case NewBagFilter_Cloth_Shoes.Shoes:
                    itemClothType = ItemCloth_3rdType.Shoes;
                    break;
                case NewBagFilter_Cloth_Shoes.Socks:
                    itemClothType = ItemCloth_3rdType.Socks;
                    break;
            }

            return listShoes.FindAll(s => s.IsCloth3rdType_ByType(itemClothType));
        }


        /// <summary>
        /// 筛选坐骑
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<ClientItemData> GetFilteredBagOfVehicle(NewBagFilter_Jewelry_Vehicle type)
        {
            // Each vehicle stack is matched to its mount card by item ID, and stacks without a
            // card are left out even for Max. The card's player count decides the category: 1 is
            // Single, 2 is Double, anything above 2 is Multiple, and 0 fits none.
            var listAnimationCard = Config_t_animation_card.Singleton.GetAllMountCard();
            List<ClientItemData> result = new List<ClientItemData>();
            foreach (var item in m_dicAllItems)
            {
                if (!item.Value.IsValid() || !item.Value.IsEquip() || !item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.Vehicle))
                {
                    continue;
                }

                var listResult = listAnimationCard.Find(s => s.f_item == item.Value.ItemID);
                if (listResult != null)
                {
                    if (type == NewBagFilter_Jewelry_Vehicle.Max)
                    {
                        result.Add(item.Value);
                    }
                    else if (listResult.f_player_count == 1 && type == NewBagFilter_Jewelry_Vehicle.Single)
                    {
                        result.Add(item.Value);
                    }
                    else if (listResult.f_player_count == 2 && type == NewBagFilter_Jewelry_Vehicle.Double)
                    {
                        result.Add(item.Value);
                    }
                    else if (listResult.f_player_count > 2 && type == NewBagFilter_Jewelry_Vehicle.Multiple)
                    {
                        result.Add(item.Value);
                    }
                }
            }

            return result;
        }
        #endregion

        #region List -> List
        /// <summary>
        /// 单人/双人/多人 筛选
        /// </summary>
        /// <param name="type"></param>
        public List<ClientItemData> GetFilteredBagOfVehicle(List<ClientItemData> listJewelry, NewBagFilter_Jewelry_Vehicle type)
        {
            // Max returns the input list unchanged, including items without a mount card; the
            // other values apply the same player-count rule as the type-based overload.
            if (type == NewBagFilter_Jewelry_Vehicle.Max)
            {
                return listJewelry;
            }

            var listAnimationCard = Config_t_animation_card.Singleton.GetAllMountCard();
            List<ClientItemData> listResult = new List<ClientItemData>();
            foreach (var clientItemData in listJewelry)
            {
                var tempAnimationCard = listAnimationCard.Find(s => s.f_item == clientItemData.ItemID);
                if (tempAnimationCard != null)
                {
                    if (tempAnimationCard.f_player_count == 1 && type == NewBagFilter_Jewelry_Vehicle.Single)
                    {
                        listResult.Add(clientItemData);
                    }
                    else if (tempAnimationCard.f_player_count == 2 && type == NewBagFilter_Jewelry_Vehicle.Double)
                    {
                        listResult.Add(clientItemData);
                    }
                    else if (tempAnimationCard.f_player_count > 2 && type == NewBagFilter_Jewelry_Vehicle.Multiple)
                    {
                        listResult.Add(clientItemData);
                    }
                }
            }

            return listResult;
        }
        #endregion

        #region 饰品背包

        /// <summary>
        /// 筛选饰品
        /// </summary>
        /// <param name="type"></param>
        public List<ClientItemData> GetFilteredBagOfJewelry(NewBagFilter_Jewelry type)
        {
            // Unlike the clothing filter this skips the IsEquip test and uses the new jewelry bag
            // test. Head groups Top and Finish, Hand includes rings and bangles, Body covers Skin,
            // shoulders, necklace, tail and leglet, and Special takes badge, track and the three
            // motion slots without checking the GameDefine switches.
            List<ClientItemData> result = new List<ClientItemData>();
            foreach (var item in m_dicAllItems)
            {
                if (!item.Value.IsValid() || !item.Value.IsNewJewelryByBag())
                {
                    continue;
                }

                if (type == NewBagFilter_Jewelry.Max)
                {
                    result.Add(item.Value);
                }
                else if (type == NewBagFilter_Jewelry.Vehicle &&
                         item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.Vehicle))
                {
                    result.Add(item.Value);
                }
                else if (type == NewBagFilter_Jewelry.Face &&
                         item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.Face))
                {
                    result.Add(item.Value);
                }
                else if (type == NewBagFilter_Jewelry.Wings &&
                         item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.Wing))
                {
                    result.Add(item.Value);
                }
                else if (type == NewBagFilter_Jewelry.Head &&
                        (item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.Top) ||
                         item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.Finish)))
                {
                    result.Add(item.Value);
                }
                else if (type == NewBagFilter_Jewelry.Hand &&
                        (item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftHand) ||
                         item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.RightHand) ||
                         item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.Sp_LeftHand) ||
                         item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.Sp_RightHand) ||
                         item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.Ring) ||
                         item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftBangle) ||
                         item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.RightBangle)))
                {
                    result.Add(item.Value);
                }
                else if (type == NewBagFilter_Jewelry.Body &&
                        (item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.Skin) ||
                         item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftShoulder) ||
                         item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.RightShoulder) ||
                         item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.Necklace) ||
                         item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.Tail) ||
                         item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.Leglet)))
                {
                    result.Add(item.Value);
                }
                else if (type == NewBagFilter_Jewelry.Special &&
                        (item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.Badge) ||
                         item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.Track) ||
                         item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.Motion_Walk) ||
                         item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.Motion_Run) ||
                         item.Value.IsCloth3rdType_ByType(ItemCloth_3rdType.Motion_Fly)))
                {
                    result.Add(item.Value);
                }

            }

            return result;
        }

        #region List -> List
        /// <summary>
        /// 头部 筛选
        /// </summary>
        /// <param name="type"></param>
        public List<ClientItemData> GetFilteredBagOfJewelry(List<ClientItemData> listJewelry, NewBagFilter_Jewelry_Head type)
        {
            // Max returns the input as it is; Head maps to the Top slot and Finish to the Finish
            // slot.
            if (type == NewBagFilter_Jewelry_Head.Max)
            {
                return listJewelry;
            }

            ItemCloth_3rdType itemClothType = ItemCloth_3rdType.Max;
            switch (type)
            {
                case NewBagFilter_Jewelry_Head.Head:
                    itemClothType = ItemCloth_3rdType.Top;
                    break;
                case NewBagFilter_Jewelry_Head.Finish:
                    itemClothType = ItemCloth_3rdType.Finish;
                    break;

            }

            return listJewelry.FindAll(s => s.IsCloth3rdType_ByType(itemClothType));
        }
        #endregion

        #region List -> Type
        /// <summary>
        /// 饰品-头部
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<ClientItemData> GetFilteredBagOfJewelry(NewBagFilter_Jewelry_Head type)
        {
            // Narrows the Head category of the main jewelry filter with the same slot mapping.
            var listJewelry = GetFilteredBagOfJewelry(NewBagFilter_Jewelry.Head);

            if (type == NewBagFilter_Jewelry_Head.Max)
            {
                return listJewelry;
            }

            ItemCloth_3rdType itemClothType = ItemCloth_3rdType.Max;
            switch (type)
            {
                case NewBagFilter_Jewelry_Head.Head:
                    itemClothType = ItemCloth_3rdType.Top;
                    break;
                case NewBagFilter_Jewelry_Head.Finish:
                    itemClothType = ItemCloth_3rdType.Finish;
                    break;

            }

            return listJewelry.FindAll(s => s.IsCloth3rdType_ByType(itemClothType));
        }
        #endregion

        #region List -> List
        /// <summary>
        /// 手部 筛选
        /// </summary>
        /// <param name="type"></param>
        public List<ClientItemData> GetFilteredBagOfJewelry(List<ClientItemData> listJewelry, NewBagFilter_Jewelry_Hand type)
        {
            // Max returns the input as it is; Hand keeps the four hand slots, Ring keeps rings,
            // Bangle keeps both bangle sides, and any other value returns an empty list.
            if (type == NewBagFilter_Jewelry_Hand.Max)
            {
                return listJewelry;
            }

            List<ClientItemData> listResult = new List<ClientItemData>();
            switch (type)
            {
                case NewBagFilter_Jewelry_Hand.Hand:
                    listResult = listJewelry.FindAll(s =>
                        s.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftHand) ||
                        s.IsCloth3rdType_ByType(ItemCloth_3rdType.RightHand) ||
                        s.IsCloth3rdType_ByType(ItemCloth_3rdType.Sp_LeftHand) ||
                        s.IsCloth3rdType_ByType(ItemCloth_3rdType.Sp_RightHand));
                    break;
                case NewBagFilter_Jewelry_Hand.Ring:
                    listResult = listJewelry.FindAll(s => s.IsCloth3rdType_ByType(ItemCloth_3rdType.Ring));
                    break;
                case NewBagFilter_Jewelry_Hand.Bangle:
                    listResult = listJewelry.FindAll(s => s.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftBangle) ||
                    s.IsCloth3rdType_ByType(ItemCloth_3rdType.RightBangle));
                    break;

            }

            return listResult;
        }

        #endregion

        #region List -> Type
        /// <summary>
        /// 饰品-手部
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<ClientItemData> GetFilteredBagOfJewelry(NewBagFilter_Jewelry_Hand type)
        {
            // Narrows the Hand category of the main jewelry filter with the same rules as the list
            // overload.
            var listJewelry = GetFilteredBagOfJewelry(NewBagFilter_Jewelry.Hand);

            if (type == NewBagFilter_Jewelry_Hand.Max)
            {
                return listJewelry;
            }

            List<ClientItemData> listResult = new List<ClientItemData>();
            switch (type)
            {
                case NewBagFilter_Jewelry_Hand.Hand:
                    listResult = listJewelry.FindAll(s =>
                        s.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftHand) ||
                        s.IsCloth3rdType_ByType(ItemCloth_3rdType.RightHand) ||
                        s.IsCloth3rdType_ByType(ItemCloth_3rdType.Sp_LeftHand) ||
                        s.IsCloth3rdType_ByType(ItemCloth_3rdType.Sp_RightHand));
                    break;
                case NewBagFilter_Jewelry_Hand.Ring:
                    listResult = listJewelry.FindAll(s => s.IsCloth3rdType_ByType(ItemCloth_3rdType.Ring));
                    break;
                case NewBagFilter_Jewelry_Hand.Bangle:
                    listResult = listJewelry.FindAll(s => s.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftBangle) ||
                                                          s.IsCloth3rdType_ByType(ItemCloth_3rdType.RightBangle));
                    break;

            }

            return listResult;
        }
        #endregion

        #region List -> List
        /// <summary>
        /// 身体 筛选
        /// </summary>
        /// <param name="type"></param>
        public List<ClientItemData> GetFilteredBagOfJewelry(List<ClientItemData> listJewelry, NewBagFilter_Jewelry_Body type)
        {
            // Max returns the input as it is; each sub-category maps to its slots, Shoulder
            // covering both sides, and an unhandled value returns an empty list.
            if (type == NewBagFilter_Jewelry_Body.Max)
            {
                return listJewelry;
            }

            List<ClientItemData> listResult = new List<ClientItemData>();
            switch (type)
            {
                case NewBagFilter_Jewelry_Body.Skin:
                    listResult = listJewelry.FindAll(s => s.IsCloth3rdType_ByType(ItemCloth_3rdType.Skin));
                    break;
                case NewBagFilter_Jewelry_Body.Shoulder:
                    listResult = listJewelry.FindAll(s =>
                        s.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftShoulder) ||
                        s.IsCloth3rdType_ByType(ItemCloth_3rdType.RightShoulder));
                    break;
                case NewBagFilter_Jewelry_Body.Necklace:
                    listResult = listJewelry.FindAll(s => s.IsCloth3rdType_ByType(ItemCloth_3rdType.Necklace));
                    break;

                case NewBagFilter_Jewelry_Body.Tail:
                    listResult = listJewelry.FindAll(s => s.IsCloth3rdType_ByType(ItemCloth_3rdType.Tail));
                    break;

                case NewBagFilter_Jewelry_Body.Leglet:
                    listResult = listJewelry.FindAll(s => s.IsCloth3rdType_ByType(ItemCloth_3rdType.Leglet));
                    break;
            }

            return listResult;
        }
        #endregion

        #region List -> Type
        /// <summary>
        /// 饰品-身体
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<ClientItemData> GetFilteredBagOfJewelry(NewBagFilter_Jewelry_Body type)
        {
            // Narrows the Body category of the main jewelry filter with the same rules as the list
            // overload.
            var listJewelry = GetFilteredBagOfJewelry(NewBagFilter_Jewelry.Body);

            if (type == NewBagFilter_Jewelry_Body.Max)
            {
                return listJewelry;
            }

            List<ClientItemData> listResult = new List<ClientItemData>();
            switch (type)
            {
                case NewBagFilter_Jewelry_Body.Skin:
                    listResult = listJewelry.FindAll(s => s.IsCloth3rdType_ByType(ItemCloth_3rdType.Skin));
                    break;
                case NewBagFilter_Jewelry_Body.Shoulder:
                    listResult = listJewelry.FindAll(s =>
                        s.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftShoulder) ||
                        s.IsCloth3rdType_ByType(ItemCloth_3rdType.RightShoulder));
                    break;
                case NewBagFilter_Jewelry_Body.Necklace:
                    listResult = listJewelry.FindAll(s => s.IsCloth3rdType_ByType(ItemCloth_3rdType.Necklace));
                    break;

                case NewBagFilter_Jewelry_Body.Tail:
                    listResult = listJewelry.FindAll(s => s.IsCloth3rdType_ByType(ItemCloth_3rdType.Tail));
                    break;

                case NewBagFilter_Jewelry_Body.Leglet:
                    listResult = listJewelry.FindAll(s => s.IsCloth3rdType_ByType(ItemCloth_3rdType.Leglet));
                    break;
            }

            return listResult;
        }
        #endregion

        #region List -> List
        /// <summary>
        /// 特殊 筛选
        /// </summary>
        /// <param name="type"></param>
        public List<ClientItemData> GetFilteredBagOfJewelry(List<ClientItemData> listJewelry, NewBagFilter_Jewelry_Special type)
        {
            // Track needs GameDefine.IsTrackOpen and the three motion categories need
            // IsMotionOpen. While a switch is off the slot stays Max and a new empty list is
            // returned instead of filtering.
            if (type == NewBagFilter_Jewelry_Special.Max)
            {
                return listJewelry;
            }

            ItemCloth_3rdType itemClothType = ItemCloth_3rdType.Max;
            switch (type)
            {
                case NewBagFilter_Jewelry_Special.Badge:
                    itemClothType = ItemCloth_3rdType.Badge;
                    break;
                case NewBagFilter_Jewelry_Special.Track:
                    if (GameDefine.IsTrackOpen)
                    {
                        itemClothType = ItemCloth_3rdType.Track;
                    }
                    break;
                case NewBagFilter_Jewelry_Special.Walk:
                    if (GameDefine.IsMotionOpen)
                    {
                        itemClothType = ItemCloth_3rdType.Motion_Walk;
                    }
                    break;
                case NewBagFilter_Jewelry_Special.Run:
                    if (GameDefine.IsMotionOpen)
                    {
                        itemClothType = ItemCloth_3rdType.Motion_Run;
                    }
                    break;
                case NewBagFilter_Jewelry_Special.Fly:
                    if (GameDefine.IsMotionOpen)
                    {
                        itemClothType = ItemCloth_3rdType.Motion_Fly;
                    }
                    break;

            }

            if (itemClothType == ItemCloth_3rdType.Max)
            {
                return new List<ClientItemData>();
            }

            return listJewelry.FindAll(s => s.IsCloth3rdType_ByType(itemClothType));
        }
        #endregion

        #region List -> Type
        /// <summary>
        /// 饰品-特殊
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<ClientItemData> GetFilteredBagOfJewelry(NewBagFilter_Jewelry_Special type)
        {
            // Narrows the Special category of the main jewelry filter; the feature switches are
            // applied here, though the main filter does not check them.
            var listJewelry = GetFilteredBagOfJewelry(NewBagFilter_Jewelry.Special);

            if (type == NewBagFilter_Jewelry_Special.Max)
            {
                return listJewelry;
            }

            ItemCloth_3rdType itemClothType = ItemCloth_3rdType.Max;
            switch (type)
            {
                case NewBagFilter_Jewelry_Special.Badge:
                    itemClothType = ItemCloth_3rdType.Badge;
                    break;
                case NewBagFilter_Jewelry_Special.Track:
                    if (GameDefine.IsTrackOpen)
                    {
                        itemClothType = ItemCloth_3rdType.Track;
                    }
                    break;
                case NewBagFilter_Jewelry_Special.Walk:
                    if (GameDefine.IsMotionOpen)
                    {
                        itemClothType = ItemCloth_3rdType.Motion_Walk;
                    }
                    break;
                case NewBagFilter_Jewelry_Special.Run:
                    if (GameDefine.IsMotionOpen)
                    {
                        itemClothType = ItemCloth_3rdType.Motion_Run;
                    }
                    break;
                case NewBagFilter_Jewelry_Special.Fly:
                    if (GameDefine.IsMotionOpen)
                    {
                        itemClothType = ItemCloth_3rdType.Motion_Fly;
                    }
                    break;

            }
            if (itemClothType == ItemCloth_3rdType.Max)
            {
                return new List<ClientItemData>();
            }

            return listJewelry.FindAll(s => s.IsCloth3rdType_ByType(itemClothType));
        }
        #endregion
        #endregion
        #endregion

        #region 新 道具背包
        /// <summary>
        /// 筛选道具背包
        /// </summary>
        /// <param name="type"></param>
        public List<ClientItemData> GetFilteredBagOfItem(NewBagFilter_Props type)
        {
            // Considers valid stacks that pass the new expandable bag test and are not hidden.
            // Package holds packets and baby gifts, Spirit the three spirit item kinds, Social
            // social items and presents, Other other currencies and other items, and Max returns
            // every considered stack.
            List<ClientItemData> result = new List<ClientItemData>();
            foreach (var item in m_dicAllItems)
            {
                if (!item.Value.IsValid() || !item.Value.IsNewBagExpandable() || item.Value.IsHideExpandable())
                {
                    continue;
                }

                if (type == NewBagFilter_Props.Max)
                {
                    result.Add(item.Value);
                }
                else if (type == NewBagFilter_Props.Package && (item.Value.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Packet) ||
                                                            item.Value.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyGift)))
                {
                    result.Add(item.Value);
                }
                else if (type == NewBagFilter_Props.Materials && item.Value.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Material))
                {
                    result.Add(item.Value);
                }
                else if (type == NewBagFilter_Props.Spirit && (item.Value.IsExpendable2ndType_ByType(ItemExpendable_2ndType.SpiritChip) ||
                                                               item.Value.IsExpendable2ndType_ByType(ItemExpendable_2ndType.SpiritExp) ||
                                                               item.Value.IsExpendable2ndType_ByType(ItemExpendable_2ndType.SpiritFood)))
                {
                    result.Add(item.Value);
                }
                else if (type == NewBagFilter_Props.Social && (item.Value.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Social) ||
                         item.Value.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Present)))
                {
                    result.Add(item.Value);
                }
                else if (type == NewBagFilter_Props.Other && (item.Value.IsExpendable2ndType_ByType(ItemExpendable_2ndType.CurrencyOther) ||
                                                              item.Value.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Other)))
                {
                    result.Add(item.Value);
                }

            }

            return result;
        }

        /// <summary>
        /// 筛选道具
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<ClientItemData> GetFilteredBagOfItem(ItemBagFilter_Props type)
        {
            // GiftBag matches packets and baby gifts, and Other also takes common currency. After
            // the category test any baby travel or baby native item is dropped, so baby items
            // never appear here, not even under All.
            List<ClientItemData> result = new List<ClientItemData>();
            foreach (var item in m_dicAllItems.Values)
            {
                if (item.IsExpandable())
                {
                    bool add = false;
                    if (item != null && item.IsValid())
                    {
                        if (item.IsHideExpandable())
                        {
                            continue;
                        }

                        if (type == ItemBagFilter_Props.All)
                        {
                            add = true;
                        }
                        else if (type == ItemBagFilter_Props.GiftBag && item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Packet)
                            || (type == ItemBagFilter_Props.GiftBag && item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyGift)))
                        {
                            add = true;
                        }
                        else if (type == ItemBagFilter_Props.Materials && item != null && item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Material))
                        {
                            add = true;
                        }
                        else if (type == ItemBagFilter_Props.Sprite && item != null && (item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.SpiritExp) || item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.SpiritFood) || item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.SpiritChip)))
                        {
                            add = true;
                        }
                        else if (type == ItemBagFilter_Props.Social && item != null && (item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Social) || item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Present)))
                        {
                            add = true;
                        }
                        else if (type == ItemBagFilter_Props.Other &&
                            (item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.CurrencyCommon)
                            || item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.CurrencyOther)
                            || item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Other)))
                        {
                            add = true;
                        }

                        if (item.IsBabyTravelByBag())
                        {
                            add = false;
                        }

                        if (item.IsBabyNativeByBag())
                        {
                            add = false;
                        }
                    }

                    if (add)
                    {
                        result.Add(item);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 筛选道具
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<ClientItemData> GetFilteredBabyBagOfItem(NewBagFilter_Props type)
        {
            // Only valid expandable stacks that are baby travel or baby native items are
            // considered; Max takes all of them and each other value one baby item kind.
            List<ClientItemData> result = new List<ClientItemData>();
            foreach (var item in m_dicAllItems.Values)
            {
                if (item.IsExpandable())
                {
                    bool add = false;
                    if (item != null && item.IsValid())
                    {
                        if (item.IsBabyTravelByBag() || item.IsBabyNativeByBag())
                        {
                            if (type == NewBagFilter_Props.Max)
                            {
                                add = true;
                            }
                            else if (type == NewBagFilter_Props.Food && item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyFood))
                            {
                                add = true;
                            }
                            else if (type == NewBagFilter_Props.Lucky && item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyLucky))
                            {
                                add = true;
                            }
                            else if (type == NewBagFilter_Props.Tool && item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyTool))
                            {
                                add = true;
                            }
                            else if (type == NewBagFilter_Props.God && item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyGod))
                            {
                                add = true;
                            }
                            else if (type == NewBagFilter_Props.Native && item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyNative))
                            {
                                add = true;
                            }
                        }
                    }
                    if (add)
                    {
                        result.Add(item);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 筛选最新获得道具
        /// </summary>
        public List<ClientItemData> GetFilteredBagOfRecentGetItem(bool sortDown)
        {
            // Takes at most 30 stacks that are neither hidden nor baby-bag items, in the
            // dictionary's enumeration order, then regroups them: just gained first, then
            // equipped, then the rest, each group keeping that order. Stacks beyond the first 30
            // are never considered, even when just gained.
            List<ClientItemData> items = new List<ClientItemData>();

            items = m_dicAllItems.Values.ToList().FindAll(x => !x.IsHideExpandable() && !x.IsBabyBag()).ToList().Take(30).ToList();
            List<ClientItemData> listGetJustNow = items.FindAll(s => justGetItems.Contains(s.SingleID));
            List<ClientItemData> listEquip = items.FindAll(s => s.IsEquiped && justGetItems.Contains(s.SingleID) == false);
            List<ClientItemData> listUnlucked = items.FindAll(s => s.IsEquiped == false && justGetItems.Contains(s.SingleID) == false);

            listGetJustNow.AddRange(listEquip);
            listGetJustNow.AddRange(listUnlucked);
            return listGetJustNow;
        }


        /// <summary>
        /// Returns every valid baby travel food stack; the three helpers that follow differ only in
        /// the item kind they keep (tool, lucky, god).
        /// </summary>
        public List<ClientItemData> GetFilteredBagOfBabyTravelFood()
        {
            List<ClientItemData> result = new List<ClientItemData>();
            foreach (var item in m_dicAllItems.Values)
            {
                if (item != null && item.IsValid() && item.IsBabyTravelByBag() && item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyFood))
                {
                    result.Add(item);
                }
            }

            return result;
        }

        public List<ClientItemData> GetFilteredBagOfBabyTravelTool()
        {
            List<ClientItemData> result = new List<ClientItemData>();
            foreach (var item in m_dicAllItems.Values)
            {
                if (item != null && item.IsValid() && item.IsBabyTravelByBag() && item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyTool))
                {
                    result.Add(item);
                }
            }

            return result;
        }

        public List<ClientItemData> GetFilteredBagOfBabyTravelLucky()
        {
            List<ClientItemData> result = new List<ClientItemData>();
            foreach (var item in m_dicAllItems.Values)
            {
                if (item != null && item.IsValid() && item.IsBabyTravelByBag() && item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyLucky))
                {
                    result.Add(item);
                }
            }

            return result;
        }

        public List<ClientItemData> GetFilteredBagOfBabyTravelGod()
        {
            List<ClientItemData> result = new List<ClientItemData>();
            foreach (var item in m_dicAllItems.Values)
            {
                if (item != null && item.IsValid() && item.IsBabyTravelByBag() && item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyGod))
                {
                    result.Add(item);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns every valid baby native stack.
        /// </summary>
        public List<ClientItemData> GetFilteredBagOfBabyHandbook()
        {
            List<ClientItemData> result = new List<ClientItemData>();
            foreach (var item in m_dicAllItems.Values)
            {
                if (item != null && item.IsValid() && item.IsBabyNativeByBag())
                {
                    result.Add(item);
                }
            }

            return result;
        }

        #endregion
        #region Cloth




        /// <summary>
        /// 获取当前槽位是否已经装备
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool IsEquipCurrTypeEquip(ItemCloth_3rdType type)
        {
            // Looks through the current outfit from ClientClothGroups and returns true at the
            // first equipped entry in the given slot; null entries are skipped.
            List<ClientItemData> listClient = ClientClothGroups.Singleton.GetCurrentEquipedCloth();
            for (int i = 0, imax = listClient.Count; i < imax; i++)
            {
                if (listClient[i] != null && listClient[i].IsCloth3rdType_ByType(type))
                {
                    if (listClient[i].IsEquiped)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion


        #region Special
        /// <summary>
        /// 筛选杂项
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<ClientItemData> GetFilteredBagOfSpecial(ItemBagFilter_Special type)
        {
            // After the category test the GameDefine switches take priority: with tracks off any
            // track item is dropped, and with motion off any walk, run or fly item is dropped,
            // even under All.
            List<ClientItemData> result = new List<ClientItemData>();
            foreach (var item in m_dicAllItems.Values)
            {
                if (item.IsEquip())
                {
                    bool add = false;
                    if (item != null && item.IsValid())
                    {
                        if (type == ItemBagFilter_Special.All && item.IsSpecialByBag())
                        {
                            add = true;
                        }
                        else if (type == ItemBagFilter_Special.Ring && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Ring))
                        {
                            add = true;
                        }
                        else if (type == ItemBagFilter_Special.Badge && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Badge))
                        {
                            add = true;
                        }
                        else if (type == ItemBagFilter_Special.Track && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Track))
                        {
                            add = true;
                        }
                        else if (type == ItemBagFilter_Special.Motion_Walk && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Motion_Walk))
                        {
                            add = true;
                        }
                        else if (type == ItemBagFilter_Special.Motion_Run && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Motion_Run))
                        {
                            add = true;
                        }
                        else if (type == ItemBagFilter_Special.Motion_Fly && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Motion_Fly))
                        {
                            add = true;
                        }

                        if (!GameDefine.IsTrackOpen)
                        {
                            if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Track))
                            {
                                add = false;
                            }
                        }
                        if (!GameDefine.IsMotionOpen)
                        {
                            if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Motion_Walk)
                                || item.IsCloth3rdType_ByType(ItemCloth_3rdType.Motion_Run)
                                || item.IsCloth3rdType_ByType(ItemCloth_3rdType.Motion_Fly))
                            {
                                add = false;
                            }
                        }
                    }

                    if (add)
                    {
                        result.Add(item);
                    }
                }
            }

            return result;
        }
        #endregion

        #region DiyClothing
        /// <summary>
        /// Same categories as GetFilteredBagOfClothing, restricted to items that have a discolor
        /// config.
        /// </summary>
        public List<ClientItemData> GetFilteredDiyOfClothing(ItemBagFilter_Clothing type)
        {
            List<ClientItemData> result = new List<ClientItemData>();
            foreach (var item in m_dicAllItems.Values)
            {
                if (item.IsEquip())
                {
                    bool add = false;
                    bool isDiy = Config_t_discolor.Singleton.GetConfig(item.ItemID) != null;

                    if (item != null && item.IsValid() && isDiy)
                    {
                        if (type == ItemBagFilter_Clothing.All && item.IsClothByBag())
                        {
                            add = true;
                        }
                        else if (type == ItemBagFilter_Clothing.Hair && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Hair))
                        {
                            add = true;
                        }
                        else if (type == ItemBagFilter_Clothing.Coat && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Coat))
                        {
                            add = true;
                        }
                        else if (type == ItemBagFilter_Clothing.Pants && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Pants))
                        {
                            add = true;
                        }
                        else if (type == ItemBagFilter_Clothing.AllBody &&
                                (item.IsCloth3rdType_ByType(ItemCloth_3rdType.AllBody) ||
                                 item.IsCloth3rdType_ByType(ItemCloth_3rdType.UpBody) ||
                                 item.IsCloth3rdType_ByType(ItemCloth_3rdType.All)))
                        {
                            add = true;
                        }
                        else if (type == ItemBagFilter_Clothing.Shoes && (
                                item.IsCloth3rdType_ByType(ItemCloth_3rdType.Shoes) ||
                                item.IsCloth3rdType_ByType(ItemCloth_3rdType.Socks)))
                        {
                            add = true;
                        }
                    }

                    if (add)
                    {
                        result.Add(item);
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Walks the discolor config in its order. An owned match is moved from sourceList into
        /// ownList; otherwise a placeholder built from the config ID is added if it passes the sex
        /// check (skipped when sexFillter is false) and the category. Owned stacks left over, such
        /// as a second stack of one ID, are appended, and SortItemByOwn with true puts owned
        /// entries ahead of placeholders.
        /// </summary>
        public List<ClientItemData> GetDiyOfClothingOwnByOrder(ItemBagFilter_Clothing type, bool sexFillter = true)
        {
            List<ClientItemData> sourceList = GetFilteredDiyOfClothing(type);
            List<ClientItemData> ownList = new List<ClientItemData>();
            foreach (var dis in Config_t_discolor.Singleton.AllDiscolor)
            {
                ClientItemData findItem = sourceList.Find(x => x.ItemID == dis.f_ID);
                if (findItem != null)
                {
                    ownList.Add(findItem);
                    sourceList.Remove(findItem);
                }
                else
                {
                    ClientItemData item = ClientItemData.CreateItem(dis.f_ID);
                    bool skipItemSexFillter = !sexFillter || item.ComparedToSex(ClientPlayer.Singleton.RoleInfo.RoleSex);
                    if (!skipItemSexFillter)
                    {
                        continue;
                    }

                    if (type == ItemBagFilter_Clothing.All)
                    {
                        ownList.Add(item);
                    }
                    else if (type == ItemBagFilter_Clothing.Hair && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Hair))
                    {
                        ownList.Add(item);
                    }
                    else if (type == ItemBagFilter_Clothing.Coat && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Coat))
                    {
                        ownList.Add(item);
                    }
                    else if (type == ItemBagFilter_Clothing.Pants && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Pants))
                    {
                        ownList.Add(item);
                    }
                    else if (type == ItemBagFilter_Clothing.AllBody &&
                            (item.IsCloth3rdType_ByType(ItemCloth_3rdType.AllBody) ||
                             item.IsCloth3rdType_ByType(ItemCloth_3rdType.UpBody) ||
                             item.IsCloth3rdType_ByType(ItemCloth_3rdType.All)))
                    {
                        ownList.Add(item);
                    }
                    else if (type == ItemBagFilter_Clothing.Shoes && (
                            item.IsCloth3rdType_ByType(ItemCloth_3rdType.Shoes) ||
                            item.IsCloth3rdType_ByType(ItemCloth_3rdType.Socks)))
                    {
                        ownList.Add(item);
                    }
                }
            }
            ownList.AddRange(sourceList);
            SortItemByOwn(ownList, true);
            return ownList;
        }
        #endregion


        /// <summary>
        /// 获取相同道具ID的长链ID列表
        /// </summary>
        /// <param name="itemID"></param>
        /// <param name="result"></param>
        public void GetSameItemIDInBag(uint itemID, ref List<ClientItemData> result)
        {
            // Appends to result without clearing it, so result must be non-null and a caller
            // wanting only this ID must pass an empty list.
            if (m_dicItemTypes.ContainsKey(itemID))
            {
                for (int i = 0, imax = m_dicItemTypes[itemID].Count; i < imax; i++)
                {
                    result.Add(m_dicItemTypes[itemID][i]);
                }
            }
        }

        /// <summary>
        /// 获取可以分解的物品列表（去除身上已经装备的衣服，时间装和没有时间的物品只有一件时不算)
        /// </summary>
        /// <returns></returns>
        public Dictionary<long, ClientItemData> GetCanResolveItemList()
        {
            // Builds a preselected decompose list. A stack qualifies when it can be resolved, is
            // not equipped, is in no saved outfit, has no star rate and its item ID totals more
            // than one. For never-expiring stacks the first one met per ID is kept back and later
            // ones are taken; expiring stacks are always taken. Taken stacks get IsSelect = true,
            // and the scan stops at 30. Example: three permanent stacks of one ID give two
            // entries.
            int nTempAddCount = 0;
            List<long> listEquipedSingle = new List<long>();
            // Collects the single IDs used by every saved cloth group, so outfit pieces are kept
            // out even when they are not currently worn.
            foreach (var item in ClientClothGroups.Singleton.ClothGroups)
            {
                //判断身上穿戴的装扮需要过滤，没有装备的直接进入判断即可
                foreach (var cell in item.Value.dicCloths)
                {
                    if (cell.Value.SingleID != 0 && !listEquipedSingle.Contains(cell.Value.SingleID))
                    {
                        listEquipedSingle.Add(cell.Value.SingleID);
                    }
                }
            }



            var dic = new Dictionary<long, ClientItemData>();


            var listTemp = new List<uint>();
            foreach (var item in m_dicAllItems.Values)
            {
                uint nCount = GetItemAllCount(item.ItemID);
                if (item.CanResolve && !item.IsEquiped && nCount > 1 && !listEquipedSingle.Contains(item.SingleID) && item.m_nStarRate < 1)
                {
                    if (item.MatureTimestamp == 0 && !listTemp.Contains(item.ItemID))
                    {
                        listTemp.Add(item.ItemID);
                        continue;
                    }

                    if (item.MatureTimestamp > 0)
                    {
                        item.IsSelect = true;
                        dic.Add(item.SingleID, item);
                        nTempAddCount++;
                    }
                    else if (item.MatureTimestamp == 0 && listTemp.Contains(item.ItemID))
                    {
                        item.IsSelect = true;
                        dic.Add(item.SingleID, item);
                        nTempAddCount++;
                    }

                    if (nTempAddCount >= 30)
                    {
                        break;
                    }

                }
            }
            listEquipedSingle.Clear();
            return dic;
        }

        /// <summary>
        /// 网格排序 -- 全部品类Grid
        /// </summary>
        /// <returns></returns>
        public List<ClientItemData> SortItemByGrid(eBagGoodsSortType sortType, List<ClientItemData> list, bool sortDown)
        {
            // Splits the list into just-gained stacks, equipped ones and unequipped ones with a
            // nonzero single ID, sorts each group by the chosen key and joins them in that order.
            // DefaultSort leaves the equipped group in input order. Entries with single ID 0 that
            // are neither just gained nor equipped are left out, and the list object passed in is
            // not reordered.
            List<ClientItemData> listGetJustNow = list.FindAll(s => justGetItems.Contains(s.SingleID));
            List<ClientItemData> listEquip = list.FindAll(s => s.IsEquiped && justGetItems.Contains(s.SingleID) == false);
            List<ClientItemData> listUnlucked = list.FindAll(s => s.SingleID != 0 && s.IsEquiped == false && justGetItems.Contains(s.SingleID) == false);
            switch (sortType)
            {
                case eBagGoodsSortType.DefaultSort:
                    SortUpdateTime(listGetJustNow, sortDown);
                    SortUpdateTime(listUnlucked, sortDown);
                    break;
                case eBagGoodsSortType.Rate:
                    SortRate(listGetJustNow, sortDown);
                    SortRate(listEquip, sortDown);
                    SortRate(listUnlucked, sortDown);
                    break;
                case eBagGoodsSortType.Star:
                    SortStar(listGetJustNow, sortDown);
                    SortStar(listEquip, sortDown);
                    SortStar(listUnlucked, sortDown);
                    break;
            }

            list = listGetJustNow;
            list.AddRange(listEquip);
            list.AddRange(listUnlucked);
            return list;
        }

        /// <summary>
        /// 时更降序排序
        /// </summary>
        /// <param name="list"></param>
        private void SortUpdateTime(List<ClientItemData> list, bool sortDown)
        {
            // With sortDown the newer UpdateTime comes first and ties go to the larger
            // f_FirstOrder; with sortDown false the lambda's parameters are swapped, which
            // reverses both orders.
            if (sortDown)
            {
                list.Sort((a, b) =>
                {
                    return a.UpdateTime != b.UpdateTime ? b.UpdateTime - a.UpdateTime : b.ConfigData.f_FirstOrder.CompareTo(a.ConfigData.f_FirstOrder);
                });
            }
            else
            {
                list.Sort((b, a) =>
                {
                    return a.UpdateTime != b.UpdateTime ? b.UpdateTime - a.UpdateTime : b.ConfigData.f_FirstOrder.CompareTo(a.ConfigData.f_FirstOrder);
                });
            }
        }
        /// <summary>
        /// 稀有度降序排序
        /// </summary>
        /// <param name="list"></param>
        private void SortRate(List<ClientItemData> list, bool sortDown)
        {
            // The rarity key is f_LabelType * 100 + star rate, so the label decides while star
            // rates stay below 100: label 2 with 3 stars gives 203 and ranks above label 1 with 9
            // stars at 109. sortDown true puts the larger key first, false puts it last.
            if (sortDown)
            {
                list.Sort((a, b) => { return (b.ConfigData.f_LabelType * 100 + b.m_nStarRate).CompareTo(a.ConfigData.f_LabelType * 100 + a.m_nStarRate); });
            }
            else
            {
                list.Sort((b, a) => { return (b.ConfigData.f_LabelType * 100 + b.m_nStarRate).CompareTo(a.ConfigData.f_LabelType * 100 + a.m_nStarRate); });
            }
        }
        /// <summary>
        /// 星标降序排序
        /// </summary>
        /// <param name="list"></param>
        private void SortStar(List<ClientItemData> list, bool sortUp)
        {
            // Same scheme with the weights swapped, star rate * 100 + label: 3 stars with label 1
            // (301) rank above 2 stars with label 3 (203).
            if (sortUp)
            {
                list.Sort((a, b) => { return (b.m_nStarRate * 100 + b.ConfigData.f_LabelType).CompareTo(a.m_nStarRate * 100 + a.ConfigData.f_LabelType); });
            }
            else
            {
                list.Sort((b, a) => { return (b.m_nStarRate * 100 + b.ConfigData.f_LabelType).CompareTo(a.m_nStarRate * 100 + a.ConfigData.f_LabelType); });
            }
        }

        /// <summary>
        /// With true, owned entries come first, because false compares below true and the
        /// comparison runs from b to a.
        /// </summary>
        private void SortItemByOwn(List<ClientItemData> list, bool sortDown)
        {
            if (sortDown)
            {
                list.Sort((a, b) => { return b.IsOwn.CompareTo(a.IsOwn); });
            }
            else
            {
                list.Sort((b, a) => { return b.IsOwn.CompareTo(a.IsOwn); });
            }
        }
        #region 图鉴

        public Handbook GetHandbookById(ushort id)
        {
            // Linear search by ID; null when the handbook is not in the list.
            Handbook handbook = null;
            for (int i = 0, imax = handbookList.Count; i < imax; i++)
            {
                if (handbookList[i].m_nId == id)
                {
                    handbook = handbookList[i];
                    break;
                }
            }
            return handbook;
        }


        /// <summary>
        /// 获取图鉴套数
        /// </summary>
        /// <param name="pokdexID"> 图鉴ID</param>
        /// <returns></returns>
        public int GetSuitCountByID(ushort pokdexID)
        {
            // For a finished or rewarded handbook, returns how many pieces the sex-specific equip
            // list in pokedex config has, split on '|' with empty parts dropped, so "101|102||103"
            // counts 3. Otherwise returns how many pieces the handbook has recorded as finished.
            // Returns 0 when the handbook is unknown, the config is missing or the role sex is
            // neither Boy nor Girl.
            for (int i = 0, imax = handbookList.Count; i < imax; i++)
            {
                if (handbookList[i].m_nId == pokdexID)
                {
                    if (handbookList[i].m_nState == EHandlbookState.EHandbookState_Rewarded
                        || handbookList[i].m_nState == EHandlbookState.EHandbookState_Finished)
                    {
                        Item_t_pokedex config = Config_t_pokedex.Singleton.GetConfig(pokdexID);

                        if (config != null)
                        {
                            Sex_Type sexType = ClientPlayer.Singleton.RoleInfo.RoleSex;
                            string[] values = null;
                            if (sexType == Sex_Type.Boy)
                            {
                                values = config.f_MaleEquipList.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                            }
                            else if (sexType == Sex_Type.Girl)
                            {
                                values = config.f_FemaleEquipList.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                            }
                            if (values != null)
                            {
                                return values.Length;
                            }
                        }
                    }
                    else
                    {
                        return handbookList[i].m_listFinished.Count;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// 根据类型获取已经集齐的套装数量
        /// </summary>
        /// <param name="pokdexType">图鉴类型</param>
        /// <returns>已经集齐的数量</returns>
        public int GetOveredHandbookCountByType(ePokedexType pokdexType)
        {
            // Counts pokedex entries of the type whose handbook state is Finished or Rewarded;
            // each pokedex ID is narrowed to ushort for the state lookup.
            int over = 0;
            var listPokdex = Config_t_pokedex.Singleton.GetSuitGather((uint)pokdexType);

            if (listPokdex != null)
            {
                int count = listPokdex.Count;
                for (int i = 0; i < count; i++)
                {
                    EHandlbookState state = GetEHandbookStateByID((ushort)listPokdex[i].f_PokedexID);
                    if (state == EHandlbookState.EHandbookState_Finished || state == EHandlbookState.EHandbookState_Rewarded)
                    {
                        over++;
                    }
                }
            }

            return over;
        }

        /// <summary>
        /// 根据图鉴ID获取图鉴的状态
        /// </summary>
        /// <param name="Id">图鉴ID</param>
        /// <returns>状态</returns>
        public EHandlbookState GetEHandbookStateByID(ushort Id)
        {
            // An ID that is not in handbookList reads as EHandbookState_Init.
            foreach (var item in handbookList)
            {
                if (item.m_nId == Id)
                {
                    return item.m_nState;
                }
            }
            return EHandlbookState.EHandbookState_Init;
        }
        /// <summary>
        /// 检测图鉴是否已经领取
        /// </summary>
        /// <param name="id"> 图鉴ID</param>
        /// <returns></returns>

        public bool CheckIsGotPokedexRewardById(ushort id)
        {
            if (GetEHandbookStateByID(id) == EHandlbookState.EHandbookState_Rewarded)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// 检测图鉴是否可以领取
        /// </summary>
        /// <param name="id"> 图鉴ID</param>
        /// <returns></returns>
        public bool CheckIsCanPokedexRewardById(ushort id)
        {
            if (GetEHandbookStateByID(id) == EHandlbookState.EHandbookState_Finished)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取服装图鉴集齐数量
        /// </summary>
        /// <param name="id"> 服装ID</param>
        /// <param name="pokedexId"> 图鉴ID</param>
        /// <returns></returns>
        public int GetPokedexClothCountById(uint id, ushort pokedexId)
        {
            // A finished or rewarded handbook counts 1 for any cloth ID; otherwise the result is
            // how many times the ID appears in the finished list. An unknown handbook gives 0.
            int retValue = 0;
            var handbook = GetHandbookById(pokedexId);
            if (handbook != null)
            {
                if (handbook.m_nState == EHandlbookState.EHandbookState_Rewarded
                    || handbook.m_nState == EHandlbookState.EHandbookState_Finished)
                {
                    retValue++;
                }
                else
                {
                    int count = handbook.m_listFinished.Count;
                    for (int i = 0; i < count; i++)
                    {
                        if (id == handbook.m_listFinished[i])
                        {
                            retValue++;
                        }
                    }
                }
            }
            return retValue;
        }

        /// <summary>
        /// 获取图鉴套数
        /// </summary>
        /// <param name="handBookId"> 图鉴ID</param>
        /// <returns></returns>
        public int GetSuitCountByID(uint handBookId, Sex_Type sex)
        {
            // Counts the handbook's composing item IDs of which the player holds at least one; Boy
            // uses the male list and every other sex the female list. Unknown handbook IDs give 0.
            List<uint> temp = null;
            int suitCount = 0;

            var configDict = Config_t_Illustratedhandbook.Singleton.IllHandBookDict;

            if (configDict.ContainsKey(handBookId))
            {
                temp = (sex == Sex_Type.Boy)
                    ? configDict[handBookId].MaleComposeIDList
                    : configDict[handBookId].FeMaleComposeIDList;

                for (int i = 0; i < temp.Count; i++)
                {
                    if (CSingleton<ClientItem>.Singleton.GetItemAllCount(temp[i]) > 0)
                    {
                        suitCount++;
                    }
                }
            }
            return suitCount;
        }

        /// <summary>
        /// Each of these holds the config list last fetched by the matching red-point method, which
        /// reloads it on every call.
        /// </summary>
        List<Item_t_Illustratedhandbook> illClothList;

        List<Item_t_Illustratedhandbook> illConstellationClothList;

        List<Item_t_Illustratedhandbook> illAccessoryList;

        List<Item_t_Illustratedhandbook> illRideList;

        List<Item_t_Illustratedhandbook> illWingList;

        List<Item_t_Illustratedhandbook> illSpiritList;

        List<Item_t_Illustratedhandbook> illBabyList;

        /// <summary>
        /// 服装图鉴红点信息  - 适用于魅魔城图鉴，服装星座图鉴
        /// </summary>
        /// <returns></returns>
        public bool ShowClothRP()
        {
            // Checks the player clothing handbooks first and the star-cloth handbooks only when
            // none of those is ready.
            illClothList = Config_t_Illustratedhandbook.Singleton.GetPlayerClothList;
            if (CollectFinished(illClothList))
            {
                return true;
            }
            illConstellationClothList = Config_t_Illustratedhandbook.Singleton.GetClothConfigsByType(HandBookType.StarCloth);
            return CollectFinished(illConstellationClothList);
        }

        /// <summary>
        /// 搭配服装图鉴红点信息
        /// </summary>
        /// <returns></returns>
        public bool ShowAccessoryRP()
        {
            illAccessoryList = Config_t_Illustratedhandbook.Singleton.AccessoryClothList;
            return CollectFinished(illAccessoryList);
        }

        /// <summary>
        /// 坐骑图鉴红点信息
        /// </summary>
        /// <returns></returns>
        public bool ShowRideRP()
        {
            illRideList = Config_t_Illustratedhandbook.Singleton.GetClothConfigsByType(HandBookType.Ride);
            return CollectFinished(illRideList);
        }

        /// <summary>
        /// 羽翼图鉴红点信息
        /// </summary>
        /// <returns></returns>
        public bool ShowWingRP()
        {
            illWingList = Config_t_Illustratedhandbook.Singleton.GetClothConfigsByType(HandBookType.Wing);
            return CollectFinished(illWingList);
        }

        /// <summary>
        /// Cache of owned spirit IDs, rebuilt only when the number of owned spirits differs from
        /// its length.
        /// </summary>
        List<uint> ownSpilitIdList = new List<uint>();

        /// <summary>
        /// 精灵图鉴红点信息
        /// </summary>
        /// <returns></returns>
        public bool ShowSpilitRP()
        {
            // Signals when any spirit handbook whose female compose ID names an owned spirit is
            // not yet claimed. The compose ID is read with uint.Parse, which throws
            // FormatException on text that is not a number. No spirit handbooks means false.
            illSpiritList = Config_t_Illustratedhandbook.Singleton.GetClothConfigsByType(HandBookType.Spirit);
            if (illSpiritList.Count == 0)
            {
                return false;
            }

            List<ClientSpiritData> listSpirit = ClientSpirit.Singleton.GetAllOwnedSpiritList();
            Sex_Type roleSex = ClientPlayer.Singleton.RoleInfo.RoleSex;

            if (listSpirit.Count != ownSpilitIdList.Count)
            {
                ownSpilitIdList.Clear();
                foreach (var item in listSpirit)
                {
                    ownSpilitIdList.Add(item.Config.f_SpiritID);
                }
            }

            foreach (Item_t_Illustratedhandbook handBook in illSpiritList)
            {
                uint spiritID = uint.Parse(handBook.f_FemaleComposeID);
                if (ownSpilitIdList.Contains(spiritID) &&
                    !CSingleton<ClientItem>.Singleton.FinishHandBookList.Contains(handBook.f_IllustratedHandbookID))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 宝贝图鉴红点信息
        /// </summary>
        /// <returns></returns>
        public bool ShowBabyRP()
        {
            // Returns false when there are no babies. Otherwise signals when any child handbook's
            // first female compose item is held, per ClientBaby's count, and that handbook is not
            // yet claimed.
            List<BabyInfo> listBaby = CSingleton<ClientBaby>.Singleton.Babies;

            if (listBaby.Count == 0)
            {
                return false;
            }

            Sex_Type roleSex = listBaby[0].EnumSex;

            illBabyList = Config_t_Illustratedhandbook.Singleton.GetChildClothList;

            List<uint> listHandBoekId = CSingleton<ClientItem>.Singleton.FinishHandBookList;

            foreach (Item_t_Illustratedhandbook handBook in illBabyList)
            {
                if (CSingleton<ClientBaby>.Singleton.GetOwnItemAllCount(handBook.FeMaleComposeIDList[0]) > 0 &&
                    !listHandBoekId.Contains(handBook.f_IllustratedHandbookID))
                {
                    return true;
                }
            }

            return false;
        }





        /// <summary>
        /// 综合图鉴红点信息 - 图鉴Page1
        /// </summary>
        /// <returns></returns>
        public bool ShowHandBookRP()
        {
            // Short-circuits: evaluation stops at the first category that reports a red point, so
            // later lists are not reloaded.
            return ShowClothRP() ||
                   ShowAccessoryRP() ||
                   ShowRideRP() ||
                   ShowWingRP() ||
                   ShowSpilitRP() ||
                   ShowBabyRP();
        }

        /// <summary>
        /// 集齐标签是否显示
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        bool CollectFinished(List<Item_t_Illustratedhandbook> list)
        {
            // Reports whether any handbook in the list is ready to claim: every composing item for
            // the role's sex is held, at least one held stack of those items has ExpiredTime 0,
            // the handbook is not in FinishHandBookList, and its trimmed compose string is not
            // "0". A null list gives false.
            List<uint> listHandBoekId = CSingleton<ClientItem>.Singleton.FinishHandBookList;
            Sex_Type roleSex = ClientPlayer.Singleton.RoleInfo.RoleSex;
            if (list == null)
            {
                return false;
            }

            foreach (var item in list)
            {
                string strSuit = roleSex == Sex_Type.Boy ? item.f_MaleComposeID : item.f_FemaleComposeID;
                strSuit = strSuit.Trim(' ');
                List<uint> suitList = roleSex == Sex_Type.Boy ? item.MaleComposeIDList : item.FeMaleComposeIDList;
                int suitItemCount = 0;
                // valid needs just one never-expiring stack among all pieces, not one per piece;
                // an empty piece list leaves it false, so such a handbook never reports.
                bool valid = false;
                for (int i = 0; i < suitList.Count; i++)
                {
                    if (GetItemAllCount(suitList[i]) > 0)
                    {
                        suitItemCount++;
                    }

                    List<ClientItemData> listClientData = GetItemInfoByItemID(suitList[i]);
                    for (int j = 0; j < listClientData.Count; j++)
                    {
                        if ((listClientData[j]).ExpiredTime == 0)
                        {
                            valid = true;
                            break;
                        }
                    }
                }

                // suitItemCount counts pieces held at all, so holding 3 of 4 pieces gives 3 < 4
                // and no red point.
                if (valid && suitItemCount >= suitList.Count && !listHandBoekId.Contains(item.f_IllustratedHandbookID))
                {
                    if (!strSuit.Equals("0"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        #region Warehouse

        /// <summary>
        /// Sorts in place by ascending m_sortID, so IDs given key 0 come first.
        /// </summary>
        void SortHomeList(ref List<HomeHouseData> list)
        {
            list.Sort((a, b) => { return a.m_sortID.CompareTo(b.m_sortID); });
        }

        /// <summary>
        /// Splits counts above 9999 into full slots of 9999 plus one remainder slot, dropping a
        /// remainder of 0. Example: 20000 runs the loop for i = 0..2, giving two slots of 9999 and
        /// a last one of 20000 % 9999 = 2; 19998 gives exactly two full slots. Each piece copies
        /// item ID, sort ID and time, and indexID is left to the caller.
        /// </summary>
        List<HomeHouseData> RedoList(List<HomeHouseData> list)
        {
            uint singleMax = 9999;
            List<HomeHouseData> newList = new List<HomeHouseData>();

            foreach (var item in list)
            {
                if (item.count <= singleMax)
                {
                    newList.Add(item);

                    continue;
                }
                else
                {
                    for (int i = 0; i < item.count / singleMax + 1; i++)
                    {
                        if (i == item.count / singleMax)
                        {
                            HomeHouseData lastData = new HomeHouseData();
                            lastData.count = item.count % singleMax;
                            lastData.itemID = item.itemID;
                            lastData.m_sortID = item.m_sortID;
                            lastData.time = item.time;
                            if (lastData.count != 0)
                            {
                                newList.Add(lastData);
                            }
                        }
                        else
                        {
                            HomeHouseData somedata = new HomeHouseData();
                            somedata.count = singleMax;
                            somedata.itemID = item.itemID;
                            somedata.m_sortID = item.m_sortID;
                            somedata.time = item.time;
                            newList.Add(somedata);
                        }
                    }
                }
            }
            return newList;
        }

        /// <summary>
        /// Builds one entry per warehouse-configured item ID from the held stacks. Several stacks
        /// of one ID give a single entry because the isAdd check skips IDs already in resultList,
        /// and the entry's count is the total across stacks. Its time comes from the first stack
        /// met.
        /// </summary>
        public List<HomeHouseData> GetWarehouseItem()
        {

            Item_t_home_warehouse[] Array = Config_t_home_warehouse.Singleton.Array;
            List<HomeHouseData> resultList = new List<HomeHouseData>();
            bool isAdd;

            foreach (var item in m_dicAllItems.Values)
            {
                isAdd = false;
                foreach (var cell in Array)
                {
                    if (item.ItemID == cell.f_ItemID)
                    {
                        HomeHouseData list = new HomeHouseData();
                        // IDs waiting in HomeRefreshList get sort key 0 so they lead after
                        // sorting; the rest use the config's order ID.
                        if (HomeRefreshList.Contains(cell.f_ItemID))
                        {
                            list.m_sortID = 0;
                        }
                        else
                        {
                            list.m_sortID = cell.f_Order_ID;
                        }
                        list.itemID = item.ItemID;
                        // For wall items one is held back from the count, so a total of 3 shows 2;
                        // a wall ID with a total of 1 gets no entry at all.
                        if (cell.f_type == (uint)WarehouseType.Wall)
                        {
                            if (GetItemAllCount(item.ItemID) == 1)
                            {
                                continue;
                            }
                            else
                            {
                                list.count = GetItemAllCount(item.ItemID) - 1; //remove main wall
                            }

                        }
                        else
                        {
                            list.count = GetItemAllCount(item.ItemID);
                        }
                        list.time = item.MatureTimestamp;

                        if (resultList.Count != 0)
                        {
                            foreach (var le in resultList)
                            {
                                if (le.itemID == item.ItemID)
                                {
                                    isAdd = true;
                                }
                            }
                        }
                        if (!isAdd)
                        {
                            resultList.Add(list);
                        }
                    }
                }
            }
            // Sort, split large counts, then number the entries 0..n-1 in their final order.
            SortHomeList(ref resultList);
            resultList = RedoList(resultList);
            for (int i = 0; i < resultList.Count; i++)
            {
                resultList[i].indexID = i;
            }

            return resultList;
        }

        /// <summary>
        /// Same pipeline as GetWarehouseItem for one warehouse type, without the HomeRefreshList
        /// priority. Seed maps to Planting, Cereal to Grains, Vegetable to Vegetables, Furniture to
        /// Wall, and the others to the like-named type. A kind with no case returns an empty list.
        /// </summary>
        public List<HomeHouseData> GetWarehouseItem(ItemWarehouseFilter kind)
        {
            Item_t_home_warehouse[] Array = Config_t_home_warehouse.Singleton.Array;
            List<HomeHouseData> resultList = new List<HomeHouseData>();
            bool isAdd;
            switch (kind)
            {
                case ItemWarehouseFilter.Seed:


                    foreach (var item in m_dicAllItems.Values)
                    {
                        isAdd = false;
                        foreach (var cell in Array)
                        {
                            if (item.ItemID == cell.f_ItemID && cell.f_type == (uint)(WarehouseType.Planting))
                            {
                                HomeHouseData list = new HomeHouseData();
                                list.m_sortID = cell.f_Order_ID;
                                list.itemID = item.ItemID;
                                list.count = GetItemAllCount(item.ItemID);
                                list.time = item.MatureTimestamp;

                                if (resultList.Count != 0)
                                {
                                    foreach (var le in resultList)
                                    {
                                        if (le.itemID == item.ItemID)
                                        {
                                            isAdd = true;
                                        }
                                    }
                                }
                                if (!isAdd)
                                {
                                    resultList.Add(list);
                                }
                            }
                        }
                    }
                    SortHomeList(ref resultList);
                    resultList = RedoList(resultList);
                    for (int i = 0; i < resultList.Count; i++)
                    {
                        resultList[i].indexID = i;
                    }
                    break;
                case ItemWarehouseFilter.Fertilizer:

                    foreach (var item in m_dicAllItems.Values)
                    {
                        isAdd = false;
                        foreach (var cell in Array)
                        {
                            if (item.ItemID == cell.f_ItemID && cell.f_type == (uint)(WarehouseType.Fertilizer))
                            {
                                HomeHouseData list = new HomeHouseData();
                                list.m_sortID = cell.f_Order_ID;
                                list.itemID = item.ItemID;
                                list.count = GetItemAllCount(item.ItemID);
                                list.time = item.MatureTimestamp;

                                if (resultList.Count != 0)
                                {
                                    foreach (var le in resultList)
                                    {
                                        if (le.itemID == item.ItemID)
                                        {
                                            isAdd = true;
                                        }
                                    }
                                }
                                if (!isAdd)
                                {
                                    resultList.Add(list);
                                }
                            }
                        }
                    }
                    SortHomeList(ref resultList);
                    resultList = RedoList(resultList);
                    for (int i = 0; i < resultList.Count; i++)
                    {
                        resultList[i].indexID = i;
                    }
                    break;

                case ItemWarehouseFilter.Fruit:

                    foreach (var item in m_dicAllItems.Values)
                    {
                        isAdd = false;
                        foreach (var cell in Array)
                        {
                            if (item.ItemID == cell.f_ItemID && cell.f_type == (uint)(WarehouseType.Fruit))
                            {
                                HomeHouseData list = new HomeHouseData();
                                list.m_sortID = cell.f_Order_ID;
                                list.itemID = item.ItemID;
                                list.count = GetItemAllCount(item.ItemID);
                                list.time = item.MatureTimestamp;

                                if (resultList.Count != 0)
                                {
                                    foreach (var le in resultList)
                                    {
                                        if (le.itemID == item.ItemID)
                                        {
                                            isAdd = true;
                                        }
                                    }
                                }
                                if (!isAdd)
                                {
                                    resultList.Add(list);
                                }
                            }
                        }
                    }
                    SortHomeList(ref resultList);
                    resultList = RedoList(resultList);
                    for (int i = 0; i < resultList.Count; i++)
                    {
                        resultList[i].indexID = i;
                    }

                    break;

                case ItemWarehouseFilter.Vegetable:

                    foreach (var item in m_dicAllItems.Values)
                    {
                        isAdd = false;
                        foreach (var cell in Array)
                        {
                            if (item.ItemID == cell.f_ItemID && cell.f_type == (uint)(WarehouseType.Vegetables))
                            {
                                HomeHouseData list = new HomeHouseData();
                                list.m_sortID = cell.f_Order_ID;
                                list.itemID = item.ItemID;
                                list.count = GetItemAllCount(item.ItemID);
                                list.time = item.MatureTimestamp;

                                if (resultList.Count != 0)
                                {
                                    foreach (var le in resultList)
                                    {
                                        if (le.itemID == item.ItemID)
                                        {
                                            isAdd = true;
                                        }
                                    }
                                }
                                if (!isAdd)
                                {
                                    resultList.Add(list);
                                }
                            }
                        }
                    }
                    SortHomeList(ref resultList);
                    resultList = RedoList(resultList);
                    for (int i = 0; i < resultList.Count; i++)
                    {
                        resultList[i].indexID = i;
                    }

                    break;

                case ItemWarehouseFilter.Cereal:

                    foreach (var item in m_dicAllItems.Values)
                    {
                        isAdd = false;
                        foreach (var cell in Array)
                        {
                            if (item.ItemID == cell.f_ItemID && cell.f_type == (uint)(WarehouseType.Grains))
                            {
                                HomeHouseData list = new HomeHouseData();
                                list.m_sortID = cell.f_Order_ID;
                                list.itemID = item.ItemID;
                                list.count = GetItemAllCount(item.ItemID);
                                list.time = item.MatureTimestamp;

                                if (resultList.Count != 0)
                                {
                                    foreach (var le in resultList)
                                    {
                                        if (le.itemID == item.ItemID)
                                        {
                                            isAdd = true;
                                        }
                                    }
                                }
                                if (!isAdd)
                                {
                                    resultList.Add(list);
                                }
                            }
                        }
                    }
                    SortHomeList(ref resultList);
                    resultList = RedoList(resultList);
                    for (int i = 0; i < resultList.Count; i++)
                    {
                        resultList[i].indexID = i;
                    }

                    break;

                case ItemWarehouseFilter.Wood:

                    foreach (var item in m_dicAllItems.Values)
                    {
                        isAdd = false;
                        foreach (var cell in Array)
                        {

                            if (item.ItemID == cell.f_ItemID && cell.f_type == (uint)(WarehouseType.Wood))
                            {
                                HomeHouseData list = new HomeHouseData();
                                list.m_sortID = cell.f_Order_ID;
                                list.itemID = item.ItemID;
                                list.count = GetItemAllCount(item.ItemID);
                                list.time = item.MatureTimestamp;

                                if (resultList.Count != 0)
                                {
                                    foreach (var le in resultList)
                                    {
                                        if (le.itemID == item.ItemID)
                                        {
                                            isAdd = true;
                                        }
                                    }
                                }
                                if (!isAdd)
                                {
                                    resultList.Add(list);
                                }
                            }
                        }
                    }
                    SortHomeList(ref resultList);
                    resultList = RedoList(resultList);
                    for (int i = 0; i < resultList.Count; i++)
                    {
                        resultList[i].indexID = i;
                    }
                    break;

                case ItemWarehouseFilter.Furniture:
                    foreach (var item in m_dicAllItems.Values)
                    {
                        isAdd = false;
                        foreach (var cell in Array)
                        {
                            if (item.ItemID == cell.f_ItemID && cell.f_type == (uint)(WarehouseType.Wall))
                            {
                                HomeHouseData list = new HomeHouseData();
                                list.m_sortID = cell.f_Order_ID;
                                list.itemID = item.ItemID;
                                // As in the unfiltered list, a wall item with a total of 1 is
                                // hidden and larger totals show one less.
                                if (GetItemAllCount(item.ItemID) != 1)
                                {
                                    list.count = GetItemAllCount(item.ItemID) - 1;
                                    list.time = item.MatureTimestamp;
                                    if (resultList.Count != 0)
                                    {
                                        foreach (var le in resultList)
                                        {
                                            if (le.itemID == item.ItemID)
                                            {
                                                isAdd = true;
                                            }
                                        }
                                    }
                                    if (!isAdd)
                                    {
                                        resultList.Add(list);
                                    }
                                }
                            }
                        }
                    }
                    SortHomeList(ref resultList);
                    resultList = RedoList(resultList);
                    for (int i = 0; i < resultList.Count; i++)
                    {
                        resultList[i].indexID = i;
                    }
                    break;
            }
            return resultList;
        }

        /// <summary>
        /// Returns every held stack whose item ID has furniture config, one entry per stack.
        /// </summary>
        public List<ClientItemData> GetFurniture()
        {
            List<ClientItemData> retList = new List<ClientItemData>();
            var furnitureInfos = Config_t_home_furniture.Singleton.configDic;
            foreach (var item in m_dicAllItems.Values)
            {
                if (furnitureInfos.ContainsKey(item.ItemID))
                {
                    retList.Add(item);
                }
            }
            return retList;
        }

        #endregion



        #region Reward
        /// <summary>
        /// Merges and splits a reward list for display. Entries with m_nMatune of -1 are grouped by
        /// item ID and their counts summed as long, then cast to uint; other entries stay separate.
        /// Everything is ordered by item ID, then counts above 9999 are split as in RedoList.
        /// Example: (5, 3, -1), (5, 4, -1) and (7, 1, 100) become (5, 7, -1) and (7, 1, 100). A new
        /// list is returned.
        /// </summary>
        public static List<RewardItemElem> RedoRewardElementList(ref List<RewardItemElem> rewardItemElems)
        {
            var listStackable = rewardItemElems.Where(x => x.m_nMatune == -1);
            var listCanNotStack = rewardItemElems.Where(x => x.m_nMatune != -1);

            var listCanStack = listStackable
                .GroupBy(s => s.m_nItemID)
                .Select(p =>
                    new
                    {
                        Key = p.Key,
                        totalCount = (uint)p.Sum(x => (long)x.m_nCount)
                    });

            List<RewardItemElem> list = new List<RewardItemElem>();
            foreach (var item in listCanStack)
            {
                RewardItemElem elem = new RewardItemElem();
                elem.m_nItemID = item.Key;
                elem.m_nCount = item.totalCount;
                elem.m_nMatune = -1;

                list.Add(elem);
            }
            foreach (var item in listCanNotStack)
            {
                list.Add(item);
            }
            list = list.OrderBy(x => x.m_nItemID).ToList();
            uint singleMax = 9999;
            List<RewardItemElem> newList = new List<RewardItemElem>();
            foreach (var item in list)
            {
                if (item.m_nCount <= singleMax)
                {
                    newList.Add(item);

                    continue;
                }
                else
                {
                    // The loop runs count / 9999 + 1 times; the last pass holds the remainder and
                    // adds nothing when it is 0.
                    for (int i = 0; i < item.m_nCount / singleMax + 1; i++)
                    {
                        if (i == item.m_nCount / singleMax)
                        {
                            RewardItemElem lastData = new RewardItemElem();
                            lastData.m_nCount = item.m_nCount % singleMax;
                            lastData.m_nItemID = item.m_nItemID;
                            lastData.m_nMatune = item.m_nMatune;
                            if (lastData.m_nCount != 0)
                            {
                                newList.Add(lastData);
                            }
                        }
                        else
                        {
                            RewardItemElem somedata = new RewardItemElem();
                            somedata.m_nCount = singleMax;
                            somedata.m_nItemID = item.m_nItemID;
                            somedata.m_nMatune = item.m_nMatune;
                            newList.Add(somedata);
                        }
                    }
                }
            }

            return newList;



        }
        #endregion
        #region 合成配方 判断等级是否在背包

        /// <summary>
        /// 返回背包中指定类型的道具ID列表
        /// </summary>
        /// <param name="type1"></param>
        /// <param name="type2"></param>
        /// <returns></returns>
        public List<uint> GetAllItemByType(Item_1stType type1, ItemExpendable_2ndType type2)
        {
            // Tests the first stack of each item ID against the first- and second-level types and
            // returns each matching item ID once.
            ushort T1stType = (ushort)type1;
            ushort T2ndType = (ushort)type2;
            List<uint> ResultList = new List<uint>();

            foreach (var item in m_dicItemTypes)
            {
                List<ClientItemData> listResult = item.Value;

                if (listResult.Count != 0)
                {
                    var ClientItem = listResult[0];

                    if (ClientItem.ConfigData.f_Type1 == T1stType && ClientItem.ConfigData.f_Type2 == T2ndType)
                    {
                        ResultList.Add(ClientItem.ItemID);
                    }
                }

            }
            return ResultList;
        }

        public uint GetItemCountBy3rdType(ItemCloth_3rdType type)
        {
            // Counts distinct item IDs whose first stack's ConfigData.f_Type2 equals the given
            // slot value; quantities are not summed.
            ushort _3rdType = (ushort)type;
            uint count = 0;
            foreach (var item in m_dicItemTypes)
            {
                List<ClientItemData> listResult = item.Value;

                if (listResult.Count != 0)
                {
                    var ClientItem = listResult[0];

                    if (ClientItem.ConfigData.f_Type2 == _3rdType)
                    {
                        count++;
                    }
                }
            }
            return count;
        }
        #endregion

        /// <summary>
        /// For each coupon config entry, adds the first held stack of its item ID; coupons not held
        /// are skipped, so the result follows the config array's order.
        /// </summary>
        public List<ClientItemData> GetAllCouponItem()
        {
            List<ClientItemData> result = new List<ClientItemData>();

            Item_t_activity_coupon[] tempArray = Config_t_activity_coupon.Singleton.Array;
            for (int i = 0; i < tempArray.Length; i++)
            {
                ClientItemData temp = GetItemByItemID(tempArray[i].f_ItemID);
                if (temp != null)
                {
                    result.Add(temp);
                }
            }

            return result;
        }


        /// <summary>
        /// 当获得新物品时触发
        /// </summary>
        private void AddJustGetItems(long id)
        {
            // NewGetEvent(true) fires only when the ID is newly added, so adding an already
            // highlighted stack again raises nothing.
            if (!justGetItems.Contains(id))
            {
                justGetItems.Add(id);
                NewGetEvent?.Invoke(true);
            }
        }
        public bool ContainJustGetItem(long id)
        {
            return justGetItems.Contains(id);
        }

        /// <summary>
        /// NewGetEvent(false) fires only when an ID was actually removed.
        /// </summary>
        public void RemoveJustGetItem(long id)
        {
            if (justGetItems.Contains(id))
            {
                justGetItems.Remove(id);
                NewGetEvent?.Invoke(false);
            }
        }

        /// <summary>
        /// False for null or empty input; otherwise true when any stack in it is just gained.
        /// </summary>
        public bool ContainJustGetItems(List<ClientItemData> _listCurItem)
        {
            if (_listCurItem == null || _listCurItem.Count == 0)
            {
                return false;
            }
            else
            {
                return _listCurItem.Find(x => justGetItems.Contains(x.SingleID)) != null;
            }
        }
        public bool isJustGetItemEmpty()
        {
            if (justGetItems.Count == 0)
            {
                return false;
            }
            else return true;
        }

        /// <summary>
        /// Form of ContainJustGetItem that takes the stack itself; a null stack gives false.
        /// </summary>
        public bool ContainJustGetItem(ClientItemData item)
        {
            if (item == null)
            {
                return false;
            }
            return justGetItems.Contains(item.SingleID);
        }
    }
}
