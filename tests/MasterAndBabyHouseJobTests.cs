using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class MasterAndBabyHouseJobTests
    {
        [Fact]
        public void Family_TheQuests_TheDoneOneClaimedOnce_AFamilyQuestOffersNoRefresh()
        {
            var run = new PlayerRun("world.replies", "groups.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_SpriteFamily\nwait 2\nclick ui_family btnQuest\nwait 2\nshow\n" +
                "click ui_task familyTaskCtrl/wrapContent/1/refreshBtn\n" +
                "click ui_task familyTaskCtrl/wrapContent/0/overBtn\nwait 2\nshow\n" +
                "click ui_item_reward m_Bg\nclick ui_task familyTaskCtrl/wrapContent/0/overBtn\nwait 1\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            string drawn = run.Output.Substring(run.Output.IndexOf("> show"));
            Assert.Contains("  label familyTaskCtrl/wrapContent/0/titleLbl: Family dance", drawn);
            Assert.Contains("  label familyTaskCtrl/wrapContent/0/counterLbl: [323333]2 / 2[-]", drawn);
            Assert.Contains("  label familyTaskCtrl/wrapContent/1/titleLbl: Family visit", drawn);
            // Unlike a couple quest, a family quest is never refreshed: its button is not offered, nothing sent.
            Assert.Contains("not active: ui_task familyTaskCtrl/wrapContent/1/refreshBtn", run.Output);
            run.AssertNotSent("MSG_C2S_RefreshCoupleQuest");
            // The done one is claimed once: its reward (a tea set) shows, then it is rewarded and its claim is gone.
            Assert.Contains("window ui_item_reward", run.Output);
            Assert.Single(run.Received, "MSG_C2S_BatchSubmitQuest");
            Assert.Contains("not active: ui_task familyTaskCtrl/wrapContent/0/overBtn", run.Output);
            Assert.Null(run.Text("ui_task", "familyTaskCtrl/wrapContent/0/counterLbl"));
        }

        [Fact]
        public void DanceGroup_TheBadge_ItsChoiceClosedSendsNothing_TheDefaultOneSent()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_BaseBtn\nwait 2\n" +
                "click ui_dance_base changeBadge/m_body/m_buttonPhotoDefault\n" +
                "click ui_dance_base badgeBtn\nwait 1\nclick ui_dance_base changeBadge/m_body/m_buttonClose\nwait 1\n" +
                "click ui_dance_base changeBadge/m_body/m_buttonPhotoDefault\n" +
                "click ui_dance_base badgeBtn\nwait 1\nclick ui_dance_base changeBadge/m_body/m_buttonPhotoDefault\nwait 2\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The choice shows only on the leader's badge click; closed, nothing is sent.
            Assert.Equal(2, run.Output.Split('\n').Count(l => l.StartsWith("not active: ui_dance_base changeBadge/m_body/m_buttonPhotoDefault")));
            // The default badge: the web's custom one deleted, the group told, once.
            Assert.Single(run.Received, "MSG_C2S_DanceGroup_ChangedPhoto");
            Assert.Single(run.Received, "POST /photo/deleteloaddancegrouptexture");
        }

        [Fact]
        public void DanceCompanyWar_TheSettleStage_TheScoreRewardClaimed_TheNextShortOfPointsOutOfReach_TheGroupAndRoleRanks()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies", "groups_war.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_up_button m_Btn_Dance_Company_war\nwait 2\nshow ui_dance_company_war\n" +
                "click ui_dance_company_war tagManager/m_TagArray1.m_Cell/1\nwait 1\nshow\n" +
                "click ui_dance_company_war_reward btn_Complete\nwait 2\nshow\nclick ui_item_reward m_Bg\nwait 1\n" +
                "click ui_dance_company_war_reward btn_Complete\nwait 1\nshow\n" +
                "click ui_dance_company_war tagManager/m_TagArray3.m_Cell/3\nwait 2\nshow\n" +
                "click ui_dance_company_war_rank tagManager/m_TagArray1.m_Cell/1\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The server's clock (12-07) against war 1's config: the settle stage, so the reward tab opens.
            Assert.Contains("  label dc_main/LabelPrompt: 当前为结算阶段", run.Output);
            string before = run.Output.Substring(run.Output.IndexOf("window ui_dance_company_war_reward "));
            Assert.Contains("  label wrapContentSingle/0/m_ArryItem0/labelScore: 100分", before);
            Assert.Contains("  label wrapContentSingle/1/m_ArryItem0/labelName: Tea Setx2", before);
            // 120 points: the 100-point reward claimed once (it then sorts last); the 300-point one's button
            // then has its collider off: a click does not reach it, nothing sent.
            Assert.Contains("window ui_item_reward", run.Output);
            Assert.Contains("  label wrapContentSingle/0/m_ArryItem0/labelScore: 300分", run.Output.Substring(run.Output.IndexOf("window ui_item_reward")));
            Assert.Contains("not active: ui_dance_company_war_reward btn_Complete", run.Output);
            Assert.Single(run.Received, "MSG_C2S_DanceGroupFight_PersonalScoreReward");
            // The group rank (Starfall first, 50 ahead), then the role rank (Rosa first, 60 ahead).
            run.AssertSent("MSG_C2S_DanceGroupFight_GroupRankList");
            Assert.Contains("  label wrapContent/0/DCInfo/labelName: Starfall", run.Output);
            Assert.Contains("  label labelLastScore: 距离上一名还差50", run.Output);
            Assert.Equal("Rosa", run.Text("ui_dance_company_war_rank", "wrapContent/0/LabelPlayerName"));
            Assert.Equal("我的排名：2", run.Text("ui_dance_company_war_rank", "labelMyRank"));
            Assert.Equal("距离上一名还差60", run.Text("ui_dance_company_war_rank", "labelLastScore"));
        }

        [Fact]
        public void Master_TheOnlineTime_UnchangedClosesSendingNothing_TheAfternoonSentAndShown()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_master.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnMaster\nwait 2\nclick ui_master_info changeTag\nwait 1\nshow\nclick ui_master_simple_info btnClose\nwait 1\n" +
                "click ui_master_info changeTag\nwait 1\nclick ui_master_simple_info online\nclick ui_master_simple_info onlinePanel/3\n" +
                "click ui_master_simple_info btnClose\nwait 2\nshow\nclick ui_master_info changeTag\nwait 1\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Contains("  label lblOnline: 全天", run.Output);
            // Closed unchanged: nothing sent; the afternoon is sent once, the window closes on the answer and shows it again.
            Assert.Single(run.Received, "MSG_C2S_Master_SetTag");
            Assert.Equal("下午", run.Text("ui_master_simple_info", "lblOnline"));
        }

        [Fact]
        public void Master_TheChat_AnEmptyLineSendsNothing_ALineShown_ThenDissolved_ItsCancelSendsNothing()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_master.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnMaster\nwait 2\nclick ui_master_info btnChat\nwait 2\n" +
                "click ui_chat m_BtnSendContent\nwait 1\ntype ui_chat m_InputContent see you all\nclick ui_chat m_BtnSendContent\nwait 2\nshow ui_chat\n" +
                "click ui_master_info btnDiss\nwait 1\nshow\nclick UI_MessageBoxWnd m_BtnCancel\nwait 1\n" +
                "click ui_master_info btnDiss\nwait 1\nclick UI_MessageBoxWnd m_BtnOK\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The chat opens on the master channel; the empty line is not sent, the said one comes back.
            Assert.Contains("  label lblVoiceMsgFlag: 弟子", run.Output);
            Assert.Single(run.Received, "MSG_C2S_CHAT");
            Assert.Contains("  label commonDFSScrollView/chatItemPrefab/selfChatInfo/m_LabelContent: [292828]see you all[-]", run.Output);
            // The dissolve asks first: cancelled, nothing sent; confirmed, sent once and the master info closes.
            Assert.Contains("  label m_Content: [3C7ACF]是否确认解散师门？解散后，师门将无法恢复[-]", run.Output);
            Assert.Single(run.Received, "MSG_C2S_Master_Dismiss");
            Assert.Contains("tip: 师门已解散", run.Output);
            Assert.DoesNotContain("window ui_master_info ", run.LastShow);
        }

        [Fact]
        public void Master_TheList_TheWomenFilterLeavesMoonHall_ARefreshKeepsTheFilter_TheRewardTips()
        {
            var run = new PlayerRun("world.replies", "groups.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnMaster\nwait 2\nshow ui_master\nclick ui_master filterSex\n" +
                "click ui_master sexDetail/sexDetailGrid/filterPrefab(Clone)#1/filterClick\nwait 1\n" +
                "click ui_master btnRefreshList\nwait 2\nshow ui_master\nclick ui_master btnMasterReward\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            string first = run.Output.Substring(run.Output.IndexOf("window ui_master "));
            Assert.Contains("  label contentHelper/1/lblNickname: Master Wu", first);
            // The women filter leaves Teacher Lin's Moon Hall; the refresh asks again and keeps the filter.
            Assert.Equal(2, run.Received.Count(r => r == "MSG_C2S_Master_List"));
            Assert.Equal("女", run.Text("ui_master", "filterSexLbl"));
            Assert.Equal("Moon Hall", run.Text("ui_master", "contentHelper/0/lblMasterName"));
            Assert.Null(run.Text("ui_master", "contentHelper/1/lblNickname"));
            // The reward tips from t_master_tips, their values in place.
            Assert.Contains("  label grid/cellPrefab(Clone)/lblContent: Graduate at level 50 to earn 200 gold", run.LastShow);
        }

        [Fact]
        public void BabyHouse_TheBook_ALockedSouvenirSendsNothing_AFoundOnesRewardTakenOnce_ThenItsInfo()
        {
            var run = new PlayerRun("world.replies", "couple.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/BabyHouse/Sprite\nwait 3\nclick ui_baby_house m_btnBook\nwait 2\n" +
                "click ui_baby_handbook m_table/m_prefab#1\nwait 1\nclick ui_baby_handbook m_table/m_prefab\nwait 2\nshow\n" +
                "click ui_item_reward m_Bg\nwait 1\nclick ui_baby_handbook m_table/m_prefab\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The gift box is not found yet: nothing sent. The star badge's reward (100 gold) is taken once,
            // then the badge shows its item info.
            Assert.Single(run.Received, "MSG_C2S_BabyHandbookReward");
            Assert.Contains("  label m_Root/New Game Object/0/m_countLabel: 100", run.Output);
            Assert.Equal("Star badge", run.Text("ui_item_info", "m_LabelName"));
        }

        [Fact]
        public void BabyHouse_TheBedName_ASecondBabyWithoutTheCertificateIsRefused()
        {
            var run = new PlayerRun("world.replies", "couple.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/BabyHouse/Sprite\nwait 3\nclick ui_baby_house m_btnBedName\nwait 1\nshow\n" +
                "click UI_MessageBoxWnd m_BtnOK\nwait 1\nshow\nclick UI_MessageBoxWnd m_BtnCancel\nwait 1\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // One baby (Bean): a second one asks for the second-child certificate, which the bag lacks.
            Assert.Contains("  label m_Content: [3C7ACF]您与您的爱人，已经拥有1个宝宝了。消耗【二胎证】可再孕育1个宝宝，是否现在孕肓？[-]", run.Output);
            Assert.Contains("  label m_Content: [3C7ACF]您没有二胎证，无法孕育宝宝，是否购买？[-]", run.Output);
            run.AssertNotSent("MSG_C2S_BabyBreed");
            Assert.DoesNotContain("window UI_MessageBoxWnd ", run.LastShow);
            run.AssertShown("ui_baby_house");
        }

        [Fact]
        public void BabyHouse_ThePhotos_NoPageBeforeTheFirst_APhotosShareRewardShown_ItsDeletionSent()
        {
            var run = new PlayerRun("world.replies", "couple.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/BabyHouse/Sprite\nwait 3\nclick ui_baby_house m_btnPhoto\nwait 3\n" +
                "click ui_baby_album m_preBtn\nclick ui_baby_album m_uiItemArray0\nwait 1\nshow\nclick ui_baby_album m_deleteBtn\nwait 2\n");
            Assert.DoesNotContain("Exception", run.Output);
            // One photo of ten; the first page has no page before it.
            Assert.Equal("相册容量：1/10", run.Text("ui_baby_album", "m_pageLabel"));
            Assert.Contains("not active: ui_baby_album m_preBtn", run.Output);
            // The photo opens its share panel with the day's first-share reward (t_facebook: 20 gems); deleted once.
            Assert.Equal("X20", run.Text("ui_baby_album", "m_currencyItems0/m_LabelCount"));
            Assert.Single(run.Received, "MSG_C2S_DeleteBabyTravelPhoto");
            Assert.Contains("tip: 照片删除成功", run.Output);
        }
    }
}
