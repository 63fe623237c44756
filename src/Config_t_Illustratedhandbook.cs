/*
 * Holds the illustrated handbook table that is loaded from an asset bundle. Each
 * Item_t_Illustratedhandbook row keeps raw comma-separated strings, and its properties turn them,
 * on first read, into item lists, ID lists, integer lists and reward lists that stay cached on the
 * row. Config_t_Illustratedhandbook keeps the rows in Array, indexes them by ID, and builds
 * filtered views by type, by player gender or by an f_Next of zero; it caches each view after it
 * is first built. Singleton stays null until Init has run and its load callback has finished, and
 * the activity table resolves its handbook IDs through it. Collect counts are read from the client
 * item singleton each time they are asked for.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using Common;
using UnityEngine;
using JallaRa.Network.Utility;

[Serializable]
public class Item_t_Illustratedhandbook
{
    public uint f_IllustratedHandbookID;
    public string f_MaleName_old;
    public string f_FemaleName_old;
    public ushort f_Type;
    public string f_MaleComposeID;
    public string f_FemaleComposeID;
    public uint f_Pre;
    public uint f_Next;
    public string f_RewardMale;
    public string f_RewardFemale;
    public ushort f_ItemLevel;

    public string f_SpiritClassification;
    public string f_OperationalAttributes;
    public string f_ProvenanceDescription;
    public uint f_Constellation;
    public string f_ConstellationBadge;

    /// <summary>
    /// Splits f_RewardMale on commas and returns the second part with spaces trimmed, so "101, 5"
    /// gives "5". A string with no comma throws IndexOutOfRangeException, and a null string throws
    /// NullReferenceException. The value is recomputed on every read.
    /// </summary>
    public string MaleReward
    {
        get { return f_RewardMale.Split(',')[1].Trim(' '); }
    }

    /// <summary>
    /// Same rule as MaleReward, applied to f_RewardFemale.
    /// </summary>
    public string FeMaleReward
    {
        get { return f_RewardFemale.Split(',')[1].Trim(' '); }
    }

    /// <summary>
    /// Cache for MaleComposeList. It is NonSerialized, so it is built at run time and never stored
    /// in the asset.
    /// </summary>
    [NonSerialized]
    private List<ClientData.ClientItemData> maleComposeList;

    /// <summary>
    /// Built once from f_MaleComposeID. Each comma part is parsed with uint.Parse, and zero IDs are
    /// dropped, as are IDs for which CreateItem returns null. For "0,1001,1002" with both items
    /// creatable, the list holds two items. An empty part, as in "1001,,1002", throws
    /// FormatException. An empty or null string gives an empty list, which is then kept.
    /// </summary>
    public List<ClientData.ClientItemData> MaleComposeList
    {
        get
        {
            if (maleComposeList == null)
            {
                maleComposeList = new List<ClientData.ClientItemData>();
                if (!string.IsNullOrEmpty(f_MaleComposeID))
                {
                    string[] ss = f_MaleComposeID.Split(',');
                    foreach (string s in ss)
                    {
                        uint id = uint.Parse(s);
                        if (id != 0)
                        {
                            ClientData.ClientItemData item = ClientData.ClientItemData.CreateItem(id);
                            if (item != null)
                            {
                                maleComposeList.Add(item);
                            }
                        }
                    }
                }
            }
            return maleComposeList;
        }
    }

    [NonSerialized]
    private List<uint> maleComposeIDList;

    /// <summary>
    /// Derived from MaleComposeList, not from the raw string, so it holds only the IDs that
    /// produced an item, in the same order. Reading it forces the item list to build first.
    /// </summary>
    public List<uint> MaleComposeIDList
    {
        get
        {
            if (maleComposeIDList == null)
            {
                maleComposeIDList = new List<uint>();
                foreach (ClientData.ClientItemData item in MaleComposeList)
                {
                    maleComposeIDList.Add(item.ItemID);
                }
            }
            return maleComposeIDList;
        }
    }


    [NonSerialized] private List<ClientData.ClientItemData> feMaleComposeList;

    /// <summary>
    /// Female counterpart of MaleComposeList, with the same parsing, skipping and caching rules
    /// applied to f_FemaleComposeID.
    /// </summary>
    public List<ClientData.ClientItemData> FeMaleComposeList
    {
        get
        {
            if (feMaleComposeList == null)
            {
                feMaleComposeList = new List<ClientData.ClientItemData>();
                if (!string.IsNullOrEmpty(f_FemaleComposeID))
                {
                    string[] ss = f_FemaleComposeID.Split(',');
                    foreach (string s in ss)
                    {
                        uint id = uint.Parse(s);
                        if (id != 0)
                        {
                            ClientData.ClientItemData item = ClientData.ClientItemData.CreateItem(id);
                            if (item != null)
                            {
                                feMaleComposeList.Add(item);
                            }
                        }
                    }
                }
            }
            return feMaleComposeList;
        }
    }

    [NonSerialized]
    private List<uint> feMaleComposeIDList;

    /// <summary>
    /// Female counterpart of MaleComposeIDList, taken from FeMaleComposeList.
    /// </summary>
    public List<uint> FeMaleComposeIDList
    {
        get
        {
            if (feMaleComposeIDList == null)
            {
                feMaleComposeIDList = new List<uint>();
                foreach (ClientData.ClientItemData item in FeMaleComposeList)
                {
                    feMaleComposeIDList.Add(item.ItemID);
                }
            }
            return feMaleComposeIDList;
        }
    }

    /// <summary>
    /// Not cached. Each read asks the client item singleton about every entry of MaleComposeList
    /// and counts those whose total is above zero, so the value follows the player's current
    /// inventory. A duplicate ID in the list is counted once for each occurrence.
    /// </summary>
    public int MaleCollectCount
    {
        get
        {
            int collectCount = 0;
            for (int i = 0; i < MaleComposeList.Count; i++)
            {
                if (CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(MaleComposeList[i].ItemID) > 0)
                {
                    collectCount++;
                }
            }

            return collectCount;
        }
    }

    /// <summary>
    /// Same count as MaleCollectCount, taken over FeMaleComposeList.
    /// </summary>
    public int FeMaleCollectCount
    {
        get
        {
            int collectCount = 0;
            for (int i = 0; i < FeMaleComposeList.Count; i++)
            {
                if (CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(FeMaleComposeList[i].ItemID) > 0)
                {
                    collectCount++;
                }
            }

            return collectCount;
        }
    }

    [NonSerialized]
    private List<int> spilitClassFicationList;
    /// <summary>
    /// Parses each comma part of f_SpiritClassification with TryParse and stores 0 for any part
    /// that fails, so the list length always equals the number of parts: "3,x,5" yields 3, 0, 5. A
    /// null field throws on Split.
    /// </summary>
    public List<int> SpilitClassFicationList
    {
        get
        {
            if (spilitClassFicationList == null)
            {
                spilitClassFicationList = new List<int>();
                string[] spilitClassFication = f_SpiritClassification.Split(',');
                for (int i = 0; i < spilitClassFication.Length; i++)
                {
                    int classFicationValue = 0;
                    int.TryParse(spilitClassFication[i], out classFicationValue);
                    spilitClassFicationList.Add(classFicationValue);
                }
            }

            return spilitClassFicationList;
        }
    }

    [NonSerialized]
    private List<int> operationAttrList;
    /// <summary>
    /// Same tolerant parse as SpilitClassFicationList, applied to f_OperationalAttributes.
    /// </summary>
    public List<int> OperationAttrList
    {
        get
        {
            if (operationAttrList == null)
            {
                operationAttrList = new List<int>();
                string[] operationAttrs = f_OperationalAttributes.Split(',');
                for (int i = 0; i < operationAttrs.Length; i++)
                {
                    int operationAttr = 0;
                    int.TryParse(operationAttrs[i], out operationAttr);
                    operationAttrList.Add(operationAttr);
                }
            }

            return operationAttrList;
        }
    }
    
    
    [NonSerialized]
    private List<GameHelper.RewardItem> starSuitRewardList;
    /// <summary>
    /// Parsed from f_ConstellationBadge by GameHelper.ParseRewards on first read and then kept, so
    /// later changes to the field do not show up here.
    /// </summary>
    public List<GameHelper.RewardItem> StarSuitRewardList
    {
        get
        {
            if (starSuitRewardList == null)
            {
                starSuitRewardList = GameHelper.ParseRewards(f_ConstellationBadge);
            }
            return starSuitRewardList;
        }
    }

    /// <summary>
    /// Looks up the localized text for the key held in the _old field, on every read; f_FemaleName
    /// does the same for its own key.
    /// </summary>
    public string f_MaleName
    {
        get { return Localization.Get(f_MaleName_old); }
    }

    public string f_FemaleName
    {
        get { return Localization.Get(f_FemaleName_old); }
    }
}

/// <summary>
/// ScriptableObject that holds the handbook rows in Array. Every lookup and view is built lazily
/// from Array, and only the gender-filtered cache and the constellation list can be rebuilt later,
/// so Array must be filled before the first read.
/// </summary>
public class Config_t_Illustratedhandbook : ScriptableObject
{
    [NonSerialized]
    private Dictionary<uint, Item_t_Illustratedhandbook> illHandBookDict;

    public Item_t_Illustratedhandbook[] Array;


    /// <summary>
    /// Maps f_IllustratedHandbookID to its row. When two rows share an ID, the later one in Array
    /// wins.
    /// </summary>
    public Dictionary<uint, Item_t_Illustratedhandbook> IllHandBookDict
    {
        get
        {
            if (illHandBookDict == null)
            {
                illHandBookDict = new Dictionary<uint, Item_t_Illustratedhandbook>();
                foreach (Item_t_Illustratedhandbook item in Array)
                {
                    illHandBookDict[item.f_IllustratedHandbookID] = item;
                }
            }
            return illHandBookDict;
        }
    }

    /// <summary>
    /// Returns null for an unknown ID instead of throwing.
    /// </summary>
    public Item_t_Illustratedhandbook GetConfig(uint handBookID)
    {
        if (IllHandBookDict.ContainsKey(handBookID))
        {
            return IllHandBookDict[handBookID];
        }
        return null;
    }

    [NonSerialized]
    private Dictionary<HandBookType, List<Item_t_Illustratedhandbook>> handBookTypeDict;

    /// <summary>
    /// Gender the type cache was built for. Each call compares it with the player's current gender
    /// to decide whether to rebuild.
    /// </summary>
    [NonSerialized]
    private ClientData.Sex_Type handBookTypeSex;

    /// <summary>
    /// The gender filter is applied when the cache is built, and the cache is rebuilt when the
    /// player gender changes. A compose id of "0" marks an entry as absent for that
    /// gender. Sex_Type.Both includes every entry.
    /// </summary>
    public List<Item_t_Illustratedhandbook> GetClothConfigsByType(HandBookType handBookType)
    {
        ClientData.Sex_Type sex = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex;
       
        // Rebuild when there is no cache yet or when the player's gender differs from
        // handBookTypeSex.
        if (handBookTypeDict == null || handBookTypeSex != sex)
        {
            handBookTypeDict = new Dictionary<HandBookType, List<Item_t_Illustratedhandbook>>();
            handBookTypeSex = sex;
            foreach (Item_t_Illustratedhandbook item in Array)
            {
                HandBookType type = (HandBookType)item.f_Type;
                // Every type present in Array gets a list, even one that the gender filter leaves
                // empty.
                if (!handBookTypeDict.ContainsKey(type))
                {
                    handBookTypeDict[type] = new List<Item_t_Illustratedhandbook>();
                }
                // The test is an exact match against "0", so an empty ID or a multi-part ID such
                // as "0,0" still counts as present. A gender other than Boy, Girl or Both adds
                // nothing.
                if (sex == ClientData.Sex_Type.Boy && item.f_MaleComposeID != "0")
                {
                    handBookTypeDict[type].Add(item);
                }
                else if (sex == ClientData.Sex_Type.Girl && item.f_FemaleComposeID != "0")
                {
                    handBookTypeDict[type].Add(item);
                }
                else if (sex == ClientData.Sex_Type.Both)
                {
                    handBookTypeDict[type].Add(item);
                }
            }
        }
        // A type with no rows still gets an empty list. It is stored, so later calls return the
        // same instance.
        if (!handBookTypeDict.ContainsKey(handBookType))
        {
            handBookTypeDict[handBookType] = new List<Item_t_Illustratedhandbook>();
        }

        return handBookTypeDict[handBookType];
    }

    [NonSerialized] private List<Item_t_Illustratedhandbook> playerClothList;


    /// <summary>
    /// Rows whose type is Cloth or StarCloth, in Array order, built once.
    /// </summary>
    public List<Item_t_Illustratedhandbook> GetPlayerClothList
    {
        get
        {
            if (playerClothList == null)
            {
                playerClothList = new List<Item_t_Illustratedhandbook>();
                for (int i = 0; i < Array.Length; i++)
                {
                    HandBookType type = (HandBookType) Array[i].f_Type;
                    if (type == HandBookType.Cloth ||
                        type == HandBookType.StarCloth)
                    {
                        playerClothList.Add(Array[i]);
                    }
                }
            }
            return playerClothList;
        }
    }
    
    /// <summary>
    /// Unlike the other caches, this field is serialized, so a non-empty list stored in the asset
    /// is returned as it is, without the filter below.
    /// </summary>
    [SerializeField]
    private List<Item_t_Illustratedhandbook> constellationClothList;
    /// <summary>
    /// This builds when the field is null or empty, and keeps the result for later reads.
    /// </summary>
    public List<Item_t_Illustratedhandbook> GetConstellationClothList
    {
        get
        {
            if (constellationClothList == null || constellationClothList.Count == 0)
            {
                constellationClothList = new List<Item_t_Illustratedhandbook>();
                for (int i = 0; i < Array.Length; i++)
                {
                    // Keeps only the Constellation rows whose f_Next is zero.
                    if (Array[i].f_Type == (int) HandBookType.Constellation &&
                        Array[i].f_Next == 0)
                    {
                        constellationClothList.Add(Array[i]);
                    }
                }
            }
            return constellationClothList;
        }
    }

    [NonSerialized] private List<Item_t_Illustratedhandbook> childClothList;


    /// <summary>
    /// Rows of the four child cloth types, in Array order, built once.
    /// </summary>
    public List<Item_t_Illustratedhandbook> GetChildClothList
    {
        get
        {
            if (childClothList == null)
            {
                childClothList = new List<Item_t_Illustratedhandbook>();
                for (int i = 0; i < Array.Length; i++)
                {
                    HandBookType type = (HandBookType) Array[i].f_Type;
                    if (type == HandBookType.BabyCloth ||
                        type == HandBookType.WhileCloth ||
                        type == HandBookType.FishCloth ||
                        type == HandBookType.LightCloth)
                    {
                        childClothList.Add(Array[i]);
                    }
                }
            }
            return childClothList;
        }
    }

    [NonSerialized] private List<Item_t_Illustratedhandbook> accessoryList;


    public List<Item_t_Illustratedhandbook> AccessoryClothList
    {
        get
        {
            if (accessoryList == null)
            {
                accessoryList = new List<Item_t_Illustratedhandbook>();
                for (int i = 0; i < Array.Length; i++)
                {
                    HandBookType type = (HandBookType) Array[i].f_Type;
                    // An inclusive range on the enum's numeric values, so any HandBookType
                    // declared with a value between Bag and MainHandRing is included.
                    if (type >= HandBookType.Bag && type <= HandBookType.MainHandRing)
                    {
                        accessoryList.Add(Array[i]);
                    }
                }
            }
            return accessoryList;
        }
    }

    [NonSerialized]
    private List<Item_t_Illustratedhandbook> spilitList;

    public List<Item_t_Illustratedhandbook> GetSpilitList
    {
        get
        {
            if (spilitList == null)
            {
                spilitList = new List<Item_t_Illustratedhandbook>();
                foreach (Item_t_Illustratedhandbook item in Array)
                {
                    // Only Spirit rows whose f_Next equals zero are listed.
                    if (item.f_Type == (int) HandBookType.Spirit && item.f_Next == 0)
                    {
                        spilitList.Add(item);
                    }
                }
            }
            return spilitList;
        }
    }

    public static Config_t_Illustratedhandbook Singleton { get; private set; }

    /// <summary>
    /// Starts loading the asset. Singleton becomes usable only after NormalAssetItem.Load invokes
    /// its callback.
    /// </summary>
    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_Illustratedhandbook.u");
        item.Load(() =>
        {
            // The as cast leaves Singleton null if the loaded asset is not this type. The asset
            // item is released after the object reference has been taken.
            Singleton = item.AssetObj as Config_t_Illustratedhandbook;
            item.Release();
        });
    }
}
