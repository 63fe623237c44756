using Xunit;

namespace Game.Tests
{
    /// <summary>Profile-group jobs (the top bar's new gift and Tuanzi gift), with world.replies,
    /// profile.replies and the job's own file where it needs one.</summary>
    public class TopBarGiftJobTests
    {
        [Fact]
        public void NewGift_ItsPackShows_ItsChargeIsCheckedAndStaysUnpaid()
        {
            var run = new PlayerRun("world.replies", "profile.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_up_button m_BtnNewGift\nwait 2\nshow\n" +
                "click ui_new_gift m_BtnConfirm\nwait 3\nclick ui_new_gift m_BtnClose\nwait 1\nshow\n");
            // t_RechargeFirst 1 (type 2): five flowers, for charge 2001
            Assert.Contains("label m_CellNewGift0/m_LblCount: 5", run.Output.Split("> show")[1]);
            // nothing bought yet: the confirm checks the charge, the SDK's pay call pays nothing
            Assert.Single(run.Received, "MSG_ACCOUNT_C2S_CheckCharge");
            Assert.Contains("pay, with sdk", run.Output);
            run.AssertNotSent("MSG_C2S_GetFirstChargeReward");
            Assert.Equal("300", run.Text("ui_world", "panel_1/UI_CommonCurrency/m_Label_Gem"));
            Assert.DoesNotContain("window ui_new_gift ", run.LastShow);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void TuanziGift_ItsBoxShowsItsRewards_NoAdvertPlays_NothingIsRewarded()
        {
            var run = new PlayerRun("world.replies", "profile.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_up_button m_Btn_TuanZiGift\nwait 2\nshow\n" +
                "click ui_activity_world_tuanzigift m_Spr_Box\nwait 2\nshow\n" +
                "click ui_item_reward_preview m_btnClose\nwait 1\nclick ui_activity_world_tuanzigift m_Btn_Close\nwait 1\nshow\n");
            // open a day from the role's server time: the countdown shows the hours left (not shifted by the time zone)
            Assert.Contains("label m_Label_TimeTip: " + string.Format(Localization.Get("团子离开时间：{0}:{1}:{2}"), 23, 59, ""), run.Output);
            // the box's rewards (drop 1: three items) are only previewed
            string box = run.Output.Split("> show")[2];
            Assert.Equal(3, box.Split("label m_table/ui_goods_item/m_countLabel: 1").Length - 1);
            // no advert plays (nothing opens the ad window from here): nothing is rewarded
            run.AssertNotSent("MSG_C2S_GetADGiftReward");
            Assert.DoesNotContain("window ui_activity_world_tuanzigift ", run.LastShow);
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
