using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The dance hall's and rooms' jobs (dance.replies and its siblings).</summary>
    public class DanceHallJobTests
    {
        [Fact]
        public void DanceHall_StarSignTabPreview_ShowsTheCurrentSignsBossDrop()
        {
            var run = new PlayerRun("world.replies", "dance.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DanceHall/Sprite\n" +
                "wait 2\n" +
                "click ui_select_room m_PreviewBtn\n" +
                "click ui_select_room tagManager/m_TagArray1.m_Cell/1\n" +
                "wait 1\n" +
                "click ui_select_room m_PreviewBtn\n" +
                "wait 1\n" +
                "show\n");
            // Off the star-sign tab the preview is hidden; on it, all signs: the current sign's (2,
            // the hall's push) boss drop, t_drop 1's three items.
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Contains("not active: ui_select_room m_PreviewBtn", run.Output);
            run.AssertSent("MSG_C2S_EnterLobby");
            Assert.Equal("全部星座", run.Text("ui_select_room", "m_AllStarContent"));
            run.AssertShown("ui_item_reward_preview");
            Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(run.LastShow, "m_table/ui_goods_item/m_countLabel: 1").Count);
        }

        [Fact]
        public void DanceHall_DanceBallGift_ClaimsTheTierReached_ASecondClaimIsRefused()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "groups.replies", "dance-ball-gift.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DanceHall/Sprite\n" +
                "wait 2\n" +
                "click ui_select_room tagManager/m_TagArray3.m_Cell/3\n" +
                "wait 1\n" +
                "click ui_select_room danceBallGiftBtn\n" +
                "wait 2\n" +
                "click ui_dance_ball_gift btnGet\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_item_reward m_Bg\n" +
                "wait 1\n" +
                "click ui_dance_ball_gift btnGet\n" +
                "wait 1\n");
            // The ball's score (120) reaches t_ball_gift's tier of 100: claimed once; then nothing is left.
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Equal("120", run.Text("ui_dance_ball_gift", "lblScore"));
            Assert.Equal("100", run.Text("ui_dance_ball_gift", "contentHelper/0/lblScore"));
            Assert.Single(run.Received, "MSG_C2S_DanceParty_GiftReward");
            Assert.Contains("label m_Root/New Game Object/0/m_countLabel: 1", run.Output);
            Assert.EndsWith("tip: 当前没有奖励可领取", run.Output.Substring(0, run.Output.LastIndexOf("> wait 1", System.StringComparison.Ordinal)).TrimEnd());
        }

        [Fact]
        public void WaitingRoom_AnAudienceGuestInAFullRoom_JoiningTheDancersIsRefused()
        {
            // Ann's room with its four dancers' seats taken (dance-full.replies), the player in its audience.
            var run = new PlayerRun("world.replies", "dance.replies", "dance-guest.replies", "dance-audience.replies", "dance-full.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DanceHall/Sprite\n" +
                "wait 2\n" +
                "click ui_select_room m_SimpRoomItemArray0/m_RoomBg\n" +
                "wait 3\n" +
                "click ui_waite_room m_BtnJoinDancer\n" +
                "wait 1\n" +
                "show\n");
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Contains("tip: 当前对局位置已满，无法切换。", run.Output);
            run.AssertNotSent("MSG_C2S_ChangeRoomRoleType");
            Assert.Equal("Rose", run.Text("ui_waite_room", "playerListItemArray3/m_RoleName"));
            Assert.Equal("Dancer", run.Text("ui_waite_room", "playerListItemArray4/m_RoleName"));
            Assert.Equal("加入对局", run.Text("ui_waite_room", "lblJoin"));
        }

        [Fact]
        public void WaitingRoom_TheBossBoxAfterASong_OpensItsReward_OnlyOnce()
        {
            // Alone in the room (dance-solo.replies); the song's end also brings the boss reward
            // (dance-box.replies): two 27001, kept for the box.
            var run = new PlayerRun("world.replies", "dance.replies", "dance-solo.replies", "dance-box.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DanceHall/Sprite\nwait 2\n" +
                "click ui_select_room m_CreateRoomBtn\nclick ui_create_room m_MakeSureBtn\nwait 3\n" +
                "click ui_waite_room BoxRoot/boxObj\n" +
                "click ui_waite_room startGameSpr\nwait 4\nwait 8.35\n" +
                "key F\nwait 0.95\nkey J\nwait 0.95\nkey F\nwait 0.95\nkey J\nwait 0.95\nwait 6\n" +
                "click ui_settlement m_GoBackBtn\nwait 4\n" +
                "click ui_waite_room BoxRoot/boxObj\nwait 1.5\nshow\n" +
                "click ui_waite_room BoxRoot/boxObj\n");
            Assert.DoesNotContain("Exception", run.Output);
            // No box before a song; after it, the box opens (its effect, then the reward) and is gone.
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(run.Output, "not active: ui_waite_room BoxRoot/boxObj").Count);
            run.AssertShown("ui_waite_room");
            Assert.Equal("2", run.Text("ui_item_reward", "m_Root/New Game Object/0/m_countLabel"));
        }

        [Fact]
        public void DanceBallWaitRoom_TheEmptyPartnerSlotTapped_DoesNothing()
        {
            // The leader waits alone: the partner's slot shows its add sign, and a tap on that
            // slot's model texture opens no quick action and throws nothing.
            var run = new PlayerRun("world.replies", "dance.replies", "groups.replies", "dance-ball.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map danceBall\nwait 4\n" +
                "click ui_dance_ball_waitroom m_RightTexture\nwait 1\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            run.AssertShown("ui_dance_ball_waitroom");
        }

        [Fact]
        public void DanceBallRoom_PowerBought_ASecondPastTheGoldIsRefused()
        {
            // The ball's power (t_consume 51) in the mall for 3000 gold (dance-ball.replies); the role holds 5000.
            var run = new PlayerRun("world.replies", "dance.replies", "groups.replies", "dance-ball.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map danceBall\nwait 4\nclick ui_dance_ball_waitroom m_BtnEntry\nwait 6\n" +
                "click ui_dance_ball_room btnPowerAdd\nwait 1\nshow\n" +
                "click ui_quick_buy_single btnConfirm\nwait 2\n" +
                "click ui_item_reward m_Bg\nwait 1\n" +
                "click ui_dance_ball_room btnPowerAdd\nwait 1\n" +
                "click ui_quick_buy_single btnConfirm\nwait 1\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Contains("label lblName: Ball Power", run.Output);
            Assert.Contains("label lblPrice: 3000", run.Output);
            // Bought once: three free songs and the power bought; the second (2000 gold left) is refused.
            Assert.Single(run.Received, "MSG_C2S_Mall_Buy");
            Assert.Equal("4/5", run.Text("ui_dance_ball_room", "lblPower"));
            Assert.Equal("[3C7ACF]All_GoldNotEnough[-]", run.Text("UI_MessageBoxWnd", "m_Content"));
        }

        [Fact]
        public void PeakMatch_RankListDraggedAtItsEnd_AsksForTheNextPage()
        {
            // 25 ranked (dance-peak-pages.replies): the top three and 20 a page, so a second page.
            var run = new PlayerRun("world.replies", "dance.replies", "dance-peak.replies", "dance-peak-pages.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DanceHall/Sprite\nwait 2\n" +
                "click ui_select_room peakMatchBtn\nwait 2\n" +
                "drag ui_peak_match m_ScrollViewPlayRank/m_DragBg 0 300\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // GameMsg_C2S_SummitDuel_GetMusicRankData: song, count, page; the first page 23, the next 20.
            var asked = run.Server.Frames.Where(f => f.Key == "MSG_C2S_SummitDuel_GetMusicRankData")
                .Select(f => (System.BitConverter.ToUInt32(f.Value, 4), System.BitConverter.ToUInt32(f.Value, 8))).ToArray();
            Assert.Equal(new[] { (23u, 0u), (20u, 1u) }, asked);
            Assert.Equal("Rose", run.Text("ui_peak_match", "m_TopOne/m_UILabelName"));
            Assert.Equal("4", run.Text("ui_peak_match", "m_LabelSelfRank"));
        }
    }
}
