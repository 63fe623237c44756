/*
 * Holds the t_bgm music rows and indexes them by f_MusicId on first use. The same pass splits them
 * into per-language dictionaries. Lookups go through GetConfigById, and RandomMusic picks an entry
 * from Array through a shared random helper.
 */
using System.Collections.Generic;
using UnityEngine;

public class Config_t_bgm : ScriptableObject
{
    Dictionary<uint, Item_t_bgm> m_configDic;
    /// <summary>
    /// The language dictionaries stay empty until configDic is first read, since only its builder
    /// fills them.
    /// </summary>
    public Dictionary<uint, Item_t_bgm> m_JapanDict = new Dictionary<uint, Item_t_bgm>();
    public Dictionary<uint, Item_t_bgm> m_ChineseDict = new Dictionary<uint, Item_t_bgm>();
    public Dictionary<uint, Item_t_bgm> m_USADict = new Dictionary<uint, Item_t_bgm>();

    public Dictionary<uint, Item_t_bgm> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_bgm>();
                foreach (var item in Array)
                {
                    m_configDic[item.f_MusicId] = item;

                    // Rows with f_Languages other than 1, 2 or 3 go only into configDic.
                    if (item.f_Languages == 1)
                    {
                        m_ChineseDict[item.f_MusicId] = item;
                    }
                    else if (item.f_Languages == 2)
                    {
                        m_JapanDict[item.f_MusicId] = item;
                    }
                    else if(item.f_Languages==3)
                    {
                        m_USADict[item.f_MusicId] = item;
                    }
                }
            }
            return m_configDic;
        }
    }
    public uint RandomMusic()
    {
        // Asks for one index in the range 0 to Array.Length - 1 and uses the first element
        // returned as the row position.
        int[] arrData = Common.CommonFunc.GetRandomArray(1, 0, Array.Length - 1);
        if (arrData!=null)
        {
            return Array[arrData[0]].f_MusicId;
        }

        // 0 is the result when the helper returns null.
        return 0;
    }
    public Item_t_bgm GetConfigById(uint bgmId)
    {
        if (configDic.ContainsKey(bgmId))
        {
            return configDic[bgmId];
        }
        return null;
    }

    public Item_t_bgm[] Array;

    #region InitMethod
    public static Config_t_bgm Singleton
    {
        get;
        private set;
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_bgm.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_bgm;
            item.Release();
        });
    }
    #endregion
}
