using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Chat, friends and mail: the further jobs, with stubs/GameServer/world.replies and social.replies.</summary>
    public class SocialJobTests
    {
        [Fact]
        public void Mail_DeleteAll_NothingReadIsRefused_TheReadMailWithoutAttachmentIsDeleted()
        {
            var run = new PlayerRun("world.replies", "social.replies");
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
            Assert.Single(run.Received, "MSG_C2S_Mail_Delete");
            Assert.Contains("label m_Content: [3C7ACF]" + Localization.Get("Mail_Delete_Suc") + "[-]", run.LastShow);
            Assert.Contains("m_MailGrid/m_PrefabCell/m_LabelTitle: Welcome", run.LastShow);
            Assert.Contains("m_MailGrid/m_PrefabCell/m_LabelTitle: Gift", run.LastShow);
            Assert.DoesNotContain("m_MailGrid/m_PrefabCell/m_LabelTitle: Hello", run.LastShow);
        }
    }
}
