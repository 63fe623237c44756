/*
 * Defines the per-role-level spirit row and loads the level table into Singleton, keyed by
 * f_RoleLevel. Building configDic also records the highest level as maxLevel and parses each row's
 * present reward. GetConfig reads configDic before it reads maxLevel, which makes sure both are
 * ready.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;

using UnityEngine;
[Serializable]
public class Item_t_spirit_level
{
    public GameHelper.RewardItem PresendItem;
    public uint f_RoleLevel;
    public uint f_RoleExp;
    public uint f_SkillCoin;
    public uint f_CoinNum;
    public uint f_SkillExp;
    public uint f_ExpNum;
    public uint f_SkillPower;
    public uint f_PowerNum;
    public uint f_SkillPresent;
    public string f_Present;
    public uint f_ConsumeSatiety;
    public uint f_ConsumeTime;
    public uint f_CoinGain;
    public uint f_ExpGain;
    /// <summary>
    /// 升级限制的精灵等级
    /// </summary>
    public ushort f_LevelLimit;
}
public class Config_t_spirit_level : ScriptableObject
{
    public static Config_t_spirit_level Singleton { get; private set; }
    private Dictionary<uint, Item_t_spirit_level> m_configDic;
    /// <summary>
    /// Zero until configDic is built, then the highest f_RoleLevel in Array.
    /// </summary>
    private uint maxLevel;
    public Dictionary<uint, Item_t_spirit_level> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_spirit_level>();
                foreach (var temp in Array)
                {
                    m_configDic[temp.f_RoleLevel] = temp;
                    // Keeps the first reward parsed from f_Present; the parse must yield at least
                    // one entry or the [0] index throws.
                    temp.PresendItem = GameHelper.ParseRewards(temp.f_Present)[0];
                    if (temp.f_RoleLevel > maxLevel)
                    {
                        maxLevel = temp.f_RoleLevel;
                    }
                }
            }
            return m_configDic;
        }
    }
    public Item_t_spirit_level[] Array;

    public static void Init()
    {
        LoadFromBundle();
    }
    private static void LoadFromBundle()
    {
        var item = new Common.NormalAssetItem("data/t_spirit_level.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_spirit_level;
            item.Release();
        });
    }
    public Item_t_spirit_level GetConfig(uint level)
    {

        if (configDic.ContainsKey(level))
        {
            return configDic[level];
        }
        // Tells a gap in the table apart from a read past the top. With levels 1 to 50, a missing
        // level 30 logs an error, while level 51 only logs an info message; both return null.
        if (level < maxLevel)
        {
            Debug.LogError(string.Format("<color=#00EAFF>t_spirit_level</color> not find level:{0}", level));
        }
        else
        {
            Debug.Log("is maxLevel");
        }
        return null;
    }
}
