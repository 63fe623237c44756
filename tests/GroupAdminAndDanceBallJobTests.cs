using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Master, family, dance group and dance ball jobs: a rename, a member deleted, applications agreed, the group
    /// dissolved, the ball's bag and team invite (groups*.replies).</summary>
    public class GroupAdminAndDanceBallJobTests
    {
        [Fact]
        public void Master_Rename_AnEmptyNameRefused_TheNewNameShows()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_master.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnMaster\nwait 2\nclick ui_master_info btnRename\nwait 1\n" +
                "click ui_master_renamed btnConfirm\nwait 1\n" +
                "type ui_master_renamed inputName Sunbeam\nclick ui_master_renamed btnConfirm\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The price from t_master_constant; an empty name is refused, the new one sent once.
            Assert.Equal("50", run.Text("ui_master_renamed", "labelCost"));
            Assert.Contains("tip: 师门名字不能为空", run.Output);
            Assert.Single(run.Received, "MSG_C2S_Master_ChangeInfo");
            Assert.Contains("tip: 更改成功", run.Output);
            Assert.Equal("Sunbeam", run.Text("ui_master_info", "masterName"));
        }
            [Fact]
        public void Family_AMembersCard_ItsDeleteCancelledSendsNothing_ThenConfirmedClosesTheCard()
        {
            var run = new PlayerRun("world.replies", "groups.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_SpriteFamily\nwait 2\nclick ui_family memberArray0/txIcon\nwait 1\nshow\n" +
                "click ui_family_member_card btnDelete\nwait 1\nshow\nclick UI_MessageBoxWnd m_BtnCancel\nwait 1\n" +
                "click ui_family_member_card btnDelete\nwait 1\nclick UI_MessageBoxWnd m_BtnOK\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Contains("  label lblID: 20020", run.Output);
            Assert.Contains("m_Content: [3C7ACF]要删除与[ff3b80]Aunt May[-]的家属关系吗？", run.Output);
            // Cancelled: nothing sent; confirmed: sent once, and the card closes on the answer.
            Assert.Single(run.Received, "MSG_C2S_DeleteFamily");
            Assert.DoesNotContain("window ui_family_member_card ", run.LastShow);
        }

        [Fact]
        public void DanceGroup_Applications_AgreeAll_ASecondAgreeWithNoneLeftSendsNothing_RefreshListsThemAgain()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_BaseBtn\nwait 2\n" +
                "click ui_dance_base m_tagManagerMemberNodeUpTag/m_TagArray1.m_Cell/1\nwait 2\nshow\n" +
                "click ui_dance_base agreeAllBtn\nwait 2\nshow\n" +
                "click ui_dance_base agreeAllBtn\nwait 1\nclick ui_dance_base refreshBtn\nwait 2\n");
            Assert.DoesNotContain("Exception", run.Output);
            // Lily's application, agreed: the list is empty; a second agree-all sends nothing.
            Assert.Contains("  label applyWrapContentHelper/0/nameLbl: Lily", run.Output);
            Assert.Null(run.Text("ui_dance_base", "applyWrapContentHelper/0/nameLbl"));
            Assert.Single(run.Received, "MSG_C2S_DanceGroup_BatchReplyApply");
            // The tab and the refresh ask for the list (after the world entry's own request).
            Assert.Equal(3, run.Received.Count(r => r == "MSG_C2S_DanceGroup_GetApplyList"));
        }

        [Fact]
        public void DanceGroup_Dissolve_CancelledSendsNothing_ConfirmedClosesTheBaseWindow()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_BaseBtn\nwait 2\n" +
                "click ui_dance_base dissolveDGBtn\nwait 1\nclick ui_dance_base dissovleCtrl/cancelBtn\nwait 1\n" +
                "click ui_dance_base dissovleCtrl/okBtn\n" +
                "click ui_dance_base dissolveDGBtn\nwait 1\nclick ui_dance_base dissovleCtrl/okBtn\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // Cancelled, the panel is gone (its OK not reachable) and nothing is sent; confirmed, the dismissal
            // is sent once and its notice closes the base window.
            Assert.Contains("not active: ui_dance_base dissovleCtrl/okBtn", run.Output);
            Assert.Single(run.Received, "MSG_C2S_DanceGroup_Dismiss");
            Assert.DoesNotContain("window ui_dance_base ", run.LastShow);
        }

        [Fact]
        public void DanceBall_TheBag_OpensOverTheWaitingRoom_AnEmptyQuickResolveRefused()
        {
            var run = new PlayerRun("world.replies", "groups.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map danceBall\nwait 4\nclick ui_dance_ball_waitroom m_BtnBag\nwait 2\nshow\n" +
                "click ui_bag m_BtnQuickResolve\nwait 1\nclick ui_bag quickResolve/btnResolve\nwait 1\n");
            // The bag lists the role's outfit set (synced in the waiting room; without it the bag threw).
            Assert.DoesNotContain("Exception", run.Output);
            run.AssertShown("ui_dance_ball_waitroom");
            Assert.Equal("Set One", run.Text("ui_bag", "m_LblMagicCurName"));
            Assert.Contains("tip: 没有可分解装备", run.Output);
            run.AssertNotSent("MSG_C2S_Item_Decompose");
        }

        [Fact]
        public void DanceBall_TeamInvite_AnIdleFriendInvited_AFriendInAGameNotOffered()
        {
            var run = new PlayerRun("world.replies", "groups.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map danceBall\nwait 4\nclick ui_dance_ball_waitroom m_TexAdd\nwait 2\n" +
                "click ui_dance_ball_invite m_ContentHelper/1/btnInvite\nwait 1\n" +
                "click ui_dance_ball_invite m_ContentHelper/0/btnInvite\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The online friends: Tom idle, Ann in a game (her invite button is not shown).
            Assert.Equal("Tom", run.Text("ui_dance_ball_invite", "m_ContentHelper/0/m_Label_Name"));
            Assert.Equal("Ann", run.Text("ui_dance_ball_invite", "m_ContentHelper/1/m_Label_Name"));
            Assert.Contains("not active: ui_dance_ball_invite m_ContentHelper/1/btnInvite", run.Output);
            // Tom's invite is sent once, and his cell counts down to the next one.
            Assert.Single(run.Received, "MSG_C2S_DanceParty_TeamInvite");
            Assert.Equal("14", run.Text("ui_dance_ball_invite", "m_ContentHelper/0/timeCountDownLbl"));
        }
    }
}
