using Xunit;

namespace Game.Tests
{
    /// <summary>The world's trade street jobs, with stubs/GameServer/world.replies and travel.replies.</summary>
    public class TradeStreetJobTests
    {
        [Fact]
        public void TradeStreet_RefusesTheSakuraExchangeWithTravelOff_OpensTheSirenShop_RefusesOverTheCoins_ExchangesOne()
        {
            var run = new PlayerRun("world.replies", "travel.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BusinessShop\n" +
                "wait 1\n" +
                "click ui_business_street arrayShop1/shopTex\n" +
                "click ui_business_street arrayShop1/ExchangeShop/array0/m_BtnGoToShop\n" +
                "wait 1\n" +
                "show\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 4\n" +
                "show\n" +
                "click ui_business_street arrayShop0/shopTex\n" +
                "wait 2\n" +
                "click ui_siren_exchange WrapContent/1/Items0\n" +
                "click ui_siren_exchange WrapContent/1/Items0/m_btnExchange\n" +
                "wait 1\n" +
                "show\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "click ui_siren_exchange WrapContent/0/Items0\n" +
                "click ui_siren_exchange WrapContent/0/Items0/m_btnExchange\n" +
                "wait 2\n" +
                "show\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The NPC's words (the day's first open: t_ShoppingStreet_NPC's type-1 row) hide after 4.5 s, their bubble only.
            string[] shows = run.Output.Split("> show");
            Assert.Contains("label npcBubble/m_NPCLabel: Welcome", shows[1]);
            Assert.Contains("window ui_business_street", shows[2]);
            Assert.DoesNotContain("m_NPCLabel", shows[2]);
            // The street's exchange list (t_ShoppingStreet 2) with the 30 siren coins held; the sakura
            // exchange refused by a message box while the travel switch (20) is off, nothing sent.
            Assert.Matches("window UI_MessageBoxWnd [^\\n]*\\n(.*\\n)*  label arrayShop1/ExchangeShop/array0/m_ShopLable: Sakura\\n  label arrayShop1/ExchangeShop/array0/m_ShopCoinCount: 30", run.Output);
            run.AssertNotSent("MSG_C2S_WorldTour_CheckPayScene");
            run.AssertNotSent("MSG_C2S_WorldTour_GetExchangeList");
            // The siren shop: the 50-coin item refused (a message box), the 5-coin one exchanged once.
            run.AssertSent("MSG_C2S_Item_GetWitchshopExchange");
            Assert.Single(run.Received, r => r == "MSG_C2S_Item_WitchshopExchange");
            Assert.Contains("tip: 兑换成功", run.Output);
            Assert.Contains("window ui_siren_exchange", run.LastShow);
        }
    }
}
