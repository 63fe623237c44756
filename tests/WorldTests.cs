using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Role creation and the world, with stubs/GameServer/world.replies (and each job's own file).</summary>
    public class WorldTests
    {
        private const string Login =
            "wait 5\n" +
            "type ui_login m_InputLoginAccount tester2\n" +
            "type ui_login m_InputLoginPassword secret2\n" +
            "click ui_login m_BtnLogin\n";

        [Fact]
        public void CreateRole_EmptyNameAndANameOver12CharactersAreRefused_ThenANameEntersTheWorld()
        {
            var run = new PlayerRun("world.replies");
            run.Run("wait 5\n" +
                "type ui_login m_InputLoginAccount tester1\n" +
                "type ui_login m_InputLoginPassword secret1\n" +
                "click ui_login m_BtnLogin\n" +
                "wait 3\n" +
                "type ui_create_role_new m_InputName\n" +
                "click ui_create_role_new m_BtnSure\n" +
                "wait 1\n" +
                "type ui_create_role_new m_InputName Marisolstarry\n" +
                "click ui_create_role_new m_BtnSure\n" +
                "wait 1\n" +
                "show\n" +
                "type ui_create_role_new m_InputName Marisoldance\n" +
                "click ui_create_role_new m_BtnSure\n" +
                "wait 5\n" +
                "show\n");
            Assert.Contains("tip: " + Localization.Get("CreateRole_EmptyNick"), run.Output);
            // 13 characters are refused before anything is sent; 12 are taken.
            Assert.Contains("tip: " + Localization.Get("昵称过长"), run.Output);
            run.AssertSent("MSG_C2S_CreateRole");
            Assert.Single(run.Received, "MSG_C2S_CreateRole");
            run.AssertShown("ui_world");
            run.AssertShown("ui_world_map");
            run.AssertShown("ui_world_simp_task");
            Assert.Equal("Marisoldance", run.Text("ui_world", "m_Label_Name"));
            Assert.Equal("12", run.Text("ui_world", "m_Label_Level"));
            Assert.Equal("5000", run.Text("ui_world", "panel_1/UI_CommonCurrency/m_Label_Gold"));
        }

        [Fact]
        public void ReturningRole_GoesStraightToTheWorld()
        {
            var run = new PlayerRun("world.replies", "returning.replies");
            run.Run(Login + "wait 6\nshow\n");
            run.AssertNotSent("MSG_C2S_CreateRole");
            run.AssertShown("ui_world");
            run.AssertShown("ui_world_map");
            Assert.Equal("Veteran", run.Text("ui_world", "m_Label_Name"));
            Assert.Equal("20", run.Text("ui_world", "m_Label_Level"));
            Assert.Equal("8000", run.Text("ui_world", "panel_1/UI_CommonCurrency/m_Label_Gold"));
        }

        [Fact]
        public void EnteringTheWorld_SendsItsRequests_AndShowsTheCurrentLine_WithoutAGuideForAFinishedRole()
        {
            var run = new PlayerRun("world.replies");
            run.Run(PlayerRun.EnterWorld + "wait 2\nshow\n");
            foreach (string request in new[] { "MSG_Account_C2S_GetGameServersInfo", "MSG_C2S_GetRoleSpriteTeamInfo", "MSG_C2S_GetActivityEgg" })
                run.AssertSent(request);
            Assert.Equal("02", run.Text("ui_world", "m_labelCurrentLine"));
            // The role's guide record is inside module 1, whose break rule skips it: no guide step runs.
            run.AssertNotSent("GameMsg_C2S_NewPlayerGuide");
        }

        [Fact]
        public void LineChange_TheCurrentLineIsRefused_AnotherLineSwitches()
        {
            var run = new PlayerRun("world.replies", "moving.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnChangeLine\n" +
                "wait 2\n" +
                // the current line (2, preselected) is refused; then the first line is picked
                "click ui_change_line m_btnConfirm\n" +
                "wait 1\n" +
                "click ui_change_line m_grid/m_template\n" +
                "click ui_change_line m_btnConfirm\n" +
                "wait 3\n" +
                "show\n");
            Assert.Single(run.Received, "MSG_C2S_SwitchLine");
            Assert.Contains("tip: " + Localization.Get("切线成功！"), run.Output);
            // The new line sent the role's data again and the window closed.
            Assert.Equal(2, run.Received.Count(r => r == "MSG_C2S_GetChargeInfo"));
            Assert.DoesNotContain("window ui_change_line ", run.LastShow);
        }

        [Fact]
        public void WorldMapBuilding_OpensTheManor_RoomChange_TheCurrentRoomIsRefused_AnotherRoomSwitches()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies", "moving.replies");
            run.Run(PlayerRun.EnterWorld +
                // a group member's tap on the dance group building enters the group's manor
                "click ui_world_map UI_Panel/Names/DanceRegiment/Sprite\n" +
                "wait 8\n" +
                "show\n" +
                "click ui_dance_regiment btnChangeRoom\n" +
                "wait 3\n" +
                "show\n" +
                // the current room (preselected) is refused; then the second room is picked
                "click ui_change_room btnOK\n" +
                "wait 1\n" +
                "click ui_change_room m_WrapContentHelp/1\n" +
                "click ui_change_room btnOK\n" +
                "wait 8\n" +
                "show\n");
            run.AssertSent("MSG_C2S_QuickEnterRoom");
            string[] shows = run.Output.Split("> show");
            Assert.Contains("window ui_dance_regiment ", shows[1]);
            Assert.Contains("label lblRoomID: 7001", shows[1]);
            Assert.Contains("window ui_change_room ", shows[2]);
            Assert.Contains("label m_WrapContentHelp/1/m_labelName: " + string.Format(Localization.Get("房间{0}"), 7002), shows[2]);
            Assert.Contains("tip: " + Localization.Get("您已在当前房间！"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_SwitchRoom");
            // The switch left the manor's room 7001 for room 7002.
            run.AssertShown("ui_dance_regiment");
            Assert.Equal("7002", run.Text("ui_dance_regiment", "lblRoomID"));
        }

        [Fact]
        public void Settings_TheSettingsTabIsChosen_BgmVolumeChangesAndHidingVipIsSentOncePerFiveSeconds()
        {
            const string settings = "m_TagManager/m_TagArray5.m_Panel/m_SettingBase/";
            var run = new PlayerRun("world.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\n" +
                "wait 3\n" +
                "show\n" +
                // the settings tab (the sixth of the tab strip) shows the settings panel
                "click ui_personal_info_new m_TagManager/m_TagArray5.m_Cell/5\n" +
                "wait 6\n" +
                "click ui_personal_info_new " + settings + "m_Button_Reduce_1\n" +
                "click ui_personal_info_new " + settings + "toggleO4\n" +
                "wait 1\n" +
                "click ui_personal_info_new " + settings + "toggleO4\n" +
                "wait 1\n" +
                "show\n");
            // Before the tab is chosen, the window opens on its info tab: no settings show.
            int tabClick = run.Output.IndexOf("> click ui_personal_info_new m_TagManager", System.StringComparison.Ordinal);
            Assert.DoesNotContain(settings, run.Output.Substring(0, tabClick));
            run.AssertShown("ui_personal_info_new");
            // The BGM slider stepped down one percent and its label shows the new volume.
            float volume = float.Parse(run.Text("ui_personal_info_new", settings + "m_Label_1"), System.Globalization.CultureInfo.InvariantCulture);
            Assert.InRange(volume, 0f, 99f);
            Assert.Single(run.Received, "MSG_C2S_SetHideVIP");
            Assert.Contains("tip: " + Localization.Get("您的操作太频繁了，请稍后再试！"), run.Output);
            // The tab's beat adjust repeats its metronome beat every half of the clip's length.
            Assert.DoesNotContain("Invoke repeat rate", run.Output);
        }

        [Fact]
        public void MusicPlayer_ListsTheSongsAndPlaysTheOneClicked()
        {
            var run = new PlayerRun("world.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_chat_ctrl m_BtnOpenMusicBox\n" +
                "wait 3\n" +
                "click ui_music_player wrapContentHelper/1/m_ArrayItem0/m_IconTex\n" +
                "wait 3\n" +
                "show\n");
            run.AssertShown("ui_music_player");
            Assert.Equal("Morning Walk-Plain Band", run.Text("ui_music_player", "wrapContentHelper/0/m_ArrayItem0/m_SongNameLbl"));
            Assert.Equal("Evening Breeze", run.Text("ui_music_player", "songNameLbl"));
            Assert.EndsWith("/03:00", run.Text("ui_music_player", "songTimeLbl"));
            Assert.NotEqual("00:00/03:00", run.Text("ui_music_player", "songTimeLbl"));
            Assert.Equal("Evening Breeze", run.Text("ui_world_chat_ctrl", "m_labelCurMusicName"));
        }

        [Fact]
        public void NoviceGuide_ANewRoleChoosesTheGuide_AClickMovesItOn_SkipAsksTheServer()
        {
            var run = new PlayerRun("world.replies", "guide.replies");
            run.Run(PlayerRun.EnterWorld + "wait 3\nshow\n" +
                "click ui_novice_select_guide m_BtnSelectNewPlayer\n" +
                "wait 3\nshow\n" +
                "click ui_novice_guide m_buttonFullScreen\n" +
                "wait 2\nshow\n" +
                "click ui_novice_guide BtnSkip\n" +
                "wait 2\nshow\n");
            // No progress and the Guide switch: the new/old player choice shows first.
            string[] shows = run.Output.Split("> show");
            Assert.Contains("window ui_novice_select_guide ", shows[1]);
            // The first step of t_novice_guide_config shows its text; a click moves on to the second
            // (each step saved with GameMsg_C2S_NewPlayerGuide); skip asks the server, which names
            // the step skipped up to, and the guide goes on after it.
            Assert.Contains("label m_labelContent: [000000FF]Welcome to the city! Tap anywhere to go on.", shows[2]);
            Assert.Contains("label m_labelContent: [000000FF]The dance hall is where rooms open.", shows[3]);
            Assert.Equal("[000000FF]Your profile holds your settings.", run.Text("ui_novice_guide", "m_labelContent"));
            Assert.True(run.Received.Count(r => r == "GameMsg_C2S_NewPlayerGuide") >= 3);
            Assert.Single(run.Received, "MSG_C2S_SkipGuide");
            Assert.DoesNotContain("Guider.PlayAction", run.Output);
        }

        [Fact]
        public void AntiAddiction_TheServersNoticeShowsItsMessageBoxInTheWorld()
        {
            var run = new PlayerRun("world.replies", "antiaddiction.replies");
            run.Run(PlayerRun.EnterWorld + "wait 2\nshow\n");
            Assert.Contains("Message Type = 513,GameMsg_Server_AntiIndulgence", run.Output);
            run.AssertShown("ui_world");
            // Its message box shows the notice's text (keyed by the error id; no table here gives
            // it a translation, so the key shows).
            run.AssertShown("UI_MessageBoxWnd");
            Assert.Contains("1201", run.Text("UI_MessageBoxWnd", "m_Content"));
        }
    }
}
