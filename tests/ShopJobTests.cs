/*
 * Drives the client through scripted bag, mall, VIP, month-card and present flows against the stub
 * server's world.replies and shop.replies, then checks what the run left behind. Each test builds
 * a new PlayerRun, plays PlayerRun.EnterWorld followed by click, wait and show commands, and
 * afterwards reads the log (run.Output), the names of requests the server got (run.Received),
 * label texts (run.Text) and the last dump (run.LastShow). A refusal is checked twice: by its tip
 * or message-box text, and by Assert.Single, which counts exactly one request of that kind.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>The bag's and the mall's jobs, with stubs/GameServer/world.replies and shop.replies.</summary>
    public class ShopJobTests
    {
        [Fact]
        public void Decompose_RefusesAnEmptyQuickResolve_AndADyeDropFromItsDetailGivesGold()
        {
            // A new PlayerRun per test keeps one test's client state and stub replies out of the
            // next.
            var run = new PlayerRun("world.replies", "shop.replies");
            // The first btnResolve is pressed with nothing chosen, which gives the refusal tip;
            // the dye drop's detail btnResolve then opens the quick-resolve panel with it chosen,
            // and the second btnResolve decomposes it.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnBag\n" +
                "wait 2\n" +
                "click ui_bag m_BtnQuickResolve\n" +
                "wait 1\n" +
                "click ui_bag quickResolve/btnResolve\n" +
                "click ui_bag quickResolve/btnClose\n" +
                "click ui_bag bagTagPos/tagManager/m_TagArray4.m_Cell/4\n" +
                "wait 1\n" +
                "click ui_bag wrapContentHelp/1/m_ArryItem0\n" +
                "wait 1\n" +
                "click ui_bag bagItemDetail/btnResolve\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_bag quickResolve/btnResolve\n" +
                "wait 2\n" +
                "show\n");
            Assert.Contains("tip: " + Localization.Get("没有可分解装备"), run.Output);
            // IndexOf finds the command's echo in the log; if the echo were absent it would return
            // -1, and Substring would throw ArgumentOutOfRangeException before any assertion ran.
            // The slice runs to the end of the log, so it holds the first show's dump and
            // everything after it.
            string chosen = run.Output.Substring(run.Output.IndexOf("> click ui_bag bagItemDetail/btnResolve"));
            Assert.Contains("quickResolve/wrapContentHelper/0/labelName: Dye Drop", chosen);
            Assert.Contains("quickResolve/labelRewardCount1: 10", chosen);
            // Assert.Single with a value counts the matching elements: exactly one decompose
            // request means the empty first press sent nothing.
            Assert.Single(run.Received, "MSG_C2S_Item_Decompose");
            // The gold label is read at the end of the run, after the decompose reply; the reward
            // count of 10 was shown in the panel before the resolve.
            Assert.Equal("5010", run.Text("ui_world", "panel_1/UI_CommonCurrency/m_Label_Gold"));
            // run.Text gives the label as it stands after the whole script, so the selection count
            // is back at 0 once the dye drop is gone.
            Assert.Equal("0", run.Text("ui_bag", "quickResolve/labelSelectNum"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void StarUpgrade_RefusesAnExpiredCloth_AndTheCoatsUpgradeShowsTheNextStar()
        {
            var run = new PlayerRun("world.replies", "shop.replies");
            // wrapContentHelp/1 is the expired cloth, which is refused for a star upgrade;
            // wrapContentHelp/0 is the coat, whose window the first show dumps before btnRot
            // upgrades it.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnBag\n" +
                "wait 2\n" +
                "click ui_bag m_BtnStarRate\n" +
                "wait 1\n" +
                "click ui_bag wrapContentHelp/1/m_ArryItem0\n" +
                "wait 1\n" +
                "click ui_bag wrapContentHelp/0/m_ArryItem0\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_bag upStarWnd/btnRot\n" +
                "wait 3\n" +
                "show\n");
            Assert.Contains("tip: " + Localization.Get("此物品不可升星"), run.Output);
            // Only one show comes before btnRot, so this slice starts at the coat's window before
            // the upgrade: 50% and 120 belong to the first star.
            string chosen = run.Output.Substring(run.Output.IndexOf("> show"));
            Assert.Contains("upStarWnd/labelSuccess: 50%", chosen);
            Assert.Contains("upStarWnd/labelRateNext: 120", chosen);
            // One upgrade request: the expired cloth's refusal sent none.
            Assert.Single(run.Received, "MSG_C2S_Item_UpGradeClothRate");
            // The coat now has one star: the window shows the second star's rate and cost.
            Assert.Equal("40%", run.Text("ui_bag", "upStarWnd/labelSuccess"));
            // The slice above holds 50% and 120, while Text reads 40% and 150, so Text reflects
            // the state after the upgrade and not the first dump.
            Assert.Equal("150", run.Text("ui_bag", "upStarWnd/labelRateNext"));
            Assert.Equal("1/2", run.Text("ui_bag", "upStarWnd/gridMat/58001/count"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void MallSend_ABoysSuitForAFriend_RefusedWithNoFriendChosen_ThenSentToTom()
        {
            var run = new PlayerRun("world.replies", "shop.replies");
            // m_SpriteSex is clicked before tag 2, so that cell 2 holds the Black Suit, whose
            // btnSend puts it in the cart for sending. The first send from the send window has no
            // friend ticked and is refused. After the OK, Tom's check box is ticked and the second
            // send goes through.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnShop\n" +
                "wait 2\n" +
                "click ui_mall m_SpriteSex\n" +
                "wait 1\n" +
                "click ui_mall mallTagPos/tagManager/m_TagArray2.m_Cell/2\n" +
                "wait 1\n" +
                "click ui_mall m_WrapContentHelp/2/m_ArryGoods0\n" +
                "click ui_mall m_WrapContentHelp/2/m_ArryGoods0/btnSend\n" +
                "wait 2\n" +
                "click ui_shopping_cart m_BtnSend\n" +
                "wait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 1\n" +
                "click ui_shopping_cart m_SendWnd/m_BtnSend\n" +
                "wait 1\n" +
                "show\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "click ui_shopping_cart m_SendWnd/m_ContentHelper/0/m_CheckBox\n" +
                "wait 1\n" +
                "click ui_shopping_cart m_SendWnd/m_BtnSend\n" +
                "wait 2\n" +
                "show\n");
            // IndexOf takes the first m_SendWnd/m_BtnSend echo, which is the refused one; the
            // slice still runs to the end of the log.
            string refused = run.Output.Substring(run.Output.IndexOf("> click ui_shopping_cart m_SendWnd/m_BtnSend"));
            Assert.Contains("m_Content: [3C7ACF]" + Localization.Get("Mall_Send_SelectedFriend") + "[-]", refused);
            Assert.Contains("m_WrapContentHelp/0/m_LabelName: Black Suit", refused);
            Assert.Contains("m_SendWnd/m_ContentHelper/0/m_LabelName: Tom", refused);
            // One send request and no buy request: a suit sent to a friend goes out as
            // MSG_C2S_Mall_Send alone.
            Assert.Single(run.Received, "MSG_C2S_Mall_Send");
            run.AssertNotSent("MSG_C2S_Mall_Buy");
            Assert.Equal("[3C7ACF]" + Localization.Get("Mall_Send_Complete") + "[-]", run.Text("UI_MessageBoxWnd", "m_Content"));
            // After the send the gold label reads the same 4000 as after a mall buy in ShopTests.
            Assert.Equal("4000", run.Text("ui_world", "panel_1/UI_CommonCurrency/m_Label_Gold"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void VipSuperGift_ItsBuyIsCheckedWithTheServer_AndStaysUnpaid()
        {
            var run = new PlayerRun("world.replies", "shop.replies");
            // m_Btn_GiftBuy on the privilege widget starts the super gift's purchase, which begins
            // with a charge check sent to the server.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_VipLevelBtn\n" +
                "wait 2\n" +
                "click ui_vip m_vipPrivilegeWidget/m_Btn_GiftBuy\n" +
                "wait 3\n" +
                "show\n");
            Assert.Equal("VIP1 超级礼包", run.Text("ui_vip", "m_vipPrivilegeWidget/m_superGiftTitle"));
            Assert.Equal("30.00", run.Text("ui_vip", "m_vipPrivilegeWidget/m_giftCurPrice"));
            // Exactly one charge check comes from the single buy press, before the SDK's pay step.
            Assert.Single(run.Received, "MSG_ACCOUNT_C2S_CheckCharge");
            // Paying is the SDK's part, which the stand-in leaves unpaid: no gems come.
            Assert.Contains("pay, with sdk", run.Output);
            // The gem label still reads 300 because no payment completes.
            Assert.Equal("300", run.Text("ui_world", "panel_1/UI_CommonCurrency/m_Label_Gem"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void MonthCard_ItsDailyRewardTakenOnce_ASecondTakeSendsNothing_AndItsRenewalStaysUnpaid()
        {
            var run = new PlayerRun("world.replies", "shop.replies");
            // The card's receive button is pressed twice, with the reward window closed by m_Bg in
            // between, and the second press must send nothing. The m_BtnRoot on the card's cell
            // then starts a renewal.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnOpenMonthCard\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_vip m_monthCardWnd/m_BtnReceive\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_item_reward m_Bg\n" +
                "click ui_vip m_monthCardWnd/m_BtnReceive\n" +
                "wait 1\n" +
                "click ui_vip m_monthCardWnd/scroll/m_WrapContent/prefabCell/m_BtnRoot\n" +
                "wait 2\n" +
                "show\n");
            // The first show dumps the card list before any reward is taken, with its name and its
            // surplus-time label.
            string card = run.Output.Substring(run.Output.IndexOf("> show"));
            Assert.Contains("m_monthCardWnd/scroll/m_WrapContent/prefabCell/m_LabelCardName: Month card", card);
            Assert.Contains("m_monthCardWnd/scroll/m_WrapContent/prefabCell/m_LabelSurplusTime: 剩余30日", card);
            // Sliced from the first receive click, so the count of 2 comes from the reward window
            // opened by the first take.
            string taken = run.Output.Substring(run.Output.IndexOf("> click ui_vip m_monthCardWnd/m_BtnReceive"));
            Assert.Contains("m_Root/New Game Object/0/m_countLabel: 2", taken);
            // One reward request in spite of two presses, and one charge check, which comes from
            // the renewal click.
            Assert.Single(run.Received, "MSG_C2S_GetActivityCardReward");
            Assert.Single(run.Received, "MSG_ACCOUNT_C2S_CheckCharge");
            Assert.Equal("300", run.Text("ui_world", "panel_1/UI_CommonCurrency/m_Label_Gem"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void Present_ARoseFromTheBagGoesToTheFriendTom()
        {
            var run = new PlayerRun("world.replies", "shop.replies");
            // Tag cell 4 lists the props, where cell 3 holds the rose; btnSendPresend opens the
            // present confirm window with Tom already chosen as the receiver.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnBag\n" +
                "wait 2\n" +
                "click ui_bag bagTagPos/tagManager/m_TagArray4.m_Cell/4\n" +
                "wait 1\n" +
                "click ui_bag wrapContentHelp/3/m_ArryItem0\n" +
                "wait 1\n" +
                "click ui_bag bagItemDetail/btnSendPresend\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_confirm_present_gift m_btnConfirm\n" +
                "wait 2\n" +
                "show\n");
            // The first show dumps the confirm window before its confirm button is pressed.
            string confirm = run.Output.Substring(run.Output.IndexOf("> show"));
            Assert.Contains("m_labelSelectedTarget: Tom", confirm);
            Assert.Contains("m_name: Rose", confirm);
            Assert.Single(run.Received, "MSG_C2S_SendPresent");
            // The rose's stack count is read from the bag's cell after the present.
            Assert.Equal("x2", run.Text("ui_bag", "wrapContentHelp/3/m_ArryItem0/m_LabelCount"));
            // LastShow is the dump of the final show, so the confirm window has closed after the
            // send.
            Assert.DoesNotContain("window ui_confirm_present_gift", run.LastShow);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void Present_RefusedAsTomRemovedThePlayer_TheWindowShownAgainHasNoReceiver_NothingMoreSent()
        {
            var run = new PlayerRun("world.replies", "shop.replies");
            // The reply script is written to a temporary file, loaded with LoadReplies and deleted
            // at once, so LoadReplies has to read the file straight away; it is loaded after the
            // reply files named in the constructor.
            string removed = System.IO.Path.GetTempFileName();
            // A present is answered with MSG_S2C_HasBeenRemovedFriend and then
            // MSG_S2C_SendPresentResult; the script closes the resulting message box with
            // m_BtnOnlyOK.
            System.IO.File.WriteAllText(removed, "on MSG_C2S_SendPresent\nreply MSG_S2C_HasBeenRemovedFriend u32 20002\nreply MSG_S2C_SendPresentResult i32 1\n");
            run.Server.LoadReplies(removed);
            System.IO.File.Delete(removed);
            // The bag steps are played twice: the first confirm goes out and is refused, and the
            // second reopens the window after Tom's removal.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnBag\n" +
                "wait 2\n" +
                "click ui_bag bagTagPos/tagManager/m_TagArray4.m_Cell/4\n" +
                "wait 1\n" +
                "click ui_bag wrapContentHelp/3/m_ArryItem0\n" +
                "wait 1\n" +
                "click ui_bag bagItemDetail/btnSendPresend\n" +
                "wait 2\n" +
                "click ui_confirm_present_gift m_btnConfirm\n" +
                "wait 2\n" +
                "click UI_MessageBoxWnd m_BtnOnlyOK\n" +
                "click ui_bag bagItemDetail/btnSendPresend\n" +
                "wait 2\n" +
                "click ui_confirm_present_gift m_btnConfirm\n" +
                "wait 2\n" +
                "show\n");
            // Tom is gone from the friend list: the window shown again asks for a receiver and sends nothing.
            Assert.DoesNotContain("m_labelSelectedTarget: Tom", run.LastShow);
            Assert.Contains("请选择赠送对象", run.LastShow);
            // Only the first confirm sent a present; the second, with no receiver, sent nothing.
            Assert.Single(run.Received, "MSG_C2S_SendPresent");
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
