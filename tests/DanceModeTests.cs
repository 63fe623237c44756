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
            run.AssertSent("MSG_C2S_WaitToEnd");
            run.AssertShown("ui_settlement");
            Assert.Equal("Dancer", run.Text("ui_settlement", "m_DancersArray0/m_NameLbl"));

            var none = new PlayerRun("world.replies", "dance.replies", "dance-peak.replies");
            none.Run(DancePeakMatch(new string[] { null, null, null, null }));
            Assert.Equal(0, Perfects(none));
            Assert.Contains("label combolvlObjs0/lblCombo: 0", none.Output);
            none.AssertSent("MSG_C2S_SyncRoundMark");
            none.AssertSent("MSG_C2S_WaitToEnd");
            none.AssertShown("ui_settlement");
        }
    }
}
