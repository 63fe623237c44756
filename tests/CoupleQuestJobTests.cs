using Xunit;

namespace Game.Tests
{
    /// <summary>The quests' couple tab for a married role (stubs/GameServer/world.replies, quests.replies and quests-couple.replies) and the month tab's double-card button.</summary>
    public class CoupleQuestJobTests
    {
        [Fact]
        public void CoupleTab_DrawsTheQuests_ARefreshWithoutLovePointsIsRefused_TheCompletedOneIsClaimed()
        {
            var run = new PlayerRun("world.replies", "quests.replies", "quests-couple.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world m_BRBtnCtrl/m_BtnMission\n" +
                "wait 1\n" +
                "click ui_task tagManager/m_TagArray4.m_Cell/4\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_task coupleTaskCtrl/wrapContent/1/refreshBtn\n" +
                "wait 1\n" +
                "click ui_couple_quest_tips refreshBtn\n" +
                "show\n" +
                "click ui_couple_quest_tips closeBtn\n" +
                "click ui_task coupleTaskCtrl/wrapContent/0/overBtn\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_item_reward m_Bg\n" +
                "click ui_task coupleTaskCtrl/wrapContent/0/overBtn\n" +
                "wait 1\n");
            // The empty couple list asks for a draw once; both drawn quests show, the completed one with its reward.
            string drawn = run.Output.Substring(run.Output.IndexOf("> show"));
            Assert.Single(run.Received, "MSG_C2S_RandCoupleQuest");
            Assert.Contains("coupleTaskCtrl/wrapContent/0/counterLbl: [323333]1 / 1[-]", drawn);
            Assert.Contains("coupleTaskCtrl/wrapContent/1/titleLbl: Rose for two", drawn);
            // Refreshing the rose costs 20 love points the role lacks: refused, nothing sent.
            Assert.Contains("tip: MallReturn_5", run.Output);
            Assert.Contains("needPtLbl: 20", drawn);
            run.AssertNotSent("MSG_C2S_RefreshCoupleQuest");
            // The waltz is claimed once: its reward shows, its counter gives way to the taken flag, a second claim sends nothing.
            string claimed = run.Output.Substring(run.Output.IndexOf("> click ui_task coupleTaskCtrl/wrapContent/0/overBtn"));
            Assert.Contains("window ui_item_reward", claimed);
            Assert.DoesNotContain("wrapContent/0/counterLbl", claimed);
            Assert.Single(run.Received, "MSG_C2S_BatchSubmitQuest");
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void MonthDoubleCard_TheMonthTabsButtonOpensTheVipMonthCardTab()
        {
            var run = new PlayerRun("world.replies", "quests.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world m_BRBtnCtrl/m_BtnMission\n" +
                "wait 2\n" +
                "click ui_task tagManager/m_TagArray3.m_Cell/3\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_task monthlyTaskCtrl/btn_Double\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_vip m_monthCardWnd/m_BtnReceive\n" +
                "wait 1\n");
            // The month tab's double-card button opens the VIP window on its month card (none bought here).
            Assert.Contains("window ui_vip", run.LastShow);
            Assert.Contains("m_monthCardWnd/scroll/m_WrapContent/prefabCell/m_LabelCardName: Month card", run.LastShow);
            Assert.Contains("m_monthCardWnd/scroll/m_WrapContent/prefabCell/m_LabelSurplusTime: " + Localization.Get("未激活"), run.LastShow);
            // No card owned: its daily reward is not asked for.
            run.AssertNotSent("MSG_C2S_GetActivityCardReward");
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
