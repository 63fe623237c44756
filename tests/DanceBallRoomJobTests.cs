using Xunit;

namespace Game.Tests
{
    public class DanceBallRoomJobTests
    {
        [Fact]
        public void DanceBallRoom_APlayerInvitedFromHerHead_TheInviteCancelled()
        {
            // Rose stands a metre from the player in the ball room (dance-ball-invite.replies).
            var run = new PlayerRun("world.replies", "dance.replies", "groups.replies", "dance-ball.replies", "dance-ball-invite.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map danceBall\nwait 4\nclick ui_dance_ball_waitroom m_BtnEntry\nwait 6\n" +
                "click ui_dance_ball_room btnCancelInvite\n" +
                "click Root ui_character_top(Clone)#1/m_root/ui_dance_ball_player_head/btnInvite\nwait 2\nshow\n" +
                "click Root ui_character_top(Clone)#1/m_root/ui_dance_ball_player_head/btnInvite\n" +
                "click ui_dance_ball_room btnCancelInvite\nwait 2\nshow\nclick ui_dance_ball_room btnCancelInvite\n");
            Assert.DoesNotContain("Exception", run.Output);
            // No cancel before an invite, no second invite while one waits, no second cancel: two sent.
            Assert.Equal(2, System.Array.FindAll(run.Received, t => t == "MSG_C2S_DanceParty_DanceInvite").Length);
            Assert.Contains("not active: Root ui_character_top(Clone)#1/m_root/ui_dance_ball_player_head/btnInvite", run.Output);
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(run.Output, "not active: ui_dance_ball_room btnCancelInvite").Count);
            // The room's other windows, hidden while the invite waits, are back.
            Assert.Equal("Rose", run.Text("ui_room_left_player_list", "cellPlayerContent/1/lblName"));
        }

        [Fact]
        public void DanceBallRoom_TheActionButton_EndsThePlayersAction()
        {
            // The player marches into the ball room (card 4005, movable: dance-ball-action.replies).
            var run = new PlayerRun("world.replies", "dance.replies", "groups.replies", "dance-ball.replies", "dance-ball-action.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map danceBall\nwait 4\nclick ui_dance_ball_waitroom m_BtnEntry\nwait 6\n" +
                "click ui_dance_ball_room btnAction\nwait 2\nshow\nclick ui_dance_ball_room btnAction\n");
            Assert.DoesNotContain("Exception", run.Output);
            Assert.DoesNotContain("终止动作卡失败", run.Output);
            // Ended once: the button hides, a second press finds nothing to end.
            Assert.Single(run.Received, "MSG_C2S_EndAction");
            Assert.Contains("not active: ui_dance_ball_room btnAction", run.Output);
        }
    }
}
