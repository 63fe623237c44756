/*
 * Keeps the player's outfit groups, which are numbered slots mapping each clothing category to an
 * item, together with the default outfit of each character model. The first sync push builds
 * per-model defaults from config and picks the current model's defaults. It then loads the
 * server's groups, creates any missing slots up to the largest VIP collocation count, filling them
 * with defaults, and records the VIP level that opens each slot. Update, unlock, rename and select
 * requests show a wait overlay and store their target in shared fields (updateGroupID,
 * unLockGroupID, updateGroupName). The matching response handler reads these fields back, so only
 * one request using a field should be pending at a time. Results reach the UI as Messenger events
 * named by the string constants.
 */
using JallaRa;
using JallaRa.Network.Utility;
using System;
using System.Collections.Generic;
using Common;
using static Common.AppInterface;
using Common.Messenger;

namespace ClientData
{
    /// <summary>
    /// One outfit slot. dicCloths holds at most one item per category, and openVipLevel is filled
    /// in during sync.
    /// </summary>
    public class ClientClothGroupData
    {
        public byte groupID;
        public string groupName;
        public Dictionary<ItemCloth_3rdType, ClientItemData> dicCloths = new Dictionary<ItemCloth_3rdType, ClientItemData>(ItemCommonDef.ClothEnumComparer);
        public ushort openVipLevel;
    }

    public class ClientClothGroups : CSingleton<ClientClothGroups>, IClentDataProcesser
    {
        public const string Str_UpdateCurrentClothGroupRes = "UpdateCurrentClothGroupRes";
        public const string Str_UpdateClothGroupByIDRes = "UpdateClothGroupByIDRes";
        public const string Str_UpdateClothNameRes = "UpdateClothNameRes";
        public const string Str_SelectClothGroupRes = "SelectClothGroupRes";
        public const string Str_UnLockClothGroupRes = "UnLockClothGroupRes";
        public const string Str_ChangeClothRes = "ChangeClothRes";

        public const string Str_CheckClothAwakenBtn = "CheckClothAwakenBtn";

        public const string Str_ClothGroupChangeName = "ClothGroupChangeName";

        public const string Str_ChangeClothResDCW = "ChangeClothResDCW"; //日常必做切换服装响应

        /// <summary>
        /// The highest f_FashionCollocationNum across all VIP rows, set only during sync. It is
        /// zero before then, so IsInClothGroups scans no slots.
        /// </summary>
        private int MaxGroups;

        private byte m_CurGroupID;                  //当前分组
        public byte m_MaxGroupID;                   //当前解锁的服装套装分组
        private Dictionary<byte, ClientClothGroupData> m_DicClothGroups = new Dictionary<byte, ClientClothGroupData>();
        private Dictionary<ItemCloth_3rdType, ClientItemData> m_DicDefaultCloth = new Dictionary<ItemCloth_3rdType, ClientItemData>(ItemCommonDef.ClothEnumComparer);
        /// <summary>
        /// Default outfits keyed by the model index from Config_t_default_fashion.
        /// AppendDefaultClothGroup reads these for any model; m_DicDefaultCloth is the current
        /// model's entry.
        /// </summary>
        private Dictionary<byte, Dictionary<ItemCloth_3rdType, ClientItemData>> m_DicDefaultModle = new Dictionary<byte, Dictionary<ItemCloth_3rdType, ClientItemData>>();

        /// <summary>
        /// A single list reused by GetCurrentEquipedCloth. Each call replaces its contents, so a
        /// caller that keeps the returned list sees it change.
        /// </summary>
        List<ClientItemData> currentEquipedCloths = new List<ClientItemData>();

        /// <summary>
        /// Set only by the three-argument UpdateClothGroup. The update response checks only whether
        /// it is non-null.
        /// </summary>
        private Action UpdateCloth;
        private byte updateGroupID;
        string updateGroupName = string.Empty;
        /// <summary>
        /// Lets the update response hide the overlay only when this client sent a request; update
        /// pushes that no request caused leave the overlay alone.
        /// </summary>
        private bool isSendUpdateGroup;
        private byte unLockGroupID;

        #region Event Register
        public void RegisterMessage()
        {
            ClientHandle.RegPushMsg_Item_SyncClothGroup(OnNotifySyncClothGroup);             // 获取第一次获取服饰数据回调 
            ClientHandle.RegPushMsg_Item_ClothGroupUpdate(OnNotifyClothGroupUpdate);
            // A successful line switch empties the groups and defaults, so the next sync can build
            // them again.
            Messenger.AddListener("SwitchLineSuccess", ClearData);
        }

        public void RemoveMessage()
        {
            // Only the line-switch listener is removed here.
            Messenger.RemoveListener("SwitchLineSuccess", ClearData);
        }
        #endregion Event Register
        #region Data Interface
        public void ClearData()
        {
            // The current group falls back to 0, while m_MaxGroupID and MaxGroups keep their
            // values.
            m_CurGroupID = 0;
            if (m_DicClothGroups != null)
            {
                m_DicClothGroups.Clear();
            }
            if (m_DicDefaultModle != null)
            {
                m_DicDefaultModle.Clear();
            }
            if (m_DicDefaultCloth != null)
            {
                m_DicDefaultCloth.Clear();
            }
        }
        #endregion Data Interface

        public void Update()
        {
        }

        public byte CurGroupID
        {
            get { return m_CurGroupID; }
        }
        public byte CurMaxUnLockGroupID
        {
            get { return m_MaxGroupID; }
        }
        public Dictionary<byte, ClientClothGroupData> ClothGroups
        {
            get { return m_DicClothGroups; }
        }
        public Dictionary<ItemCloth_3rdType, ClientItemData> DefaultCloths
        {
            get { return m_DicDefaultCloth; }
        }
        public ClientItemData GetDefaultCloth(ItemCloth_3rdType t)
        {
            if (m_DicDefaultCloth.ContainsKey(t))
            {
                return m_DicDefaultCloth[t];
            }

            return null;
        }

        public Dictionary<byte, long> currentEquipedCloth()
        {
            Dictionary<byte, long> dic = new Dictionary<byte, long>();
            // Uses the indexer, so the current group must already exist, which means sync has run.
            // Keys are GetClothPos bytes and values are SingleIDs. Entries with SingleID 0 are
            // skipped, and Add requires every kept category to map to a distinct position.
            Dictionary<ItemCloth_3rdType, ClientItemData> mDic = m_DicClothGroups[m_CurGroupID].dicCloths;

            for (ItemCloth_3rdType category = ItemCloth_3rdType.Hair; category < ItemCloth_3rdType.Max; category++)
            {
                if (mDic.ContainsKey(category)
                    && mDic[category].SingleID != 0)
                {
                    dic.Add((byte)(mDic[category].GetClothPos()), mDic[category].SingleID);
                }
            }
            return dic;
        }

        public Dictionary<byte, long> GetEquopedCloth(byte id)
        {
            Dictionary<byte, long> dic = new Dictionary<byte, long>();
            // Same as currentEquipedCloth but for any group id, returning config ItemIDs and
            // skipping entries with ItemID 0. The group id must exist.
            Dictionary<ItemCloth_3rdType, ClientItemData> mDic = m_DicClothGroups[id].dicCloths;

            for (ItemCloth_3rdType category = ItemCloth_3rdType.Hair; category < ItemCloth_3rdType.Max; category++)
            {
                if (mDic.ContainsKey(category) && mDic[category].ItemID != 0)
                {
                    dic.Add((byte)(mDic[category].GetClothPos()), mDic[category].ItemID);
                }
            }
            return dic;
        }

        public List<ClientItemData> GetCurrentEquipedCloth()
        {
            currentEquipedCloths.Clear();

            if (m_DicClothGroups.ContainsKey(m_CurGroupID))
            {

                for (ItemCloth_3rdType category = ItemCloth_3rdType.Hair; category < ItemCloth_3rdType.Max; category++)
                {
                    if (m_DicClothGroups[m_CurGroupID].dicCloths.ContainsKey(category) && m_DicClothGroups[m_CurGroupID].dicCloths[category] != null)
                    {
                        // Keeps an entry that has no SingleID, or whose SingleID still resolves in
                        // ClientItem. Items that have left the inventory are dropped from the
                        // result.
                        if (m_DicClothGroups[m_CurGroupID].dicCloths[category].SingleID == 0 || CSingleton<ClientItem>.Singleton.GetItemBySingleID(m_DicClothGroups[m_CurGroupID].dicCloths[category].SingleID) != null)
                        {
                            currentEquipedCloths.Add(m_DicClothGroups[m_CurGroupID].dicCloths[category]);
                        }
                    }
                }
            }

            return currentEquipedCloths;
        }

        public List<ClientItemData> GetOtherSexCloth()
        {


            return null;
        }

        /// <summary>
        /// Applies the same filter as GetCurrentEquipedCloth, but returns ItemIDs in a new list on
        /// each call, in category order from Hair up to Max.
        /// </summary>
        public List<uint> GetCurrentEquipedClothByID()
        {
            List<uint> curID = new List<uint>();
            if (m_DicClothGroups.ContainsKey(m_CurGroupID))
            {
                for (ItemCloth_3rdType category = ItemCloth_3rdType.Hair; category < ItemCloth_3rdType.Max; category++)
                {
                    if (m_DicClothGroups[m_CurGroupID].dicCloths.ContainsKey(category) && m_DicClothGroups[m_CurGroupID].dicCloths[category] != null)
                    {
                        if (m_DicClothGroups[m_CurGroupID].dicCloths[category].SingleID == 0 || CSingleton<ClientItem>.Singleton.GetItemBySingleID(m_DicClothGroups[m_CurGroupID].dicCloths[category].SingleID) != null)
                        {
                            curID.Add(m_DicClothGroups[m_CurGroupID].dicCloths[category].ItemID);
                        }
                    }
                }
            }
            return curID;
        }

        /// <summary>
        /// Matches on config ItemID and looks only at the current group; an unknown group gives
        /// false.
        /// </summary>
        public bool IsInCurrentClothGroup(uint itemID)
        {
            if (m_DicClothGroups.ContainsKey(m_CurGroupID))
            {
                for (ItemCloth_3rdType category = ItemCloth_3rdType.Hair; category < ItemCloth_3rdType.Max; category++)
                {
                    if (m_DicClothGroups[m_CurGroupID].dicCloths.ContainsKey(category) && m_DicClothGroups[m_CurGroupID].dicCloths[category] != null
                        && m_DicClothGroups[m_CurGroupID].dicCloths[category].ItemID == itemID)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A singleID of 0 returns false straight away, so entries without an instance id never
        /// match. Only slots 0 to MaxGroups-1 are scanned.
        /// </summary>
        public bool IsInClothGroups(long singleID)
        {
            if (singleID != 0)
            {
                for (byte i = 0; i < MaxGroups; i++)
                {
                    if (m_DicClothGroups.ContainsKey(i))
                    {
                        for (ItemCloth_3rdType category = ItemCloth_3rdType.Hair; category < ItemCloth_3rdType.Max; category++)
                        {
                            if (m_DicClothGroups[i].dicCloths.ContainsKey(category) && m_DicClothGroups[i].dicCloths[category].SingleID == singleID)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the SingleID map for a single-slot change. It starts from the owned items of the
        /// current group, keyed by category byte, then removes the given type when itemSingleID is
        /// 0, or sets or replaces it otherwise. For example, if the group owns Hair with id 5, (9,
        /// Coat) gives {Hair:5, Coat:9}, and (0, Hair) gives {}.
        /// </summary>
        public Dictionary<byte, long> GetChangedClothGroupData(long itemSingleID, ItemCloth_3rdType type)
        {
            Dictionary<byte, long> dic = new Dictionary<byte, long>();

            if (m_DicClothGroups.ContainsKey(m_CurGroupID))
            {
                ClientClothGroupData cgd = m_DicClothGroups[m_CurGroupID];
                for (ItemCloth_3rdType category = ItemCloth_3rdType.Hair; category < ItemCloth_3rdType.Max; category++)
                {
                    if (cgd.dicCloths.ContainsKey(category) && cgd.dicCloths[category].IsOwn)
                    {
                        dic.Add((byte)category, cgd.dicCloths[category].SingleID);
                    }
                }
            }
            if (itemSingleID == 0)
            {
                dic.Remove((byte)type);
            }
            else
            {
                dic[(byte)type] = itemSingleID;
            }

            return dic;
        }

        /// <summary>
        /// Maps each item id to its category through Config_t_item.f_Type2 and drops ids without
        /// config. Two ids of the same category make Add throw. The given model's defaults then
        /// fill every category still missing, except where the exclusion rules below apply.
        /// </summary>
        public List<uint> AppendDefaultClothGroup(List<uint> itemsID, byte modleID)
        {
            Dictionary<ItemCloth_3rdType, uint> clothIDs = new Dictionary<ItemCloth_3rdType, uint>(ItemCommonDef.ClothEnumComparer);
            for (int i = 0; i < itemsID.Count; i++)
            {
                var v = Config_t_item.Singleton.GetConfig(itemsID[i]);
                if (v != null)
                {
                    clothIDs.Add(((ItemCloth_3rdType)v.f_Type2), itemsID[i]);
                }
            }

            if (m_DicDefaultModle.ContainsKey(modleID))
            {
                Dictionary<ItemCloth_3rdType, ClientItemData> defaultClothIDs = m_DicDefaultModle[modleID];

                for (ItemCloth_3rdType category = ItemCloth_3rdType.Hair; category < ItemCloth_3rdType.Max; category++)
                {
                    if (defaultClothIDs.ContainsKey(category)
                        && !clothIDs.ContainsKey(category))
                    {
                        // Hair is left out when UpBody or AllBody is present. Coat is left out for
                        // UpBody, AllBody or All, Pants for AllBody or All, and Shoes for AllBody.
                        // For example, input with an AllBody item gets no default Hair, Coat,
                        // Pants or Shoes. RefreshGroupCloths uses the same rules.
                        if (category == ItemCloth_3rdType.Hair
                    && (clothIDs.ContainsKey(ItemCloth_3rdType.UpBody) || clothIDs.ContainsKey(ItemCloth_3rdType.AllBody)))
                            continue;
                        if (category == ItemCloth_3rdType.Coat
                            && (clothIDs.ContainsKey(ItemCloth_3rdType.UpBody) || clothIDs.ContainsKey(ItemCloth_3rdType.AllBody) || clothIDs.ContainsKey(ItemCloth_3rdType.All)))
                            continue;
                        if (category == ItemCloth_3rdType.Pants
                            && (clothIDs.ContainsKey(ItemCloth_3rdType.AllBody) || clothIDs.ContainsKey(ItemCloth_3rdType.All)))
                            continue;
                        if (category == ItemCloth_3rdType.Shoes
                            && (clothIDs.ContainsKey(ItemCloth_3rdType.AllBody)))
                            continue;
                        clothIDs[category] = defaultClothIDs[category].ItemID;
                    }
                }
            }

            return new List<uint>(clothIDs.Values);
        }
        #region Network Methods

        /// <summary>
        /// Handles the initial group sync. The defaults must be built first, because
        /// RefreshGroupCloths and the empty-slot fill both read m_DicDefaultCloth.
        /// </summary>
        private void OnNotifySyncClothGroup(Object param)
        {
            var defaults = Config_t_default_fashion.Singleton.Array;
            #region 解决多次登录保存为初始值问题
            // Builds one category-to-item map per default-fashion row. Skin items are excluded,
            // and ids with no item config are logged and skipped.
            for (int i = 0; i < defaults.Length; i++)
            {
                var cloths = defaults[i].ClothesID;
                Dictionary<ItemCloth_3rdType, ClientItemData> dicCloths = new Dictionary<ItemCloth_3rdType, ClientItemData>(ItemCommonDef.ClothEnumComparer);

                for (int j = 0; j < cloths.Length; j++)
                {
                    var data = Config_t_item.Singleton.GetConfig(cloths[j]);
                    if (data == null)
                    {
                        UnityEngine.Debug.LogWarning("获取服饰配置失败. Item_t_item id:" + cloths[j]);
                        continue;
                    }

                    ItemCloth_3rdType t = ((ItemCloth_3rdType)data.f_Type2);
                    if (t != ItemCloth_3rdType.Skin)
                    {
                        dicCloths[t] = ClientItemData.CreateItem(cloths[j]);
                    }
                }
                // Add throws if an f_IndexesId repeats or if the maps are still present from an
                // earlier sync, so ClearData must run between two syncs.
                m_DicDefaultModle.Add((byte)(defaults[i].f_IndexesId), dicCloths);
                if (CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID == defaults[i].f_IndexesId)
                {
                    // After this, m_DicDefaultCloth is the same dictionary object as this model's
                    // entry in m_DicDefaultModle. If no row matches the player's ModelID, the
                    // previous dictionary stays.
                    m_DicDefaultCloth = dicCloths;
                }
            }

            GameMsg_S2C_Item_SyncClothGroup msg = param as GameMsg_S2C_Item_SyncClothGroup;
            m_CurGroupID = msg.m_nCurGroupID;
            m_MaxGroupID = msg.m_nMaxGroupID;
            for (int i = 0, len = msg.m_mapClothGroup.Count; i < len; i++)
            {
                ClientClothGroupData cgdata = new ClientClothGroupData();
                cgdata.groupID = msg.m_mapClothGroup[i].m_nGroupID;
                cgdata.groupName = msg.m_mapClothGroup[i].m_strGroupName;
                RefreshGroupCloths(cgdata, msg.m_mapClothGroup[i].m_mapClothes);
                // The indexer lets a repeated group id overwrite an earlier one in the same
                // message.
                m_DicClothGroups[cgdata.groupID] = cgdata;
            }
            #endregion
            var config = Config_t_vip.Singleton.Array;
            // Takes the largest slot count over all VIP rows. Rows allowing 2, 3 and 5 give slots
            // 0 to 4.
            MaxGroups = 0;
            for (int i = 0, len = config.Length; i < len; i++)
            {
                MaxGroups = Math.Max(config[i].f_FashionCollocationNum, MaxGroups);
            }
            // 添加默认服装与解锁服装信息
            for (int i = 0; i < MaxGroups; i++)
            {
                // A slot the server did not send gets a new dictionary holding the current model's
                // default items; the item objects themselves are shared with m_DicDefaultCloth.
                if (!m_DicClothGroups.ContainsKey((byte)i))
                {
                    ClientClothGroupData cgdata = new ClientClothGroupData();
                    cgdata.groupID = (byte)i;
                    //初始化默认服饰
                    foreach (var key in m_DicDefaultCloth.Keys)
                    {
                        cgdata.dicCloths[key] = m_DicDefaultCloth[key];
                    }
                    m_DicClothGroups[cgdata.groupID] = cgdata;
                }
            }
            // For slot i, this takes the first VIP row in array order whose count exceeds i. With
            // rows (VIP0:2, VIP1:3, VIP3:5), slots 0 and 1 get 0, slot 2 gets 1, and slots 3 and 4
            // get 3. The row that set MaxGroups qualifies for every slot, so each slot receives a
            // value. The result is the lowest level only if rows are ordered by rising count.
            for (int i = 0; i < MaxGroups; i++)
            {
                for (int j = 0; j < config.Length; j++)
                {
                    if (config[j].f_FashionCollocationNum > i)
                    {
                        m_DicClothGroups[(byte)i].openVipLevel = (ushort)config[j].f_VIP;
                        break;
                    }
                }
            }

            // Runs only after all groups are built.
            CSingleton<ClientDiscolor>.Singleton.GetDiscolorData();
        }
        /// <summary>
        /// Rebuilds a group from a server map. Keys are cast to categories, and SingleIDs that
        /// ClientItem cannot resolve are dropped. Every category still empty then takes the current
        /// model's default, using the same exclusions as AppendDefaultClothGroup. For example, a
        /// map holding only an AllBody item yields AllBody plus any default categories other than
        /// Hair, Coat, Pants and Shoes.
        /// </summary>
        void RefreshGroupCloths(ClientClothGroupData group, Dictionary<byte, long> dic)
        {
            group.dicCloths.Clear();
            foreach (byte cat in dic.Keys)
            {
                var item = CSingleton<ClientItem>.Singleton.GetItemBySingleID(dic[cat]);
                if (item != null)
                {
                    group.dicCloths.Add((ItemCloth_3rdType)cat, item);
                }
            }

            foreach (var cat in m_DicDefaultCloth.Keys)
            {
                if (!group.dicCloths.ContainsKey(cat))
                {
                    if (cat == ItemCloth_3rdType.Hair
                        && (group.dicCloths.ContainsKey(ItemCloth_3rdType.UpBody) || group.dicCloths.ContainsKey(ItemCloth_3rdType.AllBody)))
                        continue;
                    if (cat == ItemCloth_3rdType.Coat
                        && (group.dicCloths.ContainsKey(ItemCloth_3rdType.UpBody) || group.dicCloths.ContainsKey(ItemCloth_3rdType.AllBody) || group.dicCloths.ContainsKey(ItemCloth_3rdType.All)))
                        continue;
                    if (cat == ItemCloth_3rdType.Pants
                        && (group.dicCloths.ContainsKey(ItemCloth_3rdType.AllBody) || group.dicCloths.ContainsKey(ItemCloth_3rdType.All)))
                        continue;
                    if (cat == ItemCloth_3rdType.Shoes
                        && (group.dicCloths.ContainsKey(ItemCloth_3rdType.AllBody)))
                        continue;
                    group.dicCloths[cat] = m_DicDefaultCloth[cat];
                }
            }
        }

        /// <summary>
        /// byte.MaxValue stands for the current group. A two-argument call binds to this overload,
        /// which leaves UpdateCloth as an earlier three-argument call set it.
        /// </summary>
        public void UpdateClothGroup(Dictionary<byte, long> dicClothInfo, byte groupID = byte.MaxValue)
        {
            UIMessageMgr.ShowMsgWait(true);

            isSendUpdateGroup = true;
            GameMsg_C2S_Item_UpdateClothGroup msg = new GameMsg_C2S_Item_UpdateClothGroup();
            updateGroupID = (groupID == byte.MaxValue) ? CurGroupID : groupID;
            msg.m_nGroupID = updateGroupID;
            msg.m_mapClothes = dicClothInfo;
            ClientHandle.SendMsg_Item_UpdateClothGroup(msg);
        }

        public void UpdateClothGroup(Dictionary<byte, long> dicClothInfo, byte groupID, Action updateCloth = null)
        {
            UIMessageMgr.ShowMsgWait(true);

            isSendUpdateGroup = true;
            GameMsg_C2S_Item_UpdateClothGroup msg = new GameMsg_C2S_Item_UpdateClothGroup();
            updateGroupID = (groupID == byte.MaxValue) ? CurGroupID : groupID;
            msg.m_nGroupID = updateGroupID;
            msg.m_mapClothes = dicClothInfo;
            ClientHandle.SendMsg_Item_UpdateClothGroup(msg);
            // Passing null here clears any callback left by an earlier call.
            UpdateCloth = updateCloth;
        }

        /// <summary>
        /// Handles the update reply and server pushes. An m_nMsgCode of 0 means success.
        /// </summary>
        private void OnNotifyClothGroupUpdate(Object onReturn)
        {

            if (isSendUpdateGroup)
            {
                isSendUpdateGroup = false;
                UIMessageMgr.ShowMsgWait(false);
            }
            var resultObj = onReturn as GameMsg_S2C_Item_UpdateClothGroupRes;
            if (resultObj.m_nMsgCode == 0u)
            {
                if (m_DicClothGroups.ContainsKey(resultObj.m_nGroupID))
                {
                    RefreshGroupCloths(m_DicClothGroups[resultObj.m_nGroupID], resultObj.m_mapClothes);
                }
                // The current group and other groups go out on separate events, the latter
                // carrying the group id.
                if (resultObj.m_nGroupID == CurGroupID)
                {
                    Messenger<bool>.Broadcast(Str_UpdateCurrentClothGroupRes, true);
                }
                else
                {
                    Messenger<byte>.Broadcast(Str_UpdateClothGroupByIDRes, resultObj.m_nGroupID);
                }
                // Str_ChangeClothRes fires only while a non-null callback from the three-argument
                // overload is stored; the callback itself is not invoked here.
                if (UpdateCloth != null)
                {
                    Messenger<bool>.Broadcast(Str_ChangeClothRes, true);
                }
                Messenger.Broadcast(Str_ChangeClothResDCW);
                Messenger.Broadcast(Str_CheckClothAwakenBtn);
                //更新服装信息
                if (RoomModule.GetRoom() != null && RoomModule.GetRoom().cardDic.ContainsKey(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID))
                {
                    RoomModule.GetRoom().cardDic.Remove(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
                }
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(resultObj.m_nMsgCode.ToString()));
                // A failure reports false on the current-group event, whichever group was the
                // target.
                Messenger<bool>.Broadcast(Str_UpdateCurrentClothGroupRes, false);
            }
        }

        /// <summary>
        /// byte.MaxValue stands for the current group. unLockGroupID carries the target to the
        /// reply handler.
        /// </summary>
        public void UnlockClothGroup(byte groupID = byte.MaxValue)
        {
            UIMessageMgr.ShowMsgWait(true);

            GameMsg_C2S_Item_UnlockClothGroup msg = new GameMsg_C2S_Item_UnlockClothGroup();
            unLockGroupID = (groupID == byte.MaxValue) ? CurGroupID : groupID;
            msg.m_nGroupID = unLockGroupID;
            ClientHandle.SendMsg_Item_UnlockClothGroup(msg, OnUnlockClothGroupResHandle);
        }

        private void OnUnlockClothGroupResHandle(Object param)
        {
            UIMessageMgr.ShowMsgWait(false);
            var resultObj = param as GameMsg_S2C_Item_UnlockClothGroupRes;
            if (resultObj.m_nMsgCode == 0u)
            {
                // On success, the unlocked maximum becomes the requested id as given.
                m_MaxGroupID = unLockGroupID;
                Messenger<bool>.Broadcast(Str_UnLockClothGroupRes, true);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(resultObj.m_nMsgCode.ToString()));
                Messenger<bool>.Broadcast(Str_UnLockClothGroupRes, false);
            }
        }

        /// <summary>
        /// The id and name are kept in the shared fields. The local name changes only after the
        /// server accepts it.
        /// </summary>
        public void UpDateClothGroupName(string strName, byte groupID)
        {
            UIMessageMgr.ShowMsgWait(true);
            updateGroupID = groupID;
            updateGroupName = strName;
            GameMsg_C2S_Item_RenameClothGroup msg = new GameMsg_C2S_Item_RenameClothGroup();
            msg.m_nGroupID = groupID;
            msg.m_strName = strName;
            ClientHandle.SendMsg_Item_RenameClothGroup(msg, OnUpdateClothGroupNameResHandle);
        }

        private void OnUpdateClothGroupNameResHandle(Object param)
        {
            UIMessageMgr.ShowMsgWait(false);
            var resultObj = param as GameMsg_S2C_Item_RenameClothGroupRes;
            if (resultObj.m_nMsgCode == 0u)
            {
                if (m_DicClothGroups.ContainsKey(updateGroupID))
                {
                    m_DicClothGroups[updateGroupID].groupName = updateGroupName;
                }
                Messenger<byte, string>.Broadcast(Str_UpdateClothNameRes, updateGroupID, updateGroupName);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(resultObj.m_nMsgCode.ToString()));
            }
        }

        /// <summary>
        /// updateGroupID is shared with the update and rename requests and is read back by the
        /// reply.
        /// </summary>
        public void SelectClothGroup(byte groupID)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Item_SelectClothGroup msg = new GameMsg_C2S_Item_SelectClothGroup();
            msg.m_nGroupID = groupID;
            updateGroupID = groupID;
            ClientHandle.SendMsg_Item_SelectClothGroup(msg, OnSelectClothGroupResHandle);
        }

        private void OnSelectClothGroupResHandle(Object param)
        {
            UIMessageMgr.ShowMsgWait(false);
            var resultObj = param as GameMsg_S2C_Item_SelectClothGroupRes;
            if (resultObj.m_nMsgCode == 0u)
            {
                // After a successful switch, each owned item in the new group is checked against
                // the inventory. Missing items are collected by ItemID; the others are kept by
                // position. For example, an owned Hair still held and an owned Coat that is gone
                // give the list [Coat's ItemID]. The group is then rebuilt from Hair plus
                // defaults.
                m_CurGroupID = updateGroupID;
                var curEquipedClothList = m_DicClothGroups.ContainsKey(m_CurGroupID)
                    ? new List<ClientItemData>(m_DicClothGroups[m_CurGroupID].dicCloths.Values)
                    : new List<ClientItemData>();
                Dictionary<byte, long> clothDic = new Dictionary<byte, long>();
                List<uint> newClothArray = new List<uint>();
                var isChange = false;
                for (int i = 0; i < curEquipedClothList.Count; i++)
                {
                    if (curEquipedClothList[i].IsOwn)
                    {

                        if (CSingleton<ClientItem>.Singleton.GetItemBySingleID(curEquipedClothList[i].SingleID) == null)
                        {
                            isChange = true;
                            newClothArray.Add(curEquipedClothList[i].ItemID);
                        }
                        else
                        {
                            clothDic.Add((byte)curEquipedClothList[i].GetClothPos(), curEquipedClothList[i].SingleID);
                        }
                    }
                }

                if (isChange)
                {
                    UnityEngine.Debug.Log($"ClothGroupID: {m_CurGroupID} NotFindCloth!");
                    // isChange can be true only if the group existed, so the indexer is safe to
                    // use here.
                    RefreshGroupCloths(m_DicClothGroups[m_CurGroupID], clothDic);
                    Messenger<bool, List<uint>>.Broadcast(Str_SelectClothGroupRes, true, newClothArray);
                }
                else
                {
                    Messenger<bool, List<uint>>.Broadcast(Str_SelectClothGroupRes, true, null);
                }

            }
            else
            {
                // The error box appears only inside a room, but the false result is always
                // broadcast.
                if (RoomModule.GetRoom() != null)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(resultObj.m_nMsgCode.ToString()));
                }
                Messenger<bool, List<uint>>.Broadcast(Str_SelectClothGroupRes, false, null);
            }
        }

        #endregion Network Methods
    }
}
