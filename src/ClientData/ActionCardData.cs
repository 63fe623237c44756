/*
 * Filters the animation-card config table into lists for the action card UI.
 * GetActionCardListByExclusiveMount selects birthday or wedding cards by room type.
 * GetActionCardListByType selects ordinary cards (room type 0) by card type, with per-type rules
 * on player count and flight items, then sorts them so owned cards come first. Both read
 * Config_t_animation_card.Singleton.Array on every call and return a new list, which is empty when
 * that array is null.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;

namespace ClientData
{
    /// <summary>
    /// Pairs an inviting role id with the animation card config it refers to.
    /// </summary>
    public class ActionAskTipStruct 
    {
        public uint inviteRoleId;
        public Item_t_animation_card config;
    }

    public class ActionCardData
    {
        /// <summary>
        /// Compared with each card's f_room_type to keep only birthday or wedding cards; the
        /// by-type query instead keeps cards with room type 0.
        /// </summary>
        private static byte BirthdayRoomType = 57;
        private static byte WeddingDayRoomType = 58;

        //根据是否单双人模式，来拿到相对应的婚礼或者生日动作牌的List
        public static List<Item_t_animation_card> GetActionCardListByExclusiveMount(bool isBrithday, eSingleDouble typeIndex)
        {
            Item_t_animation_card[] list = Config_t_animation_card.Singleton.Array;
            List<Item_t_animation_card> actionCardList = new List<Item_t_animation_card>();
            if (list != null)
            {
                // The cast value is a minimum player count: a card is kept only if its
                // f_player_count is at least this. For example, if typeIndex casts to 2, a card
                // whose f_player_count is 1 is dropped.
                byte curType = (byte)typeIndex;
                for (int i = 0; i < list.Length; i++)
                {
                    if (isBrithday)
                    {
                        if (list[i].f_room_type == BirthdayRoomType  && curType <= list[i].f_player_count)
                        {
                            actionCardList.Add(list[i]);
                        }
                    }
                    else
                    {
                        if (list[i].f_room_type == WeddingDayRoomType && curType <= list[i].f_player_count)
                        {
                            actionCardList.Add(list[i]);
                        }
                    }
                }
            }

            return actionCardList;
        }

        //根据动作牌类型拿到List
        public static List<Item_t_animation_card> GetActionCardListByType(eActionCardType cardType, eSingleDouble typeIndex)
        {
            List<Item_t_animation_card> actionCardList = new List<Item_t_animation_card>();
            Item_t_animation_card[] list = Config_t_animation_card.Singleton.Array;
            if (list != null)
            {
                byte curType = (byte)typeIndex;
                //动作和坐骑上表情类型
                if (cardType == eActionCardType.Action || cardType == eActionCardType.SpriteMount || cardType == eActionCardType.HotSpring)
                {
                    for (int i = 0; i < list.Length; i++)
                    {
                        // Here the player count must match the mode exactly, except that
                        // f_player_count 0 matches any mode.
                        if ((int)cardType == list[i].f_type)
                        {
                            //增加单人动作
                            if (curType == list[i].f_player_count || list[i].f_player_count == 0)
                            {
                                // Only general cards pass; birthday and wedding room types are
                                // left to GetActionCardListByExclusiveMount.
                                if (list[i].f_room_type == 0)
                                {
                                    actionCardList.Add(list[i]);
                                }
                            }
                        }
                    }
                }
                //坐骑
                else if(cardType == eActionCardType.Mount)
                {
                    for (int i = 0; i < list.Length; i++)
                    {
                        // Mounts use the at-least rule: with curType 1, mounts with f_player_count
                        // 1 or 2 qualify, while with curType 2 only the latter do.
                        if ((int)cardType == list[i].f_type && curType <= list[i].f_player_count)
                        {
                            if (list[i].f_room_type == 0)
                            {
                                actionCardList.Add(list[i]);
                            }
                        }
                    }
                }
                else if(cardType == eActionCardType.Fly && typeIndex == eSingleDouble.Double)
                {
                    for (int i = 0; i < list.Length; i++)
                    {
                        if ((int)cardType == list[i].f_type && Config_t_activateflying.Singleton.IsFlightItem(list[i].f_item))
                        {
                            if (list[i].f_room_type == 0)
                            {
                                actionCardList.Add(list[i]);
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < list.Length; i++)
                    {
                        if ((int)cardType == list[i].f_type)
                        {
                            if (list[i].f_room_type == 0)
                            {
                                actionCardList.Add(list[i]);
                            }
                        }
                    }
                }
            }

            // Cards with a higher owned count (GetItemAllCount) come first. On a tie, when both
            // are equipment and owned, the later MatureTimestamp comes first; otherwise the lower
            // ItemID comes first. For example, counts 3 and 0 put the owned card first, and two
            // unowned cards are ordered by ItemID.
            actionCardList.Sort(((a, b) =>
            {
                ClientItemData clientItemDataA = ClientItemData.CreateItem(a.f_item);
                ClientItemData clientItemDataB = ClientItemData.CreateItem(b.f_item);

                uint idCountA = CSingleton<ClientItem>.Singleton.GetItemAllCount(clientItemDataA.ItemID);
                uint idCountB = CSingleton<ClientItem>.Singleton.GetItemAllCount(clientItemDataB.ItemID);
                if (idCountA.Equals(idCountB))
                {
                    if(clientItemDataA.IsEquip() && clientItemDataB.IsEquip() && idCountA > 0)
                    {
                        if (!clientItemDataA.MatureTimestamp.Equals(clientItemDataB.MatureTimestamp))
                        {
                            return -(clientItemDataA.MatureTimestamp.CompareTo(clientItemDataB.MatureTimestamp));
                        }
                    }

                    return clientItemDataA.ItemID.CompareTo(clientItemDataB.ItemID);
                }

                return -idCountA.CompareTo(idCountB);
            }));


            return actionCardList;
        }

    }
}
