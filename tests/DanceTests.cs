using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The dance rooms, with stubs/GameServer/dance.replies (and dance-fail.replies for the refusals).</summary>
    public class DanceTests
    {
        /// <summary>
        /// The lines that open the dance hall (ui_select_room) from the world: a tap on the dance
        /// hall's name plate on the world map (WorldMapView.OpenBuilding(DanceHall)).
        /// </summary>
        const string OpenDanceHall =
            "click ui_world_map UI_Panel/Names/DanceHall/Sprite\n" +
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

        /// <summary>
        /// From a created room to the end of the short song (assets/AssetData/Music/short_song_asset:
        /// four single bubbles a second apart, hit at 1 s, 2 s, 3 s and 4 s past 12.35 s after the
        /// start click), with the keys given; then the settlement.
        /// </summary>
        static string DanceBubble(string[] keys)
        {
            string lines = PlayerRun.EnterWorld + OpenDanceHall +
                "click ui_select_room m_CreateRoomBtn\n" +
                "click ui_create_room m_MakeSureBtn\n" +
                "wait 3\n" +
                "click ui_waite_room startGameSpr\n" +
                "wait 4\n" +
                "wait 8.35\n";
            foreach (string key in keys)
                lines += (key == null ? "" : "key " + key + "\n") + "wait 0.95\n";
            return lines + "show\n" + "wait 6\n" + "show\n";
        }

        [Fact]
        public void Bubble_KeysOnTheBeatScorePerfect_NoKeysMissEveryNote()
        {
            var run = new PlayerRun("world.replies", "dance.replies");
            run.Run(DanceBubble(new[] { "F", "J", "F", "J" }));
            run.AssertSent("MSG_C2S_WaitToStart");
            // Each typed key is judged against its bubble (the game logs each judgement): four perfects, combo 4.
            Assert.Equal(4, System.Text.RegularExpressions.Regex.Matches(run.Output, "curSingleeNoteJudgeLevel Perfect").Count);
            Assert.Contains("label combolvlObjs0/lblCombo: 4", run.Output);
            run.AssertSent("MSG_C2S_SyncRoundMark");
            run.AssertSent("MSG_C2S_WaitToEnd");
            run.AssertShown("ui_settlement");
            Assert.Equal("Dancer", run.Text("ui_settlement", "m_DancersArray0/m_NameLbl"));
            Assert.Equal("4200", run.Text("ui_settlement", "m_DancersArray0/m_ScoreLbl"));

            var none = new PlayerRun("world.replies", "dance.replies");
            none.Run(DanceBubble(new string[] { null, null, null, null }));
            // No key: no bubble is hit, the combo stays 0, and the song still ends.
            Assert.DoesNotContain("curSingleeNoteJudgeLevel Perfect", none.Output);
            Assert.Contains("label combolvlObjs0/lblCombo: 0", none.Output);
            none.AssertSent("MSG_C2S_SyncRoundMark");
            none.AssertSent("MSG_C2S_WaitToEnd");
            none.AssertShown("ui_settlement");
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
