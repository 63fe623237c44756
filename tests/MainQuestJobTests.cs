/*
 * Drives a scripted player through the quest window against stubbed server replies, then checks
 * the drawn quest labels, the sent hand-ins and the reward window, all read from the run's text
 * output and its list of received messages.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>The main quests, with stubs/GameServer/world.replies and quests.replies.</summary>
    public class MainQuestJobTests
    {
        [Fact]
        public void MainQuest_TheCompletedOneIsHandedIn_AndItsRewardShows_ASecondHandInSendsNothing()
        {
            var run = new PlayerRun("world.replies", "quests.replies");
            // The last click repeats the hand-in after the reward window is closed, so a second
            // submit would appear in Received.
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world m_BRBtnCtrl/m_BtnMission\n" +
                "wait 2\n" +
                "click ui_task tagManager/m_TagArray1.m_Cell/1\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_task mainTaskCtrl/btnLOverBg/btnLOver\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_item_reward m_Bg\n" +
                "wait 1\n" +
                "click ui_task mainTaskCtrl/btnLOverBg/btnLOver\n" +
                "wait 1\n");
            // The main quest 3001 (completed, two dance tickets) is the one selected at the start.
            string main = run.Output.Substring(run.Output.IndexOf("> show"));
            Assert.Contains("mainTaskCtrl/lblLTaskName: First steps", main);
            Assert.Contains("mainTaskCtrl/lblMainSchedule: 1/1", main);
            Assert.Contains("mainTaskCtrl/gridLGoods/ui_goods_item/m_countLabel: 2", main);
            // One hand-in sent; the server's answer opens the reward window.
            Assert.Single(run.Received, "MSG_C2S_SubmitQuest");
            // Searching from index 6 skips the "> show" that main itself begins with, six
            // characters long, so this lands on the second show, drawn after the hand-in.
            string reward = main.Substring(main.IndexOf("> show", 6));
            Assert.Contains("window ui_item_reward", reward);
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
