using System.Linq;
using System.Text;
using Xunit;

namespace Game.Tests
{
    /// <summary>The dance hall and quitting a song, with stubs/GameServer/dance.replies.</summary>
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
        public void DanceHall_YachtTabsTwoInvites_MyInvitesAgainAfterAStep_StartsAtTheFirst()
        {
            var run = new PlayerRun("world.replies");
            // Two birthday parties' invites (701 Rose's, 702 Lily's) for the yacht tab's my invites.
            string invites = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(invites, "on MSG_C2S_Party_InviteList\nreply MSG_S2C_Party_InviteListRes u16 2\n" +
                "  u32 701 u32 20001 u32 0 u32 0 u32 4000000000 u8 6 str \"Rose\"\n  u32 702 u32 20002 u32 0 u32 0 u32 4000000000 u8 6 str \"Lily\"\n");
            run.Server.LoadReplies(invites);
            System.IO.File.Delete(invites);
            const string again = "click ui_select_room m_MyInviteBtn\nwait 2\nclick ui_yacht_invitation m_RightArrow\nwait 1\n";
            run.Run(PlayerRun.EnterWorld + OpenDanceHall + "click ui_select_room tagManager/m_TagArray2.m_Cell/2\nwait 2\n" + again + again + "show\n");
            // Shown again on the first invite, the letter steps from it: the right arrow stays in the list.
            run.AssertShown("ui_yacht_invitation");
            Assert.DoesNotContain("Exception", run.Output);
        }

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
            Assert.Contains("106 一起来跳舞吧", run.Text("ui_waite_room", "m_labelRoomInfo"));

            // With Ann dancing too, the back button is hidden: nothing is quit.
            var two = new PlayerRun("world.replies", "dance.replies");
            two.Run(PlayerRun.EnterWorld + OpenDanceHall + CreateAndStart +
                "wait 6\n" +
                "click ui_dance m_btnBack\n" +
                "wait 1\n");
            Assert.Contains("not active: ui_dance m_btnBack", two.Output);
            two.AssertNotSent("MSG_C2S_QuitHalfway");
        }
    }
}
