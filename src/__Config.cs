/*
 * Table classes for client configuration, each a ScriptableObject whose static Init starts an
 * asynchronous load through Common.NormalAssetItem; the load callback sets Singleton with an `as`
 * cast and then releases the asset item, so Singleton stays null until that callback has run. Most
 * tables turn their serialized Array into a dictionary on first use, and their lookups return null
 * when a key is missing. The party-island bet classes parse time windows from strings and compare
 * them with the server time from ClientPlayer. The bet rank table reads the bet table's Singleton
 * to choose its activity, so both tables must be loaded before it is used. The firework open-time
 * rows binary-search the windows of the day to report whether a window is open and how many
 * seconds remain until the next change.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using DWORD = System.UInt32;
using QWORD = System.UInt64;
using UnityEngine;
using ClientData;
using JallaRa.Network.Utility;

/// <summary>
/// Unlike the other tables, this dictionary is filled only through AddConfig and never from Array,
/// so AddTexture, the Contains checks and GetConfig all require at least one AddConfig call first.
/// </summary>
public class Config_t_newsflash : ScriptableObject 
{
	private Dictionary<uint, Item_t_newsflash> m_configDic;
	public Dictionary<uint, Item_t_newsflash> configDic
	{
		get {return m_configDic;}
	}
	public Item_t_newsflash[] Array;
    /// <summary>
    /// Creates the dictionary on first use; a repeated id overwrites the earlier item instead of
    /// throwing.
    /// </summary>
    public void AddConfig(uint id,Item_t_newsflash item)
    {
		if (m_configDic == null)
			m_configDic = new Dictionary<uint, Item_t_newsflash>();
        if (!m_configDic.ContainsKey(id))
            m_configDic.Add(id, item);
        else
            m_configDic[id] = item;
    }

    /// <summary>
    /// Ids that were never added are ignored, so a texture can only be attached after its item has
    /// been registered.
    /// </summary>
    public void AddTexture(uint id, Texture2D item)
    {
        if(m_configDic.ContainsKey(id))
        {
            m_configDic[id].tex2D = item;
        }
    }

    /// <summary>
    /// True only when the id is registered and a texture has been attached to its item.
    /// </summary>
    public bool ContainsBigTex(uint id)
    {
        return m_configDic.ContainsKey(id) && m_configDic[id].tex2D != null;
    }
    
    public bool ContainsSmallTex(uint id)
    {
        return m_configDic.ContainsKey(id) && m_configDic[id].tex2D != null;
    }
    //下面代码，配置表管理工具自动生成，勿手动修改
	public Item_t_newsflash GetConfig(uint key)
	{
		if(configDic.ContainsKey(key))
			return configDic[key];
		return null;
	}
	/// <summary>
	/// Null until the bundle callback in LoadFromBundle has run; callers must not read it right
	/// after Init returns.
	/// </summary>
	public static Config_t_newsflash Singleton { get; private set; }
	public static void Init()
	{
		LoadFromBundle();
	}
	private static void LoadFromBundle()
	{
		Common.NormalAssetItem normalAssetItem = new Common.NormalAssetItem("data/t_newsflash.u");
		// The cast yields null if the loaded asset is not this type; the asset item is released
		// once its object has been taken.
		normalAssetItem.Load(() =>
		{
		    Singleton = normalAssetItem.AssetObj as Config_t_newsflash;
		    normalAssetItem.Release ();
		});
	}
}

/// <summary>
/// The lookup is keyed by f_GiftId and built lazily from Array on the first configDic read, so
/// Array must already be deserialized by then.
/// </summary>
public class Config_t_noobgift : ScriptableObject 
{
    /// <summary>
    /// Kept out of serialization so the cache is not stored with the asset and is rebuilt from
    /// Array after loading.
    /// </summary>
    [NonSerialized]
	private Dictionary<uint, Item_t_noobgift> m_configDic;
	public Dictionary<uint, Item_t_noobgift> configDic
	{
		get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_noobgift>();
                foreach (var it in Array)
                {
                    // Uses indexer assignment, so when Array holds duplicate ids the later row
                    // wins and no exception is thrown.
                    m_configDic[it.f_GiftId] = it;
                }
            }
            return m_configDic;
        }
	}
	public Item_t_noobgift[] Array;
    //下面代码，配置表管理工具自动生成，勿手动修改
	public Item_t_noobgift GetConfig(uint key)
	{
		if(configDic.ContainsKey(key))
			return configDic[key];
		return null;
	}
	public static Config_t_noobgift Singleton { get; private set; }
	public static void Init()
	{
		LoadFromBundle();
	}
	private static void LoadFromBundle()
	{
		Common.NormalAssetItem normalAssetItem = new Common.NormalAssetItem("data/t_noobgift.u");
		normalAssetItem.Load(() =>
		{
		    Singleton = normalAssetItem.AssetObj as Config_t_noobgift;
		    normalAssetItem.Release ();
		});
	}
}

//下面代码，配置表管理工具自动生成，勿手动修改
[System.Serializable]
public class Item_t_noteskin
{
    public uint f_NoteSkinID;
    public string f_NoteSkinName_old;
    /// <summary>
    /// Builds a new list on every call by splitting f_ExchangeNeed on commas and dropping empty
    /// pieces; for example "100,,200" gives [100, 200]. A piece that is not an integer makes
    /// int.Parse throw.
    /// </summary>
    public List<int> GetNoteCost()
    {
        List<int> numList = new List<int>();
        string[] s = f_ExchangeNeed.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        for(int i = 0;i < s.Length;i++)
        {
            numList.Add(int.Parse(s[i]));
        }
        return numList;
    }
    /// <summary>
    /// Resolved through Localization on every read, with the raw column value as the key.
    /// </summary>
    public string f_NoteSkinName { get { return Localization.Get(f_NoteSkinName_old); } }
    public string f_ExchangeNeed;
}

/// <summary>
/// Lookup keyed by f_NoteSkinID and built lazily from Array; duplicate ids keep the last row.
/// </summary>
public class Config_t_noteskin : ScriptableObject 
{

	private Dictionary<uint, Item_t_noteskin> m_configDic;
	public Dictionary<uint, Item_t_noteskin> configDic
	{
		get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_noteskin>();
                foreach (var it in Array)
                {
                    m_configDic[it.f_NoteSkinID] = it;
                }
            }
            return m_configDic;
        }
	}
	public Item_t_noteskin[] Array;
    //下面代码，配置表管理工具自动生成，勿手动修改
	public Item_t_noteskin GetConfig(uint key)
	{
		if(configDic.ContainsKey(key))
			return configDic[key];
		return null;
	}
	public static Config_t_noteskin Singleton { get; private set; }
	public static void Init()
	{
		LoadFromBundle();
	}
	private static void LoadFromBundle()
	{
		Common.NormalAssetItem normalAssetItem = new Common.NormalAssetItem("data/t_noteskin.u");
		normalAssetItem.Load(() =>
		{
		    Singleton = normalAssetItem.AssetObj as Config_t_noteskin;
		    normalAssetItem.Release ();
		});
	}


}

/// <summary>
/// Lookup keyed by f_NoticeId and built lazily from Array; duplicate ids keep the last row.
/// </summary>
public class Config_t_notice : ScriptableObject 
{

	private Dictionary<uint, Item_t_notice> m_configDic;
	public Dictionary<uint, Item_t_notice> configDic
	{
		get
        {
            if(m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_notice>();
                foreach (var it in Array)
                {
                    m_configDic[it.f_NoticeId] = it;
                }
            }
            return m_configDic;
        }
	}
	public Item_t_notice[] Array;
    //下面代码，配置表管理工具自动生成，勿手动修改
	public Item_t_notice GetConfig(uint key)
	{
		if(configDic.ContainsKey(key))
			return configDic[key];
		return null;
	}
	public static Config_t_notice Singleton { get; private set; }
	public static void Init()
	{
		LoadFromBundle();
	}
	private static void LoadFromBundle()
	{
		Common.NormalAssetItem normalAssetItem = new Common.NormalAssetItem("data/t_notice.u");
		normalAssetItem.Load(() =>
		{
		    Singleton = normalAssetItem.AssetObj as Config_t_notice;
		    normalAssetItem.Release ();
		});
	}
}

/// <summary>
/// Groups rows by f_SystemID, keeping Array order within each list, so that module and step filters
/// can scan a single system's rows.
/// </summary>
public class Config_t_novice_guide_premium : ScriptableObject 
{
	private Dictionary<uint, List<Item_t_novice_guide_premium>> m_configDic;
	public Dictionary<uint, List<Item_t_novice_guide_premium>> configDic
	{
		get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, List<Item_t_novice_guide_premium>>();
                foreach (var it in Array)
                {
                    if (m_configDic.ContainsKey(it.f_SystemID))
                        m_configDic[it.f_SystemID].Add(it);
                    else
                    {
                        List<Item_t_novice_guide_premium> list = new List<Item_t_novice_guide_premium>();
                        list.Add(it);
                        m_configDic[it.f_SystemID] = list;
                    }
                }
            }
            return m_configDic;
        }
	}
	public Item_t_novice_guide_premium[] Array;

    //下面代码，配置表管理工具自动生成，勿手动修改
	public List<Item_t_novice_guide_premium> GetConfig(uint key)
	{
		// Returns the cached list itself, so any change a caller makes to it also changes later
		// lookups.
		if(configDic.ContainsKey(key))
		    return m_configDic[key];
		return null;
	}

    /// <summary>
    /// Returns a new list of the system's rows whose f_ModuleID matches: an empty list when the
    /// system exists but has no such module, and null only when the system id is unknown.
    /// </summary>
    public List<Item_t_novice_guide_premium> GetConfig(uint key, uint moduleID)
    {
        if (configDic.ContainsKey(key))
        {
            List<Item_t_novice_guide_premium> itemlist = new List<Item_t_novice_guide_premium>();
            int count = configDic[key].Count;
            for (int i = 0; i < count; i++)
            {
                if (configDic[key][i].f_ModuleID == moduleID)
                    itemlist.Add(configDic[key][i]);
            }
            return itemlist;
        }
        return null;
    }
    /// <summary>
    /// The last row matching both module and step wins. When the system exists but nothing matches,
    /// the result is a newly constructed item with default field values, not null; null comes back
    /// only for an unknown system id.
    /// </summary>
    public Item_t_novice_guide_premium GetConfig(uint key, uint moduleID,uint stepID)
    {
        if (configDic.ContainsKey(key))
        {
            Item_t_novice_guide_premium item = new Item_t_novice_guide_premium();
            int count = configDic[key].Count;
            for (int i = 0; i < count; i++)
            {
                if (configDic[key][i].f_ModuleID == moduleID && configDic[key][i].f_StepID == stepID)
                    item = configDic[key][i];
            }
            return item;
        }
        return null;
    }
	public static Config_t_novice_guide_premium Singleton { get; private set; }
	public static void Init()
	{
		LoadFromBundle();
	}
	private static void LoadFromBundle()
	{
		Common.NormalAssetItem normalAssetItem = new Common.NormalAssetItem("data/t_novice_guide_premium.u");
		normalAssetItem.Load(() =>
		{
		    Singleton = normalAssetItem.AssetObj as Config_t_novice_guide_premium;
		    normalAssetItem.Release ();
		});
	}
}

/// <summary>
/// Derived values are parsed from the string columns on first read and cached in private fields.
/// </summary>
[Serializable]
public class Item_t_partyisland_bet
{
    DateTime m_startTime;

    public DateTime StartTime
    {
        get
        {
            // DateTime.MinValue marks "not parsed yet"; once parsed, the value is reused on later
            // reads.
            if (m_startTime == DateTime.MinValue)
            {
                m_startTime = Convert.ToDateTime(f_BeginTime);
            }
            return m_startTime;
        }
    }

    DateTime m_endTime;

    public DateTime EndTime
    {
        get
        {
            if (m_endTime == DateTime.MinValue)
            {
                m_endTime = Convert.ToDateTime(f_EndTime);
            }
            return m_endTime;
        }
    }

    string[] m_openTimes;

    public string[] OpenTimes
    {
        get
        {
            // Re-splits whenever the cache holds fewer than two entries, so a single-window string
            // is split again on every read. For example, "10:00,11:00|20:00,21:00" gives two
            // windows.
            if (m_openTimes == null||m_openTimes.Length<2)
            {
                    m_openTimes = f_OpenTime.Split('|');
            }
            return m_openTimes;
        }
    }
    string betType;
    public string BetType
    {
        get
        {
            // f_BetType values 1 to 3 map to localized currency names. Any other value leaves the
            // cache empty, so this check passes again on each read and the result is null.
            if (string.IsNullOrEmpty(betType))
            {
                switch (f_BetType)
                {
                    case 1: betType = Localization.Get("金币"); break;
                    case 2: betType = Localization.Get("点券"); break;
                    case 3: betType = Localization.Get("钻石"); break;
                    default: break;
                }
            }
            return betType;
        }
    }

    string[] m_iconSpriteNames;
    string[] JettonNum;
    public string[] IconSpriteNames
    {
        get
        {
            if (m_iconSpriteNames == null||m_iconSpriteNames.Length==0)
            {
                m_iconSpriteNames = f_JettonIcon.Split('|');
            }
            return m_iconSpriteNames;
        }
    }
    /// <summary>
    /// Combines the server's current date with the index-th "start,end" window to give a
    /// two-element [start, end] list. An index past the last window logs an error and returns null.
    /// </summary>
    public List<DateTime> GetDateTimes(int index)
    {
        var dateTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
        if (index >= OpenTimes.Length)
        {
            Debug.LogError("===无法获取当前的起止时间=="+index);
            return null;
        }
        var times = OpenTimes[index].Split(',');
        DateTime startTime = Convert.ToDateTime(dateTime.ToString("yyyy-MM-dd") + " " + times[0]);
        DateTime endTime =  Convert.ToDateTime(dateTime.ToString("yyyy-MM-dd") + " " + times[1]);
        List<DateTime> timeSpans = new List<DateTime>();
        timeSpans.Add(startTime);
        timeSpans.Add(endTime);
        return timeSpans;
    }
    /// <summary>
    /// Splits f_JettonNum once and caches the pieces. With "10|50|100", index 1 gives 50, and index
    /// 3 falls outside the list and returns the 99999 sentinel.
    /// </summary>
    public int GetJettonNum(int index)
    {
        if (JettonNum == null || JettonNum.Length==0)
        {
            JettonNum =  f_JettonNum.Split('|');
        }
        if (JettonNum.Length>index)
        {
            return int.Parse(JettonNum[index]);
        }
        return 99999;
    }
    /// <summary>
    /// Splits f_JettonNum again on each call and returns the first position whose value equals
    /// count; with "10|50|100", a count of 50 gives 1 and a count of 70 gives -1.
    /// </summary>
    public int GetJettonIndex(int count)
    {
        string[] curNum = f_JettonNum.Split('|');
        for (int i = 0; i < curNum.Length; i++)
        {
            if (count==int.Parse(curNum[i]))
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Scans the windows in order, which assumes they are sorted by start time. openIndex ends as
    /// the window containing now (true), the first window not yet started (false), or
    /// OpenTimes.Length when every window has passed. With "10:00,11:00|20:00,21:00", 15:00 gives
    /// false with index 1 and 22:00 gives false with index 2.
    /// </summary>
    public bool isOpen(out int openIndex)
    {
        DateTime dateTime = CSingleton<ClientData.ClientPlayer>.Singleton.CurDtServerTime;
        openIndex = -1;
        for (int i = 0; i < OpenTimes.Length; i++)
        {
            var times = OpenTimes[i].Split(',');
            DateTime startTime = Convert.ToDateTime(dateTime.ToString("yyyy-MM-dd") + " " + times[0]);
            DateTime endTime =  Convert.ToDateTime(dateTime.ToString("yyyy-MM-dd ") + " " + times[1]);
            openIndex = i;
            if (dateTime >= startTime && endTime > dateTime)
            {
                return true;
            }
            else if (dateTime < startTime)
            {
                return false;
            }
        }
        openIndex = OpenTimes.Length;
        return false;
    }

    //下面代码，配置表管理工具自动生成，勿手动修改


	public uint f_IndexID;


	public uint f_ActivityID;


	public string f_BeginTime;


	public string f_EndTime;


	public uint f_BetType;


	public string f_OpenTime;


	public string f_JettonNum;


	public string f_JettonIcon;


	public uint f_WinMultiple;


	public uint f_BettingSec;


	public uint f_LossThr;


	public uint f_InheritThr;


}

/// <summary>
/// curTime holds the server time read by IsCurBetOpen so that the recursive binary_search can
/// compare against it without passing it along.
/// </summary>
public class Config_t_partyisland_bet : ScriptableObject 
{
	DateTime curTime;
	public Item_t_partyisland_bet[] Array;
	/// <summary>
	/// Linear scan that returns the first entry whose half-open [StartTime, EndTime) contains the
	/// server time, or null when no entry does.
	/// </summary>
	public Item_t_partyisland_bet GetCurConfig()
	{
		var curTime = CSingleton<ClientData.ClientPlayer>.Singleton.CurDtServerTime;
		int last = -1;
		for (int i = 0; i < Array.Length; i++)
		{
			if (curTime >= Array[i].StartTime && curTime < Array[i].EndTime)
			{
				last = i;
				break;
			}
		}
		if (last >= 0)
		{
			return Array[last];
		}
		return null;
	}

	/// <summary>
	/// Returns the latest entry that has already started, whether or not it has ended.
	/// Returns null if nothing has started yet.
	/// </summary>
	public Item_t_partyisland_bet GetLastConfig()
	{
		// The loop stops at the first entry that has not started, so the result is the latest
		// started entry only when Array is ordered by StartTime.
		var curTime = CSingleton<ClientData.ClientPlayer>.Singleton.CurDtServerTime;
		int last = -1;
		for (int i = 0; i < Array.Length; i++)
		{
			if (curTime < Array[i].StartTime)
				break;
			last = i;
		}
		if (last>=0)
		{
			return Array[last];
		}
		return null;
	}

	/// <summary>
	/// Refreshes curTime before the search, since binary_search reads the field rather than taking
	/// the time as a parameter.
	/// </summary>
	public bool IsCurBetOpen(out int betid)
	{
		this.curTime = CSingleton<ClientData.ClientPlayer>.Singleton.CurDtServerTime;
		return binary_search(0, Array.Length, out betid);
	}

	/// <summary>
	/// Recursive binary search over the half-open index range [start, end); it requires Array to be
	/// sorted by time with no overlapping entries. Every branch inside the loop returns, so the
	/// loop body runs at most once per call. On a miss, nextIndex is where the range closed. For
	/// example, with three entries that have all ended, the ranges go (0,3), then (2,3), then
	/// (3,3), which gives nextIndex 3 and false.
	/// </summary>
	private bool binary_search(int start, int end,out int  nextIndex)
	{
		while (start < end)
		{
			nextIndex = start + ((end - start) >> 1);
			if (curTime >= Array[nextIndex].StartTime && curTime < Array[nextIndex].EndTime)
			{
				return true;
			}
			else if (curTime < Array[nextIndex].StartTime)
			{
				return binary_search(start, nextIndex, out nextIndex);
			}
			else
			{
				return binary_search(nextIndex + 1, end,out nextIndex);
			}
		}
		nextIndex = start;
		// Guards the final check, because a range that closed past the last entry has no element
		// to test.
		if (nextIndex >= Array.Length)
			return false;
		return (curTime >= Array[nextIndex].StartTime && curTime < Array[nextIndex].EndTime);
	}

	//下面代码，配置表管理工具自动生成，勿手动修改

	public static Config_t_partyisland_bet Singleton { get; private set; }
	public static void Init()
	{
		LoadFromBundle();
	}
	private static void LoadFromBundle()
	{
		Common.NormalAssetItem normalAssetItem = new Common.NormalAssetItem("data/t_partyisland_bet.u");
		normalAssetItem.Load(() =>
		{
		    Singleton = normalAssetItem.AssetObj as Config_t_partyisland_bet;
		    normalAssetItem.Release ();
		});
	}
}

//下面代码，配置表管理工具自动生成，勿手动修改
[Serializable]
public class Item_t_partyisland_bet_activity
{

	public uint f_ActivityID;
	public string f_BeginTime;
	public string f_EndTime;
	public uint f_PreTime;
    public string f_PreText_old;
    public string f_PreText { get { return Localization.Get(f_PreText_old); } }
	public string f_ShowTime;
	public uint f_GameText;

}

public class Config_t_partyisland_bet_activity : ScriptableObject 
{
	Dictionary<uint, Item_t_partyisland_bet_activity> m_AllCondigDic;
	public Item_t_partyisland_bet_activity[] Array;
	/// <summary>
	/// Builds the lookup on first call with Dictionary.Add, so duplicate f_ActivityID values in
	/// Array make that first build throw.
	/// </summary>
	public Item_t_partyisland_bet_activity GetConfigByID(uint index)
	{
		if (m_AllCondigDic==null)
		{
			m_AllCondigDic = new Dictionary<uint, Item_t_partyisland_bet_activity>();
			for (int i = 0; i < Array.Length; i++)
			{
				m_AllCondigDic.Add(Array[i].f_ActivityID, Array[i]);
			}
		}
		if (m_AllCondigDic.ContainsKey(index))
		{
			return m_AllCondigDic[index];
		}
		return null;
	}
	//下面代码，配置表管理工具自动生成，勿手动修改


	public static Config_t_partyisland_bet_activity Singleton { get; private set; }
	public static void Init()
	{
		LoadFromBundle();
	}
	private static void LoadFromBundle()
	{
		Common.NormalAssetItem normalAssetItem = new Common.NormalAssetItem("data/t_partyisland_bet_activity.u");
		normalAssetItem.Load(() =>
		{
		    Singleton = normalAssetItem.AssetObj as Config_t_partyisland_bet_activity;
		    normalAssetItem.Release ();
		});
	}
}

//下面代码，配置表管理工具自动生成，勿手动修改
[Serializable]
public class Item_t_partyisland_bet_bot
{

	public uint f_BetType;
	public string f_BotIcon;
	public string f_BotBettingSec;
	public string f_BotJettonWeight;
	public string f_BotJettonAmt;

}

public class Config_t_partyisland_bet_bot : ScriptableObject 
{
	public Item_t_partyisland_bet_bot[] Array;

	/// <summary>
	/// The index is a row position in Array, not a bet type; the chosen row's icon column is split
	/// on '|', and an out-of-range index throws.
	/// </summary>
	public string[] GetBetBotInfo(int index)
	{
		return Array[index].f_BotIcon.Split('|');
	}

	//下面代码，配置表管理工具自动生成，勿手动修改
	public static Config_t_partyisland_bet_bot Singleton { get; private set; }
	public static void Init()
	{
		LoadFromBundle();
	}
	private static void LoadFromBundle()
	{
		Common.NormalAssetItem normalAssetItem = new Common.NormalAssetItem("data/t_partyisland_bet_bot.u");
		normalAssetItem.Load(() =>
		{
		    Singleton = normalAssetItem.AssetObj as Config_t_partyisland_bet_bot;
		    normalAssetItem.Release ();
		});
	}
}

//岛豆竞猜玩家排行榜
//表名：t_partyisland_bet_rank

[Serializable]
public class Item_t_partyisland_bet_rank
{
	public uint f_RewardID;

	public string f_Ranking;

	public uint f_ActivityID;

	public string f_RewardMale;

	public string f_RewardFemale;

	/// <summary>
	/// f_Ranking holds an inclusive "start|end" pair that is parsed again on each call; with
	/// "4|10", rank 4 is true and 11 is false. A value with fewer than two parts throws.
	/// </summary>
	public bool isRankValue (int rank)
	{
		string[] rankStr = f_Ranking.Split('|');
		int start = int.Parse(rankStr[0]);
		int end = int.Parse(rankStr[1]);
		return (rank <= end && rank >= start);
	}
}

public class Config_t_partyisland_bet_rank : ScriptableObject 
{
	public Item_t_partyisland_bet_rank[] Array;

	/// <summary>
	/// Picks the activity from the bet table's latest started entry, or from its current entry when
	/// there is none, then returns the rewards of the first rank row for that activity whose range
	/// contains rank. The result is null when no activity or row is found.
	/// </summary>
	public List<ClientItemData> GetItemListString (int rank)
	{
		Item_t_partyisland_bet lastBetInfo = Config_t_partyisland_bet.Singleton.GetLastConfig();
		if (lastBetInfo==null)
		{
			lastBetInfo = Config_t_partyisland_bet.Singleton.GetCurConfig();
		}
		if (lastBetInfo==null)
		{
			return null;
		}
			uint actID = lastBetInfo.f_ActivityID;
			foreach (var rankitem in Array)
			{
				if (rankitem.f_ActivityID == actID && rankitem.isRankValue(rank))
				{
					// Every sex other than Girl receives the male reward list.
					if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex != Sex_Type.Girl) return GameHelper.ParseItemList(rankitem.f_RewardMale,true);

					return GameHelper.ParseItemList(rankitem.f_RewardFemale,true);
				}
			}
			return null;
	}
	//下面代码，配置表管理工具自动生成，勿手动修改
	public static Config_t_partyisland_bet_rank Singleton { get; private set; }
	public static void Init()
	{
		LoadFromBundle();
	}
	private static void LoadFromBundle()
	{
		Common.NormalAssetItem normalAssetItem = new Common.NormalAssetItem("data/t_partyisland_bet_rank.u");
		normalAssetItem.Load(() =>
		{
		    Singleton = normalAssetItem.AssetObj as Config_t_partyisland_bet_rank;
		    normalAssetItem.Release ();
		});
	}
}

public class Config_t_partyisland_constant : ScriptableObject 
{
	/// <summary>
	/// Positions are cached at runtime only and rebuilt from the first row after each load.
	/// </summary>
	[NonSerialized]
	private List<Vector3> GiftBoxPosList;
    public Item_t_partyisland_constant[] Array;

	/// <summary>
	/// Parses only Array[0]: '|' separates positions and ',' separates x, y and z, so
	/// "1,2,3|4.5,0,-1" gives two vectors. A component that fails TryParse becomes 0, and an index
	/// past the end returns Vector3.zero.
	/// </summary>
	public Vector3 GetGiftBoxPos(int index)
	{
		if (GiftBoxPosList == null)
		{
			GiftBoxPosList = new List<Vector3>();
			string[] msgList = Array[0].f_GiftCoordinates.Split('|');
			for (int i = 0; i < msgList.Length; i++)
			{
				string[] xyzStr = msgList[i].Split(',');
				float x, y, z;
				float.TryParse(xyzStr[0],out x);
				float.TryParse(xyzStr[1],out y);
				float.TryParse(xyzStr[2], out z);
				Vector3 pos = new Vector3(x, y, z);
				GiftBoxPosList.Add(pos);
			}
		}
		if (index < GiftBoxPosList.Count)
		{
			return GiftBoxPosList[index];
		}
		return Vector3.zero;
	}

	//下面代码，配置表管理工具自动生成，勿手动修改
	public static Config_t_partyisland_constant Singleton { get; private set; }
	public static void Init()
	{
		LoadFromBundle();
	}
	private static void LoadFromBundle()
	{
		Common.NormalAssetItem normalAssetItem = new Common.NormalAssetItem("data/t_partyisland_constant.u");
		normalAssetItem.Load(() =>
		{
		    Singleton = normalAssetItem.AssetObj as Config_t_partyisland_constant;
		    normalAssetItem.Release ();
		});
	}
}

//岛豆烟花时间配置
//表名：t_partyisland_firework_opentime


[Serializable]
public class Item_t_partyisland_firework_opentime
{
	public uint f_Index;

	public string f_BeginDate;

	public string f_EndDate;

	public string f_OpenTime;

	public string f_tips;

	/// <summary>
	/// Splits f_OpenTime on each read, so every access allocates a new array.
	/// </summary>
	public string[] F_OpenTimes
    {
        get
        {
			return f_OpenTime.Split('|');
        }
    }

	//每个时间段的开始-结束：Key-(开始、结束)
	private Dictionary<int,List<DateTime>> m_DateTimesdic;

	//当前点开始放烟花的时候，还要等待的时间
	private double f_waitTime = 0;

	/// <summary>
	/// The windows are built from the date of curtime and cached, and are built again when a
	/// later call comes on another day. A malformed window
	/// leaves the cache null, so the string is parsed again on every call and the result is always
	/// false.
	/// </summary>
	public bool isOpenTime(DateTime curtime,ref double waitTime)
	{
		// Rebuilds the windows whenever the cached first window falls on a different date from
		// curtime, so the comparisons always use curtime's day.
		if (m_DateTimesdic == null || m_DateTimesdic[0][0].Date != curtime.Date)
		{
			m_DateTimesdic = GetOpenTimes(curtime);
		}
		// When the windows could not be built, waitTime receives whatever f_waitTime already
		// holds, which is 0 before any successful search.
		bool isOpen = (m_DateTimesdic == null) ? false : BSTime(0, m_DateTimesdic.Count, curtime);
		waitTime = f_waitTime;
		return isOpen;
	}

	/// <summary>
	/// Maps each window index to a two-element [start, end] list on curtime's date;
	/// "10:00,10:30|20:00,20:30" gives keys 0 and 1. A window without exactly one comma logs an
	/// error and discards the partial result by returning null.
	/// </summary>
	private Dictionary<int,List<DateTime>> GetOpenTimes (DateTime curtime)
	{
		string s_time = curtime.ToString("yyyy-MM-dd") + " ";
		Dictionary<int,List<DateTime>> m_openTimes = new Dictionary<int, List<DateTime>>();
		for (int i = 0; i < F_OpenTimes.Length; i++)
		{
			m_openTimes[i] = new List<DateTime>();
			string[] times = F_OpenTimes[i].Split(',');
			if (times.Length != 2)
			{
				UnityEngine.Debug.LogError(string.Format("Config has error in index of : {0}, the opentime of {1} is not format", f_Index, i));
				return null;
			}
			m_openTimes[i].Add(Convert.ToDateTime(s_time + times[0]));
			m_openTimes[i].Add(Convert.ToDateTime(s_time + times[1]));
		}
		return m_openTimes;
	}

    /// <summary>
    /// Binary search over window keys in [start, total), assuming ascending, non-overlapping
    /// windows. Besides the open flag, it stores in f_waitTime the seconds until the next change:
    /// to the current window's end when inside one, to the next window's start when in a gap, and
    /// to just past midnight when after the last window.
    /// </summary>
    private bool BSTime(int start, int total, DateTime curtime)
    {
		int middle = start + ((total - start) >> 1);
		if (m_DateTimesdic[middle][0] <= curtime && curtime < m_DateTimesdic[middle][1])
		{
			f_waitTime = (m_DateTimesdic[middle][1] - curtime).TotalSeconds;
			return true;
		}
		else if (curtime < m_DateTimesdic[middle][0])
		{
			// curtime is before this window; if there is no earlier window, or the earlier one has
			// ended, curtime is in the gap before this one. With windows 10:00-10:30 and
			// 20:00-20:30, 15:00 checks window 1 first and yields 18000 seconds of waiting.
			if (!m_DateTimesdic.ContainsKey(middle-1) || (m_DateTimesdic[middle - 1][1] <= curtime && curtime < m_DateTimesdic[middle][0]))
			{
				f_waitTime = (m_DateTimesdic[middle][0] - curtime).TotalSeconds;
				return false;
			}
			return BSTime(start, middle, curtime);
		}
			
		// With no later window and curtime neither before nor inside this one, every window of the
		// day has passed. At 21:00 the wait is 10799 seconds to 23:59:59 plus 2, which is 10801.
		if(!m_DateTimesdic.ContainsKey(middle+1))
        {
			//当前时间已经超出当天所有时间段
			f_waitTime = (Convert.ToDateTime(string.Format("{0}-{1}-{2} 23:59:59", curtime.Year, curtime.Month, curtime.Day)) - curtime).TotalSeconds + 2;
			return false;
        }

		// curtime lies between this window's end and the next window's start, so the wait runs to
		// that next start.
		if (m_DateTimesdic[middle][1] <= curtime && curtime < m_DateTimesdic[middle + 1][0])
		{
			f_waitTime = (m_DateTimesdic[middle + 1][0] - curtime).TotalSeconds;
			return false;
		}

		return BSTime(middle, total, curtime);
    }
}

public class Config_t_partyisland_firework_opentime : ScriptableObject 
{
	private Dictionary<uint, Item_t_partyisland_firework_opentime> dicConfig;
	public Item_t_partyisland_firework_opentime[] Array;
	/// <summary>
	/// Built with Dictionary.Add on first call, so duplicate f_Index values in Array throw at that
	/// point.
	/// </summary>
	public Item_t_partyisland_firework_opentime GetConfigById(uint index)
	{
		if (dicConfig == null)
		{
			dicConfig = new Dictionary<uint, Item_t_partyisland_firework_opentime>();
			foreach (var it in Array)
			{
				dicConfig.Add(it.f_Index, it);
			}
		}
		if(dicConfig.ContainsKey(index))
			return dicConfig[index];
		return null;
	}
	//下面代码，配置表管理工具自动生成，勿手动修改
	public static Config_t_partyisland_firework_opentime Singleton { get; private set; }
	public static void Init()
	{
		LoadFromBundle();
	}
	private static void LoadFromBundle()
	{
		Common.NormalAssetItem normalAssetItem = new Common.NormalAssetItem("data/t_partyisland_firework_opentime.u");
		normalAssetItem.Load(() =>
		{
		    Singleton = normalAssetItem.AssetObj as Config_t_partyisland_firework_opentime;
		    normalAssetItem.Release ();
		});
	}
}

//岛豆烟花表配置
//表名：t_partyisland_firework_rank


[Serializable]
public class Item_t_partyisland_firework_rank
{
	public uint f_RewardID;

	public string f_Ranking;

	public uint f_FireworkID;

	public float f_RankRewardRation;

	public string f_RewardMale;

	public string f_RewardFemale;

	public uint f_SpRewardLuckNum;

	public string f_SpRewardMale;

	public string f_SpRewardFemale;

	/// <summary>
	/// Inclusive range check of rank against the first two numbers parsed from f_Ranking.
	/// </summary>
	public bool CanReceive (int rank)
	{
		int[] rankNum = GameHelper.ParseIntArray(f_Ranking);
		if (rank >= rankNum[0] && rank <= rankNum[1]) return true;
		return false;
	}
	
	/// <summary>
	/// True when the interval [start, end] overlaps the row's rank range; with (1, 3), rows "1|1",
	/// "2|2" and "3|10" all match.
	/// </summary>
	public bool isIncluding (int start, int end)
	{
		int[] rankNum = GameHelper.ParseIntArray(f_Ranking);
		if (end >= rankNum[0] && start <= rankNum[1]) return true;
		return false;
	}
}

public class Config_t_partyisland_firework_rank : ScriptableObject 
{
	private Dictionary<uint, List<Item_t_partyisland_firework_rank>> dicConfig;
	public Item_t_partyisland_firework_rank[] Array;

	/// <summary>
	/// Groups rows by f_FireworkID, keeping Array order, which is the order GetRankConfig and
	/// GetRation scan.
	/// </summary>
	private void InitDic ()
	{
		dicConfig = new Dictionary<uint, List<Item_t_partyisland_firework_rank>>();
		foreach (var it in Array)
		{
			if (!dicConfig.ContainsKey(it.f_FireworkID))
			{
				List<Item_t_partyisland_firework_rank> list = new List<Item_t_partyisland_firework_rank>();
				dicConfig.Add(it.f_FireworkID,list);
			}
			dicConfig[it.f_FireworkID].Add(it);
		}
	}

	public List<ClientItemData> GetRankRewards(uint key, int rank,Sex_Type sex)
	{
		Item_t_partyisland_firework_rank item = GetRankConfig(key, rank);
		if (item != null)
		{
			if (sex != Sex_Type.Girl) return GameHelper.ParseItemList(item.f_RewardMale,true);
			return GameHelper.ParseItemList(item.f_RewardFemale,true);
		}
		return null;
	}

	/// <summary>
	/// lineGrade reports the row's luck threshold, and isReach is true when lucky meets it, for
	/// example threshold 50 with lucky 50. The reward list is returned whether or not the threshold
	/// is reached; with no matching row, the outputs are 0 and false and the result is null.
	/// </summary>
	public List<ClientItemData> GetSpecialRewards(uint key,int rank,Sex_Type sex,uint lucky,out uint lineGrade,out bool isReach)
	{
		lineGrade = 0;
		isReach = false;
		Item_t_partyisland_firework_rank item = GetRankConfig(key, rank);
		if (item != null)
		{
			isReach = (item.f_SpRewardLuckNum <= lucky);
			lineGrade = item.f_SpRewardLuckNum;
			if (sex != Sex_Type.Girl)
			{
				var items = GameHelper.ParseItemList(item.f_SpRewardMale, true);
				return items;
			}
			var female = GameHelper.ParseItemList(item.f_SpRewardFemale, true);
			return female;
		}
		return null;
	}

	//获取满足排名的配置条目
	public Item_t_partyisland_firework_rank GetRankConfig(uint key, int rank)
	{
		if (dicConfig == null)
			InitDic();
		if (!dicConfig.ContainsKey(key))
		{
			Debug.LogError(string.Format("t_partyisland_firework_rank 不存在{0}这一条",key));
			return null;
		}
		List<Item_t_partyisland_firework_rank> list = dicConfig[key];
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].CanReceive(rank))
				return list[i];
		}
		return null;
	}

	/// <summary>
	/// Collects up to three ratios from the rows that overlap ranks 1 to 3, in Array order, and
	/// leaves unused slots at 0. For example, rows "1|1" 0.5, "2|2" 0.3 and "3|10" 0.1 give [0.5,
	/// 0.3, 0.1]. Unlike GetRankConfig, an unknown firework id throws KeyNotFoundException from the
	/// indexer.
	/// </summary>
	public float[] GetRation(uint fireworkID)
	{
		if (dicConfig == null)
			InitDic();
		float[] ratios = new float[3];
		List<Item_t_partyisland_firework_rank> list = dicConfig[fireworkID];
		int arrayIndex = 0;
		for (int i = 0; i < list.Count; i++)
		{
			if(arrayIndex == 3) break;
			if (list[i].isIncluding(1, 3))
			{
				ratios[arrayIndex] = list[i].f_RankRewardRation;
				arrayIndex++;
			}
			
		}
		
		return ratios;
	}


	//下面代码，配置表管理工具自动生成，勿手动修改
	public static Config_t_partyisland_firework_rank Singleton { get; private set; }
	public static void Init()
	{
		LoadFromBundle();
	}
	private static void LoadFromBundle()
	{
		Common.NormalAssetItem normalAssetItem = new Common.NormalAssetItem("data/t_partyisland_firework_rank.u");
		normalAssetItem.Load(() =>
		{
		    Singleton = normalAssetItem.AssetObj as Config_t_partyisland_firework_rank;
		    normalAssetItem.Release ();
		});
	}
}
