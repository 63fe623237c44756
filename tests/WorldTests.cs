using Xunit;

namespace Game.Tests
{
    /// <summary>Role creation and the world, with stubs/GameServer/world.replies.</summary>
    public class WorldTests
    {
        [Fact]
        public void CreateRole_EmptyNameIsRefused_ThenANameEntersTheWorld()
        {
            var run = new PlayerRun("world.replies");
            run.Run("wait 5\n" +
                "type ui_login m_InputLoginAccount tester1\n" +
                "type ui_login m_InputLoginPassword secret1\n" +
                "click ui_login m_BtnLogin\n" +
                "wait 3\n" +
                "type ui_create_role_new m_InputName  \n" +
                "click ui_create_role_new m_BtnSure\n" +
                "wait 1\n" +
                "show\n" +
                "type ui_create_role_new m_InputName Dancer\n" +
                "click ui_create_role_new m_BtnSure\n" +
                "wait 5\n" +
                "show\n");
            Assert.Contains("tip: " + Localization.Get("CreateRole_EmptyNick"), run.Output);
            run.AssertSent("MSG_C2S_CreateRole");
            Assert.Single(run.Received, "MSG_C2S_CreateRole");
            run.AssertShown("ui_world");
            run.AssertShown("ui_world_map");
            run.AssertShown("ui_world_simp_task");
            Assert.Equal("Dancer", run.Text("ui_world", "m_Label_Name"));
            Assert.Equal("12", run.Text("ui_world", "m_Label_Level"));
            Assert.Equal("5000", run.Text("ui_world", "panel_1/UI_CommonCurrency/m_Label_Gold"));
        }
    }
}
