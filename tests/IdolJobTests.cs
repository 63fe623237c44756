using Xunit;

namespace Game.Tests
{
    /// <summary>The idol group jobs from the world's Idol building, with stubs/GameServer/world.replies and theatre.replies
    /// (idol-new.replies for a role without a group).</summary>
    public class IdolJobTests
    {
        [Fact]
        public void IdolEntry_ListsSearchesAndAppliesToGroups_CreatesOne()
        {
            var run = new PlayerRun("world.replies", "theatre.replies", "idol-new.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Idol/Sprite\n" +
                "wait 2\n" +
                "click ui_idol_entry m_btnShowGroupList\n" +
                "wait 2\n" +
                "show\n" +
                "type ui_idol_grouplist m_inputGroupId Moon\n" +
                "click ui_idol_grouplist m_btnSearch\n" +
                "wait 1\n" +
                "type ui_idol_grouplist m_inputGroupId 502\n" +
                "click ui_idol_grouplist m_btnSearch\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_idol_grouplist m_btnAutoApply\n" +
                "wait 1\n" +
                "click ui_idol_grouplist m_btnAutoApply\n" +
                "wait 2\n" +
                "click ui_idol_grouplist m_idolGroupItemArray0\n" +
                "wait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 2\n" +
                "click ui_idol_grouplist m_idolGroupItemArray0\n" +
                "wait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 2\n" +
                "click ui_idol_grouplist m_btnBack\n" +
                "wait 1\n" +
                "click ui_idol_entry m_btnCreate\n" +
                "wait 1\n" +
                "click ui_idol_entry m_btnDialogConfirm\n" +
                "wait 1\n" +
                "type ui_idol_entry m_inputName Silver\n" +
                "click ui_idol_entry m_btnDialogConfirm\n" +
                "wait 3\n" +
                "show\n");
            // The list's two groups, then the one found by its id (a name is refused before anything is sent).
            Assert.Contains("label m_idolGroupItemArray1/m_labelName: Moon", run.Output);
            Assert.Contains("tip: " + Localization.Get("IdolSearchGroupIdError"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_Idol_SearchGroup");
            Assert.Contains("label m_labelBtnAutoApply: " + Localization.Get("IdolGroupList"), run.Output);
            run.AssertSent("MSG_C2S_Idol_AutoApply");
            run.AssertSent("MSG_C2S_Idol_Apply");
            run.AssertSent("MSG_C2S_Idol_CancelApply");
            Assert.Contains("tip: " + Localization.Get("IdolCancelApplyGroupSuccess"), run.Output);
            // An empty name is refused; "Silver" is created and the group's window opens.
            Assert.Contains("tip: " + Localization.Get("IdolGroupNameNotNull"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_Idol_Create");
            run.AssertShown("ui_idol_combination");
        }
    }
}
