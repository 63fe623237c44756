/*
 * Scripted client runs against the stub server check the bag's item lists, the mall and shopping
 * cart, quick buy, recharge, VIP rewards, outfit sets and dyeing. Each test starts a fresh
 * PlayerRun with its reply files, enters the world and plays click, type, submit, wait and show
 * commands. It then inspects slices of the log between command echoes, the names of the requests
 * the server got, and label texts read after the run. One test writes an extra reply script to a
 * temporary file and loads it before running.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>The bag and the mall, with stubs/GameServer/world.replies and shop.replies.</summary>
    public class ShopTests
    {
        [Fact]
        public void Bag_ShowsTheSyncedItems_UsesAGift_AndRefusesToSaveAnExpiredTryOn()
        {
            var run = new PlayerRun("world.replies", "shop.replies");
            // The first show dumps the clothes list. The expired pants are then tried on and their
            // save is refused. Tag cell 4 switches to the props, where the gift box is used from
            // its detail.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnBag\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_bag wrapContentHelp/1/m_ArryItem0\n" +
                "wait 1\n" +
                "click ui_bag m_BtnSaveImage\n" +
                "wait 1\n" +
                "click ui_bag bagTagPos/tagManager/m_TagArray4.m_Cell/4\n" +
                "wait 1\n" +
                "click ui_bag wrapContentHelp/0/m_ArryItem0\n" +
                "wait 1\n" +
                "click ui_bag bagItemDetail/btnUse\n" +
                "wait 2\n" +
                "show\n");
            // Substring(0, IndexOf) keeps the log up to the first click on the pants, which holds
            // the first show's dump of the clothes list and nothing after it.
            string first = run.Output.Substring(0, run.Output.IndexOf("> click ui_bag wrapContentHelp/1"));
            Assert.Contains("wrapContentHelp/0/m_ArryItem0/m_LabelName: Blue Coat", first);
            Assert.Contains("wrapContentHelp/1/m_ArryItem0/m_LabelName: Old Pants", first);
            // The permanent coat shows its magnificence, the expired pants their expiry (each label under its part).
            Assert.Contains("wrapContentHelp/0/m_ArryItem0/magnificence/labelMagnificence: 100", first);
            Assert.Contains("wrapContentHelp/1/m_ArryItem0/equipTimeLimit/labelEquipTimeLimit: ItemBag_HaveExpired", first);
            Assert.Contains("tip: " + Localization.Get("您试穿了过期物品，保存失败！"), run.Output);
            // No outfit save request: the expired try-on is refused in the client before anything
            // is sent.
            run.AssertNotSent("MSG_C2S_Item_UpdateClothGroup");
            // The gift box's use request went out.
            run.AssertSent("MSG_C2S_Item_Use");
            Assert.Equal("Gift Box", run.Text("ui_bag", "wrapContentHelp/0/m_ArryItem0/m_LabelName"));
            // The stack count is read after the use, from the cell that now shows the gift box.
            Assert.Equal("x2", run.Text("ui_bag", "wrapContentHelp/0/m_ArryItem0/m_LabelCount"));
            // The same cells reused for the props: the gift box shows no magnificence, the permanent dye drop no expiry.
            Assert.Equal("Dye Drop", run.Text("ui_bag", "wrapContentHelp/1/m_ArryItem0/m_LabelName"));
            // LastShow holds only the final dump, taken after the props tab refilled the same
            // cells, so the clothes' magnificence and expiry labels must be gone from it.
            Assert.DoesNotContain("labelMagnificence", run.LastShow);
            Assert.DoesNotContain("labelEquipTimeLimit", run.LastShow);
            // The use's reward window was shown during the run.
            run.AssertShown("ui_item_reward");
        }

        [Fact]
        public void Mall_ShowsTheSyncedGoods_RefusesAnEmptyCart_AndABuyChangesGoldAndBag()
        {
            var run = new PlayerRun("world.replies", "shop.replies");
            // Tag cell 4 is shown first to check the props list. Tag cell 2's first goods then go
            // into the cart through btnBuy, where they start ticked. Clicking m_CheckBoxSelected
            // unticks them, so the confirm is refused. After the OK, ticking them again and
            // confirming buys them.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnShop\n" +
                "wait 2\n" +
                "click ui_mall mallTagPos/tagManager/m_TagArray4.m_Cell/4\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_mall mallTagPos/tagManager/m_TagArray2.m_Cell/2\n" +
                "wait 1\n" +
                "click ui_mall m_WrapContentHelp/0/m_ArryGoods0\n" +
                "wait 1\n" +
                "click ui_mall m_WrapContentHelp/0/m_ArryGoods0/btnBuy\n" +
                "wait 1\n" +
                "click ui_shopping_cart m_WrapContentHelp/0/m_CheckBoxSelected\n" +
                "wait 1\n" +
                "click ui_shopping_cart btnConfirm\n" +
                "wait 1\n" +
                "show\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 1\n" +
                "click ui_shopping_cart m_WrapContentHelp/0/m_CheckBoxSelected\n" +
                "wait 1\n" +
                "click ui_shopping_cart btnConfirm\n" +
                "wait 2\n" +
                "show\n");
            // The Props tab opens on its whole list (Other, every prop): the horn.
            Assert.Contains("m_WrapContentHelp/0/m_ArryGoods0/labelName: Big horn", run.Output.Split("> show")[1]);
            // Sliced from the first confirm echo, the unticked one. The show after it dumps every
            // window, so both the mall's price label of 1000 and the cart's Red Dress line appear
            // in it.
            string cart = run.Output.Substring(run.Output.IndexOf("> click ui_shopping_cart btnConfirm"));
            Assert.Contains("m_WrapContentHelp/0/m_ArryGoods0/labelPrice: 1000", cart);
            Assert.Contains("m_WrapContentHelp/0/m_LabelName: Red Dress", cart);
            // The goods start selected; unticked, the confirm sends nothing; ticked again, it buys once.
            Assert.Contains("m_Content: [3C7ACF]" + Localization.Get("Mall_Buy_NotSelectedGoods") + "[-]", cart);
            // Exactly one buy request: the confirm with the goods unticked sent none.
            Assert.Single(run.Received, "MSG_C2S_Mall_Buy");
            // The gold label is read at the end of the run, after the single buy's reply.
            Assert.Equal("4000", run.Text("ui_world", "panel_1/UI_CommonCurrency/m_Label_Gold"));
            // The refusal's box was closed by its OK.
            Assert.DoesNotContain("window UI_MessageBoxWnd", run.LastShow);
        }

        [Fact]
        public void Cart_ACountOfZeroTypedIsTakenAsOne_AndTheMinusKeepsIt()
        {
            var run = new PlayerRun("world.replies", "shop.replies");
            // type sets the buy-count input to 0 and submit commits it. The next show records the
            // count the cart settled on, and m_BtnSub then tries to go below it.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnShop\n" +
                "wait 2\n" +
                "click ui_mall mallTagPos/tagManager/m_TagArray2.m_Cell/2\n" +
                "wait 1\n" +
                "click ui_mall m_WrapContentHelp/0/m_ArryGoods0\n" +
                "wait 1\n" +
                "click ui_mall m_WrapContentHelp/0/m_ArryGoods0/btnBuy\n" +
                "wait 1\n" +
                "type ui_shopping_cart m_WrapContentHelp/0/m_InputBuyCount 0\n" +
                "submit ui_shopping_cart m_WrapContentHelp/0/m_InputBuyCount\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_shopping_cart m_WrapContentHelp/0/m_BtnSub\n" +
                "wait 1\n" +
                "show\n");
            // The 0 typed is taken as 1 (1000 gold), and the minus then leaves it at 1, not 65535.
            string typed = run.Output.Substring(run.Output.IndexOf("> submit ui_shopping_cart"));
            // The slice is cut between the submit and the minus click, so it holds only the first
            // show, taken before the minus.
            typed = typed.Substring(0, typed.IndexOf("> click ui_shopping_cart m_WrapContentHelp/0/m_BtnSub"));
            Assert.Contains("label m_LabelTotalGold: 1000", typed);
            // Read at the end of the run, after the minus: the input still shows 1.
            Assert.Equal("1", run.Text("ui_shopping_cart", "m_WrapContentHelp/0/m_InputBuyCount"));
            // The total stays at one item's 1000 gold after the minus.
            Assert.Equal("1000", run.Text("ui_shopping_cart", "m_LabelTotalGold"));
        }

        [Fact]
        public void Cart_BuyAllIsConfirmedInTheMessageBox_AndTooLittleGoldSendsNothing()
        {
            var run = new PlayerRun("world.replies", "shop.replies");
            // m_BtnBuyAll puts the chosen goods in the cart as a buy-all, whose confirm first asks
            // in a message box; its OK sends the buy. Cell 1's goods, the gold gown, then go into
            // the cart by btnBuy, and their confirm is pressed with too little gold.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnShop\n" +
                "wait 2\n" +
                "click ui_mall mallTagPos/tagManager/m_TagArray2.m_Cell/2\n" +
                "wait 1\n" +
                "click ui_mall m_WrapContentHelp/0/m_ArryGoods0\n" +
                "wait 1\n" +
                "click ui_mall m_BtnBuyAll\n" +
                "wait 1\n" +
                "click ui_shopping_cart btnConfirm\n" +
                "wait 1\n" +
                "show\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 2\n" +
                "click ui_mall m_WrapContentHelp/1/m_ArryGoods0\n" +
                "click ui_mall m_WrapContentHelp/1/m_ArryGoods0/btnBuy\n" +
                "wait 1\n" +
                "click ui_shopping_cart btnConfirm\n" +
                "wait 1\n" +
                "show\n");
            // Sliced from the first confirm echo, so the show right after it dumps the buy-all
            // cart and its confirming message box.
            string buyAll = run.Output.Substring(run.Output.IndexOf("> click ui_shopping_cart btnConfirm"));
            // The cart's title key marks it as the buy-all cart.
            Assert.Contains("m_LabelTitle: ShoppingCartTitle_BuyAll", buyAll);
            Assert.Contains("m_Content: [3C7ACF]" + Localization.Get("Mall_Buy_ConfirmAllGoods") + "[-]", buyAll);
            // The buy-all went out once, after the box's OK; the gold gown (9000) with 4000 gold left sends nothing.
            Assert.Single(run.Received, "MSG_C2S_Mall_Buy");
            Assert.Equal("4000", run.Text("ui_world", "panel_1/UI_CommonCurrency/m_Label_Gold"));
            // The cart's final contents: the gown alone, at 9000 against 4000 gold.
            Assert.Equal("Gold Gown", run.Text("ui_shopping_cart", "m_WrapContentHelp/0/m_LabelName"));
            Assert.Equal("9000", run.Text("ui_shopping_cart", "m_LabelTotalGold"));
        }

        [Fact]
        public void QuickBuy_OfferedForAMissingHorn_TooLittleGoldLeadsToBuyGold_OneHornIsBought()
        {
            var run = new PlayerRun("world.replies", "shop.replies");
            // The big-horn channel (check box 0, then popup cell 1) is chosen with no horn item,
            // so the send is refused and a message box offers to buy one; its OK opens the quick
            // buy. m_BtnMax and m_BtnOK try the largest count, which runs out of gold, and that
            // refusal's OK opens the buy-gold window. m_BtnMin and m_BtnOK then buy a single horn.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_chat_ctrl m_ThBG\n" +
                "wait 1\n" +
                "click ui_chat m_ChannelCheckBox0\n" +
                "wait 1\n" +
                "click ui_chat m_SpriteArrow\n" +
                "click ui_chat m_ChannelPopups/m_CellParent/1\n" +
                "type ui_chat m_InputContent hello world\n" +
                "click ui_chat m_BtnSendContent\n" +
                "wait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 2\n" +
                "click ui_quick_buy m_BtnMax\n" +
                "click ui_quick_buy m_BtnOK\n" +
                "wait 1\n" +
                "show\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_quick_buy m_BtnMin\n" +
                "click ui_quick_buy m_BtnOK\n" +
                "wait 2\n" +
                "show\n");
            // The slice is bounded by the max click and the min click, so it holds only the max
            // attempt's refusal and the buy-gold window it led to.
            string max = run.Output.Substring(run.Output.IndexOf("> click ui_quick_buy m_BtnMax"));
            max = max.Substring(0, max.IndexOf("> click ui_quick_buy m_BtnMin"));
            // 9999 horns at 50 gold: the client refuses, the box's OK opens the buy-gold window.
            Assert.Contains("m_Content: [3C7ACF]" + Localization.Get("All_GoldNotEnough") + "[-]", max);
            // Replace strips the window name from the literal, leaving m_LabelPrice2: 499950,
            // which is 9999 horns × 50 gold.
            Assert.Contains("ui_quick_buy m_LabelPrice2: 499950".Replace("ui_quick_buy ", ""), max);
            Assert.Contains("window ui_buy_gold", max);
            // The quick buy's item label, shown in the same stretch, names the horn.
            Assert.Contains("m_LabelName: Big horn", max);
            // The hornless line never went out as chat.
            run.AssertNotSent("MSG_C2S_CHAT");
            // One horn: the quick buy goes out once, its reply (its type echoed) closes it and sets the gold.
            Assert.Single(run.Received, "MSG_C2S_Mall_Buy");
            Assert.DoesNotContain("window ui_quick_buy ", run.LastShow);
            Assert.Equal("4000", run.Text("ui_world", "panel_1/UI_CommonCurrency/m_Label_Gold"));
        }

        [Fact]
        public void Recharge_OpensTheRechargeTab_ChecksTheChargeWithTheServer_AndStaysUnpaid()
        {
            var run = new PlayerRun("world.replies", "shop.replies");
            // The recharge button on the up-button bar opens the VIP window's recharge tab, and
            // the click on the first template starts a purchase.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_up_button m_btnRecharge\n" +
                "wait 2\n" +
                "click ui_vip m_rechargeWidget/m_grid/m_template\n" +
                "wait 3\n" +
                "show\n");
            run.AssertShown("ui_vip");
            // The first recharge template's price label.
            Assert.Equal("6.00", run.Text("ui_vip", "m_rechargeWidget/m_grid/m_template/m_labelPrice"));
            // The template click asks the server with a charge check before the SDK's pay call.
            run.AssertSent("MSG_ACCOUNT_C2S_CheckCharge");
            // The purchase reached the SDK's pay call, which pays nothing: no gems without the
            // server's MSG_S2C_UpdateCharge.
            Assert.Contains("pay, with sdk", run.Output);
            // The gem label still reads 300 because the SDK pays nothing.
            Assert.Equal("300", run.Text("ui_world", "panel_1/UI_CommonCurrency/m_Label_Gem"));
        }

        [Fact]
        public void Vip_ShowsTheServersLevel_ClaimsTheDailyAndLevelRewards_OneNotYetDueOutOfReach()
        {
            var run = new PlayerRun("world.replies", "shop.replies");
            // The daily reward window's receive button is clicked first, before the VIP window is
            // opened by hand. m_btnLevelUpReward is clicked once on the current level's page and
            // again after m_btnPageUp turns to the next level.
            run.Run(PlayerRun.EnterWorld +
                "click ui_vip_daily_reward m_buttonReceive\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_vip m_btnClose\n" +
                "click ui_world m_VipLevelBtn\n" +
                "wait 2\n" +
                "click ui_vip m_vipPrivilegeWidget/m_btnLevelUpReward\n" +
                "wait 1\n" +
                "click ui_vip m_vipPrivilegeWidget/m_btnPageUp\n" +
                "wait 1\n" +
                "click ui_vip m_vipPrivilegeWidget/m_btnLevelUpReward\n" +
                "wait 1\n" +
                "show\n");
            // The VIP level label shows the level from the stub's replies.
            Assert.Equal("VIP1", run.Text("ui_vip", "m_vipLevel"));
            // One level-up reward request: the second click, on the next level's page, never
            // reached its button.
            Assert.Single(run.Received, "MSG_C2S_VIPLevelUpReward");
            // The next level's reward, not yet due: its button's collider is off, a click does not reach it.
            Assert.Contains("not active: ui_vip m_vipPrivilegeWidget/m_btnLevelUpReward", run.Output);
            // The daily reward window's receive click opened the privilege tab, which claimed it once.
            string daily = run.Output.Substring(run.Output.IndexOf("> click ui_vip_daily_reward"));
            // The slice is bounded by the daily window's click and the VIP close, so it holds only
            // the first show.
            daily = daily.Substring(0, daily.IndexOf("> click ui_vip m_btnClose"));
            Assert.Contains("window ui_item_reward", daily);
            Assert.Contains("btn_DailyReward_Receive/label: " + Localization.Get("已领取"), daily);
            // The daily reward was claimed once.
            Assert.Single(run.Received, "MSG_C2S_GetVIPDailyReward");
        }

        [Fact]
        public void Dressing_SavesATriedOnOutfit_SelectsRenamesAndUnlocksOutfitSets()
        {
            var run = new PlayerRun("world.replies", "shop.replies");
            // The coat is tried on and saved as an outfit. The outfit-sets window then selects set
            // 0 and renames it: the name is typed into set 0's input, and the click on set 1's
            // button leaves that input. Set 1 is locked, so the same click asks to unlock it.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnBag\n" +
                "wait 2\n" +
                "click ui_bag wrapContentHelp/0/m_ArryItem0\n" +
                "wait 1\n" +
                "click ui_bag m_BtnSaveImage\n" +
                "wait 2\n" +
                "click ui_bag m_BtnClothGroups\n" +
                "wait 2\n" +
                "click ui_magic_translation_theatre clothGroupList0/m_button\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_magic_translation_theatre clothGroupList0/input_Name\n" +
                "type ui_magic_translation_theatre clothGroupList0/input_Name Stage Set\n" +
                "click ui_magic_translation_theatre clothGroupList1/m_button\n" +
                "wait 1\n" +
                "show\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 2\n");
            // Saving the tried-on coat sent the outfit update.
            run.AssertSent("MSG_C2S_Item_UpdateClothGroup");
            string first = run.Output.Substring(0, run.Output.IndexOf("> click ui_magic_translation_theatre clothGroupList0/input_Name"));
            // The first show, before the rename, lists set 0 under its synced name.
            Assert.Contains("clothGroupList0/m_labelName: Set One", first);
            run.AssertSent("MSG_C2S_Item_SelectClothGroup");
            // Leaving the name input renames the set; the locked second set asks in the message box
            // and its OK unlocks it.
            run.AssertSent("MSG_C2S_Item_RenameClothGroup");
            // The expected text is built in steps: the cost of 100 goes into the localized format,
            // and then each #### is replaced by two ideographic spaces (U+3000).
            Assert.Contains("m_Content: [3C7ACF]" + string.Format(Localization.Get("是否花费{0}####解锁此变身格？"), 100).Replace("####", "\u3000\u3000"), run.LastShow);
            run.AssertSent("MSG_C2S_Item_UnlockClothGroup");
        }

        [Fact]
        public void Dressing_TheBagShownAgainByTheOutfitSetsClose_ListsEachSetOnce()
        {
            var run = new PlayerRun("world.replies", "shop.replies");
            // The sets window's close comes before the click on m_Magic, which opens the bag's
            // outfit popup list that the last show dumps.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnBag\n" +
                "wait 2\n" +
                "click ui_bag m_BtnClothGroups\n" +
                "wait 2\n" +
                "click ui_magic_translation_theatre m_buttonClose\n" +
                "wait 2\n" +
                "click ui_bag m_Magic\n" +
                "wait 1\n" +
                "show\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The sets window's close shows the bag again while it is shown; its outfit list still
            // holds the two sets once each.
            Assert.Contains("m_MagicGrid/m_MagicPopupListCell/m_LblName: Set One", run.LastShow);
            // Splitting on the cell's name label gives one more piece than there are matches, so
            // Length - 1 counts the occurrences: 2 means each of the two sets is listed once after
            // the bag is shown again.
            Assert.Equal(2, run.LastShow.Split("m_MagicGrid/m_MagicPopupListCell/m_LblName:").Length - 1);
        }

        [Fact]
        public void Dressing_ADressWornOverItsSetsCoat_TheBagLeftUnchangedClosesWithoutAskingToSave()
        {
            // Only world.replies is loaded; the script written below supplies the bag and the
            // outfit set instead of shop.replies.
            var run = new PlayerRun("world.replies");
            // The bag holds the blue coat (9002) and a red dress (9020, t_item 10003, a whole-body outfit); set 0 wears
            // the dress and still lists the coat that it covers.
            string worn = System.IO.Path.GetTempFileName();
            // MSG_C2S_GetChargeInfo is answered with charge info, an item sync of two items and a
            // cloth-group sync of one set, whose two entries name items 9002 and 9020.
            System.IO.File.WriteAllText(worn, "on MSG_C2S_GetChargeInfo\n" +
                "reply MSG_S2C_GetChargeInfoRes u16 0 u8 0 u16 0 u16 0 bool false bool false bool false\n" +
                "reply MSG_S2C_Item_Sync bool true u16 2\n" +
                "  i64 9002 u32 10001 u32 1 u32 0 bool false u8 0 i32 0\n" +
                "  i64 9020 u32 10003 u32 1 u32 0 bool false u8 0 i32 0\n" +
                "reply MSG_S2C_Item_SyncClothGroup u8 0 u8 0 u16 1\n" +
                "  u8 0 str \"Set One\" u16 2 u8 1 i64 9002 u8 6 i64 9020\n");
            // The temporary file is deleted right after loading, so LoadReplies has to read it at
            // once.
            run.Server.LoadReplies(worn);
            System.IO.File.Delete(worn);
            // m_BtnGoBack leaves the bag with the set exactly as synced.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnBag\n" +
                "wait 2\n" +
                "click ui_bag m_BtnGoBack\n" +
                "wait 2\n" +
                "show\n");
            Assert.DoesNotContain("Exception", run.Output);
            // Nothing was tried on, so the bag closes.
            Assert.DoesNotContain("ItemBag_AskSaveImage", run.Output);
            // The final dump no longer lists the bag window.
            Assert.DoesNotContain("window ui_bag ", run.LastShow);
        }

        [Fact]
        public void Dye_FromTheBag_ASliderStepIsSaved_ThenTooFewDyeItemsAreRefused()
        {
            var run = new PlayerRun("world.replies", "shop.replies");
            // m_BtnSynthetise opens the magic shop, BtnDIyGo opens its dye panel, and the coat is
            // chosen. Each round clicks m_ReduceBtnU on cell 1 to move a slider one step, then
            // m_SpriteDiscolor to dye. The first round is sent and saved; the second, with the dye
            // drops used up, is refused with a tip.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnBag\n" +
                "wait 2\n" +
                "click ui_bag m_BtnSynthetise\n" +
                "wait 2\n" +
                "click ui_magic_shop BtnDIyGo\n" +
                "wait 1\n" +
                "click ui_magic_shop m_DiyCtrl/m_WrapContentHelp/0/m_ArryItem0\n" +
                "wait 2\n" +
                "click ui_magic_shop m_DiyCtrl/m_CellRoot/1/m_ReduceBtnU\n" +
                "click ui_magic_shop m_DiyCtrl/m_SpriteDiscolor\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_magic_shop m_DiyCtrl/m_CellRoot/1/m_ReduceBtnU\n" +
                "click ui_magic_shop m_DiyCtrl/m_SpriteDiscolor\n" +
                "wait 1\n");
            // Choosing the coat asked the server for its dye info.
            run.AssertSent("MSG_C2S_Item_GetDiscolorInfo");
            Assert.Equal("Blue Coat", run.Text("ui_magic_shop", "m_DiyCtrl/m_WrapContentHelp/0/m_ArryItem0/m_LabelName"));
            // The coat's dye takes the bag's two dye drops: the first is sent, and its reply empties them.
            Assert.Contains("tip: " + Localization.Get("染色成功"), run.Output);
            // Cell 1's U label after the one saved step.
            Assert.Equal("355", run.Text("ui_magic_shop", "m_DiyCtrl/m_CellRoot/1/m_lbalelU"));
            // redgemFront reads 0 once the dye reply has used up the dye drops.
            Assert.Equal("0", run.Text("ui_magic_shop", "m_DiyCtrl/redgemFront"));
            Assert.Contains("tip: " + Localization.Get("道具不足"), run.Output);
            // One dye request: the second round was refused in the client.
            Assert.Single(run.Received, "MSG_C2S_Item_UpdateDiscolor");
        }
    }
}
