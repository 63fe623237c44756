/*
 * Checks star avenue's one-key reward and its level purchase, using the profile reply files plus
 * star-avenue.replies. Each test splits the output at every show command, so index n holds what
 * followed the nth show. Each stage is then checked against its own slice.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Profile-group jobs (star avenue's levels), with world.replies, profile.replies
    /// and the job's own file.</summary>
    public class StarAvenueLevelJobTests
    {
        [Fact]
        public void StarAvenue_OneKeyTakesTheReachedLevels_ASecondOneKeyIsRefused()
        {
            var run = new PlayerRun("world.replies", "profile.replies", "star-avenue.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_up_button m_BtnStarLight\nwait 2\nshow\n" +
                "click ui_star_light m_RoadCtrl/m_oneKeyGetAward\nwait 2\nshow\n" +
                "click ui_item_reward m_Bg\nwait 1\n" +
                "click ui_star_light m_RoadCtrl/m_oneKeyGetAward\nwait 1\nshow\n");
            // shows[1] holds level 2 with 50 of 200 exp; shows[2] holds the first one-key and then
            // the second.
            var shows = run.Output.Split("> show");
            Assert.Contains("label m_RoadCtrl/m_LabelLevel: " + string.Format(Localization.Get("星光等级.{0}"), 2), shows[1]);
            Assert.Contains("label m_RoadCtrl/m_LabelExp: " + string.Format(Localization.Get("经验值:{0}/{1}"), 50, 200), shows[1]);
            // Splitting shows[2] at the reward window's dismiss click separates the reward listing
            // from the second one-key's refusal tip.
            var afterReward = shows[2].Split("> click ui_item_reward m_Bg");
            // Only the text after the reward window's heading is searched, so the count of 5
            // belongs to that window.
            Assert.Contains("m_countLabel: 5", afterReward[0].Split("window ui_item_reward")[1]);
            Assert.Contains("tip: " + Localization.Get("您的奖励已全部领取！"), afterReward[1]);
            Assert.Single(run.Received, "MSG_C2S_Activity_StarAvenueBatchReward");
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void StarAvenue_ALevelBoughtWithGems_ThenThePurchaseLimitRefusesAnother()
        {
            var run = new PlayerRun("world.replies", "profile.replies", "star-avenue.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_up_button m_BtnStarLight\nwait 2\n" +
                "click ui_star_light m_BtnBuyLevel\nwait 2\nshow\n" +
                "click ui_level_buy m_btnBuy\nwait 2\nshow\n" +
                "click ui_star_light m_BtnBuyLevel\nwait 1\nshow\n");
            var shows = run.Output.Split("> show");
            // The first buy shows the slider at one level for 60 gems, with a tip for one level
            // gained. The second click, in shows[2], opens no window and tips that the purchase
            // limit is reached.
            Assert.Contains("window ui_level_buy ", shows[1]);
            // The slider's first value shows at once: one level for 60 gems.
            Assert.Contains("label m_buyLevel: " + string.Format(Localization.Get("[596B86]购买等级[-][ff7b06]{0}[-]"), 1), shows[1]);
            Assert.Contains("label m_buyCostNumLabel: " + string.Format(Localization.Get("[ff7b06]{0}[-][596B86]钻石[-]"), 60), shows[1]);
            Assert.Contains("tip: " + string.Format(Localization.Get("星光等级+{0}"), 1), shows[1]);
            Assert.DoesNotContain("window ui_level_buy ", shows[2]);
            Assert.Contains("tip: " + Localization.Get("您的星光等级购买已达上限！"), shows[2]);
            Assert.DoesNotContain("window ui_level_buy ", run.LastShow);
            Assert.Single(run.Received, "MSG_C2S_Activity_StarAvenueBuyLevel");
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
