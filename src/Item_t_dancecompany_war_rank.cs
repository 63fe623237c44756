/*
 * Describes one serialized war rank reward row per ranking and war ID, with male and female
 * rewards.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_dancecompany_war_rank
{
	public ushort f_RewardID;
	public string f_Ranking;
	public ushort f_WarId;
	public string f_RewardMale;
	public string f_RewardFemale;
}
