/*
 * Supplies the fitting-room base logic with one baby's clothes: the items it currently wears,
 * resolved from stored item GUIDs, and a four-piece default outfit picked by the baby's sex. The
 * static helpers look the baby up through the ClientBaby singleton on every call. The instance
 * overrides forward the ID given to the constructor, so one logic object stays bound to one baby.
 */
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
using JallaRa.Network;
using NewPlayer;

namespace Baby
{
    public class BabyBagFittingClothesLogic : BagFittingClothesLogic
    {
        /// <summary>
        /// The baby whose clothes both overrides report; it is set once in the constructor and
        /// never changed.
        /// </summary>
        private uint m_babyID;

        /// <summary>
        /// 角色默认时装;
        /// </summary>
        public static ClientData.ClientItemData GetDefaultCloth(ClientData.ItemCloth_3rdType type, ClientData.Sex_Type sex)
        {
            uint itemID = 0;//默认值;

            // Any sex other than Male takes the female branch; any clothing type other than the
            // four listed returns null without creating an item.
            if (sex == ClientData.Sex_Type.Male)
            {
                switch (type)
                {
                    //男性默认时装(分别是头发，衣服，裤子，鞋子)
                    case ClientData.ItemCloth_3rdType.Hair: itemID = 1010000; break;
                    case ClientData.ItemCloth_3rdType.Coat: itemID = 1013000; break;
                    case ClientData.ItemCloth_3rdType.Pants: itemID = 1016000; break;
                    case ClientData.ItemCloth_3rdType.Shoes: itemID = 1019000; break;
                    default:
                        return null;
                }
            }
            else
            {
                switch (type)
                {
                    //女性默认时装(分别是头发，衣服，裤子，鞋子)
                    case ClientData.ItemCloth_3rdType.Hair: itemID = 1050000; break;
                    case ClientData.ItemCloth_3rdType.Coat: itemID = 1053000; break;
                    case ClientData.ItemCloth_3rdType.Pants: itemID = 1056000; break;
                    case ClientData.ItemCloth_3rdType.Shoes: itemID = 1059000; break;
                    default:
                        return null;
                }
            }

            // itemID is always set by this point, because each branch either assigns one of the
            // four IDs or has already returned.
            return ClientData.ClientItemData.CreateItem(itemID);
        }

        public static Dictionary<ItemCloth_3rdType, ClientData.ClientItemData> GetBabyDefaultCloths(uint babyID)
        {
            //根据性别返回默认的四件衣服
            //返回4件，顺序按
            //头发，衣服，裤子，鞋子
            Dictionary<ItemCloth_3rdType, ClientItemData> outputCloths = new Dictionary<ItemCloth_3rdType, ClientItemData>();
            // The baby ID must be known to ClientBaby, since its sex is read straight from the
            // result; the map always holds exactly these four keys.
            BabyInfo tempBaby = CSingleton<ClientBaby>.Singleton.GetBabyByID(babyID);
            outputCloths[ItemCloth_3rdType.Hair] = GetDefaultCloth(ItemCloth_3rdType.Hair, tempBaby.EnumSex);
            outputCloths[ItemCloth_3rdType.Coat] = GetDefaultCloth(ItemCloth_3rdType.Coat, tempBaby.EnumSex);
            outputCloths[ItemCloth_3rdType.Pants] = GetDefaultCloth(ItemCloth_3rdType.Pants, tempBaby.EnumSex);
            outputCloths[ItemCloth_3rdType.Shoes] = GetDefaultCloth(ItemCloth_3rdType.Shoes, tempBaby.EnumSex);
            return outputCloths;
        }

        public static List<ClientData.ClientItemData> GetCurrentEquipedCloth(uint babyID)
        {
            List<ClientItemData> outputCloths = new List<ClientItemData>();
            BabyInfo tempBaby = CSingleton<ClientBaby>.Singleton.GetBabyByID(babyID);
            for (int i = 0; i < tempBaby.m_listClothes.Count; i++)
            {
                // Entries are item GUIDs, not item data; GUIDs that ClientBaby cannot resolve are
                // skipped, so the list can be shorter than m_listClothes while keeping its order.
                long itemGuid = tempBaby.m_listClothes[i];
                ClientData.ClientItemData item = CSingleton<ClientBaby>.Singleton.GetItemDataBySingleID(itemGuid);
                if (item != null)
                {
                    outputCloths.Add(item);
                }
            }
            return outputCloths;
        }

        public BabyBagFittingClothesLogic(uint babyID)
        {
            m_babyID = babyID;
        }

        protected override List<ClientData.ClientItemData> GetCurrentEquipedCloth()
        {
            return GetCurrentEquipedCloth(m_babyID);
        }

        protected override Dictionary<ClientData.ItemCloth_3rdType, ClientData.ClientItemData> GetDefaultCloths()
        {
            return GetBabyDefaultCloths(m_babyID);
        }
    }
}
