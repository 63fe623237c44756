using Xunit;

namespace Game.Tests
{
    /// <summary>Wedding jobs: the lobby's targets, a room found by its number, the invite, the church map's tasks
    /// (wedding.replies, wedding-guest.replies, wedding-single.replies).</summary>
    public class WeddingJobTests
    {
        [Fact]
        public void WeddingLobby_ASingleIsRefused_FindsLoversAndPutsTheRingOn_ACoupleWithoutARingIsSentToBuyOne()
        {
            // Single, with a ring in the bag that is not worn.
            var single = new PlayerRun("world.replies", "wedding-single.replies");
            single.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnMarry\nwait 3\n" +
                "click ui_marry_lobby btnHoistingIntimacy\nclick ui_marry_lobby btnCreateRoom\nwait 1\nshow\n" +
                "click UI_MessageBoxWnd m_BtnOK\nclick ui_marry_lobby btnPutonRing\nwait 2\nshow\n" +
                "click ui_bag m_BtnGoBack\nwait 2\nclick ui_marry_lobby btnFindLovers\nwait 2\n" +
                "click ui_personal_info_new m_UICoupleCtrl/m_searchCoupleRoot/m_btnSayLove\nwait 2\n");
            // It threw nothing, and the couple tab's search was live: its picture's parent was the tab itself.
            Assert.DoesNotContain("Exception", single.Output);
            Assert.DoesNotContain("not active:", single.Output);
            // No partner: raising the intimacy and creating a room are refused, nothing sent.
            Assert.Contains("tip: 请先寻找情侣。", single.Output);
            Assert.Contains("m_Content: [3C7ACF]您还未有情侣，不能创建房间。[-]", single.Output);
            single.AssertNotSent("MSG_C2S_CreateRoom");
            // The unworn ring: put on from the bag (its outfit set), then the couple tab's singles asked.
            Assert.Equal("Set One", single.Text("ui_bag", "m_LblMagicCurName"));
            single.AssertSent("MSG_C2S_RequestSingleList");

            // A couple without a ring: the room is refused, and its box leads to the mall.
            var ringless = new PlayerRun("world.replies", "couple.replies", "shop.replies");
            ringless.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnMarry\nwait 3\nclick ui_marry_lobby btnCreateRoom\nwait 1\nshow\n" +
                "click UI_MessageBoxWnd m_BtnOK\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", ringless.Output);
            Assert.Contains("m_Content: [3C7ACF]创建房间，需要佩戴戒指，是否前去购买？[-]", ringless.Output);
            ringless.AssertNotSent("MSG_C2S_CreateRoom");
            ringless.AssertShown("ui_mall");
        }

        [Fact]
        public void WeddingRoom_FoundByItsNumber_AGuestCannotInvite_TheHostInvitesAFriend()
        {
            var guest = new PlayerRun("world.replies", "couple.replies", "wedding.replies", "wedding-guest.replies");
            guest.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnMarry\nwait 3\nshow\nclick ui_marry_lobby btnQuickEnter\n" +
                "click ui_marry_lobby btnFindRoom\nclick ui_marry_lobby searchRoomCtrl/okBtn\n" +
                "type ui_marry_lobby searchRoomCtrl/input 6o2\nclick ui_marry_lobby searchRoomCtrl/okBtn\n" +
                "type ui_marry_lobby searchRoomCtrl/input 602\nclick ui_marry_lobby searchRoomCtrl/okBtn\nwait 4\n" +
                "click ui_marry_room btnInvite\nwait 1\nshow\n");
            Assert.DoesNotContain("Exception", guest.Output);
            Assert.Contains("label roomCells0/lblRoomNumb: 602", guest.Output);
            Assert.Contains("label roomCells0/lblRightName: Rosa", guest.Output);
            // Quick enter's handler is empty; no number, then a wrong one, are refused: one room asked.
            Assert.Contains("tip: InputRoomNum", guest.Output);
            Assert.Contains("tip: InputCorrectRoomNum", guest.Output);
            Assert.Single(guest.Received, r => r == "MSG_C2S_EnterRoom");
            Assert.Equal("Leo", guest.Text("ui_marry_room", "masterPlayers0/lblName"));
            Assert.Equal("Dancer", guest.Text("ui_marry_room", "guests0/lblName"));
            // Only the host invites.
            Assert.Contains("tip: UnHostCantOperate", guest.Output);
            guest.AssertNotSent("MSG_C2S_GetInviteeList");

            var host = new PlayerRun("world.replies", "couple.replies", "wedding.replies");
            host.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnMarry\nwait 3\nclick ui_marry_lobby btnCreateRoom\n" +
                "click ui_create_marry_room m_MakeSureBtn\nwait 4\nclick ui_marry_room btnInvite\nwait 2\n" +
                "click ui_invite_friends btnConfirm\nclick ui_invite_friends cellContent/0/checkBox\n" +
                "click ui_invite_friends btnConfirm\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", host.Output);
            Assert.Equal("Lily", host.Text("ui_invite_friends", "cellContent/0/nameLbl"));
            // Nobody ticked sends nothing; Lily ticked is invited once.
            Assert.Single(host.Received, r => r == "MSG_C2S_InvitePlayer");
        }
    

        [Fact]
        public void ChurchMap_TheTasksAskedUnmarriedAreRefused_ItsBoxLeadsToTheWeddingLobby()
        {
            var run = new PlayerRun("world.replies", "couple.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Church/Sprite\nwait 2\nclick ui_church_map m_BtnTask\nwait 1\nshow\n" +
                "click ui_church_map m_BtnToGetMarried\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // A couple, not married: the couple's tasks are refused (the box offers the wedding), the task window not opened.
            Assert.Contains("  label m_LblLoveTreeContent: [505050]结婚后才能使用此功能", run.Output);
            Assert.DoesNotContain("window ui_task ", run.Output);
            run.AssertShown("ui_marry_lobby");
            run.AssertSent("MSG_C2S_EnterLobby");
        }
    }
}
