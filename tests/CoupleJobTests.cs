/*
 * Writes a diary entry through the couple windows and checks that the diary list holds it together
 * with the web service's entries from couple.replies.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>Couple jobs: the diary's entries, with stubs/GameServer/couple.replies.</summary>
    public class CoupleJobTests
    {
        [Fact]
        public void Diary_ShowsTheWebServicesEntries_TheWrittenOneAmongThem()
        {
            var run = new PlayerRun("world.replies", "couple.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\nwait 2\n" +
                "click ui_personal_info_new m_UICoupleCtrl/m_coupleInfoRoot/m_Diary\nwait 2\n" +
                "click ui_lover_diary btnWriteDiary\nwait 1\n" +
                "type ui_lover_diary_writing inputContent We danced all night\nclick ui_lover_diary_writing btnOk\nwait 1\n" +
                "click ui_lover_diary_tips btnOk\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The written entry reaches the server as a POST to the diary API.
            run.AssertSent("POST /api/v1/diary");
            // The typed text fills the first cell under the name Dancer, and the other entry
            // follows in the second cell under the name Partner.
            Assert.Equal("We danced all night", run.Text("ui_lover_diary", "scrollView/content/cell0/lblContent"));
            Assert.Equal("Dancer", run.Text("ui_lover_diary", "scrollView/content/cell0/lblName"));
            Assert.Equal("Our first dance", run.Text("ui_lover_diary", "scrollView/content/cell1/lblContent"));
            Assert.Equal("Partner", run.Text("ui_lover_diary", "scrollView/content/cell1/lblName"));
        }
    }
}
