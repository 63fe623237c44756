using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Personal info jobs (the settings tab, the group voice), each through the player.</summary>
    public class SettingsAndVoiceJobTests
    {
        [Fact]
        public void Settings_AutoPrepareOff_AGuestIsNotMadeReadyOnEntry_OnlyTheButtonReadies()
        {
            const string settings = "m_TagManager/m_TagArray5.m_Panel/m_SettingBase/";
            var run = new PlayerRun("world.replies", "dance.replies", "dance-guest.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\n" +
                "wait 3\n" +
                "click ui_personal_info_new m_TagManager/m_TagArray5.m_Cell/5\n" +
                "wait 2\n" +
                // Auto-prepare, the lowest quality, the current channel, invitations and love letters (kept on the device).
                "click ui_personal_info_new " + settings + "toggleO2\n" +
                "click ui_personal_info_new " + settings + "toggle0\n" +
                "click ui_personal_info_new " + settings + "toggleA1\n" +
                "click ui_personal_info_new " + settings + "toggleO1\n" +
                "click ui_personal_info_new " + settings + "toggleO5\n" +
                "wait 1\n" +
                "click ui_personal_info_new m_BtnClose\n" +
                "wait 1\n" +
                "click ui_world_map UI_Panel/Names/DanceHall/Sprite\n" +
                "wait 2\n" +
                "click ui_select_room m_SimpRoomItemArray0/m_RoomBg\n" +
                "wait 3\n" +
                "show\n" +
                "click ui_waite_room startGameSpr\n" +
                "wait 1\n" +
                "show\n");
            Assert.DoesNotContain("Exception", run.Output);
            // With auto-prepare off, Ann's room is entered waiting (the button offers ready) ...
            string[] shows = run.Output.Split("> show");
            Assert.Contains("label startLbl: RoomReady\n", shows[1]);
            // ... and the one ready sent is the button's (2).
            Assert.Equal(new byte[] { 2 }, run.Server.Frames.Where(f => f.Key == "MSG_C2S_ChangeRoomRoleState").Select(f => f.Value[0]).ToArray());
            Assert.Contains("label startLbl: WaitRoom_Cancel\n", shows[2]);
        }

        [Fact]
        public void Voice_TheGroupVoiceOutsideAGroupTipsToJoin_HiddenInTheChatWindowAndInARoom_NothingSent()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "social.replies");
            run.Run(PlayerRun.EnterWorld +
                "press ui_world_chat_ctrl worldUnionNode/m_BtnVoicUnion 2\n" +
                "wait 1\n" +
                "press ui_world_chat_ctrl worldUnionNode/m_BtnVoiceWorld 2\n" +
                "wait 1\n" +
                "click ui_world_chat_ctrl m_ThBG\n" +
                "wait 2\n" +
                "click ui_chat m_ChannelCheckBox0\n" +
                "wait 1\n" +
                "click ui_chat m_startVoice\n" +
                "press ui_chat m_enterVoice 2\n" +
                "wait 1\n" +
                // In a room the chat bar shows the speaker and microphone in place of the voice buttons.
                "click ui_chat m_BtnClose\n" +
                "wait 1\n" +
                "click ui_world_map UI_Panel/Names/DanceHall/Sprite\n" +
                "wait 2\n" +
                "click ui_select_room m_CreateRoomBtn\n" +
                "click ui_create_room m_MakeSureBtn\n" +
                "wait 3\n" +
                "click ui_world_chat_ctrl voiceCtrlNode/m_Mic\n" +
                "click ui_world_chat_ctrl voiceCtrlNode/m_SPK\n" +
                "press ui_world_chat_ctrl worldUnionNode/m_BtnVoicUnion 2\n" +
                "wait 1\n");
            Assert.DoesNotContain("Exception", run.Output);
            // Not in a dance group: its voice button tells the player to join one (once, on release); in the
            // room it is hidden, the speaker and microphone shown (they change only their sprites).
            Assert.Single(run.Output.Split('\n'), l => l == "tip: DanceGroup_Join");
            // The chat window hides both voice buttons on every tab: neither can be reached.
            Assert.Contains("not active: ui_chat m_startVoice", run.Output);
            Assert.Contains("not active: ui_chat m_enterVoice", run.Output);
            Assert.Contains("not active: ui_world_chat_ctrl worldUnionNode/m_BtnVoicUnion", run.Output);
            Assert.DoesNotContain("not active: ui_world_chat_ctrl voiceCtrlNode/m_Mic", run.Output);
            Assert.DoesNotContain("no such object", run.Output);
            run.AssertNotSent("MSG_C2S_CHAT");
        }

        [Fact]
        public void Settings_LoveLettersOff_TheLetterAfterABreakUpIsCountedButItsIconStaysHidden()
        {
            // The break-up's code: a first run reads it off the window (the same lines give the same code).
            const string breakUp = PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\n" +
                "wait 3\n" +
                "click ui_personal_info_new m_TagManager/m_TagArray5.m_Cell/5\n" +
                "wait 2\n" +
                "click ui_personal_info_new m_TagManager/m_TagArray5.m_Panel/m_SettingBase/toggleO5\n" +
                "wait 1\n" +
                "click ui_personal_info_new m_UICoupleCtrl/m_coupleInfoRoot/m_breakUP\n" +
                "wait 1\n" +
                "type ui_confirm_break_up m_input XXXX\n" +
                "click ui_confirm_break_up m_button\n" +
                "show\n";
            var probe = new PlayerRun("world.replies", "couple.replies");
            probe.Run(breakUp);
            string code = probe.Text("ui_confirm_break_up", "m_labelCode").Replace("[b]", "");
            var run = new PlayerRun("world.replies", "couple.replies");
            run.Run(breakUp +
                "type ui_confirm_break_up m_input " + code + "\n" +
                "click ui_confirm_break_up m_button\n" +
                "wait 2\n" +
                "click ui_personal_info_new m_BtnClose\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_world_chat_ctrl m_BtnLoveLetter/m_icon\n" +
                "wait 1\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The partner's letter arrives and is counted, but with love letters off its icon is hidden.
            run.AssertSent("MSG_C2S_CoupleSeparateRequest");
            Assert.Equal("1", run.Text("ui_world_chat_ctrl", "m_BtnLoveLetter/m_labelCount"));
            Assert.Contains("not active: ui_world_chat_ctrl m_BtnLoveLetter/m_icon", run.Output);
            Assert.DoesNotContain("window ui_receive_love_letter", run.Output);
        }

        [Fact]
        public void Settings_InvitationsOff_AnInvitationThatShowedBeforeIsIgnored()
        {
            // social-invite.replies: Ann invites the player to her room each time she enters the dance hall.
            const string danceHall = "click ui_world_map UI_Panel/Names/DanceHall/Sprite\nwait 3\nshow\n";
            var run = new PlayerRun("world.replies", "dance.replies", "social-invite.replies");
            run.Run(PlayerRun.EnterWorld + danceHall +
                "click ui_response_invite btnCancel\n" +
                "wait 1\n" +
                "click ui_select_room m_CloseBtn\n" +
                "wait 2\n" +
                "click ui_world m_BtnPersonalInfo\n" +
                "wait 3\n" +
                "click ui_personal_info_new m_TagManager/m_TagArray5.m_Cell/5\n" +
                "wait 2\n" +
                "click ui_personal_info_new m_TagManager/m_TagArray5.m_Panel/m_SettingBase/toggleO1\n" +
                "wait 1\n" +
                "click ui_personal_info_new m_BtnClose\n" +
                "wait 1\n" +
                danceHall);
            Assert.DoesNotContain("Exception", run.Output);
            string[] shows = run.Output.Split("> show");
            // Invitations accepted (the fresh install's setting): her invitation asks.
            Assert.Contains("window ui_response_invite (UI_ResponseInviteWnd)\n  label lblContent: Ann邀请您进入房间101，是否接受？\n", shows[1]);
            // Turned off in the settings: the same invitation is dropped, nothing asks.
            Assert.Equal(2, run.Server.Frames.Count(f => f.Key == "MSG_C2S_EnterLobby"));
            string afterToggle = run.Output.Substring(run.Output.IndexOf("toggleO1", System.StringComparison.Ordinal));
            Assert.Contains("not accept invitation!", afterToggle);
            Assert.DoesNotContain("ui_response_invite", shows[2]);
        }
    }
}
