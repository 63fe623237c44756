/*
 * Holds one cumulative check-in reward tier built from a config row. Create copies the required
 * day count and parses the male and female reward strings into separate lists through
 * GameHelper.ParseRewardItems. GetRewardInfo picks the list for a sex, and CompareTo orders tiers
 * by configured days so a collection sorts in ascending order. IsGet is the only state changed
 * after creation, and it is set from outside.
 */
using Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using JallaRa;
using JallaRa.Network.Utility;

namespace ClientData
{
    /// <summary>
    /// 签到累计奖励数据
    /// </summary>
    public class CheckInCumulativeReward : IComparable<CheckInCumulativeReward>
    {
        private uint m_DaysCount;
        private bool m_IsGet;
        private Item_t_cumulative_check_days m_Config;

        public Item_t_cumulative_check_days Config
        {
            get { return m_Config; }
        }
        public uint DaysCount
        {
            get { return m_DaysCount; }
        }
        public bool IsGet
        {
            get { return m_IsGet; }
            set { m_IsGet = value; }
        }

        List<RewardItemElem> m_RewardM = new List<RewardItemElem>();
        List<RewardItemElem> m_RewardF = new List<RewardItemElem>();
        /// <summary>
        /// Any sex other than ST_MALE gets the female list.
        /// </summary>
        public List<RewardItemElem> GetRewardInfo(Sex_Type sex)
        {
            if (sex == Sex_Type.ST_MALE)
                return m_RewardM;
            else
                return m_RewardF;
        }

        public static CheckInCumulativeReward Create(Item_t_cumulative_check_days config)
        {
            CheckInCumulativeReward re = new CheckInCumulativeReward() 
            { m_Config = config,
                m_DaysCount = config.f_Days,
                m_RewardM = GameHelper.ParseRewardItems(config.f_RewardMale),
                m_RewardF = GameHelper.ParseRewardItems(config.f_RewardFemale)
            };

            return re;
        }

        /// <summary>
        /// Compares Config.f_Days rather than DaysCount; Create fills both from the same value, so
        /// tiers of 7 and 3 days sort as 3 before 7.
        /// </summary>
        public int CompareTo(CheckInCumulativeReward a)
        {
            return Config.f_Days.CompareTo(a.Config.f_Days);
        }

    }

}
