/*
 * Builds reward preview rows, one per dan grade, each holding icon and label strings plus season
 * and dan reward item lists.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace ClientData
{

	public class BulimGatherRewardItem
	{
		/// <summary>
		/// id =0 表示特殊类型 货币 id=1 是钻石 id =2 是星碎
		/// </summary>
		public uint id;
		public int count;
	}

	public class BulimGatherRewardRowCell
	{
		public string iconName;
		public string danGradeName;
		public string diffRange;
		public List<BulimGatherRewardItem> seasonList = new List<BulimGatherRewardItem>();
		public List<BulimGatherRewardItem> danList = new List<BulimGatherRewardItem>();
	}

	public class BulimData
	{
		/// <summary>
		/// Returns a new cell with empty reward lists and null strings for the given grade.
		/// </summary>
		public static BulimGatherRewardRowCell GetBulimRewardPreveviewDataByDanGrade(uint danGrade)
		{
			var rewardCell = new BulimGatherRewardRowCell();
			
			return rewardCell;
		}
		public static List<BulimGatherRewardRowCell> GetBulimGatherReward()
		{
			List<BulimGatherRewardRowCell> RewardList = new List<BulimGatherRewardRowCell>();
			int max_level =  0;
			// Grades run from 1 to max_level inclusive; with max_level 0 no row is built and an
			// empty list is returned.
			for (int i = 1; i <= max_level; i++)
			{
				BulimGatherRewardRowCell rewardCell = GetBulimRewardPreveviewDataByDanGrade((uint)i);
				RewardList.Add(rewardCell);
			}
			return RewardList;
		}
	}
}
