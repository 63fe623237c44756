using Xunit;

namespace Game.Tests
{
    /// <summary>The fashion battle and the casual battle, with stubs/GameServer/spirits.replies (its
    /// role has the PVP function switched on).</summary>
    public class BattleTests
    {
        [Fact]
        public void FashionBattle_CatwalkWithAPartAndAPoseCard_ShowsTheResultAndTheRanking()
        {
            // t_catwalk's open period holds the server's day: the button starts the catwalk; a new
            // role first sees the story, then walks the runway's two checkpoints (trigger boxes).
            var run = new PlayerRun("world.replies", "spirits.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "wait 1\n" +
                "click ui_world_up_button m_Btn_FashionBattle\n" +
                "wait 25\n" +
                "click ui_fashion_battle_main m_partInfoList0/m_equipTexture\n" +
                "wait 9\n" +
                "click ui_fashion_battle_main m_partInfoList0/m_equipTexture\n" +
                "wait 25\n" +
                "click ui_fashion_battle_actioncard scroll/wrapContent/0/useEquipUnequipBtnGo\n" +
                "wait 16.5\n" +
                "show\n" +
                "wait 6\n" +
                "click ui_fashion_battle m_btnRank\n" +
                "wait 2\n" +
                "show\n");
            run.AssertSent("MSG_C2S_CatWalk_Info");
            Assert.Contains("OnTriggerExit  10001", run.Output);
            // The owned pose card goes out; the result's reward shows in the settlement.
            run.AssertSent("MSG_C2S_CatWalk_Action");
            run.AssertSent("MSG_C2S_CatWalk_Result");
            Assert.Contains("window ui_catwalk_settlement", run.Output);
            Assert.Contains("label m_DropGrid/ui_goods_item/m_nameLabel: Dance ticket", run.Output);
            // The lobby's ranking shows the reply's rows.
            run.AssertSent("MSG_C2S_CatWalk_Rank");
            run.AssertShown("ui_catwalkrank");
            Assert.Equal("12", run.Text("ui_catwalkrank", "m_SelfRankValue"));
            Assert.Equal("Rose", run.Text("ui_catwalkrank", "m_WrapContentHelper/0/m_PlayerName"));
            Assert.Equal("30", run.Text("ui_catwalkrank", "m_WrapContentHelper/0/m_rankValue"));
        }

        [Fact]
        public void CasualBattle_TeamModeMatchAndSong_DancedOverTheBattleConnectionToTheSettlement()
        {
            var run = new PlayerRun("world.replies", "spirits.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "wait 1\n" +
                "click ui_world m_BRBtnCtrl/m_BtnChallenge\n" +
                "wait 3\n" +
                "click ui_bulim_gather mainItemArray0\n" +
                "wait 2\n" +
                "click ui_casual_battle m_BtnSingle\n" +
                "wait 2\n" +
                "click ui_casual_battle_role m_BtnStart\n" +
                "wait 1\n" +
                "click ui_casual_battle_mode 1\n" +
                "wait 1\n" +
                "click ui_casual_battle_mode m_BtnStart\n" +
                "wait 10\n" +
                "show\n" +
                "click ui_match_moderadomchoose m_Root_Music/m_MusicPrefab(Clone)/m_Sprite_BG\n" +
                "click ui_match_moderadomchoose m_Btn_BanClick\n" +
                // The short song's four bubbles (as in DanceTests), the first 15.47 s after the ban.
                "wait 15.47\n" +
                "key F\nwait 0.95\nkey J\nwait 0.95\nkey F\nwait 0.95\nkey J\nwait 0.95\n" +
                "wait 8\n" +
                "show\n");
            run.AssertSent("MSG_C2S_PVP_CreateTeam");
            // The mode children are named by their index (ui_prefabs.txt): "1" adds Audition to Bubble.
            Assert.DoesNotContain("FormatException", run.Output);
            run.AssertSent("MSG_C2S_PVP_StartMatch");
            run.AssertSent("MSG_C2S_PVP_SelectMusic");
            run.AssertSent("MSG_C2S_PVP_EnterRoom");
            // The room's battle port is this server's: the login and the dance go over it.
            Assert.Contains(run.Server.Received, r => r == "pvp MSG_C2P_PVP_GameLogin");
            Assert.Contains(run.Server.Received, r => r == "pvp MSG_C2P_PVP_WaitToStart");
            Assert.Contains(run.Server.Received, r => r == "pvp MSG_C2P_PVP_SyncRoundScore");
            Assert.Contains(run.Server.Received, r => r == "pvp MSG_C2P_PVP_WaitToEnd");
            Assert.Equal(4, System.Text.RegularExpressions.Regex.Matches(run.Output, "curSingleeNoteJudgeLevel Perfect").Count);
            // The battle server echoes the round's mark (spirits.replies: the role and mark sent): the own head shows it.
            Assert.Contains("label m_CommonCtrl/roleHeads0/lbl_Score: 100", run.Output);
            // GameFinish and the results: the settlement shows both dancers.
            run.AssertShown("ui_casual_battle_settlement");
            Assert.Equal("Dancer", run.Text("ui_casual_battle_settlement", "m_DancersArray0/m_NameLbl"));
            Assert.Equal("4200", run.Text("ui_casual_battle_settlement", "m_DancersArray0/m_ScoreLbl"));
            Assert.Equal("Rose", run.Text("ui_casual_battle_settlement", "m_DancersArray1/m_NameLbl"));
            run.AssertSent("Msg_C2S_PVP_DissRoom");
        }
    }
}
