using Xunit;

namespace Game.Tests
{
    /// <summary>The meet from the top bar, with stubs/GameServer/world.replies and travel.replies.</summary>
    public class TravelJobTests
    {
        [Fact]
        public void Meet_FromTheTopBar_SwitchesAutoOn_MatchesAndCancels()
        {
            var run = new PlayerRun("world.replies", "travel.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_up_button m_ComeAcrossBtn\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_come_across setNodeCtrl/toggleBtn\n" +
                "wait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 2\n" +
                "click ui_come_across handCtrl/startBtn\n" +
                "wait 2\n" +
                "click ui_come_across handCtrl/cancelMeetBtn\n" +
                "wait 2\n" +
                "show\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The pushed record's 3 meets of t_system_config 128's 5.
            Assert.Equal("3/5", run.Text("ui_come_across", "handCtrl/timesLbl"));
            run.AssertSent("MSG_C2S_Meet_ChangeAuto");
            run.AssertSent("MSG_C2S_Meet_Match");
            run.AssertSent("MSG_C2S_Meet_Cancel");
            // Cancelled: the cool-down counts down from t_system_config 136's 300 s.
            Assert.Matches("label handCtrl/cdNode/cdTimer: 29\\d", run.LastShow);
            // The match timer sits in its hidden node: no "not met" tip before a match, no count beside the cool-down.
            Assert.DoesNotContain("tip: 理想的TA还未出现", run.Output);
            Assert.DoesNotContain("labelTimer", run.LastShow);
        }
    }
}
