/*
 * Adapts the mall fitting-room logic to a single baby. Every override answers from ClientBaby data
 * for the baby ID given to SetBabyID, and the equipped and default clothes come from
 * BabyBagFittingClothesLogic's static helpers. SetBabyID must be called before the overrides run,
 * because until then m_babyID is 0.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;
using ClientData;

namespace Baby
{
    class BabyMallFittingClothesLogic : MallFittingClothesLogic
    {
        private uint m_babyID = 0;

        public void SetBabyID(uint babyID)
        {
            m_babyID = babyID;
        }
        protected override List<ClientItemData> GetCurrentEquipedCloth()
        {
            return BabyBagFittingClothesLogic.GetCurrentEquipedCloth(m_babyID);
        }

        protected override ClientItemData GetDefaultCloth(ItemCloth_3rdType t)
        {
            Sex_Type sexType = GetSelfSex();
            return BabyBagFittingClothesLogic.GetDefaultCloth(t , sexType);
        }

        protected override Sex_Type GetSelfSex()
        {
            return CSingleton<ClientBaby>.Singleton.GetBabyByID(m_babyID).EnumSex;
        }

        /// <summary>
        /// Counts only stacks of this type that are unequipped (equip ID 0) or equipped on this
        /// baby. For example, stacks of 2 unequipped, 1 on this baby and 3 on another baby give 3.
        /// </summary>
        protected override uint GetItemAllCount(uint itemID)
        {
            uint count = 0;
            List<JallaRa.DBBabyItem> items = CSingleton<ClientBaby>.Singleton.BabyItems;
            for (int i = 0; i < items.Count; i++)
            {
                JallaRa.DBBabyItem item = items[i];
                if (item.m_nType == itemID)
                {
                    if (item.m_nEquipBabyID == 0 || item.m_nEquipBabyID == m_babyID)
                    {
                        count += item.m_nCount;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// In list order, the first item of this type that is either equipped on this baby or
        /// unequipped with a MatureTimestamp of 0 is returned at once. Otherwise the unequipped
        /// item with the largest MatureTimestamp is returned, or null if there is none.
        /// </summary>
        protected override ClientItemData GetEquipItem(uint itemID)
        {
            List<JallaRa.DBBabyItem> items = CSingleton<ClientBaby>.Singleton.BabyItems;
            ClientItemData sameItem = null;
            for (int i = 0; i < items.Count; i++)
            {
                JallaRa.DBBabyItem item = items[i];
                if (item.m_nType == itemID)
                {
                    if (item.m_nEquipBabyID == 0 || item.m_nEquipBabyID == m_babyID)
                    {
                        ClientItemData itemData = item.ItemData;
                        if (item.m_nEquipBabyID == 0)
                        {
                            if (itemData.MatureTimestamp == 0)
                            {
                                return itemData;
                            }
                            else
                            {
                                if (sameItem == null || itemData.MatureTimestamp > sameItem.MatureTimestamp)
                                {
                                    sameItem = itemData;
                                }
                            }
                        }
                        else if (item.m_nEquipBabyID == m_babyID)
                        {
                            return itemData;
                        }
                    }
                }
            }
            return sameItem;
        }
    }
}
