/*
 * Drives scripted player sessions for mail, the friends window, the player card, chat quick
 * replies, the chat bar and the auto horn, against the reply files named in the class summary.
 * Each test loads its reply files into a PlayerRun, appends a command script to
 * PlayerRun.EnterWorld and runs it. Output split on "> show" gives the dump after each show at
 * index 1, 2, and so on. Received lists sent message names, counted with Assert.Single or LINQ
 * Count, and Text and LastShow give end states.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Chat, friends and mail jobs, with stubs/GameServer/world.replies and social.replies.</summary>
    public class SocialJobTests
    {
        [Fact]
        public void Mail_DeleteAll_NothingReadIsRefused_TheReadMailWithoutAttachmentIsDeleted()
        {
            var run = new PlayerRun("world.replies", "social.replies");
            // Opens mail, deletes all and confirms, then dumps. It closes the refusal box, opens
            // the second mail cell, deletes all again, confirms and dumps.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_chat_ctrl m_BtnNewMail\n" +
                "wait 2\n" +
                "click ui_mail m_BtnDel\n" +
                "wait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 1\n" +
                "show\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "click ui_mail m_MailGrid/m_PrefabCell#1\n" +
                "wait 2\n" +
                "click ui_mail m_BtnDel\n" +
                "wait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 2\n" +
                "show\n");
            // No mail is read yet: delete-all is refused before anything is sent.
            Assert.Contains("label m_Content: [3C7ACF]" + Localization.Get("Mail_Delete_NoMail") + "[-]", run.Output.Split("> show")[1]);
            // Lily's mail, read, has no attachment: delete-all sends it alone, and it leaves the box.
            Assert.Single(run.Received, "MSG_C2S_Mail_Read");
            // One delete message after one read: only the read mail without attachment is sent for
            // deletion.
            Assert.Single(run.Received, "MSG_C2S_Mail_Delete");
            Assert.Contains("label m_Content: [3C7ACF]" + Localization.Get("Mail_Delete_Suc") + "[-]", run.LastShow);
            // The final dump still lists the two other mails, while the read one is gone.
            Assert.Contains("m_MailGrid/m_PrefabCell/m_LabelTitle: Welcome", run.LastShow);
            Assert.Contains("m_MailGrid/m_PrefabCell/m_LabelTitle: Gift", run.LastShow);
            Assert.DoesNotContain("m_MailGrid/m_PrefabCell/m_LabelTitle: Hello", run.LastShow);
        }
        [Fact]
        public void Friends_AnApplicationRefused_TheLoverRecentDanceAndBlacklistSectionsOpen()
        {
            // The couple reply file is added so the lover section can load the partner's card.
            var run = new PlayerRun("world.replies", "social.replies", "couple.replies");
            // Refuses the first application on tag 2 and dumps. Then, on tag 0, it opens the
            // lover, recent dance mate and blacklist sections in turn, dumping after each.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnSocial\n" +
                "wait 3\n" +
                "click ui_society m_Tags2\n" +
                "wait 2\n" +
                "click ui_society m_SocietyVerify/m_CellContent/0/m_BtnDelete\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_society m_Tags0\n" +
                "wait 2\n" +
                "click ui_society m_SocietyFriend/m_BtnLover\n" +
                "wait 3\n" +
                "show\n" +
                "click ui_society m_SocietyFriend/m_BtnRecentlyPlay\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_society m_SocietyFriend/m_BtnBlackList\n" +
                "wait 2\n" +
                "show\n");
            // shows[n] is the output after the nth show, up to the next one.
            string[] shows = run.Output.Split("> show");
            // Mia's application refused: she leaves the verify tab.
            Assert.Single(run.Received, "MSG_C2S_RefuseApplication");
            Assert.DoesNotContain("m_SocietyVerify/m_CellContent/0/m_LabelName: Mia", shows[1]);
            // The lover section asks for the partner's card and lists him; recent dance mates, the blacklist.
            Assert.Contains("m_SocietyFriend/m_LabelLoverCount: [b]1/1[-]", shows[2]);
            Assert.Contains("m_SocietyFriend/m_CellContent/0/m_LabelName: Partner", shows[2]);
            run.AssertSent("MSG_C2S_GetRecentlyDanceMate");
            Assert.Contains("m_SocietyFriend/m_CellContent/0/m_LabelName: Mia", shows[3]);
            Assert.Contains("m_SocietyFriend/m_CellContent/0/m_LabelName: Max", shows[4]);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void Friends_TheGroupSectionListsTheDanceGroupsMembers()
        {
            // The group reply files supply the dance group and its member list.
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies", "social.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnSocial\n" +
                "wait 3\n" +
                "click ui_society m_SocietyFriend/m_BtnGroup\n" +
                "wait 3\n" +
                "show\n");
            // One member of one, with the same bold markup as the lover count.
            Assert.Equal("[b]1/1[-]", run.Text("ui_society", "m_SocietyFriend/m_LabelGroupCount"));
            Assert.Equal("Rosa", run.Text("ui_society", "m_SocietyFriend/m_CellContent/0/m_LabelName"));
            Assert.Equal("Silver Step", run.Text("ui_society", "m_SocietyFriend/m_CellContent/0/m_LblDGName"));
        }
        [Fact]
        public void PlayerCard_Profile_FindPosition_Report_PrivateChat_Blacklist_EmptyReportAndABlacklistedFriendRefused()
        {
            // Clicking the content of the chat bar's chat line opens the player board; the script
            // repeats it before each board action.
            const string card = "click ui_world_chat_ctrl dynamicFlexibleSizeScrollView/dynamicChatItemPrefab/m_LabelContent\nwait 2\n";
            var run = new PlayerRun("world.replies", "social.replies");
            // Opens the profile and dumps it, closes it, and finds the player's position. It
            // reports once with no reason (dump, OK), then picks reason 1, types text and reports
            // again (dump, OK). It opens private chat and dumps, then blacklists the player and
            // tries to add them as a friend.
            run.Run(PlayerRun.EnterWorld +
                card + "click ui_chat_player_board m_BtnOtherInfo\nwait 2\nshow\n" +
                "click ui_other_player_info_new m_BtnClose\nwait 1\n" +
                card + "click ui_chat_player_board m_BtnFindPos\nwait 2\n" +
                card + "click ui_chat_player_board m_BtnReport\nwait 1\n" +
                "click ui_report m_BtnReport\nwait 1\nshow\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "click ui_report m_Toggles1\n" +
                "type ui_report m_InputContent rude words\n" +
                "click ui_report m_BtnReport\nwait 2\nshow\n" +
                "click UI_MessageBoxWnd m_BtnOK\nclick ui_report m_BtnClose\n" +
                card + "click ui_chat_player_board m_BtnSendChat\nwait 2\nshow\n" +
                "click ui_chat m_BtnClose\nwait 1\n" +
                card + "click ui_chat_player_board m_BtnAddBlack\nwait 1\n" +
                "click ui_chat_player_board m_BtnAddFriend\nwait 1\n");
            string[] shows = run.Output.Split("> show");
            // Zoe's profile, from her card.
            Assert.Contains("label m_info/m_labelName: Zoe", shows[1]);
            Assert.Contains("label m_info/m_labelSign: Hi", shows[1]);
            // Finding her: the server's code 1 (in no room) shows as a tip.
            Assert.Single(run.Received, "MSG_C2S_TraceRoomRole");
            Assert.Contains("tip: " + Localization.Get("1"), run.Output);
            // A report with no reason chosen is refused; one reason and a text go out.
            Assert.Contains("label m_Content: [3C7ACF]" + Localization.Get("举报内容不能为空") + "[-]", shows[2]);
            // Two report clicks give one report message: the first, with no reason chosen, was
            // refused before sending.
            Assert.Single(run.Received, "MSG_C2S_Chat_UpdateReport");
            Assert.Contains("label m_Content: [3C7ACF]" + Localization.Get("举报成功") + "[-]", shows[3]);
            // Private chat with her opens the chat window on the private channel.
            Assert.Contains("label lblVoiceMsgFlag: Chat_Private", shows[4]);
            // Blacklisted, she can no longer be asked to be a friend.
            Assert.Single(run.Received, "MSG_C2S_AddBlacklist");
            Assert.Contains("tip: " + Localization.Get("该玩家在您的黑名单中"), run.Output);
            // The friend application is refused in the client, so nothing goes out for it.
            run.AssertNotSent("MSG_C2S_FriendApplication");
            Assert.DoesNotContain("Exception", run.Output);
        }
        [Fact]
        public void ChatWindow_AQuickReplyIsSaid_ASecondWithin5sRefused_TheEditorSavesOne_CleanScreen()
        {
            var run = new PlayerRun("world.replies", "social.replies");
            // Says quick reply 1 and, one wait later, tries quick reply 2. It then saves a text
            // into editor slot 3, reopens the list and dumps. Finally it cleans the screen,
            // confirms and dumps.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_chat_ctrl m_ThBG\n" +
                "wait 1\n" +
                "click ui_chat m_ChannelCheckBox0\n" +
                "wait 1\n" +
                "click ui_chat openQuickReply\n" +
                "click ui_chat quickReplyListGo/cellQuickReplyGo(Clone)#1/itemGo\n" +
                "wait 1\n" +
                "click ui_chat openQuickReply\n" +
                "click ui_chat quickReplyListGo/cellQuickReplyGo(Clone)#2/itemGo\n" +
                "click ui_chat selfEditorGo\n" +
                "wait 1\n" +
                "type ui_chat edirorQuickChat/cellQuickReplyPar/cellQuickReplyGo(Clone)#3/input Sorry I am late\n" +
                "click ui_chat edirorQuickChat/saveGo\n" +
                "wait 1\n" +
                "click ui_chat openQuickReply\n" +
                "show\n" +
                "click ui_chat m_BtnCleanScreen\n" +
                "wait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 1\n" +
                "show\n");
            string[] shows = run.Output.Split("> show");
            // The saved quick reply (slot 1) is said; the next one within 5 s is refused.
            Assert.Single(run.Received, "MSG_C2S_CHAT");
            // The second reply is tried one wait after the first, and the expected tip formats 4
            // into the countdown template.
            Assert.Contains("tip: " + string.Format(Localization.Get("{0}秒后可发送"), 4), run.Output);
            // The editor sends the changed slot; the list shows it.
            Assert.Single(run.Received, "MSG_C2S_Chat_UpdateFast");
            Assert.Contains("tip: " + Localization.Get("保存成功"), run.Output);
            // The trailing newline makes each match the whole content label, not a prefix of a
            // longer text.
            Assert.Contains("quickReplyListGo/cellQuickReplyGo(Clone)/content: Wait for me\n", shows[1]);
            Assert.Contains("quickReplyListGo/cellQuickReplyGo(Clone)/content: Sorry I am late\n", shows[1]);
            // Clean screen empties the channel's lines.
            Assert.Contains("commonDFSScrollView/chatItemPrefab/otherChatInfo/m_LabelContent: [292828]Hi everyone[-]", shows[1]);
            // After clean screen and its OK, the common channel's scroll view holds no chat items.
            Assert.DoesNotContain("commonDFSScrollView/chatItemPrefab", shows[2]);
        }
        [Fact]
        public void ChatBar_TheGroupLineIsCounted_TheGroupButtonOpensTheGroupChannel()
        {
            // Dumps right after entering the world, then opens the group channel from the chat bar
            // and dumps again.
            var run = new PlayerRun("world.replies", "social.replies");
            run.Run(PlayerRun.EnterWorld +
                "show\n" +
                "click ui_world_chat_ctrl m_BtnGroup\n" +
                "wait 2\n" +
                "show\n");
            // The first dump is taken before the group button, so it checks the chat bar's count
            // of group lines.
            Assert.Contains("label m_LblGroupInfoCount: 1", run.Output.Split("> show")[1]);
            Assert.Equal("Chat_Group", run.Text("ui_chat", "lblVoiceMsgFlag"));
            // The sender's name and the line's content are adjacent in the dump, so both belong to
            // the same chat item.
            Assert.Contains("otherChatInfo/m_LabelName: Rosa\n  label commonDFSScrollView/chatItemPrefab/otherChatInfo/m_LabelContent: [292828]Practice at eight[-]", run.LastShow);
        }
        [Fact]
        public void AutoHorn_EmptyTextRefused_TwoLinesGoOutOnTheSmallHorn_ThenItStops_FiveBuyTheTwoShort()
        {
            var run = new PlayerRun("world.replies", "social.replies");
            // Opens the auto horn and confirms with empty text, then dumps and closes the box. It
            // then sends two lines after confirming, and later asks for five, which opens quick
            // buy for the shortfall. It buys, confirms again, lets time pass and dumps the horn
            // tab.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_chat_ctrl m_ThBG\n" +
                "wait 1\n" +
                "click ui_chat m_BtnAutoVoice\n" +
                "wait 1\n" +
                "click ui_chat_auto_horn m_BtnOK\n" +
                "wait 1\n" +
                "show\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "type ui_chat_auto_horn m_InputContent swing class at dusk\n" +
                "type ui_chat_auto_horn m_InputSendCount 2\n" +
                "click ui_chat_auto_horn m_BtnOK\n" +
                "wait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 4\n" +
                // Five lines on the three small horns: the box offers the two short.
                "click ui_chat m_BtnAutoVoice\n" +
                "wait 1\n" +
                "type ui_chat_auto_horn m_InputContent foxtrot in the hall\n" +
                "type ui_chat_auto_horn m_InputSendCount 5\n" +
                "click ui_chat_auto_horn m_BtnOK\n" +
                "wait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_quick_buy m_BtnOK\n" +
                "wait 2\n" +
                "click ui_chat_auto_horn m_BtnOK\n" +
                "wait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 8\n" +
                "click ui_chat m_ChannelCheckBox3\n" +
                "wait 1\n" +
                "show\n");
            // shows[1] is the empty-text refusal, shows[2] the quick buy window, shows[3] the horn
            // tab at the end.
            string[] shows = run.Output.Split("> show");
            // The bag's three small horns; empty text is refused before anything is sent.
            Assert.Contains("label m_LabelLeftCount: " + string.Format(Localization.Get("[000000]剩余 [f3a433]{0}[-] 个"), 3), shows[1]);
            Assert.Contains("label m_Content: [3C7ACF]" + Localization.Get("Custom.36") + "[-]", shows[1]);
            Assert.DoesNotContain("Exception", run.Output);
            // The two short: the small horn's quick buy, two at 20 gems; bought, the bag holds five.
            Assert.Contains("label m_LabelName: Small horn\n  label m_LabelOwnCount: 3\n  label m_LabelBuyCount: 2\n  label m_LabelPrice0: 40", shows[2]);
            Assert.Single(run.Received, "MSG_C2S_Mall_Buy");
            // The 300 gems the account starts with, as the recharge test shows, less the 40 spent.
            Assert.Equal("260", run.Text("ui_world", "panel_1/UI_CommonCurrency/m_Label_Gem"));
            // Confirmed: two lines, each after the server took the one before, and no more; then the five.
            Assert.Equal(2 + 5, run.Received.Count(r => r == "MSG_C2S_CHAT"));
            // Each line comes back as said, numbered, on the small horn: in the chat window's horn tab and the chat bar.
            Assert.Contains("selfChatInfo/m_LabelContent: [292828]swing class at dusk(2)[-]\n  label hornDFSScrollView/chatItemPrefab/selfChatInfo/m_LabelChannel: Chat_SmallHorn", shows[3]);
            Assert.Contains("selfChatInfo/m_LabelContent: [292828]foxtrot in the hall(5)[-]", shows[3]);
            // The pattern matches the full-width colon, the closing [-] and the words with \s+
            // between them, so a line broken across whitespace still counts; 2 and 5 equal the two
            // send counts.
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(shows[3], "：\\[-\\]swing class\\s+at dusk").Count);
            Assert.Equal(5, System.Text.RegularExpressions.Regex.Matches(shows[3], "：\\[-\\]foxtrot in\\s+the hall").Count);
        }
    }
}
