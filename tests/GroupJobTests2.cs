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
    }
}
