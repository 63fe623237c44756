using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Chat, friends and mail, with stubs/GameServer/world.replies and social.replies.</summary>
    public class SocialTests
    {
        [Fact]
        public void Chat_PushedAndOfflineLinesShowWithSenders_ALineIsSaid_EmptyAndHornlessAreRefused()
        {
            var run = new PlayerRun("world.replies", "social.replies");
            run.Run(PlayerRun.EnterWorld +
                "show\n" +
                "click ui_world_chat_ctrl m_ThBG\n" +
                "wait 1\n" +
                "click ui_chat m_ChannelCheckBox0\n" +
                "wait 1\n" +
                "type ui_chat m_InputContent  \n" +
                "click ui_chat m_BtnSendContent\n" +
                "wait 1\n" +
                "type ui_chat m_InputContent salsa by the fountain\n" +
                "click ui_chat m_BtnSendContent\n" +
                "wait 2\n" +
                "click ui_chat m_SpriteArrow\n" +
                "click ui_chat m_ChannelPopups/m_CellParent/1\n" +
                "type ui_chat m_InputContent ring the bell\n" +
                "click ui_chat m_BtnSendContent\n" +
                "wait 1\n" +
                "show\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_quick_buy m_BtnClose\n" +
                "click ui_world_chat_ctrl m_BtnPrivate\n" +
                "wait 2\n" +
                "type ui_chat m_InputContent meet me by the pier\n" +
                "click ui_chat m_BtnSendContent\n" +
                "wait 2\n" +
                "show\n");
            string[] shows = run.Output.Split("> show");
            // The chat bar: Zoe's and Lily's lines, the private echo, Tom's offline line, the own offline line.
            string bar = string.Join("\n", shows[2].Split('\n').SkipWhile(l => !l.StartsWith("window ui_world_chat_ctrl")).Skip(1).TakeWhile(l => !l.StartsWith("window ")));
            Assert.Matches("Lily\\s*：\\[-\\]Hi\\s+everyone", bar);
            Assert.Matches("Tom\\s*：\\[-\\]Call\\s+me\\s+later", bar);
            Assert.Matches("See\\s+you\\s+tomorrow", bar);
            Assert.Matches("Dancer\\s*：\\[-\\]salsa by\\s+the fountain", bar);
            Assert.Equal("3", run.Text("ui_world_chat_ctrl", "m_LblPrivateInfoCount"));
            // The chat window: each line under its sender's name; the said line came back.
            Assert.Contains("window ui_chat", shows[2]);
            Assert.Contains("otherChatInfo/m_LabelName: Lily\n  label commonDFSScrollView/chatItemPrefab/otherChatInfo/m_LabelContent: [292828]Hi everyone[-]", shows[2]);
            Assert.Contains("otherChatInfo/m_LabelName: Tom\n  label commonDFSScrollView/chatItemPrefab/otherChatInfo/m_LabelContent: [292828]Call me later[-]", shows[2]);
            Assert.Contains("selfChatInfo/m_LabelName: Dancer\n  label commonDFSScrollView/chatItemPrefab/selfChatInfo/m_LabelContent: [292828]salsa by the fountain[-]", shows[2]);
            Assert.Contains("label m_LabelSendChannel: Chat_BigHorn", shows[2]);
            // A big horn with no horn item offers to buy one; the offer opens the quick buy on it.
            Assert.Contains("label m_Content: [3C7ACF]Chat_BigHorn不足1个，是否购买？[-]", shows[2]);
            Assert.Contains("window ui_quick_buy", shows[3]);
            Assert.Contains("label m_LabelName: Big horn", shows[3]);
            // The chat bar's private button opens the private channel with the last private partner.
            Assert.Equal("Chat_Private", run.Text("ui_chat", "lblVoiceMsgFlag"));
            // The private line comes back in the chat bar as said; the private list keeps to the partner's
            // talk (the echo's sender is the player, and one's own line is taken back as CHAT_PRIVTOSELF).
            string lastBar = string.Join("\n", shows[4].Split('\n').SkipWhile(l => !l.StartsWith("window ui_world_chat_ctrl")).Skip(1).TakeWhile(l => !l.StartsWith("window ")));
            Assert.Matches("Chat_Private\n.*Dancer\n：\\[-\\]meet me by\\s+the pier", lastBar);
            Assert.DoesNotContain("meet me by the pier[-]", shows[4]);
            // Empty text and the hornless horn line send nothing: the world line and the private line went out.
            Assert.Equal(2, run.Received.Count(r => r == "MSG_C2S_CHAT"));
        }

        [Fact]
        public void ChatBar_LinesOfNoGroupOrMasterHorn_OfflineOnesToo_StartWithNoApplyButtonSpace()
        {
            var run = new PlayerRun("world.replies", "social.replies");
            run.Run(PlayerRun.EnterWorld + "show\n");
            string bar = string.Join("\n", run.LastShow.Split('\n').SkipWhile(l => !l.StartsWith("window ui_world_chat_ctrl")).Skip(1).TakeWhile(l => !l.StartsWith("window ")));
            // The own offline line (no horn) starts with its colour, not with the dance group apply button's space.
            Assert.Matches("m_LabelContent: \\[fe6476\\]See\\s+you\\s+tomorrow", bar);
            Assert.Matches("m_LabelContent: \\[5dbcf9\\]Tom\\s*：\\[-\\]Call\\s+me\\s+later", bar);
        }

        [Fact]
        public void Chat_InARoom_TheRoomChannelSendsALine_ItsEchoBubblesOverTheSayer()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "social.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DanceHall/Sprite\n" +
                "wait 2\n" +
                "click ui_select_room m_CreateRoomBtn\n" +
                "wait 1\n" +
                "click ui_create_room m_MakeSureBtn\n" +
                "wait 6\n" +
                "click ui_world_chat_ctrl m_ThBG\n" +
                "wait 2\n" +
                "click ui_chat m_ChannelCheckBox1\n" +
                "wait 1\n" +
                "type ui_chat m_InputContent waltz after the song\n" +
                "click ui_chat m_BtnSendContent\n" +
                "wait 2\n" +
                "show\n");
            run.AssertShown("ui_waite_room");
            // The current channel in a room is the room's: the line goes out, its echo bubbles in the room.
            Assert.Equal("Chat_Current", run.Text("ui_chat", "lblVoiceMsgFlag"));
            Assert.Single(run.Received, "MSG_C2S_CHAT");
            Assert.Equal("waltz after the song", run.Text("ui_chat_bubble", "rootObj/prefabChatBubble/lblContent"));
            Assert.Contains("selfChatInfo/m_LabelContent: [292828]waltz after the song[-]", run.LastShow);
            Assert.Matches("：\\[-\\]waltz after\\s+the song", run.LastShow);
        }

        [Fact]
        public void Friends_ListRemarkSearchApplyBlacklistAndUnblacklist_EachReplyShows_EmptySearchAndBadRemarkRefused()
        {
            var run = new PlayerRun("world.replies", "social.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_chat_ctrl dynamicFlexibleSizeScrollView/dynamicChatItemPrefab/m_LabelContent\n" +
                "wait 2\n" +
                "click ui_chat_player_board m_BtnAddBlack\n" +
                "wait 1\n" +
                "click ui_chat_player_board m_BtnClose\n" +
                "click ui_world m_BRBtnCtrl/m_BtnSocial\n" +
                "wait 3\n" +
                "show\n" +
                "click ui_society m_SocietyFriend/m_CellContent/1/m_BtnChangeName\n" +
                "wait 1\n" +
                "type ui_change_name m_NewFriendName badword\n" +
                "click ui_change_name m_OkBtn\n" +
                "wait 1\n" +
                "type ui_change_name m_NewFriendName Best pal\n" +
                "click ui_change_name m_OkBtn\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_society m_SocietyFriend/m_BtnAddFriend\n" +
                "wait 2\n" +
                "click ui_search_friend m_BtnUseID\n" +
                "click ui_search_friend m_BtnSearch\n" +
                "wait 1\n" +
                "type ui_search_friend m_Input Rose\n" +
                "click ui_search_friend m_BtnSearch\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_search_friend m_ListSearchFriend0/m_ObjAddBtn\n" +
                "wait 2\n" +
                "click ui_search_friend m_BtnClose\n" +
                "wait 1\n" +
                "click ui_society m_SocietyFriend/m_BtnBlackList\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_society m_SocietyFriend/m_CellContent/0/m_BtnDelete\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_society m_SocietyFriend/m_RemoveFriends\n" +
                "wait 1\n" +
                "click ui_select_friend m_btnConfirm\n" +
                "wait 1\n" +
                "click ui_select_friend m_wrap/0\n" +
                "click ui_select_friend m_btnConfirm\n" +
                "wait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 2\n" +
                "click ui_society m_Tags2\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_society m_SocietyVerify/m_CellContent/0/m_BtnAdd\n" +
                "wait 2\n" +
                "click ui_society m_Tags0\n" +
                "wait 2\n" +
                "show\n");
            string[] shows = run.Output.Split("> show");
            // Zoe, who spoke in the chat bar, is blacklisted from her card.
            run.AssertSent("MSG_C2S_AddBlacklist");
            Assert.Contains("tip: " + Localization.Get("拉黑成功!"), run.Output);
            // The friend list of MSG_S2C_FriendList: Lily online, Tom under his remark; Max and Zoe blacklisted.
            Assert.Contains("m_SocietyFriend/m_LabelFriendCount: [b]2/200[-]", shows[1]);
            Assert.Contains("m_SocietyFriend/m_LabelBlackCount: [b]2/100[-]", shows[1]);
            Assert.Contains("m_SocietyFriend/m_CellContent/0/m_LabelName: Lily", shows[1]);
            Assert.Contains("m_SocietyFriend/m_CellContent/1/m_LabelName: Old pal", shows[1]);
            // A remark with a sensitive word is refused; the next one is sent and shown.
            Assert.Contains("tip: 含有敏感词：badword", run.Output);
            Assert.Single(run.Received, "MSG_C2S_ChangeComment");
            Assert.Contains("m_SocietyFriend/m_CellContent/1/m_LabelName: Best pal", shows[2]);
            // The empty search is refused: one search on opening, one for Rose.
            Assert.Equal(2, run.Received.Count(r => r == "MSG_C2S_FindPlayer"));
            Assert.Contains("m_ListSearchFriend0/m_LblRoleName: Rose", shows[3]);
            // Rose is asked and accepts; the first of the blacklist leaves it.
            run.AssertSent("MSG_C2S_FriendApplication");
            Assert.Matches("m_SocietyFriend/m_CellContent/0/m_LabelName: (Max|Zoe)", shows[4]);
            run.AssertSent("MSG_C2S_RemoveBlacklist");
            Assert.Contains("m_SocietyFriend/m_LabelFriendCount: [b]3/200[-]", shows[5]);
            Assert.Contains("m_SocietyFriend/m_LabelBlackCount: [b]1/100[-]", shows[5]);
            // Removing friends with none chosen is refused.
            Assert.Contains("tip: " + Localization.Get("未选择任何好友"), run.Output);
            // One chosen and confirmed: Lily leaves. Mia's application, on the verify tab, is accepted: she joins.
            run.AssertSent("MSG_C2S_RemoveFriend");
            Assert.Contains("m_SocietyVerify/m_CellContent/0/m_LabelName: Mia", shows[6]);
            run.AssertSent("MSG_C2S_AcceptApplication");
            Assert.Contains("m_SocietyFriend/m_LabelFriendCount: [b]3/200[-]", shows[7]);
            Assert.Contains("/m_LabelName: Mia", shows[7]);
            Assert.DoesNotContain("m_SocietyFriend/m_CellContent/0/m_LabelName: Lily", shows[7]);
        }

        [Fact]
        public void Mail_NewMailOpensTheBox_ReadTakeTakeAllAndDelete_TakingFromAMailWithoutAttachmentRefused()
        {
            var run = new PlayerRun("world.replies", "social.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_chat_ctrl m_BtnNewMail\n" +
                "wait 2\n" +
                "click ui_mail m_MailGrid/m_PrefabCell\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_mail m_Position/m_DetailView/m_BtnGetGoods\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_item_reward m_Bg\n" +
                "click ui_mail m_BtnGetAll\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_mail m_Position/m_DetailView/m_BtnDelete\n" +
                "wait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 2\n" +
                "show\n" +
                "click UI_MessageBoxWnd m_BtnOnlyOK\n" +
                "click ui_mail m_MailGrid/m_PrefabCell\n" +
                "wait 2\n" +
                "click ui_mail m_Position/m_DetailView/m_BtnGetGoods\n" +
                "wait 1\n" +
                "show\n");
            string[] shows = run.Output.Split("> show");
            // The mails of MSG_S2C_Mail_Sync and the new one, newest first; the new one unfolds and is read.
            Assert.Contains("m_MailGrid/m_PrefabCell/m_LabelTitle: Gift", shows[1]);
            Assert.Contains("m_MailGrid/m_PrefabCell/m_LabelTitle: Hello", shows[1]);
            Assert.Contains("m_MailGrid/m_PrefabCell/m_LabelTitle: Welcome", shows[1]);
            Assert.Contains("m_Position/m_DetailView/m_LabelContent: A gift for you.", shows[1]);
            run.AssertSent("MSG_C2S_Mail_Read");
            // Its attachment taken: the reward window shows it, without the check-in's reward before.
            Assert.Contains("window ui_item_reward", shows[2]);
            Assert.DoesNotContain("m_Root/New Game Object/0/m_countLabel: 5", shows[2]);
            // Take all: the welcome mail's two items.
            run.AssertSent("MSG_C2S_Mail_GetAllItems");
            Assert.Contains("m_Content: [3C7ACF]" + Localization.Get("Mail_GetItemSuc") + "[-]", shows[3]);
            Assert.Contains("m_Root/New Game Object/0/m_countLabel: 2", shows[3]);
            // The emptied mail deleted after confirming: it leaves the list.
            run.AssertSent("MSG_C2S_Mail_Delete");
            Assert.DoesNotContain("m_LabelTitle: Gift", shows[4]);
            Assert.Contains("m_MailGrid/m_PrefabCell/m_LabelTitle: Welcome", shows[4]);
            // Lily's mail, now first, has no attachment: taking from it is refused; one take went out.
            Assert.Contains("m_Position/m_DetailView/m_LabelContent: See you at the party.", shows[5]);
            Assert.Contains("m_Content: [3C7ACF]" + Localization.Get("Mail_HasNotItem") + "[-]", shows[5]);
            Assert.Single(run.Received, "MSG_C2S_Mail_GetItem");
        }
    }
}
