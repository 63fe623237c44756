/*
 * Drives a scripted player session through the dance hall's peak-match screen and the hall's
 * dance-ball rank button, then checks the printed output, the requests the server received and the
 * texts of shown widgets. Each test builds a PlayerRun from its reply files and runs a
 * newline-separated script of click, wait and show steps after the shared world-entry prefix.
 * Assertions then read the whole output, a named widget's text, or the sent and unsent request
 * lists.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The peak match's detail, exchange and reward panel, and the dance ball's rank (dance-peak.replies).</summary>
    public class PeakMatchJobTests
    {
        [Fact]
        public void PeakMatch_ExchangeWithNoOpenActivitySaysSo_DetailShowsTheRules()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "dance-peak.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DanceHall/Sprite\n" +
                "wait 2\n" +
                "click ui_select_room peakMatchBtn\n" +
                "wait 2\n" +
                // The exchange asks which activities are open: none, so it has no tab and says so.
                "click ui_peak_match m_BtnExchange\n" +
                "wait 2\n" +
                "show\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "click ui_exchange_list btnback\n" +
                "wait 1\n" +
                // The detail: the peak match's page of t_help.
                "click ui_peak_match m_BtnDetail\n" +
                "wait 1\n" +
                "show\n");
            Assert.DoesNotContain("Exception", run.Output);
            // These two checks pin the no-open-activity branch together: the open-info request
            // goes out, but the exchange-info request that would follow an open activity never
            // does.
            run.AssertSent("MSG_C2S_Activity_GetOpenInfo");
            run.AssertNotSent("MSG_C2S_Activity_GetActivityExchangeInfo");
            // The message box's content is matched raw, colour markup included, so a change to its
            // colour tag fails this line.
            Assert.Contains("label m_Content: [3C7ACF]没有任何兑换活动处于开启状态[-]", run.Output);
            Assert.Equal("每首乐曲按分数排名，活动结束后按名次发放奖励", run.Text("ui_help", "TipLabel"));
            run.AssertShown("ui_peak_match");
            // A null text for the resource count is what this test takes as the exchange list
            // being gone after its back button.
            Assert.Null(run.Text("ui_exchange_list", "resourceCount"));
        }

        [Fact]
        public void PeakMatch_RewardPanel_ListsTheRankTiersAndCloses()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "dance-peak.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DanceHall/Sprite\n" +
                "wait 2\n" +
                "click ui_select_room peakMatchBtn\n" +
                "wait 2\n" +
                "click ui_peak_match m_BtnReward\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_peak_match m_PanelReward/m_BtnCloseReward\n" +
                "show\n");
            // t_summit_duel_rank: rank 1 (its own background, no number), 4-10, past 100; one reward each.
            Assert.DoesNotContain("Exception", run.Output);
            // Every tier row prints under the same path, so only Contains over the whole output
            // can tell the tiers apart; rank 1 has no number label, which is why it has no
            // assertion here.
            Assert.Contains("label m_PanelReward/m_GridReward/m_RewardItem/m_UILabelRank: 4-10", run.Output);
            Assert.Contains("label m_PanelReward/m_GridReward/m_RewardItem/m_UILabelRank: 100名以后", run.Output);
            // The reward count is checked on the shared row path, so any tier whose single reward
            // shows 3 satisfies it.
            Assert.Contains("label m_PanelReward/m_GridReward/m_RewardItem/m_RewardGrid/ui_goods_item/m_countLabel: 3", run.Output);
            // LastShow is the final show's dump only, so no m_PanelReward entries there means the
            // close button hid the panel.
            Assert.DoesNotContain("m_PanelReward/", run.LastShow);
        }

        [Fact]
        public void DanceHall_DanceBallRankButton_ShowsTheBallsRank()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "groups.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DanceHall/Sprite\n" +
                "wait 2\n" +
                "click ui_select_room danceBallRankBtn\n" +
                "wait 2\n" +
                "show\n");
            // The hall's rank button: the ball's overall rank (groups.replies' DanceParty_RankRes).
            Assert.DoesNotContain("Exception", run.Output);
            run.AssertSent("MSG_C2S_DanceParty_Rank");
            // Row 0's name and the role's own rank and value all come from the rank reply in
            // groups.replies: Belle leads, and the role is second with 80.
            Assert.Equal("Belle", run.Text("ui_dance_ball_rank", "contentHelper/0/singleRoleName"));
            Assert.Equal("2", run.Text("ui_dance_ball_rank", "myRank"));
            Assert.Equal("80", run.Text("ui_dance_ball_rank", "myValue"));
        }
    }
}
