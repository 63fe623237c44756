using Xunit;

namespace Game.Tests
{
    /// <summary>The honour window's illustration book (quests.replies turns on switch 24) and the quests' gain tab, with stubs/GameServer/world.replies and quests.replies.</summary>
    public class HonourBookAndGainJobTests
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
                "show\n" +
                "click ui_illrewardprevious BtnGet\n" +
                "wait 2\n");
            // Activity 1 (no sets to collect) offers its reward, two dance tickets.
            string offer = run.Output.Substring(run.Output.IndexOf("> show"));
            Assert.Contains("m_GridItem/1/m_LabPlan: " + Localization.Get("新品收集") + "[49FFC5FF]0/0[-]", offer);
            Assert.Contains("window ui_illrewardprevious", offer);
            Assert.Contains("Text: " + Localization.Get("领取"), offer);
            // Claimed once: the reward shows; the activity is then taken and its preview's button says so,
            // its collider off: a touch no longer reaches it.
            Assert.Contains("not active: ui_illrewardprevious BtnGet", run.Output);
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

        [Fact]
        public void GainTab_ALockedSetIsRefused_TheSpringSetsCompletedQuestGivesItsReward()
        {
            var run = new PlayerRun("world.replies", "quests.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world m_BRBtnCtrl/m_BtnMission\n" +
                "wait 2\n" +
                "click ui_task tagManager/m_TagArray6.m_Cell/6\n" +
                "wait 2\n" +
                "click ui_task tagManager/m_TagArray6.m_Panel/contentHelper/1/m_ButtonBg\n" +
                "click ui_task tagManager/m_TagArray6.m_Panel/contentHelper/0/m_ButtonBg\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_task tagManager/m_TagArray6.m_Panel/m_BtnGetReward\n" +
                "wait 2\n" +
                "show\n");
            // The star set needs level 20 (the role is 12): a tip, nothing sent.
            Assert.Contains("tip: " + string.Format(Localization.Get("当前任务{0}级时才可解锁"), 20), run.Output);
            // The spring set's quest (completed when the tab asks for the online quests) offers its reward.
            string set = run.Output.Substring(run.Output.IndexOf("> show"));
            Assert.Contains("tagManager/m_TagArray6.m_Panel/contentHelper/0/m_NameLbl: Spring Set", set);
            Assert.Contains("tagManager/m_TagArray6.m_Panel/TaskGrid/ItemTaskCell/m_LabelTaskName: Spring steps  1/1", set);
            Assert.Contains("tagManager/m_TagArray6.m_Panel/m_BtnGetRewardLbl: " + Localization.Get("领 取"), set);
            // Claimed once: the set's reward shows.
            Assert.Single(run.Received, "MSG_C2S_SubmitQuestSuit");
            Assert.Contains("window ui_item_reward", run.LastShow);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void GainTab_TheRideTabWithNoSets_ThenTheOutfitsTabAgain()
        {
            var run = new PlayerRun("world.replies", "quests.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world m_BRBtnCtrl/m_BtnMission\n" +
                "wait 2\n" +
                "click ui_task tagManager/m_TagArray6.m_Cell/6\n" +
                "wait 2\n" +
                "click ui_task tagManager/m_TagArray6.m_Panel/btn_GainRide\n" +
                "wait 2\n" +
                "click ui_task tagManager/m_TagArray6.m_Panel/btn_GainCloth\n" +
                "wait 2\n" +
                "show\n");
            // t_gain_quest_obtain lists no ride sets: the ride tab throws nothing, and the outfits tab shows its set again.
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Equal("Spring steps  1/1", run.Text("ui_task", "tagManager/m_TagArray6.m_Panel/TaskGrid/ItemTaskCell/m_LabelTaskName"));
        }
    }
}
