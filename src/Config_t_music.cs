/*
 * Loads the music table and answers questions about songs: lookup by id, random picks overall or
 * by place, star ratings per difficulty and game mode, and dance ball song lists. Each star field
 * is a '|'-separated string, and the same fields drive the reverse lookup from a star value to a
 * difficulty. Several lists are built lazily from Array and cached, and the dance ball cache can
 * be cleared with ClearDanceBallMusic. Singleton is set only inside the asset load callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Item_t_music
{
    public uint f_MusicId;
    public string f_Name_old;
    public string f_Resources;
    public string f_Icon;
    public string f_Singer_old;
    public string f_Time;
    public uint f_BPM;
    public uint f_Languages;
    public string f_ModeLimit;
    public ushort f_IsNew;
    public string f_NodeFile;
    public byte f_Death;
    public ushort f_Hide;
    public byte f_Result;
    public ushort f_Original;
    public ushort f_LoversMode;
    public string f_Star1;
    public string f_Star2;
    public string f_Star3;
    public string f_Dance;
    public string f_Singer_Pinyin;
    public ushort f_Place;
    public ushort f_Camera;
    public string f_BeginDate;
    public string f_EndDate;

    /// <summary>
    /// Maps f_Languages values 0 to 3 onto localized labels. Any other value returns an empty
    /// string.
    /// </summary>
    public string GetStrLanguages()
    {
        string result = "";
        switch (f_Languages)
        {
            case 0:
                result = Localization.Get("本地化");
                break;
            case 1:
                result = Localization.Get("华语");
                break;
            case 2:
                result = Localization.Get("日韩");
                break;
            case 3:
                result = Localization.Get("欧美");
                break;
        }
        return result;
    }

    /// <summary>
    /// Returns the whole raw star string for the level, or an empty string for a level other than
    /// Easy, Normal or Hard.
    /// </summary>
    public string GetStar(ClientData.SongLevel songLevel)
    {
        string result = "";
        switch (songLevel)
        {
            case ClientData.SongLevel.Easy:
                result = f_Star1;
                break;
            case ClientData.SongLevel.Normal:
                result = f_Star2;
                break;
            case ClientData.SongLevel.Hard:
                result = f_Star3;
                break;
        }
        return result;
    }
    /// <summary>
    /// Takes the first '|' field of each non-empty star string, so "4|5|6|6" adds 4. The list holds
    /// up to three values. An empty star field shifts later ones forward, so positions do not
    /// always match difficulty.
    /// </summary>
    public List<byte> GetMusicStars()
    {
        List<byte> result = new List<byte>();

        if (!string.IsNullOrEmpty(f_Star1))
            result.Add(byte.Parse(f_Star1.Split('|')[0]));
        if (!string.IsNullOrEmpty(f_Star2))
            result.Add(byte.Parse(f_Star2.Split('|')[0]));
        if (!string.IsNullOrEmpty(f_Star3))
            result.Add(byte.Parse(f_Star3.Split('|')[0]));

        return result;
    }

    public string f_Name
    {
        get
        {
            return Localization.Get(f_Name_old);
        }
    }

    public string f_Singer
    {
        get
        {
            return Localization.Get(f_Singer_old);
        }
    }

};

public class Config_t_music : ScriptableObject
{
	private Dictionary<uint, Item_t_music> m_configDic;

	public Item_t_music[] Array;

	public Dictionary<uint, Item_t_music> configDic
	{
		get 
		{
			if(m_configDic == null)
			{
				m_configDic = new Dictionary<uint, Item_t_music>();
				foreach (Item_t_music data in Array)
				{
					m_configDic[data.f_MusicId] = data;
				}
			}
			return m_configDic;
		}
	}

    /// <summary>
    /// Picks one index through the common random helper, and returns 0 if the helper returns null.
    /// </summary>
    public uint RandomMusic()
    {
        int[] arr = Common.CommonFunc.GetRandomArray(1, 0, Array.Length-1);
        if (arr != null)
        {
            return Array[arr[0]].f_MusicId;
        }
        return 0;
    }

    [NonSerialized]
    private List<Item_t_music> mJapanMusicList;

    /// <summary>
    /// Songs with f_Place 1 are collected once and cached. Random.Range with ints excludes the
    /// upper bound, so the index stays within the list. With no such song, the fixed id 10019 is
    /// returned.
    /// </summary>
    public uint RandomJapanMusic()
    {
        if(mJapanMusicList == null)
        {
            mJapanMusicList = new List<Item_t_music>();
            for (int i = 0; i < Array.Length; i++)
            {
                if (Array[i].f_Place == 1)
                    mJapanMusicList.Add(Array[i]);
            }
        }
        if (mJapanMusicList.Count > 0)
        {
            return mJapanMusicList[UnityEngine.Random.Range(0, mJapanMusicList.Count)].f_MusicId;
        }
        return 10019;
    }

    [NonSerialized]
    private List<Item_t_music> mHawaiiMusicList;

    /// <summary>
    /// Works like RandomJapanMusic but for f_Place 2, with the same fallback id.
    /// </summary>
    public uint RandomHawaiiMusic()
    {
        if (mHawaiiMusicList == null)
        {
            mHawaiiMusicList = new List<Item_t_music>();
            for (int i = 0; i < Array.Length; i++)
            {
                if (Array[i].f_Place == 2)
                    mHawaiiMusicList.Add(Array[i]);
            }
        }
        if (mHawaiiMusicList.Count > 0)
        {
            return mHawaiiMusicList[UnityEngine.Random.Range(0, mHawaiiMusicList.Count)].f_MusicId;
        }
        return 10019;
    }

    public Item_t_music GetConfigById(uint musicId)
    {
        if (configDic.ContainsKey(musicId))
        {
            return configDic[musicId];
        }
        return null;
    }

    /// <summary>
    /// First picks the star string for the level, falling back to "3|3|3|3" for any other level. It
    /// then reads the field for the mode: Bubble 0, Audition 1, Dynamic 2, Track 3, BurstAu 4,
    /// others 0. For example, Normal with f_Star2 "2|4|5|3|6" and mode Track gives 3.
    /// </summary>
    public uint GetMusicStar(Dance.eDanceGameMode mode, ClientData.SongLevel level, Item_t_music music)
    {
        string starMode = "3|3|3|3";
        switch (level)
        {
            case ClientData.SongLevel.Easy:
                starMode = music.f_Star1;
                break;
            case ClientData.SongLevel.Normal:
                starMode = music.f_Star2;
                break;
            case ClientData.SongLevel.Hard:
                starMode = music.f_Star3;
                break;
        }

        var strs = starMode.Split('|');
        switch (mode)
        {
            case Dance.eDanceGameMode.Bubble:
                return uint.Parse(strs[0]);
            case Dance.eDanceGameMode.Audition:
                return uint.Parse(strs[1]);
            case Dance.eDanceGameMode.Dynamic:
                return uint.Parse(strs[2]);
            case Dance.eDanceGameMode.Track:
                return uint.Parse(strs[3]);
            case Dance.eDanceGameMode.BurstAu:
                return uint.Parse(strs[4]);
            default:
                return uint.Parse(strs[0]);
        }
    }

    /// <summary>
    /// Returns "???" for a level that is not Hard, Normal or Easy.
    /// </summary>
    public string GetLevelString(ClientData.SongLevel level)
    {
        string levelStr = "???";
        if (level == ClientData.SongLevel.Hard)
            levelStr = Localization.Get("Music_Level_Hard");
        if (level == ClientData.SongLevel.Normal)
            levelStr = Localization.Get("Music_Level_Normal");
        if (level == ClientData.SongLevel.Easy)
            levelStr = Localization.Get("Music_Level_Easy");
        return levelStr;
    }

    private List<Item_t_music> mDaceBallMusicList;

    /// <summary>
    /// Caches songs whose f_ModeLimit contains the character 7. This is a substring test, so a
    /// limit such as "17" also matches. The cache is refilled whenever it is empty, so with no
    /// matching song the scan repeats on each call.
    /// </summary>
    public List<Item_t_music> GetDanceBallMusic(int diff)
    {
        if (mDaceBallMusicList == null)
        {
            mDaceBallMusicList = new List<Item_t_music>();
        }
        if (mDaceBallMusicList.Count == 0)
        {
            for (int i = 0; i < Array.Length; i++)
            {
                if (Array[i].f_ModeLimit.Contains("7"))
                {
                    mDaceBallMusicList.Add(Array[i]);
                }
            }
        }
        List<Item_t_music> result = new List<Item_t_music>();
        // A non-zero diff keeps songs where any star string contains its digits as a substring:
        // diff 3 matches "3|5|4|4" and also a field of 13. Each song is added at most once because
        // of the continue after a match.
        if (diff != 0)
        {
            string str = diff.ToString();
            for (int i = 0, max = mDaceBallMusicList.Count; i < max; i++)
            {
                if (mDaceBallMusicList[i].f_Star1.Contains(str))
                {
                    result.Add(mDaceBallMusicList[i]);
                    continue;
                }
                if (mDaceBallMusicList[i].f_Star2.Contains(str))
                {
                    result.Add(mDaceBallMusicList[i]);
                    continue;
                }
                if (mDaceBallMusicList[i].f_Star3.Contains(str))
                {
                    result.Add(mDaceBallMusicList[i]);
                }
            }
            return result;
        }
        // With diff 0, every cached song with at least one non-empty star string is returned.
        for (int i = 0, max = mDaceBallMusicList.Count; i < max; i++)
        {
            if (!string.IsNullOrEmpty(mDaceBallMusicList[i].f_Star1))
            {
                result.Add(mDaceBallMusicList[i]);
                continue;
            }
            if (!string.IsNullOrEmpty(mDaceBallMusicList[i].f_Star2))
            {
                result.Add(mDaceBallMusicList[i]);
                continue;
            }
            if (!string.IsNullOrEmpty(mDaceBallMusicList[i].f_Star3))
            {
                result.Add(mDaceBallMusicList[i]);
            }
        }
        return result;
    }

    /// <summary>
    /// Setting the cache to null makes the next GetDanceBallMusic call rebuild it from Array.
    /// </summary>
    public void ClearDanceBallMusic()
    {
        mDaceBallMusicList = null;
    }

    /// <summary>
    /// Tests the star value's text against Easy, then Normal, then Hard, and returns the first
    /// level whose string contains it. For example, with star 4 and f_Star1 "3|4|4|5" the result is
    /// Easy even if other levels also contain 4. An unknown musicId returns None.
    /// </summary>
    public ClientData.SongLevel GetMusicLevel(uint musicId, byte star)
    {
        Item_t_music elem = GetConfigById(musicId);
        if (elem != null)
        {
            if (elem.f_Star1.Contains(star.ToString()))
            {
                return ClientData.SongLevel.Easy;
            }
            if (elem.f_Star2.Contains(star.ToString()))
            {
                return ClientData.SongLevel.Normal;
            }
            if (elem.f_Star3.Contains(star.ToString()))
            {
                return ClientData.SongLevel.Hard;
            }
        }
        return ClientData.SongLevel.None;
    }
    public static Config_t_music Singleton {get; private set;}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		Common.NormalAssetItem normal = new Common.NormalAssetItem("data/t_music.u");
		// Singleton is null until this runs, and stays null if the asset is not a Config_t_music.
		normal.Load(delegate() {
			Singleton = normal.AssetObj as Config_t_music;
			normal.Release();
		});
	}

}
