using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Couple, wedding and baby house jobs, fourth pass: couple.replies, wedding.replies, church.replies.</summary>
    public class CoupleJobTests3
    {
        [Fact]
        public void LoveDeclaration_ASensitiveWordRefused_TheNewOneSentOnce()
        {
            const string input = "ui_personal_info_new m_UICoupleCtrl/m_coupleInfoRoot/m_inputLoveDeclaration1";
            var run = new PlayerRun("world.replies", "couple.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\nwait 2\nclick ui_personal_info_new m_TagManager/m_TagArray1.m_Cell/1\nwait 2\nshow\n" +
                "type " + input + " badword here\nsubmit " + input + "\nwait 1\n" +
                "type " + input + " Always yours\nsubmit " + input + "\nwait 2\n" +
                "submit " + input + "\nwait 1\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The couple tab: the partner's declaration, and the own one's default text (none stored).
            Assert.Contains("m_labelLoveDeclaration2: Dance with me", run.Output);
            Assert.Contains("m_inputLoveDeclaration1: 请接受我舞蹈的邀请，让我的心跳离你更近……", run.Output);
            // A sensitive word is refused; the new text goes once (the unchanged one is not sent again).
            Assert.Contains("tip: ContainSensitiveWords", run.Output);
            Assert.Single(run.Received, r => r == "MSG_C2S_ChangeLoveDeclaration");
            Assert.Equal("Always yours", run.Text("ui_personal_info_new", "m_UICoupleCtrl/m_coupleInfoRoot/m_inputLoveDeclaration1"));
        }
    }
}
