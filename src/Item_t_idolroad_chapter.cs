/*
 * Describes one idol road chapter and derives lists from its string fields on first read. These
 * are the chapter's levels in the order written in f_LevelID_List, plus separate male and female
 * reward conditions, rewards and costs. Each derived list is cached in a NonSerialized field, so
 * it is rebuilt after loading and shared by every caller. Level lookups go through
 * Config_t_idolroad_level.Singleton, which must be loaded before SortedLevelList is first read.
 */
using System; using GameHelper = JallaRa.GameHelper;
using UnityEngine;
using System.Collections.Generic;
[Serializable]
public class Item_t_idolroad_chapter
{
	public UInt32 f_ChapterID;
	public string f_ChapterName_old;
	public string f_Chapter_Res;
	public string f_LevelID_List;
	public string f_EventNum_M;
	public string f_Rewards_M;
	public string f_Costs_M;
	public string f_EventNum_W;
	public string f_Rewards_W;
	public string f_Costs_W;
    public string f_ChapterName
    {
        get { return Localization.Get(f_ChapterName_old); }
    }

    [NonSerialized]
    private List<Item_t_idolroad_level> sortedLevelList = null;
    public uint FirstLevelAndEvent
    {
        get
        {
            // Falls back to 0 when the chapter has no resolvable levels; otherwise it takes the
            // first listed level's FirstEventID.
            if (SortedLevelList.Count > 0)
            {
                return SortedLevelList[0].FirstEventID;
            }
            return 0;
        }
    }
    public uint LastLevelAndEvent
    {
        get
        {
            // Works like FirstLevelAndEvent from the other end, reading the LastEventID of the
            // last listed level.
            if (SortedLevelList.Count > 0)
            {
                return SortedLevelList[SortedLevelList.Count - 1].LastEventID;
            }
            return 0;
        }
    }
    public List<Item_t_idolroad_level> SortedLevelList
    {
        get
        {
            // The list is assigned before parsing starts, so if a parse throws, later reads return
            // only the entries added before the failure.
            if (sortedLevelList == null)
            {
                sortedLevelList = new List<Item_t_idolroad_level>();
                // Ids stay in listed order and are not sorted; e.g. "3|1|2" gives levels 3, 1, 2.
                // Ids with no level row are skipped. Because empty entries are not removed, an
                // empty string or a trailing pipe makes uint.Parse throw FormatException.
                string[] levelStrs = f_LevelID_List.Split('|');
                for (int i = 0, iMax = levelStrs.Length; i < iMax; ++i)
                {
                    uint levelId = uint.Parse(levelStrs[i]);
                    Item_t_idolroad_level v = Config_t_idolroad_level.Singleton.GetItemById(levelId);
                    if (v != null)
                    {
                        sortedLevelList.Add(v);
                    }
                }
            }
            return sortedLevelList;
        }
    }

    [NonSerialized]
    private List<uint> maleGetRewardConditionList = null;
    public List<uint> MaleGetRewardConditionList
    {
        get
        {
            if (maleGetRewardConditionList == null)
            {
                maleGetRewardConditionList = new List<uint>();
                // Parses pipe-separated numbers, e.g. "5|10|20" becomes [5, 10, 20]. The female
                // list below follows the same rules using f_EventNum_W.
                string[] cs = f_EventNum_M.Split('|');
                for (int i = 0, iMax = cs.Length; i < iMax; ++i)
                {
                    maleGetRewardConditionList.Add(uint.Parse(cs[i]));
                }
            }
            return maleGetRewardConditionList;
        }
    }
    [NonSerialized]
    private List<GameHelper.RewardItem> maleRewardList = null;
    public List<GameHelper.RewardItem> MaleRewardList
    {
        get
        {
            if (maleRewardList == null)
            {
                // The accepted format is whatever GameHelper.ParseRewards parses. The result is
                // cached after the first call, as are the cost list and the female lists.
                maleRewardList = GameHelper.ParseRewards(f_Rewards_M);
            }
            return maleRewardList;
        }
    }
    [NonSerialized]
    private List<GameHelper.RewardItem> maleExchangeComsumeList = null;
    public List<GameHelper.RewardItem> MaleExchangeComsumeList
    {
        get
        {
            if (maleExchangeComsumeList == null)
            {
                maleExchangeComsumeList = GameHelper.ParseRewards(f_Costs_M);
            }
            return maleExchangeComsumeList;
        }
    }
    [NonSerialized]
    private List<uint> femaleGetRewardConditionList = null;
    public List<uint> FemaleGetRewardConditionList
    {
        get
        {
            if (femaleGetRewardConditionList == null)
            {
                femaleGetRewardConditionList = new List<uint>();
                string[] cs = f_EventNum_W.Split('|');
                for (int i = 0, iMax = cs.Length; i < iMax; ++i)
                {
                    femaleGetRewardConditionList.Add(uint.Parse(cs[i]));
                }
            }
            return femaleGetRewardConditionList;
        }
    }
    [NonSerialized]
    private List<GameHelper.RewardItem> femaleRewardList = null;
    public List<GameHelper.RewardItem> FemaleRewardList
    {
        get
        {
            if (femaleRewardList == null)
            {
                femaleRewardList = GameHelper.ParseRewards(f_Rewards_W);
            }
            return femaleRewardList;
        }
    }
    [NonSerialized]
    private List<GameHelper.RewardItem> feMaleExchangeComsumeList = null;
    public List<GameHelper.RewardItem> FemaleExchangeComsumeList
    {
        get
        {
            if (feMaleExchangeComsumeList == null)
            {
                feMaleExchangeComsumeList = GameHelper.ParseRewards(f_Costs_W);
            }
            return feMaleExchangeComsumeList;
        }
    }
}
