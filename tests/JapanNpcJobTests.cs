using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The Japan scene's NPC, her fashion puzzle and rainbow exchange (stubs/GameServer/world.replies, dance.replies,
    /// dance-taiko.replies, travel-japan.replies).</summary>
    public class JapanNpcJobTests
    {
        [Fact]
        public void JapanNpc_FashionPuzzle_ACellLitWithItsPiece_ACellWithoutItsPieceRefused()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "dance-taiko.replies", "travel-japan.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Plane/Sprite\n" +
                "wait 2\n" +
                "click ui_travel_world m_grid/15001/Icon\n" +
                "wait 6\n" +
                "click ui_japan m_ShopCellContent/0/m_spriteIcon\n" +
                "wait 45\n" +
                "click ui_npc_dialog m_grid/3\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_fashion_puzzle m_gridCells/1\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_fashion_puzzle m_gridCells/1\n" +
                "click ui_fashion_puzzle m_gridCells/4\n" +
                "wait 1\n");
            Assert.DoesNotContain("Exception", run.Output);
            string[] shows = run.Output.Split("> show");
            // Her function 3 asks for the puzzles (puzzle 1 with cells 1-4 unlit) and shows t_world_jigsaw's Fan.
            run.AssertSent("MSG_C2S_WorldTour_Jigsaw");
            Assert.Contains("label m_labelPuzzleName: Fan", shows[1]);
            // Cell 1, its piece held (27101), is lit (puzzle 1, cell 1): the reward shows and the cell hides.
            Assert.Equal(new byte[] { 1, 1 }, run.Server.Frames.Single(f => f.Key == "MSG_C2S_WorldTour_JigsawOpen").Value);
            run.AssertShown("ui_item_reward");
            Assert.Contains("not active: ui_fashion_puzzle m_gridCells/1", run.Output);
            // Cell 4, its piece (27104) not held, is refused: a tip, nothing more sent (one JigsawOpen in all).
            Assert.Contains("tip: " + string.Format(Localization.Get("您没有 {0}"), "Fan Piece 4"), run.Output);
        }

        [Fact]
        public void JapanNpc_RainbowExchange_ListsItsGoods_OneOverTheCoinsRefused_OneExchanged()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "dance-taiko.replies", "travel-japan.replies", "travel-rainbow.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Plane/Sprite\n" +
                "wait 2\n" +
                "click ui_travel_world m_grid/15001/Icon\n" +
                "wait 6\n" +
                "click ui_japan m_ShopCellContent/0/m_spriteIcon\n" +
                "wait 45\n" +
                "click ui_npc_dialog m_grid/7\n" +
                "wait 3\n" +
                "show\n" +
                "click ui_sakura_coin_exchange m_ArryExchangeItem1\n" +
                "click ui_sakura_coin_exchange m_ArryExchangeItem1/m_BtnExchange\n" +
                "wait 1\n" +
                "click ui_sakura_coin_exchange m_ArryExchangeItem0\n" +
                "click ui_sakura_coin_exchange m_ArryExchangeItem0/m_BtnExchange\n" +
                "wait 2\n" +
                "show\n");
            Assert.DoesNotContain("Exception", run.Output);
            string[] shows = run.Output.Split("> show");
            // Her function 7 asks for the rainbow list (type 2) and lists t_world_exchange 1 and 2, with the bag's 10 coins.
            Assert.Equal(new byte[] { 2 }, run.Server.Frames.Single(f => f.Key == "MSG_C2S_WorldTour_GetExchangeList").Value);
            Assert.Contains("label m_CommCurrency/m_LabelDes: " + Localization.Get("彩虹币兑换"), shows[1]);
            Assert.Contains("label m_ArryExchangeItem0/m_LabelName: Dance ticket", shows[1]);
            Assert.Contains("label m_ArryExchangeItem1/m_LabelPrice: 50", shows[1]);
            Assert.Contains("label m_CommCurrency/m_Label_RainbowCoin: 10", shows[1]);
            // The 50-coin item is refused (a tip); the 5-coin one is exchanged: one Exchange sent (type 2, id 1), 10 → 5.
            Assert.Contains("tip: " + Localization.Get("RainbowCoinStoneNotEnouh"), run.Output);
            Assert.Equal(new byte[] { 2, 1, 0, 0, 0 }, run.Server.Frames.Single(f => f.Key == "MSG_C2S_WorldTour_Exchange").Value);
            Assert.Contains("tip: " + Localization.Get("Wishing_ExchangeSuc"), run.Output);
            Assert.Contains("label m_CommCurrency/m_Label_RainbowCoin: 5", shows[2]);
        }

        [Fact]
        public void JapanNpc_FishTankAndFishingQuest_TheScenesFishListed_TheQuestHandedInOnce()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "dance-taiko.replies", "travel-japan.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Plane/Sprite\n" +
                "wait 2\n" +
                "click ui_travel_world m_grid/15001/Icon\n" +
                "wait 6\n" +
                "click ui_japan m_ShopCellContent/0/m_spriteIcon\n" +
                "wait 45\n" +
                "click ui_npc_dialog m_grid/11\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_fishing_catch m_BtnClose\n" +
                "click ui_npc_dialog m_grid/14\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_fishing_quest m_Btn_GetReward\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_fishing_quest m_Btn_GetReward\n" +
                "wait 1\n");
            Assert.DoesNotContain("Exception", run.Output);
            string[] shows = run.Output.Split("> show");
            // Her function 11, the fish tank, lists the Japan scene's fish (t_fishing_catch, scene 2: the clownfish, in its t_item colour).
            Assert.Contains("label m_JapanGrid/2001/m_LabName: [00eaff]ClownFish[-]", shows[1]);
            // Function 14 shows the fishing quest t_quest 9102 done (1 of 1) and its reward (a dance ticket).
            Assert.Contains("label m_questTarget/m_LabName: [00eaff]ClownFish[-]", shows[2]);
            Assert.Contains("label m_questTarget/m_Plan: 1/1", shows[2]);
            // Handed in once (quest 9102): rewarded; the claim is then no longer offered (one SubmitQuest in all).
            Assert.Equal(new byte[] { 0x8E, 0x23, 0, 0 }, run.Server.Frames.Single(f => f.Key == "MSG_C2S_SubmitQuest").Value);
            run.AssertShown("ui_item_reward");
            Assert.Contains("not active: ui_fishing_quest m_Btn_GetReward", run.Output);
        }

        [Fact]
        public void JapanFireworkBox_TappedAndLit_ItsRewardAfterTheSweep_TapsWhileItBurnsSendNothing()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "dance-taiko.replies", "travel-japan.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Plane/Sprite\n" +
                "wait 2\n" +
                "click ui_travel_world m_grid/15001/Icon\n" +
                "wait 6\n" +
                "click ui_japan TouchArea 356 272\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_japan TouchArea 356 272\n" +
                "click ui_japan TouchArea 356 272\n" +
                "wait 9\n" +
                "show\n");
            Assert.DoesNotContain("Exception", run.Output);
            string[] shows = run.Output.Split("> show");
            // A tap on the box at point 0 (within reach of the role) lights it: point 0 sent.
            Assert.Equal(new byte[] { 0, 0 }, run.Server.Frames.Single(f => f.Key == "MSG_C2S_WorldTour_LightFirework").Value);
            // While it burns (the camera's sweep) no reward yet, and the taps send nothing more (one LightFirework in all);
            // after the sweep, t_world_firework 1's reward (a dance ticket).
            Assert.DoesNotContain("ui_item_reward", shows[1]);
            run.AssertShown("ui_item_reward");
            Assert.Contains("label m_Root/New Game Object/0/m_countLabel: 1", shows[2]);
        }
    }
}
