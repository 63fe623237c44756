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
            // No name typed: the default name's text is sent.
            Assert.Contains("一起来跳舞吧", System.Text.Encoding.UTF8.GetString(run.Server.Frames.Single(f => f.Key == "MSG_C2S_CreateRoom").Value));
            run.AssertShown("ui_room_common");
            run.AssertShown("ui_waite_room");
            Assert.Contains("105 一起来跳舞吧", run.Text("ui_waite_room", "m_labelRoomInfo"));
            Assert.Equal("Dancer", run.Text("ui_waite_room", "playerListItemArray0/m_RoleName"));
            Assert.Equal("Ann", run.Text("ui_waite_room", "playerListItemArray1/m_RoleName"));
            // The host asks to start; MSG_S2C_Preparing starts the bubble dance, which reports its loading.
            run.AssertSent("MSG_C2S_RequestToStart");
            run.AssertNotSent("MSG_C2S_ChangeRoomRoleState");
            run.AssertSent("MSG_C2S_PreparingProgress");

            // A name of one's own: the name field tapped (which drops the default name), then typed.
            var own = new PlayerRun("world.replies", "dance.replies");
            own.Run(PlayerRun.EnterWorld + OpenDanceHall +
                "click ui_select_room m_CreateRoomBtn\n" +
                "click ui_create_room m_RoomName\n" +
                "type ui_create_room m_RoomName Rose Hall\n" +
                "click ui_create_room m_MakeSureBtn\n" +
                "wait 3\n");
            string sent = System.Text.Encoding.UTF8.GetString(own.Server.Frames.Single(f => f.Key == "MSG_C2S_CreateRoom").Value);
            Assert.Contains("Rose Hall", sent);
            Assert.DoesNotContain("一起来跳舞吧", sent);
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

        /// <summary>
        /// From a created room to the end of the long song in audition mode
        /// (assets/AssetData/Music/long_song_asset: at 60 BPM one group of one arrow, shown 4 s into
        /// the song, its beat judged at 8 s), with the keys given: the four arrows (a wrong one
        /// leaves the cursor, so the group's one arrow is hit whichever it is), then Space on the
        /// beat; then the settlement.
        /// </summary>
        static string DanceAudition(bool keys)
        {
            string lines = PlayerRun.EnterWorld + OpenDanceHall +
                "click ui_select_room m_CreateRoomBtn\n" +
                "click ui_create_room m_MakeSureBtn\n" +
                "wait 3\n" +
                "click ui_waite_room startGameSpr\n" +
                "wait 4\n" +
                "wait 8.85\n";
            lines += keys
                ? "key UpArrow\nwait 0.2\nkey DownArrow\nwait 0.2\nkey LeftArrow\nwait 0.2\nkey RightArrow\nwait 0.2\nshow\nwait 2.33\nkey Space\n"
                : "wait 3.4\n";
            return lines + "wait 0.5\n" + "show\n" + "wait 10\n" + "show\n";
        }

        [Fact]
        public void Audition_ArrowsAndSpaceOnTheBeatScorePerfect_NoKeysMiss()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "dance-audition.replies");
            run.Run(DanceAudition(true));
            run.AssertShown("ui_dance_audition");
            // The group is judged Perfect: the window shows its Perfect count.
            Assert.Contains("lbl_PerfectCount: 1", run.Output);
            run.AssertSent("MSG_C2S_SyncRoundMark");
            run.AssertSent("MSG_C2S_WaitToEnd");
            run.AssertShown("ui_settlement");

            var none = new PlayerRun("world.replies", "dance.replies", "dance-audition.replies");
            none.Run(DanceAudition(false));
            // No key: the group is judged Miss (no Perfect count), and the song still ends.
            Assert.DoesNotContain("lbl_PerfectCount", none.Output);
            none.AssertSent("MSG_C2S_SyncRoundMark");
            none.AssertSent("MSG_C2S_WaitToEnd");
            none.AssertShown("ui_settlement");
        }

        [Fact]
        public void BurstAudition_ArrowsAndSpaceOnTheBeatScorePerfect_NoKeysMiss()
        {
            // The same song and keys in burst audition: its one group has three arrows, and the
            // beat counts once one of them is hit.
            var run = new PlayerRun("world.replies", "dance.replies", "dance-burst.replies");
            run.Run(DanceAudition(true));
            run.AssertShown("ui_dance_burst_au");
            Assert.Contains("label lbl_LevelValue: 3", run.Output);
            Assert.Contains("lbl_PerfectCount: 1", run.Output);
            run.AssertSent("MSG_C2S_SyncRoundMark");
            run.AssertSent("MSG_C2S_WaitToEnd");
            run.AssertShown("ui_settlement");

            var none = new PlayerRun("world.replies", "dance.replies", "dance-burst.replies");
            none.Run(DanceAudition(false));
            Assert.DoesNotContain("lbl_PerfectCount", none.Output);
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

        /// <summary>
        /// From a created room to the end of a song in the mode that the reply file prepares: after
        /// the start click, the first key FIRST seconds past the 4 s of loading, then one key a
        /// second (a null key: none typed); then the settlement.
        /// </summary>
        static string DanceKeys(string first, string[] keys)
        {
            string lines = PlayerRun.EnterWorld + OpenDanceHall +
                "click ui_select_room m_CreateRoomBtn\n" +
                "click ui_create_room m_MakeSureBtn\n" +
                "wait 3\n" +
                "click ui_waite_room startGameSpr\n" +
                "wait 4\n" +
                "wait " + first + "\n";
            foreach (string key in keys)
                lines += (key == null ? "" : "key " + key + "\n") + "wait 0.95\n";
            return lines + "show\n" + "wait 10\n" + "show\n";
        }

        [Fact]
        public void Dynamic_ArrowsOnTheBeatScorePerfect_NoKeysMiss()
        {
            // The dynamic song (assets/AssetData/Music/dyn_song_asset): one group of four single
            // arrows, judged a second apart from 8 s into the song; the arrows are drawn at random
            // (the engine stand-in's random numbers start from the same seed): up-right, up-right,
            // up-left, up-left, the keypad's 9, 9, 7, 7.
            var run = new PlayerRun("world.replies", "dance.replies", "dance-dynamic.replies");
            run.Run(DanceKeys("12.42", new[] { "Keypad9", "Keypad9", "Keypad7", "Keypad7" }));
            run.AssertShown("ui_dance_dynamic");
            // The group is judged Perfect: the window shows its Perfect count.
            Assert.Contains("lbl_PerfectCount: 1", run.Output);
            run.AssertSent("MSG_C2S_SyncRoundMark");
            run.AssertSent("MSG_C2S_WaitToEnd");
            run.AssertShown("ui_settlement");

            var none = new PlayerRun("world.replies", "dance.replies", "dance-dynamic.replies");
            none.Run(DanceKeys("12.42", new string[] { null, null, null, null }));
            // No key: the group is judged Miss (no Perfect count), and the song still ends.
            Assert.DoesNotContain("lbl_PerfectCount", none.Output);
            none.AssertSent("MSG_C2S_SyncRoundMark");
            none.AssertSent("MSG_C2S_WaitToEnd");
            none.AssertShown("ui_settlement");
        }

        [Fact]
        public void Dynamic_ARightFirstArrowGradedMissFailsItsBeat()
        {
            // A two-arrow beat whose judge windows end at 1 s: the first arrow's right key at 1 s
            // is still in the beat's hit time but in no window, so it is graded Miss.
            var beat = new Dance.DynamicOneBeatKeys
            {
                arrows = new[] { new Dance.DynamicArrows { ArrowDir = Dance.eDynamicArrowDir.Up }, new Dance.DynamicArrows { ArrowDir = Dance.eDynamicArrowDir.Right } },
                rangeList = new System.Collections.Generic.List<Dance.MusicTool.NoteJudgeRange>
                {
                    new Dance.MusicTool.NoteJudgeRange(0, 1, Dance.MusicTool.eNoteJudgeLevel.Perfect) { StartTime = 0, EndTime = 1 },
                },
                endHitTime = 1,
            };
            Assert.True(beat.IsInHitTime(1));
            Assert.False(beat.JudgeKey(Dance.eDynamicArrowDir.Up, 1, out _));
            // The missed beat scores nothing and no arrow of it counts as hit.
            Assert.Equal(0u, beat.JudgeRatio);
            Assert.False(beat.arrows[0].IsHit);
        }

        [Fact]
        public void Track_KeysOnTheNotesComboFour_NoKeysMiss()
        {
            // The long song's four track notes (left, right, left, right, 6 s to 9 s into the song):
            // D and J press the left and right buttons.
            var run = new PlayerRun("world.replies", "dance.replies", "dance-track.replies");
            run.Run(DanceKeys("10.35", new[] { "D", "J", "D", "J" }));
            Assert.Contains("window ui_dance_track", run.Output);
            Assert.Contains("label combolvlObjs0/lblCombo: 4", run.Output);
            run.AssertSent("MSG_C2S_SyncRoundMark");
            run.AssertSent("MSG_C2S_WaitToEnd");
            run.AssertShown("ui_settlement");

            var none = new PlayerRun("world.replies", "dance.replies", "dance-track.replies");
            none.Run(DanceKeys("10.35", new string[] { null, null, null, null }));
            Assert.DoesNotMatch("combolvlObjs0/lblCombo: [1-9]", none.Output);
            none.AssertSent("MSG_C2S_SyncRoundMark");
            none.AssertSent("MSG_C2S_WaitToEnd");
            none.AssertShown("ui_settlement");
        }

        [Fact]
        public void Galsavan_LaneKeysOnTheNotesComboFour_NoKeysMiss()
        {
            // The long song's GALSAVAN chart (assets/AssetData/vosdata): one note on each lane, 6 s to
            // 9 s into the song; D, F, J, K are the four lanes.
            var run = new PlayerRun("world.replies", "dance.replies", "dance-galsavan.replies");
            run.Run(DanceKeys("10.37", new[] { "D", "F", "J", "K" }));
            run.AssertShown("ui_dance_galsavan");
            Assert.Contains("label target/m_ComboLabels0/lblCombo: 4", run.Output);
            run.AssertSent("MSG_C2S_SyncRoundMark");
            run.AssertSent("MSG_C2S_WaitToEnd");
            run.AssertShown("ui_settlement");

            var none = new PlayerRun("world.replies", "dance.replies", "dance-galsavan.replies");
            none.Run(DanceKeys("10.37", new string[] { null, null, null, null }));
            Assert.DoesNotContain("m_ComboLabels0/lblCombo", none.Output);
            none.AssertSent("MSG_C2S_SyncRoundMark");
            none.AssertSent("MSG_C2S_WaitToEnd");
            none.AssertShown("ui_settlement");
        }
    }
}
