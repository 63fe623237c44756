/*
 * Reads god-related constants, always from the row whose f_Index is 1. It parses blessing
 * positions out of that row's text fields. The position list is reparsed on every call to
 * AllPosCount and Get3DPosByIndex rather than cached.
 */
using Common; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using UnityEngine;

public class Config_t_god_constant : ScriptableObject
{
	private Dictionary<uint, Item_t_god_constant> m_configDic;

	public Dictionary<uint, Item_t_god_constant> configDic
	{
		get
		{
			if (m_configDic == null)
			{
				m_configDic = new Dictionary<uint, Item_t_god_constant>();
			}
			// Every access rewrites all rows into the dictionary, not only the first.
			for (int i = 0, count = Array.Length; i < count; i++)
			{
				m_configDic[Array[i].f_Index] = Array[i];
			}
			return m_configDic;
		}
	}
	public Item_t_god_constant GetConfig(uint index)
	{
		if (configDic.ContainsKey(index))
		{
			return configDic[index];
		}
		return null;
	}
	
	// 获取所有位置的个数
	public int AllPosCount()
	{
		// Counts positions parsed from f_BlessPosition2 of row 1.
		Item_t_god_constant config = GetConfig(1);
		var posList = new List<Vector3>();
		GameHelper.Parse3DPos(config.f_BlessPosition2,ref posList);
		return posList.Count;
	}

	// 检查位置索引是否符合规则
	public bool CheckPosIsRight(byte index)
	{
		// Valid indices run from 0 to count-1; with no positions, count-1 is -1 and every index
		// fails.
		if (index >= 0 && index <= AllPosCount() - 1)
		{
			return true;
		}
		return false;
	}

	// 读取配置返回一个3Dvector
	public Vector3 Get3DPosByIndex(int index)
	{
		Item_t_god_constant config = GetConfig(1);
		var posList = new List<Vector3>();
		GameHelper.Parse3DPos(config.f_BlessPosition2,ref posList);
		// An out-of-range index yields Vector3.zero, the same value a real position at the origin
		// would give.
		if (index < posList.Count && index >= 0)
		{
			return posList[index];
		}
		return Vector3.zero;
	}

	// 依据配置获取神像位置
	public Vector3 GetGodPos()
	{
		Vector3 pos = Vector3.zero;
		// The statue position comes from f_BlessPosition1 of row 1, defaulting to Vector3.zero.
		GameHelper.Parse3DPos(GetConfig(1).f_BlessPosition1, ref pos);
		return pos;
	}

	//获取神明时间
	public uint GetGodFunLimitTime()
	{
		Item_t_god_constant config = GetConfig(1);
		if (config != null)
		{
			return config.f_LimitedTime;
		}
		return 0;
	}
	public Item_t_god_constant[] Array;

	public static Config_t_god_constant Singleton { get; private set; }

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		var config = new NormalAssetItem("data/t_god_constant.u");
		config.Load(() =>
		{
			Singleton = config.AssetObj as Config_t_god_constant;
			config.Release();
		});
	}
}
