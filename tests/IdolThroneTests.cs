using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The top bar's idol throne, with stubs/GameServer/world.replies and idol-throne.replies.</summary>
    public class IdolThroneTests
    {
        [Fact]
        public void IdolThrone_ShowsTheChampionsWorshipCounts_RefusesWorshippingOneself_WorshipsTheLeader()
        {
            var run = new PlayerRun("world.replies", "idol-throne.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_up_button m_BtnIdolThrone\n" +
                "wait 6\n" +
                "show\n" +
                "click ui_idol_throne throneBtnsArray1/worshipBtn\n" +
                "wait 1\n" +
                "click ui_idol_throne throneBtnsArray0/worshipBtn\n" +
                "wait 2\n" +
                "show\n");
            string[] shows = run.Output.Split("> show");
            run.AssertSent("MSG_C2S_Idol_ChampionInfo");
            // The title names the champion group (the reply's Starlight).
            Assert.Contains("Starlight", run.Text("ui_idol_throne", "groupNameLbl"));
            // The leader Star first, then the role itself, each with its worship count.
            Assert.Contains("throneBtnsArray0/worshipTimesLbl: 12", shows[1]);
            Assert.Contains("throneBtnsArray1/worshipTimesLbl: 3", shows[1]);
            // The role's own seat is refused before anything is sent; Star's is worshipped once.
            Assert.Contains("tip: " + Localization.Get("不能自己膜拜自己哦!"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_Idol_Worship");
            Assert.Equal("13" + Localization.Get("次"), run.Text("ui_idol_throne", "throneBtnsArray0/worshipTimesLbl"));
        }
    }
}
