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
        [Fact]
        public void StarlightTheatre_OpensFromTheWorld_AlbumAndItsSongs()
        {
            var run = Run("click ui_world m_BRBtnCtrl/m_StarTheatre\n" +
                "wait 2\n" +
                "click ui_starlight_theatre m_themesWidget/m_themeWidgets0/m_button\n" +
                "wait 1\n" +
                "click ui_starlight_theatre m_albumsWidget/m_grid/m_template/m_button\n" +
                "wait 3\n" +
                "show\n");
            run.AssertSent("MSG_C2S_Perform_GetAlbumInfo");
            run.AssertSent("MSG_C2S_Perform_GetMusicInfo");
            run.AssertShown("ui_starlight_theatre_song");
        }

        [Fact]
        public void StarSign_OpensWithTheSignPush_SwitchesSign_TooFewChartItemsSendNothing()
        {
            var run = Run("click ui_world m_BRBtnCtrl/m_BtnConstellation\n" +
                "wait 2\n" +
                "click ui_constellation m_gridStarButtons/m_starButtomTemplate/m_root\n" +
                "wait 2\n" +
                "click ui_constellation m_btnOpenStarPlate\n" +
                "wait 1\n" +
                "click ui_constellation m_starPlate/m_btnOpenOne\n" +
                "wait 1\n" +
                "show\n");
            run.AssertShown("ui_constellation");
            Assert.Contains("label m_gridStarButtons/m_starButtomTemplate/m_labelName: Sign2", run.LastShow);
            // The push's current sign is 2; the first button switches to sign 1.
            run.AssertSent("MSG_C2S_StarSign_Switch");
            // One chart costs t_system_config 23's 50 items, and the player has none.
            Assert.Equal("50", run.Text("ui_constellation", "m_starPlate/m_labelPrice"));
            run.AssertNotSent("MSG_C2S_StarSign_OpenChart");
        }

        [Fact]
        public void SongZiShop_OpensAfterItsPush_RefreshesAndBuysUnpaid()
        {
            var run = Run("click ui_world_up_button m_BtnPinenutsShop\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_pinenuts_shop btn_Refresh\n" +
                "wait 2\n" +
                "click ui_pinenuts_shop btn_Buy\n" +
                "wait 2\n");
            run.AssertSent("MSG_C2S_FirstOpenPinenutsShop");
            run.AssertShown("ui_pinenuts_shop");
            Assert.Equal("6", run.Text("ui_pinenuts_shop", "lbl_CurrentPrice"));
            Assert.Equal("3", run.Text("ui_pinenuts_shop", "itemCenterGrid/0/m_LabelCount"));
            run.AssertSent("MSG_C2S_RefreshPineutsShopInfo");
            // The gift goes to the charge check, which nobody answers: it stays unpaid.
            run.AssertSent("MSG_ACCOUNT_C2S_CheckCharge");
        }

        [Fact]
        public void MysticShop_OpensWithItsGoods_AndBuys()
        {
            var run = Run("click ui_world_up_button m_BtnShowMystic\n" +
                "wait 2\n" +
                "click ui_shop_mystic btn_Buy\n" +
                "wait 2\n" +
                "show\n");
            run.AssertSent("MSG_C2S_GetActivityMystic");
            run.AssertSent("MSG_C2S_ActivityMysticBuy");
            Assert.Equal("Shop1", run.Text("ui_shop_mystic", "lbl_ShopName"));
            run.AssertShown("ui_item_reward");
        }
    }
}
