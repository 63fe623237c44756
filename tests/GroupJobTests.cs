/*
 * Drives dance group, dance ball, master and guardian angel jobs through scripted player runs, one
 * run per test, each loaded with the world reply file plus group, member or master reply files.
 * Each script enters the world, opens a window from the world UI and repeats the action under
 * test, often twice or with bad input first, so that a refused or repeated step can be told apart
 * from the accepted one. The evidence comes from the output's tips, labels and inactive-click
 * lines, from labels read back with Text, and from the message names in Received.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>Dance group and dance ball jobs: stubs/GameServer/groups.replies.</summary>
    public class GroupJobTests
    {
        [Fact]
        public void DanceGroup_ListsThePage_NewMembersCountdown_TitleRewardFromTheManorAndTheBaseWindow()
        {
            var run = new PlayerRun("world.replies", "groups.replies");
            // Without the member reply file the player starts outside any group, so the button
            // opens the list, and creating Silver Step leads into the group window. Its title
            // reward is clicked twice: the first click opens the item and the base window, and the
            // second finds the reward hidden.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 2\nshow\n" +
                "click ui_dance_regiment_list createBtn\nwait 1\n" +
                "type ui_create_dance_regiment inPut Silver Step\nclick ui_create_dance_regiment okBtn\nwait 12\n" +
                "click ui_dance_regiment titleReward/tex\nwait 2\nshow\n" +
                "click ui_dance_regiment titleReward/tex\nclick ui_item_info m_BtnClose\nwait 1\n" +
                "click ui_dance_base m_tagManagerRightRoot/m_TagArray3.m_Cell/3\nwait 2\nshow\n" +
                "click ui_dance_base m_tagManagerRightRoot/m_TagArray4.m_Cell/4\nwait 1\n" +
                "click ui_dance_base m_tagManagerRightRoot/m_TagArray4.m_Panel/titleReward/tex\nwait 1\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The list window shows both groups of the page.
            Assert.Contains("label array0/nameLbl: Starfall", run.Output);
            Assert.Contains("label array1/nameLbl: Moonlight", run.Output);
            // A member of less than a day sees the guardian angel's countdown.
            Assert.Matches(@"label labelCountDown: 23:59:\d\d", run.Output);
            // The manor's title reward opens the base window and the item, then hides.
            Assert.Contains("window ui_dance_base", run.Output);
            Assert.Contains("label m_LabelName: Group Title Scroll", run.Output);
            Assert.Contains("not active: ui_dance_regiment titleReward/tex", run.Output);
            // The base window's group list tab shows both groups too.
            Assert.Contains("label drListCtrlArray1/nameLbl: Moonlight", run.Output);
            // The title rewards' tab of the base window shows the item again.
            run.AssertShown("ui_item_info");
            // Tab 4's own reward link reopens the item window, which the manor's link no longer
            // offers.
            Assert.Equal("Group Title Scroll", run.Text("ui_item_info", "m_LabelName"));
        }

        [Fact]
        public void DanceGroup_Card_SignsOnce_ASecondSignSendsNothing()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            // signCardBtn is pressed twice, once before and once after the reward window is
            // closed, and only the first press may reach the server.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_CardBtn\nwait 2\n" +
                "click ui_dg_card signCardBtn\nwait 2\nshow\nclick ui_item_reward m_Bg\nwait 1\n" +
                "click ui_dg_card signCardBtn\nwait 2\n");
            // The card's reward (t_system_config 101) shows as the sign's reward.
            Assert.Equal("1", run.Text("ui_dg_card", "grid/ui_goods_item/m_countLabel"));
            run.AssertShown("ui_item_reward");
            // Single over Received fails on a second Sign, so the repeated press must send
            // nothing.
            Assert.Single(run.Received, "MSG_C2S_DanceGroup_Sign");
        }

        [Fact]
        public void DanceGroup_Title_Renamed_ABuiltInTitleCannotBeRemoved()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            // Title 1's delete button is clicked while it is hidden. Its rename button then opens
            // the title editor, where the new name is typed and confirmed.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_BaseBtn\nwait 2\n" +
                "click ui_dance_base m_tagManagerRightRoot/m_TagArray1.m_Cell/1\nwait 2\n" +
                "click ui_dance_base rightWrapContentHelper/1/itemBgSpr\nwait 1\n" +
                "click ui_dance_base rightWrapContentHelper/1/deleteBtn\nclick ui_dance_base rightWrapContentHelper/1/changeBtn\nwait 2\n" +
                "type ui_add_dg_post posNameInput Wardrobe Chief\nclick ui_add_dg_post okBtn\nwait 2\nshow\n");
            // Elder (title 3) is built in: its delete button stays hidden.
            Assert.Contains("not active: ui_dance_base rightWrapContentHelper/1/deleteBtn", run.Output);
            // The hidden delete click must not reach the server, while the rename must send
            // exactly one update.
            run.AssertNotSent("MSG_C2S_DanceGroup_RemoveTitle");
            Assert.Single(run.Received, "MSG_C2S_DanceGroup_UpdateTitle");
            // Renamed: the name typed shows.
            Assert.Equal("Wardrobe Chief", run.Text("ui_dance_base", "rightWrapContentHelper/1/postLbl"));
        }

        [Fact]
        public void DanceGroup_List_OwnApplications_AGroupsInfo_CancelAndApplyAgain()
        {
            var run = new PlayerRun("world.replies", "groups.replies");
            // selfApplyBtn switches the list to the player's own applications. Cell 0 is then
            // inspected, cancelled twice and applied to again, and finally the full list is
            // reopened.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 2\nclick ui_dance_regiment_list selfApplyBtn\nwait 2\n" +
                "click ui_dance_regiment_list array0/infoBtn\nwait 2\nshow\nclick ui_dg_info closeBtn\nwait 1\n" +
                "click ui_dance_regiment_list array0/cancelAppltBtn\nwait 2\nclick ui_dance_regiment_list array0/cancelAppltBtn\n" +
                "click ui_dance_regiment_list array0/applyBtn\nwait 2\nclick ui_dance_regiment_list danceGroupListBtn\nwait 2\n");
            run.AssertSent("MSG_C2S_DanceGroup_GetSelfApplyList");
            Assert.Equal("Sunrise", run.Text("ui_dance_regiment_list", "array0/nameLbl"));
            Assert.Equal("Early birds", run.Text("ui_dg_info", "annContentLbl"));
            // Once cancelled, the cell offers to apply again, and no second cancel.
            Assert.Single(run.Received, "MSG_C2S_DanceGroup_CancelApply");
            Assert.Contains("not active: ui_dance_regiment_list array0/cancelAppltBtn", run.Output);
            run.AssertSent("MSG_C2S_DanceGroup_Apply");
            // Exactly two GetList requests may arrive across the run's openings of the list.
            Assert.Equal(2, System.Linq.Enumerable.Count(run.Received, r => r == "MSG_C2S_DanceGroup_GetList"));
        }

        [Fact]
        public void DanceGroup_QuickJoin_EntersTheManor_ASecondClickIsTooSoon()
        {
            var run = new PlayerRun("world.replies", "groups.replies");
            // Two quick-join clicks come with no wait between them, so the second is refused as
            // too frequent. The 12-second wait then lets the accepted join take the player into a
            // room.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 2\n" +
                "click ui_dance_regiment_list quickJoinGroupBtn\nclick ui_dance_regiment_list quickJoinGroupBtn\nwait 12\nshow\n");
            Assert.Contains("tip: " + Localization.Get("申请过于频繁，请稍后再试"), run.Output);
            // There is one AutoApply despite the two clicks, and QuickEnterRoom and the group
            // window follow it.
            Assert.Single(run.Received, "MSG_C2S_DanceGroup_AutoApply");
            run.AssertSent("MSG_C2S_QuickEnterRoom");
            run.AssertShown("ui_dance_regiment");
        }

        [Fact]
        public void DanceGroup_Leader_HandsTheLeadToRosa_ThenQuits_NoMemberPickedIsRefused()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            // The leader clicks quit, then transfer, and presses transfer's OK before any member
            // is picked. The arrow then opens the member list, member 0 is picked and OK confirms.
            // As a member, the player then clicks transfer and quit, and confirms the quit box.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_BaseBtn\nwait 2\n" +
                "click ui_dance_base m_tagManagerRightRoot/m_TagArray2.m_Cell/2\nwait 2\n" +
                "click ui_dance_base btnQuitDanceGroup\nclick ui_dance_base transforLeaderBtn\nwait 1\n" +
                "click ui_dance_base changerLeaderCtrl/okBtn\nwait 1\nclick ui_dance_base changerLeaderCtrl/arrowBtn\nwait 1\n" +
                "click ui_dance_base changerLeaderCtrl/wrapContentHelper/0\nclick ui_dance_base changerLeaderCtrl/okBtn\nwait 2\nshow\n" +
                "click ui_dance_base transforLeaderBtn\nclick ui_dance_base btnQuitDanceGroup\nwait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\nwait 2\nclick ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 2\n");
            // The leader has no quit button; handing the lead on needs a member picked first.
            Assert.Contains("not active: ui_dance_base btnQuitDanceGroup", run.Output);
            Assert.Contains("tip: " + Localization.Get("DanceGroup_UnSelectPlayer"), run.Output);
            // Only the confirm made with a member picked sends ChangeLeader; the earlier OK is
            // refused with the unselected-player tip.
            Assert.Single(run.Received, "MSG_C2S_DanceGroup_ChangeLeader");
            // The check uses Contains rather than Equal, so the leader label only has to include
            // Rosa's name.
            Assert.Contains("Rosa", run.Text("ui_dance_base", "leaderNameLbl"));
            // Now a member: no transfer button, a quit button; quitting leaves the group, so the
            // dance group button opens the list again.
            Assert.Contains("not active: ui_dance_base transforLeaderBtn", run.Output);
            Assert.Single(run.Received, "MSG_C2S_DanceGroup_Quit");
            run.AssertSent("MSG_C2S_DanceGroup_GetList");
        }

        [Fact]
        public void DanceGroup_GroupMail_ToTheElders_AnEmptyTitleIsRefused()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            // OK is pressed before the title is typed, so the first attempt is refused. The title,
            // the body and the second title's checkbox are then set, and OK sends the mail.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_BaseBtn\nwait 2\n" +
                "click ui_dance_base m_tagManagerRightRoot/m_TagArray2.m_Cell/2\nwait 2\nclick ui_dance_base sendGroupMailBtn\nwait 2\nshow\n" +
                "click ui_dance_regiment_group_mail okBtn\ntype ui_dance_regiment_group_mail inputTitle Practice\n" +
                "type ui_dance_regiment_group_mail input Eight tonight\nclick ui_dance_regiment_group_mail grid/mailBtnCtrlPrefab#1/checkBox\n" +
                "click ui_dance_regiment_group_mail okBtn\nwait 2\n");
            // The titles to write to (the last, the add slot, has none).
            Assert.Contains("label grid/mailBtnCtrlPrefab/titleLbl: Elder", run.Output);
            Assert.Contains("tip: " + Localization.Get("请输入邮件标题!"), run.Output);
            // Single proves that the refused first OK sent no mail.
            Assert.Single(run.Received, "MSG_C2S_DanceGroup_SendMail");
            Assert.Contains("tip: " + Localization.Get("DanceGroup_MailSendSuc"), run.Output);
        }

        [Fact]
        public void DanceGroup_GroupMail_AnEmptyContentIsRefused()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            // Here the title is typed and a recipient is checked, but OK comes before the body, so
            // that OK must be refused.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_BaseBtn\nwait 2\n" +
                "click ui_dance_base m_tagManagerRightRoot/m_TagArray2.m_Cell/2\nwait 2\nclick ui_dance_base sendGroupMailBtn\nwait 2\n" +
                "type ui_dance_regiment_group_mail inputTitle Practice\nclick ui_dance_regiment_group_mail grid/mailBtnCtrlPrefab#1/checkBox\n" +
                "click ui_dance_regiment_group_mail okBtn\nwait 1\n" +
                "type ui_dance_regiment_group_mail input Eight tonight\nclick ui_dance_regiment_group_mail okBtn\nwait 2\n");
            // The input's value is empty, not null: the first OK is refused and only the second
            // mail is sent.
            Assert.Contains("tip: " + Localization.Get("DanceGroup_InputMailContent"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_DanceGroup_SendMail");
        }

        [Fact]
        public void DanceGroup_Rename_AnEmptyNameIsRefused()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_BaseBtn\nwait 2\n" +
                "click ui_dance_base changeNameBtn\nwait 1\nclick ui_dance_base changeDGNameCtrl/okBtn\n" +
                "type ui_dance_base changeDGNameCtrl/input Golden Step\nclick ui_dance_base changeDGNameCtrl/okBtn\nwait 2\nshow\n");
            // The first okBtn press, with the input untouched, gives the name-required tip and
            // sends nothing; the typed name then goes through once.
            Assert.Contains("tip: " + Localization.Get("DanceGroup_CreateName"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_DanceGroup_Rename");
            Assert.Equal("Golden Step", run.Text("ui_dance_base", "dgNameLbl"));
        }

        [Fact]
        public void DanceGroup_ApplicationSettings_ALevelOnlyWithTheLevelOption()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            // addBtn is pressed once before checkBoxArray1 is ticked and twice after it, and OK
            // then saves the settings.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_BaseBtn\nwait 2\n" +
                "click ui_dance_base applySetBtn\nwait 2\nclick ui_dance_base applySetCtrl/addBtn\n" +
                "click ui_dance_base applySetCtrl/checkBoxArray1\nclick ui_dance_base applySetCtrl/addBtn\nclick ui_dance_base applySetCtrl/addBtn\nshow\n" +
                "click ui_dance_base applySetCtrl/okBtn\nwait 2\n");
            run.AssertSent("MSG_C2S_DanceGroup_GetApplySetting");
            // Open to all (the reply's type 0): the level cannot be raised.
            Assert.Contains("tip: " + Localization.Get("DanceGroup_SelectWrong"), run.Output);
            // The level label reads 3 after the three presses, the first of which was refused.
            Assert.Equal("3", run.Text("ui_dance_base", "applySetCtrl/levelLLbl"));
            // Only okBtn's save reaches the server as UpdateApplySetting, and only once.
            Assert.Single(run.Received, "MSG_C2S_DanceGroup_UpdateApplySetting");
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void DanceBall_WaitingRoom_Rank_GiftsNotYetReachedAreRefused()
        {
            var run = new PlayerRun("world.replies", "groups.replies");
            // The world map's danceBall entry opens the waiting room, and the rank and gift
            // windows are opened from it. The gift's get button is then pressed while the score is
            // too low.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map danceBall\nwait 4\nclick ui_dance_ball_waitroom m_BtnRank\nwait 2\n" +
                "click ui_dance_ball_waitroom m_BtnGift\nwait 2\nshow\nclick ui_dance_ball_gift btnGet\nwait 1\n");
            run.AssertSent("MSG_C2S_DanceParty_Rank");
            Assert.Equal("Belle", run.Text("ui_dance_ball_rank", "contentHelper/0/singleRoleName"));
            Assert.Equal("2", run.Text("ui_dance_ball_rank", "myRank"));
            // The gift tier (t_ball_gift: 100 points) is beyond the ball's score of 0.
            Assert.Equal("100", run.Text("ui_dance_ball_gift", "contentHelper/0/lblScore"));
            Assert.Contains("tip: " + Localization.Get("当前没有奖励可领取"), run.Output);
            // The score is checked before any request is made, so no GiftReward reaches the
            // server.
            run.AssertNotSent("MSG_C2S_DanceParty_GiftReward");
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void Master_Declaration_Changed_ASensitiveWordIsRefused()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_master.replies");
            // The declaration is first submitted containing a word the run flags as sensitive, and
            // then with plain text.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnMaster\nwait 2\nclick ui_master_info declaration\nwait 1\n" +
                "type ui_master_content inputName a badword here\nclick ui_master_content btnConfirm\nwait 1\n" +
                "type ui_master_content inputName Practice every day\nclick ui_master_content btnConfirm\nwait 2\nshow\n");
            // This tip is compared as literal text that names the word, not through Localization.
            Assert.Contains("tip: 含有敏感词：badword", run.Output);
            // Single shows that the flagged text never reached the server.
            Assert.Single(run.Received, "MSG_C2S_Master_ChangeInfo");
            Assert.Contains("tip: " + Localization.Get("更改成功"), run.Output);
            Assert.Equal("Practice every day", run.Text("ui_master_info", "declaration/labelDeclaration"));
        }

        [Fact]
        public void GuardianAngel_Eclosion_IntoTheLastGod_ASecondIsRefused()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            // eclosionBtn is pressed twice, with a 10-second wait after the first press before the
            // second.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_ManorBtn\nwait 12\n" +
                "click ui_dance_regiment guardianAngleBtn\nwait 2\nshow\nclick ui_guardian_angle eclosionBtn\nwait 10\n" +
                "click ui_guardian_angle eclosionBtn\nwait 1\nshow\n");
            // God 1's materials (t_god: five black pearls) against the bag's five.
            Assert.Contains("label eclosionLbl: 5/5", run.Output);
            // There is one God_Upgrade, because the second press is refused before anything is
            // sent.
            Assert.Single(run.Received, "MSG_C2S_God_Upgrade");
            // The success tip is built with string.Format from the upgraded god's name, Dawn
            // Keeper.
            Assert.Contains("tip: " + string.Format(Localization.Get("守护神 {0} 羽化成功！"), "Dawn Keeper"), run.Output);
            // God 2 is the last: a second eclosion is refused.
            Assert.Contains(Localization.Get("新的守护神暂未开放,敬请期待!"), run.Output);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void DanceBall_Lobby_TheWaitingListBringsTheWaitingRoom()
        {
            var run = new PlayerRun("world.replies", "groups.replies");
            // A single click on the world map's danceBall entry, followed by a dump after three
            // seconds.
            run.Run(PlayerRun.EnterWorld + "click ui_world_map danceBall\nwait 3\nshow\n");
            // Entering the ball sends EnterWait, and the answer opens the waiting room, whose
            // title and left player name are read back.
            run.AssertSent("MSG_C2S_DanceParty_EnterWait");
            run.AssertShown("ui_dance_ball_waitroom");
            Assert.Equal("Evening Ball", run.Text("ui_dance_ball_waitroom", "m_Title"));
            Assert.Equal("Dancer", run.Text("ui_dance_ball_waitroom", "m_LeftCharTop/lbl_Name"));
        }
    }
}
