using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The Japan scene's NPC, her other functions (stubs/GameServer/world.replies, dance.replies, dance-taiko.replies,
    /// travel-japan.replies).</summary>
    public class JapanFragmentJobTests
    {
        [Fact]
        public void JapanNpc_FragmentExchange_TwoPiecesRefused_ThreeExchangedForItsReward()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "dance-taiko.replies", "travel-japan.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Plane/Sprite\n" +
                "wait 2\n" +
                "click ui_travel_world m_grid/15001/Icon\n" +
                "wait 6\n" +
                "click ui_japan m_ShopCellContent/0/m_spriteIcon\n" +
                "wait 45\n" +
                "click ui_npc_dialog m_grid/4\n" +
                "wait 2\n" +
                "click ui_fragment_exchange m_gridFrags/m_objFrag#0\n" +
                "click ui_fragment_exchange m_gridFrags/m_objFrag#2\n" +
                "click ui_fragment_exchange m_btnExchange\n" +
                "wait 1\n" +
                "click ui_fragment_exchange m_gridFrags/m_objFrag#1\n" +
                "show\n" +
                "click ui_fragment_exchange m_btnExchange\n" +
                "wait 3\n" +
                "show\n");
            Assert.DoesNotContain("Exception", run.Output);
            string[] shows = run.Output.Split("> show");
            // The keeper's function 4 lists the three pieces held (t_world_jigsaw_piece 1-3); two chosen are refused, nothing sent.
            Assert.Contains("label m_gridFrags/m_objFrag/m_labelName: Fan Piece 2", shows[1]);
            Assert.Contains("tip: " + Localization.Get("必须选中3个碎片才能兑换哦"), run.Output);
            // The third chosen fills the last slot; the reward is t_world_constant's dance ticket.
            Assert.Contains("label m_slots2/Icon/Count: X1", shows[1]);
            Assert.Contains("label m_labelRewardCount: X1", shows[1]);
            // One exchange sent: count 1, the pieces in the order chosen (27101, 27103, 27102).
            Assert.Equal(new byte[] { 1, 3, 0, 0xDD, 0x69, 0, 0, 0xDF, 0x69, 0, 0, 0xDE, 0x69, 0, 0 },
                run.Server.Frames.Single(f => f.Key == "MSG_C2S_WorldTour_JigsawExchange").Value);
            // The reward shows; the used-up second piece leaves the list.
            run.AssertShown("ui_item_reward");
            Assert.DoesNotContain("Fan Piece 2", shows[2]);
        }

        [Fact]
        public void JapanNpc_FragmentGift_APieceGivenToAFriend_ASecondToHerTheSameDayRefused()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "dance-taiko.replies", "travel-japan.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Plane/Sprite\n" +
                "wait 2\n" +
                "click ui_travel_world m_grid/15001/Icon\n" +
                "wait 6\n" +
                "click ui_japan m_ShopCellContent/0/m_spriteIcon\n" +
                "wait 45\n" +
                "click ui_npc_dialog m_grid/5\n" +
                "wait 2\n" +
                "click ui_fragment_present m_gridFrags/m_objFrag#2/m_btnPresent\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_select_friend m_btnConfirm\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_fragment_present m_gridFrags/m_objFrag#0/m_btnPresent\n" +
                "wait 1\n" +
                "click ui_select_friend m_btnConfirm\n" +
                "wait 1\n" +
                "show\n");
            Assert.DoesNotContain("Exception", run.Output);
            string[] shows = run.Output.Split("> show");
            // Her function 5 asks for today's gifts (none yet); a piece's present offers the friend Ann.
            run.AssertSent("MSG_C2S_WorldTour_GetJigsawDaily");
            Assert.Contains("label m_wrap/0/m_LabelName: Ann", shows[1]);
            // Given (piece 27103 to Ann's 20011): the third piece goes from 3 to 2.
            Assert.Equal(new byte[] { 0xDF, 0x69, 0, 0, 0x2B, 0x4E, 0, 0 },
                run.Server.Frames.Single(f => f.Key == "MSG_C2S_WorldTour_JigsawSend").Value);
            Assert.Contains("tip: " + Localization.Get("赠送成功!"), run.Output);
            Assert.Contains("label m_gridFrags/m_objFrag/m_labelCount: X2", shows[2]);
            // A second piece the same day: Ann is no longer offered, the confirm is refused, nothing more sent.
            Assert.DoesNotContain("m_LabelName: Ann", shows[3]);
            Assert.Contains("tip: " + Localization.Get("未选择任何好友"), run.Output);
            Assert.Single(run.Server.Frames, f => f.Key == "MSG_C2S_WorldTour_JigsawSend");
        }
    }
}
