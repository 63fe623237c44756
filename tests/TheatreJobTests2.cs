using Xunit;

namespace Game.Tests
{
    /// <summary>The theatre-and-shops jobs of the sixth pass, with stubs/GameServer/world.replies and theatre.replies.</summary>
    public class TheatreJobTests2
    {
        static PlayerRun Run(string lines, int timeoutSeconds = 120)
        {
            var run = new PlayerRun("world.replies", "theatre.replies");
            run.Run(PlayerRun.EnterWorld + lines, timeoutSeconds);
            Assert.DoesNotContain("Exception", run.Output);
            return run;
        }

        [Fact]
        public void BlindBox_TheMallsAndTheBuyWindowsHintsShowOnce_ThenOnlyByTheHintButton()
        {
            const string guide = "click ui_optional_novice_guide m_buttonFullScreen\nwait 1\n";
            var run = Run("click ui_world_up_button m_BtnBlindBox\nwait 2\nshow\n" + guide + "show\n" + guide +
                "click ui_blind_box m_BillboardCtrl/centerOnChild/00\nwait 2\nshow\n" + guide +
                "click ui_blind_box_buy m_SpriteClose\nwait 1\nclick ui_blind_box m_SpriteBtnClose\nwait 1\n" +
                "click ui_world_up_button m_BtnBlindBox\nwait 2\nshow\nclick ui_blind_box m_MallGuideBotton\nwait 1\nshow\n");
            string[] shows = run.Output.Split("> show");
            // t_novice_guide_premium system 1: the mall's two steps, a tap each, then the buy window's own (module 2).
            Assert.Contains("label m_labelContent: Pick a series on the billboard", shows[1]);
            Assert.Contains("label m_labelContent: Your boxes wait in the cabinet", shows[2]);
            Assert.Contains("label m_labelContent: Choose the styles you like, then buy", shows[3]);
            // A second visit shows no hint (once per role); the hint button shows the mall's again.
            Assert.DoesNotContain("window ui_optional_novice_guide", shows[4]);
            Assert.Contains("label m_labelContent: Pick a series on the billboard", shows[5]);
        }
    }
}
