using Xunit;

namespace Game.Tests
{
    /// <summary>The theatre-and-shops jobs, with stubs/GameServer/world.replies and theatre.replies.</summary>
    public class TheatreTests
    {
        static PlayerRun Run(string lines)
        {
            var run = new PlayerRun("world.replies", "theatre.replies");
            run.Run(PlayerRun.EnterWorld + lines);
            return run;
        }

        [Fact]
        public void WishingWell_OpensFromTheWorld_WishesAndExchanges()
        {
            var run = Run("click ui_world_up_button m_BtnWishingWell\n" +
                "wait 2\n" +
                "click ui_wishingwell m_TpSprite\n" +
                "wait 1\n" +
                "click ui_wishingwell m_BtnOne\n" +
                "wait 3\n" +
                "show\n" +
                "click ui_wishingwell m_TpExchange\n" +
                "wait 2\n" +
                "click ui_star_exchange m_BtnRefreshItem\n" +
                "wait 1\n" +
                "click ui_star_exchange m_ArryExchangeItem0\n" +
                "click ui_star_exchange m_ArryExchangeItem0/m_BtnExchange\n" +
                "wait 2\n");
            run.AssertSent("MSG_C2S_WishingWellInfo");
            run.AssertSent("MSG_C2S_WishingWellCall");
            run.AssertSent("MSG_C2S_WishingWellRefreshExchangeItem");
            run.AssertSent("MSG_C2S_WishingWellExchangeItem");
            run.AssertShown("ui_wishingwell");
            run.AssertShown("ui_item_reward");
            // The reply's count of 7 wishes, plus the one just made.
            Assert.Contains("[F73575FF]8[-]", run.Text("ui_wishingwell", "m_wishingCount"));
            Assert.Contains("tip: " + Localization.Get("Wishing_RefreshItemSuc"), run.Output);
            Assert.Contains("tip: " + Localization.Get("Wishing_ExchangeSuc"), run.Output);
        }
    }
}
