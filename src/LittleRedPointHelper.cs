/*
 * Static checks that decide whether a red-dot badge should appear on a feature entry. Each
 * ShowRedPoint_ method reads state from client-side singletons such as ClientTask, ClientIdol or
 * ClientDanceRegiment and ORs their conditions. ShowRedPoint(HandleType) maps a button type to one
 * of those checks, and the quick-enter methods loop over the room's quick-enter list through that
 * dispatcher. Spirit evolution, spirit-city quest completion and trainer break-through get their
 * own more detailed checks.
 */
using Modules.UI;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

public static class LittleRedPointHelper
{
    /// <summary>
    /// True when a challenge reward is waiting or the idol competition has its own red point; the
    /// OR stops at the first true result.
    /// </summary>
    public static bool ShowRedPoint_Challenge()
    {
        return CSingleton<ClientChallenge>.Singleton.HasRewardToReceive() ||
               CSingleton<ClientIdol>.Singleton.IsShowCompeteRedPoint();
    }

    public static bool ShowRedPoint_Mission()
    {
        // Any one of the seven task categories being claimable is enough to show the mission
        // badge; later calls are skipped once one returns true.
        return CSingleton<ClientTask>.Singleton.HasRewardsToReceive_MainTask() ||
               CSingleton<ClientTask>.Singleton.IsMonthlyTaskRedPointShow() ||
               CSingleton<ClientTask>.Singleton.IsGainTaskRedPointShow() ||
               CSingleton<ClientTask>.Singleton.HasRewardsToReceive_CoupleTask() ||
               CSingleton<ClientTask>.Singleton.HasRewardsToReceive_ActiveTask() ||
               CSingleton<ClientTask>.Singleton.HasRewardsToReceive_FamilyTask() ||
               CSingleton<ClientTask>.Singleton.IsMasterTaskRedPointShow();
    }

    public static bool ShowRedPoint_Bag()
    {
        return CSingleton<ClientSynthesis>.Singleton.HasItemToSynthetiseByPlayer();
    }

    public static bool ShowRedPoint_WishingWell()
    {
        return ClientWishingWell.IsSpriteFree() || ClientWishingWell.IsAngelFree();
    }

    public static bool ShowRedPoint_Social()
    {
        return CSingleton<ClientFriend>.Singleton.HasNotApplyFriends();
    }

    public static bool ShowRedPoint_Idol()
    {
        // Idol applications and idol notices each light the badge on their own.
        return CSingleton<ClientIdol>.Singleton.IsShowApplyRedPoint() ||
               CSingleton<ClientIdol>.Singleton.IsShowNoticeRedPoint();
    }

    public static bool ShowRedPoint_Honor()
    {
        // Honor has no condition here, so ShowRedPoint(HandleType.Honor) always yields false.
        return false;
    }

    public static bool ShowRedPoint_DanceGroup()
    {
        // Any single available dance-group action (base, ask list, card, tree, spring, arena,
        // feta, pray) lights the badge.
        return CSingleton<ClientDanceRegiment>.Singleton.CanBuildBase() ||
               CSingleton<ClientDanceRegiment>.Singleton.HavePlayersInAskList() ||
               CSingleton<ClientDanceRegiment>.Singleton.CanCard() ||
               CSingleton<ClientDanceRegiment>.Singleton.CanGrowTree() ||
               CSingleton<ClientDanceRegiment>.Singleton.CanCleanSpring() ||
               CSingleton<ClientDanceRegiment>.Singleton.CanBuildArena() ||
               CSingleton<ClientDanceRegiment>.Singleton.CanFeta() ||
               CSingleton<ClientDanceRegiment>.Singleton.CanPray();
    }

    public static bool ShowRedPoint_Spirit()
    {
        return CSingleton<ClientSpirit>.Singleton.ShowRedPoint_Spirit();
    }

    public static bool ShowRedPoint_StarlightTheatre()
    {
        return ClientStarlightTheatre.HasRewardToReceive();
    }

    /// <summary>
    /// 精灵是否可进化
    /// </summary>
    /// <param name="spirit"></param>
    /// <returns></returns>
    public static bool CanEvolveSpirit(ClientSpiritData spirit)
    {
        // A null spirit, an unowned one, one whose config has a zero next-star id, or one below
        // the config's required level can never evolve, so these exit before the owned list is
        // scanned.
        if (spirit == null)
            return false;
        if (spirit.CurrentState == eSpiritState.Unowned)
            return false;
        if (spirit.Config.f_NextStarID == 0)
            return false;
        if (spirit.CurrentLevel < spirit.Config.f_SpiritLevel)
            return false;
        var clientAllOwnedSpiritList = CSingleton<ClientSpirit>.Singleton.GetAllOwnedSpiritList();
        int sameSpiritCount = 0;
        // Counts other owned spirits at the same star level, skipping this one by SingleID. Three
        // are needed: if four star-2 spirits are owned, including this one, the third match
        // returns true without scanning further.
        for (int i = 0; i < clientAllOwnedSpiritList.Count; i++)
        {
            if (clientAllOwnedSpiritList[i].StarLevel == spirit.StarLevel &&
                clientAllOwnedSpiritList[i].SingleID != spirit.SingleID)
            {
                sameSpiritCount++;
                if (sameSpiritCount >= 3)
                    return true;
            }
        }

        return false;
    }

    public static bool ShowRedPoint_QuickEnterButton()
    {
        // While the quick-enter window is already open the entry button shows no badge.
        if (UIManager.IsUIShowing(UIFlag.ui_quick_enter))
            return false;

        // Returns true at the first quick-enter type whose badge is on; an empty list gives false.
        foreach (var type in CSingleton<ClientRoom>.Singleton.GetRoomQuickEnterList())
        {
            if (ShowRedPoint(type))
                return true;
        }

        return false;
    }

    public static bool ShowRedPoint(HandleType type)
    {
        // Types with no case here, and None and Max, fall through to false.
        switch (type)
        {
            case HandleType.Challenge:
                return ShowRedPoint_Challenge();

            case HandleType.Friend:
                return ShowRedPoint_Social();

            case HandleType.Sprite:
                return ShowRedPoint_Spirit();

            case HandleType.Group:
                return ShowRedPoint_DanceGroup();

            case HandleType.Mission:
                return ShowRedPoint_Mission();

            case HandleType.Bag:
                return ShowRedPoint_Bag();

            case HandleType.Honor:
                return ShowRedPoint_Honor();

            case HandleType.StarLight:
                return ShowRedPoint_StarlightTheatre();

            case HandleType.WishingWell:
                return ShowRedPoint_WishingWell();


            case HandleType.None:
            case HandleType.Max:
            default:
                return false;
        }
    }

    /// <summary>
    /// 精灵城任务是否可提交
    /// </summary>
    /// <returns></returns>
    public static bool SpiritCityTaskHaskComplete()
    {
        // The feature switch in GameDefine turns this badge off no matter the quest state.
        if (!GameDefine.IsOpenSpiritCityRedPoint_Task)
        {
            return false;
        }
        //有已完成的采集任务
        if (CSingleton<ClientTask>.Singleton.SpiritCollectQuestList.Find(x => x.EState == eQuestState.eQuestState_Completed) != null)
        {
            return true;
        }
        //有已完成的培育任务
        if (CSingleton<ClientTask>.Singleton.SpiritGrowthQuestList.Find(x => x.EState == eQuestState.eQuestState_Completed) != null)
        {
            return true;
        }
        //有已经完成的主线任务
        if (CSingleton<ClientTask>.Singleton.SpiritMainQuestList.Find(x => x.EState == eQuestState.eQuestState_Completed) != null)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// 当前玩家等级能否突破
    /// </summary>
    /// <returns></returns>
    public static bool IsSpiritCityTrainerCanBreak()
    {
        // The trainer check is off unless the GameDefine switch is set.
        if (!GameDefine.IsOpenSpiritCityRedPoint_Trainer)
        {
            return false;
        }
        // A player who has just entered as a passer-by has no trainer info yet, so no
        // break-through is possible.
        if (JallaRa.Network.Utility.CSingleton<ClientSpirit>.Singleton.SpiritTrainerInfo == null)//一开始进入就是路人，没有信息
        {
            return false;
        }
        //无论如何，不能超过最大等级,并且每个等级只能突破一次
        byte trainerLevel = JallaRa.Network.Utility.CSingleton<ClientSpirit>.Singleton.SpiritTrainerInfo.m_nLevel;
        var breakConfigs = JallaRa.Network.Utility.CSingleton<ClientSpirit>.Singleton.SpiritPlayerBreakConfigs;
        Item_t_spirit_break breakConfig = null;
        // A level that has already been broken through cannot be broken again.
        if (JallaRa.Network.Utility.CSingleton<ClientSpirit>.Singleton.CheckCurTrainerHaveBreak())
        {
            return false;
        }
        // Takes the first config whose level is at or above the trainer's level. Example with
        // configs at 10, 20, 30: level 20 picks the second entry; level 15 first meets 20, which
        // is not equal, and returns false; level 30 matches the last entry and returns false,
        // since the last level cannot be passed; level 35 matches none and leaves breakConfig
        // null.
        for (int i = 0; i < breakConfigs.Count; i++)
        {
            if (trainerLevel <= breakConfigs[i].f_Level)
            {
                if (trainerLevel == breakConfigs[i].f_Level)
                {
                    breakConfig = breakConfigs[i];
                    if (i == breakConfigs.Count - 1)//最后一条
                    {
                        return false;
                    }
                    break;
                }
                return false;
            }
        }
        if (breakConfig == null)
        {
            return false;
        }

        // The chosen config names both a currency cost and material items; both must be covered.
        var cost = GameHelper.ParseRewards(breakConfig.f_MaterialItem);
        uint coinType = breakConfig.f_CoinPrice;
        uint coinNum = breakConfig.f_CoinPriceNum;
        // The config's coin type number is cast straight to MallCurrencyType.
        if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough((MallCurrencyType)coinType, coinNum))
        {
            return false;
        }
        // Every material must be held in at least the listed count; the first shortfall returns
        // false.
        for (int i = 0; i < cost.Count; i++)
        {
            if (cost[i].ItemCount > CSingleton<ClientItem>.Singleton.GetItemAllCount(cost[i].ItemID))
            {
                return false;
            }
        }
        return true;
    }

    public static bool ShowRedPoint_QuickEnterButton_ExpectSpirit()
    {
        if (UIManager.IsUIShowing(UIFlag.ui_quick_enter))
            return false;

        // Same as ShowRedPoint_QuickEnterButton, but the Sprite type is skipped, so spirit badges
        // do not light this button.
        foreach (var type in CSingleton<ClientRoom>.Singleton.GetRoomQuickEnterList())
        {
            if (type != HandleType.Sprite && ShowRedPoint(type))
                return true;
        }
        return false;
    }

    //月卡
    public static bool ShowRedPoint_MonthCard()
    {
        return CSingleton<ClientVIP>.Singleton.MonthCardHasRewardsToReceive();
    }

    public static bool ShowRedPoint_BusinessShop()
    {
        // The shop badge needs the role level to reach the unlock level of level-lock entry 309 as
        // well as a new shop item.
        return CSingleton<ClientPlayer>.Singleton.RoleInfo.Level >= Config_t_levellock.Singleton.GetConfig(309u).f_UnlockLevel &&
               CSingleton<ClientSetting>.Singleton.BusinessShopHaveNewItem();
    }

    public static bool ShowRedPoint_GrowthLine(uint funcId)
    {
        return CSingleton<ClientPlayer>.Singleton.HasGrowthLine(funcId);
    }
}
