/*
 * Loads the spirit skill table into Singleton, keyed by f_SkillID, and turns a skill's effect
 * string into a list of skill ID and time pairs. GetEffectGroup goes through GetConfig, so a skill
 * missing from the table yields an empty list rather than an error.
 */
using System.Collections.Generic;
using UnityEngine;

public class Config_t_spirit_skill : ScriptableObject
{
    public static Config_t_spirit_skill Singleton { get; private set; }
    private Dictionary<uint, Item_t_spirit_skill> m_configDic;
    public Dictionary<uint, Item_t_spirit_skill> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_spirit_skill>();
                foreach (var temp in Array)
                {
                    // A later row with the same f_SkillID replaces the earlier one.
                    m_configDic[temp.f_SkillID] = temp;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_spirit_skill[] Array;

    public static void Init()
    {
        LoadFromBundle();
    }
    private static void LoadFromBundle()
    {
        var item = new Common.NormalAssetItem("data/t_spirit_skill.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_spirit_skill;
            item.Release();
        });
    }
    public Item_t_spirit_skill GetConfig(uint skillID)
    {
        if (!configDic.ContainsKey(skillID))
        {
            return null;
        }
        return configDic[skillID];
    }
    /// <summary>
    /// Holds one parsed effect entry: the referenced skill ID and its time value.
    /// </summary>
    public struct EffectGroup
    {
        public uint skillId;

        public float time;
    }
    //获得附带状态的技能
    public List<EffectGroup> GetEffectGroup(uint skillID)
    {
        List<EffectGroup> list = new List<EffectGroup>();
        Item_t_spirit_skill config = GetConfig(skillID);
        // A missing skill and an empty effect string both give an empty list, with only a debug
        // log of the requested ID.
        if (config==null || string.IsNullOrEmpty(config.f_Skilleffect))
        {
            Debug.Log("===>" + skillID);
            return list;
        }
        
        // The format is "id,time|id,time". A part without a comma throws,
        // and the time must be a whole number because it goes through uint.Parse.
        string[] strlist = config.f_Skilleffect.Split('|');
        foreach (var str in strlist)
        {
            string[] effectArray = str.Split(',');
            EffectGroup temp;
            temp.skillId= uint.Parse(effectArray[0]); 
            // The parsed uint widens to float, so "101,3|102,5" yields (101, 3.0) and (102, 5.0).
            temp.time= uint.Parse(effectArray[1]); 
            list.Add(temp);
        }
        return list;
    }

}
