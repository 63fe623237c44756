using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The home jobs of the seventh pass, with stubs/GameServer/world.replies and home.replies.</summary>
    public class HomeJobTests7
    {
        [Fact]
        public void Courtyard_TheLog_ItsEntriesNewestFirst_UnderTheirDay()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\nclick ui_courtyard_external_main m_Btn_Log\nwait 3\nshow\n");
            run.AssertSent("GET /log/courtyard/get");
            // The web service's two lines of one day: the day's header row (template 0), then the lines (template 1), newest first.
            Assert.Equal("2025-12-16", run.Text("ui_courtyard_data_log", "m_DataView/m_Resources0:0/m_Day/target"));
            Assert.EndsWith("[3C7ACFFF]" + string.Format(Localization.Get("您提交了{0}"), "Flower order") + "[-]", run.Text("ui_courtyard_data_log", "m_DataView/m_Resources1:1/m_Content/target"));
            Assert.Equal("[3C7ACFFF][17:00:00][-] [3C7ACFFF]" + string.Format(Localization.Get("给{0}进行了浇水"), "Tulip") + "[-]",
                run.Text("ui_courtyard_data_log", "m_DataView/m_Resources1:2/m_Content/target"));
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
