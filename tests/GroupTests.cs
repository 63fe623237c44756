/*
 * Scripts player sessions through joining and running a dance group, the guardian angel, the dance
 * company war, family, master halls and the dance ball. Each session runs against a stub server
 * fed by reply files. Every test builds a PlayerRun from the named replies and, in two tests, adds
 * rank replies from a temporary file deleted right after loading. It then runs EnterWorld plus its
 * own commands. Tips are compared through Localization.Get, so the checks follow the localised
 * text rather than fixed strings. Refused inputs are proven by Assert.Single on Received: the
 * refused attempt must add no frame beside the accepted one.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>Dance group, dance company war, family: stubs/GameServer/groups.replies (and groups_member.replies for a member).</summary>
    public class GroupTests
    {
        [Fact]
        public void DanceGroup_ListSearchApplyCreate_FullGroupEmptyIdAndEmptyNameAreRefused()
        {
            var run = new PlayerRun("world.replies", "groups.replies");
            // Applies to the first listed group, which is full, then searches with no id. It
            // searches id 503 and applies to the result, tries to create with no name, creates
            // Silver Step, waits for the manor and clicks the guardian angel.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 2\nshow\n" +
                "click ui_dance_regiment_list array0/applyBtn\nwait 1\n" +
                "click ui_dance_regiment_list findBtn\nwait 1\n" +
                "type ui_dance_regiment_list inputDanceGroupId 503\nclick ui_dance_regiment_list findBtn\nwait 2\nshow\n" +
                "click ui_dance_regiment_list array0/applyBtn\nwait 2\n" +
                "click ui_dance_regiment_list createBtn\nwait 1\n" +
                "click ui_create_dance_regiment okBtn\nwait 1\n" +
                "type ui_create_dance_regiment inPut Silver Step\nclick ui_create_dance_regiment okBtn\nwait 12\n" +
                "click ui_dance_regiment guardianAngleBtn\nwait 1\n");
            run.AssertSent("MSG_C2S_DanceGroup_GetList");
            Assert.Contains("label array0/nameLbl: Starfall", run.Output);
            // 40 of 40 members: the first apply is refused here, which is why only one apply frame
            // is expected below.
            Assert.Contains("label array0/countLbl: 40/40", run.Output);
            Assert.Contains("tip: " + Localization.Get("DanceGroup_MemberFull"), run.Output);
            Assert.Contains("tip: " + Localization.Get("DanceGroup_InputId"), run.Output);
            // Single proves the empty-id search sent nothing; only the search for 503 went out.
            Assert.Single(run.Received, "MSG_C2S_DanceGroup_SearchGroup");
            Assert.Equal("Sunrise", run.Text("ui_dance_regiment_list", "array0/nameLbl"));
            // The list is redrawn from the search reply, so row 0 now shows the found group and
            // its rank.
            Assert.Equal("7", run.Text("ui_dance_regiment_list", "array0/rankLbl"));
            Assert.Single(run.Received, "MSG_C2S_DanceGroup_Apply");
            Assert.Contains("tip: " + Localization.Get("DanceGroup_CreateName"), run.Output);
            // The nameless create is refused by the client; only the Silver Step create is sent.
            Assert.Single(run.Received, "MSG_C2S_DanceGroup_Create");
            // The group's SyncInfo makes the player a member: the manor is asked for.
            run.AssertSent("MSG_C2S_QuickEnterRoom");
            // In the manor, a member of less than 24 hours is refused the guardian angel.
            Assert.Contains("tip: " + Localization.Get("加入舞团24小时内不能参与 守护神 玩法哦!"), run.Output);
            // The tip alone is not enough: the guardian angel window must also never have opened.
            Assert.DoesNotContain("window ui_guardian_angle", run.Output);
        }

        [Fact]
        public void DanceGroup_BaseButtonOpensTheBaseWindowOnTheBaseTab()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            // Only the base button is clicked and no tab is chosen, so the window has to settle on
            // the base tab by itself.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\n" +
                "click ui_world m_BRBtnCtrl/m_BaseBtn\nwait 2\nshow\n");
            run.AssertShown("ui_dance_base");
            Assert.DoesNotContain("window ui_build_dg_base", run.Output);
            // The base tab: the group's base info, and no tab's list drawn.
            Assert.Equal("Silver Step", run.Text("ui_dance_base", "dgNameLbl"));
            Assert.Equal("120/500", run.Text("ui_dance_base", "expLabel"));
            // No postLbl row means the titles tab's list was not drawn while the base tab shows.
            Assert.DoesNotContain("rightWrapContentHelper/0/postLbl", run.Output);
        }

        [Fact]
        public void DanceGroup_AsLeader_AddsATitle_AssignsIt_KicksAMember_UpdatesTheAnnouncement()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            // Tab 1 lists titles and tab 2 members. Each step ends with a show of ui_dance_base,
            // so every stage leaves a dump of that window in the output.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_BaseBtn\nwait 2\n" +
                "click ui_dance_base m_tagManagerRightRoot/m_TagArray1.m_Cell/1\nwait 2\n" +
                "click ui_dance_base rightWrapContentHelper/2/addPostBtn\nwait 2\nclick ui_add_dg_post okBtn\nwait 1\n" +
                "type ui_add_dg_post posNameInput Stage Manager\nclick ui_add_dg_post okBtn\nwait 2\nshow ui_dance_base\n" +
                "click ui_dance_base m_tagManagerRightRoot/m_TagArray2.m_Cell/2\nwait 2\n" +
                "click ui_dance_base memberListWrapContentHelper/1\nwait 2\nclick ui_view_information changePostBtn\nwait 2\n" +
                "click ui_transfor_post grid/prefab/btn\nwait 2\nshow ui_dance_base\n" +
                "click ui_dance_base memberListWrapContentHelper/1\nwait 2\nclick ui_view_information kickOutBtn\nwait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\nwait 2\nshow ui_dance_base\n" +
                "click ui_dance_base noticeTitleGo\nwait 1\ntype ui_dance_base editNoticeCtrl/input Practice at eight\n" +
                "click ui_dance_base editNoticeCtrl/okBtn\nwait 2\nshow ui_dance_base\n");
            // The first OK, with no title name, gives this tip; Single below proves it sent
            // nothing.
            Assert.Contains("tip: " + Localization.Get("DanceGroup_InputPostName"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_DanceGroup_AddTitle");
            // The new title shows under the name typed.
            Assert.Contains("label rightWrapContentHelper/3/postLbl: Stage Manager", run.Output);
            // The new title takes row 3 after rows 0 to 2, with no holders yet out of 5 places.
            Assert.Contains("label rightWrapContentHelper/3/memberCountLbl: 0/5", run.Output);
            run.AssertSent("MSG_C2S_DanceGroup_AssignTitle");
            Assert.Contains("label memberListWrapContentHelper/1/titleLbl: Elder", run.Output);
            run.AssertSent("MSG_C2S_DanceGroup_KickMember");
            // After the kick reply the member count ends in 1 of 30; EndsWith ignores any prefix
            // text in the label.
            Assert.EndsWith("1/30", run.Text("ui_dance_base", "memberCountLbl"));
            // Text gives null for a label no longer drawn, as the stage-rank test relies on, so ??
            // turns that into an empty string, which counts as Rosa gone.
            Assert.DoesNotContain("Rosa", run.Text("ui_dance_base", "memberListWrapContentHelper/1/nameLbl") ?? "");
            run.AssertSent("MSG_C2S_DanceGroup_UpdateAnnouncement");
            // The notice label shows the typed text once the update reply has come back.
            Assert.Equal("Practice at eight", run.Text("ui_dance_base", "dgNoticeLbl"));
        }

        [Fact]
        public void GuardianAngel_FromTheManorHud_SacrificesAPearl_QuickFetes_AndPrays()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            // Offers the first pearl in the sacrifice window and quick-fetes on the first model.
            // It then prays with gold and confirms the god message box.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_ManorBtn\nwait 12\n" +
                "click ui_dance_regiment guardianAngleBtn\nwait 2\nclick ui_guardian_angle sacrificeBtn\nwait 2\n" +
                "click ui_sacrifice sacrificeItemArray0/sacriBtn\nwait 2\nshow\nclick ui_sacrifice closeBtn\nwait 1\n" +
                "click ui_guardian_angle fetaBtn\nwait 2\nclick ui_feta modelGrid/modelItemPrefab\nwait 2\n" +
                "click ui_start_feta quickFetaBtn\nwait 2\nshow\nclick ui_start_feta closeBtn\nwait 1\nclick ui_feta closeBtn\nwait 1\n" +
                "click ui_guardian_angle prayBtn\nwait 2\nclick ui_pray goldPrayBtn\nwait 1\nclick ui_god_message_box okBtn\nwait 2\n");
            // A pearl offered: the god's experience and the bag's pearls follow the reply.
            run.AssertSent("MSG_C2S_God_AddExp");
            Assert.Contains("label expStrip/expLbl: 60/200", run.Output);
            // The bag's pearl count reads x4 after one is offered, as set from the reply.
            Assert.Contains("label sacrificeItemArray0/countLbl: x4", run.Output);
            // The feta: the stage's rank, then a quick sacrifice raises its score.
            run.AssertSent("MSG_C2S_God_GetStageInfo");
            Assert.Equal("Rosa", run.Text("ui_start_feta", "rankItemArray0/nameLbl"));
            run.AssertSent("MSG_C2S_God_Sacrifice");
            // fetaDegreeLbl reads current/maximum; after the quick sacrifice it reads 350 of 1000.
            Assert.Equal("350/1000", run.Text("ui_start_feta", "fetaDegreeLbl"));
            run.AssertSent("MSG_C2S_God_Pray");
            Assert.Contains("tip: " + Localization.Get("祈福成功!"), run.Output);
        }

        [Fact]
        public void GuardianAngel_TheStagesRankSkipsARoleNoLongerInTheGroup()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            // The stage's rank is led by role 20099, one who has left the group, before Rosa.
            string rank = System.IO.Path.GetTempFileName();
            // Two rows follow the leading u16, each a rank, a role id and a score: rank 1 is role
            // 20099 with 300, rank 2 is role 20010 with 250.
            System.IO.File.WriteAllText(rank, "on MSG_C2S_God_GetStageInfo\nreply MSG_S2C_God_GetStageInfoRes u16 2\n" +
                "  u16 1 u32 20099 u32 300\n  u16 2 u32 20010 u32 250\n  bool true\n");
            run.Server.LoadReplies(rank);
            System.IO.File.Delete(rank);
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_ManorBtn\nwait 12\n" +
                "click ui_dance_regiment guardianAngleBtn\nwait 2\nclick ui_guardian_angle fetaBtn\nwait 2\n" +
                "click ui_feta modelGrid/modelItemPrefab\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            run.AssertSent("MSG_C2S_God_GetStageInfo");
            // The window shows, the former member's row left hidden.
            Assert.Equal("250/1000", run.Text("ui_start_feta", "fetaDegreeLbl"));
            // Row 0 has no name label: the role no longer in the group gets no name in the first
            // row, and the window does not fail on it.
            Assert.Null(run.Text("ui_start_feta", "rankItemArray0/nameLbl"));
        }

        [Fact]
        public void GuardianAngel_TheFetasRankOfOneFullPage_ADragAtItsEndAsksForThatPageAgain()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            // 20 ranked: one full page of 20, so page 0 is the last.
            string rank = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(rank, "on MSG_C2S_GodSacrificeRank\nreply MSG_S2C_GodSacrificeRankRes u8 1 u16 2 u16 $got@0 u16 20 u16 20\n" +
                string.Concat(Enumerable.Range(1, 20).Select(i => "  u16 " + i + " u32 " + (20000 + i) + " u32 " + (500 - i) + "\n")));
            run.Server.LoadReplies(rank);
            System.IO.File.Delete(rank);
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_ManorBtn\nwait 12\n" +
                "click ui_dance_regiment guardianAngleBtn\nwait 2\nclick ui_guardian_angle fetaBtn\nwait 2\n" +
                "click ui_feta rankBtn\nwait 2\ndrag ui_feta_rank contentSV/dragBg 0 300\nwait 2\n");
            Assert.DoesNotContain("Exception", run.Output);
            // Both requests carry page 0 in their first two bytes. Opening asks for page 0, and
            // with 20 ranked at 20 per page there is no page 1, so the drag asks for page 0 again.
            Assert.Equal(new ushort[] { 0, 0 }, run.Server.Frames.Where(f => f.Key == "MSG_C2S_GodSacrificeRank").Select(f => System.BitConverter.ToUInt16(f.Value, 0)).ToArray());
        }

        [Fact]
        public void DanceCompanyWar_ShowsTheApplyStage_RewardAndRanksNotYetOpen_SignsUp_ASecondSignUpIsRefused()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            // Tabs 1 and 3 are clicked before signing up; btnPlay is then clicked twice, the
            // second time after the sign-up reply.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_up_button m_Btn_Dance_Company_war\nwait 2\nshow\n" +
                "click ui_dance_company_war tagManager/m_TagArray1.m_Cell/1\nwait 1\nclick ui_dance_company_war tagManager/m_TagArray3.m_Cell/3\nwait 1\n" +
                "click ui_dance_company_war dc_main/btnPlay\nwait 2\nshow\n" +
                "click ui_dance_company_war dc_main/btnPlay\nwait 1\n");
            run.AssertShown("ui_dance_company_war");
            Assert.Contains("label dc_main/LabelBtnPlay: " + Localization.Get("舞团报名"), run.Output);
            Assert.Contains("label dc_main/ThemeLabel: Spring", run.Output);
            // In the sign-up stage the reward and rank tabs are not open yet.
            Assert.Equal(2, Regex.Matches(run.Output, "tip: " + Regex.Escape(Localization.Get("未到开放时间"))).Count);
            Assert.DoesNotContain("window ui_dance_company_war_reward", run.Output);
            Assert.DoesNotContain("window ui_dance_company_war_rank", run.Output);
            Assert.Single(run.Received, "MSG_C2S_DanceGroupFight_Apply");
            // The play button's label switches once the apply reply arrives; the second click then
            // gives the already-signed tip, and Single above shows it sent no frame.
            Assert.Equal(Localization.Get("舞团已报名"), run.Text("ui_dance_company_war", "dc_main/LabelBtnPlay"));
            Assert.Contains("tip: " + Localization.Get("舞团已经报名"), run.Output);
        }

        [Fact]
        public void Family_ShowsMembers_AnUnchangedRemarkSendsNothing_ANewRemarkShows_AnInviteAndAKinshipGiftAreSent()
        {
            var run = new PlayerRun("world.replies", "groups.replies");
            // Types the current remark first, then a new one. The empty second member slot opens
            // the invite window, and the first member's kinship button opens the gift list.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_SpriteFamily\nwait 2\nshow\n" +
                "click ui_family memberArray0/btnEditRemarks\nwait 1\n" +
                "type ui_family_remarks inputSetRemarks Auntie\nclick ui_family_remarks btnOk\nwait 1\n" +
                "type ui_family_remarks inputSetRemarks Aunt Mei\nclick ui_family_remarks btnOk\nwait 2\nshow\n" +
                "click ui_family memberArray1/noMemberObj\nwait 2\nshow\nclick ui_family_invite cellContent/0/btnInvite\nwait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\nwait 2\n" +
                "click ui_family memberArray0/btnAddKinship\nwait 2\nshow\n" +
                "click ui_family_present scroll/wrapContent/0/btnUsed\nwait 2\nshow\n");
            run.AssertSent("MSG_C2S_GetFamilyInfo");
            Assert.Contains("label memberArray0/lblName: Aunt May", run.Output);
            Assert.Contains("label memberArray0/lblRemarks: Auntie", run.Output);
            // Only the changed remark is sent: typing Auntie over Auntie adds no frame.
            Assert.Single(run.Received, "MSG_C2S_UpdateFamilyMemberRemark");
            Assert.Equal("Aunt Mei", run.Text("ui_family", "memberArray0/lblRemarks"));
            // The empty slot invites a suggested player: the application is sent and its success shown.
            Assert.Contains("label cellContent/0/lblName: Cousin Lee", run.Output);
            // The invite is confirmed in the message box before the application frame goes out.
            Assert.Single(run.Received, "MSG_C2S_FamilyApplication");
            Assert.Contains("tip: " + Localization.Get("家属邀请发送成功"), run.Output);
            // A kinship gift: the bag's gift shows with its count, one is sent, the kinship follows the reply.
            Assert.Contains("label scroll/wrapContent/0/lblName: Tea Set", run.Output);
            Assert.Contains("label scroll/wrapContent/0/lblCount: X5", run.Output);
            Assert.Single(run.Received, "MSG_C2S_SendFamilyMemberKinshipGift");
            Assert.Equal("160", run.Text("ui_family_present", "lblKinship"));
            // One gift used: the bag shows X5 before and X4 after, and the kinship label takes 160
            // from the reply.
            Assert.Equal("X4", run.Text("ui_family_present", "scroll/wrapContent/0/lblCount"));
        }
    

        [Fact]
        public void Master_SearchApplyCreate_EmptyNamesAreRefused_TheNewHallShows()
        {
            var run = new PlayerRun("world.replies", "groups.replies");
            // Searches with no id, then with 801, and applies with a note. It tries to create with
            // no name, then creates Lotus.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnMaster\nwait 2\n" +
                "click ui_master btnSearch\nwait 1\n" +
                "type ui_master inputSearch 801\nclick ui_master btnSearch\nwait 2\nshow\n" +
                "click ui_master contentHelper/0/btnEnterMaster\nwait 1\n" +
                "type ui_master_application input Please teach me\nclick ui_master_application btnConfirm\nwait 2\n" +
                "click ui_master btnCreate\nwait 1\nclick ui_master_create btnConfirm\nwait 1\n" +
                "type ui_master_create input Lotus\nclick ui_master_create btnConfirm\nwait 2\nshow\n");
            Assert.Contains("tip: " + Localization.Get("师门ID不能为空"), run.Output);
            // Single proves the empty search sent nothing.
            Assert.Single(run.Received, "MSG_C2S_Master_Search");
            Assert.Contains("label contentHelper/0/lblMasterName: Moon Hall", run.Output);
            Assert.Contains("label contentHelper/0/lblNickname: Teacher Lin", run.Output);
            run.AssertSent("MSG_C2S_Master_Apply");
            Assert.Contains("tip: " + Localization.Get("你已经成功申请加入了师门"), run.Output);
            Assert.Contains("tip: " + Localization.Get("师门名字不能为空"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_Master_Create");
            // The new hall's info replaces the master list: its name as typed.
            Assert.Equal("Lotus", run.Text("ui_master_info", "masterName"));
            // The trailing space keeps the pattern from matching ui_master_info or other
            // ui_master_ windows in the last dump.
            Assert.DoesNotContain("window ui_master ", run.LastShow);
        }

        [Fact]
        public void Master_InfoWindow_ChecksIn_AcceptsAnApprentice_SendsAGift()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_master.replies");
            // Opens the hall, checks in and accepts an applicant through the chat button. It then
            // opens the gift window for honour row 0 and picks the first present.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnMaster\nwait 2\nshow\nclick ui_master_info memberCheckIn\nwait 2\n" +
                "click ui_world_chat_ctrl m_BtnRecvMasterApply\nwait 1\nclick ui_master_apply btnConfirm\nwait 2\nshow\n" +
                "click ui_master_info directoryWnd/contentHelperHonour/0/btnGift\nwait 2\n" +
                "click ui_present_gift m_grid1/m_giftTemplate(Clone)/m_button\nwait 2\n" +
                // The count is taken on Return: 5 (over the bag's 3 flowers) is brought down to 3, 0 up to 1.
                "type ui_master_gift inputSend 5\nsubmit ui_master_gift inputSend\nshow\n" +
                "type ui_master_gift inputSend 0\nsubmit ui_master_gift inputSend\nshow\n" +
                "type ui_master_gift inputSend 2\nsubmit ui_master_gift inputSend\n" +
                "type ui_master_gift inputContent Keep practising\nclick ui_master_gift btnConfirm\nwait 2\n");
            // Splitting on each "> show" puts the n-th dump in shows[n]: 1 after opening, 2 after
            // accepting, 3 after typing 5, 4 after typing 0.
            string[] shows = run.Output.Split("> show");
            Assert.Contains("label masterName: Moon Hall", run.Output);
            Assert.Contains("label masterContriVal: 500/800", run.Output);
            run.AssertSent("MSG_C2S_Master_CheckIn");
            Assert.Contains("window ui_master_checkin", run.Output);
            // The accepted applicant joins the member list.
            run.AssertSent("MSG_C2S_Master_ReplyApply");
            // The accepted applicant appears as row 1 of the honour list in the dump taken right
            // after accepting.
            Assert.Contains("label directoryWnd/contentHelperHonour/1/labelNickname: Hopeful Sam", shows[2]);
            // shows[3] and shows[4] each follow a Return, so they hold the corrected counts rather
            // than the typed ones.
            Assert.Contains("input inputSend: 3", shows[3]);
            Assert.Contains("input inputSend: 1", shows[4]);
            // The gift (receiver, present, count, greeting) carries the count typed.
            byte[] gift = run.Server.Frames.Single(f => f.Key == "MSG_C2S_Master_SendGift").Value;
            // Bytes 0 to 3 hold the receiver and bytes 8 to 11 the count. The last typed 2 lies
            // within 1 to 3, so it is sent unchanged.
            Assert.Equal(20040u, System.BitConverter.ToUInt32(gift, 0));
            Assert.Equal(2u, System.BitConverter.ToUInt32(gift, 8));
            Assert.Contains("tip: " + Localization.Get("赠送成功"), run.Output);
        }

        [Fact]
        public void DanceBall_OpenOnTheMap_EntersTheWaitingList()
        {
            var run = new PlayerRun("world.replies", "groups.replies");
            run.Run(PlayerRun.EnterWorld + "click ui_world_map danceBall\nwait 2\n");
            // This line is printed for a click on an inactive control, so the dance ball entry has
            // to be open on the map.
            Assert.DoesNotContain("not active: ui_world_map danceBall", run.Output);
            run.AssertSent("MSG_C2S_DanceParty_Info");
            // Both the info request and the waiting-list entry must be sent; their order is not
            // checked here.
            run.AssertSent("MSG_C2S_DanceParty_EnterWait");
        }
    }
}
