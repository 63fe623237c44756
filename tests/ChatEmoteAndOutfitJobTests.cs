using System.Linq;
using System.Text;
using Xunit;

namespace Game.Tests
{
    /// <summary>Chat jobs (emotes typed in, a master's mail, the outfit show), each through the player.</summary>
    public class ChatEmoteAndOutfitJobTests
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
        [Fact]
        public void ChatBar_AMasterMailShowsItsButton_ItsPresentIsClaimed_ClaimAllWithNothingLeftSendsNothing()
        {
            var run = new PlayerRun("world.replies", "social.replies");
            run.Run(PlayerRun.EnterWorld +
                "show\n" +
                "click ui_world_chat_ctrl m_BtnRecvMasterMail\n" +
                "wait 2\n" +
                "click ui_master_mail contentHelper/0/btnOpen\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_master_mail_info btnConfirm\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_item_reward m_Bg\n" +
                "click ui_master_mail btnAll\n" +
                "wait 1\n" +
                "click ui_world_chat_ctrl m_BtnRecvMasterMail\n");
            string[] shows = run.Output.Split("> show");
            // The pushed master mail: the chat bar's button shows its count.
            Assert.Contains("label masterMailRedPointCount: 1\n", shows[1]);
            // The mail box lists Lily's mail; opening it shows its text.
            Assert.Contains("label contentHelper/0/labelContent: Lily:Roses for my teacher\n", shows[2]);
            Assert.Contains("window ui_master_mail_info (UI_MasterMailInfoWnd)\n  label labelContent: Roses for my teacher\n", shows[2]);
            // Claimed: mail 7001 is sent, its three roses show, the count goes to 0 and the list empties.
            byte[] claim = run.Server.Frames.Single(f => f.Key == "MSG_C2S_Master_GetMasterMailReward").Value;
            Assert.Equal(new byte[] { 1, 0, 0x59, 0x1B, 0, 0 }, claim);
            Assert.Contains("m_countLabel: 3\n", shows[3]);
            Assert.Contains("label masterMailRedPointCount: 0\n", shows[3]);
            Assert.DoesNotContain("contentHelper/0/labelContent", shows[3]);
            // Claim all with nothing left sends nothing; the chat bar's button is gone.
            Assert.Single(run.Received, "MSG_C2S_Master_GetMasterMailReward");
            Assert.Contains("not active: ui_world_chat_ctrl m_BtnRecvMasterMail", shows[3]);
            Assert.DoesNotContain("Exception", run.Output);
        }
        [Fact]
        public void ChatWindow_TheOutfitShowSharesTheWornAndAChosenSet_ALockedSetAndTheIdolChannelWithoutAGroupAreRefused()
        {
            var run = new PlayerRun("world.replies", "social.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_chat_ctrl m_ThBG\n" +
                "wait 1\n" +
                "click ui_chat m_ChannelCheckBox8\n" +
                "wait 1\n" +
                "click ui_chat btn_OpenShowCloth\n" +
                "click ui_chat btn_CurrentCloth\n" +
                "click ui_chat m_ChannelCheckBox0\n" +
                "wait 1\n" +
                "click ui_chat bubbleShop/m_BtnClose\n" +
                "click ui_chat openBubbleShop\n" +
                "click ui_chat bubbleShop/m_BtnClose\n" +
                "click ui_chat btn_OpenShowCloth\n" +
                "click ui_chat btn_OpenMagicalCloth\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_chat ClothView/m_WrapContent/1/m_BtnSelect\n" +
                "wait 1\n" +
                "click ui_chat ClothView/m_WrapContent/0/m_BtnSelect\n" +
                "wait 2\n" +
                "click ui_chat btn_OpenShowCloth\n" +
                "click ui_chat btn_CurrentCloth\n" +
                "wait 2\n");
            string[] shows = run.Output.Split("> show");
            // The idol channel without an idol group: refused before anything is sent.
            Assert.Contains("tip: Chat_JoinInIdol", shows[0]);
            // The bubble shop panel is shut until its button opens it.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(shows[0], "not active: ui_chat bubbleShop/m_BtnClose"));
            // The magical show lists the sets: the worn one by name, the second (past the highest open set) locked.
            Assert.Contains("label ClothView/m_WrapContent/0/m_LblName: Party look\n", shows[1]);
            Assert.Contains("label ClothView/m_WrapContent/1/m_LblName: " + Localization.Get("未解锁") + "\n", shows[1]);
            // The locked set sends nothing; the chosen set and the worn one go out as a share on the current channel.
            var said = run.Server.Frames.Where(f => f.Key == "MSG_C2S_CHAT").Select(f => Encoding.UTF8.GetString(f.Value)).ToArray();
            Assert.Equal(2, said.Length);
            Assert.All(said, s => Assert.Contains(string.Format(Localization.Get("{0}的搭配分享"), "Dancer"), s));
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
