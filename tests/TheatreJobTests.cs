/*
 * Scripts a player through the shop and theatre windows with PlayerRun, each run starting from the
 * entered world and answered from the named reply files. A script is newline-separated commands:
 * click or type on a window's path, wait some seconds, or show. Show prints the open windows and
 * their labels into Output, and the tests cut Output at markers to check the state at one moment.
 * Received lists the requests the stub servers got, and Text reads one label's current text. Every
 * run must log no "Exception".
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The theatre-and-shops jobs, with stubs/GameServer/world.replies and
    /// theatre.replies (the role has 5000 gold, 60 chart items, no sprite coins).</summary>
    public class TheatreJobTests
    {
        /// <summary>
        /// Every test goes through here, so an exception logged anywhere in a job fails the test
        /// even when the labels it checks look right.
        /// </summary>
        static PlayerRun Run(string lines)
        {
            var run = new PlayerRun("world.replies", "theatre.replies");
            run.Run(PlayerRun.EnterWorld + lines);
            Assert.DoesNotContain("Exception", run.Output);
            return run;
        }

        [Fact]
        public void SongZiTreasure_ShowsTheFiveMultipliers_DrawsABox_TheChosenOnesGemBuyStaysUnpaid()
        {
            var run = Run("click ui_world_up_button m_BtnSongZiTreasure\nwait 2\nshow\n" +
                "click ui_songzi_treasure m_Btn_Lottery\nwait 1\nclick ui_songzi_treasure_open m_Btn_Grid/1/m_Box\nwait 4\nshow\n" +
                "click ui_songzi_treasure_open m_Hide\nclick ui_songzi_treasure m_Btn_Grid/1\nclick ui_songzi_treasure m_Btn_BuyGem\nwait 2\nshow\n");
            // Output up to the lottery click holds only the first show, which is the window as
            // opened before any draw.
            string first = run.Output.Substring(0, run.Output.IndexOf("> click ui_songzi_treasure m_Btn_Lottery"));
            // The reply's best multiplier (3x) on t_rebate_config's recharge 1001 (60 gems): 180; the worst 1.2x: 72.
            Assert.Contains("label m_Btn_Grid/0/m_LabelGemCount: 获得钻石数：180", first);
            Assert.Contains("label m_Btn_Grid/4/m_LabelDouble: 1.2", first);
            Assert.Contains("label lblClearTimes: 清空倒计时：0", first);
            // Box 1 holds 4x: it tops the list, one key is spent.
            run.AssertSent("MSG_C2S_ExtractMagnification");
            Assert.Contains("label m_RewardLabel: 恭喜获得4倍返利", run.Output);
            // One key is spent and 3 remain, so the run held 4 keys before the draw.
            Assert.Equal("3", run.Text("ui_songzi_treasure", "m_KeyCount"));
            // After the draw the 4x record sorts first, so the 3x that was grid 0 moves to grid 1,
            // and grid 1 is the one the script chooses next.
            Assert.Equal("4", run.Text("ui_songzi_treasure", "m_Btn_Grid/0/m_LabelDouble"));
            // The second record (3x) chosen: 180 gems; its buy goes to the charge check and stays unpaid.
            Assert.Equal("180", run.Text("ui_songzi_treasure", "m_CanGetGemCount"));
            // Both requests must be sent; a buy that skipped the charge check fails the second
            // assertion.
            run.AssertSent("MSG_C2S_RebateMagCharge");
            run.AssertSent("MSG_ACCOUNT_C2S_CheckCharge");
        }

        [Fact]
        public void BlindBox_NoStyleRefused_AStyleChosenFromTheShelf_IsBought()
        {
            const string buy = "click ui_blind_box_buy ";
            // The first select-buy click comes with no style chosen and must be refused with a
            // tip. Picking goods 0 on the shelf then lets the second click open the buy panel, and
            // its OK buys.
            var run = Run("click ui_world_up_button m_BtnBlindBox\nwait 2\nclick ui_blind_box m_BillboardCtrl/centerOnChild/00\nwait 2\n" +
                buy + "m_SpriteSelectiveBuy\nwait 1\n" +
                buy + "m_WrapContentHelp/0/m_ArryGoods0\n" + buy + "m_SpriteSelectiveBuy\nwait 1\nshow\n" +
                buy + "m_BuyCtrl/m_OkBtn\nwait 2\nshow\n");
            Assert.Contains("tip: " + Localization.Get("请至少选择一种款式!"), run.Output);
            // One box at the series' 100 gold; the buy panel says so before the buy.
            Assert.Contains("label m_BuyCtrl/m_LabelPrice: 100", run.Output);
            // Exactly one buy request, so the refused first attempt sent nothing.
            Assert.Single(run.Received, "MSG_C2S_Blindbox_Buy");
            Assert.Contains("tip: " + Localization.Get("快去“盒柜”页面开启盲盒吧！祝您欧气爆棚哟！"), run.Output);
            // Once the buy is done, the buy panel is gone from the final show.
            Assert.DoesNotContain("label m_BuyCtrl/m_LabelPrice", run.LastShow);
        }

        [Fact]
        public void StarSign_TenChartsWithTooFewItems_QuickBuysTheShortfall()
        {
            // Opening ten charts raises a message box, and its OK leads to the quick-buy window
            // the last click confirms.
            var run = Run("click ui_world m_BRBtnCtrl/m_BtnConstellation\nwait 2\nclick ui_constellation m_btnOpenStarPlate\nwait 1\n" +
                "click ui_constellation m_starPlate/m_btnOpenTen\nwait 1\nclick UI_MessageBoxWnd m_BtnOK\nwait 1\nshow\n" +
                "click ui_quick_buy m_BtnOK\nwait 2\n");
            // Ten charts need 500 items and the bag holds 60: nothing is sent, the quick buy offers 440 at 5 gold.
            run.AssertNotSent("MSG_C2S_StarSign_OpenChart");
            // 500 needed minus 60 held leaves 440; at 5 gold each, 440 × 5 = 2200.
            Assert.Equal("440", run.Text("ui_quick_buy", "m_LabelBuyCount"));
            Assert.Equal("2200", run.Text("ui_quick_buy", "m_LabelPrice2"));
            run.AssertSent("MSG_C2S_Mall_Buy");
        }

        [Fact]
        public void IdolRoad_CountryChoice_ALockedCountryStays_TheOpenOneIsChosen()
        {
            // The first country click hits the locked country and must leave the choice window
            // open. The second hits the open country, which closes the window and leaves the road
            // showing.
            var run = Run("click ui_world_map UI_Panel/Names/Idol/Sprite\nwait 3\nclick ui_idol_combination roadBtn\nwait 2\n" +
                "click ui_idol_road BtnSelectCountry\nwait 1\nclick ui_idol_selectcountry Grid/CountryPrefab#1\nwait 1\nshow\n" +
                "click ui_idol_selectcountry Grid/CountryPrefab\nwait 1\nshow\n");
            // t_idolroad_chapter's two countries; the second opens once the first's cities are all done.
            string first = run.Output.Substring(0, run.Output.LastIndexOf("> show"));
            Assert.Contains("label Grid/CountryPrefab/CountryName: Country2", first);
            Assert.Contains("window ui_idol_selectcountry", first.Substring(first.LastIndexOf("> show")));
            Assert.DoesNotContain("window ui_idol_selectcountry", run.LastShow);
            run.AssertShown("ui_idol_road");
        }

        [Fact]
        public void StarlightTheatre_OneKeyAssist_FillsTheSlotsWithTheFriend()
        {
            // The one-key request is clicked on the song window after a song cell is opened, and
            // the last show checks the friend-help label.
            var run = Run("click ui_world m_BRBtnCtrl/m_StarTheatre\nwait 2\nclick ui_starlight_theatre m_themesWidget/m_themeWidgets0/m_button\nwait 1\n" +
                "click ui_starlight_theatre m_albumsWidget/m_grid/m_template/m_button\nwait 4\n" +
                "click ui_starlight_theatre_song m_grid/m_widgetTemplate/m_buttonObj\nwait 2\n" +
                "click ui_starlight_theatre_song m_songInfoWidget/m_buttonOneKeyReq\nwait 1\nshow\n");
            // Ann, the one friend, takes a slot: t_perform_assist's friend bonus (500/10000) shows.
            Assert.Equal("助战增益：分数+5%", run.Text("ui_starlight_theatre_song", "m_songInfoWidget/m_labelFriendHelp"));
        }

        [Fact]
        public void WishingWell_AngelPool_AHundredWishesWithAHundredCoins()
        {
            var run = Run("click ui_world_up_button m_BtnWishingWell\nwait 2\nclick ui_wishingwell m_TpAngel\nwait 1\n" +
                "click ui_wishingwell m_BtnHundred\nwait 3\nshow\n");
            // t_wish_pool's angel pool 2; the bag's 100 angel coins pay for the hundred; its count goes 100 -> 200.
            Assert.Equal("Angel Pool", run.Text("ui_wishingwell", "m_CellRoot/m_PrefabCell/m_LabelName"));
            // A single call request, paid from the held coins with no purchase step.
            Assert.Single(run.Received, "MSG_C2S_WishingWellCall");
            Assert.Contains("[F73575FF]200[-]", run.Text("ui_wishingwell", "m_wishingCount"));
        }

        [Fact]
        public void LuckyRoulette_Record_ShowsTheWebServicesSpinLog()
        {
            // The roulette's record button is clicked right after the check-in closes, so the
            // roulette window must be open by then.
            var run = Run("click ui_checkin m_BtnClose\nwait 3\nclick ui_lucky_roulette m_BtnRecord\nwait 2\nshow\n");
            // The record comes from a web service GET, not a game message.
            Assert.Contains(run.Received, r => r.StartsWith("GET /log/ad/get"));
            Assert.Equal("Spin: Item27003 x2", run.Text("ui_record", "m_CellRecords0/m_LblContent"));
            // One record fills one page, so the pager reads 1/1 and no second cell exists.
            Assert.Equal("1/1", run.Text("ui_record", "m_Input"));
            Assert.Null(run.Text("ui_record", "m_CellRecords1/m_LblContent"));
        }

        [Fact]
        public void WishingWell_TenWishesWithNoCoins_OfferTheCoinsAndBuysThem()
        {
            var run = Run("click ui_world_up_button m_BtnWishingWell\nwait 2\nclick ui_wishingwell m_TpSprite\nwait 1\n" +
                "click ui_wishingwell m_BtnTen\nwait 1\nclick UI_MessageBoxWnd m_BtnOK\nwait 1\nshow\n" +
                "click ui_confirm_buy_coin m_btnConfirm\nwait 2\n");
            // The shortfall is handled by the coin offer rather than surfacing an item error.
            Assert.DoesNotContain("ItemError_34", run.Output);
            // No wish is sent while the coins are missing.
            run.AssertNotSent("MSG_C2S_WishingWellCall");
            // The 10 missing sprite coins as t_purchase_channel's pack, 20 gold each.
            Assert.Equal("10", run.Text("ui_confirm_buy_coin", "m_inputCount"));
            // 10 coins × 20 gold = 200.
            Assert.Equal("200", run.Text("ui_confirm_buy_coin", "m_labelPrice"));
            Assert.Equal("Sprite Coin Pack", run.Text("ui_confirm_buy_coin", "m_iconRoot/ui_goods_item/m_nameLabel"));
            run.AssertSent("MSG_C2S_Mall_Buy");
        }
    }
}
