/*
 * Serializable fish recycle row keyed by f_FishID. GetRecycleItem parses the comma-separated
 * f_Reward into a RewardItem.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;

[System.Serializable]
public class Item_t_aquarium_recycle { 
	public uint f_FishID;
	public string f_Reward;
    public GameHelper.RewardItem GetRecycleItem()
    {
        string[] Strs = f_Reward.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        GameHelper.RewardItem rewardItem = new GameHelper.RewardItem();
        // With no fields the default RewardItem is returned; "7002,1,0" gives ItemID 7002,
        // ItemCount 1 and HoldTime 0.
        if (Strs.Length > 0)
        {
            rewardItem.ItemID = uint.Parse(Strs[0]);
            rewardItem.ItemCount = int.Parse(Strs[1]);
            rewardItem.HoldTime = long.Parse(Strs[2]);
        }
        return rewardItem;
    }
}
