using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The meet's like, give up and sex filter (with meet-match.replies) and the trade street's illustration shop, with
    /// stubs/GameServer/world.replies and travel.replies; the Japan scene's NPC (dance-taiko.replies, travel-japan.replies).</summary>
    public class MeetAndIllustrationShopJobTests
    {
        [Fact]
        public void Meet_LikesTheOneMet_ASecondLikeIgnored_GivesUp_ChangesTheSexFilter()
        {
            var run = new PlayerRun("world.replies", "travel.replies", "meet-match.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_up_button m_ComeAcrossBtn\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_come_across resultCtrl/overTaskCtrl/heartBtn\n" +
                "wait 2\n" +
                "click ui_come_across resultCtrl/overTaskCtrl/heartBtn\n" +
                "wait 1\n" +
                "click ui_come_across resultCtrl/overTaskCtrl/dropBtn\n" +
                "wait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_come_across setNodeCtrl/sexFilterBtn\n" +
                "wait 1\n" +
                "show\n" +
                "drag ui_come_across setNodeCtrl/popupView/m_WrapContent/1 0 100\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_come_across headNodeCtrl\n" +
                "wait 2\n");
            Assert.DoesNotContain("Exception", run.Output);
            string[] shows = run.Output.Split("> show");
            // The one met shows on the other head; liked once: the darkened heart sends no second like.
            Assert.Contains("label headNodeCtrl/otherHeadInfo/nameLbl: Ann", shows[1]);
            Assert.Single(run.Received, "Msg_C2S_Meet_Like");
            // Given up: back to the start (2 of t_system_config 128's 5 meets left).
            run.AssertSent("MSG_C2S_Meet_GiveUp");
            Assert.Contains("label handCtrl/timesLbl: 2/5", shows[2]);
            // The sex filter: the list opens on its first row, a drag centres 女, a tap outside sends it (1).
            Assert.Contains("label setNodeCtrl/popupView/m_Txt: 男", shows[3]);
            Assert.Contains("label setNodeCtrl/popupView/m_Txt: 女", shows[4]);
            Assert.Equal(new byte[] { 1 }, run.Server.Frames.Single(f => f.Key == "MSG_C2S_Meet_ChangeSex").Value);
        }

        [Fact]
        public void TradeStreet_IllustrationShop_ListsTheRolesItems_ACountOfZeroRefused_ExchangesTwo()
        {
            var run = new PlayerRun("world.replies", "travel.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BusinessShop\n" +
                "wait 2\n" +
                "click ui_business_street arrayShop1/shopTex\n" +
                "wait 1\n" +
                "click ui_business_street arrayShop1/ExchangeShop/array1/m_BtnGoToShop\n" +
                "wait 3\n" +
                "show\n" +
                "click ui_illshop wrapContent/0/items0/BtnExchange\n" +
                "wait 2\n" +
                "type ui_illbuy InputCount 0\n" +
                "show\n" +
                "type ui_illbuy InputCount 2\n" +
                "click ui_illbuy BtnOK\n" +
                "wait 2\n" +
                "show\n");
            Assert.DoesNotContain("Exception", run.Output);
            string[] shows = run.Output.Split("> show");
            // t_Illustratedhandbook_Mall's rows for the role's sex (girl): the red dress and Item27003, not the boy's blue coat.
            Assert.Contains("label wrapContent/0/items0/Name: Red Dress", shows[1]);
            Assert.Contains("label wrapContent/0/items1/Price: 5", shows[1]);
            Assert.DoesNotContain("Blue Coat", run.Output);
            // A count of 0 is refused: the input goes back to 1, at the dress's 20.
            Assert.Contains("input InputCount: 1", shows[2]);
            Assert.Contains("label TotalPrice: 20", shows[2]);
            // Two exchanged (exchange 1, count 2): the reward shows them.
            Assert.Equal(new byte[] { 1, 0, 0, 0, 2, 0 }, run.Server.Frames.Single(f => f.Key == "MSG_C2S_Item_HandBookMallExchange").Value);
            run.AssertShown("ui_item_reward");
        }

        [Fact]
        public void JapanNpc_FromTheScenesList_WalkedToAndSpokenTo_TheSakuraExchangeRefusesARefreshOverTheDays()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "dance-taiko.replies", "travel-japan.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Plane/Sprite\n" +
                "wait 2\n" +
                "click ui_travel_world m_grid/15001/Icon\n" +
                "wait 6\n" +
                "show\n" +
                "click ui_japan m_ShopCellContent/0/m_spriteIcon\n" +
                "wait 45\n" +
                "show\n" +
                "click ui_npc_dialog m_grid/2\n" +
                "wait 2\n" +
                "click ui_sakura_coin_exchange m_BtnRefreshItem\n" +
                "wait 1\n" +
                "show\n");
            Assert.DoesNotContain("Exception", run.Output);
            string[] shows = run.Output.Split("> show");
            // The scene's list names the keeper (t_world_guide 1 → t_world_npc 202); a tap walks the role to her and she speaks.
            Assert.Contains("label m_ShopCellContent/0/m_labelName: Sakura exchange", shows[1]);
            run.AssertSent("MSG_C2S_PlayerMoveTo");
            Assert.Contains("label m_labelNPCName: Sakura Keeper", shows[2]);
            // Her function 2: the sakura exchange list; a fourth refresh at VIP 0 (3 a day) is refused before anything is sent.
            run.AssertSent("MSG_C2S_WorldTour_GetExchangeList");
            run.AssertShown("ui_sakura_coin_exchange");
            Assert.Contains("tip: " + Localization.Get("ESpriteExchangeRefreshRes_NoCount"), run.Output);
            run.AssertNotSent("MSG_C2S_WorldTour_ExchangeRefresh");
        }
    }
}
