using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The spirit team battle's jobs, with stubs/GameServer/world.replies and
    /// spirits.replies.</summary>
    public class SpiritTeamBattleJobTests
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

        [Fact]
        public void SpiritTeamBattle_LilyLeaves_HerHitAndSkillStillInFlightThrowNothing()
        {
            var run = new PlayerRun("world.replies", "spirits.replies");
            // Ready in Lily's team, Lily starts (StartRes); in the battle, at the role's skill, Lily
            // leaves (SyncExitGame) and a normal hit (SyncWarRankNpc: boss hp, owner, skill 0, position,
            // a hurt of 300) and a skill (SyncRoleDoSkillAtk: role, skill, position) of hers still come.
            string replies = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(replies,
                "on MSG_C2S_PVP_Sprite_ChangeState\nreply MSG_S2C_PVP_Sprite_ChangeStateRes u32 0 bool true\n" +
                "reply MSG_S2C_PVP_Sprite_StartRes u32 0 str \"127.0.0.1\" u16 $pvp-port u32 9002\n" +
                "on MSG_C2P_PVP_Sprite_GameLogin\nreply MSG_P2C_PVP_Sprite_GameLoginRes u32 9002 u32 10001\n" +
                "reply MSG_P2C_PVP_Sprite_StartGame str \"\"\n" +
                "on MSG_C2P_PVP_Sprite_WaitToStart\n" +
                "reply MSG_P2C_PVP_Sprite_StartToBattle u32 10000 u16 2 u32 10001 u32 500 u32 10000 u32 20002 u32 500 u32 10000\n" +
                "reply MSG_P2C_PVP_Sprite_SyncStartAtk\n" +
                "on MSG_C2P_PVP_Sprite_SkillAtc\nreply MSG_P2C_PVP_Sprite_SyncExitGame u32 9002 u32 20002\n" +
                "reply MSG_P2C_PVP_Sprite_SyncWarRankNpc u32 9000 u32 20002 u32 0 u8 1 u16 1 u16 300 u16 0\n" +
                "reply MSG_P2C_PVP_Sprite_SyncRoleDoSkillAtk u32 20002 u32 1001 u8 1\n");
            run.Server.LoadReplies(replies);
            System.IO.File.Delete(replies);
            run.Run(PlayerRun.EnterWorld + City +
                "click ui_spirit m_BtnBattle\nwait 2\nclick ui_spirit_fight_area m_Grid/1/m_BtnSelect\nwait 2\n" +
                "click ui_spirit_fight_area_chapter m_BtnTeam\nwait 2\nclick ui_spirit_fight_find_team m_CellContent/0/m_BtnEntry\nwait 2\n" +
                "click ui_spirit_fight_team_info m_BtnStart\nwait 8\nclick ui_spirit_fight_main m_Grid/1001/m_BtnSkill\nwait 3\nshow\n");
            Assert.Contains("pvp MSG_C2P_PVP_Sprite_SkillAtc", run.Server.Received);
            Assert.Contains("tip: " + Localization.Get("队友已离开本场战斗"), run.Output);
            Assert.DoesNotContain("Exception", run.Output);
            run.AssertShown("ui_spirit_fight_main");
        }
    }
}
