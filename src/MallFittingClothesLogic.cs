/*
 * Keeps the mall fitting room's try-on state as one worn item per clothing slot, next to a
 * snapshot taken on entry and a fallback item for each slot. InitData must run first. It fills all
 * three sets from the player's own wardrobe when the displayed sex matches the player's, and from
 * a preset default fashion of the other sex when it does not. TryOnCloth and TryOffCloth then edit
 * the worn set. They keep suits (All, UpBody, AllBody) from being worn with the separate pieces
 * they cover, and they refill freed slots from the fallback set. The worn set later feeds change
 * detection, the buy-all and send-all carts, and the map of owned clothes.
 */
using System.Collections.Generic;
using ClientData;
using Common;
using Math = System.Math;
using System;
using Modules.UI;
using JallaRa.Network.Utility;

/// <summary>
/// TryOnCloth returns TryOn when it puts on, replaces or ignores an item. TryOffCloth returns
/// TryOff, or Fail when the item is the slot's default.
/// </summary>
public enum TryClothType
{
    Fail,//觉得试穿的服饰与正在穿的相同，试衣失败
    TryOn,//试穿
    TryOff,//脱
    OnlyDebug,
}

public class MallFittingClothesLogic
{
    /// <summary>
    /// 当前穿着的服饰
    /// </summary>
    private Dictionary<ItemCloth_3rdType, MallFittingClothData> m_CurClothes;
    /// <summary>
    /// 当前角色穿着的服饰
    /// </summary>
    private Dictionary<ItemCloth_3rdType, MallFittingClothData> m_OriginCloth;
    /// <summary>
    /// 默认着装
    /// </summary>
    private Dictionary<ItemCloth_3rdType, MallFittingClothData> m_DefaultCloth;
    /// <summary>
    /// 按身体部位试着检测池
    /// </summary>
    public Dictionary<ItemCloth_3rdType, bool> m_TryoffPos;
    /// <summary>
    /// 试衣间展示角色性别类型
    /// </summary>
    ClientData.Sex_Type m_PlayerType;
    /// <summary>
    /// 玩家性别类型
    /// </summary>
    ClientData.Sex_Type m_CurType;
    /// <summary>
    /// modeIndex
    /// </summary>
    public uint modelID;
    /// <summary>
    /// 是不是自己的数据 ，饰品可能改变，用此判断是否显示出来
    /// </summary>
    public bool WasSelfData
    {
        get
        {
            // Compares the player's own sex with the sex passed to InitData; every own-wardrobe
            // versus preset-outfit choice in this class rests on that equality.
            return m_PlayerType == m_CurType;
        }
    }

    /// <summary>
    /// Replaces the list's contents with fresh item data built from each snapshot entry's item ID;
    /// m_OriginCloth exists only after InitData has run.
    /// </summary>
    public void GetOriginClothItemList(ref List<ClientItemData> list)
    {
        list.Clear();
        var enumerators = m_OriginCloth.GetEnumerator();
        while (enumerators.MoveNext())
        {
            ClientItemData data = ClientItemData.CreateItem(enumerators.Current.Value.m_ItemID);
            list.Add(data);
        }
    }

    /// <summary>
    /// These protected virtual getters wrap the singleton lookups, so a subclass can supply
    /// equipped clothes, defaults, sex and inventory data without touching the fitting logic.
    /// </summary>
    protected virtual List<ClientItemData> GetCurrentEquipedCloth()
    {
        return CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth();
    }

    protected virtual ClientItemData GetDefaultCloth(ItemCloth_3rdType t)
    {
        return CSingleton<ClientClothGroups>.Singleton.GetDefaultCloth(t);
    }

    protected virtual Sex_Type GetSelfSex()
    {
        return CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData(Sex_Type sexType)
    {
        // The four dictionaries are created on the first call and reused afterwards; every call
        // empties them, so InitData fully resets the fitting state.
        if (m_CurClothes == null)
        {
            m_CurClothes = new Dictionary<ItemCloth_3rdType, MallFittingClothData>(ItemCommonDef.ClothEnumComparer);
        }

        if (m_OriginCloth == null)
        {
            m_OriginCloth = new Dictionary<ItemCloth_3rdType, MallFittingClothData>(ItemCommonDef.ClothEnumComparer);
        }

        if (m_DefaultCloth == null)
        {
            m_DefaultCloth = new Dictionary<ItemCloth_3rdType, MallFittingClothData>(ItemCommonDef.ClothEnumComparer);
        }
        if (m_TryoffPos == null)
        {
            m_TryoffPos = new Dictionary<ItemCloth_3rdType, bool>(ItemCommonDef.ClothEnumComparer);
        }

        m_TryoffPos.Clear();
        m_CurClothes.Clear();
        m_OriginCloth.Clear();
        m_DefaultCloth.Clear();

        m_PlayerType = GetSelfSex();
        m_CurType = sexType;
        if (m_CurType == m_PlayerType)
        {
            // Own-sex mode starts the worn set from the player's equipped clothes, skipping null
            // or invalid entries; when two entries share a slot, the first one is kept.
            List<ClientItemData> clothes = GetCurrentEquipedCloth();
            MallFittingClothData curData = null;
            for (int i = 0, icnt = clothes.Count; i < icnt; i++)
            {
                if (clothes[i] != null && clothes[i].IsValid())
                {
                    curData = new MallFittingClothData();
                    curData.SetData(clothes[i]);
                    if (!m_CurClothes.ContainsKey(curData.m_Pos))
                    {
                        m_CurClothes.Add(curData.m_Pos, curData);
                    }
                }
            }

            modelID = CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID;
            // Fallbacks are gathered for every slot from Hair up to Max, skipping slots with no
            // valid default; PutOnDefaultCloth and SetSendAllFittingClothesData read this set.
            for (ItemCloth_3rdType type = ItemCloth_3rdType.Hair; type < ItemCloth_3rdType.Max; ++type)
            {
                ClientItemData defaultItem = GetDefaultCloth(type);
                if (defaultItem != null && defaultItem.IsValid())
                {
                    curData = new MallFittingClothData();
                    curData.SetData(defaultItem);
                    m_DefaultCloth.Add(type, curData);
                }
            }

        }
        else
        {
            Dictionary<uint, Item_t_default_fashion> dic = Config_t_default_fashion.Singleton.configDic;
            Item_t_default_fashion playerData = null;
            // Other-sex mode takes the first default fashion config entry whose gender differs
            // from the player's sex and uses it for both the model and the outfit.
            foreach (var pair in dic)
            {
                if (pair.Value.f_Gender != (uint)m_PlayerType)
                {
                    playerData = pair.Value;
                    break;
                }
            }
            modelID = playerData.f_IndexesId;
            MallFittingClothData data = null;
            {
                ClientItemData attachItem = null;
                for (int i = 0; i < playerData.ClothesID.Length; i++)
                {
                    // Each clothes ID of that entry becomes a worn item when CreateItem returns
                    // non-null.
                    attachItem = ClientItemData.CreateItem(playerData.ClothesID[i]);
                    if (attachItem != null)
                    {
                        data = new MallFittingClothData();
                        data.SetData(attachItem);
                        m_CurClothes.Add(data.m_Pos, data);
                    }
                }
            }

            // In this mode the preset outfit itself is the fallback set, cloned so that later
            // edits to the worn records leave it intact.
            foreach (var temp in m_CurClothes)
            {
                m_DefaultCloth.Add(temp.Key, (MallFittingClothData)(temp.Value.Clone()));
            }
        }


        // Origin is copied before the suit cleanup below, so it keeps the slots hidden by a
        // one-piece outfit.
        foreach (var temp in m_CurClothes)
        {
            m_OriginCloth.Add(temp.Key, (MallFittingClothData)(temp.Value.Clone()));
        }

        // The three suit checks drop the separate pieces that a worn suit covers: All hides Coat
        // and Pants, UpBody hides Hair and Coat, and AllBody hides Hair, Coat, Pants and Shoes.
        if (m_CurClothes.ContainsKey(ItemCloth_3rdType.All))
        {
            RemoveSuitData(ItemCloth_3rdType.All);
        }
        if (m_CurClothes.ContainsKey(ItemCloth_3rdType.UpBody))
        {
            RemoveSuitData(ItemCloth_3rdType.UpBody);
        }
        if (m_CurClothes.ContainsKey(ItemCloth_3rdType.AllBody))
        {
            RemoveSuitData(ItemCloth_3rdType.AllBody);
        }
    }
    /// <summary>
    /// 清除数据
    /// </summary>
    public void CleanData()
    {
        // Empties the worn and snapshot sets; the fallback set and m_TryoffPos keep their contents
        // until the next InitData.
        m_CurClothes.Clear();
        m_OriginCloth.Clear();
    }

    /// <summary>
    /// 是否秀过
    /// </summary>
    /// <returns></returns>
    public bool WhetherToChange()
    {
        bool iChanged = false;
        var enumerator = m_CurClothes.GetEnumerator();
        ClientGoodsData data = null;
        while (enumerator.MoveNext())
        {
            // Items the mall marks as not for sale are skipped, so trying on only such items never
            // counts as a change.
            data = CSingleton<ClientMall>.Singleton.GetGoodsByID(enumerator.Current.Value.m_ItemID);
            if (data != null && data.IsNotForSale)
            {
                continue;
            }

            if (!m_OriginCloth.ContainsKey(enumerator.Current.Key))
            {
                iChanged = true;
                break;
            }
            else
            {
                if (!m_OriginCloth[enumerator.Current.Key].m_ItemID.Equals(enumerator.Current.Value.m_ItemID))
                {
                    iChanged = true;
                    break;
                }
            }

        }

        if (!iChanged)
        {
            // In the second pass, a snapshot slot missing from the worn set counts as a change
            // unless a worn suit covers it. Example: the snapshot is {Coat, Pants} and the worn
            // set is {All}. If the All item is not for sale, the first pass skips it and both
            // pieces are covered, so the result is false.
            foreach (var temp in m_OriginCloth)
            {
                if (!m_CurClothes.ContainsKey(temp.Key) && !IsCoveredBySuit(temp.Key))
                {
                    iChanged = true;
                    break;
                }
            }
        }

        return iChanged;
    }

    private bool IsCoveredBySuit(ItemCloth_3rdType type)
    {
        // Mirrors the slots RemoveSuitData clears for each suit type, so both must agree whenever
        // suit coverage changes.
        if ((type == ItemCloth_3rdType.Coat || type == ItemCloth_3rdType.Pants) && m_CurClothes.ContainsKey(ItemCloth_3rdType.All))
        {
            return true;
        }
        if ((type == ItemCloth_3rdType.Hair || type == ItemCloth_3rdType.Coat) && m_CurClothes.ContainsKey(ItemCloth_3rdType.UpBody))
        {
            return true;
        }
        return (type == ItemCloth_3rdType.Hair || type == ItemCloth_3rdType.Coat || type == ItemCloth_3rdType.Pants || type == ItemCloth_3rdType.Shoes)
            && m_CurClothes.ContainsKey(ItemCloth_3rdType.AllBody);
    }

    public void RecoverDefaultCloth()
    {
        // Rebuilds the worn set from the snapshot only when WhetherToChange reports a difference.
        // Clones keep the snapshot untouched, and the suit cleanup repeats the one in InitData.
        if (WhetherToChange())
        {
            m_CurClothes.Clear();
            var enumerator = m_OriginCloth.GetEnumerator();
            while (enumerator.MoveNext())
            {
                m_CurClothes.Add(enumerator.Current.Key, (MallFittingClothData)(enumerator.Current.Value.Clone()));
            }
            if (m_CurClothes.ContainsKey(ItemCloth_3rdType.All))
            {
                RemoveSuitData(ItemCloth_3rdType.All);
            }
            if (m_CurClothes.ContainsKey(ItemCloth_3rdType.UpBody))
            {
                RemoveSuitData(ItemCloth_3rdType.UpBody);
            }
            if (m_CurClothes.ContainsKey(ItemCloth_3rdType.AllBody))
            {
                RemoveSuitData(ItemCloth_3rdType.AllBody);
            }
        }

    }


    /// <summary>
    /// 请求一键购物数据
    /// </summary>
    /// <returns>是否请求</returns>
    public bool SetBuyAllFittingClothesData()
    {
        bool isBuy = false;
        // Buying applies only in own-sex mode, and the BuyAll cart is emptied before it is
        // refilled.
        if (m_PlayerType != m_CurType)
        {
            return false;
        }
        ShoppingCartData.Singleton.CleanData(OpenShoppingCartType.BuyAll);
        var enumrator = m_CurClothes.GetEnumerator();
        while (enumrator.MoveNext())
        {
            // A worn item is added only if its ID is non-zero, the player owns none of it and the
            // mall sells it. Each item is requested at the seven-day price, and the result is true
            // if any add succeeded.
            if (enumrator.Current.Value.m_ItemID > 0 && GetItemAllCount(enumrator.Current.Value.m_ItemID) <= 0)
            {
                ClientGoodsData goods = CSingleton<ClientMall>.Singleton.GetGoodsByID(enumrator.Current.Value.m_ItemID);
                if (goods != null && !goods.IsNotForSale)
                {
                    if (ShoppingCartData.Singleton.AddBuyAllData(enumrator.Current.Value.m_ItemID, ePriceType.ePriceType_SevenDay))
                    {
                        isBuy = true;
                    }
                }
            }
        }

        return isBuy;
    }
    protected virtual uint GetItemAllCount(uint itemID)
    {
        return CSingleton<ClientItem>.Singleton.GetItemAllCount(itemID);
    }

    /// <summary>
    /// 检查是否有不可购买的
    /// </summary>
    /// <param name="isCheckOwned"> 是否检测玩家已拥有 </param>
    /// <returns></returns>
    public bool HasNotSaleItem(bool isCheckOwned = false)
    {
        // Returns true at the first worn item the mall marks as not for sale; with isCheckOwned,
        // such items the player already has are skipped. Items with no mall entry never count.
        var enumrator = m_CurClothes.GetEnumerator();
        while (enumrator.MoveNext())
        {
            if (enumrator.Current.Value.m_ItemID > 0)
            {
                ClientGoodsData goods = CSingleton<ClientMall>.Singleton.GetGoodsByID(enumrator.Current.Value.m_ItemID);
                if (goods != null && goods.IsNotForSale)
                {
                    if(isCheckOwned)
                    {
                        if(GetItemByItemID(goods.ItemID) != null)
                        {
                            continue;
                        }else
                        {
                            return true;
                        }
                    }else
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    protected virtual ClientItemData GetItemByItemID(uint itemID)
    {
        return CSingleton<ClientItem>.Singleton.GetItemByItemID(itemID);
    }

    /// <summary>
    /// 请求一键赠送数据
    /// </summary>
    /// <returns></returns>
    public bool SetSendAllFittingClothesData()
    {
        bool isSend = false;
        // Gifting applies only in other-sex mode, the reverse of the buy-all condition.
        if (m_PlayerType == m_CurType)
        {
            return false;
        }
        ShoppingCartData.Singleton.CleanData(OpenShoppingCartType.SendAll);
        var enumrator = m_CurClothes.GetEnumerator();
        while (enumrator.MoveNext())
        {
            if (enumrator.Current.Value.m_ItemID > 0)
            {
                // Only worn items that differ from their slot's fallback, meaning pieces not from
                // the preset outfit, are added to the SendAll cart at the seven-day price.
                if (!m_DefaultCloth.ContainsKey(enumrator.Current.Key) || m_DefaultCloth[enumrator.Current.Key].m_ItemID != enumrator.Current.Value.m_ItemID)
                {
                    if (ShoppingCartData.Singleton.AddSendAllData(enumrator.Current.Value.m_ItemID, ePriceType.ePriceType_SevenDay))
                    {
                        isSend = true;
                    }
                }
            }
        }

        return isSend;
    }

    /// <summary>
    /// 检查是否试穿
    /// </summary>
    /// <param name="goods"></param>
    /// <returns></returns>
    public bool CheckIsTryOn(ClientGoodsData goods)
    {
        // True only if the goods' own slot currently holds that exact item ID.
        ItemCloth_3rdType pos = (ItemCloth_3rdType)goods.ItemData.GetClothPos();
        if (m_CurClothes.ContainsKey(pos))
        {
            if (m_CurClothes[pos].m_ItemID.Equals(goods.ItemID))
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        return false;
    }

    /// <summary>
    /// 检查该部位是否试穿
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool CheckIsTryOnIItemCloth_3rdType(ItemCloth_3rdType type)
    {
        // True when anything occupies the slot, including a refilled default.
        if (m_CurClothes.ContainsKey(type))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 检查是否装备
    /// </summary>
    /// <param name="goods"></param>
    /// <returns></returns>
    public bool CheckIsEquip(ClientGoodsData goods)
    {
        // Same test as CheckIsTryOn, but against the snapshot taken by InitData, so it reflects
        // what was worn on entry rather than what is being tried.
        ItemCloth_3rdType pos = (ItemCloth_3rdType)goods.ItemData.GetClothPos();
        if (m_OriginCloth.ContainsKey(pos))
        {
            if (m_OriginCloth[pos].m_ItemID.Equals(goods.ItemID))
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        return false;
    }
    /// <summary>
    /// 穿上/脱下
    /// </summary>
    /// <param name="goods"></param>
    public TryClothType TryOnCloth(ClientGoodsData goods)
    {
        // Cleared on each call, so m_TryoffPos lists only the slots refilled with defaults during
        // this call, including refills made through TryOffCloth.
        m_TryoffPos.Clear();
        ClientItemData item = goods.ItemData;
        // Goods that are not equippable clothing for the displayed sex leave the state unchanged
        // but still return TryOn.
        if (item != null && item.IsEquip() && item.ComparedToSex(m_CurType))
        {
            MallFittingClothData curData = null;
            ItemCloth_3rdType itemType = (ItemCloth_3rdType)item.GetClothPos();
            if (m_CurClothes.ContainsKey(itemType))
            {
                curData = m_CurClothes[itemType];
                // Clicking the item already in its slot toggles it off. A different item for the
                // same slot overwrites the record in place, with no suit handling because the slot
                // was already occupied.
                if (curData.m_ItemID.Equals(goods.ItemID))
                {
                    return TryOffCloth(item);
                }
                else
                {
                    curData.SetData(item);
                }
            }
            else
            {
                // For an empty slot, pieces that conflict with the new item are removed first. Any
                // slot the removed suit covered but the new item does not is then refilled from
                // the fallbacks.
                if (itemType == ItemCloth_3rdType.All)
                {
                    // Example: trying on All while UpBody is worn drops Coat and Pants, removes
                    // UpBody and refills Hair. UpBody covered Hair and Coat, but All covers only
                    // Coat and Pants.
                    RemoveSuitData(ItemCloth_3rdType.All);
                    if (m_CurClothes.ContainsKey(ItemCloth_3rdType.UpBody))
                    {
                        PutOnDefaultCloth(ItemCloth_3rdType.Hair);
                        m_CurClothes.Remove(ItemCloth_3rdType.UpBody);
                    }
                    else if (m_CurClothes.ContainsKey(ItemCloth_3rdType.AllBody))
                    {
                        PutOnDefaultCloth(ItemCloth_3rdType.Hair);
                        PutOnDefaultCloth(ItemCloth_3rdType.Shoes);
                        m_CurClothes.Remove(ItemCloth_3rdType.AllBody);
                    }


                }
                else if (itemType == ItemCloth_3rdType.UpBody)
                {
                    RemoveSuitData(ItemCloth_3rdType.UpBody);

                    if (m_CurClothes.ContainsKey(ItemCloth_3rdType.All))
                    {
                        PutOnDefaultCloth(ItemCloth_3rdType.Pants);
                        m_CurClothes.Remove(ItemCloth_3rdType.All);
                    }
                    else if (m_CurClothes.ContainsKey(ItemCloth_3rdType.AllBody))
                    {
                        PutOnDefaultCloth(ItemCloth_3rdType.Pants);
                        PutOnDefaultCloth(ItemCloth_3rdType.Shoes);
                        m_CurClothes.Remove(ItemCloth_3rdType.AllBody);
                    }

                }
                else if (itemType == ItemCloth_3rdType.AllBody)
                {
                    // AllBody covers a superset of the slots of All and UpBody, so replacing
                    // either suit needs no refill.
                    RemoveSuitData(ItemCloth_3rdType.AllBody);
                    if (m_CurClothes.ContainsKey(ItemCloth_3rdType.All))
                    {
                        m_CurClothes.Remove(ItemCloth_3rdType.All);
                    }
                    else if (m_CurClothes.ContainsKey(ItemCloth_3rdType.UpBody))
                    {
                        m_CurClothes.Remove(ItemCloth_3rdType.UpBody);
                    }
                }
                else if (itemType == ItemCloth_3rdType.Hair)
                {
                    // Hair conflicts only with the suits that cover it; under All, Hair was
                    // already free, so nothing else changes.
                    if (m_CurClothes.ContainsKey(ItemCloth_3rdType.UpBody))
                    {
                        m_CurClothes.Remove(ItemCloth_3rdType.UpBody);
                        PutOnDefaultCloth(ItemCloth_3rdType.Coat);
                    }
                    else if (m_CurClothes.ContainsKey(ItemCloth_3rdType.AllBody))
                    {
                        m_CurClothes.Remove(ItemCloth_3rdType.AllBody);
                        PutOnDefaultCloth(ItemCloth_3rdType.Coat);
                        PutOnDefaultCloth(ItemCloth_3rdType.Pants);
                        PutOnDefaultCloth(ItemCloth_3rdType.Shoes);
                    }
                }
                else if (itemType == ItemCloth_3rdType.Coat)
                {

                    // Example: trying on Coat over AllBody removes the suit and refills Hair,
                    // Pants and Shoes, the slots AllBody covered besides Coat.
                    if (m_CurClothes.ContainsKey(ItemCloth_3rdType.All))
                    {
                        m_CurClothes.Remove(ItemCloth_3rdType.All);
                        PutOnDefaultCloth(ItemCloth_3rdType.Pants);
                    }
                    else if (m_CurClothes.ContainsKey(ItemCloth_3rdType.UpBody))
                    {
                        m_CurClothes.Remove(ItemCloth_3rdType.UpBody);
                        PutOnDefaultCloth(ItemCloth_3rdType.Hair);

                    }
                    else if (m_CurClothes.ContainsKey(ItemCloth_3rdType.AllBody))
                    {
                        m_CurClothes.Remove(ItemCloth_3rdType.AllBody);
                        PutOnDefaultCloth(ItemCloth_3rdType.Hair);
                        PutOnDefaultCloth(ItemCloth_3rdType.Pants);
                        PutOnDefaultCloth(ItemCloth_3rdType.Shoes);
                    }

                }
                else if (itemType == ItemCloth_3rdType.Pants)
                {
                    if (m_CurClothes.ContainsKey(ItemCloth_3rdType.All))
                    {
                        m_CurClothes.Remove(ItemCloth_3rdType.All);
                        PutOnDefaultCloth(ItemCloth_3rdType.Coat);
                    }
                    else if (m_CurClothes.ContainsKey(ItemCloth_3rdType.AllBody))
                    {
                        m_CurClothes.Remove(ItemCloth_3rdType.AllBody);
                        PutOnDefaultCloth(ItemCloth_3rdType.Hair);
                        PutOnDefaultCloth(ItemCloth_3rdType.Coat);
                        PutOnDefaultCloth(ItemCloth_3rdType.Shoes);
                    }


                }
                else if (itemType == ItemCloth_3rdType.Shoes)
                {
                    // Only AllBody covers Shoes, so it is the only suit that needs removing here.
                    if (m_CurClothes.ContainsKey(ItemCloth_3rdType.AllBody))
                    {
                        m_CurClothes.Remove(ItemCloth_3rdType.AllBody);
                        PutOnDefaultCloth(ItemCloth_3rdType.Hair);
                        PutOnDefaultCloth(ItemCloth_3rdType.Coat);
                        PutOnDefaultCloth(ItemCloth_3rdType.Pants);
                    }

                }

                // The new item is stored as a fresh record under its own slot; this Add requires
                // the slot to be empty, which the branch guarantees.
                MallFittingClothData data = new MallFittingClothData();
                data.SetData(item);
                m_CurClothes.Add(itemType, data);

            }
        }

        return TryClothType.TryOn;
    }

    /// <summary>
    /// 查找穿上的合体服装的客户端数据
    /// </summary>
    /// <returns></returns>
    public Dictionary<byte, long> GetConvertClothGroupInfo()
    {
        // Walks the slots from Hair to Max in order. Each worn item the player owns maps from its
        // cloth position byte to the SingleID of the copy found by GetEquipItem, and worn items
        // the player does not own are left out.
        Dictionary<byte, long> dictDatas = new Dictionary<byte, long>();
        MallFittingClothData data = null;
        for (ItemCloth_3rdType type = ItemCloth_3rdType.Hair; type < ItemCloth_3rdType.Max; ++type)
        {
            data = null;
            if (m_CurClothes.TryGetValue(type, out data))
            {
                ClientItemData item = GetEquipItem(data.m_ItemID);
                if (item != null)
                {
                    dictDatas.Add((byte)item.GetClothPos(), item.SingleID);
                }
            }
        }
        return dictDatas;
    }

    protected virtual ClientItemData GetEquipItem(uint itemID)
    {
        return CSingleton<ClientItem>.Singleton.GetItemByLongestTime(itemID);
    }

    /// <summary>
    /// 查询当前试穿的服饰中是否包含情侣时装
    /// </summary>
    /// <param name="resIndex"> 情侣时装Index </param>
    /// <returns></returns>
    public bool HasLoversCloths(ref uint resIndex)
    {
        // resIndex ends as the first non-zero lovers index found among the worn items, or as 0
        // with a false result.
        resIndex = 0;
        foreach (MallFittingClothData data in m_CurClothes.Values)
        {
            resIndex = Config_t_lovers_intimacy.Singleton.GetLoversClothsIndex(data.m_ItemID);
            if (resIndex != 0)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 脱下衣服
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public TryClothType TryOffCloth(ClientItemData item)
    {
        ItemCloth_3rdType offItemType = (ItemCloth_3rdType)item.GetClothPos();
        // The check uses GetDefaultCloth, not m_DefaultCloth: taking off the slot's default item
        // returns Fail and changes nothing.
        ClientItemData targetItem = GetDefaultCloth(offItemType);
        if (targetItem != null && targetItem.IsValid())
        {
            if (targetItem.ItemID.Equals(item.ItemID))
            {
                return TryClothType.Fail;
            }
        }
        // After removal, a suit's covered slots, or else the single slot itself, are refilled from
        // m_DefaultCloth. Example: removing a non-default Coat puts the default Coat back, and a
        // slot with no fallback stays empty.
        m_CurClothes.Remove(offItemType);
        if (offItemType == ItemCloth_3rdType.All)
        {
            PutOnDefaultCloth(ItemCloth_3rdType.Coat);
            PutOnDefaultCloth(ItemCloth_3rdType.Pants);
        }
        else if (offItemType == ItemCloth_3rdType.UpBody)
        {
            PutOnDefaultCloth(ItemCloth_3rdType.Hair);
            PutOnDefaultCloth(ItemCloth_3rdType.Coat);
        }
        else if (offItemType == ItemCloth_3rdType.AllBody)
        {
            PutOnDefaultCloth(ItemCloth_3rdType.Hair);
            PutOnDefaultCloth(ItemCloth_3rdType.Coat);
            PutOnDefaultCloth(ItemCloth_3rdType.Pants);
            PutOnDefaultCloth(ItemCloth_3rdType.Shoes);
        }
        else
        {
            PutOnDefaultCloth(offItemType);
        }

        return TryClothType.TryOff;
    }

    /// <summary>
    /// 脱下连体服装
    /// </summary>
    /// <param name="type"></param>
    private void RemoveSuitData(ItemCloth_3rdType type)
    {
        // Removes only the covered pieces and leaves the suit entry and any refills to the caller;
        // types that are not suits do nothing.
        if (type == ItemCloth_3rdType.All)
        {
            m_CurClothes.Remove(ItemCloth_3rdType.Coat);
            m_CurClothes.Remove(ItemCloth_3rdType.Pants);
        }

        if (type == ItemCloth_3rdType.UpBody)
        {
            m_CurClothes.Remove(ItemCloth_3rdType.Hair);
            m_CurClothes.Remove(ItemCloth_3rdType.Coat);
        }

        if (type == ItemCloth_3rdType.AllBody)
        {
            m_CurClothes.Remove(ItemCloth_3rdType.Hair);
            m_CurClothes.Remove(ItemCloth_3rdType.Coat);
            m_CurClothes.Remove(ItemCloth_3rdType.Pants);
            m_CurClothes.Remove(ItemCloth_3rdType.Shoes);
        }
    }

    /// <summary>
    /// 穿上默认着装
    /// </summary>
    /// <param name="type"></param>
    private void PutOnDefaultCloth(ItemCloth_3rdType type)
    {
        // Only these seven slots can be refilled, and only when a fallback exists. Each refill is
        // a clone recorded in m_TryoffPos with the value false, and Dictionary.Add requires the
        // slot to be empty.
        if (type == ItemCloth_3rdType.Hair || type == ItemCloth_3rdType.Coat || type == ItemCloth_3rdType.Pants || type == ItemCloth_3rdType.Shoes
            || type == ItemCloth_3rdType.Face || type == ItemCloth_3rdType.Skin || type == ItemCloth_3rdType.Gloves)
        {
            if (m_DefaultCloth.ContainsKey(type))
            {
                MallFittingClothData data = m_DefaultCloth[type];
                m_CurClothes.Add(type, (MallFittingClothData)data.Clone());
                m_TryoffPos.Add(type, false);
            }

        }
    }

    /// <summary>
    /// Holds a slot and an item ID; both are value types, so the shallow MemberwiseClone gives a
    /// copy fully independent of its source.
    /// </summary>
    public class MallFittingClothData : ICloneable
    {
        public ItemCloth_3rdType m_Pos;
        public uint m_ItemID;

        public void SetData(ClientItemData item)
        {
            // A null item leaves the previous slot and ID in place.
            if (item != null)
            {
                m_ItemID = item.ItemID;
                m_Pos = (ItemCloth_3rdType)item.GetClothPos();
            }
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }

}
