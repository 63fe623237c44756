/*
 * Drives scripted player sessions through the quest, honor, check-in, seven-day, rank and
 * egg-welfare windows, and checks the label text they render, the requests the client sent and the
 * tips it raised. Each test builds a PlayerRun from two reply files and runs a newline-separated
 * script of click, wait and show commands appended to the world-entry prefix. It then reads
 * run.Output, run.Received, run.LastShow and run.Text. Slices of the transcript are found by
 * searching for the echoed "> command" lines, so reordering a script's commands can move what each
 * assertion sees. Between cuts one step's text out of the transcript.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>Quests, achievements and titles, check-in, seven days, egg welfare and rank lists, with stubs/GameServer/quests.replies.</summary>
    public class QuestTests
    {
        /// <summary>
        /// The script closes the check-in window that opens on entry, so later clicks reach the
        /// world. Each wait lets replies land before show dumps the windows. It hands in quest row
        /// 0, claims box 0, refreshes the random quests twice and opens tab 3 to claim a monthly
        /// stage reward.
        /// </summary>
        [Fact]
        public void Quests_ShowTheListSubmitTakeABoxRefresh_AndRefreshingWithTooFewGemsIsRefused()
        {
            var run = new PlayerRun("world.replies", "quests.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world m_BRBtnCtrl/m_BtnMission\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_task activeTaskCtrl/m_ActiveWrapContent/0/m_BtnOver\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_item_reward m_Bg\n" +
                "wait 1\n" +
                "click ui_task activeTaskCtrl/m_ArrayBox0/m_BoxBtn\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_item_reward m_Bg\n" +
                "wait 1\n" +
                "click ui_task randomTaskCtrl/btnReset\n" +
                "wait 1\n" +
                "click ui_task randomTaskCtrl/btnReset\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_task tagManager/m_TagArray3.m_Cell/3\n" +
                "wait 1\n" +
                "click ui_task monthlyTaskCtrl/m_MainRewardScrollView/m_WrapContent/m_MainRewardCell/m_CommonReward\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_item_reward m_Bg\n" +
                "wait 1\n");
            // The first show: the pushed quests, named from t_quest, and the day's activeness.
            int first = run.Output.IndexOf("> show", run.Output.IndexOf("> click ui_world m_BRBtnCtrl/m_BtnMission"));
            // first is the first show after the mission button. listed runs from there to the end,
            // so these Contains checks pass if any later dump also matches.
            string listed = run.Output.Substring(first);
            Assert.Contains("activeTaskCtrl/m_ActiveWrapContent/0/m_TitleLbl: Warm-up dance", listed);
            Assert.Contains("activeTaskCtrl/m_ActiveWrapContent/0/m_DesxLbl: Dance three songs today", listed);
            Assert.Contains("activeTaskCtrl/lblCurrActiveVal: 20", listed);
            // Handing in row 0 and opening box 0 must each have produced their request.
            run.AssertSent("MSG_C2S_BatchSubmitQuest");
            run.AssertSent("MSG_C2S_GetQuestReward");
            // The hand-in's reward (t_quest 1001: a dance ticket) shows in the reward window and on its row;
            // the box's reward (3) shows alone once the first window is closed.
            string submitted = Between(run.Output, "> click ui_task activeTaskCtrl/m_ActiveWrapContent/0/m_BtnOver", "> click ui_item_reward m_Bg");
            // submitted runs from the hand-in click up to the first reward-window close after it.
            // EndsWith therefore requires the reward window to be the last thing that step's show
            // printed.
            Assert.Contains("activeTaskCtrl/m_ActiveWrapContent/1/m_ArrayRewardItem0/m_CountLbl: 1", submitted);
            Assert.EndsWith("window ui_item_reward (UI_ItemRewardWnd)\n  label m_Root/New Game Object/0/m_countLabel: 1\n", submitted);
            // The box click comes after the first m_Bg close, so this slice ends at the second
            // close and sees only the box's count of 3, not the hand-in's 1.
            string box = Between(run.Output, "> click ui_task activeTaskCtrl/m_ArrayBox0/m_BoxBtn", "> click ui_item_reward m_Bg");
            Assert.EndsWith("window ui_item_reward (UI_ItemRewardWnd)\n  label m_Root/New Game Object/0/m_countLabel: 3\n", box);
            // The replies: the submitted quest is rewarded and sorts last, the activeness and the
            // gems follow.
            int refreshed = run.Output.LastIndexOf("> show", run.Output.IndexOf("> click ui_task tagManager"));
            // LastIndexOf with a start index searches backward from the tab click, so refreshed is
            // the show that follows both resets.
            string afterReplies = run.Output.Substring(refreshed);
            // The activeness went from 20 at the first show to 40. The 200 gems left after the
            // first refresh are what make the second refresh unaffordable.
            Assert.Contains("activeTaskCtrl/lblCurrActiveVal: 40", afterReplies);
            Assert.Contains("activeTaskCtrl/m_ActiveWrapContent/0/m_TitleLbl: Say hello", afterReplies);
            Assert.Contains("panel_1/UI_CommonCurrency/m_Label_Gem: 200", afterReplies);
            // The second refresh costs 250 gems of 200.
            Assert.Single(run.Received, "MSG_C2S_RandQuest");
            Assert.Contains("tip: " + Localization.Get("RefreshRandQuest_GemNotEnough"), run.Output);
            // The monthly tab: the stages of t_quest_monthly, the month's activeness 30 reaches
            // stage 20, whose reward the reply gives.
            Assert.Equal("30", run.Text("ui_task", "monthlyTaskCtrl/m_ActiveLevel"));
            Assert.Contains("m_WrapContent/m_MainRewardCell/m_Label_Level_Node: 20", run.LastShow);
            run.AssertSent("MSG_C2S_GetMonthQuestReward");
            // The final show must print the stage reward window immediately followed by the next
            // echoed command, so that window is the last thing dumped.
            Assert.Contains("window ui_item_reward (UI_ItemRewardWnd)\n  label m_Root/New Game Object/0/m_countLabel: 3\n> ", run.Output.Substring(run.Output.LastIndexOf("> show")));
        }

        /// <summary>
        /// Returns the text from the first occurrence of from up to, but not including, the first
        /// occurrence of to after it. If either string is missing, IndexOf yields -1, Substring
        /// throws and the test fails.
        /// </summary>
        private static string Between(string output, string from, string to)
        {
            int start = output.IndexOf(from);
            return output.Substring(start, output.IndexOf(to, start) - start);
        }

        /// <summary>
        /// The script opens the honor window and the achievement tab, then claims twice. The second
        /// claim has nothing left to claim. It then closes, switches to titles and equips title row
        /// 0.
        /// </summary>
        [Fact]
        public void Achievements_ShowTheListClaimAReward_AndClaimingWithNothingClaimableIsRefused()
        {
            var run = new PlayerRun("world.replies", "quests.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world m_BRBtnCtrl/m_BtnHonor\n" +
                "wait 2\n" +
                "click ui_honor achievementItem\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_honor achievementNode/UI_AchCtrl/sprGetReward\n" +
                "wait 2\n" +
                "click ui_honor achievementNode/UI_AchCtrl/sprGetReward\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_honor closeBtn\n" +
                "click ui_honor titleItem\n" +
                "wait 4\n" +
                "show\n" +
                "click ui_honor titleCtrl/wrapContentHelper/0/equipBtn\n" +
                "wait 2\n" +
                "show\n");
            run.AssertShown("ui_honor");
            Assert.Contains("achievementNode/UI_AchCtrl/wrapContentHelper/0/m_ArryItem0/nameLbl: Rising star", run.Output);
            Assert.Contains("achievementNode/UI_AchCtrl/rewardAchpPointLbl: 100", run.Output);
            // The nested searches find the achievement claim click, then the wait 2 after it, then
            // the next show. That show follows the second claim, and the slice stops at the close
            // click.
            int claimed = run.Output.IndexOf("> show", run.Output.IndexOf("> wait 2", run.Output.IndexOf("> click ui_honor achievementNode")));
            string afterClaim = run.Output.Substring(claimed, run.Output.IndexOf("> click ui_honor closeBtn") - claimed);
            Assert.Contains("achievementNode/UI_AchCtrl/currAchPointLbl: 150", afterClaim);
            // The reply claims the 100-point tier: its reward shows and the next tier is 200.
            Assert.Contains("window ui_item_reward", afterClaim);
            Assert.Contains("achievementNode/UI_AchCtrl/rewardAchpPointLbl: 200", afterClaim);
            // Only the first claim reached the server; the second was refused with the tip checked
            // next.
            Assert.Single(run.Received, "MSG_C2S_GetAchievementReward");
            Assert.Contains("tip: " + Localization.Get("暂无可领取的成就奖励"), run.Output);
            // Titles: the t_title rows, the pushed title owned but not worn; equipping it sends
            // EquipTitle and the reply makes it the role's title.
            int titles = run.Output.IndexOf("> show", run.Output.IndexOf("> click ui_honor titleItem"));
            // The slice stops at the equip click, so the missing worn-title label is checked
            // before any equip reply arrives.
            string beforeEquip = run.Output.Substring(titles, run.Output.IndexOf("> click ui_honor titleCtrl") - titles);
            Assert.Contains("titleCtrl/wrapContentHelper/0/titleNameLbl: Rising Star", beforeEquip);
            Assert.DoesNotContain("titleCtrl/titleInfoCtrl/titleName", beforeEquip);
            run.AssertSent("MSG_C2S_EquipTitle");
            // run.Text reads the worn title after the equip reply, which the slice above excluded.
            Assert.Equal("Rising Star", run.Text("ui_honor", "titleCtrl/titleInfoCtrl/titleName"));
        }

        [Fact]
        public void Titles_EquippingAPermanentTitle_ShowsItsTimeAsPermanent()
        {
            // Nothing is worn at the opening; the worn title's time label follows the equip reply.
            var run = new PlayerRun("world.replies", "quests.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world m_BRBtnCtrl/m_BtnHonor\n" +
                "wait 2\n" +
                "click ui_honor titleItem\n" +
                "wait 4\n" +
                "click ui_honor titleCtrl/wrapContentHelper/0/equipBtn\n" +
                "wait 2\n" +
                "show\n");
            run.AssertSent("MSG_C2S_EquipTitle");
            // The expected text goes through Localization.Get with the same key the client uses,
            // so the check holds with whatever language table is loaded.
            Assert.Equal(Localization.Get("永 久"), run.Text("ui_honor", "titleCtrl/lbl_aging"));
        }

        [Fact]
        public void CheckIn_TheWorldEntryOpensTheWindowWhichChecksInAndMarksTheDay_AndASecondCheckInTheSameDayIsRefused()
        {
            // The window opens by itself at the day's first world entry (a PlayerPrefs key that
            // outlives a run) and checks in: the button is hidden.
            var run = new PlayerRun("world.replies", "quests.replies");
            // This script leaves the check-in window open. It waits for the check-in and its
            // reward, closes both windows, then clicks the world's check-in button, which must be
            // inactive.
            run.Run(PlayerRun.EnterWorldCheckedIn +
                "wait 2\n" +
                "show\n" +
                "click ui_item_reward m_Bg\n" +
                "click ui_checkin m_BtnClose\n" +
                "wait 1\n" +
                "click ui_world_up_button m_BtnCheckIn\n" +
                "wait 1\n");
            run.AssertShown("ui_checkin");
            Assert.Equal("Day 1", run.Text("ui_checkin", "m_ListItem0/m_LabelDay"));
            Assert.Equal("Day 7", run.Text("ui_checkin", "m_ListItem6/m_LabelDay"));
            run.AssertShown("ui_item_reward");
            Assert.Equal("5", run.Text("ui_item_reward", "m_Root/New Game Object/0/m_countLabel"));
            // Checked in today: the world hides the check-in button, and nothing more is sent.
            Assert.Contains("not active: ui_world_up_button m_BtnCheckIn", run.Output.Substring(run.Output.LastIndexOf("> click ui_checkin m_BtnClose")));
            // One CheckIn_Act in total: the automatic check-in was sent and the hidden button
            // added nothing.
            Assert.Single(run.Received, "MSG_C2S_CheckIn_Act");
        }

        [Fact]
        public void SevenDays_TheButtonOpensTheWindow_ACellNotYetClaimableIsRefused_ThenItsRewardIsClaimed()
        {
            // The same cell is clicked twice, before and after reopening the window. The first
            // click finds the quest open; by the second, the replies allow the claim.
            var run = new PlayerRun("world.replies", "quests.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world_up_button m_BtnSevenDaysBattle\n" +
                "wait 1\n" +
                "click ui_seven_days_of_battle cell_TaskList0/bg\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_seven_days_of_battle btn_Close\n" +
                "click ui_world_up_button m_BtnSevenDaysBattle\n" +
                "wait 1\n" +
                "click ui_seven_days_of_battle cell_TaskList0/bg\n" +
                "wait 1\n" +
                "show\n");
            run.AssertSent("MSG_C2S_GetActivitySevenFight");
            Assert.Equal("Dance one song on day one", run.Text("ui_seven_days_of_battle", "cell_TaskList0/task_Description"));
            // Day one's quest was still open at the first click: only the reward preview opened.
            int preview = run.Output.IndexOf("window ui_item_reward_preview");
            int reopened = run.Output.IndexOf("> click ui_seven_days_of_battle btn_Close");
            // InRange is inclusive. A missing preview gives -1 and fails, and a preview after the
            // close click would mean it came from the second attempt.
            Assert.InRange(preview, 0, reopened);
            // Only the second click claimed; its reward count of 2 is in the final show.
            Assert.Single(run.Received, "MSG_C2S_ActivitySevenFightReward");
            Assert.Contains("m_Root/New Game Object/0/m_countLabel: 2", run.LastShow);
        }
    
        [Fact]
        public void RankLists_TheHallAndAListFromTheReplies_AndTab10AskedForInTheAllTimeView()
        {
            var run = new PlayerRun("world.replies", "quests.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world_up_button m_BtnRank\n" +
                "wait 3\n" +
                "click ui_rank tagManager/m_TagArray1.m_Cell/1\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_rank tagManager/m_TagArray10.m_Cell/10\n" +
                "wait 2\n");
            // Opening the rank window asks for the hall before any tab is clicked.
            run.AssertSent("MSG_C2S_Rank_GetHall");
            // Tab 1's page: the rows of Rank_GetDatas and the player's own rank.
            Assert.Equal("Top Dancer", run.Text("ui_rank", "contentHelper/0/nickNameLbl1"));
            Assert.Equal("4500", run.Text("ui_rank", "contentHelper/1/rankValueLbl"));
            Assert.Equal("5", run.Text("ui_rank", "myselfRankLbl"));
            // Tab 10 (the magnificence list) lacks only a weekly list: the all-time view asks for it.
            Assert.DoesNotContain("tip: " + Localization.Get("暂无华丽榜的周榜"), run.Output);
            // Two GetDatas requests: tab 1's page and tab 10's all-time list. Together with the
            // absent weekly-list tip, this shows tab 10 was not refused.
            Assert.Equal(2, System.Array.FindAll(run.Received, r => r == "MSG_C2S_Rank_GetDatas").Length);
        }

        [Fact]
        public void EggWelfare_FromTheGiftBagTheWindowShowsTheEggsUsedAndClaimsATier()
        {
            var run = new PlayerRun("world.replies", "quests.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world m_BtnEasterEggs\n" +
                "wait 1\n" +
                "click ui_mall_gift_bag btn_EggWelfare\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_egg_welfareWnd contentHelper/0/btn_Receive\n" +
                "wait 2\n" +
                "show\n");
            run.AssertSent("MSG_C2S_GetActivityEgg");
            // GetActivityEgg's state: 6 eggs used; the tiers of t_activity_welfare_egg.
            Assert.Contains("lbl_TotalTime: [134268]当前已使用[-][E70B44]6个[-][134268]Surprise egg[-]", run.Output);
            Assert.Contains("contentHelper/0/m_Grid/cell_Item/lbl_Count: x1", run.Output);
            run.AssertSent("MSG_C2S_GetActivityEggReward");
            // The claimed 5-egg tier sorts after the open 20-egg one, and its reward shows.
            Assert.Equal("x10", run.Text("ui_egg_welfareWnd", "contentHelper/0/m_Grid/cell_Item/lbl_Count"));
            run.AssertShown("ui_item_reward");
        }

        [Fact]
        public void EggWelfare_OpenedTwiceFromTheGiftBag_StillListsItsTiers()
        {
            var run = new PlayerRun("world.replies", "quests.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\nclick ui_world m_BtnEasterEggs\nwait 1\n" +
                "click ui_mall_gift_bag btn_EggWelfare\nwait 2\nclick ui_mall_gift_bag btn_EggWelfare\nwait 2\nshow\n");
            // After a second open, both tiers are still listed in order, x1 then x10, and nothing
            // threw.
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Equal("x1", run.Text("ui_egg_welfareWnd", "contentHelper/0/m_Grid/cell_Item/lbl_Count"));
            Assert.Equal("x10", run.Text("ui_egg_welfareWnd", "contentHelper/1/m_Grid/cell_Item/lbl_Count"));
        }
    }
}
