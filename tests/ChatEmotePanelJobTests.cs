using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Chat jobs (the emote panel, the chat bar's daily gift), each through the player.</summary>
    public class ChatEmotePanelJobTests
    {
        [Fact]
        public void ChatWindow_TheEmotePanelOpensOnItsDefaultSet_ATapOutsideClosesIt_NothingSent()
        {
            var run = new PlayerRun("world.replies", "social.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_chat_ctrl m_ThBG\n" +
                "wait 1\n" +
                "click ui_chat m_ChannelCheckBox0\n" +
                "wait 1\n" +
                "click ui_chat m_BtnSymbol\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_chat m_InputContent\n" +
                "wait 1\n" +
                "show\n");
            string[] shows = run.Output.Split("> show");
            // t_symbol's set 1 is the panel's one tab; its rows fill without an exception.
            Assert.Contains("window ui_chat_symbol (UI_ChatSymbol)\n  label m_CheckBoxParent/Default/labelChild: [b]Default[-]", shows[1]);
            Assert.DoesNotContain("Exception", run.Output);
            // A tap anywhere that is not tagged "Top" closes it; nothing is said.
            Assert.DoesNotContain("window ui_chat_symbol", shows[2]);
            Assert.Contains("window ui_chat (UI_ChatWnd)", shows[2]);
            Assert.DoesNotContain("MSG_C2S_CHAT", run.Received);
        }
        [Fact]
        public void ChatBar_TheDailyGiftDueIsClaimed_TheNextNotYetDueIsRefused()
        {
            var run = new PlayerRun("world.replies", "social.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_chat_ctrl m_BtnNewPlayerDailyGift\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_newplayer_dailygift m_BtnGet\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_item_reward m_Bg\n" +
                "click ui_newplayer_dailygift m_GiftBoxGrid/m_GiftBoxPrefab#1\n" +
                "click ui_newplayer_dailygift m_BtnGet\n" +
                "wait 1\n");
            string[] shows = run.Output.Split("> show");
            // Gift 1 (60 s) is due after 90 s online: its button and its three items show.
            Assert.Contains("label m_LabelGet: " + Localization.Get("领取") + "\n", shows[1]);
            Assert.Contains("label m_GiftBoxGrid/m_GiftBoxPrefab/m_LalNeedTime: 10", shows[1]);
            Assert.Contains("m_RewardsGrid/ui_goods_item/m_countLabel: 3\n", shows[1]);
            // Claimed: its reward shows and the window goes on to gift 2, grey with the 9 minutes left.
            Assert.Contains("window ui_item_reward (UI_ItemRewardWnd)", shows[2]);
            Assert.Contains("label m_LabelGrayGet: 00:08:5", shows[2]);
            Assert.Contains("m_RewardsGrid/ui_goods_item/m_countLabel: 1\n", shows[2]);
            // Gift 2 is not yet due: its claim sends nothing.
            Assert.Single(run.Received, "MSG_C2S_GetCountDownGiftReward");
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
