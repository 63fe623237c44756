using Xunit;

namespace Game.Tests
{
    /// <summary>The world window's gift button, with stubs/GameServer/world.replies and shop.replies.</summary>
    public class WorldGiftButtonJobTests
    {
        [Fact]
        public void WorldGiftButton_HiddenOnEntry_ShownWhenTheWorldShowsAgain_OpensTheVipGiftTab()
        {
            var run = new PlayerRun("world.replies", "shop.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world m_BtnGift\n" +
                "click ui_world_map UI_Panel/Names/DanceHall/Sprite\n" +
                "wait 2\n" +
                "click ui_select_room m_CloseBtn\n" +
                "wait 1\n" +
                "click ui_world m_BtnGift\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_vip m_btnClose\nwait 1\nshow\n");
            // On entry the button is set before the special gift's answer arrives: hidden, the click reaches nothing.
            string entry = run.Output.Substring(0, run.Output.IndexOf("> click ui_world_map"));
            Assert.Contains("not active: ui_world m_BtnGift", entry);
            // Back from the dance hall the world shows again with the gift (activity 7) open: the button opens the VIP window's gift tab.
            Assert.DoesNotContain("not active: ui_world m_BtnGift", run.Output.Substring(run.Output.IndexOf("> click ui_select_room m_CloseBtn")));
            string gift = run.Output.Split("> show")[1];
            Assert.DoesNotContain("window ui_select_room", gift);
            Assert.Contains("window ui_vip", gift);
            Assert.Contains("m_specialGiftWidget/grid/cellPrefab/lblTitle: Starter Pack", gift);
            // Opened from the world, with no window before it to return to, its close still closes it.
            Assert.DoesNotContain("window ui_vip ", run.LastShow);
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
