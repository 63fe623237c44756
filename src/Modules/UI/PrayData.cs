/*
 * Holds data carriers for a reward window and an equipment snapshot that sorts parsed item IDs
 * into display lists and vehicle slots. PrayItem and PrayParam only keep their constructor
 * arguments. PrayEquipData parses a self string and an other string in its constructor: vehicle
 * items go to the single-vehicle fields, and every other item goes into the display lists. The
 * double vehicle is built directly from its ID. RewardItemEx groups a reward list with a corner
 * object and a node name.
 */
using System.Collections.Generic; using GameHelper = JallaRa.GameHelper;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;
using ClientData;
namespace Modules.UI
{
	public class PrayItem
	{
		public ePrayRewardType type;
		public uint ItemID;
		public int TotalCount;
		public int crrCount;
        public int ConfigCount;
        public int ConfigLimit;
        /// <summary>
        /// ConfigCount and ConfigLimit are not set here and stay 0 until assigned after
        /// construction.
        /// </summary>
        public PrayItem(ePrayRewardType type, uint id, int total = 0, int curr = 0)
		{
			this.type = type;
			this.ItemID = id;
			this.TotalCount = total;
			this.crrCount = curr;
		}
	}
	//祈雨界面打开的时候需要传的值
	public class PrayParam
	{
		public uint FlyIndex;       //打开的祈福Index
		public bool Flag;
		//打开祈雨界面传入的值
		public PrayParam(uint index, bool flag)
		{
			this.FlyIndex = index;
			this.Flag = flag;
		}

	}
    /// <summary>
    /// The vehicle fields are filled as a side effect of GetClientItemData. SelfVehicleData or
    /// OtherVehicleData stays null when its string contains no vehicle item.
    /// </summary>
    public class PrayEquipData
    {
        /// <summary>
        /// 自己有的道具（去除坐骑）
        /// </summary>
        public List<ClientItemData> AllCanShowItem;
        /// <summary>
        /// 场上其他玩家有的道具（去除坐骑）
        /// </summary>
        public List<ClientItemData> OtherAllCanShowItem;
        /// <summary>
        /// 自己坐骑数据
        /// </summary>
        public ClientItemData SelfVehicleData;
        /// <summary>
        /// 场上其他玩家坐骑数据
        /// </summary>
        public ClientItemData OtherVehicleData;
        /// <summary>
        /// 双人坐骑数据
        /// </summary>
        public ClientItemData DoubleVehicleData;
        public PrayEquipData(string selfEquips, string otherEquips, uint DoubleVehicle)
        {
            AllCanShowItem = GetClientItemData(selfEquips, true);
            OtherAllCanShowItem = GetClientItemData(otherEquips, false);
            DoubleVehicleData = ClientItemData.CreateItem(DoubleVehicle);
        }
        /// <summary>
        /// Builds an item for each parsed ID and drops any ID for which CreateItem returns null.
        /// Vehicle items are taken out of the list and stored in the field chosen by isSelf; if one
        /// string holds two vehicles, the later one overwrites the earlier.
        /// </summary>
        private List<ClientItemData> GetClientItemData(string strItems, bool isSelf)
        {
            List<ClientItemData> AllCanShowItem = new List<ClientItemData>();
            var allItemEquip = GameHelper.ParseUIntArray(strItems);
            foreach (var item in allItemEquip)
            {
                var itemData = ClientItemData.CreateItem(item);
                if (itemData == null)
                {
                    continue;
                }
                if (itemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Vehicle))
                {
                    if (isSelf)
                    {
                        SelfVehicleData = itemData;
                    }
                    else
                    {
                        OtherVehicleData = itemData;
                    }
                    continue;
                }
                AllCanShowItem.Add(itemData);
            }
            return AllCanShowItem;
        }
    }
    //奖励物品带特效
    public class RewardItemEx
    {
        /// <summary>
        /// Rewards shown together, paired with the object used for the corner effect and a node
        /// name.
        /// </summary>
        public List<JallaRa.RewardItemElem> ListRewards;
        public GameObject cornerUp;
        public string node;
    }
}
