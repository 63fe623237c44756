using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>The dance modes outside the room list: peak match (dance-peak.replies), taiko and dance ball.</summary>
    public class DanceModeTests
    {
        const string OpenDanceHall =
            "click ui_world_map UI_Panel/Names/DanceHall/Sprite\n" +
            "wait 2\n";

        /// <summary>
        /// The key lines for the short song's four single bubbles (1 s apart, the first 12.35 s after
        /// the dance starts), each key or none followed by the rest of its second; then the settlement.
        /// </summary>
        static string Keys(string[] keys)
        {
            string lines = "wait 4\n" + "wait 8.35\n";
            foreach (string key in keys)
                lines += (key == null ? "" : "key " + key + "\n") + "wait 0.95\n";
            return lines + "show\n" + "wait 6\n" + "show\n";
        }

        static int Perfects(PlayerRun run) => Regex.Matches(run.Output, "curSingleeNoteJudgeLevel Perfect").Count;

        /// <summary>The dance hall's peak match button, the contest's one song (t_summit_duel: the short song in bubble mode) entered.</summary>
        static string DancePeakMatch(string[] keys) => PlayerRun.EnterWorld + OpenDanceHall +
            "click ui_select_room peakMatchBtn\n" +
            "wait 2\n" +
            "show\n" +
            "click ui_peak_match m_GridMusic/m_MusicItem/m_BtnEnter\n" +
            Keys(keys);

        [Fact]
        public void PeakMatch_KeysOnTheBeatScorePerfect_NoKeysMissEveryNote()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "dance-peak.replies");
            run.Run(DancePeakMatch(new[] { "F", "J", "F", "J" }));
            run.AssertSent("MSG_C2S_SummitDuel_Info");
            Assert.Contains("label m_GridMusic/m_MusicItem/m_UILabelName: Short Song", run.Output);
            run.AssertSent("MSG_C2S_SummitDuel_StartMusic");
            Assert.Contains("window ui_peakmatch_dance", run.Output);
            // The four keys hit the four bubbles: four perfects, combo 4.
            Assert.Equal(4, Perfects(run));
            Assert.Contains("label combolvlObjs0/lblCombo: 4", run.Output);
            run.AssertSent("MSG_C2S_SyncRoundMark");
            // The server echoes each round's mark (dance-peak.replies: the mark sent): the score shows it.
            Assert.Contains("label m_labelScore: 分数：100", run.Output);
            run.AssertSent("MSG_C2S_WaitToEnd");
            run.AssertShown("ui_settlement");
            Assert.Equal("Dancer", run.Text("ui_settlement", "m_DancersArray0/m_NameLbl"));

            var none = new PlayerRun("world.replies", "dance.replies", "dance-peak.replies");
            none.Run(DancePeakMatch(new string[] { null, null, null, null }));
            Assert.Equal(0, Perfects(none));
            Assert.Contains("label combolvlObjs0/lblCombo: 0", none.Output);
            none.AssertSent("MSG_C2S_SyncRoundMark");
            Assert.Contains("label m_labelScore: 分数：0", none.Output);
            Assert.DoesNotContain("label m_labelScore: 分数：100", none.Output);
            none.AssertSent("MSG_C2S_WaitToEnd");
            none.AssertShown("ui_settlement");
        }

        /// <summary>
        /// The world map's plane opens the world tour; its Japan card (t_scene_pay) enters the Japan
        /// scene, whose dancing button offers the stage's seat; the player walks there and confirms
        /// the taiko setting. The taiko song's four notes (left, right, left, right) are judged 6 s,
        /// 7 s, 8 s and 9 s after the confirm; D drums left and J right.
        /// </summary>
        static string DanceTaiko(bool keys) => PlayerRun.EnterWorld +
            "click ui_world_map UI_Panel/Names/Plane/Sprite\n" +
            "wait 2\n" +
            "click ui_travel_world m_grid/15001/Icon\n" +
            "wait 6\n" +
            "click ui_japan btnDancing\n" +
            "wait 1\n" +
            "click ui_stage_setting stageParent/0\n" +
            "wait 2\n" +
            "click ui_japan_dancesetting btnOk\n" +
            (keys ? "wait 5.9\nkey D\nwait 1\nkey J\nwait 1\nkey D\nwait 1\nkey J\n" : "wait 8.9\n") +
            "wait 0.5\n" + "show\n" + "wait 4\n" + "show\n";

        [Fact]
        public void Taiko_DrumsOnTheBeatKeepTheCombo_NoKeysNone()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "dance-taiko.replies");
            run.Run(DanceTaiko(true));
            run.AssertSent("MSG_C2S_WorldTour_GetScenePay");
            run.AssertSent("MSG_C2S_EnterTaiko");
            Assert.Equal("Taiko Song", run.Text("ui_dance_taiko", "m_SongNameLbl"));
            // Each drum hits its note: a combo of 4 (the next song's window then starts anew); at the
            // song's end the round's soul is reported.
            Assert.Contains("label combolvlObjs0/lblCombo: 4", run.Output.Split("> show")[1]);
            run.AssertSent("MSG_C2S_WorldTour_UpdateSoul");

            var none = new PlayerRun("world.replies", "dance.replies", "dance-taiko.replies");
            none.Run(DanceTaiko(false));
            Assert.Equal("0", none.Text("ui_dance_taiko", "combolvlObjs0/lblCombo"));
            none.AssertSent("MSG_C2S_WorldTour_UpdateSoul");
        }

        /// <summary>
        /// The ball song's two notes (danceballdata/ball_song: due 2 s and 4 s into the song, each
        /// shown 2.2 s before, the first not before the song starts, so judged 2.2 s in) come 3.37 s
        /// and 5.17 s after the song is confirmed; F and J tap them.
        /// </summary>
        static string DanceBall(bool keys) => PlayerRun.EnterWorld +
            "click ui_world_map danceBall\n" +
            "wait 4\n" +
            "show\n" +
            "click ui_dance_ball_waitroom m_BtnEntry\n" +
            "wait 6\n" +
            "click ui_dance_ball_room m_TouchArea 886 339\n" +
            "wait 3\n" +
            "show\n" +
            "click ui_npc_dialog m_grid/17\n" +
            "wait 8\n" +
            "click ui_dance_ball_music btnConfirm\n" +
            "wait 1\n" +
            "show\n" +
            "click ui_dance_ball_music contentHelper/0/clickBg\n" +
            "click ui_dance_ball_music btnConfirm\n" +
            (keys ? "wait 3.37\nkey F\nwait 1.8\nkey J\nwait 14.83\n" : "wait 20\n") +
            "show\n";

        /// <summary>The marks of the round marks that the client sent (GameMsg_C2S_SyncRoundMark: round, mark, ...).</summary>
        static int[] RoundMarks(PlayerRun run) => run.Server.Frames
            .Where(f => f.Key == "MSG_C2S_SyncRoundMark").Select(f => BitConverter.ToInt32(f.Value, 2)).ToArray();

        [Fact]
        public void DanceBall_TheLeaderAloneStarts_InvitesTheHost_KeysOnTheBeatScore_NoKeysMiss()
        {
            // The waiting room (the player's team, its leader alone) starts at once: the team goes
            // to the lobby, leaves the waiting list, and the ball room (room type 9) opens. The
            // player taps the host NPC beside it (886, 339 of 1280 x 720), invites it to dance,
            // and the song window opens; confirming no song is refused, the ball song is danced to
            // its end and the ball's settlement shows it.
            var run = new PlayerRun("world.replies", "dance.replies", "groups.replies", "dance-ball.replies");
            run.Run(DanceBall(true));
            Assert.Contains("label m_LeftCharTop/lbl_Name: Dancer", run.Output);
            run.AssertSent("MSG_C2S_DanceParty_TeamLobby");
            run.AssertSent("MSG_C2S_DanceParty_QuitWait");
            Assert.Contains("label m_grid/17/_@Label: Invite to dance", run.Output);
            run.AssertSent("MSG_C2S_DanceParty_DanceInvite");
            Assert.Contains("tip: 您还未选择任何乐曲", run.Output);
            Assert.Contains("window ui_dance_ball_music", run.Output);
            run.AssertSent("MSG_C2S_DanceParty_SelectMusic");
            run.AssertSent("MSG_C2S_WaitToEnd");
            Assert.Equal("Ball Song", run.Text("ui_dance_ball_settlement", "lblMusicName"));
            // Both notes hit: each round's mark scores, and the NPC partner's row, which the client
            // reckons from the player's judgements, has both and no miss.
            int[] marks = RoundMarks(run);
            Assert.Equal(2, marks.Length);
            Assert.All(marks, m => Assert.True(m > 0));
            Assert.Equal("2", run.Text("ui_dance_ball_settlement", "players1/lblCombo"));
            Assert.Equal("0", run.Text("ui_dance_ball_settlement", "players1/lblMiss"));
            Assert.NotEqual("0", run.Text("ui_dance_ball_settlement", "lblSocre"));

            var none = new PlayerRun("world.replies", "dance.replies", "groups.replies", "dance-ball.replies");
            none.Run(DanceBall(false));
            // No key: both notes are missed, each round marks 0, and the song still ends.
            Assert.Equal(new[] { 0, 0 }, RoundMarks(none));
            Assert.Equal("2", none.Text("ui_dance_ball_settlement", "players1/lblMiss"));
            Assert.Equal("0", none.Text("ui_dance_ball_settlement", "lblSocre"));
        }
    }
}
