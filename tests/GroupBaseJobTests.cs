/*
 * Plays scripted player sessions through a dance group's facilities, base build, manor draws, soap
 * throwing, leader election and skill upgrades, each against a stub server fed by named reply
 * files. Every test builds a PlayerRun and sometimes adds reply rules from a temporary file before
 * running. It then runs the shared EnterWorld script followed by its own newline-separated
 * commands. The checks read the printed window dumps and tips in Output, single labels through
 * Text, and the client's sent messages through Received (by name) or Server.Frames (name with
 * payload bytes).
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>Dance group jobs: the base's build, the facilities, the manor
    /// (groups.replies, groups_member.replies).</summary>
    public class GroupBaseJobTests
    {
        [Fact]
        public void DanceGroup_TheTreeFosteredThenTheBaseBuilt_AChoicePastTheGemsRefused()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            // Fosters the tree with the first choice and closes both windows. At the base it first
            // tries the third build choice, which costs more gems than the role holds, and only
            // then the first choice.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_FacilityBtn\nwait 2\nshow\n" +
                "click ui_dance_facility fosterBtn\nwait 1\nclick ui_build_dg_base itemArray0/useBtn\nwait 2\nshow\n" +
                "click ui_build_dg_base closeBtn\nclick ui_dance_facility closeBtn\nwait 1\n" +
                "click ui_world m_BRBtnCtrl/m_BaseBtn\nwait 2\nclick ui_dance_base buildBtn\nwait 1\nshow\n" +
                "click ui_build_dg_base itemArray2/useBtn\nwait 1\nclick ui_build_dg_base itemArray0/useBtn\nwait 2\nshow\n");
            // Any exception text anywhere in the run's output fails the test, whatever the later
            // checks find.
            Assert.DoesNotContain("Exception", run.Output);
            // The facilities (t_dance_company_tree, _hot_spring, _stage at level 1).
            Assert.Contains("  label expLabel: 0/500", run.Output);
            Assert.Contains("  label hotSpringOutputExpLbl: 10exp/分钟", run.Output);
            Assert.Contains("  label LabelArenaExp: 0/300", run.Output);
            // The tree fostered with the first choice (100 gold): its experience shows.
            Assert.Contains("tip: 培养成功，获得舞团币 10", run.Output);
            // The two labels are matched as one block, so the 220/500 must be the tree's
            // experience line right under its level, not some other window's expLabel.
            Assert.Contains("  label treeLvLbl: 舞团树等级：1\n  label expLabel: 220/500", run.Output);
            // The base's choices (t_dance_company_facilities); the third costs 500 gems, the role has 300.
            Assert.Contains("  label itemArray2/costLbl: 500", run.Output);
            // The refusal comes from 500 needed against 300 held, and the client has to stop here
            // without sending a build.
            Assert.Contains("tip: [00eaff]Gem[-]不足", run.Output);
            // Two update frames: one from fostering and one from the first-choice build. The
            // refused third choice adds none, so a third frame would mean the gem check was passed
            // over.
            Assert.Equal(2, System.Linq.Enumerable.Count(run.Received, r => r == "MSG_C2S_DanceGroup_UpdateFacility"));
            Assert.Contains("tip: 建设成功，获得舞团币 10", run.Output);
            // With the same reply files the base shows 120/500 before any build (see the base-tab
            // test), so the build's reply has to reach the base window's label too.
            Assert.Equal("220/500", run.Text("ui_dance_base", "expLabel"));
        }

        [Fact]
        public void DanceGroup_ABaseBuiltWhileRosaFostersTheTree_TheBaseWindowKeepsItsOwnCount()
        {
            // Right after the build, the server pushes Rosa's fostering of the tree (facility 1).
            string rosa = System.IO.Path.GetTempFileName();
            // The pushed notify names facility 1, so the client receives an update for the tree
            // right after its own base build.
            System.IO.File.WriteAllText(rosa, "on MSG_C2S_DanceGroup_UpdateFacility also\n" +
                "reply MSG_S2C_DanceGroup_NotifyUpdateFacility u8 1 u16 1 u32 300 u32 20010 u32 10 u32 1796083200 u32 10\n");
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            run.Server.LoadReplies(rosa);
            // The temporary file is deleted right after loading, so the test depends on
            // LoadReplies taking the rules in at that call.
            System.IO.File.Delete(rosa);
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_BaseBtn\nwait 2\n" +
                "click ui_dance_base buildBtn\nwait 1\nclick ui_build_dg_base itemArray0/useBtn\nwait 2\nshow\n");
            Assert.Contains("tip: 建设成功，获得舞团币 10", run.Output);
            // One build out of three for the day: the tree notify that follows must neither add to
            // nor reset the base window's own count.
            Assert.Equal("今日建设次数：1/3", run.Text("ui_build_dg_base", "tipsLbl"));
        }

        [Fact]
        public void Manor_TheTreesSignDrawnOnce_TenDrawsPastThePearlsRefused()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            // The ten-draw is clicked first so its refusal can be checked before the single draw
            // and the shake that actually send.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_ManorBtn\nwait 12\n" +
                "click ui_dance_regiment treeSignBtn\nwait 2\nclick ui_tree_asksign askTenBtn\n" +
                "click ui_tree_asksign askOneBtn\nclick ui_tree_asksign shakeBtn\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // A draw costs one black pearl at tree level 1 (t_dance_company_tree); the player has 5.
            Assert.Equal("1", run.Text("ui_tree_asksign", "costDGMoneyLbl"));
            // Ten draws at one pearl each need 10 against the 5 held, so the ten-draw is refused
            // with this tip and sends nothing.
            Assert.Contains("tip: DanceGroup_NoEnoughDGCoin", run.Output);
            // One draw sent (count 1); the drawn card shows as the reward.
            var draw = Assert.Single(run.Server.Frames, f => f.Key == "MSG_C2S_DanceGroup_DrawLots");
            Assert.Equal(1, draw.Value[0]);
            run.AssertShown("ui_item_reward");
            Assert.Equal("1", run.Text("ui_item_reward", "m_Root/New Game Object/0/m_countLabel"));
        }
    

        [Fact]
        public void Manor_ASoapThrownWithAMessage_ASecondThrowPastTheDaysOneRefused_OnePickedUp()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            // Throws once with a typed message and opens the throw window again for a second
            // throw. It cancels the message box that second throw raises, then picks up a soap.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_ManorBtn\nwait 12\n" +
                "click ui_dance_regiment btnThrowSoap\nwait 2\nshow\ntype ui_throw_soap contentInput Catch me\n" +
                "click ui_throw_soap itemArray0/btnUse\nwait 2\nclick ui_dance_regiment btnThrowSoap\nwait 1\n" +
                "click ui_throw_soap itemArray0/btnUse\nwait 1\nshow\nclick UI_MessageBoxWnd m_BtnCancel\n" +
                "click ui_dance_regiment btnPickUpSoap\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The soaps (t_dance_company_soap); one throw a day at VIP 0 (t_vip).
            Assert.Contains("  label itemArray0/titleLbl: Plain Soap", run.Output);
            // The day's one throw is still left before throwing; after it the same label reads 0.
            Assert.Contains("  label leftCountLbl: 今日剩余1次", run.Output);
            // Thrown once with its message (level 1); the second is refused, nothing sent.
            var thrown = Assert.Single(run.Server.Frames, f => f.Key == "MSG_C2S_DanceGroup_ThrowSoap");
            Assert.Equal(1, thrown.Value[0]);
            // The whole payload is read as UTF-8 and only has to contain the typed text, so where
            // the message sits in the frame is not checked.
            Assert.Contains("Catch me", System.Text.Encoding.UTF8.GetString(thrown.Value));
            Assert.Contains("  label leftCountLbl: 今日剩余0次", run.Output);
            // This text is the refusal of the second throw, and Single above proves that throw
            // sent nothing.
            Assert.Contains("次数已用完，提升VIP等级可增加次数。", run.Output);
            // Rosa's soap picked up: her message and its points.
            Assert.Equal("Catch me if you can", run.Text("ui_pickup_soap", "contentLbl"));
            // The reward window's first cell shows the picked-up soap's points.
            Assert.Equal("10", run.Text("ui_item_reward", "m_Root/New Game Object/0/m_countLabel"));
        }
    

        [Fact]
        public void DanceGroup_TheElectionOfALeaderLongAway_AVoteCancelledSendsNothing_ThenOneForMia()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_election.replies");
            // The first Vote click is cancelled in the message box and the second confirmed, so
            // exactly one vote frame is expected.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_BaseBtn\nwait 2\n" +
                "click ui_dance_base electionBtn\nwait 2\nshow\nclick ui_election_master wrapContentHelper/0/Vote\nwait 1\n" +
                "click UI_MessageBoxWnd m_BtnCancel\nclick ui_election_master wrapContentHelper/0/Vote\nwait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\nwait 2\n");
            Assert.DoesNotContain("Exception", run.Output);
            // This line is printed when a clicked control is inactive, so the election button has
            // to be live in the base window.
            Assert.DoesNotContain("not active: ui_dance_base electionBtn", run.Output);
            // The candidates by votes (Mia 2, the player 1), the vote's end three days after it opened (t_system_config 194).
            Assert.Equal("Mia", run.Text("ui_election_master", "wrapContentHelper/0/Name"));
            Assert.Equal("2", run.Text("ui_election_master", "wrapContentHelper/0/Count"));
            Assert.Equal("2026-12-03 5点，得票数最多的玩家，自动成为团长", run.Text("ui_election_master", "Tip"));
            // The confirmation cancelled sends nothing; confirmed, one vote for Mia.
            var vote = Assert.Single(run.Server.Frames, f => f.Key == "MSG_C2S_DanceGroup_Voting");
            // The payload's first four bytes, read through BitConverter, carry the voted role;
            // 20011 is expected for Mia, the row-0 candidate.
            Assert.Equal(20011u, System.BitConverter.ToUInt32(vote.Value, 0));
        }
    

        [Fact]
        public void Manor_ASkillUpgraded_AnotherWithTooFewGemsRefused()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies", "groups_skill.replies");
            // Upgrades the skill shown first, selects row 1, then tries to upgrade that one with
            // too few gems.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_ManorBtn\nwait 12\n" +
                "click ui_dance_regiment skillBtn\nwait 2\nshow\nclick ui_dance_company_war_skill m_btnLevelUp\nwait 2\n" +
                "click ui_dance_company_war_skill m_wrapContentSkill/1/m_btnSkill\nwait 1\n" +
                "click ui_dance_company_war_skill m_btnLevelUp\nwait 1\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The role's skills (t_dance_skill): Step Up level 1 of 2, its next level and its cost in gold.
            Assert.Contains("  label m_lblNowLevelInfomation: Score +5%", run.Output);
            // Cost labels read held/needed: 5000 gold held against 100 needed lets the first
            // upgrade go through.
            Assert.Contains("  label m_lblCost1: 5000/100", run.Output);
            // Upgraded once (type 1): the list shows level 2.
            var upgrade = Assert.Single(run.Server.Frames, f => f.Key == "MSG_C2S_DanceGroupFight_UpgradeSkill");
            Assert.Equal(1, upgrade.Value[0]);
            // Row 0 reaching 2/2 means the reply's new level was written back into the list.
            Assert.Equal("2/2", run.Text("ui_dance_company_war_skill", "m_wrapContentSkill/0/m_lblSkillLevel"));
            // Spin needs 500 gems, the role has 300: refused.
            Assert.Equal("300/500", run.Text("ui_dance_company_war_skill", "m_lblCost1"));
            // With 300 held against 500 needed, the client shows this box and, by the Single
            // above, sends no second upgrade.
            Assert.Contains("m_Content: [3C7ACF]材料不足[-]", run.Output);
        }
    }
}
