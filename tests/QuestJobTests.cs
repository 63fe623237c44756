/*
 * Scripts quest screens against world.replies and quests.replies: the gift bag's quick buy, the
 * rank views, achievement categories, title styles, buying activeness, the monthly one-click
 * reward and the active shop. Every script closes the check-in window before anything else, then
 * opens its screen. Checks often read from the first show marker onward, which covers every later
 * dump and step. Counting received requests proves that refused steps send nothing.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>Quest jobs: the gift bag's buy, ranks, achievements, titles, activeness and the active shop, with stubs/GameServer/world.replies and quests.replies.</summary>
    public class QuestJobTests
    {
        [Fact]
        public void GiftBagBuy_TooManyEggsForTheGemsRefused_OneEggBoughtForGems()
        {
            var run = new PlayerRun("world.replies", "quests.replies");
            // Max then OK asks for too many and opens the recharge tips; after closing them, Min
            // then OK buys one egg.
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world m_BtnEasterEggs\n" +
                "wait 2\n" +
                "click ui_mall_gift_bag m_BtnBuy\n" +
                "wait 1\n" +
                "click ui_quick_buy m_BtnMax\n" +
                "click ui_quick_buy m_BtnOK\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_rechrage_tips m_Close\n" +
                "click ui_quick_buy m_BtnMin\n" +
                "click ui_quick_buy m_BtnOK\n" +
                "wait 2\n" +
                "show\n");
            // Everything from the first show onward, so this text covers the refused attempt's
            // dump and all later output.
            string refused = run.Output.Substring(run.Output.IndexOf("> show"));
            // The egg is at full price (100 gems; Mall_Sync's discount 100): 9999 of them need 999600 more gems.
            Assert.Contains("scroll/m_WrapContent/0/m_LblPrice: 100", refused);
            // 9999 eggs at 100 gems each total 999900.
            Assert.Contains("m_LabelPrice0: 999900", refused);
            Assert.Contains("window ui_rechrage_tips", refused);
            // Only the one-egg buy sends a request; the refusal sends none.
            Assert.Single(run.Received, "MSG_C2S_Mall_Buy");
            Assert.Equal("Surprise egg", run.Text("ui_mall_gift_bag", "m_ItemName"));
            // The role starts with 300 gems, since 999900 is 999600 more than it holds, and one
            // egg at 100 leaves 200.
            Assert.Equal("200", run.Text("ui_world", "panel_1/UI_CommonCurrency/m_Label_Gem"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void RankViews_TheWeekAndTheTotalEachAskForThePage_AndTheWeekRefusesTab10()
        {
            var run = new PlayerRun("world.replies", "quests.replies");
            // Tab 1, then the week checkbox and a show, then tab 10 (refused in the week view),
            // then the total checkbox and a show.
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world_up_button m_BtnRank\n" +
                "wait 3\n" +
                "click ui_rank tagManager/m_TagArray1.m_Cell/1\n" +
                "wait 2\n" +
                "click ui_rank weekOrTotal/checkBoxWeek\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_rank tagManager/m_TagArray10.m_Cell/10\n" +
                "wait 1\n" +
                "click ui_rank weekOrTotal/checkBoxTotal\n" +
                "wait 2\n" +
                "show\n");
            // The tab, then the week (where tab 10 is refused), then the total: each view asks for its page.
            Assert.Equal(3, System.Array.FindAll(run.Received, r => r == "MSG_C2S_Rank_GetDatas").Length);
            // Taken from the first show, so the refusal tip and the total view's dump also fall
            // inside it.
            string week = run.Output.Substring(run.Output.IndexOf("> show"));
            Assert.Contains("contentHelper/1/nickNameLbl1: Second Step", week);
            Assert.Contains("tip: " + Localization.Get("暂无华丽榜的周榜"), run.Output);
            // Row 0 is read at the end, in the total view.
            Assert.Equal("Top Dancer", run.Text("ui_rank", "contentHelper/0/nickNameLbl1"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void AchievementCategories_ShowTheirOwn_AndOneAchievementsRewardIsClaimed()
        {
            var run = new PlayerRun("world.replies", "quests.replies");
            // The wealth category is shown and its claim button clicked while inactive; then the
            // growth category's achievement is claimed.
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world m_BRBtnCtrl/m_BtnHonor\n" +
                "wait 2\n" +
                "click ui_honor achievementItem\n" +
                "wait 1\n" +
                "click ui_honor achievementNode/UI_AchCtrl/icon_CaiFu\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_achievement_event grid/item/btn_CanReceive\n" +
                "click ui_achievement_event closeBtn\n" +
                "wait 1\n" +
                "click ui_honor achievementNode/UI_AchCtrl/icon_ChengZhang\n" +
                "wait 1\n" +
                "click ui_achievement_event grid/item/btn_CanReceive\n" +
                "wait 2\n" +
                "show\n");
            // The wealth category's achievement is still in progress: no claim button.
            string wealth = run.Output.Substring(run.Output.IndexOf("> show"));
            Assert.Contains("achievementNameLbl: Wealth:", wealth);
            // Progress 0/10, so the achievement is unfinished and cannot be claimed.
            Assert.Contains("grid/item/barLbl: 0/10", wealth);
            Assert.Contains("not active: ui_achievement_event grid/item/btn_CanReceive", run.Output);
            // The single reward request comes from the growth claim; the inactive wealth button
            // sent nothing.
            Assert.Single(run.Received, "MSG_C2S_GetFinishAchievementReward");
            // The reward (a star badge) shows, and the claimed achievement's chain goes on to its next.
            Assert.Contains("m_Root/New Game Object/0/m_countLabel: 1", run.LastShow);
            // After the claim the window shows the growth chain's next achievement.
            Assert.Equal("Growth:", run.Text("ui_achievement_event", "achievementNameLbl"));
            Assert.Equal("Rising star", run.Text("ui_achievement_event", "grid/item/nameLbl"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void TitleStyles_TheDynamicFilterListsNone_TheStaticAllSix_AndAConfirmWithNoStylePickedSendsNothing()
        {
            var run = new PlayerRun("world.replies", "quests.replies");
            // The dynamic filter is shown, then the static filter is picked and confirm is pressed
            // with no style chosen.
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world m_BRBtnCtrl/m_BtnHonor\n" +
                "wait 2\n" +
                "click ui_honor titleItem\n" +
                "wait 4\n" +
                "click ui_honor titleCtrl/btn_dynamic\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_honor titleCtrl/btn_static\n" +
                "wait 1\n" +
                "click ui_honor titleCtrl/btn_styleConfirm\n" +
                "wait 1\n" +
                "show\n");
            // Cuts from the first show up to the static click, so only the dynamic filter's dump
            // is searched; no title label there means the list is empty.
            string dynamic = run.Output.Substring(run.Output.IndexOf("> show"), run.Output.IndexOf("> click ui_honor titleCtrl/btn_static") - run.Output.IndexOf("> show"));
            Assert.DoesNotContain("titleNameLbl", dynamic);
            // Rows 0 and 5 bound the static list's six titles.
            Assert.Equal("Rising Star", run.Text("ui_honor", "titleCtrl/wrapContentHelper/0/titleNameLbl"));
            Assert.Equal("Bright Smile", run.Text("ui_honor", "titleCtrl/wrapContentHelper/5/titleNameLbl"));
            // Confirm with no style picked sends no equip request.
            run.AssertNotSent("MSG_C2S_EquipTitle");
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void BuyActiveness_OnePointForGems_AndASecondBuyInTheMonthIsRefused()
        {
            var run = new PlayerRun("world.replies", "quests.replies");
            // The buy window is shown, a point is bought, the window reopened and a second buy
            // tried in the same month.
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world m_BRBtnCtrl/m_BtnMission\n" +
                "wait 2\n" +
                "click ui_task tagManager/m_TagArray3.m_Cell/3\n" +
                "wait 1\n" +
                "click ui_task monthlyTaskCtrl/btn_BuyActiveLevel\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_task_buyactivelevelwnd m_BuyActivePoint\n" +
                "wait 2\n" +
                "click ui_task monthlyTaskCtrl/btn_BuyActiveLevel\n" +
                "wait 1\n" +
                "click ui_task_buyactivelevelwnd m_BuyActivePoint\n" +
                "wait 1\n" +
                "show\n");
            string window = run.Output.Substring(run.Output.IndexOf("> show"));
            // One point costs 10 gems, and the window shows 31 activeness.
            Assert.Contains("m_TotalPrice: 10", window);
            Assert.Contains("[F55A8E]31活跃度", window);
            Assert.Contains("tip: " + Localization.Get("购买成功"), run.Output);
            Assert.Contains("tip: " + Localization.Get("每月只可购买1次活跃度！"), run.Output);
            // Only the first buy sends; the second gets the monthly-limit tip.
            Assert.Single(run.Received, "MSG_C2S_BuyActiveness");
            // 300 gems less the 10 paid leaves 290.
            Assert.Equal("290", run.Text("ui_world", "panel_1/UI_CommonCurrency/m_Label_Gem"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void MonthReceiveAll_ClaimsTheReachedStage_AndASecondClickWithNothingLeftSendsNothing()
        {
            var run = new PlayerRun("world.replies", "quests.replies");
            // Receive-all is pressed, the reward window closed, and receive-all pressed again with
            // nothing left.
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world m_BRBtnCtrl/m_BtnMission\n" +
                "wait 2\n" +
                "click ui_task tagManager/m_TagArray3.m_Cell/3\n" +
                "wait 1\n" +
                "click ui_task monthlyTaskCtrl/btn_ReceiveAll\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_item_reward m_Bg\n" +
                "click ui_task monthlyTaskCtrl/btn_ReceiveAll\n" +
                "wait 2\n");
            // The second press sends nothing, so only one one-click request is received.
            Assert.Single(run.Received, "MSG_C2S_OneClickReward");
            // The reward window lists the stage's three dance tickets.
            Assert.Contains("m_Root/New Game Object/0/m_countLabel: 3", run.LastShow);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void ActiveShop_AnEggBeyondThePointsRefused_AStarBadgeBoughtWithActivePoints()
        {
            var run = new PlayerRun("world.replies", "quests.replies");
            // Cell 1's egg needs more points than the role has and is refused; cell 0's star badge
            // is confirmed and bought.
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world m_BRBtnCtrl/m_BtnMission\n" +
                "wait 2\n" +
                "click ui_task activeTaskCtrl/btn_ActiveShop\n" +
                "wait 2\n" +
                "click ui_active_shop m_Obj_CellRoot/1/m_Btn_Exchange\n" +
                "click ui_active_shop m_Obj_CellRoot/0/m_Btn_Exchange\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 2\n" +
                "show\n");
            Assert.Contains("tip: " + Localization.Get("活跃点不足，无法购买"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_ActivityPurchaseShopExchange");
            Assert.Equal("Star badge", run.Text("ui_active_shop", "m_Obj_CellRoot/0/m_Label_Name"));
            // The bought badge reads 0/1 while the refused egg still reads 1/1, so only the
            // purchase used an exchange.
            Assert.Equal("0/1", run.Text("ui_active_shop", "m_Obj_CellRoot/0/m_Label_ExchangeTime"));
            // 20 active points are left after the badge.
            Assert.Equal("20", run.Text("ui_active_shop", "m_Label_ActivePoint"));
            Assert.Equal("1/1", run.Text("ui_active_shop", "m_Obj_CellRoot/1/m_Label_ExchangeTime"));
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
