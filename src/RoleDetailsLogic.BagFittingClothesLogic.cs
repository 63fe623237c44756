/*
 * Keeps a fitting-room model of a character's outfit in three slot-keyed maps: the working set
 * being tried on, a snapshot of what was worn when InitData ran, and the default garment for each
 * slot. InitData must run first. It fills the maps from the equipped and default clothing and
 * drops body slots that a worn suit covers. TryOnCloth and TryOffCloth then edit the working set.
 * They remove the slots a suit (All, UpBody, AllBody, ColorCloth) covers and the suits a single
 * piece conflicts with, and PutOnDefaultCloth fills freed slots with defaults. The query methods
 * compare the working set with the snapshot or the defaults, or turn it into a
 * position-to-SingleID map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

public class BagFittingClothesLogic
{
    /// <summary>
    /// Working outfit with at most one item per slot; every try-on and try-off edits this map, and
    /// the query methods read it.
    /// </summary>
    private Dictionary<ItemCloth_3rdType, ClientItemData> m_CurClothes;
    /// <summary>
    /// Snapshot of the working set at the end of InitData; IsChangeByEquiped compares against it,
    /// and ResetCurrentCloth and RefreshOriginCloth restore from it.
    /// </summary>
    private Dictionary<ItemCloth_3rdType, ClientItemData> m_OriginCloth;
    /// <summary>
    /// Per-slot default garments, copied from GetDefaultCloths in InitData; PutOnDefaultCloth reads
    /// it, and TryOffCloth uses it to refuse removing a default.
    /// </summary>
    private Dictionary<ItemCloth_3rdType, ClientItemData> m_DefaultCloth;
    /// <summary>
    /// Slots PutOnDefaultCloth has already filled, so each slot gets its default at most once; only
    /// the keys matter and every stored value is false. TryOnCloth and InitData clear it, but
    /// TryOffCloth does not, so entries from a direct TryOffCloth call stay until one of those
    /// runs.
    /// </summary>
    public Dictionary<ItemCloth_3rdType, bool> m_TryoffCloth;

    /// <summary>
    /// Overridable source of the currently equipped items, read once per InitData.
    /// </summary>
    protected virtual List<ClientItemData> GetCurrentEquipedCloth()
    {
        return CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth();
    }

    /// <summary>
    /// Overridable source of the default garments, read once per InitData.
    /// </summary>
    protected virtual Dictionary<ItemCloth_3rdType, ClientItemData> GetDefaultCloths()
    {
        return CSingleton<ClientClothGroups>.Singleton.DefaultCloths;
    }
    /// <summary>
    /// Reports whether the slot held an item in the snapshot taken by InitData.
    /// </summary>
    public bool HasClothInOrigin(ItemCloth_3rdType itemType)
    {
        return m_OriginCloth.ContainsKey(itemType);
    }
    #region 数据初始化和清理
    /// <summary>
    /// Rebuilds all state: it creates the four maps on first use, empties them, loads equipped and
    /// default clothing, drops covered slots, then snapshots the result.
    /// </summary>
    public void InitData()
    {
        if (m_CurClothes == null)
        {
            m_CurClothes = new Dictionary<ItemCloth_3rdType, ClientItemData>(ItemCommonDef.ClothEnumComparer);
        }

        if (m_OriginCloth == null)
        {
            m_OriginCloth = new Dictionary<ItemCloth_3rdType, ClientItemData>(ItemCommonDef.ClothEnumComparer);
        }

        if (m_DefaultCloth == null)
        {
            m_DefaultCloth = new Dictionary<ItemCloth_3rdType, ClientItemData>(ItemCommonDef.ClothEnumComparer);
        }

        // Clearing here means calling InitData again starts from scratch instead of merging with
        // the previous session.
        m_CurClothes.Clear();
        m_OriginCloth.Clear();
        m_DefaultCloth.Clear();

        if (m_TryoffCloth == null)
        {
            m_TryoffCloth = new Dictionary<ItemCloth_3rdType, bool>(ItemCommonDef.ClothEnumComparer);
        }
        m_TryoffCloth.Clear();
        
        var curCloths = GetCurrentEquipedCloth();
        for (int i = 0, imax = curCloths.Count; i < imax; ++i)
        {
            // Items are keyed by their own clothing position; Dictionary.Add throws if two
            // equipped items report the same position.
            m_CurClothes.Add((ItemCloth_3rdType)curCloths[i].GetClothPos(), curCloths[i]);
        }

        var defaultCloths = GetDefaultCloths();
        // Defaults are copied entry by entry into the local map, so m_DefaultCloth is a separate
        // dictionary from the singleton's.
        foreach(var defaultCloth in defaultCloths.Keys)
        {
            m_DefaultCloth.Add(defaultCloth, defaultCloths[defaultCloth]);
        }
        
        // A worn suit hides the slots it covers. For example, if Hair, Coat, Pants and All are
        // worn, removing All's Coat and Pants leaves Hair and All.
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

        // The origin snapshot is taken after the covered slots are stripped, so it matches the
        // current set until something is tried on.
        foreach (var clothPos in m_CurClothes.Keys)
        {
            m_OriginCloth.Add(clothPos, m_CurClothes[clothPos]);
        }
    }

    /// <summary>
    /// Empties whichever maps exist; before the first InitData the null-conditional calls do
    /// nothing.
    /// </summary>
    public void CleanData()
    {
        m_CurClothes?.Clear();
        m_OriginCloth?.Clear();
        m_DefaultCloth?.Clear();
        m_TryoffCloth?.Clear();
    }
    #endregion 数据初始化和清理

    #region 衣服的查看和穿脱
    /// <summary>
    /// Non-equipment items are never tried on. Otherwise the item in its slot must be Equals to it
    /// or share a nonzero SingleID, so two distinct items both with SingleID 0 do not match by ID
    /// alone.
    /// </summary>
    public bool IsTryOn(ClientItemData item)
    {
        bool ret = false;
        if (item.IsEquip())
        {
            var itemType = (ItemCloth_3rdType)item.GetClothPos();
            if (m_CurClothes.ContainsKey(itemType))
            {
                if (m_CurClothes[itemType].Equals(item) || (m_CurClothes[itemType].SingleID == item.SingleID && m_CurClothes[itemType].SingleID != 0))
                    ret = true;
            }
        }
        return ret;
    }
    /// <summary>
    /// Unlike IsTryOn, this compares only SingleID, including zero, so any item with SingleID 0
    /// matches a slot holding another SingleID-0 item.
    /// </summary>
    public bool IsMagicTryOn(ClientItemData item)
    {
        bool ret = false;
        if (item.IsEquip())
        {
            var itemType = (ItemCloth_3rdType)item.GetClothPos();
            if (m_CurClothes.ContainsKey(itemType) && m_CurClothes[itemType].SingleID == item.SingleID)
            {
                ret = true;
            }
        }
        return ret;
    }
    /// <summary>
    /// Drops the body slots a suit covers: All covers Coat and Pants, UpBody covers Hair and Coat,
    /// and AllBody covers Hair, Coat, Pants and Shoes. The suit's own key is left in place, and any
    /// other type does nothing.
    /// </summary>
    private void RemoveSuitData(ItemCloth_3rdType type)
    {
        if (type == ItemCloth_3rdType.All)
        {
            m_CurClothes.Remove(ItemCloth_3rdType.Coat);
            m_CurClothes.Remove(ItemCloth_3rdType.Pants);
        }
        else if (type == ItemCloth_3rdType.UpBody)
        {
            m_CurClothes.Remove(ItemCloth_3rdType.Hair);
            m_CurClothes.Remove(ItemCloth_3rdType.Coat);
        }
        else if (type == ItemCloth_3rdType.AllBody)
        {
            m_CurClothes.Remove(ItemCloth_3rdType.Hair);
            m_CurClothes.Remove(ItemCloth_3rdType.Coat);
            m_CurClothes.Remove(ItemCloth_3rdType.Pants);
            m_CurClothes.Remove(ItemCloth_3rdType.Shoes);
        } 
    }

    /// <summary>
    /// Puts the slot's default garment back, limited to the seven basic body slots; suit and other
    /// slot types are ignored.
    /// </summary>
    private void PutOnDefaultCloth(ItemCloth_3rdType type)
    {
        if (type == ItemCloth_3rdType.Hair
            || type == ItemCloth_3rdType.Coat
            || type == ItemCloth_3rdType.Pants
            || type == ItemCloth_3rdType.Shoes
            || type == ItemCloth_3rdType.Face
            || type == ItemCloth_3rdType.Skin
            || type == ItemCloth_3rdType.Gloves)
        {
            // The slot needs a default and must not be filled yet in this round. Recording it in
            // m_TryoffCloth makes a second request for the same slot a no-op.
            if (m_DefaultCloth.ContainsKey(type) && !m_TryoffCloth.ContainsKey(type))
            {
                m_CurClothes[type] = m_DefaultCloth[type];
                m_TryoffCloth.Add(type, false);
            }
        }
    }

    /// <summary>
    /// Null or non-equipment input returns Fail with no change. Trying on the exact item already in
    /// its slot toggles it off and returns TryOffCloth's result. Otherwise the item is placed,
    /// conflicting suits or pieces are removed, freed slots get defaults, and TryOn is returned.
    /// </summary>
    public TryClothType TryOnCloth(ClientItemData tryOnItem)
    {
        if (tryOnItem != null && tryOnItem.IsEquip())
        {
            // Resets the once-per-slot default guard so this call can refill slots that earlier
            // calls already filled.
            m_TryoffCloth.Clear();
            var pos = (ItemCloth_3rdType)tryOnItem.GetClothPos();
            // If the slot is occupied and no ColorCloth is worn, the new item replaces the old one
            // in place without touching any other slot.
            if (m_CurClothes.ContainsKey(pos) && !m_CurClothes.ContainsKey(ItemCloth_3rdType.ColorCloth))
            {
                var curItem = m_CurClothes[pos];
                // Same ItemID and same SingleID counts as the same garment, so clicking it again
                // takes it off.
                if (curItem.ItemID.Equals(tryOnItem.ItemID) && curItem.SingleID == tryOnItem.SingleID)
                {
                    return TryOffCloth(tryOnItem);
                }
                else
                {
                    //直接替换原来的衣服，这里不需要脱掉当前的衣服
                    m_CurClothes[pos] = tryOnItem;
                }
            }
            else
            {
                // Re-trying the worn ColorCloth toggles it off; a different ColorCloth is swapped
                // in after the worn one is taken off.
                if ((pos == ItemCloth_3rdType.ColorCloth) && m_CurClothes.ContainsKey(pos))
                {
                    var curItem = m_CurClothes[pos];
                    if (curItem.ItemID.Equals(tryOnItem.ItemID) && curItem.SingleID == tryOnItem.SingleID)
                    {
                        return TryOffCloth(tryOnItem);
                    }
                    else
                    {
                        // The worn one comes off first (its slots back to their defaults), so the
                        // ColorCloth branch below clears the new one's slots.
                        TryOffCloth(curItem);
                    }
                }
                // ColorClothSuitData returns true only when a ColorCloth was worn and has just
                // been taken off with its slots reset to defaults. In that case the conflict
                // branches below are skipped and the new item is simply placed.
                if (!ColorClothSuitData(tryOnItem.ItemID, pos))
                {
                    //先要脱掉下面的衣服
                    if (pos == ItemCloth_3rdType.All)
                    {
                        // Example: UpBody and Pants are worn and All is tried on. Coat and Pants
                        // go, Hair gets its default because UpBody covered it, and UpBody is
                        // removed, leaving Hair and All.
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
                    else if (pos == ItemCloth_3rdType.UpBody)
                    {
                        // UpBody replaces Hair and Coat. An All suit gives up Pants to its
                        // default, and an AllBody suit gives up Pants and Shoes.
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
                    else if (pos == ItemCloth_3rdType.AllBody)
                    {
                        // AllBody covers all four body slots, so no default is needed; any All or
                        // UpBody suit is removed.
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
                    else if (pos == ItemCloth_3rdType.ColorCloth)
                    {
                        // The awaken-suit config for the item lists the slots this ColorCloth
                        // covers; each worn one is removed.
                        var clothTypes = Config_t_awaken_suit.Singleton.GetConfig(tryOnItem.ItemID).ClothTypes;
                        foreach (var itemClothType in clothTypes)
                        {
                            if (m_CurClothes.ContainsKey(itemClothType))
                            {
                                m_CurClothes.Remove(itemClothType);
                            }
                        }

                        // Only the first of All, UpBody and AllBody found here is removed.
                        if (m_CurClothes.ContainsKey(ItemCloth_3rdType.All))
                        {
                            m_CurClothes.Remove(ItemCloth_3rdType.All);
                        }
                        else if (m_CurClothes.ContainsKey(ItemCloth_3rdType.UpBody))
                        {
                            m_CurClothes.Remove(ItemCloth_3rdType.UpBody);
                        }
                        else if (m_CurClothes.ContainsKey(ItemCloth_3rdType.AllBody))
                        {
                            m_CurClothes.Remove(ItemCloth_3rdType.AllBody);
                        }
                    }
                    else if (pos == ItemCloth_3rdType.Hair)
                    {
                        // Hair conflicts with UpBody and AllBody. Removing either suit frees the
                        // other slots it covered, which get their defaults.
                        if (m_CurClothes.ContainsKey(ItemCloth_3rdType.UpBody))
                        {
                            m_CurClothes.Remove(ItemCloth_3rdType.UpBody);
                            //如果是原生的衣服，要将默认的Coat对应的衣服穿上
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
                    else if (pos == ItemCloth_3rdType.Coat)
                    {
                        // A Coat breaks up any suit covering it, and the suit's other covered
                        // slots return to defaults, for example All leaves Pants at its default.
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
                    else if (pos == ItemCloth_3rdType.Pants)
                    {
                        // Pants conflict only with All and AllBody, not UpBody.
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
                    else if (pos == ItemCloth_3rdType.Shoes)
                    {
                        // Only AllBody covers Shoes, so it is the only suit that has to be
                        // removed.
                        if (m_CurClothes.ContainsKey(ItemCloth_3rdType.AllBody))
                        {
                            m_CurClothes.Remove(ItemCloth_3rdType.AllBody);
                            PutOnDefaultCloth(ItemCloth_3rdType.Hair);
                            PutOnDefaultCloth(ItemCloth_3rdType.Coat);
                            PutOnDefaultCloth(ItemCloth_3rdType.Pants);
                        }
                    }
                }

                //直接替换原来的衣服，这里不需要脱掉当前的衣服
                m_CurClothes[pos] = tryOnItem;
            }
            // Reached by both the in-place replacement and the conflict-resolved placement.
            return TryClothType.TryOn;
        }

        return TryClothType.Fail;
    }

    /// <summary>
    /// If a ColorCloth is worn and has an awaken-suit config, each covered slot that is occupied is
    /// emptied and refilled with its default, the ColorCloth is removed, and true is returned. With
    /// no ColorCloth or no config it changes nothing and returns false. Its parameters are not
    /// read.
    /// </summary>
    private bool ColorClothSuitData(uint id, ItemCloth_3rdType tryPos)
    {
        m_CurClothes.TryGetValue(ItemCloth_3rdType.ColorCloth, out var item);
        if (item == null)
        {
            return false;
        }
        var awakenConfig = Config_t_awaken_suit.Singleton.GetConfig(item.ItemID);
        if (awakenConfig == null)
        {
            return false;
        }

        foreach (var clothType in awakenConfig.ClothTypes)
        {
            if (m_CurClothes.ContainsKey(clothType))
            {
                m_CurClothes.Remove(clothType);
                PutOnDefaultCloth(clothType);
            }
        }

        m_CurClothes.Remove(ItemCloth_3rdType.ColorCloth);
        return true;
    }

    /// <summary>
    /// Applies the same removal and default refill that TryOnCloth performs when an All suit is
    /// tried on, without placing any item.
    /// </summary>
    private void ResetAllTypeCloth()
    {
        RemoveSuitData(ItemCloth_3rdType.All);
        //先要脱掉下面的衣服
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

    /// <summary>
    /// Takes an item off its slot and puts defaults back in the slots it covered. Removing a
    /// default garment is refused with Fail, and TryOff is returned otherwise.
    /// </summary>
    public TryClothType TryOffCloth(ClientItemData item)
    {
        var pos = (ItemCloth_3rdType)item.GetClothPos();
        //先检查是不是默认衣装，如果是默认衣装，就不进行任何操作
        ClientItemData defaultCloth = null;
        // The item is compared with Equals to the default for its own slot; if there is no default
        // for that slot, removal goes ahead.
        if (m_DefaultCloth.TryGetValue(pos, out defaultCloth) && defaultCloth.Equals(item))
            return TryClothType.Fail;
        // The slot is emptied even if it held a different item than the one passed in.
        m_CurClothes.Remove(pos);
        //检查脱掉当前衣服需不需要把前面脱掉的衣服穿上去，或者穿上默认的衣装
        if (pos == ItemCloth_3rdType.All)
        {
            PutOnDefaultCloth(ItemCloth_3rdType.Coat);
            PutOnDefaultCloth(ItemCloth_3rdType.Pants);
        }
        else if (pos == ItemCloth_3rdType.UpBody)
        {
            PutOnDefaultCloth(ItemCloth_3rdType.Hair);
            PutOnDefaultCloth(ItemCloth_3rdType.Coat);
        }
        else if (pos == ItemCloth_3rdType.AllBody)
        {
            PutOnDefaultCloth(ItemCloth_3rdType.Hair);
            PutOnDefaultCloth(ItemCloth_3rdType.Coat);
            PutOnDefaultCloth(ItemCloth_3rdType.Pants);
            PutOnDefaultCloth(ItemCloth_3rdType.Shoes);
        }
        else if (pos == ItemCloth_3rdType.ColorCloth)
        {
            // A ColorCloth frees exactly the slots listed in its awaken-suit config, each refilled
            // with its default.
            var clothTypes = Config_t_awaken_suit.Singleton.GetConfig(item.ItemID).ClothTypes;
            foreach (var itemClothType in clothTypes)
            {
                PutOnDefaultCloth(itemClothType);
            }
        }
        else
        {
            // A basic slot gets its own default back; slot types outside PutOnDefaultCloth's list
            // are simply left empty.
            PutOnDefaultCloth(pos);
        }
        return TryClothType.TryOff;
    }

    #endregion 衣服的查看和穿脱

    #region 检查当前衣装的状态
    //检查是不是全部装备默认的衣装
    public bool IsDefaultCloth()
    {
        // Walks every enum value from Hair up to Max. The working set and the defaults must occupy
        // the same slots with Equals items; the first mismatch in occupancy or item returns false.
        for (var i = ItemCloth_3rdType.Hair; i < ItemCloth_3rdType.Max; ++i)
        {
            //如果有一种原色不包含以前的，那么就不是默认衣装
            if (m_CurClothes.ContainsKey(i) == m_DefaultCloth.ContainsKey(i))
            {
                //继续检查衣装的单元id
                if (m_CurClothes.ContainsKey(i) && !m_CurClothes[i].Equals(m_DefaultCloth[i]))
                    return false;
            }
            else
                return false;
        }
        return true;
    }
    //检查自己有没有换装
    public bool IsChangeByEquiped()
    {
        // The reverse test against the snapshot: it returns true at the first slot whose occupancy
        // or item differs from m_OriginCloth.
        for (var i = ItemCloth_3rdType.Hair; i < ItemCloth_3rdType.Max; ++i)
        {
            if (m_CurClothes.ContainsKey(i) == m_OriginCloth.ContainsKey(i))
            {
                if (m_CurClothes.ContainsKey(i) && !m_CurClothes[i].Equals(m_OriginCloth[i]))
                    return true;
            }
            else
                return true;
        }
        return false;
    }
    //获取当前玩家最开始装备等衣服
    public List<ClientItemData> OriginClothDatas()
    {
        // Returns a new list in dictionary enumeration order; changing the list does not change
        // the snapshot map.
        return m_OriginCloth.Values.ToList();
    }

    public List<ClientItemData> CurrentClothDatas()
    {
        return m_CurClothes.Values.ToList();
    }

    //获取当前玩家穿戴中的可觉醒衣服
    public ClientItemData CurrentClothCanAwake()
    {
        if (m_CurClothes.ContainsKey(ItemCloth_3rdType.ColorCloth))
        {
            return m_CurClothes[ItemCloth_3rdType.ColorCloth];
        }
        return null;
    }

    public List<ClientItemData> CurrentVehicles()
    {
        // Keeps worn items whose item config type equals ItemType_Vehicle.
        return CurrentClothDatas().FindAll(x => (ItemType_DB)Config_t_item.Singleton.GetConfig(x.ItemID).f_Type2 == ItemType_DB.ItemType_Vehicle);
    }

    /// <summary>
    /// Discards all try-on edits by copying the snapshot back into the working set.
    /// </summary>
    public void ResetCurrentCloth()
    {
        m_CurClothes.Clear();
        foreach (var clothPos in m_OriginCloth.Keys)
        {
            m_CurClothes.Add(clothPos, m_OriginCloth[clothPos]);
        }
    }

    /// <summary>
    /// Returns true as soon as a worn item is past its MatureTimestamp, by
    /// ClientItem.IsTimeOverdue, or a slot holds a null item, which is also logged. Empty slots are
    /// skipped.
    /// </summary>
    public bool IsHaveOverdue()
    {
        bool ret = false;
        ClientItemData clientItemData = null;
        for (ItemCloth_3rdType itemCloth_3RdType = ItemCloth_3rdType.Hair;
             itemCloth_3RdType < ItemCloth_3rdType.Max;
             itemCloth_3RdType = (ItemCloth_3rdType)(byte)((byte)itemCloth_3RdType + 1))
        {
            clientItemData = null;
            if (!m_CurClothes.TryGetValue(itemCloth_3RdType, out clientItemData))
            {
                continue;
            }

            if (clientItemData != null)
            {
                if (CSingleton<ClientItem>.Singleton.IsTimeOverdue(clientItemData.MatureTimestamp))
                {
                    ret = true;
                    break;
                }

                continue;
            }

            ret = true;
            Debug.LogError(string.Format("FittingClothesLogic.IsHaveOverdue() ClientItemData is null {0}",
                itemCloth_3RdType));
            break;
        }

        return ret;
    }
    /// <summary>
    /// Gives the same result as ResetCurrentCloth but rebuilds the working set only when
    /// IsChangeByEquiped reports a difference.
    /// </summary>
    public void RefreshOriginCloth()
    {
        //一致的并且试穿过，重置CurCloth数据
        if (IsChangeByEquiped())
        {
            m_CurClothes.Clear();
            foreach (var clothPos in m_OriginCloth.Keys)
            {
                m_CurClothes[clothPos] = m_OriginCloth[clothPos];
            }
        }
    }

    //在换装确认试穿时，将试穿的数据按4个换装数据进行转换
    public Dictionary<byte, long> GetConvertClothGroupInfo()
    {
        // Builds a map from each worn item's own clothing position, as a byte, to its SingleID.
        // Items with SingleID 0 are left out.
        Dictionary<byte, long> ret = new Dictionary<byte, long>();
        for (ItemCloth_3rdType itemCloth_3RdType = ItemCloth_3rdType.Hair;
            itemCloth_3RdType < ItemCloth_3rdType.Max;
            itemCloth_3RdType = (ItemCloth_3rdType)(byte)((byte)itemCloth_3RdType + 1))
        {
            if (m_CurClothes.ContainsKey(itemCloth_3RdType) && m_CurClothes[itemCloth_3RdType].SingleID!=0)
            {
                ret.Add((byte)m_CurClothes[itemCloth_3RdType].GetClothPos(), m_CurClothes[itemCloth_3RdType].SingleID);
            }
        }

        return ret;
    }
    #endregion 检查当前衣装的状态
    #region 判断恋人衣服
    /// <summary>
    /// Sets resIndex to the lovers-cloth index of the first worn item whose index is nonzero and
    /// returns true. Otherwise resIndex ends as 0 and false is returned.
    /// </summary>
    public bool HasLoversCloths(ref uint resIndex)
    {
        resIndex = 0;
        foreach (var clientItemData in m_CurClothes.Values)
        {
            resIndex = Config_t_lovers_intimacy.Singleton.GetLoversClothsIndex(clientItemData.ItemID);
            if (resIndex != 0)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    //检查改类型的衣服在试穿数据中存不存在
    public bool CheckIsTryOnIItemCloth_3rdType(ItemCloth_3rdType type)
    {
        // Reports whether the working set currently has anything in that slot.
        if (m_CurClothes.ContainsKey(type))
        {
            return true;
        }
        return false;
    }
}
