using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The courtyard's log and the dream island's piano, with stubs/GameServer/world.replies and home.replies.</summary>
    public class CourtyardLogAndPianoJobTests
    {
        [Fact]
        public void Courtyard_TheLog_ItsEntriesNewestFirst_UnderTheirDay_AVisitorsEntryOpensHerBoard()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\nclick ui_courtyard_external_main m_Btn_Log\nwait 3\nshow\n" +
                "click ui_courtyard_data_log m_DataView/m_Resources1:2\nwait 2\nshow\n");
            run.AssertSent("GET /log/courtyard/get");
            // The web service's two lines of one day: the day's header row (template 0), then the lines (template 1), newest first.
            Assert.Equal("2025-12-16", run.Text("ui_courtyard_data_log", "m_DataView/m_Resources0:0/m_Day/target"));
            Assert.EndsWith("[3C7ACFFF]" + string.Format(Localization.Get("您提交了{0}"), "Flower order") + "[-]", run.Text("ui_courtyard_data_log", "m_DataView/m_Resources1:1/m_Content/target"));
            Assert.Equal("[3C7ACFFF][17:00:00][-] [3C7ACFFF]" + string.Format(Localization.Get("给{0}进行了浇水"), "Tulip") + "[-]",
                run.Text("ui_courtyard_data_log", "m_DataView/m_Resources1:2/m_Content/target"));
            // Rose (role 20002) asked for once for her entry's name, again by her board as her entry is tapped.
            Assert.Equal(2, run.Server.Frames.Count(f => f.Key == "MSG_C2S_GetRoleInfo" && System.BitConverter.ToUInt32(f.Value, 0) == 20002));
            Assert.Contains("window ui_chat_player_board ", run.Output);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void DreamIsland_ThePiano_OfferedOnlyAtItsChair_PlayedForItsLength_ThenStopped()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 5\nclick ui_dream_is_land btnPlayPaino\n" +
                // The arrow over the piano's chair (Chair/30, the role beside it): sat down, the piano button shows.
                "click Root 30/m_btnChair\nwait 4\nclick ui_dream_is_land btnPlayPaino\nwait 2\nshow\nwait 10\nshow\n");
            // Before sitting at the piano its button is hidden.
            Assert.Contains("not active: ui_dream_is_land btnPlayPaino", run.Output);
            Assert.Equal("01-1E-00-00-00-00", System.BitConverter.ToString(run.Server.Frames.Single(f => f.Key == "MSG_C2S_ObjectInterection").Value));
            Assert.Contains("label labelPainoName: " + string.Format(Localization.Get("正在演奏：{0}"), "Moonlight Waltz"), run.Output);
            // After t_partyisland_piano 1's 10 s the piano stops by itself.
            Assert.Equal(new byte[] { 1, 0 }, run.Server.Frames.Where(f => f.Key == "MSG_C2S_DreamIsland_PerformMusic").Select(f => f.Value[0]).ToArray());
            Assert.Null(run.Text("ui_dream_is_land", "labelPainoName"));
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
