using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Dance group, guardian angel, company war, dance ball, master and family jobs, fourth pass (groups*.replies).</summary>
    public class GroupJobTests2
    {
        [Fact]
        public void Master_Rename_AnEmptyNameRefused_TheNewNameShows()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_master.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnMaster\nwait 2\nclick ui_master_info btnRename\nwait 1\n" +
                "click ui_master_renamed btnConfirm\nwait 1\n" +
                "type ui_master_renamed inputName Sunbeam\nclick ui_master_renamed btnConfirm\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The price from t_master_constant; an empty name is refused, the new one sent once.
            Assert.Equal("50", run.Text("ui_master_renamed", "labelCost"));
            Assert.Contains("tip: 师门名字不能为空", run.Output);
            Assert.Single(run.Received, "MSG_C2S_Master_ChangeInfo");
            Assert.Contains("tip: 更改成功", run.Output);
            Assert.Equal("Sunbeam", run.Text("ui_master_info", "masterName"));
        }
            [Fact]
        public void Family_AMembersCard_ItsDeleteCancelledSendsNothing_ThenConfirmedClosesTheCard()
        {
            var run = new PlayerRun("world.replies", "groups.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_SpriteFamily\nwait 2\nclick ui_family memberArray0/txIcon\nwait 1\nshow\n" +
                "click ui_family_member_card btnDelete\nwait 1\nshow\nclick UI_MessageBoxWnd m_BtnCancel\nwait 1\n" +
                "click ui_family_member_card btnDelete\nwait 1\nclick UI_MessageBoxWnd m_BtnOK\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Contains("  label lblID: 20020", run.Output);
            Assert.Contains("m_Content: [3C7ACF]要删除与[ff3b80]Aunt May[-]的家属关系吗？", run.Output);
            // Cancelled: nothing sent; confirmed: sent once, and the card closes on the answer.
            Assert.Single(run.Received, "MSG_C2S_DeleteFamily");
            Assert.DoesNotContain("window ui_family_member_card ", run.LastShow);
        }

        [Fact]
        public void Probe()
        {
            var run = new PlayerRun("world.replies", "groups.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_SpriteFamily\nwait 2\nclick ui_family memberArray0/txIcon\nwait 1\nshow\n" +
                "click ui_family_member_card btnDelete\nwait 1\nshow\nclick UI_MessageBoxWnd m_BtnCancel\nwait 1\n" +
                "click ui_family_member_card btnClose\nwait 1\nclick ui_family btnQuest\nwait 2\nshow\n" +
                "click ui_task m_BtnClose\nwait 1\nclick ui_family btnShop\nwait 2\nshow\n");
            System.IO.File.WriteAllText("/tmp/i28c/out2.txt", run.Output + "\n----\n" + string.Join("\n", run.Received));
        }
    }
}
