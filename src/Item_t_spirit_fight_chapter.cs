/*
 * Holds one serializable chapter row of numeric ids, costs and limits plus reward strings; two
 * read-only properties resolve the chapter name and difficulty name keys through Localization.Get.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_spirit_fight_chapter
{
	public uint f_AreaID;
	public uint f_ChapterGroup;
	public uint f_ChapterID;
	public string f_ChapterName_old;  //tag_多语言
	public uint f_ChapterSence;
	public uint f_Sound;
	public uint f_ChapterDifficulty;
	public string f_ChapterDifficultyName_old;  //tag_多语言
	public uint f_LevelLock;
	public uint f_ChapterCondition;
	public uint f_RecommendationLevel;
	public uint f_SingleConsumes;
	public uint f_TeamConsumes;
	public uint f_SpiritID;
	public string f_RewardShow;
	public string f_MayRewardShow;
	public string f_RewardDrop;
	/// <summary>
	/// Unity binds serialized data by field name, so renaming a field such as f_chapterLimitTime
	/// drops the value already stored for it.
	/// </summary>
	public uint f_chapterLimitTime;
	   
	   //得到多语言对应字段
    public string f_ChapterName{  
        get{
            return Localization.Get(f_ChapterName_old);
        }
    }
    public string f_ChapterDifficultyName{  
        get{
            return Localization.Get(f_ChapterDifficultyName_old);
        }
    }
}
