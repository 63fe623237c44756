using System.Linq;
using System.Text;
using Xunit;

namespace Game.Tests
{
    /// <summary>The dance hall's and the dance room's other jobs, with stubs/GameServer/dance.replies.</summary>
    public class DanceRoomTests
    {
        const string OpenDanceHall =
            "click ui_world_map UI_Panel/Names/DanceHall/Sprite\n" +
            "wait 2\n";

        /// <summary>The bodies of the frames of a type that the server got, in order.</summary>
        static byte[][] Bodies(PlayerRun run, string type) =>
            run.Server.Frames.Where(f => f.Key == type).Select(f => f.Value).ToArray();

        [Fact]
        public void DanceHall_SearchByNumber_ModeFilter_JoinFromTheListAndByQuickJoin_YachtTabRefusals()
        {
            var run = new PlayerRun("world.replies", "dance.replies");
            run.Run(PlayerRun.EnterWorld + OpenDanceHall +
                // The yacht tab: no room of mine and no invites (each a message box).
                "click ui_select_room tagManager/m_TagArray2.m_Cell/2\n" +
                "wait 2\n" +
                "click ui_select_room m_MyRoomBtn\n" +
                "wait 1\n" +
                "show\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "click ui_select_room m_MyInviteBtn\n" +
                "wait 2\n" +
                "show\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                // Back on the rooms tab: the bubble mode's rooms, then a search (an empty entry and a
                // non-number refused) and the room's number.
                "click ui_select_room tagManager/m_TagArray0.m_Cell/0\n" +
                "wait 2\n" +
                "click ui_select_room 1\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_select_room m_FindBtn\n" +
                "click ui_select_room searchRoomCtrl/okBtn\n" +
                "type ui_select_room searchRoomCtrl/input 1O5\n" +
                "click ui_select_room searchRoomCtrl/okBtn\n" +
                "wait 1\n" +
                "type ui_select_room searchRoomCtrl/input 105\n" +
                "click ui_select_room searchRoomCtrl/okBtn\n" +
                "wait 3\n" +
                "show\n" +
                // Leave (confirmed): the dance hall opens again; join from its list, leave, quick join.
                "click ui_waite_room m_CloseBtn\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 5\n" +
                "click ui_select_room m_SimpRoomItemArray0/m_RoomBg\n" +
                "wait 3\n" +
                "click ui_waite_room m_CloseBtn\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 5\n" +
                "show\n" +
                "click ui_select_room m_QuickJoin\n" +
                "wait 3\n" +
                "show\n");
            Assert.Contains("label m_Content: [3C7ACF]您还没有房间，快去创建一个吧[-]", run.Output);
            Assert.Contains("label m_Content: [3C7ACF]您还没有收到邀请哦[-]", run.Output);
            run.AssertSent("MSG_C2S_Party_InviteList");
            // The mode filter: the list asked again for bubble rooms (page, all, mode).
            Assert.Contains("label m_AllModeContent: 泡泡模式", run.Output);
            Assert.Contains(Bodies(run, "MSG_C2S_GetRoomList"), b => b.Length >= 7 && b[3] == 1);
            // The empty and the mistyped number were refused; the number entered room 105.
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(run.Output, "tip: InputCorrectRoomNum").Count);
            var entered = Bodies(run, "MSG_C2S_EnterRoom");
            Assert.Equal(2, entered.Length);
            Assert.Equal(105u, System.BitConverter.ToUInt32(entered[0], 0));
            Assert.Equal(101u, System.BitConverter.ToUInt32(entered[1], 0));
            Assert.Equal(2, run.Received.Count(r => r == "MSG_C2S_QuitRoom"));
            run.AssertSent("MSG_C2S_QuickEnterRoom");
            run.AssertShown("ui_waite_room");
            Assert.Contains("105 Evening Glide", run.Text("ui_waite_room", "m_labelRoomInfo"));
        }

        /// <summary>A created room's song started (the short song's bubbles at 12.35 s and on, as in DanceTests).</summary>
        const string CreateAndStart =
            "click ui_select_room m_CreateRoomBtn\n" +
            "click ui_create_room m_MakeSureBtn\n" +
            "wait 3\n" +
            "click ui_waite_room startGameSpr\n" +
            "wait 4\n";

        [Fact]
        public void Dance_QuitMidSongBackToTheRoom_SettlementGoesBackToTheRoom_TwoDancersCannotQuit()
        {
            // Alone in the room (dance-solo.replies): the back button quits the song, confirmed.
            var run = new PlayerRun("world.replies", "dance.replies", "dance-solo.replies");
            run.Run(PlayerRun.EnterWorld + OpenDanceHall + CreateAndStart +
                "wait 8.35\n" +
                "key F\n" +
                "wait 0.95\n" +
                "click ui_dance m_btnBack\n" +
                "wait 1\n" +
                "show\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 4\n" +
                "show\n" +
                // Again, to the settlement, and back from it.
                "click ui_waite_room startGameSpr\n" +
                "wait 4\n" +
                "wait 8.35\n" +
                "key F\nwait 0.95\nkey J\nwait 0.95\nkey F\nwait 0.95\nkey J\nwait 0.95\n" +
                "wait 6\n" +
                "show\n" +
                "click ui_settlement m_GoBackBtn\n" +
                "wait 4\n" +
                "show\n");
            Assert.Contains("label m_Content: [3C7ACF]All_EscPressed[-]", run.Output);
            Assert.Equal(1, run.Received.Count(r => r == "MSG_C2S_QuitHalfway"));
            // The quit song sends no end: the one WaitToEnd is the second song's.
            Assert.Equal(2, run.Received.Count(r => r == "MSG_C2S_RequestToStart"));
            Assert.Equal(1, run.Received.Count(r => r == "MSG_C2S_WaitToEnd"));
            Assert.Contains("window ui_settlement", run.Output);
            run.AssertShown("ui_waite_room");
            Assert.Contains("106 Solo Steps", run.Text("ui_waite_room", "m_labelRoomInfo"));

            // With Ann dancing too, the back button is hidden: nothing is quit.
            var two = new PlayerRun("world.replies", "dance.replies");
            two.Run(PlayerRun.EnterWorld + OpenDanceHall + CreateAndStart +
                "wait 6\n" +
                "click ui_dance m_btnBack\n" +
                "wait 1\n");
            Assert.Contains("not active: ui_dance m_btnBack", two.Output);
            two.AssertNotSent("MSG_C2S_QuitHalfway");
        }

        [Fact]
        public void WaitingRoom_AGuestReadiesAndCancels_TurnsAudience_HostOnlySettingsAndInvitesRefused()
        {
            // Ann's room (dance-guest.replies), joined from the list: the guest is made ready on entry
            // (the auto-prepare setting), cancels and readies again, then joins the audience.
            var run = new PlayerRun("world.replies", "dance.replies", "dance-guest.replies");
            run.Run(PlayerRun.EnterWorld + OpenDanceHall +
                "click ui_select_room m_SimpRoomItemArray0/m_RoomBg\n" +
                "wait 3\n" +
                "click ui_waite_room m_SetRoomBtn\n" +
                "click ui_waite_room objInviteFrinedBtn\n" +
                "click ui_waite_room startGameSpr\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_waite_room startGameSpr\n" +
                "wait 1\n" +
                "click ui_waite_room GuestsRoot/changeGuestsToggle\n" +
                "wait 1\n" +
                "click ui_waite_room btnJoin\n" +
                "wait 1\n" +
                "show\n");
            // Only the host sets the room or invites: a tip each, nothing sent.
            Assert.Contains("tip: Custom.41", run.Output);
            Assert.Contains("tip: UnHostCantOperate", run.Output);
            run.AssertNotSent("MSG_C2S_GetInviteeList");
            run.AssertNotSent("MSG_C2S_ChangeDanceInfo");
            // Ready on entry (2), cancelled (1: the button offers ready), ready again (2).
            var states = Bodies(run, "MSG_C2S_ChangeRoomRoleState").Select(b => b[0]).ToArray();
            Assert.Equal(new byte[] { 2, 1, 2 }, states);
            Assert.Contains("label startLbl: RoomReady", run.Output);
            // To the audience (not a dancer): the player moves to audience seat 4.
            Assert.Equal(0, Bodies(run, "MSG_C2S_ChangeRoomRoleType").Single()[0]);
            Assert.Equal("Dancer", run.Text("ui_waite_room", "playerListItemArray4/m_RoleName"));
            Assert.Equal("加入旁观", run.Text("ui_waite_room", "lblJoin"));
        }

        [Fact]
        public void WaitingRoom_TheHostSetsModeSongAndName_InvitesAPlayer_OpensTheQuickEntries()
        {
            var run = new PlayerRun("world.replies", "dance.replies");
            run.Run(PlayerRun.EnterWorld + OpenDanceHall +
                "click ui_select_room m_CreateRoomBtn\n" +
                "click ui_create_room m_MakeSureBtn\n" +
                "wait 3\n" +
                // The settings: the next mode (audition), its song (the long song), confirmed.
                "click ui_waite_room m_SetRoomBtn\n" +
                "wait 2\n" +
                "click ui_set_room m_ModelLeftBtnSpr\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_set_room m_UIWrapContentHelper/1/m_ArrayItem0/m_IconTex\n" +
                "click ui_set_room m_ConfirmBtn\n" +
                "wait 2\n" +
                // The name: a sensitive word refused, then a new one.
                "click ui_waite_room m_SetRoomBtn\n" +
                "wait 1\n" +
                "click ui_set_room m_RoomNameBg\n" +
                "type ui_set_roominfo m_NameInput badword\n" +
                "click ui_set_roominfo m_ConformBtn\n" +
                "type ui_set_roominfo m_NameInput Moon Hall\n" +
                "click ui_set_roominfo m_ConformBtn\n" +
                "wait 2\n" +
                "click ui_set_room m_CloseBtn\n" +
                // The invite: nobody ticked sends nothing; Lily ticked is invited.
                "click ui_waite_room objInviteFrinedBtn\n" +
                "wait 2\n" +
                "click ui_invite_friends btnConfirm\n" +
                "click ui_invite_friends cellContent/0/checkBox\n" +
                "click ui_invite_friends btnConfirm\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_invite_friends btnClose\n" +
                "click ui_waite_room functionSelectObj\n" +
                "wait 2\n" +
                "show\n");
            Assert.Contains("label m_UIWrapContentHelper/1/m_ArrayItem0/m_SongNameLbl: Long Song-Test Band", run.Output);
            // ChangeDanceInfo: team type, then scene, level, mode 2 (audition), song 2.
            var info = Bodies(run, "MSG_C2S_ChangeDanceInfo").Single();
            Assert.Equal(2, info[6]);
            Assert.Equal(2u, System.BitConverter.ToUInt32(info, 7));
            Assert.Contains("劲舞模式", run.Text("ui_waite_room", "m_labelRoomInfo"));
            Assert.Equal("Long Song", run.Text("ui_waite_room", "m_SongName"));
            Assert.Contains("tip: ContainSensitiveWords", run.Output);
            Assert.Equal("Moon Hall", Encoding.UTF8.GetString(Bodies(run, "MSG_C2S_ChangeRoomInfo").Single(), 2, 9));
            Assert.Contains("105 Moon Hall", run.Text("ui_waite_room", "m_labelRoomInfo"));
            run.AssertSent("MSG_C2S_GetInviteeList");
            Assert.Contains("label cellContent/0/nameLbl: Lily", run.Output);
            var invited = Bodies(run, "MSG_C2S_InvitePlayer").Single();
            // InvitePlayer: invite type, count 1, Lily's role.
            Assert.Equal(1, System.BitConverter.ToUInt16(invited, 1));
            Assert.Equal(20002u, System.BitConverter.ToUInt32(invited, 3));
            // The room's quick entries (ClientRoom.GetRoomQuickEnterList).
            run.AssertShown("ui_quick_enter");
            Assert.Equal("s_godbless", run.Text("ui_quick_enter", "itemGrid/GodBless/lblName"));
        }

        [Fact]
        public void DanceBallRoom_QuickChatAsksForASong_InviteList_TheSongWindowsStars()
        {
            // The ball room (dance-ball.replies, as DanceModeTests' dance ball run opens it).
            var run = new PlayerRun("world.replies", "dance.replies", "groups.replies", "dance-ball.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map danceBall\n" +
                "wait 4\n" +
                "click ui_dance_ball_waitroom m_BtnEntry\n" +
                "wait 6\n" +
                // Quick chat: one star, the ball song, sent on the ball's invite channel.
                "click ui_dance_ball_room btnQuickChat\n" +
                "wait 2\n" +
                "click ui_dance_ball_quick_chat diffGrid/cellDiff#1/selectBg\n" +
                "click ui_dance_ball_quick_chat songContentHelper/1/click\n" +
                "click ui_dance_ball_quick_chat btnSend\n" +
                "wait 1\n" +
                "click ui_dance_ball_quick_chat btnClose\n" +
                "click ui_dance_ball_room btnInvite\n" +
                "wait 2\n" +
                "show\n" +
                // The host NPC invited: the song window; two stars (t_ball_constant), no 2-star song.
                "click ui_dance_ball_room m_TouchArea 886 339\n" +
                "wait 3\n" +
                "click ui_npc_dialog m_grid/17\n" +
                "wait 8\n" +
                "click ui_dance_ball_music diffGrid/cellDiff#1/2\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_dance_ball_music btnConfirm\n" +
                "click ui_dance_ball_music diffGrid/cellDiff/1\n" +
                "wait 1\n" +
                "show\n");
            var chat = Bodies(run, "MSG_C2S_CHAT").Single();
            Assert.Contains("Ball Song", Encoding.UTF8.GetString(chat));
            run.AssertShown("ui_dance_ball_invite");
            Assert.Contains("tip: 您还未选择任何乐曲", run.Output);
            run.AssertNotSent("MSG_C2S_DanceParty_SelectMusic");
            Assert.Equal("Ball Song", run.Text("ui_dance_ball_music", "contentHelper/0/lblMusicName"));
        }

        [Fact]
        public void PeakMatch_RankListOfTheFirstSong_AnotherSongAsksForItsOwn()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "dance-peak.replies");
            run.Run(PlayerRun.EnterWorld + OpenDanceHall +
                "click ui_select_room peakMatchBtn\n" +
                "wait 2\n" +
                "show\n" +
                // The song already chosen asks for nothing; the contest's second song asks for its list.
                "click ui_peak_match m_GridMusic/m_MusicItem\n" +
                "click ui_peak_match m_GridMusic/m_MusicItem#1\n" +
                "wait 2\n" +
                "show\n");
            // Entered by the hall's button, the first song (t_summit_duel: 1, then 2) is chosen.
            var asked = Bodies(run, "MSG_C2S_SummitDuel_GetMusicRankData").Select(b => System.BitConverter.ToUInt32(b, 0)).ToArray();
            Assert.Equal(new uint[] { 1, 2 }, asked);
            Assert.Contains("label m_GridMusic/m_MusicItem/m_UILabelName: Long Song", run.Output);
            Assert.Equal("Rose", run.Text("ui_peak_match", "m_TopOne/m_UILabelName"));
            Assert.Equal("3000", run.Text("ui_peak_match", "m_TopThree/m_UILabelScore"));
            Assert.Equal("Dancer", run.Text("ui_peak_match", "m_ContentHelper/0/m_UILabelName"));
            Assert.Equal("4", run.Text("ui_peak_match", "m_LabelSelfRank"));
        }
    }
}
