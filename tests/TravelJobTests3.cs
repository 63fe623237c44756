using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The meet's like, give up and sex filter, with stubs/GameServer/world.replies, travel.replies and meet-match.replies.</summary>
    public class TravelJobTests3
    {
        [Fact]
        public void Meet_LikesTheOneMet_ASecondLikeIgnored_GivesUp_ChangesTheSexFilter()
        {
            var run = new PlayerRun("world.replies", "travel.replies", "meet-match.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_up_button m_ComeAcrossBtn\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_come_across resultCtrl/overTaskCtrl/heartBtn\n" +
                "wait 2\n" +
                "click ui_come_across resultCtrl/overTaskCtrl/heartBtn\n" +
                "wait 1\n" +
                "click ui_come_across resultCtrl/overTaskCtrl/dropBtn\n" +
                "wait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_come_across setNodeCtrl/sexFilterBtn\n" +
                "wait 1\n" +
                "show\n" +
                "drag ui_come_across setNodeCtrl/popupView/m_WrapContent/1 0 100\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_come_across headNodeCtrl\n" +
                "wait 2\n");
            Assert.DoesNotContain("Exception", run.Output);
            string[] shows = run.Output.Split("> show");
            // The one met shows on the other head; liked once: the darkened heart sends no second like.
            Assert.Contains("label headNodeCtrl/otherHeadInfo/nameLbl: Ann", shows[1]);
            Assert.Single(run.Received, "Msg_C2S_Meet_Like");
            // Given up: back to the start (2 of t_system_config 128's 5 meets left).
            run.AssertSent("MSG_C2S_Meet_GiveUp");
            Assert.Contains("label handCtrl/timesLbl: 2/5", shows[2]);
            // The sex filter: the list opens on its first row, a drag centres 女, a tap outside sends it (1).
            Assert.Contains("label setNodeCtrl/popupView/m_Txt: 男", shows[3]);
            Assert.Contains("label setNodeCtrl/popupView/m_Txt: 女", shows[4]);
            Assert.Equal(new byte[] { 1 }, run.Server.Frames.Single(f => f.Key == "MSG_C2S_Meet_ChangeSex").Value);
        }
    }
}
