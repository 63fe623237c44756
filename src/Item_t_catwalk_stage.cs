/*
 * Describes one serialized catwalk stage row with a tag, win and lose rewards, an unlock value, a
 * map, parts, and four pairs of G and B random part strings; the name is localized.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_catwalk_stage
{
	public uint f_Stage_ID;
	public string f_StageName_old;
	public uint f_StageTag;
	public string f_WinReward;
	public string f_LoseReward;
	public uint f_Unlocked;
	public string f_StageMap;
	public string f_StagePart;
	public string f_RandomGPart1;
	public string f_RandomBPart1;
	public string f_RandomGPart2;
	public string f_RandomBPart2;
	public string f_RandomGPart3;
	public string f_RandomBPart3;
	public string f_RandomGPart4;
	public string f_RandomBPart4;
	public string f_StageName { get { return Localization.Get(f_StageName_old); } }
}
