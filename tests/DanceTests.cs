using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The dance rooms, with stubs/GameServer/dance.replies (and dance-fail.replies for the refusals).</summary>
    public class DanceTests
    {
        /// <summary>
        /// The lines that open the dance hall (ui_select_room) from the world: a tap on the dance
        /// hall building of the world map (WorldMapView.OpenBuilding(DanceHall)), which the world's
        /// own job brings.
        /// </summary>
        const string OpenDanceHall =
            "click ui_world_map DanceHall\n" +
            "wait 2\n";

        [Fact]
        public void DanceHall_ListsTheRooms_CreateShowsTheRoom_StartPreparesTheDance()
        {
            var run = new PlayerRun("world.replies", "dance.replies");
            run.Run(PlayerRun.EnterWorld + OpenDanceHall +
                "show\n" +
                "click ui_select_room m_CreateRoomBtn\n" +
                "wait 1\n" +
                "click ui_create_room m_MakeSureBtn\n" +
                "wait 6\n" +
                "show\n" +
                "click ui_waite_room startGameSpr\n" +
                "wait 3\n");
            run.AssertSent("MSG_C2S_EnterLobby");
            run.AssertSent("MSG_C2S_GetRoomList");
            Assert.Contains("label m_SimpRoomItemArray0/m_RoomName: Morning Steps", run.Output);
            run.AssertSent("MSG_C2S_CreateRoom");
            run.AssertShown("ui_room_common");
            run.AssertShown("ui_waite_room");
            Assert.Contains("105 Evening Glide", run.Text("ui_waite_room", "m_labelRoomInfo"));
            Assert.Equal("Dancer", run.Text("ui_waite_room", "playerListItemArray0/m_RoleName"));
            Assert.Equal("Ann", run.Text("ui_waite_room", "playerListItemArray1/m_RoleName"));
            // The host asks to start; MSG_S2C_Preparing starts the bubble dance, which reports its loading.
            run.AssertSent("MSG_C2S_RequestToStart");
            run.AssertNotSent("MSG_C2S_ChangeRoomRoleState");
            run.AssertSent("MSG_C2S_PreparingProgress");
        }

        [Fact]
        public void DanceHall_EmptyPasswordIsRefused_FailuresSendNothingMore()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "dance-fail.replies");
            run.Run(PlayerRun.EnterWorld + OpenDanceHall +
                "click ui_select_room m_SimpRoomItemArray0/m_RoomBg\n" +
                "wait 2\n" +
                "click ui_select_room m_UIRoomPwd/m_ConfirmBtn\n" +
                "wait 1\n" +
                "click ui_select_room m_QuickJoin\n" +
                "wait 2\n" +
                "show\n");
            // The room asks for its password; an empty one is refused before anything is sent.
            Assert.Single(run.Received, "MSG_C2S_EnterRoom");
            Assert.Contains("tip: " + Localization.Get("EEnterRoomRes_IncorrectPassword"), run.Output);
            run.AssertSent("MSG_C2S_QuickEnterRoom");
            Assert.DoesNotContain("window ui_waite_room", run.LastShow);
        }
    }
}
