using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Dance group jobs: the manor's spa (groups.replies, groups_member.replies).</summary>
    public class ManorSpaJobTests
    {
        [Fact]
        public void Manor_TheSpaAsksAtTheSpringsWayIn_RefusedWhileASpiritSkillIsOn_ThenInAndOut()
        {
            // The spirit's union skill (spirits.replies, spirit-skill.replies) before the manor's files, whose room wins.
            var run = new PlayerRun("world.replies", "spirits.replies", "spirit-skill.replies", "groups.replies", "groups_member.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_ManorBtn\nwait 12\n" +
                "click ui_room_common btnSpiritSpr\nwait 1\nclick ui_room_common btnSpiritSkill0\nwait 2\n" +
                "click ui_dance_regiment spaBtn\nwait 5\nshow\nclick UI_MessageBoxWnd m_BtnOK\nwait 1\n" +
                "click ui_room_common btnSpiritSpr\nwait 1\nclick ui_room_common btnSpiritSkill0\nwait 2\n" +
                "click ui_dance_regiment spaBtn\nwait 2\nclick UI_MessageBoxWnd m_BtnOK\nwait 3\nshow\n" +
                "click ui_dance_regiment spaBtn\nwait 3\nshow\nclick UI_MessageBoxWnd m_BtnOK\nwait 3\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The role walks to the manor's way into the spring (its NavMeshLink, 5.5 to 10.5 ahead): the server is
            // told the link's near end; standing on it, the role is asked.
            var moves = run.Server.Frames.Where(f => f.Key == "MSG_C2S_PlayerMoveTo").Select(f => System.BitConverter.ToSingle(f.Value, 8));
            Assert.Contains(5.5f, moves);
            Assert.DoesNotContain(8f, moves);
            Assert.Contains("是否进入温泉?", run.Output);
            // With the union skill on, OK is refused and nothing sent; once it is put away, OK enters at the far end.
            Assert.Contains("tip: 精灵技能使用中无法进入温泉，请先解除技能状态！", run.Output);
            var received = run.Received.ToList();
            Assert.True(received.IndexOf("MSG_C2S_EnterHotSpring") > received.LastIndexOf("MSG_C2S_Sprite_UseStarSkill"));
            var enters = run.Server.Frames.Where(f => f.Key == "MSG_C2S_EnterHotSpring").ToList();
            Assert.Equal(2, enters.Count);
            Assert.Equal(1, enters[0].Value[0]);
            Assert.Equal(10.5f, System.BitConverter.ToSingle(enters[0].Value, 9));
            // In the spring: its experience shows; the spa button again asks to leave, and OK leaves at the near end.
            Assert.Contains("label hotSpringExpLbl: 120", run.Output);
            Assert.Contains("是否离开温泉?", run.Output);
            Assert.Equal(0, enters[1].Value[0]);
            Assert.Equal(5.5f, System.BitConverter.ToSingle(enters[1].Value, 9));
            // Out again: the room's action bar is back.
            run.AssertShown("ui_room_common");
        }
    }
}
