/*
 * Scripted PlayerRun sessions against the world and home reply files check the home-group jobs:
 * the aquarium (feeding, extending, collecting, exchanging, recycling, visiting), Dream Island
 * (betting, game invites, fireworks, gifts, fishing), the courtyard (planting, the warehouse, the
 * steward's shop and orders, decoration) and the yacht party. Each test runs one script, then
 * inspects run.Output, the received message names, one label through run.Text, or the raw bytes of
 * a frame. One test calls Item_t_partyisland_firework_opentime.isOpenTime directly instead of
 * running the client. The single-message counts matter most: a refused step must send nothing,
 * while the later valid step sends exactly once.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>The home jobs, with stubs/GameServer/world.replies and home.replies.</summary>
    public class HomeTests
    {
        /// <summary>
        /// One pass through every aquarium button. Feed-all is confirmed three times: first with no
        /// mode (refused), then with mode 0 (accepted), then with mode 0 again once the fish is
        /// full (refused). So exactly one Feed is expected.
        /// </summary>
        [Fact]
        public void Aquarium_ShowsTheFish_FeedsAll_Extends_Collects_Exchanges_AndRecycles()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnAquarium\nwait 2\n" +
                // Feeding all: refused until a mode is chosen, then the food is taken and the fish eats.
                "click ui_aquarium m_Btn_FeedAll\nwait 1\nclick ui_aquarium_feedallfish m_Btn_Sure\nwait 1\n" +
                "click ui_aquarium_feedallfish modeChooseArray0\nclick ui_aquarium_feedallfish m_Btn_Sure\nwait 2\n" +
                // Now that the fish is full, feeding all again sends nothing.
                "click ui_aquarium m_Btn_FeedAll\nwait 1\nclick ui_aquarium_feedallfish modeChooseArray0\n" +
                "click ui_aquarium_feedallfish m_Btn_Sure\nwait 1\n" +
                "click ui_aquarium m_Btn_AddCap\nwait 1\nclick ui_aquarium_extend m_Btn_Sure\nwait 2\n" +
                "click ui_aquarium m_Btn_CollectAll\nwait 2\nshow\nclick ui_item_reward m_Bg\n" +
                "click ui_aquarium m_Btn_Exchange\nwait 2\n" +
                "click ui_aquarium_fishexchange m_Obj_Grid/m_Pre_Item(Clone)/m_Btn_Exchange\nwait 2\n" +
                "click ui_aquarium_fishexchange m_Btn_Close\nclick ui_aquarium m_Btn_FishHourse\nwait 2\n" +
                "click ui_aquarium_fishhourse m_Grid/m_FishCardGroup(Clone)/items0/m_Btn_ReUse\nwait 1\n" +
                "click ui_aquarium_fishhourse m_Btn_ReUseSure\nwait 2\nshow\n");
            // The two refusal tips bracket the one accepted feed, and neither of them may send a
            // Feed.
            Assert.Contains("tip: " + Localization.Get("选择要投喂的模式"), run.Output);
            Assert.Contains("tip: " + Localization.Get("食物充足，不需要投喂"), run.Output);
            // Three confirmations give one Feed.
            Assert.Single(run.Received, "MSG_C2S_Feed");
            run.AssertSent("MSG_C2S_Eat");
            run.AssertSent("MSG_C2S_ExtendAquarium");
            run.AssertSent("MSG_C2S_RewardAll");
            // CollectAll's reward window is captured by the first show, before the m_Bg click
            // closes it.
            Assert.Contains("window ui_item_reward", run.Output);
            run.AssertSent("MSG_C2S_Exchange");
            // These labels are read after all steps: the food count, and the capacity as
            // used/total after the extension.
            Assert.Equal("7", run.Text("ui_aquarium", "m_Label_AllFoodCount"));
            Assert.Equal(Localization.Get("容量") + ":1/11", run.Text("ui_aquarium", "m_CapNum"));
            run.AssertSent("MSG_C2S_Recycle");
            // The fish card's count after the recycle, in the fish house's X-prefixed form.
            Assert.Equal("X1", run.Text("ui_aquarium_fishhourse", "m_Grid/m_FishCardGroup(Clone)/items0/m_Label_Count"));
        }

        /// <summary>
        /// An item open to both sexes must not be filtered out of the exchange grid, and its name
        /// label in the grid is the check.
        /// </summary>
        [Fact]
        public void Aquarium_Exchange_OffersUnisexEquipment()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld + "click ui_world m_BtnAquarium\nwait 2\nclick ui_aquarium m_Btn_Exchange\nwait 2\nshow\n");
            // t_aquarium_exchange 2: item 10001, equipment for both sexes (t_item f_SexNeed 2).
            Assert.Contains("m_Obj_Grid/m_Pre_Item(Clone)/m_Lab_Name: Blue Coat", run.Output);
        }

        /// <summary>
        /// Three steps in one run: a fish's gift button in the player's own aquarium (Reward), a
        /// visit through the family list to Rose's aquarium (Visit), and the same gift button there
        /// (Collect).
        /// </summary>
        [Fact]
        public void Aquarium_TakesAFishsReward_VisitsAFamilyMembersAquarium_FeedsAndCollectsThere()
        {
            // The gift button's path is the same in ui_aquarium and ui_aquarium_other, so it is
            // appended after either window name. In the player's own aquarium it sends Reward, in
            // the visited one Collect.
            const string fishGift = " m_FishOpRoot/m_FishOpObj(Clone)/m_Btn_Gif\nwait 2\n";
            var run = new PlayerRun("world.replies", "groups.replies", "home.replies", "aquarium-visit.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnAquarium\nwait 2\nclick ui_aquarium" + fishGift + "click ui_item_reward m_Bg\n" +
                "click ui_aquarium m_Btn_Visit\nwait 2\nclick ui_aquarium_family m_Obj_Grid/m_Pre_Family(Clone)/m_Btn_Visit\nwait 3\n" +
                "click ui_aquarium_other m_Btn_Feed\nwait 2\nclick ui_aquarium_other" + fishGift + "show\n");
            run.AssertSent("MSG_C2S_Reward");
            Assert.Equal("Rose", run.Text("ui_aquarium_family", "m_Obj_Grid/m_Pre_Family(Clone)/m_Label_Name"));
            run.AssertSent("MSG_C2S_Visit");
            Assert.Equal("Rose", run.Text("ui_aquarium_other", "m_Label_OwnerName"));
            run.AssertSent("MSG_C2S_Feed");
            // In the visited aquarium, the feed-all count after one feed, then the daily
            // collections as used/limit, 1/3, inside a colour tag.
            Assert.Equal("9", run.Text("ui_aquarium_other", "m_Label_FeedAllCount"));
            run.AssertSent("MSG_C2S_Collect");
            Assert.Equal(Localization.Get("每日收集次数:") + "[FFED3BFF]1/3[-]", run.Text("ui_aquarium_other", "m_Label_AllTimes"));
            run.AssertShown("ui_item_reward");
        }
    
        /// <summary>
        /// Enters Dream Island from the map and opens the bet window. It first presses the hidden
        /// stake-add button and a class with no stake; neither may place a bet. Then stake 0 and
        /// class 1 bring up the tip, and the confirm places one bet.
        /// </summary>
        [Fact]
        public void DreamIsland_EntersFromTheMap_AndABetWithoutAStakeIsRefused_ThenOneIsPlaced()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 3\nshow\n" +
                "click ui_dream_is_land btn_Bet\nwait 2\n" +
                "click ui_dreamisland_bet panel_tip/tip/btn_tipJettonAdd\n" +
                "click ui_dreamisland_bet Classes/1\nwait 1\n" +
                "click ui_dreamisland_bet Jettons/0\nclick ui_dreamisland_bet Classes/1\nwait 1\n" +
                "click ui_dreamisland_bet panel_tip/tip/btn_Confirm\nwait 2\nshow\n");
            // The island is entered with its own quick-enter message, and its room shows id 301.
            run.AssertSent("MSG_C2S_DreamIsland_QuickEnterRoom");
            Assert.Contains("window ui_dream_is_land ", run.Output);
            Assert.Contains("label lblRoomID: 301", run.Output);
            run.AssertSent("MSG_C2S_DreamIsland_GetGuessBetInfo");
            // This tip answers the class chosen while no stake was picked yet.
            Assert.Contains("tip: " + Localization.Get("请先选择一个下注档位！"), run.Output);
            // The bet's tip starts hidden (its stake buttons too) until a class is chosen, and hides after the bet.
            Assert.Contains("not active: ui_dreamisland_bet panel_tip/tip/btn_tipJettonAdd", run.Output);
            // After the bet the tip is hidden again, and Text returns null for its content label.
            Assert.Null(run.Text("ui_dreamisland_bet", "panel_tip/tip/lb_content"));
            // One confirm gives one GuessGamble.
            Assert.Single(run.Received, "MSG_C2S_DreamIsland_GuessGamble");
            // Class 1's own stake after the bet is 100, the cost of stake 0, as the next test also
            // shows.
            Assert.Equal("100", run.Text("ui_dreamisland_bet", "Classes/1/lb_self"));
        }

        /// <summary>
        /// Uses the same stake and class as above but reads the tip on its first show. The content
        /// must already hold the colour-tagged cost, 100, followed by the localized currency name.
        /// </summary>
        [Fact]
        public void DreamIsland_TheBetsTipNamesTheBetsCurrencyOnItsFirstShow()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 3\n" +
                "click ui_dream_is_land btn_Bet\nwait 2\n" +
                "click ui_dreamisland_bet Jettons/0\nclick ui_dreamisland_bet Classes/1\nwait 1\nshow\n");
            // t_partyisland_bet's bet type 1 is gold: the stake's cost is followed by it.
            Assert.Contains("[ea670c]100[-]" + Localization.Get("金币"), run.Text("ui_dreamisland_bet", "panel_tip/tip/lb_content"));
        }

        /// <summary>
        /// The whole courtyard round trip: entering the home, planting a seed after a refusal,
        /// watering, waiting 35 for ripeness and collecting, selling the harvest from the warehouse
        /// after a refusal, then submitting one steward order.
        /// </summary>
        [Fact]
        public void Courtyard_EntersTheHome_PlantsWatersAndCollects_AndTheWarehouseSellsTheHarvest()
        {
            // Most planting steps are clicks in ui_courtyard_plant_main, so this prefix is joined
            // to each button name.
            const string plant = "click ui_courtyard_plant_main ";
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\n" +
                // Planting: refused until a seed is chosen; then watering, and collecting once ripe.
                "click ui_courtyard_external_main m_BtnScenePlant\nwait 2\n" + plant + "m_Btn_Start\nwait 1\n" +
                plant + "m_Btn_Start\nwait 1\nclick ui_plant_showseed m_WrapContentComm/m_PrefabCell(Clone)/m_Obj_BG\n" +
                plant + "m_Btn_Start\nwait 2\n" + plant + "m_Btn_Water\n" + plant + "m_Btn_Start\nwait 2\n" +
                plant + "m_Btn_Harvest\nwait 35\n" + plant + "m_Btn_Start\nwait 2\n" +
                "click ui_item_reward m_Bg\n" + plant + "m_Btn_Return\nwait 1\n" +
                // The warehouse: selling is refused until an item is chosen.
                "click ui_courtyard_external_main m_Btn_House\nwait 2\nclick ui_courtyard_warehouse m_btn_sell\n" +
                "click ui_courtyard_warehouse m_WrapContentHelp/0/m_ArryItem0/m_cell\nclick ui_courtyard_warehouse m_btn_sell\nwait 1\n" +
                "click ui_courtyard_warehouse_sell btn_max\nclick ui_courtyard_warehouse_sell btn_sell\nwait 2\nshow\n" +
                // The steward, turned to and tapped (walked to, then spoken to): an order submitted in its shop.
                "drag ui_courtyard_external_main m_CameraCtrl 620 0\nwait 3\nclick ui_courtyard_external_main m_CameraCtrl 1005 459\nwait 6\n" +
                "click ui_courtyard_external_main m_CameraCtrl 826 474\nwait 3\nclick ui_courtyard_shop_manager m_BtnOrder\nwait 2\n" +
                "click ui_courtyard_shop_manager PanelOrder/order_Detail/btn_submit\nwait 2\nshow\n");
            // Entering the courtyard sends CheckHomeVisit and HomeVisit, and the home name label
            // is filled from the reply.
            run.AssertSent("MSG_C2S_CheckHomeVisit");
            run.AssertSent("MSG_C2S_HomeVisit");
            Assert.Equal("Rose Garden", run.Text("ui_courtyard_external_main", "m_HomeName"));
            // One submit gives order progress 1/3.
            Assert.Single(run.Received, "MSG_C2S_SubmitOrder");
            Assert.Contains("PanelOrder/totalProgress: 1/3", run.Output);
            Assert.Contains("tip: " + Localization.Get("未选择种子"), run.Output);
            // Plant goes out once, after the seed is chosen; the earlier Start click is refused
            // with the no-seed tip.
            Assert.Single(run.Received, "MSG_C2S_Plant");
            run.AssertSent("MSG_C2S_WaterPlant");
            run.AssertSent("MSG_C2S_CollectPlants");
            Assert.Contains("tip: " + Localization.Get("请选择出售的物品"), run.Output);
            // btn_max sets the sale quantity to the whole stock, so after one HomeSellItems the
            // cell's amount label reads 0.
            Assert.Single(run.Received, "MSG_C2S_HomeSellItems");
            Assert.Contains("m_countLabel: 30", run.LastShow);
            Assert.Equal("0", run.Text("ui_courtyard_warehouse", "m_WrapContentHelp/0/m_ArryItem0/amount"));
        }

        /// <summary>
        /// Types 9 into the sale input without submitting it, then sells. The sent quantity must
        /// still be held to the 3 tulips owned, so the typed text has to be checked at the sale
        /// itself and not only on submit.
        /// </summary>
        [Fact]
        public void Courtyard_TheWarehouseSale_ATypedQuantityPastTheStockIsSentAsTheStock()
        {
            const string plant = "click ui_courtyard_plant_main ";
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\n" +
                "click ui_courtyard_external_main m_BtnScenePlant\nwait 2\n" + plant + "m_Btn_Start\nwait 1\n" +
                "click ui_plant_showseed m_WrapContentComm/m_PrefabCell(Clone)/m_Obj_BG\n" + plant + "m_Btn_Start\nwait 2\n" +
                plant + "m_Btn_Harvest\nwait 35\n" + plant + "m_Btn_Start\nwait 2\n" +
                "click ui_item_reward m_Bg\n" + plant + "m_Btn_Return\nwait 1\n" +
                "click ui_courtyard_external_main m_Btn_House\nwait 2\n" +
                "click ui_courtyard_warehouse m_WrapContentHelp/0/m_ArryItem0/m_cell\nclick ui_courtyard_warehouse m_btn_sell\nwait 1\n" +
                // 9 typed, the input not submitted: the sale is clamped to the 3 tulips owned.
                "type ui_courtyard_warehouse_sell m_Input 9\nclick ui_courtyard_warehouse_sell btn_sell\nwait 2\n");
            // HomeSellItems body: after two leading bytes, a u32 item id at offset 2 and a u32
            // quantity at offset 6.
            byte[] sent = System.Linq.Enumerable.Single(run.Server.Frames, f => f.Key == "MSG_C2S_HomeSellItems").Value;
            Assert.Equal(28011u, System.BitConverter.ToUInt32(sent, 2));
            // The quantity sent is 3, not the 9 typed.
            Assert.Equal(3u, System.BitConverter.ToUInt32(sent, 6));
        }

        /// <summary>
        /// Sows a tulip and tries to fertilise with nothing chosen (refused), then picks a
        /// fertiliser from the same grid. Next it buys three rose sofas from the steward with a
        /// typed and submitted quantity, and finally places one in the house and saves.
        /// </summary>
        [Fact]
        public void Courtyard_FertilisesACrop_BuysASofaFromTheSteward_AndPlacesItInTheHouse()
        {
            const string plant = "click ui_courtyard_plant_main ", deco = "click ui_courtyard_decoration ";
            // ui_plant_showseed lists seeds when planting and fertilisers when fertilising at this
            // same cell path, so one click string chooses either.
            const string cell = "click ui_plant_showseed m_WrapContentComm/m_PrefabCell(Clone)/m_Obj_BG\n";
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\nclick ui_courtyard_external_main m_BtnScenePlant\nwait 2\n" +
                // A tulip sown, then fertilised: refused until a fertiliser is chosen.
                plant + "m_Btn_Start\nwait 1\n" + cell + plant + "m_Btn_Start\nwait 2\n" + plant + "m_Btn_ShiFei\nwait 1\n" +
                plant + "m_Btn_Start\n" + cell + plant + "m_Btn_Start\nwait 2\nshow\n" + plant + "m_Btn_Return\nwait 1\n" +
                // The steward's shop (turned to and tapped): three rose sofas bought.
                "drag ui_courtyard_external_main m_CameraCtrl 620 0\nwait 3\nclick ui_courtyard_external_main m_CameraCtrl 1005 459\nwait 6\n" +
                "click ui_courtyard_external_main m_CameraCtrl 826 474\nwait 3\nclick ui_courtyard_shop_manager PanelPurchase/m_WrapContentHelp/0/0/BtnConfirm\n" +
                "wait 1\ntype ui_courtyard_plant_buyseed m_Input 3\nsubmit ui_courtyard_plant_buyseed m_Input\n" +
                "click ui_courtyard_plant_buyseed m_Btn_Sure\nwait 2\nclick ui_courtyard_shop_manager m_BtnClose\n" +
                // In the house: the sofa taken from the decoration window's furniture, set down and saved.
                "click ui_courtyard_external_main m_Room\nwait 6\nclick ui_courtyard_Internal_main m_BtnDecoration\nwait 2\n" +
                deco + "m_BtnFurniture\nwait 2\n" + deco + "ItemScroll/m_WrapContentItem/29001/m_SpriteBg\nwait 2\n" +
                deco + "m_EditorControll/m_ConfirmBtn\n" + deco + "m_BtnSaveAll\nclick UI_MessageBoxWnd m_BtnOK\nwait 2\nshow\n");
            // The refusal tip, then one Fertilize, then the success tip; the grid's X1 count label
            // is also checked.
            Assert.Contains("tip: " + Localization.Get("未选择肥料"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_Fertilize");
            Assert.Contains("tip: " + Localization.Get("施肥成功"), run.Output);
            Assert.Contains("m_WrapContentComm/m_PrefabCell(Clone)/m_LabelCount: X1", run.Output);
            run.AssertSent("MSG_C2S_HomePurchaseShopItem");
            // Gold after the purchase, read from the house's own currency bar.
            Assert.Equal("4400", run.Text("ui_courtyard_Internal_main", "UI_CommonCurrency/m_Label_Gold"));
            run.AssertSent("MSG_C2S_ChangeFurniture");
            Assert.Contains("tip: " + Localization.Get("保存成功"), run.Output);
            // The house's magnificence after the sofa is placed and saved.
            Assert.Equal("10", run.Text("ui_courtyard_decoration", "m_Magnificence"));
            // Of the three bought, one placed: two left.
            Assert.Equal("x2", run.Text("ui_courtyard_decoration", "ItemScroll/m_WrapContentItem/29001/m_LblCount"));
        }

        /// <summary>
        /// Opens the decoration window's furniture tab and then its suit tab, and checks the order
        /// of the sofa cells in each: 29001 (buyable), then 29003 (unbuyable), then 29004 (locked
        /// until level 9).
        /// </summary>
        [Fact]
        public void Courtyard_TheDecorationWindowsFurnitureAndSuit_ListTheUnbuyableSofaBeforeTheLockedOne()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\nclick ui_courtyard_external_main m_Room\nwait 6\n" +
                "click ui_courtyard_Internal_main m_BtnDecoration\nwait 2\nclick ui_courtyard_decoration m_BtnFurniture\nwait 2\nshow\n" +
                "click ui_courtyard_decoration m_BtnChange\nwait 2\nshow\n");
            // Home level 1: the rose sofa buyable, the plain sofa unbuyable, the gold sofa locked (level 9).
            const string cell = "label ItemScroll/m_WrapContentItem/";
            // (?s) lets . cross line breaks, so the pattern only asks that the three cell labels
            // appear in this order somewhere in the text.
            const string order = "(?s)" + cell + "29001/.*" + cell + "29003/.*" + cell + "29004/";
            // The output is cut at the echoed suit-tab click, so this match sees only the
            // furniture tab's dump; LastShow below is the suit tab's.
            Assert.Matches(order, run.Output.Substring(0, run.Output.IndexOf("> click ui_courtyard_decoration m_BtnChange")));
            Assert.Equal("Sofa Set", run.Text("ui_courtyard_decoration", "m_LblSuitName"));
            Assert.Matches(order, run.LastShow);
        }

        /// <summary>
        /// Creates a yacht party, with buying the yacht refused because it is already owned. It
        /// then edits the party with a new notice and enters it, is refused the start with too few
        /// aboard, invites two guests, sends a bullet-screen line and starts.
        /// </summary>
        [Fact]
        public void YachtParty_CreatedSetAndEntered_InvitesGuests_SendsABulletScreenLine_AndStarts()
        {
            const string room = "click ui_yacht_partyroom ";
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DanceHall/Sprite\nwait 3\nclick ui_select_room tagManager/m_TagArray2.m_Cell/2\nwait 2\n" +
                // Creating: buying the yacht again is refused; the party is paid for and created.
                "click ui_select_room m_CreateRoomBtn\nwait 2\nclick ui_yacht_createroom m_BuyRoomBtn\n" +
                "click ui_yacht_createroom m_CreateBtn\nwait 1\nclick ui_yacht_createroom m_PayBtn\nwait 2\n" +
                "click UI_MessageBoxWnd m_BtnOK\nwait 1\n" +
                // Setting it: the listed party, not open yet, its change button, the create window again, a notice typed.
                "click ui_select_room m_YachtRoomItemArray0/m_BirthItem/m_RoomBg\nwait 1\nclick ui_yacht_enterpartywarn m_ChangeBtn\n" +
                "wait 2\ntype ui_yacht_createroom partyNoticeInput Sunset cruise at eight\nclick ui_yacht_createroom m_CreateBtn\nwait 1\nclick ui_yacht_createroom m_PayBtn\nwait 2\nshow\n" +
                "click UI_MessageBoxWnd m_BtnOK\nclick ui_select_room m_QuickJoin\nwait 6\n" +
                // Starting is refused with fewer than three aboard; the invited guests come aboard.
                room + "m_StartPartyBtn\nwait 1\nshow\nclick UI_MessageBoxWnd m_BtnOK\n" + room + "m_InviteBtn\nwait 2\n" +
                "click ui_yacht_partyinvite cellContent/0/m_CheckBox\nclick ui_yacht_partyinvite cellContent/1/m_CheckBox\n" +
                "click ui_yacht_partyinvite m_InviteBtn\nwait 3\nclick ui_yacht_partyinvite m_CloseBtn\n" +
                room + "m_GiftBtn\nwait 1\ntype ui_yacht_barrage m_TextInput Happy birthday to me!\n" +
                "click ui_yacht_barrage m_SendBtn\nwait 2\nshow\n" +
                room + "m_StartPartyBtn\nwait 1\nclick UI_MessageBoxWnd m_BtnOK\nwait 3\n");
            // The buy button gives the already-owned tip, and Party_Buy is never sent.
            Assert.Contains("tip: " + Localization.Get("您已经购买过游艇"), run.Output);
            Assert.DoesNotContain("MSG_C2S_Party_Buy", run.Received);
            run.AssertSent("MSG_C2S_Party_Create");
            // The change carries the notice typed, not the stored one.
            Assert.Contains("Sunset cruise at eight", System.Text.Encoding.UTF8.GetString(Assert.Single(run.Server.Frames, f => f.Key == "MSG_C2S_Party_Set").Value));
            Assert.Contains(Localization.Get("修改成功"), run.Output);
            run.AssertSent("MSG_C2S_Party_QuickEnter");
            run.AssertSent("MSG_C2S_Party_Join");
            // 701 is the party room's number after QuickEnter and Join.
            Assert.Equal("701", run.Text("ui_yacht_partyroom", "m_RoomNum"));
            // The start refusal formats the minimum, 3, into its localized text.
            Assert.Contains(string.Format(Localization.Get("房间人数少于{0}人，不能开启派对哟!"), 3), run.Output);
            run.AssertSent("MSG_C2S_Party_InviteRole");
            // After the invite, Lily fills the third cell, index 2.
            Assert.Equal("Lily", run.Text("ui_yacht_partyroom", "m_CellContent/2/lblName"));
            Assert.Equal("Happy birthday to me!", run.Text("ui_yacht_partybuttlescreen", "prefabRoot/bsPrefabs0/lblContent"));
            // Two start presses give one PartyStart, since the first was refused.
            Assert.Single(run.Received, "MSG_C2S_PartyStart");
        }

        /// <summary>
        /// Opens the game menu and picks game 101, invites from its list, switches the invite
        /// window to its second tag and invites the first idle player there. The invitee then shows
        /// in the game's invite window.
        /// </summary>
        [Fact]
        public void DreamIsland_GameMenusHeartLink_InvitesAnIdlePlayer_WhoJoinsTheTeam()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 3\n" +
                "click ui_dream_is_land m_btnOpenGameMenu\nclick ui_dream_is_land m_gameMenuGrid/101\nwait 2\n" +
                "click ui_dreamisland_gameinvite gameInvateRoot/prefabPlayerInfo(Clone)#1/btnInvite\nwait 2\n" +
                "click ui_dream_island_invite m_TagManager/m_TagArray1.m_Cell/1\nwait 2\n" +
                "click ui_dream_island_invite m_ContentHelper/0/btnInvite\nwait 2\nshow\n");
            // The menu's next entry, 102, keeps its own name.
            Assert.Equal("Shark Bite", run.Text("ui_dream_is_land", "m_gameMenuGrid/102/m_GameName"));
            run.AssertSent("MSG_C2S_DreamIsland_GetIdleInviteList");
            Assert.Equal("Rose", run.Text("ui_dream_island_invite", "m_ContentHelper/0/m_Label_Name"));
            Assert.Single(run.Received, "MSG_C2S_DreamIsland_InvitePlayer");
            // The invited player's name now appears in the game invite window's player info.
            Assert.Contains("label gameInvateRoot/prefabPlayerInfo(Clone)/m_lblName: Rose", run.Output);
        }

        /// <summary>
        /// A normal firework starts matching. After the wait, the result lists the players by slot,
        /// and the reward window shows the winner's count of 30.
        /// </summary>
        [Fact]
        public void DreamIsland_Fireworks_MatchesATeam_StartsAndTheWinnerGetsItsGems()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 3\n" +
                "click ui_dream_is_land btnLuckyFireworks\nwait 2\nclick ui_dreamisland_fireworks m_BtnNoramlFire\nwait 12\nshow\n");
            run.AssertSent("MSG_C2S_DreamIsland_FireWork_Match");
            run.AssertSent("MSG_C2S_DreamIsland_FireWorkStart");
            Assert.Equal("Dancer", run.Text("ui_dreamisland_fireworks", "m_FireResultPlayerInfo0/m_PlayerNameLabel"));
            Assert.Equal("Lily", run.Text("ui_dreamisland_fireworks", "m_FireResultPlayerInfo2/m_PlayerNameLabel"));
            Assert.Equal("30", run.Text("ui_item_reward", "m_Root/New Game Object/0/m_countLabel"));
        }

        /// <summary>
        /// Fires again while the first result still shows, about 10 into the round. Two
        /// FireWorkStart must go out, and the first round's reward must not appear in the second
        /// round's dump.
        /// </summary>
        [Fact]
        public void DreamIsland_Fireworks_FiredAgainWhileTheResultShows_TheOldRewardDoesNotPopUpInTheNewRound()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 3\n" +
                "click ui_dream_is_land btnLuckyFireworks\nwait 2\nclick ui_dreamisland_fireworks m_BtnNoramlFire\nwait 10\n" +
                // The result shows; a new firework at once starts the next round.
                "click ui_dreamisland_fireworks m_BtnNoramlFire\nwait 3\nshow\n");
            Assert.Equal(2, System.Linq.Enumerable.Count(run.Received, r => r == "MSG_C2S_DreamIsland_FireWorkStart"));
            Assert.DoesNotContain("window ui_item_reward ", run.LastShow);
        }

        /// <summary>
        /// Calls isOpenTime directly on a row whose window runs from 10:00 to 11:00, at 10:30 on
        /// two consecutive days. Both times must count as open, so the check must not be tied to
        /// the first day.
        /// </summary>
        [Fact]
        public void DreamIsland_FireworksOpenTime_TheNextDaysWindowCountsAfterMidnight()
        {
            var openTime = new Item_t_partyisland_firework_opentime { f_OpenTime = "10:00:00,11:00:00" };
            // wait is passed by ref, as isOpenTime requires, and its value is not checked.
            double wait = 0;
            Assert.True(openTime.isOpenTime(new System.DateTime(2026, 12, 15, 10, 30, 0), ref wait));
            Assert.True(openTime.isOpenTime(new System.DateTime(2026, 12, 16, 10, 30, 0), ref wait));
        }

        /// <summary>
        /// Rose's head-top gift button opens her wish list. Giving its first item, a dress, is
        /// refused below VIP 1; then the third tag's first item is presented and confirmed.
        /// </summary>
        [Fact]
        public void DreamIsland_PrayGift_ADressRefusedBelowTheVipLevel_ThenAFlowerIsGiven()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 5\n" +
                // Rose wishes for a gift: the gift button on her head-top label.
                "click Root ui_character_top(Clone)#1/m_root/ui_dream_is_land_player_head/btnGift\nwait 2\n" +
                "click ui_dreamislandpray scroll/wrapContent/0/m_button\nwait 1\nshow\nclick UI_MessageBoxWnd m_BtnOK\n" +
                "click ui_dreamislandpray m_mainBtnTagMgr/m_TagArray2.m_Cell/2\nwait 1\n" +
                "click ui_dreamislandpray scroll/wrapContent/0/m_btnPresent\nwait 2\n" +
                "click ui_dreamislandconfirm_present_gift m_btnConfirm\nwait 10\nshow\n");
            Assert.Contains("label scroll/wrapContent/0/m_name: Red Dress", run.Output);
            Assert.Contains(string.Format(Localization.Get("需到达VIP{0}级才可赠送礼物。"), 1), run.Output);
            // The confirmed gift sends one BegReward, and the done window opens.
            Assert.Single(run.Received, "MSG_C2S_DreamIsland_BegReward");
            run.AssertShown("ui_dreamislandpresent_gift_done");
        }

        /// <summary>
        /// Switches the role to walking, enters the fishing area it stands in, is refused without a
        /// bait, equips bait 97 and fishes. After leaving fishing it turns the camera to the
        /// fisherman, walks to him, talks to him and opens the handbook through dialog entry 12.
        /// </summary>
        [Fact]
        public void Fishing_AtTheIslandsArea_RefusedWithoutABait_ThenCatchesTheRepliedFish_ThatTheFishermansHandbookShows()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 5\n" +
                // Walking, not the island's spirit walk, then the fishing entry of the area the role stands in.
                "click ui_room_common btn_Motion\nwait 1\nclick ui_room_common m_walkRoot/m_btn_prefab(Clone)\nwait 2\n" +
                "click ui_fishing_enter m_BtnEnter\nwait 1\nclick ui_fishing_bait m_BtnStartFishing\n" +
                "click ui_fishing_bait m_Grid/97/m_BtnEquip\nclick ui_fishing_bait m_BtnStartFishing\nwait 4\n" +
                "click ui_fishing_common m_Btn_EndFish_Normal\nwait 2\nshow\n" +
                // Fishing left; the camera turned to the fisherman, tapped (walked to) and tapped again: his handbook.
                "click ui_fishing_common m_Close\nclick ui_fish_endfishreward m_Bg_Grey\n" +
                "drag ui_dream_is_land cameraOperationController 340 0\nwait 2\nclick ui_dream_is_land cameraOperationController 524 489\nwait 17\n" +
                "click ui_dream_is_land cameraOperationController 614 66\nwait 1\nclick ui_npc_dialog m_grid/12\nwait 1\nshow\n");
            Assert.Contains("tip: " + Localization.Get("当前还没装备鱼饵"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_StartFishing");
            Assert.Contains("window ui_fishing_common ", run.Output);
            run.AssertSent("MSG_C2S_EndFishing");
            Assert.Matches("m_Label_Res: .*ClownFish", run.Output);
            // Opening the handbook sends GetFish, and cell 2001 must then name the fish caught.
            run.AssertSent("MSG_C2S_GetFish");
            Assert.Contains("ClownFish", run.Text("ui_fishing_handbook", "m_grid/2001/m_LabName"));
        }
}
}
