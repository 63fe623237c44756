using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>World jobs of the third pass (issue 25), each through the player.</summary>
    public class WorldJobTests2
    {
        [Fact]
        public void MusicPlayer_SingleLoopKeepsTheSongOnNext_OrderMovesOn()
        {
            var run = new PlayerRun("world.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_chat_ctrl m_BtnOpenMusicBox\n" +
                "wait 3\n" +
                "click ui_music_player wrapContentHelper/1/m_ArrayItem0/m_IconTex\n" +
                "wait 1\n" +
                "click ui_music_player playModeBtnObj\n" +
                "click ui_music_player playModeBtnObj\n" +
                "click ui_music_player afterBtnObj\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_music_player playModeBtnObj\n" +
                "click ui_music_player afterBtnObj\n" +
                "wait 1\n" +
                "show\n");
            string[] shows = run.Output.Split("> show");
            // Random, then single loop: next plays the same song again.
            Assert.Contains("label songNameLbl: Evening Breeze\n", shows[1]);
            // Back to order: next goes on (the last song wraps to the first).
            Assert.Contains("label songNameLbl: Morning Walk\n", shows[2]);
            Assert.Contains("label m_labelCurMusicName: Morning Walk\n", shows[2]);
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
