using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Profile-group jobs (the rooms' action bar: the spirit's skills), with world.replies,
    /// spirits.replies and the job's own file.</summary>
    public class RoomSpiritSkillJobTests
    {
        [Fact]
        public void SpiritSkill_TheUnionSkillIsUsedAndPutAway_TheMountSkillIsRefused()
        {
            var run = new PlayerRun("world.replies", "spirits.replies", "spirit-skill.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnSprite\nwait 1\nclick ui_world m_BRBtnCtrl/m_BtnSpiritCity\nwait 5\n" +
                "click ui_room_common btnSpiritSpr\nwait 1\n" +
                "click ui_room_common btnSpiritSkill1\nwait 1\n" +
                "click ui_room_common btnSpiritSpr\nwait 1\n" +
                "click ui_room_common btnSpiritSkill0\nwait 2\n" +
                "click ui_room_common btnSpiritSpr\nwait 1\n" +
                "click ui_room_common btnSpiritSkill0\nwait 2\nshow\n");
            // Nova (three stars) has the union skill only: the mount skill is refused, nothing sent.
            Assert.Contains("tip: " + Localization.Get("您当前未携带可灵骑的精灵，无法使用灵骑技能。"), run.Output);
            // The union is used (its outfit put on), then put away (the role's own outfit back): one request each.
            Assert.Equal(2, run.Received.Count(r => r == "MSG_C2S_Sprite_UseStarSkill"));
            Assert.Equal(2, run.Output.Split("MSG_S2S_Sprite_UseStarSkillRes").Length - 1);
            run.AssertShown("ui_room_common");
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
