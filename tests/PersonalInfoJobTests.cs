using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Personal info jobs (the account, gift and crew tabs), each through the player.</summary>
    public class PersonalInfoJobTests
    {
        [Fact]
        public void PersonalInfo_TheAccountTabOpensTheLogout_AnUncheckedConfirmDoesNothing()
        {
            var run = new PlayerRun("world.replies", "social.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\n" +
                "wait 3\n" +
                "click ui_personal_info_new m_TagManager/Acount/6\n" +
                "wait 1\n" +
                "click ui_personal_info_new m_UIAcountCtrl/btn_AcountBinding\n" +
                "click ui_personal_info_new m_UIAcountCtrl/btn_AccountBinding_RewardPerview\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_personal_info_new m_UIAcountCtrl/m_BtnLogout\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_acount_logout m_logout\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_acount_logout toggleO1\n" +
                "click ui_acount_logout m_logout\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_acount_logout m_cancel\n" +
                "wait 1\n" +
                "show\n");
            string[] shows = run.Output.Split("> show");
            // The account tab does not throw; its binding button goes as far as its code (the sign-in SDK off).
            Assert.Contains("Start Binding Account ...", run.Output);
            // The binding's reward preview: t_account row 2's reward for a female role (three flowers).
            Assert.Contains("window ui_accountbinding_rewardperviewwnd (UI_AccountBinding_RewardPerviewWnd)\n" +
                "  label m_Grid_Root/ui_goods_item/m_countLabel: 3\n", shows[1]);
            Assert.Contains("window ui_acount_logout (UI_LogoutWnd)", shows[2]);
            // Unconfirmed, logout does nothing; confirmed, the deletion is the SDK's (off): nothing is sent either way.
            Assert.Contains("window ui_acount_logout (UI_LogoutWnd)", shows[3]);
            Assert.Contains("window ui_acount_logout (UI_LogoutWnd)", shows[4]);
            Assert.DoesNotContain(run.Server.Frames, f => f.Key.Contains("Del") || f.Key.Contains("Bind"));
            // Cancel closes it, back on the personal info.
            Assert.DoesNotContain("window ui_acount_logout", shows[5]);
            Assert.Contains("window ui_personal_info_new", shows[5]);
            Assert.DoesNotContain("Exception", run.Output);
        }
        [Fact]
        public void PersonalInfo_TheGiftTabShowsThePresentsMostFirst_OneNotInThePresentTableIsLeftOut()
        {
            var run = new PlayerRun("world.replies", "social.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\n" +
                "wait 3\n" +
                "click ui_personal_info_new m_TagManager/m_TagArray4.m_Cell/4\n" +
                "wait 2\n" +
                "show\n");
            string shown = run.Output.Split("> show")[1];
            // Asked for at the role's entry; flowers (5) before roses (3), present 9 (not in t_present) left out.
            Assert.Single(run.Server.Frames, f => f.Key == "MSG_C2S_RequirePresentInfo");
            Assert.Contains("label m_UIGiftCtrl/m_grid/m_giftTemp(Clone)/m_labelName: Flower\n" +
                "  label m_UIGiftCtrl/m_grid/m_giftTemp(Clone)/m_labelCount: 5\n" +
                "  label m_UIGiftCtrl/m_grid/m_giftTemp(Clone)/m_labelName: Rose\n" +
                "  label m_UIGiftCtrl/m_grid/m_giftTemp(Clone)/m_labelCount: 3\n", shown);
            Assert.Equal(2, shown.Split("m_giftTemp(Clone)/m_labelName").Length - 1);
            Assert.DoesNotContain("Exception", run.Output);
        }
        [Fact]
        public void PersonalInfo_TheCrewTabShowsTheDanceGroup_ItsNoticeSent_ASensitiveWordRefused()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\n" +
                "wait 3\n" +
                "click ui_personal_info_new m_TagManager/m_TagArray2.m_Cell/2\n" +
                "wait 2\n" +
                "show\n" +
                "type ui_personal_info_new m_UICrewCtrl/m_inputCrewNotice badword here\n" +
                "submit ui_personal_info_new m_UICrewCtrl/m_inputCrewNotice\n" +
                "wait 1\n" +
                "show\n" +
                "type ui_personal_info_new m_UICrewCtrl/m_inputCrewNotice Practice on Friday\n" +
                "submit ui_personal_info_new m_UICrewCtrl/m_inputCrewNotice\n" +
                "wait 2\n" +
                "show\n");
            string[] shows = run.Output.Split("> show");
            // The group the player leads: its name, id, members, rank (searched by id) and notice.
            Assert.Contains("label m_UICrewCtrl/m_labelCrewName: Silver Step\n", shows[1]);
            Assert.Contains("label m_UICrewCtrl/m_labelCrewRank: 7\n", shows[1]);
            Assert.Contains("label m_UICrewCtrl/m_labelAnnouncement: Welcome\n", shows[1]);
            // A sensitive word is refused (nothing sent); the new notice is sent once.
            Assert.Contains("tip: 含有敏感词：badword", run.Output);
            byte[] sent = run.Server.Frames.Single(f => f.Key == "MSG_C2S_DanceGroup_UpdateAnnouncement").Value;
            Assert.Contains("Practice on Friday", System.Text.Encoding.UTF8.GetString(sent));
            // The group's new notice (pushed before the answer) shows on the tab.
            Assert.Contains("label m_UICrewCtrl/m_labelAnnouncement: Practice on Friday\n", shows[3]);
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
