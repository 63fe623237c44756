using Xunit;

namespace Game.Tests
{
    /// <summary>Dance group jobs, sixth pass: the base's build, the facilities, the manor
    /// (groups.replies, groups_member.replies).</summary>
    public class GroupJobTests6
    {
        [Fact]
        public void DanceGroup_TheTreeFosteredThenTheBaseBuilt_AChoicePastTheGemsRefused()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_FacilityBtn\nwait 2\nshow\n" +
                "click ui_dance_facility fosterBtn\nwait 1\nclick ui_build_dg_base itemArray0/useBtn\nwait 2\nshow\n" +
                "click ui_build_dg_base closeBtn\nclick ui_dance_facility closeBtn\nwait 1\n" +
                "click ui_world m_BRBtnCtrl/m_BaseBtn\nwait 2\nclick ui_dance_base buildBtn\nwait 1\nshow\n" +
                "click ui_build_dg_base itemArray2/useBtn\nwait 1\nclick ui_build_dg_base itemArray0/useBtn\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The facilities (t_dance_company_tree, _hot_spring, _stage at level 1).
            Assert.Contains("  label expLabel: 0/500", run.Output);
            Assert.Contains("  label hotSpringOutputExpLbl: 10exp/分钟", run.Output);
            Assert.Contains("  label LabelArenaExp: 0/300", run.Output);
            // The tree fostered with the first choice (100 gold): its experience shows.
            Assert.Contains("tip: DanceGroup_Suc_FosterTree", run.Output);
            Assert.Contains("  label treeLvLbl: DanceGroup_TreeLevel\n  label expLabel: 220/500", run.Output);
            // The base's choices (t_dance_company_facilities); the third costs 500 gems, the role has 300.
            Assert.Contains("  label itemArray2/costLbl: 500", run.Output);
            Assert.Contains("tip: DanceGroup_NoEnoughMoney", run.Output);
            Assert.Equal(2, System.Linq.Enumerable.Count(run.Received, r => r == "MSG_C2S_DanceGroup_UpdateFacility"));
            Assert.Contains("tip: DanceGroup_Suc_BaseBuild", run.Output);
            Assert.Equal("220/500", run.Text("ui_dance_base", "expLabel"));
        }

        [Fact]
        public void Manor_TheTreesSignDrawnOnce_TenDrawsPastThePearlsRefused()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_ManorBtn\nwait 12\n" +
                "click ui_dance_regiment treeSignBtn\nwait 2\nclick ui_tree_asksign askTenBtn\n" +
                "click ui_tree_asksign askOneBtn\nclick ui_tree_asksign shakeBtn\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // A draw costs one black pearl at tree level 1 (t_dance_company_tree); the player has 5.
            Assert.Equal("1", run.Text("ui_tree_asksign", "costDGMoneyLbl"));
            Assert.Contains("tip: DanceGroup_NoEnoughDGCoin", run.Output);
            // One draw sent (count 1); the drawn card shows as the reward.
            var draw = Assert.Single(run.Server.Frames, f => f.Key == "MSG_C2S_DanceGroup_DrawLots");
            Assert.Equal(1, draw.Value[0]);
            run.AssertShown("ui_item_reward");
            Assert.Equal("1", run.Text("ui_item_reward", "m_Root/New Game Object/0/m_countLabel"));
        }
    }
}
