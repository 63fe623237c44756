/*
 * Serializable ball gift row keyed by f_RewardID, with group, time window strings, points and
 * per-sex reward strings.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_ball_gift
{
	public uint f_RewardID;
	public uint f_Group;
	public string f_RewardTIme;
	public string f_RewardStartTIme;
	public string f_RewardEndTIme;
	public uint f_Point;
	public string f_MaleReward;
	public string f_FemaleReward;
}
