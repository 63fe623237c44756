/*
 * Serializable aquarium exchange row keyed by f_ExchangeID. Its name is localized from
 * f_ItemName_old, and two methods parse the comma-separated f_ItemID and f_MaterialItem strings
 * into RewardItemElem values with the same three-field layout.
 */
using UnityEngine;
using JallaRa;

[System.Serializable]
public class Item_t_aquarium_exchange
    {
        public uint f_ExchangeID;
        public string f_ItemID;
        public string f_ItemName_old;

        public string f_ItemName
        {
            get
            { 
                return Localization.Get(f_ItemName_old);
            }
	    }
        public string f_MaterialItem;
        public ushort f_Gender;

        public RewardItemElem GetExchangeItem()
        {
            // RemoveEmptyEntries drops blank fields, so "20001,,3,0" reads as item 20001, count 3
            // and m_nMatune 0. An empty string returns a default RewardItemElem.
            string[] Strs = f_ItemID.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            RewardItemElem rewardItem = new RewardItemElem();
            if (Strs.Length > 0)
            {
                rewardItem.m_nItemID = uint.Parse(Strs[0]);
                rewardItem.m_nCount = uint.Parse(Strs[1]);
                rewardItem.m_nMatune = int.Parse(Strs[2]);
            }
            return rewardItem;
        }
        public RewardItemElem GetMaterialItem()
        {
            // The order matches GetExchangeItem: id, count, then m_nMatune.
            string[] Strs = f_MaterialItem.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            RewardItemElem rewardItem = new RewardItemElem();
            if (Strs.Length > 0)
            {
                rewardItem.m_nItemID = uint.Parse(Strs[0]);
                rewardItem.m_nCount = uint.Parse(Strs[1]);
                rewardItem.m_nMatune = int.Parse(Strs[2]);
            }
            return rewardItem;
        }
    }
