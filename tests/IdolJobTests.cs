using Xunit;

namespace Game.Tests
{
    /// <summary>The idol group jobs from the world's Idol building, with stubs/GameServer/world.replies and theatre.replies
    /// (idol-new.replies for a role without a group).</summary>
    public class IdolJobTests
    {
        [Fact]
        public void IdolEntry_ListsSearchesAndAppliesToGroups_CreatesOne()
        {
            var run = new PlayerRun("world.replies", "theatre.replies", "idol-new.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Idol/Sprite\n" +
                "wait 2\n" +
                "click ui_idol_entry m_btnShowGroupList\n" +
                "wait 2\n" +
                "show\n" +
                "type ui_idol_grouplist m_inputGroupId Moon\n" +
                "click ui_idol_grouplist m_btnSearch\n" +
                "wait 1\n" +
                "type ui_idol_grouplist m_inputGroupId 502\n" +
                "click ui_idol_grouplist m_btnSearch\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_idol_grouplist m_btnAutoApply\n" +
                "wait 1\n" +
                "click ui_idol_grouplist m_btnAutoApply\n" +
                "wait 2\n" +
                "click ui_idol_grouplist m_idolGroupItemArray0\n" +
                "wait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 2\n" +
                "click ui_idol_grouplist m_idolGroupItemArray0\n" +
                "wait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 2\n" +
                "click ui_idol_grouplist m_btnBack\n" +
                "wait 1\n" +
                "click ui_idol_entry m_btnCreate\n" +
                "wait 1\n" +
                "click ui_idol_entry m_btnDialogConfirm\n" +
                "wait 1\n" +
                "type ui_idol_entry m_inputName Nightjar\n" +
                "click ui_idol_entry m_btnDialogConfirm\n" +
                "wait 3\n" +
                "show\n" +
                "click ui_idol_combination closeBtn\n" +
                "wait 2\n");
            // The list's two groups, then the one found by its id (a name is refused before anything is sent).
            Assert.Contains("label m_idolGroupItemArray1/m_labelName: Moon", run.Output);
            Assert.Contains("tip: " + Localization.Get("IdolSearchGroupIdError"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_Idol_SearchGroup");
            Assert.Contains("label m_labelBtnAutoApply: " + Localization.Get("IdolGroupList"), run.Output);
            run.AssertSent("MSG_C2S_Idol_AutoApply");
            run.AssertSent("MSG_C2S_Idol_Apply");
            run.AssertSent("MSG_C2S_Idol_CancelApply");
            Assert.Contains("tip: " + Localization.Get("IdolCancelApplyGroupSuccess"), run.Output);
            // An empty name is refused; "Nightjar" is created and the group's window opens on it, at level 1 with
            // no fans, and closes to the world.
            Assert.Contains("tip: " + Localization.Get("IdolGroupNameNotNull"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_Idol_Create");
            Assert.Equal("Nightjar", run.Text("ui_idol_combination", "idolNameLbl"));
            Assert.Equal("1", run.Text("ui_idol_combination", "idolLevelLbl"));
            // Its fans toward level 2 (t_idollevel: 50).
            Assert.Equal(Localization.Get("粉丝数:") + " 0/50", run.Text("ui_idol_combination", "expLbl"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void IdolGroup_AcceptsAnApplicant_KicksHer_RenamesWithAnEmptyNameRefused_ResetsTheLogo_ListsTheGroups_Dismisses()
        {
            var run = new PlayerRun("world.replies", "theatre.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Idol/Sprite\n" +
                "wait 3\n" +
                "click ui_idol_combination headBtn\n" +
                "wait 2\n" +
                "click ui_idol_combination idolApplyCtrl/wrapContentHelper/0/agreeBtn\n" +
                "wait 2\n" +
                "click ui_idol_combination idolApplyCtrl/refuseAllBtn\n" +
                "wait 2\n" +
                "click ui_idol_combination messageBtn\n" +
                "wait 3\n" +
                "show\n" +
                "click ui_idol_member m_root/m_itemPrefab(Clone)#1/m_backBtnRemove\n" +
                "wait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 2\n" +
                "click ui_idol_member m_btnBack\n" +
                "wait 2\n" +
                "click ui_idol_combination editBtn\n" +
                "wait 1\n" +
                "click ui_idol_combination idolEditCtrl/makeSureBtn\n" +
                "wait 1\n" +
                "type ui_idol_combination idolEditCtrl/inputName Starry\n" +
                "click ui_idol_combination idolEditCtrl/makeSureBtn\n" +
                "wait 2\n" +
                "click ui_idol_combination editBtn\n" +
                "wait 1\n" +
                "click ui_idol_combination idolEditCtrl/defaultBtn\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_idol_combination listBtn\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_idol_grouplist m_btnBack\n" +
                "wait 2\n" +
                "click ui_idol_combination leaveBtn\n" +
                "wait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 2\n");
            Assert.DoesNotContain("Exception", run.Output);
            // Ann accepted shows on her member card; Lily refused with the rest; Ann kicked.
            run.AssertSent("MSG_C2S_Idol_ReplyApply");
            run.AssertSent("MSG_C2S_Idol_BatchReplyApply");
            Assert.Contains("label m_root/m_itemPrefab(Clone)/m_frontLabelName: Ann", run.Output);
            run.AssertSent("MSG_C2S_Idol_KickMember");
            Assert.Contains("tip: Ann离开了组合", run.Output);
            // The empty name is refused before anything is sent; the new one shows.
            Assert.Contains("tip: " + Localization.Get("IdolGroupNameNotNull"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_Idol_Rename");
            Assert.Contains("window ui_idol_combination (UI_IdolCombinationWnd)\n  label idolNameLbl: Starry", run.Output);
            Assert.Contains("label groupIdLbl: 组合ID：7", run.Output);
            // The default logo: the web service forgets the custom one, the server hears of it.
            run.AssertSent("POST /photo/deleteidolicon");
            run.AssertSent("MSG_C2S_Idol_ChangedLogo");
            // The group list (theatre.replies: Stars 501, Moon 502) opens over the group's window.
            run.AssertSent("MSG_C2S_Idol_GetList");
            Assert.Equal("Stars", run.Text("ui_idol_grouplist", "m_idolGroupItemArray0/m_labelName"));
            Assert.Equal("502", run.Text("ui_idol_grouplist", "m_idolGroupItemArray1/m_labelId"));
            Assert.Equal("Moon", run.Text("ui_idol_grouplist", "m_idolGroupItemArray1/m_labelName"));
            run.AssertSent("MSG_C2S_Idol_Dismiss");
            Assert.Contains("tip: " + Localization.Get("IdolDismissGroupSuccess"), run.Output);
        }

        [Fact]
        public void IdolGroupList_AnotherGroupsMembers_IgnoreAProfileOfARoleNotInTheGroup()
        {
            // theatre.replies answers each role-info request with the role's own profile (10001), a role that
            // Stars (Mia alone) does not hold: the member window waits for Mia's and loads no model for 10001.
            var run = new PlayerRun("world.replies", "theatre.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Idol/Sprite\n" +
                "wait 3\n" +
                "click ui_idol_combination listBtn\n" +
                "wait 2\n" +
                "click ui_idol_grouplist m_idolGroupItemArray0\n" +
                "wait 3\n" +
                "show\n" +
                "click ui_idol_member m_btnBack\n" +
                "wait 2\n");
            Assert.Contains("label m_root/m_itemPrefab(Clone)/m_frontLabelName: Mia", run.Output);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void IdolElection_FromTheArenaTile_SignsUp_ShowsTheScores_DancesTheSong()
        {
            var run = new PlayerRun("world.replies", "theatre.replies", "idol-election.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Arena/Sprite\n" +
                "wait 3\n" +
                "click ui_bulim_gather mainItemArray1\n" +
                "wait 2\n" +
                "click ui_idol_compete m_btnSignUp\n" +
                "wait 2\n" +
                "click ui_idol_compete m_mineGroupMessage\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_idol_compete m_competeSoundItemArray0/m_btnStart\n" +
                "wait 12.45\n" +
                "key F\n" +
                "wait 0.95\n" +
                "key J\n" +
                "wait 0.95\n" +
                "key F\n" +
                "wait 0.95\n" +
                "key J\n" +
                "wait 6.95\n" +
                "show\n" +
                "click ui_settlement m_GoBackBtn\n" +  // back to the world, which reopens the gather window under the contest's
                "wait 6\n");
            Assert.DoesNotContain("Exception", run.Output);
            // Signed up, the weed-out's ranks show: the role's group first, its record opened from its own block.
            run.AssertSent("MSG_C2S_Idol_BattleJoin");
            Assert.Contains("tip: " + Localization.Get("IdolSignUpSuccess"), run.Output);
            Assert.Contains("label m_labelMineNum: 1", run.Output);
            Assert.Contains("label m_labelMineCharm: 总魅力值：120\n  label m_labelMineCall: 总应援值：3400", run.Output);
            Assert.Contains("label m_rankListRoot/m_rankItemPrefab(Clone)/m_labelName: Stars", run.Output);
            run.AssertSent("MSG_S2C_Idol_SearchBattleGroup");
            Assert.Contains("label m_leftGroupMessage/m_labelMemberName1: Dancer", run.Output);
            // The song is danced to the settlement, which shows the role's four notes.
            run.AssertSent("MSG_C2S_Idol_BattleWeedOut");
            run.AssertShown("ui_settlement");
            Assert.Equal("Combo 4", run.Text("ui_settlement", "m_DancersArray0/comboLbl"));
        }

        [Fact]
        public void IdolElection_TheScoresRefreshAfterTheSongFails_TheWaitEndsAndTheRoleStaysInTheWorld()
        {
            var run = new PlayerRun("world.replies", "theatre.replies", "idol-election.replies");
            // The contest's info, asked for again on the way back from the song, ends 25 s after the role's
            // server time (the sign-up's own info ends in 2030), so that refresh finds it over.
            string late = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(late, "on MSG_C2S_Idol_BattleInfo\nreply MSG_S2C_Idol_BattleInfoRes u8 1 u8 2 u32 1796083225 bool false u16 1 u32 1 u8 1 u8 1 u8 3 u8 0\n  u16 0 u16 0 u32 0 u8 0\n");
            run.Server.LoadReplies(late);
            System.IO.File.Delete(late);
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Arena/Sprite\n" +
                "wait 3\n" +
                "click ui_bulim_gather mainItemArray1\n" +
                "wait 2\n" +
                "click ui_idol_compete m_btnSignUp\n" +
                "wait 2\n" +
                "click ui_idol_compete m_competeSoundItemArray0/m_btnStart\n" +
                "wait 12.45\nkey F\nwait 0.95\nkey J\nwait 0.95\nkey F\nwait 0.95\nkey J\nwait 6.95\n" +
                "click ui_settlement m_GoBackBtn\n" +
                "wait 52\n" +
                "show\n", 180);
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Contains("tip: " + Localization.Get("IdolGetCompeteMessageFailed"), run.Output);
            // The refresh's wait indicator ended with it: past its 45 s the game has not gone back to the
            // login (which logs in again).
            Assert.Single(run.Received, "MSG_ACCOUNT_Login");
        }

        [Fact]
        public void IdolRoadDanceEvent_OpensTheGroupsWaitingRoom_StartsAndDancesTheSong()
        {
            var run = new PlayerRun("world.replies", "theatre.replies", "idol-road-dance.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Idol/Sprite\n" +
                "wait 3\n" +
                "click ui_idol_combination roadBtn\n" +
                "wait 2\n" +
                "click ui_idol_road BgTexture/CityItemPrefab\n" +
                "wait 1\n" +
                "click ui_idol_cityevent BtnStart\n" +
                "wait 6\n" +
                "show\n" +
                "click ui_waite_room startGameSpr\n" +
                "wait 12.45\n" +
                "key F\n" +
                "wait 0.95\n" +
                "key J\n" +
                "wait 0.95\n" +
                "key F\n" +
                "wait 0.95\n" +
                "key J\n" +
                "wait 6.95\n" +
                "show\n");
            Assert.DoesNotContain("Exception", run.Output);
            // City 1's third event (103, a dance) opens the group's waiting room, the role its one dancer.
            run.AssertSent("MSG_C2S_Idol_RoadEnter");
            run.AssertSent("MSG_C2S_QuickEnterRoom");
            Assert.Contains("label m_labelRoomInfo: [7be3f7]Event103[-]", run.Output);
            Assert.Contains("label playerListItemArray0/m_RoleName: Dancer", run.Output);
            // The host's start: the event's song is danced to the settlement.
            run.AssertSent("MSG_C2S_Idol_RoadStart");
            run.AssertShown("ui_settlement");
            Assert.Equal("Combo 4", run.Text("ui_settlement", "m_DancersArray0/comboLbl"));
        }

        [Fact]
        public void IdolExchange_ListsTheShop_RefusesARefreshAtVipZero_AndAnItemOverTheCoins_ExchangesOne()
        {
            var run = new PlayerRun("world.replies", "theatre.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Idol/Sprite\n" +
                "wait 3\n" +
                "click ui_idol_combination exchangeBtn\n" +
                "wait 3\n" +
                "show\n" +
                "click ui_idol_exchange m_btnRefreshItem\n" +
                "wait 1\n" +
                "show\n" +
                "click UI_MessageBoxWnd m_BtnCancel\n" +
                "click ui_idol_exchange WrapContent/1/Items0/m_btnExchange\n" +
                "wait 1\n" +
                "show\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "click ui_idol_exchange WrapContent/0/Items0/m_btnExchange\n" +
                "wait 2\n");
            Assert.DoesNotContain("Exception", run.Output);
            // t_idolshop's two rows at their prices (t_sundry 26: the first refresh costs 20).
            Assert.Equal("20", run.Text("ui_idol_exchange", "m_labelRefreshPrice"));
            Assert.Contains("label WrapContent/1/Items0/m_labelPrice: 50", run.Output);
            // VIP 0 has no refreshes, and 50 coins are more than the 30 held: both refused before anything is sent.
            Assert.Contains(Localization.Get("次数已用完，提升VIP等级可增加次数。\n是否前去提升VIP等级？").Split('\n')[0], run.Output);
            run.AssertNotSent("MSG_C2S_Idol_ExchangeRefresh");
            Assert.Contains("m_Content: [3C7ACF]" + Localization.Get("星币不足，不能兑换！"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_Idol_ExchangeItem");
            Assert.Contains("tip: " + Localization.Get("兑换成功"), run.Output);
        }
    }
}
