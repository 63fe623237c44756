using Xunit;

namespace Game.Tests
{
    /// <summary>The mall's and the VIP window's jobs: the cart's coupon, the gift tab, first recharge, with stubs/GameServer/world.replies and shop.replies.</summary>
    public class CouponAndGiftTabJobTests
    {
        [Fact]
        public void Coupon_OneBelowItsThresholdIsNotChosen_TheNoThresholdOneTakes100GoldOffTheBuy()
        {
            var run = new PlayerRun("world.replies", "shop.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world m_BtnShop\n" +
                "wait 2\n" +
                "click ui_mall mallTagPos/tagManager/m_TagArray2.m_Cell/2\n" +
                "click ui_mall m_WrapContentHelp/0/m_ArryGoods0\n" +
                "click ui_mall m_WrapContentHelp/0/m_ArryGoods0/btnBuy\n" +
                "wait 1\n" +
                "click ui_shopping_cart m_couponSelectBtn\n" +
                "wait 1\n" +
                "click ui_shopping_selectcoupon m_WrapContentHelp/1/m_SelectBtn\n" +
                "show\n" +
                "click ui_shopping_selectcoupon m_WrapContentHelp/0/m_SelectBtn\n" +
                "click ui_shopping_selectcoupon btnConfirm\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_shopping_cart btnConfirm\n" +
                "wait 2\n" +
                "show\n");
            // The 2000-gold threshold is beyond the 1000-gold dress: that coupon is not chosen.
            string chooser = run.Output.Substring(run.Output.IndexOf("> show"));
            Assert.Contains("m_WrapContentHelp/1/m_LabelName: " + string.Format(Localization.Get("满{0}减{1}红包"), 2000, 500), chooser);
            Assert.Contains("m_discountLabel: " + string.Format(Localization.Get("红包优惠：{0}"), 0), chooser);
            // The no-threshold coupon takes 100 gold off; the buy is sent and the server's gold shows.
            string cart = chooser.Substring(chooser.IndexOf("> show", 6));
            Assert.Contains("m_LabelTotalGold: 900", cart);
            Assert.Contains("m_couponNumLabel: -100", cart);
            Assert.Single(run.Received, "MSG_C2S_Mall_Buy");
            Assert.Equal("4000", run.Text("ui_world", "panel_1/UI_CommonCurrency/m_Label_Gold"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void VipGiftTab_ListsTheSpecialGiftsPacks_ItsDailyPackTakenOnce_ASecondTakeSendsNothing()
        {
            var run = new PlayerRun("world.replies", "shop.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world m_VipLevelBtn\n" +
                "wait 1\n" +
                "click ui_vip m_tagManager/m_TagArray4.m_Cell/4\n" +
                "wait 1\n" +
                "click ui_vip m_specialGiftWidget/btnDailyReward\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_item_reward m_Bg\n" +
                "click ui_vip m_specialGiftWidget/btnDailyReward\n" +
                "wait 1\n");
            // The special gift (activity 7) lists its packs; the starter pack's one purchase is made.
            Assert.Contains("m_specialGiftWidget/grid/cellPrefab/lblTitle: Starter Pack", run.LastShow);
            Assert.Contains("m_specialGiftWidget/grid/cellPrefab/lblLeftTimes: " + Localization.Get("购买数量:") + "1/1", run.LastShow);
            // The dancer pack, never bought, offers its one purchase at its price (unpaid: nothing bought here).
            Assert.Contains("m_specialGiftWidget/grid/cellPrefab/lblLeftTimes: " + Localization.Get("购买数量:") + "0/1", run.LastShow);
            Assert.Contains("m_specialGiftWidget/grid/cellPrefab/lblBuy: 30.00", run.LastShow);
            // The daily pack (t_common: a dance ticket) is taken once; taken today, a second click sends nothing.
            Assert.Contains("window ui_item_reward", run.LastShow);
            Assert.Single(run.Received, "MSG_C2S_GetDailyReward");
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void VipGiftTab_ASpecialGiftEndingInADayAndAHalf_CountsTheDayInItsHours()
        {
            // The special gift ends 36 hours after the server's time (1796083200).
            var run = new PlayerRun("world.replies", "shop.replies");
            string end = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(end, "on MSG_C2S_GetActivityDiscountGift\nreply MSG_S2C_GetActivityDiscountGiftRes u16 7 u32 1796212800 u16 1 u32 1001 u32 1\n");
            run.Server.LoadReplies(end);
            System.IO.File.Delete(end);
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\nclick ui_world m_VipLevelBtn\nwait 1\n" +
                "click ui_vip m_tagManager/m_TagArray4.m_Cell/4\nwait 1\nshow\n");
            Assert.Contains("m_specialGiftWidget/grid/cellPrefab/lblTime: 35:59:", run.LastShow);
        }

        [Fact]
        public void FirstRecharge_UnpaidBothTiersOfferARecharge_AClickOpensTheRechargeTab_NoRewardAsked()
        {
            var run = new PlayerRun("world.replies", "shop.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world m_VipLevelBtn\n" +
                "wait 1\n" +
                "click ui_vip m_tagManager/m_TagArray0.m_Cell/0\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_vip m_firstRechargeWidget/btnConfirm2\n" +
                "wait 1\n" +
                "show\n");
            // Nothing is charged (t_RechargeFirst 3: 6.00 for the first recharge), so both tiers offer a recharge.
            string first = run.Output.Substring(run.Output.IndexOf("> show"));
            Assert.Contains("m_firstRechargeWidget/lblConfirm2: " + Localization.Get("立即充值"), first);
            // The click opens the recharge tab instead of claiming: no reward is asked for.
            Assert.Contains("m_rechargeWidget/m_grid/m_template/m_labelPrice: 6.00", run.LastShow);
            run.AssertNotSent("MSG_C2S_GetFirstChargeReward");
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
