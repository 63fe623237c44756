/*
 * Serializable ball gift row with reward time strings, id, display and bubble settings.
 * Config_t_ball_gift reads the three time strings to decide whether a gift is timed and currently
 * active.
 */
using UnityEngine;
using System;
using JallaRa.Network.Utility;
using ClientData;

[Serializable]
public class Item_t_ball_gift { 
	public string f_RewardTIme;
	public string f_RewardStartTIme;
	public string f_RewardEndTIme;
                public uint f_RewardID;
	public string f_RewardName_old;
    public bool f_Forbid;
    public uint f_DisplayOrder;
	public uint f_RewardIsAddItem;

	public string f_RewardAddItem;

	public int f_RewardIsGiveUnLike;
	public int f_RewardLoveValue;
	public uint f_RewardIconID;
	public string f_RewardIconPath;
	public string f_RewardModelPath;
	public uint f_BubblePlayType;
	public uint f_BubblePlayCount;
	public string f_BubbleItemIDS;

	public string f_BubbleChance;
}
