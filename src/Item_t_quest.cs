/*
 * One serialized quest row. Its reward strings are parsed into RewardItemElem lists on first
 * access and then cached, and the name and description properties localize their stored keys on
 * each read. Config_t_quest sorts rows into lists by f_Story and groups branch quests by
 * f_TaskLevel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;
using Common;


[Serializable]
public class Item_t_quest
{
	/// <summary>
	/// Kept out of serialization, so the asset stores only the raw f_MaleReward string.
	/// </summary>
	[NonSerialized]
	private List<RewardItemElem> maleReward = null;
	public List<RewardItemElem> MaleReward
	{
		get
		{
			if (null == maleReward)
			{
				maleReward = new List<RewardItemElem>();
				// Entries are split by '|', and each entry has the form id,count,m_nMatune; for
				// example, "1001,2,0|1002,1,5" gives two rewards. An entry with fewer than three
				// fields throws IndexOutOfRangeException, and a non-numeric field throws
				// FormatException. maleReward is assigned before parsing, so after such a throw
				// later reads return the partly filled list.
				foreach (string item in f_MaleReward.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries))
				{
					string[] tmp = item.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
					RewardItemElem reward = new RewardItemElem();
					reward.m_nItemID = uint.Parse(tmp[0]);
					reward.m_nCount = uint.Parse(tmp[1]);
                    reward.m_nMatune = int.Parse(tmp[2]);
                    maleReward.Add(reward);
				}
			}
			return maleReward;
		}
	}

	[NonSerialized]
	private List<RewardItemElem> femaleReward = null;
	public List<RewardItemElem> FemaleReward
	{
		get
		{
			if (null == femaleReward)
			{
				femaleReward = new List<RewardItemElem>();
				// Parsed the same way as MaleReward, from f_FemaleReward.
				foreach (string item in f_FemaleReward.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries))
				{
					string[] tmp = item.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
					RewardItemElem reward = new RewardItemElem();
					reward.m_nItemID = uint.Parse(tmp[0]);
					reward.m_nCount = uint.Parse(tmp[1]);
                    reward.m_nMatune = int.Parse(tmp[2]);
                    femaleReward.Add(reward);
				}
			}
			return femaleReward;
		}
	}

	public uint f_TaskId;
	public string f_TaskName_old;

	public string f_TaskName
	{
		get { return Localization.Get(f_TaskName_old); }
	}

	public string f_Describe_old;

	public string f_Describe
	{
		get { return Localization.Get(f_Describe_old); }
	}

	public string f_StoryDescription;

	public uint f_Story;
	public uint f_Event;
	public uint f_TaskIcon;
	public string f_FrontTask;
	public uint f_Value;
	public uint f_ItemID;
	public uint f_JumpPanel;
	public uint f_Evaluation;
	public uint f_Score;
	public uint f_Pattern;
	public uint f_Difficulty;
	public uint f_BPM;
	public uint f_PerfectNum;
	public uint f_ComboNum;
	public uint f_PeopleNum;
	public uint f_Ranking;
	public uint f_TaskLevel;
	public uint f_Quality;
	public string f_MaleReward;
	public string f_FemaleReward;
	public uint f_SceneType;
	public uint f_AutoReward;
    public uint f_UnlockLevel;
}
