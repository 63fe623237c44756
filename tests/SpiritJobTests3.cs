using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The spirit and battle jobs of the fourth pass, with stubs/GameServer/world.replies and
    /// spirits.replies.</summary>
    public class SpiritJobTests3
    {
        const string City = "click ui_world m_BRBtnCtrl/m_BtnSprite\nwait 1\nclick ui_world m_BRBtnCtrl/m_BtnSpiritCity\nwait 5\n";

        [Fact]
        public void SpiritTeamBattle_RefreshRefusedInItsCooldown_LilysTeamJoined()
        {
            const string find = "click ui_spirit_fight_find_team ";
            var run = new PlayerRun("world.replies", "spirits.replies");
            run.Run(PlayerRun.EnterWorld + City +
                "click ui_spirit m_BtnBattle\nwait 2\nclick ui_spirit_fight_area m_Grid/1/m_BtnSelect\nwait 2\n" +
                "click ui_spirit_fight_area_chapter m_BtnTeam\nwait 2\nshow\n" +
                find + "m_BtnRefreshTeam\nwait 1\n" + find + "m_BtnRefreshTeam\nwait 1\nshow\n" +
                find + "m_CellContent/0/m_BtnEntry\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The open teams: Lily's, in chapter 1001 (Green Vale, Mossy Gate, Easy).
            Assert.Contains("label m_CellContent/0/m_LblLevel: Mossy Gate", run.Output);
            Assert.Contains("label m_CellContent/0/m_Players0/m_LblName: Lily", run.Output);
            // One list at the window's show, one refresh; the second refresh falls in the 5 s cooldown.
            Assert.Equal(2, run.Received.Count(m => m == "MSG_C2S_PVP_Sprite_TeamList"));
            Assert.Contains(string.Format(Localization.Get("{0}秒后刷新"), ""), run.Output);
            // Joined (team 9002): the team's window holds Lily, its leader, and the role.
            Assert.Equal(9002u, System.BitConverter.ToUInt32(run.Server.Frames.Single(f => f.Key == "MSG_C2S_PVP_Sprite_EnterTeam").Value, 0));
            Assert.Equal("Lily", run.Text("ui_spirit_fight_team_info", "m_Players0/m_LblName"));
            Assert.Equal("Dancer", run.Text("ui_spirit_fight_team_info", "m_Players1/m_LblName"));
        }
    }
}
