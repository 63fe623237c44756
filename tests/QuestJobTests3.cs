using Xunit;

namespace Game.Tests
{
    /// <summary>The fourth jobs of quests.replies: the main tab's receive-all, with stubs/GameServer/world.replies and quests.replies.</summary>
    public class QuestJobTests3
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
        }
    }
}
