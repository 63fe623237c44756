/*
 * Defines a star sign skill row and its table, which loads from an asset bundle into Singleton and
 * is keyed by f_SkillID. Each row gives localized name and description text. It also parses three
 * '|' separated number strings into float arrays on first read, caching them in NonSerialized
 * fields. The table builds its lookup dictionary from Array on first use.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using Common;
using System.Globalization;


/// 
/// config
/// 
[Serializable]
public class Item_t_star_sign_skill
{
    public uint f_SkillID;
    public string f_SkillName_old;

    public string f_SkillName
    {
        get
        {
            // The stored key is passed to Localization.Get on every read, and the result is not
            // cached.
            return Localization.Get(f_SkillName_old);
        }
    }
    public string f_SkillIcon;
    public string f_SkillIllustration_old;

    public string f_SkillIllustration
    {
        get
        {
            return Localization.Get(f_SkillIllustration_old);
        }
    }
    public ushort f_SkillType;
    public uint f_SkillEffect;
    public uint f_FrenzyCoefficient;
    public string f_CrazyDetermineWeight;
    public uint f_WeakCoefficient;

    public string f_LaymanDetermineIntervalBB;
    [NonSerialized]
    private float[] kuShouJudgeRangeBB = new float[0];
    public float[] KuShouJudgeRangeBB
    {
        get
        {
            // An empty array marks the value as unparsed, so a string that splits into no entries
            // is split again on every read and still returns an empty array.
            if (kuShouJudgeRangeBB.Length == 0 && !string.IsNullOrEmpty(f_LaymanDetermineIntervalBB))
            {
                var bbStrList = f_LaymanDetermineIntervalBB.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                kuShouJudgeRangeBB = new float[bbStrList.Length];
                for (int i = 0,max = bbStrList.Length; i < max; ++i)
                {
                    // Invariant culture makes '.' the decimal separator on any device locale, so
                    // 3|0.95|0.05 always becomes {3, 0.95, 0.05}. A non-numeric entry throws.
                    kuShouJudgeRangeBB[i] = float.Parse(bbStrList[i], CultureInfo.InvariantCulture);
                }
            }

            // Returns the cached array itself, so all callers share one instance.
            return kuShouJudgeRangeBB;
        }
    }

    public string f_LaymanDetermineIntervalAU;
    [NonSerialized]
    private float[] kuShouJudgeRangeAu = new float[0];
    public float[] KuShouJudgeRangeAu
    {
        get
        {
            // Uses the same parse-and-cache steps as KuShouJudgeRangeBB, reading
            // f_LaymanDetermineIntervalAU.
            if (kuShouJudgeRangeAu.Length == 0 && !string.IsNullOrEmpty(f_LaymanDetermineIntervalAU))
            {
                var bbStrList = f_LaymanDetermineIntervalAU.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                kuShouJudgeRangeAu = new float[bbStrList.Length];
                for (int i = 0, max = bbStrList.Length; i < max; ++i)
                {
                    kuShouJudgeRangeAu[i] = float.Parse(bbStrList[i], CultureInfo.InvariantCulture);
                }
            }

            return kuShouJudgeRangeAu;
        }
    }


    public string f_LaymanDetermineIntervalDY;
    [NonSerialized]
    private float[] kuShouJudgeRangeDy = new float[0];
    public float[] KuShouJudgeRangeDynamic
    {
        get
        {
            // Uses the same steps again over f_LaymanDetermineIntervalDY and caches the result in
            // kuShouJudgeRangeDy.
            if (kuShouJudgeRangeDy.Length == 0 && !string.IsNullOrEmpty(f_LaymanDetermineIntervalDY))
            {
                var bbStrList = f_LaymanDetermineIntervalDY.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                kuShouJudgeRangeDy = new float[bbStrList.Length];
                for (int i = 0, max = bbStrList.Length; i < max; ++i)
                {
                    kuShouJudgeRangeDy[i] = float.Parse(bbStrList[i], CultureInfo.InvariantCulture);
                }
            }

            return kuShouJudgeRangeDy;
        }
    }


    public uint f_SkillDurationBB;
    public uint f_SkillDurationAU;
    public uint f_SkillDurationDY;

    //预见星座，子玩法1――怪兽追逐
    //粉红:粉灰::3|0.95|0.05
    //紫色:紫灰：3|0.925|0.075
    //黄色:黄灰：3|0.95|0.05
    //绿色:绿灰:2|0.9|0.1
    //白色:白灰: 3|0.9625|0.0375
    //蓝色:蓝灰:3|0.95|0.05
    public string f_LaymanDetermineIntervalGJ;

    public uint f_SkillDurationGJ;
}

//@CodeExpEnd

public class Config_t_star_sign_skill : UnityEngine.ScriptableObject
{
    private Dictionary<uint, Item_t_star_sign_skill> m_configDic;

	public  Item_t_star_sign_skill[] Array;
    public Dictionary<uint, Item_t_star_sign_skill> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_star_sign_skill>();
                foreach(var value in Array)
                {
                    // A repeated skill ID keeps the last row in Array.
                    m_configDic[value.f_SkillID] = value;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_star_sign_skill GetConfig(uint key)
    {
        // An unknown skill ID returns null.
        if(configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }

    public static Config_t_star_sign_skill Singleton { get; private set; }

	public static void Init()
    {
		LoadFromBundle();
    }

	private static void LoadFromBundle()
	{
        var loading = new NormalAssetItem("data/t_star_sign_skill.u");
		loading.Load(() => 
		{
			
                // Singleton is set only when the asynchronous load completes, and is null until
                // then or if the asset is another type.
                Singleton = loading.AssetObj as Config_t_star_sign_skill;
                loading.Release();

					}
		);
	}
}
