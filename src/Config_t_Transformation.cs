/*
 * Serves rows of a transformation table read from an asset bundle. The rows are indexed by f_ID in
 * a dictionary built on first access, and a later row with a repeated ID replaces the earlier one.
 * Init starts the load, and Singleton stays null until the load callback assigns it and releases
 * the bundle item.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnlockClothCellRate
{
    public byte currencyType;
    public uint count;
    public uint timeliness;
}
[System.Serializable]
public class Item_t_Transformation
{
    private UnlockClothCellRate listUnlockClothCellRate = null;
    public uint f_ID;
    public string f_consume;
    public uint f_toopenup;

    public UnlockClothCellRate ListUnlockClothCellRate
    {
        get
        {
            if (listUnlockClothCellRate == null)
            {
                listUnlockClothCellRate = new UnlockClothCellRate();
                // The consume string is read by position as "type,count,timeliness". Index 0 is
                // parsed as the byte currency type, 1 as the count and 2 as the timeliness, so
                // "2,500,7" gives type 2, count 500 and timeliness 7. A string with fewer than
                // three parts makes the indexing throw. The result is cached, so it is parsed only
                // once.
                string[] str = f_consume.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                UnlockClothCellRate rate = new UnlockClothCellRate();
                rate.timeliness = uint.Parse(str[2]);
                rate.currencyType = byte.Parse(str[0]);
                rate.count = uint.Parse(str[1]);
                listUnlockClothCellRate = rate;
            }
            return listUnlockClothCellRate;
        }
    }
}

public class Config_t_Transformation : ScriptableObject
{
    private Dictionary<uint, Item_t_Transformation> m_configDic = null;
    public Dictionary<uint, Item_t_Transformation> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_Transformation>();
                foreach (var i in Array)
                {
                    m_configDic[i.f_ID] = i;                
                }
            }
            return m_configDic;  
        }  
    }
    /// <summary>
    /// 通过key查询一条记录
    /// </summary>
    public Item_t_Transformation GetConfig(uint key)
    {
        if (configDic.ContainsKey(key)) 
            return configDic[key];
        return null;
    }
    
    public Item_t_Transformation[] Array;
    public static Config_t_Transformation Singleton {get; private set;}
    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem(@"data/t_Transformation.u");      
        item.Load(()=>
        {
            Singleton = item.AssetObj as Config_t_Transformation;
            item.Release();
        });
    }
}
