/*
 * Checks single level rewards on star avenue: level 3's button, not yet reached, is refused, and
 * level 2's reward is taken. The output is split at each show, so the tip, the missing window and
 * the reward count are each checked in their own stage.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Profile-group jobs (star avenue's single rewards), with world.replies, profile.replies
    /// and the job's own file.</summary>
    public class StarAvenueRewardJobTests
    {
        [Fact]
        public void StarAvenue_AReachedLevelsRewardIsTaken_ALockedLevelIsRefused()
        {
            var run = new PlayerRun("world.replies", "profile.replies", "star-avenue.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_up_button m_BtnStarLight\nwait 2\nshow\n" +
                "click ui_star_light m_RoadCtrl/m_CommScrollView/m_WrapContentComm/3/m_commonAward/m_GetButton\nwait 1\nshow\n" +
                "click ui_star_light m_RoadCtrl/m_CommScrollView/m_WrapContentComm/2/m_commonAward/m_GetButton\nwait 2\nshow\n");
            var shows = run.Output.Split("> show");
            Assert.Contains("label m_RoadCtrl/m_CommScrollView/m_WrapContentComm/3/m_commonAward/m_LabelLevel: 3", shows[1]);
            // Only the text after the level 3 button's path is searched, so the tip must follow
            // that click.
            Assert.Contains("tip: " + Localization.Get("您的等级不足无法领取"), shows[1].Split("/3/m_commonAward/m_GetButton")[1]);
            Assert.DoesNotContain("window ui_item_reward ", shows[2]);
            Assert.Contains("m_countLabel: 3", shows[3].Split("window ui_item_reward")[1]);
            Assert.Single(run.Received, "MSG_C2S_Activity_StarAvenueReward");
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
