using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The Japan scene's taiko beyond a song drummed through (DanceModeTests), with dance-taiko.replies.</summary>
    public class DanceTaikoTests
    {
        /// <summary>The world tour's Japan card, the stage's seat 0 and its taiko setting window.</summary>
        const string ToTheTaikoSetting = PlayerRun.EnterWorld +
            "click ui_world_map UI_Panel/Names/Plane/Sprite\n" +
            "wait 2\n" +
            "click ui_travel_world m_grid/15001/Icon\n" +
            "wait 6\n" +
            "click ui_japan btnDancing\n" +
            "wait 1\n" +
            "click ui_stage_setting stageParent/0\n" +
            "wait 2\n";

        /// <summary>The sent frames' bodies of a type, in order.</summary>
        static byte[][] Bodies(PlayerRun run, string type) =>
            run.Server.Frames.Where(f => f.Key == type).Select(f => f.Value).ToArray();

        [Fact]
        public void Taiko_LeavingEarlyReportsTheSoul_TheRoomChangeRefusesTheCurrentRoom()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "dance-taiko.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Plane/Sprite\n" +
                "wait 2\n" +
                "click ui_travel_world m_grid/15001/Icon\n" +
                "wait 6\n" +
                // The room change: the current room refused.
                "click ui_japan btnChangeRoom\n" +
                "wait 2\n" +
                "click ui_change_room btnOK\n" +
                "wait 1\n" +
                "click ui_change_room btnCancel\n" +
                "wait 1\n" +
                "click ui_japan btnDancing\n" +
                "wait 1\n" +
                "click ui_stage_setting stageParent/0\n" +
                "wait 2\n" +
                "click ui_japan_dancesetting btnOk\n" +
                // One drum, then leave: cancelled once, then confirmed, before the song ends.
                "wait 5.9\n" +
                "key D\n" +
                "wait 0.5\n" +
                "click ui_dance_taiko btnClose\n" +
                "wait 0.5\n" +
                "click UI_MessageBoxWnd m_BtnCancel\n" +
                "wait 0.3\n" +
                "click ui_dance_taiko btnClose\n" +
                "wait 0.3\n" +
                "show\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 6\n" +
                "show\n");
            Assert.Contains("tip: 您已在当前房间！", run.Output);
            run.AssertNotSent("MSG_C2S_SwitchRoom");
            Assert.Contains("label m_Content: [3C7ACF]跳累了？休息会儿[-]", run.Output);
            Assert.Contains("label combolvlObjs0/lblCombo: 1", run.Output);
            // The confirmed leave reports the round's soul once and leaves seat 0 (type 2); the song's
            // end reports nothing more, and the taiko window is gone.
            Assert.Single(Bodies(run, "MSG_C2S_WorldTour_UpdateSoul"));
            var taiko = Bodies(run, "MSG_C2S_EnterTaiko");
            Assert.Equal(new byte[] { 0, 2 }, taiko.Select(b => b[0]).ToArray());
            Assert.DoesNotContain("window ui_dance_taiko", run.LastShow);
            run.AssertShown("ui_japan");
        }

        [Fact]
        public void Taiko_TheOnHookToggleDrumsByItself()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "dance-taiko.replies");
            run.Run(ToTheTaikoSetting +
                "click ui_japan_dancesetting diff/4\n" +
                "wait 1\n" +
                "click ui_japan_dancesetting btnOk\n" +
                "wait 6\n" +
                "show\n");
            // Difficulty 4 (UI_Japan_DanceSettingWnd.ChangeDiff) takes the seat on hook (type 1).
            Assert.Equal(1, Bodies(run, "MSG_C2S_EnterTaiko").Single()[0]);
            run.AssertShown("ui_dance_onhook");
            // The Japan room (type 55): the sakura coins' cap and rate of t_world_constant.
            Assert.Equal("0/100", run.Text("ui_dance_onhook", "lblLimitUp"));
            Assert.Equal("2樱花币/分钟", run.Text("ui_dance_onhook", "lblAddValue"));
        }
    }
}
