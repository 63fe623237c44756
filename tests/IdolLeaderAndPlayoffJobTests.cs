using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The idol group's leader change and chat, the playoffs (idol-playoff.replies) and the closed road festival, with
    /// stubs/GameServer/world.replies and theatre.replies.</summary>
    public class IdolLeaderAndPlayoffJobTests
    {
        [Fact]
        public void IdolGroup_MakesAnApplicantLeader_ChatsOnTheGroupChannel_LeavesAndIsRefusedThere()
        {
            var run = new PlayerRun("world.replies", "theatre.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Idol/Sprite\n" +
                "wait 3\n" +
                "click ui_idol_combination headBtn\n" +
                "wait 2\n" +
                "click ui_idol_combination idolApplyCtrl/wrapContentHelper/0/agreeBtn\n" +
                "wait 2\n" +
                "click ui_idol_combination messageBtn\n" +
                "wait 3\n" +
                "click ui_idol_member m_root/m_itemPrefab(Clone)#1/m_backBtnTransfer\n" +
                "wait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_idol_member m_btnBack\n" +
                "wait 2\n" +
                "click ui_idol_combination btnChat\n" +
                "wait 2\n" +
                "click ui_chat m_ChannelCheckBox8\n" +
                "wait 1\n" +
                "type ui_chat m_InputContent Hello group\n" +
                "click ui_chat m_BtnSendContent\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_chat m_BtnClose\n" +
                "wait 1\n" +
                "click ui_idol_combination leaveBtn\n" +
                "wait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 2\n" +
                "click ui_world_chat_ctrl m_ThBG\n" +
                "wait 1\n" +
                "click ui_chat m_ChannelCheckBox8\n" +
                "wait 1\n" +
                "type ui_chat m_InputContent Still here\n" +
                "click ui_chat m_BtnSendContent\n" +
                "wait 1\n" +
                "show\n");
            Assert.DoesNotContain("Exception", run.Output);
            // Ann, accepted, is made leader from her member card.
            run.AssertSent("MSG_C2S_Idol_ChangeLeader");
            Assert.Contains("tip: " + Localization.Get("IdolChangeLeaderSuccess"), run.Output);
            // The group's chat: the line goes out on the idol channel (8) and Ann's answer shows there.
            byte[] chat = run.Server.Frames.Single(f => f.Key == "MSG_C2S_CHAT").Value;
            Assert.Equal(8, chat[8]);
            Assert.Contains("label commonDFSScrollView/chatItemPrefab/otherChatInfo/m_LabelContent: [292828]Welcome![-]", run.Output);
            // No longer leader, the leave button quits; out of the group, its channel refuses a line.
            run.AssertSent("MSG_C2S_Idol_Quit");
            Assert.Contains("tip: " + Localization.Get("IdolQuitGroupSuccess"), run.Output);
            Assert.Contains("tip: " + Localization.Get("Chat_JoinInIdol"), run.Output);
            Assert.Equal("您还没有组合", run.Text("ui_chat", "m_NoGroupTips"));
        }

        [Fact]
        public void IdolPlayoff_FromTheArenaTile_ABracketWithoutAMatchRefused_DancesTheRoundsSong()
        {
            var run = new PlayerRun("world.replies", "theatre.replies", "idol-playoff.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Arena/Sprite\n" +
                "wait 3\n" +
                "click ui_bulim_gather mainItemArray1\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_idol_playoff m_iconManager/m_iconArray_161\n" +
                "wait 1\n" +
                "click ui_idol_playoff m_btnStart\n" +
                "wait 8\n" +
                "show\n" +
                "click ui_waite_room startGameSpr\n" +
                "wait 15.45\n" +
                "key F\n" +
                "wait 0.95\n" +
                "key J\n" +
                "wait 0.95\n" +
                "key F\n" +
                "wait 0.95\n" +
                "key J\n" +
                "wait 14\n" +
                "show\n" +
                "click ui_settlement m_GoBackBtn\n" +  // back to the world, which reopens the gather window under the bracket's
                "wait 6\n");
            Assert.DoesNotContain("Exception", run.Output);
            string first = run.Output.Split("> show")[1];
            // The round of sixteen's bracket: group 7 (slot 0) against Moon (slot 2); Stars (slot 1) has no match.
            Assert.Contains("label m_labelTitle: IdolPlayoff_8", first);
            Assert.Contains("label m_iconManager/m_iconArray_162/m_labelGroupName: Moon", first);
            Assert.Matches("label m_labelTime: 01:59:\\d\\d", first);
            Assert.Contains("tip: " + Localization.Get("IdolNoBattleMessage"), run.Output);
            run.AssertNotSent("MSG_S2C_Idol_SearchBattleGroup");
            // The start (sent under the game's own name) opens the round's room with its song.
            run.AssertSent("MSG_S2C_Idol_BattleChampion");
            Assert.Contains("window ui_waite_room ", run.Output);
            Assert.Contains("label m_SongName: Short Song", run.Output);
            // The host's start: the round's song danced on the idol stage to its settlement.
            run.AssertSent("MSG_C2S_RequestToStart");
            run.AssertShown("ui_settlement");
            Assert.Equal("Combo 4", run.Text("ui_settlement", "m_DancersArray0/comboLbl"));
        }

        [Fact]
        public void IdolFestival_WhileItsActivitiesAreClosed_TheTopBarHidesItsButton_NothingIsAsked()
        {
            var run = new PlayerRun("world.replies", "theatre.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_up_button m_BtnIdolActivity\n" +
                "wait 1\n");
            // t_activity 50-52 (drop, exchange, recycle) ended in 2020: the button stays hidden, a tap reaches nothing.
            Assert.Contains("not active: ui_world_up_button m_BtnIdolActivity", run.Output);
            run.AssertNotSent("MSG_C2S_Activity_GetActivityExchangeInfo");
            run.AssertNotSent("MSG_C2S_Activity_GetItemRecyle");
        }

        [Fact]
        public void IdolElection_TheGroupWindowsSelectionButtonOpensTheGatherWindow_ItsIdolTileTheContest()
        {
            var run = new PlayerRun("world.replies", "theatre.replies", "idol-election.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Idol/Sprite\n" +
                "wait 3\n" +
                "click ui_idol_combination selectionBtn\n" +
                "wait 3\n" +
                "show\n" +
                "click ui_bulim_gather mainItemArray1\n" +
                "wait 3\n" +
                "show\n");
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Contains("\nwindow ui_bulim_gather ", run.Output);
            run.AssertShown("ui_idol_compete");
            run.AssertSent("MSG_C2S_Idol_BattleInfo");
        }
    }
}
