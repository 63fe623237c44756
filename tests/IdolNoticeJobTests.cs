using Xunit;

namespace Game.Tests
{
    /// <summary>The idol notices, with stubs/GameServer/world.replies, theatre.replies and idol-notice.replies.</summary>
    public class IdolNoticeJobTests
    {
        [Fact]
        public void IdolNotices_ListedOnceTheirSongsLoad_ARewardClaimed_ANoticeTakenToItsRoom_AndPerformed()
        {
            var run = new PlayerRun("world.replies", "theatre.replies", "idol-notice.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Idol/Sprite\n" +
                "wait 3\n" +
                "click ui_idol_combination annunciateBtn\n" +
                "wait 3\n" +
                "show\n" +
                "click ui_idol_annunciate getRewardBtn\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_item_reward m_Bg\n" +
                "click ui_idol_annunciate rightArrowBtn\n" +
                "click ui_idol_annunciate btnBear\n" +
                "wait 6\n" +
                "show\n" +
                "click ui_waite_room startGameSpr\n" +
                "wait 12.45\n" +
                "key F\n" +
                "wait 0.95\n" +
                "key J\n" +
                "wait 0.95\n" +
                "key F\n" +
                "wait 0.95\n" +
                "key J\n" +
                "wait 6.95\n" +
                "show\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The notice window fills once its songs have loaded (OnReadShow after ReadyShow): the finished
            // notice first, its target from the song's bubble chart.
            Assert.Contains("label lblTitle: Radio Show", run.Output);
            Assert.Contains("label lblTarget: 打Call数: 900", run.Output);
            run.AssertSent("MSG_C2S_Idol_GetNoticeReward");
            Assert.Contains("window ui_item_reward", run.Output);
            // Notice 1 taken: the notice room's waiting room with its song.
            run.AssertSent("MSG_C2S_Idol_ReceiveNotice");
            Assert.Contains("label m_SongName: Short Song", run.Output);
            // The host's start: the notice's song is danced to the settlement.
            run.AssertSent("MSG_C2S_RequestToStart");
            run.AssertShown("ui_settlement");
            Assert.Equal("Combo 4", run.Text("ui_settlement", "m_DancersArray0/comboLbl"));
        }
    }
}
