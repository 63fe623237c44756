/*
 * Loads robot rows keyed by f_Index. Each row has a sex value, a fashion id list parsed once from
 * f_Fashion, and a name localized on every read. Singleton is assigned only inside the load
 * callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Item_t_match_robot
{
    [NonSerialized]
    private List<uint> fashion;

	public uint	f_Index;
	public uint	f_Sex;

	public List<uint>	Fashion
    {
        get
        {
            if (fashion == null)
            {
                fashion = new List<uint>();

                // For example, "101|102" gives [101, 102]. The result is cached, so later edits to
                // f_Fashion are not reflected.
                string[] arr = f_Fashion.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < arr.Length; i++)
                {
                    fashion.Add(uint.Parse(arr[i]));
                }
            }
            return fashion;
        }
    }
    public string f_Fashion;
	public string f_Name_old;

	/// <summary>
	/// f_Name_old is the localization key, and the text is looked up anew on each read.
	/// </summary>
	public string	f_Name
    {
        get
        {
            return Localization.Get(f_Name_old);
        }
    }

};

public class Config_t_match_robot : ScriptableObject
{
	private Dictionary<uint, Item_t_match_robot> m_configDic;

	public Item_t_match_robot[] Array;

	public Dictionary<uint, Item_t_match_robot> configDic
	{
		get 
		{
			if(m_configDic == null)
			{
				m_configDic = new Dictionary<uint, Item_t_match_robot>();
				foreach (Item_t_match_robot data in Array)
				{
					// The last row wins on a repeated index.
					m_configDic[data.f_Index] = data;
				}
			}
			return m_configDic;
		}
	}

	/// <summary>
	/// Returns null for an index with no row.
	/// </summary>
	public Item_t_match_robot GetConfig(uint key)
	{
		if(configDic.ContainsKey(key))
		{
			return configDic[key];
		}
		return null;
	}

	public static Config_t_match_robot Singleton {get; private set;}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		Common.NormalAssetItem normal = new Common.NormalAssetItem("data/t_match_robot.u");
		normal.Load(delegate() {
			Singleton = normal.AssetObj as Config_t_match_robot;
			normal.Release();
		});
	}

}
