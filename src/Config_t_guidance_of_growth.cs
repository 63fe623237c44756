/*
 * Holds the growth-guidance table loaded from an asset bundle and derives from Array a lookup by
 * f_TypeID plus the type tags shown beside the guidance wall. Both tagDataList and configDic call
 * InitData on every access. Each call clears and rebuilds both and can reset minTagType, so every
 * read redoes a full pass over Array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 
//生长指调墙数据表
public class Config_t_guidance_of_growth : ScriptableObject
{
    private Dictionary<uint, Item_t_guidance_of_growth> m_configDic;
    List<UpGuideGrowthTagItemData> m_tagDataList = new List<UpGuideGrowthTagItemData>();
    /// <summary>
    /// Set in InitData to the f_TypeEnum of the first row shown in guidance, not a computed
    /// minimum; it keeps its old value when no row is shown.
    /// </summary>
    public uint minTagType;
    public Item_t_guidance_of_growth[] Array;
    //引导墙左边提示的表签数据
    public List<UpGuideGrowthTagItemData> tagDataList
    {
        get
        {
            InitData();
            return m_tagDataList;
        }
    }

    public Dictionary<uint, Item_t_guidance_of_growth> configDic
    {
        get
        {
            InitData();
            return m_configDic;   
        }
    }

    private void InitData()
    {
        m_tagDataList.Clear();
        m_configDic = new Dictionary<uint, Item_t_guidance_of_growth>();
        uint currentType = 0;
        foreach (var item in Array)
        {
            m_configDic[item.f_TypeID] = item;

            if (item.f_ShowInGuidance == 1)
            {
                // currentType stays 0 until a shown row with a nonzero type is seen, so type-0
                // rows can set minTagType but never add a tag.
                if (currentType == 0)
                {
                    minTagType = item.f_TypeEnum;
                }
                // A tag is added each time the shown type differs from the previous shown row, so
                // types 2,2,5,2 give tags 2,5,2; tags are unique only when Array groups rows by
                // type.
                if (currentType != item.f_TypeEnum)
                {
                    currentType = item.f_TypeEnum;
                    var tagItem = new UpGuideGrowthTagItemData();
                    tagItem.typeEnum = item.f_TypeEnum;
                    tagItem.typeName = item.f_TypeName;

                    m_tagDataList.Add(tagItem);
                }
            }
        }
    }

    public Item_t_guidance_of_growth  GetConfig(uint key)
    {
        return configDic.ContainsKey(key) ? configDic[key] : null;
    }

    public List<Item_t_guidance_of_growth> GetConfigListByType(uint type)
    {
        List<Item_t_guidance_of_growth> configList = new List<Item_t_guidance_of_growth>();
        foreach (var item in configDic)
        {
            if (item.Value.f_TypeEnum == type)
            {
                configList.Add(item.Value);
            }
        }
        return configList;
    }
    
    public class UpGuideGrowthTagItemData
    {
        public uint typeEnum;
        public string typeName = "";
    }

    //--------------
    public static Config_t_guidance_of_growth Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem asset = new Common.NormalAssetItem("data/t_guidance_of_growth.u");
        asset.Load(() =>
        {
            Singleton = asset.AssetObj as Config_t_guidance_of_growth;
            asset.Release();
        });
    }
}
