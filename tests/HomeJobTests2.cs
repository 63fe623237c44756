using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The home jobs of the third pass, with stubs/GameServer/world.replies and home.replies.</summary>
    public class HomeJobTests2
    {
        [Fact]
        public void Courtyard_Task_TheCompletedDailyTaskHandedIn_TheUnfinishedOneOffersNoReceive()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\nclick ui_courtyard_external_main m_Mission\nwait 1\n" +
                "click ui_courtyard_task m_CellRoot/m_TaskCell#1/m_btn_receive\nwait 1\n" +
                "click ui_courtyard_task m_CellRoot/m_TaskCell#0/m_btn_receive\nwait 2\nshow\n");
            Assert.Contains("not active: ui_courtyard_task m_CellRoot/m_TaskCell#1/m_btn_receive", run.Output);
            byte[] sent = run.Server.Frames.Single(f => f.Key == "MSG_C2S_SubmitQuest").Value;
            Assert.Equal(9001u, System.BitConverter.ToUInt32(sent, 0));
            Assert.Contains("label m_CellRoot/m_TaskCell/m_DegreeOfCompletion: [FF7474]0[-]/1", run.Output);
            Assert.Equal("2", run.Text("ui_item_reward", "m_Root/New Game Object/0/m_countLabel"));
        }

        [Fact]
        public void Courtyard_PlayerList_HomesByLevel_TheOpenTabAsksNothing_TheIdleTabAsked()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\nclick ui_courtyard_external_main m_Btn_PlayerList\nwait 2\n" +
                "click ui_courtyard_playerlist m_FriendIcon\nclick ui_courtyard_playerlist m_IdleIcon\nwait 2\nshow\n");
            // The friends tab (1) as the list opens, its click again asks nothing, then the idle tab (0).
            Assert.Equal(new byte[] { 1, 0 }, run.Server.Frames.Where(f => f.Key == "MSG_C2S_GetHomePlayerList").Select(f => f.Value[0]).ToArray());
            Assert.Equal("Lily", run.Text("ui_courtyard_playerlist", "m_WrapContentHelp/0/m_playerName"));
            Assert.Equal("Lv. 3", run.Text("ui_courtyard_playerlist", "m_WrapContentHelp/1/m_courtyardLevel"));
        }
    }
}
