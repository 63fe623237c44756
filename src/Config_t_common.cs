/*
 * Defines the single-row t_common table of game-wide settings and the asset that holds it, loaded
 * from a bundle into Singleton. The helpers here read only Array[0], so an empty Array makes them
 * throw IndexOutOfRangeException. GetSpiritFoods parses f_foods into a new array on each call.
 * GetRideSingle parses f_RideDanren once into a cached set that it returns on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class Item_t_common
{
    public uint f_CommonID;
    public string f_QualityWeight;
    public uint f_FriendLimit;
    public uint f_MailLimit;
    public uint f_AngelFreeTimes;
    public uint f_AngelCD;
    public uint f_AngelRewardTimes;
    public uint f_AngelRefreshCycle;
    public uint f_SpiritFreeTimes;
    public uint f_SpiritCD;
    public uint f_SpiritRewardTimes;
    public uint f_SpiritlRefreshCycle;
    public uint f_StarSandSpirit;
    public uint f_BossDropSpirit;
    public uint f_ChartItemID;
    public uint f_ChartItemNum;
    public uint f_NaturalGrowthLimit;
    public uint f_MaxLimit;
    public uint f_ReversionFrequency;
    public string f_RetainPrice;
    public string f_RefreshExchangePrice;
    public uint f_RefreshLimit;
    public uint f_PKVictoryPoints;
    public uint f_PKFailurePoints;
    public string f_NoonTime;
    public string f_NightTime;
    public string f_SeasonSettlementTime;
    public uint f_SpiritSatietyLimit;
    public uint f_SpiritHungry;
    public uint f_SpiritExpGold;
    public uint f_TestPayTimes;
    public uint f_ChangeLuckTimes;
    public uint f_DekaronPayTimes;
    public uint f_AngelBoxPayTimes;
    public uint f_DevilBoxPayTimes;
    public uint f_SportsMeetingPayTimes;
    public uint f_SlotMachinesPayTimes;
    public uint f_MagicEyeNum;
    public uint f_MagicUnitAccelerateTime;
    public uint f_SpiritExchangeRefresh;
    public uint f_SpiritMagicDuration;
    public uint f_DanceLoversValue;
    public uint f_HatchDiscount;
    public uint f_PhotoNum;
    public uint f_LoversLevelOfMarry;
    public uint f_DivorceCostType;
    public uint f_DivorceCostNum;
    public string f_DC_Sign;
    public uint f_DailyGoldLimit;
    public uint f_DailyExpLimit;
    public uint f_SongCollectionLimit;
    public uint f_CreateTeamCost;
    public uint f_ChangeTeamNameCost;
    public uint f_NoticeNum;
    public uint f_SpeakLevelLimit;
    public uint f_SpeakCD;
    public uint f_SpeakTimesLimit;
    public uint f_ProhibitSpeakTimes;
    public string f_LikeReward;
    public uint f_DailySongTimes;
    public uint f_DayOfOldPlayer;
    public uint f_LevelLimitOfAmb;
    public uint f_MedalNumLimit;
    public uint f_EncounterNum;
    public uint f_EncounterTime1;
    public uint f_EncounterTime2;
    public uint f_EncounterTime_Duration;
    public uint f_EncounterTime_CD;
    public uint f_GetDice;
    public uint f_LevelOfOldPlayer;
    public uint f_DurationOfOldPlayer;
    public uint f_CPQuestNum;
    public uint f_LoveValueLimit;
    public uint f_MessagesLimit;
    public uint f_VipLevelAntiKick;
    public uint f_DanceWeeklyCon;
    public uint f_InvitationTicketsLimit;
    public uint f_StarlightLevelPurchaseLimit;
    public uint f_LittleLuck;
    public uint f_SuperLuck;
    public uint f_LeaderOutlineTime;
    public uint f_DanceGroupVotingDay;
    public uint f_FamilyQuestNum;
    public uint f_GrowthLineInvalidLevel;
    public uint f_VipLevelSend;
    public uint f_SpiritGatherNum;
    public uint f_CoupleInfoStateCD;
    public uint f_NewPlayerTitleID;
    public uint f_EquipMaxLevel;
    public uint f_NoobGiftLevelLimit;
    public uint f_GoodReviewStar;
    public uint f_GoodReviewTime;
    public uint f_GoodReviewLogin;
    public string f_DailyPackageReward;
    /// <summary>
    /// Holds pipe-separated numbers that GetSpiritFoods reads.
    /// </summary>
    public string f_foods;
    public uint SpeakVIPLimit;
    /// <summary>
    /// Holds pipe-separated numbers that GetRideSingle reads.
    /// </summary>
    public string f_RideDanren;
    public float f_RideCoefficient;
    public float f_CurScoreCoefficient;
    public float f_AllScoreCoefficient;
    public string f_EifGoldmax;
    public string f_AllEifGoldmax;

}

public class Config_t_common : ScriptableObject
{
    public Item_t_common[] Array;

    public uint[] GetSpiritFoods()
    {
        // An empty or null f_foods gives null rather than an empty array.
        if (string.IsNullOrEmpty(Array[0].f_foods))
        {
            return null;
        }
        // The array is fixed at three slots: "101|102" gives {101, 102, 0}. Four pieces throw
        // IndexOutOfRangeException, and a non-numeric piece throws FormatException.
        uint[] foods = new uint[3];
        string[] sArray = Array[0].f_foods.Split('|');
        for (int i = 0; i < sArray.Length; i++)
        {
            foods[i] = uint.Parse(sArray[i]);
        }
        return foods;
    }
    /// <summary>
    /// This is the cache for GetRideSingle. The same instance is returned to every caller, so
    /// changes a caller makes to it persist.
    /// </summary>
    HashSet<uint> rideSingles = new HashSet<uint>();

    /// <summary>
    /// 单人骑
    /// </summary>
    /// <returns></returns>
    public HashSet<uint> GetRideSingle()
    {
        // With no f_RideDanren text, the empty cached set is returned, never null.
        if (string.IsNullOrEmpty(Array[0].f_RideDanren))
        {
            return this.rideSingles;
        }
        else
        {
            // The text is parsed only while the set is empty, so later calls reuse the first
            // result. "3|5|3" yields the set {3, 5}, since duplicates collapse.
            if(this.rideSingles.Count<=0)
            {
                string[] sArray = Array[0].f_RideDanren.Split('|');
                for (int i = 0; i < sArray.Length; i++)
                {
                    rideSingles.Add(uint.Parse(sArray[i]));
                }
            }

            return this.rideSingles;
        }

    }

    #region InitMethod
    public static Config_t_common Singleton
    {
        get;
        private set;
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_common.u");
        item.Load(() =>
        {
            // The as cast leaves Singleton null if the loaded asset is not a Config_t_common.
            Singleton = item.AssetObj as Config_t_common;
            item.Release();
        });
    }
    #endregion
}
