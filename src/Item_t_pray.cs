using System;
using System.Collections.Generic;
using ClientData;
using JallaRa;
using Modules.UI;

/// <summary>
/// One prayer theme: its seven flower bubbles (item ids per sex and the count each must reach),
/// its extra rewards per sex, and the window in which it is shown. Lists are '|'-separated;
/// reward entries are "itemId,count".
/// </summary>
[Serializable]
public class Item_t_pray
{
	[NonSerialized]
	private string[] timesArray = null;

	public uint f_PreyID;
	public string f_ThemeName_old;
	public byte f_DefaultTheme;
	public string f_Times;
	public string f_MaleBubbles;
	public string f_FemaleBubbles;
	public string f_MaleQuestionReward;
	public string f_FemaleQuestionReward;
	public string f_MaleReward;
	public string f_FemaleReward;
	public string f_UpTime;
	public string f_DownTime;

	/// <summary>
	/// The count each bubble must reach, by bubble slot.
	/// </summary>
	public string[] TimesArray
	{
		get
		{
			if (timesArray == null)
			{
				timesArray = Split(f_Times);
			}
			return timesArray;
		}
	}

	/// <summary>
	/// The flower item id of each bubble slot for that sex.
	/// </summary>
	public string[] GetBubblesID(Sex_Type sex)
	{
		return Split(sex == Sex_Type.Boy ? f_MaleBubbles : f_FemaleBubbles);
	}

	/// <summary>
	/// True while the server time is inside [f_UpTime, f_DownTime]; a theme without both dates
	/// is always shown.
	/// </summary>
	public bool IsInUpTime()
	{
		if (!string.IsNullOrEmpty(f_UpTime) && !string.IsNullOrEmpty(f_DownTime))
		{
			DateTime upTime = DateTime.Parse(f_UpTime);
			DateTime downTime = DateTime.Parse(f_DownTime);
			DateTime dt = JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
			return dt >= upTime && dt <= downTime;
		}
		return true;
	}

	/// <summary>
	/// The theme's rewards for that sex: one Flower item a bubble slot (its target count and the
	/// player's current count from flowerList), then the Question and Ordinary rewards.
	/// </summary>
	public List<PrayItem> ChangePrayItem(Sex_Type sex, byte[] flowerList)
	{
		List<PrayItem> list = new List<PrayItem>();
		string[] bubbles = GetBubblesID(sex);
		string[] times = TimesArray;
		for (int i = 0; i < bubbles.Length; i++)
		{
			uint id;
			uint.TryParse(bubbles[i], out id);
			int total = 0;
			if (i < times.Length)
			{
				int.TryParse(times[i], out total);
			}
			int curr = (flowerList != null && i < flowerList.Length) ? flowerList[i] : 0;
			list.Add(new PrayItem(ePrayRewardType.Flower, id, total, curr));
		}

		AddRewards(list, ePrayRewardType.Question, sex == Sex_Type.Boy ? f_MaleQuestionReward : f_FemaleQuestionReward);
		AddRewards(list, ePrayRewardType.Ordinary, sex == Sex_Type.Boy ? f_MaleReward : f_FemaleReward);
		return list;
	}

	private static void AddRewards(List<PrayItem> list, ePrayRewardType type, string rewards)
	{
		foreach (RewardItemElem elem in rewards.ParseRewardItems())
		{
			list.Add(new PrayItem(type, elem.m_nItemID, (int)elem.m_nCount));
		}
	}

	private static string[] Split(string s)
	{
		if (string.IsNullOrEmpty(s))
		{
			return new string[0];
		}
		return s.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
	}
}
