using Xunit;

namespace Game.Tests
{
    /// <summary>The main tab's receive-all, the month's reward preview, a ranked player's home (with home.replies too), with stubs/GameServer/world.replies and quests.replies.</summary>
    public class ReceiveAllAndRankedHomeJobTests
    {
        [Fact]
        public void MainReceiveAll_TheCompletedMainQuestIsClaimed_TheTabStays_AndTheButtonTurnsGrey()
        {
            var run = new PlayerRun("world.replies", "quests.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world m_BRBtnCtrl/m_BtnMission\n" +
                "wait 2\n" +
                "click ui_task tagManager/m_TagArray1.m_Cell/1\n" +
                "wait 2\n" +
                "click ui_task mainTaskCtrl/btnAllReceive\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_item_reward m_Bg\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_task mainTaskCtrl/btnAllReceive\n" +
                "wait 1\n");
            // One batch sent with the completed main quest 3001; its two dance tickets show.
            Assert.Single(run.Received, "MSG_C2S_BatchSubmitQuest");
            string reward = run.Output.Substring(run.Output.IndexOf("> show"));
            Assert.Contains("window ui_item_reward", reward);
            Assert.Contains("m_Root/New Game Object/0/m_countLabel: 2", reward);
            // The main tab is still drawn after the reply; with nothing left, the button is greyed and a click sends nothing.
            Assert.Equal("First steps", run.Text("ui_task", "mainTaskCtrl/lblLTaskName"));
            Assert.Contains("not active: ui_task mainTaskCtrl/btnAllReceive", run.Output);
            Assert.DoesNotContain("Exception", run.Output);
            // Each quest row holds its one reward icon: the row's rewardRoot, cleared before each fill, is its goodsParent.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(run.LastShow, "contentHelper/0/rewardRoot/ui_goods_item/m_countLabel: 2"));
        }

        [Fact]
        public void RankedHome_TheHomeListsVisitButton_CancelledSendsNothing_ConfirmedEntersThatHome()
        {
            var run = new PlayerRun("world.replies", "quests.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world_up_button m_BtnRank\n" +
                "wait 3\n" +
                "click ui_rank tagManager/m_TagArray8.m_Cell/8\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_rank goUserHomeBtn\n" +
                "click UI_MessageBoxWnd m_BtnCancel\n" +
                "wait 1\n" +
                "click ui_rank goUserHomeBtn\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 6\n" +
                "show\n");
            // The home list (tab 8) shows its rows' home values; its first row, Top Dancer, is the one chosen.
            string list = run.Output.Substring(run.Output.IndexOf("> show"));
            Assert.Contains("contentHelper/0/nickNameLbl1: Top Dancer", list);
            Assert.Contains("contentHelper/0/valTypeLbl: HomeValue", list);
            // The cancelled question sends nothing; the confirmed one asks once and enters the home that the server gives.
            Assert.Single(run.Received, "MSG_C2S_CheckHomeVisit");
            run.AssertSent("MSG_C2S_HomeVisit");
            Assert.Equal("Rose Garden", run.Text("ui_courtyard_external_main", "m_HomeName"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void MonthRewardPreview_OpensWithTheGoldRewardAndItsPrice_ARewardsInfoOpensAndCloses()
        {
            var run = new PlayerRun("world.replies", "quests.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world m_BRBtnCtrl/m_BtnMission\n" +
                "wait 2\n" +
                "click ui_task tagManager/m_TagArray3.m_Cell/3\n" +
                "wait 1\n" +
                "click ui_task monthlyTaskCtrl/btn_OpenMonthlyTaskRewardPerview\n" +
                "wait 2\n" +
                "click ui_task_monthly_rewardpreviewwnd m_Golden1/m_Cell\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_item_info m_BtnClose\n" +
                "wait 1\n" +
                "show\n");
            // t_quest_monthly_config: the gold reward (a dance ticket) for charge 1001 (6.00); its info opens over the preview.
            string info = run.Output.Substring(run.Output.IndexOf("> show"));
            Assert.Contains("m_OriginCost/m_LabelPrice: 6.00", info);
            Assert.Contains("window ui_item_info", info);
            Assert.Contains("m_LabelName: Dance ticket", info);
            // Closed, the info leaves the preview and the task window shown.
            run.AssertShown("ui_task_monthly_rewardpreviewwnd");
            run.AssertShown("ui_task");
            Assert.DoesNotContain("window ui_item_info", run.LastShow);
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
