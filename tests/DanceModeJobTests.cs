using System.Linq;
using System.Text;
using Xunit;

namespace Game.Tests
{
    /// <summary>The dance ball room's and the peak match's other jobs (dance-ball.replies, dance-peak.replies).</summary>
    public class DanceModeJobTests
    {
        const string OpenDanceHall =
            "click ui_world_map UI_Panel/Names/DanceHall/Sprite\n" +
            "wait 2\n";

        /// <summary>The bodies of the frames of a type that the server got, in order.</summary>
        static byte[][] Bodies(PlayerRun run, string type) =>
            run.Server.Frames.Where(f => f.Key == type).Select(f => f.Value).ToArray();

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
