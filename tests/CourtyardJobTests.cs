/*
 * Drives courtyard jobs as scripted player runs over world.replies and home.replies, plus
 * home-visit.replies for a friend's home. The courtyard is entered from the world map. Its task,
 * player-list, invite, map, house, planting, warehouse and order windows are then worked through
 * clicks, typing and camera drags at screen points. Each test checks the server frames by message
 * name, often reading fields with BitConverter.ToUInt32 at fixed offsets, together with tips,
 * labels and widget texts. Most tests also check that a refused or repeated action sent no frame.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The courtyard's jobs, with stubs/GameServer/world.replies and home.replies.</summary>
    public class CourtyardJobTests
    {
        /// <summary>
        /// Task cell 1 is unfinished, so its receive button is not active. Cell 0 is finished and
        /// handed in, which sends one SubmitQuest.
        /// </summary>
        [Fact]
        public void Courtyard_Task_TheCompletedDailyTaskHandedIn_TheUnfinishedOneOffersNoReceive()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\nclick ui_courtyard_external_main m_Mission\nwait 1\n" +
                "click ui_courtyard_task m_CellRoot/m_TaskCell#1/m_btn_receive\nwait 1\n" +
                "click ui_courtyard_task m_CellRoot/m_TaskCell#0/m_btn_receive\nwait 2\nshow\n");
            Assert.Contains("not active: ui_courtyard_task m_CellRoot/m_TaskCell#1/m_btn_receive", run.Output);
            byte[] sent = run.Server.Frames.Single(f => f.Key == "MSG_C2S_SubmitQuest").Value;
            // BitConverter reads the four bytes from offset 0 as 9001, the task that was handed
            // in.
            Assert.Equal(9001u, System.BitConverter.ToUInt32(sent, 0));
            // A progress label reading 0 of 1, with the 0 wrapped in a colour tag, appears in the
            // output.
            Assert.Contains("label m_CellRoot/m_TaskCell/m_DegreeOfCompletion: [FF7474]0[-]/1", run.Output);
            // The reward window shows a count of 2.
            Assert.Equal("2", run.Text("ui_item_reward", "m_Root/New Game Object/0/m_countLabel"));
        }

        [Fact]
        public void Courtyard_PlayerList_HomesByLevel_TheOpenTabAsksNothing_TheIdleTabAsked()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\nclick ui_courtyard_external_main m_Btn_PlayerList\nwait 2\n" +
                "click ui_courtyard_playerlist m_FriendIcon\nclick ui_courtyard_playerlist m_IdleIcon\nwait 2\nshow\n");
            // The friends tab (1) as the list opens, its click again asks nothing, then the idle tab (0).
            Assert.Equal(new byte[] { 1, 0 }, run.Server.Frames.Where(f => f.Key == "MSG_C2S_GetHomePlayerList").Select(f => f.Value[0]).ToArray());
            // Rows are read by index: Lily is in row 0, and row 1 shows a level 3 home.
            Assert.Equal("Lily", run.Text("ui_courtyard_playerlist", "m_WrapContentHelp/0/m_playerName"));
            Assert.Equal("Lv. 3", run.Text("ui_courtyard_playerlist", "m_WrapContentHelp/1/m_courtyardLevel"));
        }

        /// <summary>
        /// Invite with no one ticked is refused by a tip. Ticking row 1, Lily, sends one invite,
        /// and a third click inside the 15 seconds of the test's name is refused in a message box.
        /// </summary>
        [Fact]
        public void Courtyard_Invite_NoOneChosenRefused_LilyInvited_AgainInside15sRefused()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\nclick ui_courtyard_external_main m_Btn_Invite\nwait 2\n" +
                "click ui_courtyard_invite m_Btn_Invite\nclick ui_courtyard_invite contentHelper/1/toggle\nclick ui_courtyard_invite m_Btn_Invite\nwait 2\n" +
                "click ui_courtyard_invite m_Btn_Invite\nwait 1\nshow\n");
            Assert.Contains("tip: " + Localization.Get("未选择玩家"), run.Output);
            byte[] sent = run.Server.Frames.Single(f => f.Key == "MSG_C2S_InvitePlayer").Value;
            // The invited id is in the last four bytes, 20003 for Lily. Single proves that neither
            // refused click sent a frame.
            Assert.Equal(20003u, System.BitConverter.ToUInt32(sent, sent.Length - 4));
            Assert.Equal("Lily", run.Text("ui_courtyard_invite", "contentHelper/1/m_Label_Name"));
            // The message box names Lily before the refusal text.
            Assert.Contains("Lily," + Localization.Get("已邀请过，请稍后再试"), run.Text("UI_MessageBoxWnd", "m_Content"));
        }

        [Fact]
        public void Courtyard_Map_Opens_ThePlayerListClosesIt()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\nclick ui_courtyard_external_main m_Btn_Map\nwait 2\nshow\n" +
                "click ui_courtyard_external_main m_Btn_PlayerList\nwait 2\nshow\n");
            // The map window appears in the first show's output but not in the last, so opening
            // the player list closed it.
            Assert.Contains("window ui_courtyard_map ", run.Output);
            Assert.DoesNotContain("window ui_courtyard_map ", run.LastShow);
            run.AssertShown("ui_courtyard_playerlist");
            Assert.DoesNotContain("Exception", run.Output);
        }

        /// <summary>
        /// Renaming the house with an empty name is refused in a message box. Once that box is
        /// dismissed, Sun Room is typed and sent, and then the house's task and settings windows
        /// open from its own buttons.
        /// </summary>
        [Fact]
        public void Courtyard_TheHouse_RenamesItsRoom_AnEmptyNameRefused_ItsTaskAndSettingsOpen()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\nclick ui_courtyard_external_main m_Room\nwait 6\n" +
                "click ui_courtyard_Internal_main m_BtnRename\nwait 1\nclick ui_courtyard_renamed btnOk\nwait 1\nshow\n" +
                "click UI_MessageBoxWnd m_BtnOnlyOK\ntype ui_courtyard_renamed InputName Sun Room\nclick ui_courtyard_renamed btnOk\nwait 2\n" +
                "click ui_courtyard_Internal_main m_BtnTask\nwait 1\nclick ui_courtyard_task m_CellRoot/m_TaskCell#0/m_btn_receive\nwait 2\n" +
                "click ui_courtyard_Internal_main m_BtnSetting\nwait 1\nshow\n");
            Assert.Contains(Localization.Get("房间名称不能为空！"), run.Output);
            byte[] sent = run.Server.Frames.Single(f => f.Key == "MSG_C2S_ChangeHomeBuildingName").Value;
            // The name is read as UTF-8 from byte 3 to the end. The first three bytes are not
            // checked.
            Assert.Equal("Sun Room", System.Text.Encoding.UTF8.GetString(sent, 3, sent.Length - 3));
            Assert.Contains("tip: " + Localization.Get("改名成功"), run.Output);
            // The room drop-down shows the new name once the change is accepted.
            Assert.Equal("Sun Room", run.Text("ui_courtyard_Internal_main", "m_PopupFiltrate/lblCurrnetChoose"));
            run.AssertSent("MSG_C2S_SubmitQuest");
            run.AssertShown("ui_courtyard_setting");
            // Renaming a room must not send the message that renames the home itself.
            run.AssertNotSent("MSG_C2S_ChangeHomeName");
        }

        /// <summary>
        /// Start before a seed is picked is refused. After a seed is picked, confirming in the
        /// use-seed window sows once, and a last Start finds no free field.
        /// </summary>
        [Fact]
        public void Courtyard_OneClickSowing_NoSeedChosenRefused_Sows_ThenNoFreeFieldRefused()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\nclick ui_courtyard_external_main m_BtnScenePlant\nwait 1\n" +
                "click ui_courtyard_plant_main m_Btn_MenuMode\nclick ui_courtyard_plant_main m_Btn_Start\nwait 1\nclick ui_courtyard_plant_main m_Btn_Start\nwait 1\n" +
                "click ui_plant_showseed m_WrapContentComm/m_PrefabCell(Clone)/m_Obj_BG\nclick ui_courtyard_plant_main m_Btn_Start\nwait 1\n" +
                "click ui_courtyard_plant_useseed m_Btn_Sure\nwait 3\nclick ui_courtyard_plant_main m_Btn_Start\nwait 1\nshow\n");
            Assert.Contains("tip: " + Localization.Get("未选择种子"), run.Output);
            byte[] sent = run.Server.Frames.Single(f => f.Key == "MSG_C2S_OneClick_Plant").Value;
            // The whole five-byte frame is compared, and Single proves that the last Start sent
            // nothing.
            Assert.Equal(new byte[] { 0x61, 0x6D, 0, 0, 1 }, sent);
            Assert.Contains("tip: " + Localization.Get("一键种植成功"), run.Output);
            Assert.Contains("tip: " + Localization.Get("没有空地"), run.Output);
            // The seed cell's count then reads X1.
            Assert.Equal("X1", run.Text("ui_plant_showseed", "m_WrapContentComm/m_PrefabCell(Clone)/m_LabelCount"));
            // One-click sowing uses its own message and never the single-field Plant.
            run.AssertNotSent("MSG_C2S_Plant");
        }

        /// <summary>
        /// Remove mode on an empty field gives a tip. After sowing, remove mode asks for
        /// confirmation in a box, and only that box's OK sends the removal.
        /// </summary>
        [Fact]
        public void Courtyard_RemovingACrop_AnEmptyFieldRefused_ThenTheSownCropRemoved()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\nclick ui_courtyard_external_main m_BtnScenePlant\nwait 1\n" +
                "click ui_courtyard_plant_main m_Btn_DelSeed\nclick ui_courtyard_plant_main m_Btn_Start\nwait 1\n" +
                // Its button again lets the menu follow the field (sowing).
                "click ui_courtyard_plant_main m_Btn_DelSeed\nclick ui_courtyard_plant_main m_Btn_Start\nwait 1\n" +
                "click ui_plant_showseed m_WrapContentComm/m_PrefabCell(Clone)/m_Obj_BG\nclick ui_courtyard_plant_main m_Btn_Start\nwait 3\n" +
                "click ui_courtyard_plant_main m_Btn_DelSeed\nclick ui_courtyard_plant_main m_Btn_Start\nwait 1\nshow\n" +
                "click UI_MessageBoxWnd m_BtnOK\nwait 4\nshow\n");
            Assert.Contains("tip: " + Localization.Get("没有作物"), run.Output);
            Assert.Contains(Localization.Get("确定要铲除作物吗？"), run.Output);
            // The removal frame is the single byte 1, sent once.
            Assert.Equal(new byte[] { 1 }, run.Server.Frames.Single(f => f.Key == "MSG_C2S_DelCrops").Value);
            Assert.Contains("tip: " + Localization.Get("铲除成功"), run.Output);
            // The start button's label still reads as removal.
            Assert.Equal(Localization.Get("铲除"), run.Text("ui_courtyard_plant_main", "m_Label_StartLabel"));
        }

        /// <summary>
        /// Sell-all in an empty warehouse is refused. A seed is then sown, harvested after a long
        /// wait and its reward closed, and the second sell-all sells the harvest.
        /// </summary>
        [Fact]
        public void Courtyard_SellAll_AnEmptyWarehouseRefused_ThenTheHarvestSold()
        {
            // Shared prefix for clicks in the planting window.
            const string plant = "click ui_courtyard_plant_main ";
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\nclick ui_courtyard_external_main m_Btn_House\nwait 2\n" +
                "click ui_courtyard_warehouse m_btn_sellAll\nwait 1\nclick ui_courtyard_warehouse UI_CommonCurrency/m_btnClose\n" +
                "click ui_courtyard_external_main m_BtnScenePlant\nwait 2\n" + plant + "m_Btn_Start\nwait 1\n" +
                "click ui_plant_showseed m_WrapContentComm/m_PrefabCell(Clone)/m_Obj_BG\n" + plant + "m_Btn_Start\nwait 2\n" +
                plant + "m_Btn_Harvest\nwait 35\n" + plant + "m_Btn_Start\nwait 2\nclick ui_item_reward m_Bg\n" + plant + "m_Btn_Return\nwait 1\n" +
                "click ui_courtyard_external_main m_Btn_House\nwait 2\nclick ui_courtyard_warehouse m_btn_sellAll\nwait 2\nshow\n" +
                "click ui_courtyard_warehouse_sellAll m_btn_sellall\nwait 2\nshow\n", 150);
            Assert.Contains("tip: " + Localization.Get("没有可出售的物品"), run.Output);
            // The sell window's reward cell shows 30.
            Assert.Contains("label m_reward_grid/rewardCell/count: 30", run.Output);
            byte[] sent = run.Server.Frames.Single(f => f.Key == "MSG_C2S_HomeSellItems").Value;
            // One item: the 3 tulips (28011).
            Assert.Equal(28011u, System.BitConverter.ToUInt32(sent, 2));
            Assert.Equal(3u, System.BitConverter.ToUInt32(sent, 6));
            run.AssertShown("ui_item_reward");
        }

        /// <summary>
        /// Asking friends for help with an order. The help list refuses an empty choice, asking
        /// Lily in row 1 sends one request, and pressing help again inside the countdown is
        /// refused.
        /// </summary>
        [Fact]
        public void Courtyard_AnOrdersHelpRequest_NoOneChosenRefused_LilyAsked_AgainInTheCountdownRefused()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\n" +
                "drag ui_courtyard_external_main m_CameraCtrl 620 0\nwait 3\nclick ui_courtyard_external_main m_CameraCtrl 1005 459\nwait 6\n" +
                "click ui_courtyard_external_main m_CameraCtrl 826 474\nwait 3\nclick ui_courtyard_shop_manager m_BtnOrder\nwait 2\n" +
                "click ui_courtyard_shop_manager PanelOrder/order_Detail/btn_help\nwait 2\nclick ui_courtyard_order_help_playerList btnOk\n" +
                "click ui_courtyard_order_help_playerList m_WrapContentHelp/1/m_checkBox\nclick ui_courtyard_order_help_playerList btnOk\nwait 2\n" +
                "click ui_courtyard_shop_manager PanelOrder/order_Detail/btn_help\nwait 1\nshow\n");
            Assert.Contains("tip: " + Localization.Get("您还没有选择求助对象"), run.Output);
            byte[] sent = run.Server.Frames.Single(f => f.Key == "MSG_C2S_HelpOneOrder").Value;
            // Lily's id, 20003, is the last four bytes of the one help frame.
            Assert.Equal(20003u, System.BitConverter.ToUInt32(sent, sent.Length - 4));
            // The help list is fetched only once, so the refused press inside the countdown did
            // not open it again.
            Assert.Single(run.Received, "MSG_C2S_GetHelpPlayerList");
            Assert.Contains("tip: " + Localization.Get("使用求助后需要等待3分钟可再次求助，请耐心等待哦"), run.Output);
            // Only the suffix is compared, and the seconds before it are left unchecked.
            Assert.EndsWith("s后可再次求助", run.Text("ui_courtyard_shop_manager", "PanelOrder/order_Detail/countdown"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        /// <summary>
        /// The camera drag and the clicks at screen points lead to the shop manager's orders.
        /// btn_add opens the buy window at price 10, and its OK buys one order time.
        /// </summary>
        [Fact]
        public void Courtyard_BuyingAnOrderTime_ForItsTablesGems_TheWeeksOrdersGrow()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\n" +
                "drag ui_courtyard_external_main m_CameraCtrl 620 0\nwait 3\nclick ui_courtyard_external_main m_CameraCtrl 1005 459\nwait 6\n" +
                "click ui_courtyard_external_main m_CameraCtrl 826 474\nwait 3\nclick ui_courtyard_shop_manager m_BtnOrder\nwait 2\n" +
                "click ui_courtyard_shop_manager PanelOrder/btn_add\nwait 1\nshow\nclick ui_courtyard_order_buyAvaliableTimes btnOk\nwait 2\nshow\n");
            Assert.Contains("label price: 10", run.Output);
            // The count 1 as four little-endian bytes.
            Assert.Equal(new byte[] { 1, 0, 0, 0 }, run.Server.Frames.Single(f => f.Key == "MSG_C2S_BuyOrderNumber").Value);
            Assert.Contains("tip: " + Localization.Get("购买成功"), run.Output);
            // The total progress then reads 0 of 4.
            Assert.Equal("0/4", run.Text("ui_courtyard_shop_manager", "PanelOrder/totalProgress"));
        }

        /// <summary>
        /// In Rose's home, reached from the player list, watering and fertilising send help
        /// messages carrying her id. Start with no fertiliser chosen is refused, and her order is
        /// handed in for her.
        /// </summary>
        [Fact]
        public void Courtyard_AFriendsHome_WateredAndFertilised_NoFertiliserChosenRefused_HerOrderHandedInForHer()
        {
            const string plant = "click ui_courtyard_plant_main ";
            var run = new PlayerRun("world.replies", "home.replies", "home-visit.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\nclick ui_courtyard_external_main m_Btn_PlayerList\nwait 2\n" +
                "click ui_courtyard_playerlist m_WrapContentHelp/1/btn_visit\nwait 8\nclick ui_courtyard_external_main m_BtnScenePlant\nwait 2\n" +
                plant + "m_Btn_Water\n" + plant + "m_Btn_Start\nwait 4\nclick ui_item_reward m_Bg\n" +
                plant + "m_Btn_ShiFei\n" + plant + "m_Btn_Start\nwait 1\n" +
                "click ui_plant_showseed m_WrapContentComm/m_PrefabCell(Clone)/m_Obj_BG\n" + plant + "m_Btn_Start\nwait 4\nshow\n" +
                plant + "m_Btn_Return\nwait 1\n" +
                "drag ui_courtyard_external_main m_CameraCtrl 620 0\nwait 3\nclick ui_courtyard_external_main m_CameraCtrl 1005 459\nwait 6\n" +
                "click ui_courtyard_external_main m_CameraCtrl 826 474\nwait 3\nclick ui_courtyard_shop_manager m_BtnOrder\nwait 2\n" +
                "click ui_courtyard_shop_manager PanelOrder/order_Detail/btn_submit_other\nwait 2\nshow\n", 150);
            // Rose (20002) her field 1.
            Assert.Equal(new byte[] { 1, 0x22, 0x4E, 0, 0 }, run.Server.Frames.Single(f => f.Key == "MSG_C2S_HelpWaterPlant").Value);
            Assert.Contains("tip: " + Localization.Get("未选择肥料"), run.Output);
            byte[] fertilised = run.Server.Frames.Single(f => f.Key == "MSG_C2S_HelpOneFertilizer").Value;
            // Rose's id 20002 comes first, then the byte 1 and four more bytes. The whole frame is
            // compared.
            Assert.Equal(new byte[] { 0x22, 0x4E, 0, 0, 1, 0x75, 0x6D, 0, 0 }, fertilised);
            // The counter of fertilising help for today reads 1 of 5.
            Assert.Contains("今日可协助施肥次数：1/5", run.Output);
            byte[] handedIn = run.Server.Frames.Single(f => f.Key == "MSG_C2S_HelpSubmitOrder").Value;
            // Her id sits at byte 9 of the hand-in frame.
            Assert.Equal(20002u, System.BitConverter.ToUInt32(handedIn, 9));
            // The order progress reads 1 of 5 after the hand-in.
            Assert.Equal("1/5", run.Text("ui_courtyard_shop_manager", "PanelOrder/totalProgress"));
            // Watering her field goes only through the help message.
            run.AssertNotSent("MSG_C2S_WaterPlant");
        }
    }
}
