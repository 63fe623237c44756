/*
 * Describes one serialized war reward row that gives male and female rewards for a score.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_dancecompany_war_reward
{
	public uint f_RewardID;
	public uint f_Score;
	public string f_RewardMale;
	public string f_RewardFemale;
}
