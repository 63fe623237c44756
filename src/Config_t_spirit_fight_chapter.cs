/*
 * Loads the spirit fight chapter table from its asset bundle into a shared Singleton and answers
 * lookups by chapter ID, by group and difficulty, and by area. Every lookup goes through
 * configDic, which is built from Array on first access. Two further caches, area to groups and
 * group to chapters, are built from configDic on the first call to GetGroups or
 * GetListChapterIDByGroupID and then reused. None of the caches is ever rebuilt, so edits to Array
 * after first use are not seen. Singleton stays null until the load started by Init has run its
 * callback.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Config_t_spirit_fight_chapter : ScriptableObject
{
    public static Config_t_spirit_fight_chapter Singleton { get; private set; }
    private Dictionary<uint, Item_t_spirit_fight_chapter> m_configDic;
    /// <summary>
    /// Maps area ID to a map of group ID to the first chapter ID met for that group while
    /// enumerating configDic.
    /// </summary>
    private Dictionary<uint, Dictionary<uint, uint>> m_areaGroupIDs;
    /// <summary>
    /// Maps group ID to its distinct chapter IDs, in configDic enumeration order.
    /// </summary>
    private Dictionary<uint, List<uint>> m_groupChapterIDs;

    public Dictionary<uint, Item_t_spirit_fight_chapter> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_spirit_fight_chapter>();
                foreach (var temp in Array)
                {
                    // Add throws ArgumentException if two rows share an f_ChapterID, unlike the
                    // indexer used by the other tables.
                    m_configDic.Add(temp.f_ChapterID, temp);
                }
            }
            return m_configDic;
        }
    }
    public Item_t_spirit_fight_chapter[] Array;


    public static void Init()
    {
        LoadFromBundle();
    }
    private static void LoadFromBundle()
    {
        // Singleton is assigned only when the load callback runs, and the asset item is released
        // once the cast object is kept.
        var item = new Common.NormalAssetItem("data/t_spirit_fight_chapter.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_spirit_fight_chapter;
            item.Release();
        });
    }


    public Item_t_spirit_fight_chapter GetConfig(uint chapterID)
    {
        if (configDic.ContainsKey(chapterID))
        {
            return configDic[chapterID];
        }
        // An unknown ID is logged as an error and answered with null, so callers must check for
        // null.
        Debug.LogError(string.Format("<color=#00EAFF>t_spirit_fight_chapter</color> not find f_ChapterID:{0}", chapterID));
        return null;
    }
    /// <summary>
    /// 据groupID和diff获取一个章节数据
    /// </summary>
    public Item_t_spirit_fight_chapter GetConfig(uint groupID, uint diff)
    {
        // With groupID 0 the list holds every chapter sorted by difficulty, so this returns the
        // first chapter of that difficulty from any group.
        List<uint> list = GetListChapterIDByGroupID(groupID);
        for (int i = 0, imax = list.Count; i < imax; i++)
        {
            Item_t_spirit_fight_chapter config = GetConfig(list[i]);
            if (config != null && config.f_ChapterDifficulty == diff)
            {
                return config;
            }
        }

        return null;
    }
    /// <summary>
    /// 据group获取该组的第一个章节数据
    /// </summary>
    public Item_t_spirit_fight_chapter GetGroup(uint group)
    {
        // First throws InvalidOperationException when no chapter has this group; otherwise the
        // result is whichever matching row the dictionary enumerates first.
        return configDic.First(s => s.Value.f_ChapterGroup == group).Value;
    }
    /// <summary>
    /// 返回该场景所有精灵猎场的 <groupID,第一个chapterID>
    /// </summary>
    public Dictionary<uint, uint> GetGroups(uint areaID)
    {
        if (m_areaGroupIDs == null)
        {
            m_areaGroupIDs = new Dictionary<uint, Dictionary<uint, uint>>();
            foreach (var temp in configDic)
            {
                if (!m_areaGroupIDs.ContainsKey(temp.Value.f_AreaID))
                {
                    m_areaGroupIDs.Add(temp.Value.f_AreaID, new Dictionary<uint, uint>());
                }
                if (!m_areaGroupIDs[temp.Value.f_AreaID].ContainsKey(temp.Value.f_ChapterGroup))
                {
                    // Only the first chapter seen per group is stored; later chapters of the same
                    // group in the same area are skipped.
                    m_areaGroupIDs[temp.Value.f_AreaID].Add(temp.Value.f_ChapterGroup, temp.Value.f_ChapterID);
                }
            }
        }
        // Area 0 merges all areas into a fresh dictionary; Add throws if one group ID is listed
        // under two areas.
        if (areaID == 0)
        {
            var temp = new Dictionary<uint, uint>();
            foreach (var item in m_areaGroupIDs)
            {
                foreach (var item2 in item.Value)
                {
                    temp.Add(item2.Key, item2.Value);
                }
            }
            return temp;
        }
        else
        {
            if (!m_areaGroupIDs.ContainsKey(areaID))
                return new Dictionary<uint, uint>();
            // Returns the cached inner dictionary itself, so a caller that changes it changes
            // later results.
            return m_areaGroupIDs[areaID];
        }
    }
    /// <summary>
    /// 根据GroupID返回所有的精灵猎场_chapterID
    /// </summary>
    public List<uint> GetListChapterIDByGroupID(uint groupID)
    {
        if (m_groupChapterIDs == null)
        {
            m_groupChapterIDs = new Dictionary<uint, List<uint>>();
            foreach (var temp in configDic)
            {
                uint key = temp.Value.f_ChapterGroup;
                if (!m_groupChapterIDs.ContainsKey(key))
                {
                    m_groupChapterIDs.Add(key, new List<uint>());
                }
                if (!m_groupChapterIDs[key].Contains(temp.Value.f_ChapterID))
                {
                    m_groupChapterIDs[key].Add(temp.Value.f_ChapterID);
                }
            }
        }
        // Group 0 collects every chapter ID once and sorts by difficulty; for example, chapter 5
        // (difficulty 2) and chapter 7 (difficulty 1) come back as [7, 5].
        if (groupID == 0)
        {
            List<uint> list = new List<uint>();
            foreach (var item in m_groupChapterIDs)
            {
                for (int i = 0, imax = item.Value.Count; i < imax; i++)
                {
                    if (!list.Contains(item.Value[i]))
                        list.Add(item.Value[i]);
                }
            }
            list.Sort((s1,s2)=> {
                // m_configDic is already filled here because building m_groupChapterIDs read
                // configDic; List.Sort is unstable, so chapters of equal difficulty have no fixed
                // order.
                return m_configDic[s1].f_ChapterDifficulty.CompareTo(m_configDic[s2].f_ChapterDifficulty);
            });
            return list;
        }
        else
        {
            if (!m_groupChapterIDs.ContainsKey(groupID))
            {
                return new List<uint>();
            }
            // As in GetGroups, the cached list is returned, not a copy.
            return m_groupChapterIDs[groupID];
        }
    }
}
