using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Chat and social jobs of the second pass (issue 25), each through the player.</summary>
    public class SocialJobTests2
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
    }
}
