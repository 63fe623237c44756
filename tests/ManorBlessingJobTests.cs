using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Dance group jobs: the manor's blessing (groups.replies, groups_member.replies,
    /// groups_bless.replies).</summary>
    public class ManorBlessingJobTests
    {
        [Fact]
        public void Manor_TheGodsBlessingJoinedAtASeat_ASecondRefused_ThenLeft()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies", "groups_bless.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_ManorBtn\nwait 12\n" +
                "click ui_dance_regiment timeCounterNode/godBtnNode/goBlessBtn\nwait 2\n" +
                "click ui_dance_stage_setting stageParent/1\nwait 8\nshow\n" +
                "click ui_dance_regiment timeCounterNode/godBtnNode/goBlessBtn\nwait 15\n" +
                "click ui_dance_regiment timeCounterNode/godBtnNode/overBlessBtn\nwait 3\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // 20:10 by the server's heartbeat: the blessing hour (t_god_constant, to 21:00) counts down.
            Assert.Matches(@"label timeCounterNode/timeCounterLbl: 00:[45]\d:\d\d后祝福结束", run.Output);
            // Seat 1 taken: the role walks there and joins; the god's five bags (t_god 1) show.
            run.AssertSent("MSG_C2S_PlayerMoveTo");
            var join = Assert.Single(run.Server.Frames, f => f.Key == "MSG_C2S_GodBless_Join");
            Assert.Equal(1, join.Value[0]);
            Assert.Contains("  label blessBagNode/blessBagArray0/countLbl: x100\n  label blessBagNode/blessBagArray0/blessValLbl: 10", run.Output);
            Assert.Contains("  label blessBagNode/blessBagArray4/countLbl: x500\n  label blessBagNode/blessBagArray4/blessValLbl: 50", run.Output);
            // While blessing, a second blessing is refused (its button hidden): one join only.
            Assert.Contains("not active: ui_dance_regiment timeCounterNode/godBtnNode/goBlessBtn", run.Output);
            // Left: the cancel sent, the bags gone.
            run.AssertSent("MSG_C2S_GodBless_Cancel");
            Assert.Null(run.Text("ui_dance_regiment", "blessBagNode/blessBagArray0/countLbl"));
        }
    }
}
