/*
 * Serializable aquarium capacity row. GetExtendMess turns the comma-separated f_Consume into a
 * RewardItem.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;

[System.Serializable]
public class Item_t_aquarium_capacity { 
	public uint f_Capacity_After_Expansion;
	public string f_Consume;
    public GameHelper.RewardItem GetExtendMess()
    {
        string[] Strs = f_Consume.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        GameHelper.RewardItem rewardItem = new GameHelper.RewardItem();
        // Empty input leaves the default RewardItem; otherwise the fields go in order, so
        // "5001,20,0" gives ItemID 5001, ItemCount 20 and HoldTime 0.
        if (Strs.Length > 0)
        {
            rewardItem.ItemID = uint.Parse(Strs[0]);
            rewardItem.ItemCount = int.Parse(Strs[1]);
            rewardItem.HoldTime = long.Parse(Strs[2]);
        }
        return rewardItem;
    }
}
