using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Profile-group jobs (the rooms' action bar: flight), with world.replies, the Japan room's
    /// dance.replies and dance-taiko.replies, and the job's own file.</summary>
    public class RoomFlightJobTests
    {
        [Fact]
        public void RoomFlight_TheWingsAreActivated_DownOnTheGroundSendsNothing_UpTakesOff_DownLands()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "dance-taiko.replies", "flight.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Plane/Sprite\nwait 2\nclick ui_travel_world m_grid/15001/Icon\nwait 6\n" +
                "click ui_room_common btnFlight\nwait 1\nshow\n" +
                "click ui_activate_flight btnActivate\nwait 2\nshow\n" +
                "click ui_activate_flight btnCloseActivatedPanel1\nwait 1\n" +
                "press ui_room_common btnGoDown 1\n" +
                "press ui_room_common btnGoUp 1\nwait 1\n" +
                "press ui_room_common btnGoDown 1\nwait 2\nshow\n");
            var shows = run.Output.Split("> show");
            Assert.Contains("label lblNeedCount: [00ff00]1[-][323232]/1", shows[1]);
            Assert.Contains("label lblActivatedTips: " + string.Format(Localization.Get("您已获准{0}的飞行资格，尽情自由翱翔吧！"), "Angel Wings"), shows[2]);
            Assert.DoesNotContain("window ui_activate_flight ", run.LastShow);
            Assert.Single(run.Received, "MSG_C2S_ActivateSceneFly");
            // After the activation: the press down on the ground sends nothing; the press up takes off (its
            // position, then the flight move type) and rises; the press down lands (a move type again).
            var moves = run.Received.SkipWhile(r => r != "MSG_C2S_ActivateSceneFly")
                .Where(r => r == "MSG_C2S_PlayerMoveTo" || r == "MSG_C2S_ChangeRoomMoveType").ToArray();
            Assert.Equal(new[] { "MSG_C2S_PlayerMoveTo", "MSG_C2S_ChangeRoomMoveType", "MSG_C2S_PlayerMoveTo" }, moves.Take(3));
            Assert.True(moves.Count(r => r == "MSG_C2S_ChangeRoomMoveType") >= 2, string.Join(", ", moves));
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
