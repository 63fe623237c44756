using Xunit;

namespace Game.Tests
{
    /// <summary>Dance group jobs, seventh pass: the manor's spa (groups.replies, groups_member.replies).</summary>
    public class GroupJobTests7
    {
        [Fact]
        public void Manor_TheSpaButtonWalksTheRoleToTheHotSpringsWayIn()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_ManorBtn\nwait 12\n" +
                "click ui_dance_regiment spaBtn\nwait 5\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The manor's one way into the spring (its NavMeshLink, 8 ahead): the role is sent there, the manor stays.
            var move = Assert.Single(run.Server.Frames, f => f.Key == "MSG_C2S_PlayerMoveTo");
            Assert.Equal(8f, System.BitConverter.ToSingle(move.Value, 8));
            run.AssertShown("ui_dance_regiment");
        }
    }
}
