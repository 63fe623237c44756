/*
 * Describes one serialized catwalk event row with dates, stage IDs, cost, play limit and an
 * animation ID; the subject, rank point and rank award texts are localized.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_catwalk
{
	public uint f_Order_ID;
	public string f_subjecttext_old;
	public uint f_gametext;
	public string f_BeginDate;
	public string f_EndDate;
	public string f_tips;
	public string f_StageID;
	public uint f_cosume;
	public uint f_PlayLimit;
	public uint f_ranktext;
	public string f_RankPoint_old;
	public string f_RankAward_old;
	public string f_animationID;
	/// <summary>
	/// Every read calls Localization.Get again with the stored key.
	/// </summary>
	public string f_subjecttext { get { return Localization.Get(f_subjecttext_old); } }
	public string f_RankPoint { get { return Localization.Get(f_RankPoint_old); } }
	public string f_RankAward { get { return Localization.Get(f_RankAward_old); } }
}
