using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The home jobs of the fifth pass, with stubs/GameServer/world.replies and home.replies.</summary>
    public class HomeJobTests5
    {
        [Fact]
        public void Aquarium_DeletingOneFish_ATapShowsNoDelete_TheBoxsCancelSendsNothing_ThenDeleted()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnAquarium\nwait 2\npress ui_aquarium m_FishOpRoot/m_FishOpObj(Clone)/m_ObjRoot 0.5\n" +
                "click ui_aquarium m_FishOpRoot/m_FishOpObj(Clone)/m_BtnDel\n" +
                "press ui_aquarium m_FishOpRoot/m_FishOpObj(Clone)/m_ObjRoot 1.5\n" +
                "click ui_aquarium m_FishOpRoot/m_FishOpObj(Clone)/m_BtnDel\nwait 0.5\nshow\nclick UI_MessageBoxWnd m_BtnCancel\nwait 0.5\n" +
                "click ui_aquarium m_FishOpRoot/m_FishOpObj(Clone)/m_BtnDel\nwait 0.5\nclick UI_MessageBoxWnd m_BtnOK\nwait 2\nshow\n");
            // A tap (held under 1 s) changes the fish's state; only a long press shows the delete button.
            Assert.Contains("not active: ui_aquarium m_FishOpRoot/m_FishOpObj(Clone)/m_BtnDel", run.Output);
            Assert.Contains(Localization.Get("删除后将消失，是否继续?"), run.Output);
            byte[] sent = run.Server.Frames.Single(f => f.Key == "MSG_C2S_DeleteAquarium").Value;
            Assert.Equal(5001L, System.BitConverter.ToInt64(sent, sent.Length - 8));
            Assert.Equal("容量:0/10", run.Text("ui_aquarium", "m_CapNum"));
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
