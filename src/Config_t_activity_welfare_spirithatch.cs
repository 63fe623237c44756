/*
 * Defines the spirit hatch welfare rows, each naming a hatch pool, a hatch count and male and
 * female reward strings, and loads them into Singleton as a plain array with no lookup index. Each
 * reward string is wrapped in a RewardItemElem on first read and then cached.
 */
using System;
using UnityEngine;
using JallaRa;
using Common;

[Serializable]
public class Item_t_activity_welfare_spirithatch
{
    public uint f_Index;
    public uint f_HatchPoolID;
    public uint f_HatchNum;
    public ushort f_RewardType;
    public string f_RewardMale;
    public string f_RewardFemale;

    [NonSerialized]
    private RewardItemElem m_rewardMale;
    [NonSerialized]
    private RewardItemElem m_rewardFemale;
    public RewardItemElem RewardMale {
        get {
            // The element is constructed from the raw string once, and later reads return the same
            // instance, so any change a caller makes to it is seen by every later reader.
            if (m_rewardMale == null)
            {
                m_rewardMale = new RewardItemElem(f_RewardMale);
            }
            return m_rewardMale;
        }
    }

    public RewardItemElem RewardFemale {
        get
        {
            if (m_rewardFemale == null)
            {
                m_rewardFemale = new RewardItemElem(f_RewardFemale);
            }
            return m_rewardFemale;
        }
    }
}

public class Config_t_activity_welfare_spirithatch : ScriptableObject
{
    public Item_t_activity_welfare_spirithatch[] Array;

    public static Config_t_activity_welfare_spirithatch Singleton{
        get;
        private set;
    }

    public static void Init()
    {
        LoadFromBundle();
    }
    static void LoadFromBundle()
    {
        var tmp = new NormalAssetItem("data/t_activity_welfare_spirithatch.u");
        tmp.Load(()=>{
            Singleton = (tmp.AssetObj) as Config_t_activity_welfare_spirithatch;
            tmp.Release();
        });
    }
}
