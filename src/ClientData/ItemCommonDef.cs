/*
 * Shared item constants and helpers: a default head-frame sprite, fixed item id sets, reusable
 * comparer objects for mall and bag filters, and lookups in the item and growth-guidance config
 * tables. CheckIsRenyu tests whether a list holds a full three-id set for the given sex.
 * GetItemGainPathString turns a '|'-separated list of guidance ids into one joined description.
 * GetPlayerFrameName falls back to the default frame sprite when the item config is missing.
 */
using Common;
using Modules.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Rendering;
using JallaRa;
using JallaRa.Network.Utility;

namespace ClientData
{
    #region 道具公共

    public class ItemCommonDef
    {
        public static string DefaultPlayerFrame = "head_frame_default";
        /// <summary>
        ///精神食粮id 
        /// </summary>
        public const uint SpiritFood1 = 301;

        /// <summary>
        ///精神食粮id 
        /// </summary>
        public const uint SpiritFood2 = 302;


        /// <summary>
        ///精神食粮id 
        /// </summary>
        public const uint SpiritFood3 = 303;

        /// <summary>
        /// Comparer objects created once and shared by every caller.
        /// </summary>
        public static ItemClothEnumComparer ClothEnumComparer = new ItemClothEnumComparer();

        //推荐
        public static MallFilterRecommendEnumComparer MallFilterRecommendEnumComparer = new MallFilterRecommendEnumComparer();
        //装扮
        public static MallFilterClothEnumComparer MallFilterClothEnumComparer = new MallFilterClothEnumComparer();
        //座驾
        public static MallFilterVehicleEnumComparer MallFilterVehicleEnumComparer = new MallFilterVehicleEnumComparer();
        //饰品
        public static MallFilterJewelryEnumComparer MallFilterJewelryEnumComparer = new MallFilterJewelryEnumComparer();
        //道具
        public static MallFilterPropsEnumComparer MallFilterPropsEnumComparer = new MallFilterPropsEnumComparer();
        //装备
        public static MallFilterEquipEnumComparer MallFilterEquipEnumComparer = new MallFilterEquipEnumComparer();
        //女装
        public static MallFilterNotForMaleEnumComparer MallFilterNotForMaleEnumComparer = new MallFilterNotForMaleEnumComparer();

        //货币
        public static MallCurrencyTypeEnumComplarer MallCurrencyTypeEnumComplarer = new MallCurrencyTypeEnumComplarer();

        //道具分类
        public static ItemBagFilterMainEnumComparer ItemBagFilterMainEnumComparer = new ItemBagFilterMainEnumComparer();

        /// <summary>
        /// All three ids for a sex must be present for CheckIsRenyu to return true.
        /// </summary>
        public static uint[] RenYuItemIDsBoy = new uint[] { 10497, 22497, 19497 };
        public static uint[] RenYuItemIDsGirl = new uint[] { 50497, 62497, 59497};

        /// <summary>
        /// 任誉称号id数组
        /// </summary>
        public static uint[] RenYuTransformIDsBoy = new uint[] { 10545, 22545 };

        public static uint[] RenYuTransformIDsGirl = new uint[] { 50545, 62545 };
        #endregion

        /// <summary>
        /// Any sex other than ST_MALE is checked against the girl ids. Order and extra ids do not
        /// matter; e.g. the boy list {19497, 5, 10497, 22497} returns true, and the same list
        /// without 22497 returns false.
        /// </summary>
        public static bool CheckIsRenyu(List<uint> itemIDs, Sex_Type sexType)
        {
            if (sexType == Sex_Type.ST_MALE)
            {
                if (itemIDs.Contains(RenYuItemIDsBoy[0])
                    && itemIDs.Contains(RenYuItemIDsBoy[1])
                    && itemIDs.Contains(RenYuItemIDsBoy[2]))
                {
                    return true;
                }
            }
            else
            {
                if (itemIDs.Contains(RenYuItemIDsGirl[0])
                    && itemIDs.Contains(RenYuItemIDsGirl[1])
                    && itemIDs.Contains(RenYuItemIDsGirl[2]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取物品获取途径描述
        /// </summary>
        /// <returns></returns>
        public static string GetItemGainPathString(string gainPath)
        {
            // Empty segments are dropped, so "3||5|" yields only ids 3 and 5.
            string[] paths = gainPath.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            Item_t_guidance_of_growth configItem = null;
            uint id = 0;
            string tag = string.Empty;
            // Simplified Chinese joins entries with the ideographic comma; every other language
            // uses ','.
            if(LanguageSetting.CurrentLanguage==Language.ZH_CN)            
            {
                tag = "、";
            }else
            {
                tag = ",";
            }

            for (int i = 0, length = paths.Length; i < length; i++)
            {
                // Ids that fail to parse or have no config entry are skipped without notice.
                if (uint.TryParse(paths[i], out id))
                {
                    configItem = Config_t_guidance_of_growth.Singleton.GetConfig(id);
                    if (configItem != null)
                    {
                        sb.Append(configItem.f_FunctionDescribe);
                        sb.Append(tag);
                    }
                }
            }

            if (sb.Length > 0)
            {
                // Removes the trailing separator. Both separators are one character, so removing
                // one character is enough; entries A and B give "A,B" rather than "A,B,".
                sb.Remove(sb.Length - 1, 1);
            }
            return sb.ToString();
        }


        /// <summary>
        /// 根据名片框ID获取名片
        /// </summary>
        /// 
        public static string GetPlayerFrameName(uint frameID)
        {
            // The frame id is looked up as an item id, and that item's icon name is the frame
            // sprite.
            var config = Config_t_item.Singleton.GetConfig(frameID);
            if (null != config)
            {
                return config.f_IconName;
            }
            return DefaultPlayerFrame;
        }

    }
}
