using System.Linq;
using System.Text;
using Xunit;

namespace Game.Tests
{
    /// <summary>Chat and social jobs of the third pass (issue 25), each through the player.</summary>
    public class SocialJobTests3
    {
        [Fact]
        public void ChatWindow_TappedEmotesGoIntoTheInputAndAreSaid_OnePastTheCharLimitIsLeftOut()
        {
            var run = new PlayerRun("world.replies", "social.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_chat_ctrl m_ThBG\n" +
                "wait 1\n" +
                "click ui_chat m_ChannelCheckBox0\n" +
                "wait 1\n" +
                "type ui_chat m_InputContent see you\n" +
                "click ui_chat m_BtnSymbol\n" +
                "wait 1\n" +
                "click ui_chat_symbol m_WrapContentHelp/0/m_ArrySymbol1\n" +
                "click ui_chat_symbol m_WrapContentHelp/1/m_ArrySymbol2\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_chat m_BtnSendContent\n" +
                "wait 2\n" +
                "type ui_chat m_InputContent Fifty-eight letters of text fill this chat input nearly up\n" +
                "click ui_chat m_BtnSymbol\n" +
                "wait 1\n" +
                "click ui_chat_symbol m_WrapContentHelp/0/m_ArrySymbol0\n" +
                "wait 1\n" +
                "show\n");
            string[] shows = run.Output.Split("> show");
            // The emote cells are tagged "Top": the panel stays open and each tap adds its code.
            Assert.Contains("input m_InputContent: see you#12##17#\nwindow ui_chat_symbol", shows[1]);
            byte[] said = run.Server.Frames.Single(f => f.Key == "MSG_C2S_CHAT").Value;
            Assert.Contains("see you#12##17#", Encoding.UTF8.GetString(said));
            // 58 letters and a 4-letter code pass t_system_config's 60: the code is left out, nothing is said.
            Assert.Contains("input m_InputContent: Fifty-eight letters of text fill this chat input nearly up\nwindow ui_chat_symbol", shows[2]);
            Assert.Single(run.Received, "MSG_C2S_CHAT");
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
