/*
 * Buys a pay-scene ticket for gold, uses it, enters the scene and spends the single invite on an
 * online friend, then checks that a second invite is refused. The first BtnBuyOrActive click goes
 * through the quick-buy window and the second is confirmed in a message box. The purchase, the
 * ticket use and the scene check must each reach the server exactly once.
 */
using Xunit;

namespace Game.Tests
{
    public class JapanPaidSceneJobTests
    {
        [Fact]
        public void JapanPaidScene_TicketBoughtForGold_AFriendInvited()
        {
            // Sakura Night (15002, pay type 2): its ticket for 3000 gold, one invite in the bag, Lily online.
            var run = new PlayerRun("world.replies", "dance.replies", "dance-taiko.replies", "dance-japan-invite.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Plane/Sprite\nwait 2\nclick ui_travel_world m_grid/15002/BtnBuyTicket\nwait 1\n" +
                "click ui_buyticket Grid/prefab/BtnBuyOrActive\nwait 1\nclick ui_quick_buy m_BtnOK\nwait 2\n" +
                "click ui_buyticket Grid/prefab/BtnBuyOrActive\nclick UI_MessageBoxWnd m_BtnOK\nwait 2\n" +
                "click ui_travel_world m_grid/15002/Icon\nwait 6\nclick ui_japan btnInvite\nwait 1\n" +
                "click ui_world_invite contentHelper/0/Invite\nwait 2\nshow\nclick ui_world_invite contentHelper/0/Invite\nwait 1\n");
            // Any exception text anywhere in the run's output fails the test.
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Single(run.Received, "MSG_C2S_Mall_Buy");
            Assert.Single(run.Received, "MSG_C2S_WorldTour_UseTicket");
            Assert.Single(run.Received, "MSG_C2S_WorldTour_CheckPayScene");
            Assert.Contains("tip: 激活成功", run.Output);
            Assert.Equal("Lily", run.Text("ui_world_invite", "contentHelper/0/Name"));
            Assert.Contains("tip: 邀请成功!", run.Output);
            // The one invite spent: the second is refused, nothing sent.
            Assert.Single(run.Received, "MSG_C2S_WorldTour_InviteUser");
            // The invite count keeps its colour markup and reads zero after the one invite.
            Assert.Equal("当前拥有[F82425FF]0张[-]邀请券", run.Text("ui_world_invite", "Tip"));
            Assert.Contains("tip: 您还没有邀请券", run.Output);
        }
    }
}
