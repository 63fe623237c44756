/*
 * Holds the home-furniture table and builds the shop and bag views over it: a filtered ID lookup,
 * per-type ID lists, fixed-position and empty-room groupings, and a default item per type, each
 * built lazily on first use and then cached. GetFurnitureInfosByType collects IDs for a display
 * tab and splits them into four availability buckets by owned count, unlock level and f_Buytimes.
 * It sorts each bucket and concatenates the buckets picked by the filter flags. Every derived
 * table reads configDic, so rows it skips are invisible everywhere else.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Room;

//家园家具表
public class Config_t_home_furniture : ScriptableObject
{
    /// <summary>
    /// Rows kept after the size filter, keyed by f_ItemID; every other table here is built from it.
    /// </summary>
    private Dictionary<uint, Item_t_home_furniture> m_configDic;
    /// <summary>
    /// One ID list per FurnitureType value, empty lists included, so the indexing in
    /// GetFurnitureInfosByType never misses a key.
    /// </summary>
    private Dictionary<FurnitureType, List<uint>> m_TypeDic;
    /// <summary>
    /// Pos-type IDs grouped by the room ID taken from the first comma field of f_FurniturePosition.
    /// </summary>
    private Dictionary<byte, List<uint>> m_FixPosItems;
    private Dictionary<FurnitureType, Item_t_home_furniture> m_DicDefault;
    /// <summary>
    /// IDs whose f_FurnitureOnGround equals FurnitureOnGround.Empty, grouped by the first comma
    /// field of f_FurniturePosition.
    /// </summary>
    private Dictionary<byte, List<uint>> m_EmptyFurniture;
    public Item_t_home_furniture[] Array;

    public Dictionary<uint, Item_t_home_furniture> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_home_furniture>();
                foreach (var item in Array)
                {
                    // A row without f_FurnitureSize is dropped unless it is Floor, Wallpaper or
                    // Pos type or has f_FurnitureOnGround 3; dropped rows then fail ContainsKey
                    // and GetFurnitureInfo.
                    if (string.IsNullOrEmpty(item.f_FurnitureSize) && item.f_FurnitureType != (int)FurnitureType.Floor && item.f_FurnitureType != (int)FurnitureType.Wallpaper && item.f_FurnitureType != (int)FurnitureType.Pos && item.f_FurnitureOnGround != 3)
                    {
                        continue;
                    }

                    m_configDic[item.f_ItemID] = item;
                }
            }
            return m_configDic;
        }
    }
    /// <summary>
    /// Reflects the filtered configDic, so a row dropped for lacking a size reports false.
    /// </summary>
    public bool ContainsKey(uint itemId)
    {
        return configDic.ContainsKey(itemId);
    }
    /// <summary>
    /// 默认家具
    /// </summary>
    private void InitDefault()
    {
        if (m_DicDefault == null)
        {
            m_DicDefault = new Dictionary<FurnitureType, Item_t_home_furniture>();
            foreach (var item in configDic)
            {
                // A default is any row with an empty f_Price and an f_FurnitureOnGround other than
                // 3. Add throws ArgumentException if two such rows share a type, so the table must
                // hold at most one per type.
                if (string.IsNullOrEmpty(item.Value.f_Price) && item.Value.f_FurnitureOnGround != 3)
                {
                    m_DicDefault.Add((FurnitureType)item.Value.f_FurnitureType, item.Value);
                }
            }
        }
    }

    public Item_t_home_furniture GetDefaultFurniture(FurnitureType type)
    {
        InitDefault();
        // Throws KeyNotFoundException when no default row exists for the type.
        return m_DicDefault[type];
    }

    public bool CheckDefaultFurniture(uint itemId)
    {
        InitDefault();
        // Linear scan over the defaults, at most one per type.
        foreach (var def in m_DicDefault)
        {
            if (def.Value.f_ItemID == itemId) return true;
        }
        return false;
    }

    public Item_t_home_furniture GetFurnitureInfo(uint itemId)
    {
        if (!configDic.ContainsKey(itemId))
        {
            return null;
        }
        return configDic[itemId];
    }

    /// <summary>
    /// Parses f_FurnitureSize as "width,height", so "2,3" gives width 2 and height 3. Both stay 0
    /// for unknown IDs or an empty size, and byte.Parse throws on values outside 0-255.
    /// </summary>
    public void GetFurnitureHigh(uint itemId, out byte width, out byte height)
    {
        width = 0;
        height = 0;
        Item_t_home_furniture info = GetFurnitureInfo(itemId);
        if (info != null && !string.IsNullOrEmpty(info.f_FurnitureSize))
        {
            string[] size = info.f_FurnitureSize.Split(',');
            width = byte.Parse(size[0]);
            height = byte.Parse(size[1]);
        }
    }

    /// <summary>
    /// Tab lists handed out by GetTitles: the style tabs (floor, wall, fixed position) and every
    /// other FurnitureShow value, each in enum order.
    /// </summary>
    List<FurnitureShow> m_ListShowFurniture = new List<FurnitureShow>();
    List<FurnitureShow> m_ListShowStyle = new List<FurnitureShow>();


    private void InitFurnitureType()
    {

        // m_TypeDic being null also gates filling both tab lists, so they are filled once.
        if (m_TypeDic == null)
        {
            m_TypeDic = new Dictionary<FurnitureType, List<uint>>();
            var enums = Enum.GetValues(typeof(FurnitureType));
            foreach (FurnitureType richTextType in enums)
            {
                if (!m_TypeDic.ContainsKey(richTextType))
                {
                    m_TypeDic.Add(richTextType, new List<uint>());
                }
            }
            foreach (var item in configDic)
            {
                FurnitureType type = (FurnitureType)item.Value.f_FurnitureType;
                if (m_TypeDic.ContainsKey(type))
                {
                    // Rows with f_FurnitureOnGround 3 stay in configDic but are kept out of every
                    // type list, so they never appear in the shop tabs.
                    if (item.Value.f_FurnitureOnGround != 3)
                    { m_TypeDic[type].Add(item.Key); }

                }
            }
            var showEnums = Enum.GetValues(typeof(FurnitureShow));
            foreach (FurnitureShow showEnum in showEnums)
            {
                // Only these three values become style tabs; every other FurnitureShow value goes
                // to the furniture tabs.
                if (showEnum == FurnitureShow.StyleFloor || showEnum == FurnitureShow.StyleWall || showEnum == FurnitureShow.StylePos)
                {
                    if (!m_ListShowStyle.Contains(showEnum))
                        m_ListShowStyle.Add(showEnum);
                }
                else
                {
                    if (!m_ListShowFurniture.Contains(showEnum))
                        m_ListShowFurniture.Add(showEnum);
                }
            }
        }
        // Must run after the m_TypeDic block because it reads the Pos list. A position string
        // "4,1" files the item under room 4, and a non-numeric first field makes byte.Parse throw.
        if (m_FixPosItems == null)
        {
            m_FixPosItems = new Dictionary<byte, List<uint>>();
            var posItemids = m_TypeDic[FurnitureType.Pos];
            foreach (var itemid in posItemids)
            {
                if (!string.IsNullOrEmpty(configDic[itemid].f_FurniturePosition))
                {
                    byte posId = byte.Parse(configDic[itemid].f_FurniturePosition.Split(',')[0]);
                    if (!m_FixPosItems.ContainsKey(posId))
                    {
                        m_FixPosItems.Add(posId, new List<uint>());
                    }
                    m_FixPosItems[posId].Add(itemid);
                }
            }
        }

    }

    /// <summary>
    /// 空房间家具数据
    /// </summary>
    /// <param name="roomId"></param>
    /// <returns></returns>
    public List<uint> EmptyFurniture(byte roomId)
    {
        // Built once for all rooms on the first call. A position of "3,2" files the item under
        // room 3, strings with no comma are skipped, and a repeated ID within a room is added only
        // once.
        if (m_EmptyFurniture == null)
        {
            m_EmptyFurniture = new Dictionary<byte, List<uint>>();
            foreach (var item in configDic)
            {
                if (item.Value.f_FurnitureOnGround == (int)FurnitureOnGround.Empty)
                {
                    string[] split = item.Value.f_FurniturePosition.Split(',');
                    if (split.Length > 1)
                    {
                        byte id = byte.Parse(split[0]);
                        if (!m_EmptyFurniture.ContainsKey(id))
                        {
                            m_EmptyFurniture.Add(id, new List<uint>());
                        }
                        if (!m_EmptyFurniture[id].Contains(item.Value.f_ItemID))
                        {
                            m_EmptyFurniture[id].Add(item.Value.f_ItemID);
                        }
                    }
                }
            }

        }
        // An unknown room gets a fresh empty list, while a known room gets the cached list itself,
        // so a caller that modifies it changes later results.
        if (!m_EmptyFurniture.ContainsKey(roomId))
        {
            return new List<uint>();
        }
        return m_EmptyFurniture[roomId];
    }

    

    #region Filter&Sort
    /// <summary>
    /// Returns the cached tab lists themselves, filled on the first call through InitFurnitureType.
    /// </summary>
    public List<FurnitureShow> GetTitles(bool isStyle)
    {
        InitFurnitureType();
        if (isStyle)
        {
            return m_ListShowStyle;
        }
        else
        {
            return m_ListShowFurniture;
        }
    }

    /// <summary>
    /// 获取家具ItemId
    /// </summary>
    /// <param name="type">类型</param>
    /// <param name="filter"></param>
    /// <param name="sort"></param>
    /// <param name="roomId"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public List<uint> GetFurnitureInfosByType(FurnitureShow type, FurnitureFilter filter, FurnitureSort sort, Dictionary<uint, int> counts, byte roomId, byte level)
    {
        // Ensures m_TypeDic and m_FixPosItems exist before the switch indexes them; a
        // FurnitureShow value with no case leaves items empty.
        InitFurnitureType();
        List<uint> items = new List<uint>();
        switch (type)
        {
            case FurnitureShow.StyleFloor:
                //地板
                items.AddRange(m_TypeDic[FurnitureType.Floor]);
                break;
            case FurnitureShow.StyleWall:
                //墙壁
                items.AddRange(m_TypeDic[FurnitureType.Wallpaper]);
                break;
            case FurnitureShow.StylePos:
                //固定家具 风格设置-点位
                List<uint> posItems = m_FixPosItems.ContainsKey(roomId) ? m_FixPosItems[roomId] : new List<uint>();
                items.AddRange(posItems);
                break;
            case FurnitureShow.WallCecoration:
                //窗帘,壁炉,墙饰
                items.AddRange(m_TypeDic[FurnitureType.Curtain]);
                items.AddRange(m_TypeDic[FurnitureType.Fireplace]);
                items.AddRange(m_TypeDic[FurnitureType.WallCecoration]);
                items.AddRange(m_TypeDic[FurnitureType.Mural]);
                items.AddRange(m_TypeDic[FurnitureType.Clock]);
                break;
            case FurnitureShow.Furniture:
                //地毯，床，储物柜，沙发
                items.AddRange(m_TypeDic[FurnitureType.Carpet]);
                items.AddRange(m_TypeDic[FurnitureType.Bed]);
                items.AddRange(m_TypeDic[FurnitureType.Locker]);
                items.AddRange(m_TypeDic[FurnitureType.Sofa]);
                items.AddRange(m_TypeDic[FurnitureType.Luggage]);
                break;
            case FurnitureShow.TablesChairs:
                //桌椅
                items.AddRange(m_TypeDic[FurnitureType.TablesChairs]);
                break;
            case FurnitureShow.Electrical:
                //电器，台灯
                items.AddRange(m_TypeDic[FurnitureType.Electrical]);
                items.AddRange(m_TypeDic[FurnitureType.Lamps]);
                break;
            case FurnitureShow.Bath:
                //浴室
                items.AddRange(m_TypeDic[FurnitureType.Bath]);
                break;
            case FurnitureShow.Kitchenware:
                //厨房
                items.AddRange(m_TypeDic[FurnitureType.Kitchenware]);
                break;
            case FurnitureShow.Decorations:
                //装饰品，植物，镜子,乐器,
                items.AddRange(m_TypeDic[FurnitureType.ShowBed]);
                items.AddRange(m_TypeDic[FurnitureType.Plant]);
                items.AddRange(m_TypeDic[FurnitureType.Mirror]);
                items.AddRange(m_TypeDic[FurnitureType.MusicalInstrument]);
                break;
            case FurnitureShow.Other:
                //其他
                items.AddRange(m_TypeDic[FurnitureType.Other]);
                break;
        }
        //1.可用
        //2.解锁 可购买
        //3.解锁 不可购买
        //4.未解锁
        List<uint> cans = new List<uint>();
        List<uint> nexts = new List<uint>();
        List<uint> buied = new List<uint>();
        List<uint> unBuy = new List<uint>();
        for (int i = 0, j = items.Count; i < j; i++)
        {
            // unLocked is true when f_HomeLevelOfUnlock exceeds level; for example, unlock level 5
            // at level 3 gives true.
            bool unLocked = configDic[items[i]].f_HomeLevelOfUnlock > level;
            // Owned items (count above 0) go to cans whatever their level. Otherwise, reached
            // items with f_Buytimes 1 go to nexts and with 0 to buied, and everything else,
            // including reached items with other f_Buytimes values, goes to unBuy.
            if (counts.ContainsKey(items[i]) && counts[items[i]] > 0)
            {
                cans.Add(items[i]);
            }
            else if (!unLocked && configDic[items[i]].f_Buytimes == 1)
            {
                nexts.Add(items[i]);
            }
            else if (!unLocked && configDic[items[i]].f_Buytimes == 0)
            {
                buied.Add(items[i]);
            }
            else
            {
                unBuy.Add(items[i]);
            }
        }
        //排序设置
        switch (sort)
        {
            case FurnitureSort.Default:
                cans = SortByTop(cans);
                nexts = SortByTop(nexts);
                buied = SortByTop(buied);
                // The locked bucket sorts by f_Top descending, then by unlock level ascending on
                // ties: tops 2, 2, 5 with unlock levels 8, 3, 1 order as top 5, then top 2 at
                // level 3, then top 2 at level 8.
                unBuy.Sort(delegate (uint s1, uint s2) { return configDic[s2].f_Top.CompareTo(configDic[s1].f_Top) == 0 ? (configDic[s1].f_HomeLevelOfUnlock.CompareTo(configDic[s2].f_HomeLevelOfUnlock)) : (configDic[s2].f_Top.CompareTo(configDic[s1].f_Top)); });
                break;
            case FurnitureSort.Down:
                //降序
                cans = SortByMagnificenceDown(cans);
                nexts = SortByMagnificenceDown(nexts);
                buied = SortByMagnificenceDown(buied);
                unBuy = SortByMagnificenceDown(unBuy);
                break;
            case FurnitureSort.Up:
                //升序
                cans = SortByMagnificenceUp(cans);
                nexts = SortByMagnificenceUp(nexts);
                buied = SortByMagnificenceUp(buied);
                unBuy = SortByMagnificenceUp(unBuy);
                break;
            default:
                break;
        }
        //filter （筛选在已有的列表中）
        bool filterCan = (filter & FurnitureFilter.CanUse) != 0;
        bool filterBuy = (filter & FurnitureFilter.CanBuy) != 0;
        bool filterCantBuy = (filter & FurnitureFilter.CanNotBuy) != 0;
        bool filterNotUnlock = (filter & FurnitureFilter.Unlock) != 0;

        // Buckets are appended in a fixed order: usable, buyable, non-buyable, then locked. This
        // order holds regardless of which flags are set. A filter of 0 returns an empty list.
        items.Clear();
        if (filterCan) items.AddRange(cans);
        if (filterBuy) items.AddRange(nexts);
        if (filterCantBuy) items.AddRange(buied);
        if (filterNotUnlock) items.AddRange(unBuy);
        return items;
    }

    /// <summary>
    /// Sorts the given list in place by f_Magnificence, highest first, and returns that same list;
    /// every ID must be in configDic or the lookup throws.
    /// </summary>
    public List<uint> SortByMagnificenceDown(List<uint> items)
    {
        items.Sort(delegate (uint s1, uint s2) { return configDic[s2].f_Magnificence.CompareTo(configDic[s1].f_Magnificence); }
        );
        return items;
    }
    /// <summary>
    /// Same as SortByMagnificenceDown but lowest f_Magnificence first.
    /// </summary>
    public List<uint> SortByMagnificenceUp(List<uint> items)
    {
        items.Sort(delegate (uint s1, uint s2) { return configDic[s1].f_Magnificence.CompareTo(configDic[s2].f_Magnificence); }
        );
        return items;
    }
    /// <summary>
    /// The delegate's parameters are named in swapped order, so comparing s1 to s2 inside sorts
    /// f_Top descending: tops 1, 5, 3 become 5, 3, 1. The list is sorted in place, and List.Sort is
    /// not stable, so equal tops may come out in any order.
    /// </summary>
    public List<uint> SortByTop(List<uint> items)
    {
        items.Sort(delegate (uint s2, uint s1) { return configDic[s1].f_Top.CompareTo(configDic[s2].f_Top); }
        );
        return items;
    }
    #endregion

    /// <summary>
    /// 物品筛选家具界面 类型
    /// </summary>
    /// <param name="type"></param>
    /// <param name="item"></param>
    /// <returns></returns>
    public bool IsFilteredItemOfFurniture(ItemBagFilter_Furniture type, ClientData.ClientItemData item)
    {
        // Returns false for a null item, an item not in configDic, or a filter value with no case.
        if (item != null && this.GetFurnitureInfo(item.ItemID) != null)
        {
            FurnitureType itemType = (FurnitureType)this.GetFurnitureInfo(item.ItemID).f_FurnitureType;
            switch (type)
            {
                case ItemBagFilter_Furniture.All:
                    return true;
                // These bag groups differ from the shop tabs in GetFurnitureInfosByType: here
                // Fireplace counts as Furniture, WallLocker as wall decoration and Luggage as
                // decoration, and ShowBed matches only All.
                case ItemBagFilter_Furniture.WallCecoration:
                    return itemType == FurnitureType.WallLocker || itemType == FurnitureType.Curtain || itemType == FurnitureType.Mural || itemType == FurnitureType.WallCecoration || itemType == FurnitureType.Clock;
                case ItemBagFilter_Furniture.Furniture:
                    return itemType == FurnitureType.Carpet || itemType == FurnitureType.Bed || itemType == FurnitureType.Sofa || itemType == FurnitureType.Locker || itemType == FurnitureType.Fireplace;
                case ItemBagFilter_Furniture.TablesChairs:
                    return itemType == FurnitureType.TablesChairs;
                case ItemBagFilter_Furniture.Electrical:
                    return itemType == FurnitureType.Electrical || itemType == FurnitureType.Lamps;
                case ItemBagFilter_Furniture.Bath:
                    return itemType == FurnitureType.Bath;
                case ItemBagFilter_Furniture.Kitchenware:
                    return itemType == FurnitureType.Kitchenware;
                case ItemBagFilter_Furniture.Decorations:
                    return itemType == FurnitureType.Plant || itemType == FurnitureType.Mirror || itemType == FurnitureType.MusicalInstrument || itemType == FurnitureType.Luggage;
                case ItemBagFilter_Furniture.Other:
                    return itemType == FurnitureType.Other;
                default:
                    break;
            }
        }
        return false;
    }




    //--------------
    public static Config_t_home_furniture Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        // Singleton is assigned only inside the Load callback, and the asset item is released
        // right after the cast.
        Common.NormalAssetItem asset = new Common.NormalAssetItem("data/t_home_furniture.u");
        asset.Load(() => { Singleton = asset.AssetObj as Config_t_home_furniture; asset.Release(); });
    }
}
