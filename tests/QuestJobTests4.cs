using Xunit;

namespace Game.Tests
{
    /// <summary>The honour window's illustration book, with stubs/GameServer/world.replies and quests.replies (switch 24 on).</summary>
    public class QuestJobTests4
    {
        [Fact]
        public void Book_ItsActivityRewardIsClaimed_ThenShowsAsTaken()
        {
            var run = new PlayerRun("world.replies", "quests.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world m_BRBtnCtrl/m_BtnHonor\n" +
                "wait 1\n" +
                "click ui_honor pokedexItem\n" +
                "wait 1\n" +
                "click ui_illustration m_GridItem/1\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_illrewardprevious BtnGet\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_item_reward m_Bg\n" +
                "click ui_illustration m_GridItem/1\n" +
                "wait 1\n" +
                "show\n");
            // Activity 1 (no sets to collect) offers its reward, two dance tickets.
            string offer = run.Output.Substring(run.Output.IndexOf("> show"));
            Assert.Contains("m_GridItem/1/m_LabPlan: " + Localization.Get("新品收集") + "[49FFC5FF]0/0[-]", offer);
            Assert.Contains("window ui_illrewardprevious", offer);
            Assert.Contains("Text: " + Localization.Get("领取"), offer);
            // Claimed once: the reward shows; the activity is then taken and its preview's button says so.
            Assert.Single(run.Received, "MSG_C2S_Item_GetHandBookActivityReward");
            Assert.Contains("window ui_item_reward", offer.Substring(offer.IndexOf("> click ui_illrewardprevious BtnGet")));
            Assert.Equal(Localization.Get("已集齐") + "[F94545FF]0/0[-]", run.Text("ui_illustration", "m_GridItem/1/m_LabPlan"));
            Assert.Equal(Localization.Get("已领取"), run.Text("ui_illrewardprevious", "Text"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void Book_WithItsSwitchOff_ATipSaysSo_AndNoBookOpens()
        {
            var run = new PlayerRun("world.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world m_BRBtnCtrl/m_BtnHonor\n" +
                "wait 1\n" +
                "click ui_honor pokedexItem\n" +
                "show\n");
            Assert.Contains("tip: " + Localization.Get("图鉴暂未开启"), run.Output);
            Assert.DoesNotContain("window ui_illustration", run.LastShow);
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
