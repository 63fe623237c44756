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
                "type ui_chat m_InputContent hello there\n" +
                "click ui_chat m_BtnSendContent\n" +
                "wait 2\n" +
                "click ui_chat m_SpriteArrow\n" +
                "click ui_chat m_ChannelPopups/m_CellParent/1\n" +
                "type ui_chat m_InputContent hello world\n" +
                "click ui_chat m_BtnSendContent\n" +
                "wait 1\n" +
                "show\n");
            // The chat bar: Zoe's and Lily's lines, the private echo, Tom's offline line, the own offline line.
            string bar = string.Join("\n", run.LastShow.Split('\n').SkipWhile(l => !l.StartsWith("window ui_world_chat_ctrl")).Skip(1).TakeWhile(l => !l.StartsWith("window ")));
            Assert.Matches("Lily\\s*：\\[-\\]Hi\\s+everyone", bar);
            Assert.Matches("Tom\\s*：\\[-\\]Call me\\s+later", bar);
            Assert.Matches("See\\s+you tomorrow", bar);
            Assert.Equal("3", run.Text("ui_world_chat_ctrl", "m_LblPrivateInfoCount"));
            // The chat window: each line under its sender's name; the said line came back.
            run.AssertShown("ui_chat");
            Assert.Contains("otherChatInfo/m_LabelName: Lily\n  label commonDFSScrollView/chatItemPrefab/otherChatInfo/m_LabelContent: [292828]Hi everyone[-]", run.LastShow);
            Assert.Contains("otherChatInfo/m_LabelName: Tom\n  label commonDFSScrollView/chatItemPrefab/otherChatInfo/m_LabelContent: [292828]Call me later[-]", run.LastShow);
            Assert.Contains("selfChatInfo/m_LabelName: Dancer\n  label commonDFSScrollView/chatItemPrefab/selfChatInfo/m_LabelContent: [292828]hello there[-]", run.LastShow);
            Assert.Equal("Chat_BigHorn", run.Text("ui_chat", "m_LabelSendChannel"));
            // Empty text and a big horn with no horn item send nothing: one line went out.
            Assert.Single(run.Received, "MSG_C2S_CHAT");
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
                "click ui_select_friend m_labelButton/..\n");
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
            Assert.Contains("tip: " + Localization.Get("ContainSensitiveWords"), run.Output);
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
            run.AssertNotSent("MSG_C2S_RemoveFriend");
        }
    }
}
