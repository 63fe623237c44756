using System.Linq;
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
                "wait 2\n" +
                "show\n");
            run.AssertSent("MSG_C2S_WishingWellInfo");
            run.AssertSent("MSG_C2S_WishingWellCall");
            run.AssertSent("MSG_C2S_WishingWellRefreshExchangeItem");
            run.AssertSent("MSG_C2S_WishingWellExchangeItem");
            // The reply's count of 7 wishes, plus the one just made; the wish's reward shows after its coin falls.
            Assert.Contains("label m_wishingCount: [0F5DE0FF]", run.Output);
            Assert.Contains("[F73575FF]8[-]", run.Output);
            run.AssertShown("ui_star_exchange");
            run.AssertShown("ui_item_reward");
            Assert.Contains("tip: " + Localization.Get("Wishing_RefreshItemSuc"), run.Output);
            Assert.Contains("tip: " + Localization.Get("Wishing_ExchangeSuc"), run.Output);
        }
        [Fact]
        public void StarlightTheatre_OpensFromTheWorld_ShowsTheAlbumsSongs_RefusesALockedOne_DancesEachOpenSongToItsSettlement()
        {
            var run = Run("click ui_world m_BRBtnCtrl/m_StarTheatre\n" +
                "wait 2\n" +
                "click ui_starlight_theatre m_themesWidget/m_themeWidgets0/m_button\n" +
                "wait 1\n" +
                "click ui_starlight_theatre m_albumsWidget/m_grid/m_template/m_button\n" +
                "wait 4\n" +
                "click ui_starlight_theatre_song m_grid/m_widgetTemplate#2/m_buttonObj\n" +
                "wait 1\n" +
                "show\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "click ui_starlight_theatre_song m_grid/m_widgetTemplate/m_buttonObj\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_starlight_theatre_song m_songInfoWidget/m_buttonStartDance\n" +
                // The short song's bubble chart (DanceTests): four bubbles a second apart.
                "wait 12.45\nkey F\nwait 0.95\nkey J\nwait 0.95\nkey F\nwait 0.95\nkey J\nwait 6.95\n" +
                "show\n" +
                // Back to the songs; the second one (Song9002, its own chart: three bubbles at 120 BPM) danced.
                "click ui_item_reward m_Bg\nclick ui_starlight_theatre_settlement m_buttonClose\nwait 4\n" +
                "click ui_starlight_theatre_song m_grid/m_widgetTemplate#1/m_buttonObj\nwait 1\n" +
                "click ui_starlight_theatre_song m_songInfoWidget/m_buttonStartDance\n" +
                "wait 12.45\nkey J\nwait 0.45\nkey F\nwait 0.95\nkey J\nwait 6\nshow\n");
            run.AssertSent("MSG_C2S_Perform_GetAlbumInfo");
            run.AssertSent("MSG_C2S_Perform_GetMusicInfo");
            // Album 1's three songs (t_perform_music); the first one's best of 900 (the reply) is
            // an A against its chart's 1000 points, which opens the second; the third stays locked.
            Assert.Contains("label m_grid/m_widgetTemplate/m_labelName: Song9002", run.Output);
            Assert.Contains("m_Content: [3C7ACF]" + Localization.Get("完成上一首歌曲才能解锁此歌曲"), run.Output);
            Assert.Contains("label m_songInfoWidget/m_songWidget/m_labelLevel: A", run.Output);
            run.AssertSent("MSG_C2S_Perform_GetAssisted");
            // The four keys hit their bubbles, then the second song's three; each end's result (4200)
            // shows in the theatre's settlement.
            string first = run.Output.Substring(0, run.Output.IndexOf("m_widgetTemplate#1/m_buttonObj"));
            Assert.Equal(4, System.Text.RegularExpressions.Regex.Matches(first, "curSingleeNoteJudgeLevel Perfect").Count);
            Assert.Equal(7, System.Text.RegularExpressions.Regex.Matches(run.Output, "curSingleeNoteJudgeLevel Perfect").Count);
            Assert.Equal(2, run.Received.Count(t => t == "MSG_C2S_Perform_StartMusic"));
            Assert.Equal(2, run.Received.Count(t => t == "MSG_C2S_WaitToEnd"));
            Assert.Equal("Song9002", run.Text("ui_starlight_theatre_dance", "m_labelSongName"));
            Assert.Equal("4200", run.Text("ui_starlight_theatre_settlement", "m_labelScore"));
            Assert.Equal("Combo 4", run.Text("ui_starlight_theatre_settlement", "m_labelCombo"));
        }

        [Fact]
        public void StarSign_OpensWithTheSignPush_InjectsSand_SwitchesSign_OpensAChartItCanPayFor()
        {
            var run = Run("click ui_world m_BRBtnCtrl/m_BtnConstellation\n" +
                "wait 2\n" +
                "click ui_constellation m_lightStar/m_ParentCell/m_PrefabStar\n" +
                "wait 1\n" +
                "click ui_constellation_inject_sand m_BtnInject\n" +
                "wait 2\n" +
                "click ui_constellation m_gridStarButtons/m_starButtomTemplate/m_root\n" +
                "wait 2\n" +
                "click ui_constellation m_btnOpenStarPlate\n" +
                "wait 1\n" +
                "click ui_constellation m_starPlate/m_btnOpenTen\n" +
                "wait 1\n" +
                "click ui_constellation m_starPlate/m_btnOpenOne\n" +
                "wait 2\n" +
                "show\n");
            run.AssertShown("ui_constellation");
            Assert.Contains("label m_gridStarButtons/m_starButtomTemplate/m_labelName: Sign2", run.LastShow);
            // Star 3 of the current sign 2 holds 2 of its 5 sands; one more goes in, and the reply says 3.
            run.AssertSent("MSG_C2S_StarSign_InjectSand");
            Assert.Contains("label m_LabelInjectCount: [0000CD]3[-][ff4040]/5[-]", run.LastShow);
            // The first button switches to sign 1.
            run.AssertSent("MSG_C2S_StarSign_Switch");
            // A chart costs t_system_config 23's 50 items and the bag holds 60: ten charts lead to
            // the buy prompt and send nothing, one chart is opened.
            Assert.Equal("50", run.Text("ui_constellation", "m_starPlate/m_labelPrice"));
            Assert.Single(run.Received, "MSG_C2S_StarSign_OpenChart");
        }

        [Fact]
        public void SongZiShop_OpensAfterItsPush_RefreshesOnce_TooLittleGoldRefused_BuysUnpaid_TreasureShowsItsKeys()
        {
            var run = Run("click ui_world_up_button m_BtnPinenutsShop\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_pinenuts_shop btn_Refresh\n" +
                "wait 2\n" +
                "click ui_pinenuts_shop btn_Refresh\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 1\n" +
                "click ui_pinenuts_shop btn_Buy\n" +
                "wait 2\n" +
                "click ui_pinenuts_shop m_BtnHide\n" +
                "click ui_world_up_button m_BtnSongZiTreasure\n" +
                "wait 2\n" +
                "show\n");
            run.AssertSent("MSG_C2S_FirstOpenPinenutsShop");
            Assert.Contains("window ui_pinenuts_shop (UI_Pinenuts_Shop)", run.Output);
            Assert.Contains("label lbl_CurrentPrice: 6", run.Output);
            Assert.Contains("label itemCenterGrid/0/m_LabelCount: 3", run.Output);
            // The first refresh is free; the second costs 6000 gold (t_pinenuts_shop), more than the 5000
            // the role has: refused.
            Assert.Single(run.Received, "MSG_C2S_RefreshPineutsShopInfo");
            Assert.Contains("m_Content: [3C7ACF]" + Localization.Get("货币不足!"), run.Output);
            // The gift goes to the charge check, which nobody answers: it stays unpaid.
            run.AssertSent("MSG_ACCOUNT_C2S_CheckCharge");
            // The treasure window shows its reply's 4 keys.
            run.AssertSent("MSG_C2S_GetPinenutsCollectionInfo");
            Assert.Equal("4", run.Text("ui_songzi_treasure", "m_KeyCount"));
        }

        [Fact]
        public void SongZiShop_ARefreshWithFewerRewards_HidesTheCellsPastThem()
        {
            var run = Run("click ui_world_up_button m_BtnPinenutsShop\nwait 2\n" +
                "click ui_pinenuts_shop btn_Refresh\nwait 2\n" +
                "click ui_pinenuts_shop itemCenterGrid/1\nwait 1\nshow\n");
            // The push's gift holds two rewards, the refresh's gift 502 one (5 of item 27003): the second
            // cell, item 27002 of the old gift, is hidden.
            Assert.Equal("5", run.Text("ui_pinenuts_shop", "itemCenterGrid/0/m_LabelCount"));
            Assert.Contains("not active: ui_pinenuts_shop itemCenterGrid/1", run.Output);
        }

        [Fact]
        public void SongZiShop_ReopenedAfterARefresh_ShowsTheRefreshedGift()
        {
            var run = Run("click ui_world_up_button m_BtnPinenutsShop\nwait 2\n" +
                "click ui_pinenuts_shop btn_Refresh\nwait 2\n" +
                "click ui_pinenuts_shop m_BtnHide\nwait 1\n" +
                "click ui_world_up_button m_BtnPinenutsShop\nwait 2\nshow\n");
            // The refresh's gift 502: 5 of item 27003 for 12.
            Assert.Equal("5", run.Text("ui_pinenuts_shop", "itemCenterGrid/0/m_LabelCount"));
            Assert.Equal("12", run.Text("ui_pinenuts_shop", "lbl_CurrentPrice"));
        }

        [Fact]
        public void MysticShop_OpensWithItsGoods_AsksBeforeBuyingAnOwnedItem_AndBuys()
        {
            var run = Run("click ui_world_up_button m_BtnShowMystic\n" +
                "wait 2\n" +
                "click ui_shop_mystic btn_Buy\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_repeat_buy_tip btnOk\n" +
                "wait 2\n" +
                "show\n");
            run.AssertSent("MSG_C2S_GetActivityMystic");
            Assert.Equal("Shop1", run.Text("ui_shop_mystic", "lbl_ShopName"));
            Assert.Equal("120", run.Text("ui_shop_mystic", "lbl_CurrentPrice"));
            // The bundle holds item 27006, which the bag already has: the buy asks first.
            Assert.Contains("window ui_repeat_buy_tip (UI_RepeatBuy_Tip)", run.Output);
            Assert.Single(run.Received, "MSG_C2S_ActivityMysticBuy");
            run.AssertShown("ui_item_reward");
        }

        [Fact]
        public void LuckyRoulette_PopsUpInTheLoginChain_GivesItsCountReward_ItsAdvertPlaysNone()
        {
            var run = Run("click ui_checkin m_BtnClose\n" +
                "wait 3\n" +
                "click ui_lucky_roulette m_Rewards0/m_BtnSprite\n" +
                "wait 2\n" +
                "click ui_lucky_roulette m_BtnReward/m_Btn\n" +
                "wait 2\n" +
                "show\n");
            run.AssertSent("MSG_C2S_PushPopConfig");
            run.AssertSent("MSG_C2S_GetLuckyRouletteInfo");
            run.AssertShown("ui_lucky_roulette");
            // The reply's 3 spins reach the first count reward (t_luckyroulette_reward: 3).
            Assert.Equal("3次", run.Text("ui_lucky_roulette", "m_LblSliderValue"));
            run.AssertSent("MSG_C2S_GetRouletteCountReward");
            run.AssertShown("ui_item_reward");
            // The spin is the reply's advert; the ad stand-in plays none and says so: nothing is rewarded.
            Assert.Equal("Spin", run.Text("ui_lucky_roulette", "m_BtnReward/m_LblReward"));
            Assert.Contains("VideoAdsCallback 0", run.Output);
            run.AssertNotSent("MSG_C2S_GetActivityADReward");
        }

        [Fact]
        public void BlindBox_OpensFromTheWorld_BannerOpensTheSeries_NoStyleIsRefused_Refreshes()
        {
            var run = Run("click ui_world_up_button m_BtnBlindBox\n" +
                "wait 2\n" +
                "click ui_blind_box m_BillboardCtrl/centerOnChild/00\n" +
                "wait 2\n" +
                "click ui_blind_box_buy m_SpriteSelectiveBuy\n" +
                "wait 1\n" +
                "click ui_blind_box_buy m_RefreshBtn\n" +
                "wait 1\n" +
                "show\n");
            run.AssertShown("ui_blind_box");
            run.AssertShown("ui_blind_box_buy");
            Assert.Equal("Style1", run.Text("ui_blind_box_buy", "m_LabelSingleName"));
            Assert.Contains("tip: " + Localization.Get("请至少选择一种款式!"), run.Output);
            run.AssertNotSent("MSG_C2S_Blindbox_Buy");
            // The buy window refreshes its series on opening, and again on the button.
            Assert.Equal(2, System.Linq.Enumerable.Count(run.Received, r => r == "MSG_C2S_Blindbox_Refresh"));
        }
        [Fact]
        public void BlindBox_Cabinet_AGiveShowsItsSuccessTipOnce()
        {
            var run = Run("click ui_world_up_button m_BtnBlindBox\n" +
                "wait 2\n" +
                "click ui_blind_box m_OneTagManager/m_TagArray2.m_Cell/2\n" +
                "wait 2\n" +
                "click ui_blind_box m_WrapContentHelpCabine/1/m_ArryGoods0/m_SpriteBtnGive\n" +
                "wait 1\n" +
                "click ui_select_friend m_btnConfirm\n" +
                "wait 2\n" +
                "show\n");
            run.AssertSent("MSG_C2S_Blindbox_Send");
            // Every cabinet cell hears the give's answer; only the cell that gave shows the tip.
            Assert.Single(run.Output.Split('\n'), l => l == "tip: " + Localization.Get("赠送成功"));
        }
        [Fact]
        public void IdolRoad_OpensFromTheMap_EntersSpeedsUpAndRewardsAnEvent_TakesAChapterReward_BuysEnergy()
        {
            var run = Run("click ui_world_map UI_Panel/Names/Idol/Sprite\n" +
                "wait 3\n" +
                "click ui_idol_combination roadBtn\n" +
                "wait 2\n" +
                "click ui_idol_road BtnPrevious\n" +
                "wait 1\n" +
                "click ui_idol_rewardprevious Grid/ItemPrefab(Clone)/ChargeSprite\n" +
                "wait 2\n" +
                "click ui_idol_road BgTexture/CityItemPrefab\n" +
                "wait 1\n" +
                "click ui_idol_cityevent BtnStart\n" +
                "wait 2\n" +
                "click ui_idol_cityevent BtnStart\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_idol_speedup ItemArray0/BtnUse\n" +
                "wait 3\n" +
                "click ui_idol_cityevent BtnGetReward\n" +
                "wait 2\n" +
                "click ui_idol_road UI_CommonCurrency/m_Btn_BuyIdolEnergy\n" +
                "wait 1\n" +
                "type ui_idol_buyenergy InputCount 0\n" +
                "click ui_idol_buyenergy btnOk\n" +
                "type ui_idol_buyenergy InputCount 3\n" +
                "click ui_idol_buyenergy btnOk\n" +
                "wait 1\n" +
                "show\n" +
                "type ui_idol_buyenergy InputCount 1\n" +
                "click ui_idol_buyenergy btnOk\n" +
                "wait 2\n");
            run.AssertShown("ui_idol_road");
            // Chapter 1's twelve cities (t_idolroad_chapter, t_idolroad_level) and the pushed 5 energy.
            Assert.Contains("label BgTexture/CityItemPrefab/CityName: City12", run.Output);
            Assert.Equal("5", run.Text("ui_idol_road", "UI_CommonCurrency/m_Label_IdolEnergy"));
            // One pushed finished event reaches the first footprint reward (1 of 1), not the second (1 of 3).
            Assert.Contains("label Grid/ItemPrefab(Clone)/Tip: [ff0000]1/3[-]", run.Output);
            run.AssertSent("MSG_C2S_Idol_RoadReward");
            // City 1's next event (102) starts; the second press opens the speed-up with the bag's 2 items.
            run.AssertSent("MSG_C2S_Idol_RoadEnter");
            Assert.Contains("label ItemArray0/CountLabel: x2", run.Output);
            run.AssertSent("MSG_C2S_Idol_RoadSpeed");
            Assert.Contains("tip: " + Localization.Get("加速成功"), run.Output);
            // The speed-up ends the show: its reward is taken.
            run.AssertSent("MSG_C2S_Idol_EventReward");
            Assert.Contains("label m_Root/New Game Object/0/m_countLabel: 3", run.Output);
            // Energy: 0 and 3 (over the level's daily 2) are refused before anything is sent; 1 is bought.
            Assert.Contains("tip: " + Localization.Get("购买数量不能小于1"), run.Output);
            Assert.Contains("tip: " + Localization.Get("超出可购买数量"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_Idol_BuyPoint");
            Assert.Contains("tip: " + Localization.Get("购买成功"), run.Output);
        }
        [Fact]
        public void BlindBox_Cabinet_GivesABoxToAFriend_OpensOne_SellsAnOpenedOneBack()
        {
            var run = Run("click ui_world_up_button m_BtnBlindBox\n" +
                "wait 2\n" +
                "click ui_blind_box m_OneTagManager/m_TagArray2.m_Cell/2\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_blind_box m_WrapContentHelpCabine/1/m_ArryGoods0/m_SpriteBtnGive\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_select_friend m_btnConfirm\n" +
                "wait 2\n" +
                "click ui_blind_box m_WrapContentHelpCabine/0/m_ArryGoods0\n" +
                "wait 1\n" +
                "click ui_blind_box m_OpenBlindBoxCtrl/m_OpenBtn\n" +
                "wait 2\n" +
                "click ui_blind_box m_CabineTagManager/m_TagArray2.m_Cell/2\n" +
                "wait 1\n" +
                "click ui_blind_box m_WrapContentHelpCabine/1/m_ArryGoods0/m_SpriteRecovery\n" +
                "wait 1\n" +
                "click ui_blind_box m_RecoveryCtrl/m_OKBtn\n" +
                "wait 2\n" +
                "show\n");
            // The pushed boxes 1 and 2 stand unopened in the cabinet; box 2 goes to the one friend.
            Assert.Contains("label m_WrapContentHelpCabine/1/m_ArryGoods0/m_LabelName: Series1", run.Output);
            Assert.Contains("label m_wrap/0/m_LabelName: Ann", run.Output);
            run.AssertSent("MSG_C2S_Blindbox_Send");
            Assert.Contains("tip: " + Localization.Get("赠送成功"), run.Output);
            // Box 1 is opened: it shows its style; the showcase then holds it and box 3, and box 3 is sold back.
            run.AssertSent("MSG_C2S_Blindbox_Open");
            Assert.Equal("Style1", run.Text("ui_blind_box", "m_OpenBlindBoxCtrl/m_LabelStyleName"));
            run.AssertSent("MSG_C2S_Blindbox_Destroy");
            Assert.Contains("tip: " + Localization.Get("回收成功"), run.Output);
            Assert.DoesNotContain("m_WrapContentHelpCabine/1/m_ArryGoods0/m_LabelName", run.LastShow);
        }
    }
}
