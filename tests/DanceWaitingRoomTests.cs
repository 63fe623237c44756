using System.Linq;
using System.Text;
using Xunit;

namespace Game.Tests
{
    /// <summary>The waiting room's jobs as a guest and as the host, with stubs/GameServer/dance.replies.</summary>
    public class DanceWaitingRoomTests
    {
        const string OpenDanceHall =
            "click ui_world_map UI_Panel/Names/DanceHall/Sprite\n" +
            "wait 2\n";

        /// <summary>The bodies of the frames of a type that the server got, in order.</summary>
        static byte[][] Bodies(PlayerRun run, string type) =>
            run.Server.Frames.Where(f => f.Key == type).Select(f => f.Value).ToArray();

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
            Assert.Contains("tip: 只有房主才能设置房间", run.Output);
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
            Assert.Contains("tip: 含有敏感词：badword", run.Output);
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
        public void WaitingRoom_AnAudienceGuestJoinsTheDancers()
        {
            // Ann's room joined in its audience (dance-audience.replies): the join-dancers button.
            var run = new PlayerRun("world.replies", "dance.replies", "dance-guest.replies", "dance-audience.replies");
            run.Run(PlayerRun.EnterWorld + OpenDanceHall +
                "click ui_select_room m_SimpRoomItemArray0/m_RoomBg\n" +
                "wait 3\n" +
                "show\n" +
                "click ui_waite_room m_BtnJoinDancer\n" +
                "wait 1\n" +
                "show\n");
            Assert.Contains("label playerListItemArray4/m_RoleName: Dancer", run.Output);
            // ChangeRoomRoleType to a dancer (1): the player moves to seat 1 and may ready.
            Assert.Equal(1, Bodies(run, "MSG_C2S_ChangeRoomRoleType").Single()[0]);
            Assert.Equal("Dancer", run.Text("ui_waite_room", "playerListItemArray1/m_RoleName"));
            Assert.Equal("RoomReady", run.Text("ui_waite_room", "startLbl"));
        }
    }
}
