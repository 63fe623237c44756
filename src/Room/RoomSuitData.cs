/*
 * Models one entry of a saved furniture collection, plus a collection type that holds such
 * entries. Init reads the furniture's config to get its item name and icon. It splits the price
 * field into a cost item id and a unit price, looks up the cost item's icon, and resets the count
 * to 1. Price is the unit price times the count. The count is changed only by the add and reduce
 * methods, and selection is flipped by a toggle.
 */
using System;
using ClientData;
using Modules.UI;
using Room;
using UnityEngine;
using JallaRa.Network.Utility;


namespace Room
{
    /// <summary>
    /// 家具收藏项数据
    /// </summary>
    public class FurnitureSuitItem
    {
        private Item_t_home_furniture furniture;
        private string furnitureName;
        private string spriteIcon;
        private uint itemPrice;
        private uint itemCount;
        private string texIcon;
        private ushort costType;
        public string FurnitureName
        {
            get { return this.furnitureName; }
        }

        public uint Price
        {
            // For example, a unit price of 50 and a count of 3 give 150. In the default unchecked
            // context, a uint product wraps on overflow instead of throwing.
            get { return (uint)this.itemPrice * itemCount; }
        }

        public string SpriteIcon
        {
            get { return this.spriteIcon; }
        }
        public uint ItemCount
        {
            get { return this.itemCount; }
        }

        public string TexIcon
        {
            get { return this.texIcon; }
        }
        public ushort CostType
        {
            get { return this.costType; }
        }
        public bool SelectItem
        {
            get { return this.selectItem; }
        }
        
        public Item_t_home_furniture FurnitureItem
        {
            get { return this.furniture; }
        }
        public string TextureBg
        {
            get { return "bg_icon_pink"; }
        }
        public string TextureBgFolder
        {
            get { return "CommonTex/"; }
        }
        public void AddItemCount()
        {
            this.itemCount++;
        }

        public void ReduceItemCount()
        {
            // Starting from 1, the count drops to 0 here and is reset to 1, so the minimum stays
            // 1.
            this.itemCount--;
            if (this.itemCount < 1)
            {
                this.itemCount = 1;
            }
        }

        public void RefreshSelectItem()
        {
            this.selectItem = !this.selectItem;
        }
        
        public void Init(Item_t_home_furniture item)
        {
            this.furniture = item;
            Item_t_item itemT = Config_t_item.Singleton.GetConfig(furniture.f_ItemID);
            furnitureName = itemT.f_Name;
            
            // The price field is read as "costId,unitPrice", so "2,150" gives a costType of 2 and
            // an itemPrice of 150. A non-numeric part makes Parse throw, and a missing second part
            // makes the index throw.
            var priceArr = furniture.f_Price.Split(',');
            costType = ushort.Parse(priceArr[0]);
            var itemCostT = Config_t_item.Singleton.GetConfig(costType);
            // This icon belongs to the cost item, not to the furniture; the furniture's own icon
            // goes into texIcon below.
            spriteIcon = CSingleton<ClientItem>.Singleton.GetItemIconName(itemCostT);
            itemPrice = uint.Parse(priceArr[1]);
            this.itemCount = 1;

            this.texIcon = itemT.f_IconName;
        }
        /// <summary>
        /// New entries start selected, so the first call to RefreshSelectItem deselects them.
        /// </summary>
        private bool selectItem = true;//默认选中
    }

    /// <summary>
    /// 收藏家具组集合
    /// </summary>
    public class FurnitureSuitDataColl : DataCollectionL<FurnitureSuitItem>
    {
    }
}
