/*
 * Scripts the personal-info screen's head frames, dressed-up themes and backgrounds and beautify
 * cards, then the courtyard's pet adoption, the baby bag, the dancer gift, the share panel and a
 * family invitation taken from the chat bar. Each test runs one script and checks what the dumps
 * after each show contain and which requests the server received, and how often. It also checks
 * that no exception text was printed. Where a step must be refused, the test counts the request
 * with Assert.Single or AssertNotSent, so a refusal that still sends fails.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Profile-group jobs (head frames, dress-up, beautify, pets, the baby bag, gifts, share, family invite), with world.replies, profile.replies
    /// and the job's own file where it needs one.</summary>
    public class ProfileLooksJobTests
    {
        /// <summary>
        /// Path of the first tab's panel in the personal-info window; the birthday label and head
        /// icon paths hang under it.
        /// </summary>
        private const string Info = "m_TagManager/m_TagArray0.m_Panel";

        [Fact]
        public void HeadFrame_AnOwnedFrameIsPutOn_ALockedOneIsOnlyPreviewed()
        {
            var run = new PlayerRun("world.replies", "profile.replies");
            // The star frame (95002) is picked and set first, which is refused; then the rose
            // frame (95001) is picked and set.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\nwait 2\n" +
                "click ui_personal_info_new " + Info + "/m_PlayerHeadIconTex\nwait 2\nshow\n" +
                // the star frame is not owned: its way to get it shows, and it cannot be put on
                "click ui_avatar_frame SuperScrollList_Frame/95002\nwait 1\n" +
                "click ui_avatar_frame SetAvatarOrFrameBtn\nwait 1\nshow\n" +
                "click ui_avatar_frame SuperScrollList_Frame/95001\nwait 1\nclick ui_avatar_frame SetAvatarOrFrameBtn\nwait 2\nshow\n");
            // shows[1] runs from the first dump to the second, so it also holds the tip and
            // inactive-button lines printed by the clicks on the locked frame.
            string[] shows = run.Output.Split("> show");
            // The info tab reads world.replies' birthday (20000101).
            Assert.Contains("label " + Info + "/m_labelBirthday: 1月1日出生", shows[1]);
            Assert.Contains("label SuperScrollList_Frame/95001/m_labelName: Rose Frame", shows[1]);
            Assert.Contains("label SuperScrollList_Frame/95002/m_labelName: Star Frame", shows[1]);
            // The locked frame's way to get it shows as a tip, and its set button is inactive, so
            // the set click cannot send.
            Assert.Contains("tip: Won in the star avenue", shows[1]);
            Assert.Contains("not active: ui_avatar_frame SetAvatarOrFrameBtn", shows[1]);
            Assert.Contains("label EnabledLabel: " + Localization.Get("头像框未解锁"), shows[2]);
            // Exactly one head-frame change, from the owned frame; the locked one is only
            // previewed.
            Assert.Single(run.Received, "MSG_C2S_ChangeHeadFrame");
            // After the owned frame is set, the label reads the enabled text.
            Assert.Equal(Localization.Get("头像框已启用"), run.Text("ui_avatar_frame", "EnabledLabel"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void DressedUp_ABackgroundNotForSaleIsRefused_AnOwnedOneIsPutOn()
        {
            // Path prefix of the dressed-up control inside the personal-info window.
            const string Ctrl = "ui_personal_info_new m_DressedUpCtrl/";
            var run = new PlayerRun("world.replies", "profile.replies");
            // Tab 1 lists backgrounds; item 2, not for sale, is saved first and refused, then item
            // 1, already owned, is saved.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\nwait 2\n" +
                "click ui_personal_info_new m_SpriteDressedUp\nwait 2\n" +
                "click " + Ctrl + "m_TagManager/m_TagArray1.m_Cell/1\nwait 1\nshow\n" +
                "click " + Ctrl + "m_WrapContentHelpBg/0/m_ArryItem2\nwait 1\nclick " + Ctrl + "m_BtnSavePreview\nwait 1\n" +
                "click " + Ctrl + "m_WrapContentHelpBg/0/m_ArryItem1\nwait 1\nclick " + Ctrl + "m_BtnSavePreview\nwait 2\n");
            // Row 0 holds three items: the default background, an owned one and a locked one, each
            // checked by its own label.
            string row = "label m_DressedUpCtrl/m_WrapContentHelpBg/0/";
            Assert.Contains(row + "m_ArryItem0/m_LabelName: " + Localization.Get("默认背景"), run.LastShow);
            Assert.Contains(row + "m_ArryItem1/m_LockLabel: " + Localization.Get("[6CFFF6FF]已拥有[-]"), run.LastShow);
            Assert.Contains(row + "m_ArryItem2/m_LockLabel: " + Localization.Get("未解锁"), run.LastShow);
            // Both tips are formatted with the picked background's name: Moon Garden for the
            // refused item 2 and Ocean View for the saved item 1.
            Assert.Contains("tip: " + string.Format(Localization.Get("保存失败，您保存了非卖背景:{0}"), "Moon Garden"), run.Output);
            Assert.Contains("tip: " + string.Format(Localization.Get("保存装扮:{0}成功"), "Ocean View"), run.Output);
            // Only the owned background's save sends a request.
            Assert.Single(run.Received, "MSG_C2S_ChangeBackground");
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void DressedUp_SaveBeforeAnyPick_KeepsTheWornThemeAndBackground_NothingSent()
        {
            const string Ctrl = "ui_personal_info_new m_DressedUpCtrl/";
            var run = new PlayerRun("world.replies", "profile.replies");
            // Save is pressed twice with nothing picked, once on the first tab and once on the
            // background tab.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\nwait 2\n" +
                "click ui_personal_info_new m_SpriteDressedUp\nwait 2\nclick " + Ctrl + "m_BtnSave\nwait 1\n" +
                "click " + Ctrl + "m_TagManager/m_TagArray1.m_Cell/1\nwait 1\nclick " + Ctrl + "m_BtnSave\nwait 1\n");
            Assert.DoesNotContain("Exception", run.Output);
            // Counts output lines equal to the save tip; both saves give it while neither theme
            // nor background request goes out.
            Assert.Equal(2, run.Output.Split('\n').Count(l => l == "tip: " + Localization.Get("保存成功")));
            run.AssertNotSent("MSG_C2S_ChangeTheme");
            run.AssertNotSent("MSG_C2S_ChangeBackground");
        }

        [Fact]
        public void Beautify_ACardBoughtAndUsedIsSaved_LeavingUnchangedSendsNothing()
        {
            // Path prefix of the beautify card grid; cell 0 is for sale, cell 1 is not.
            const string Deco = "ui_personal_info_new m_decorateCtrl/m_Grid/";
            var run = new PlayerRun("world.replies", "profile.replies");
            // Beautify is opened and closed unchanged, reopened, cell 1's buy is tried, cell 0 is
            // bought and confirmed, used, and beautify is closed to save.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\nwait 2\n" +
                // in and out with nothing changed
                "click ui_personal_info_new m_spriteBeautify\nwait 1\nclick ui_personal_info_new m_spriteBeautify\nwait 1\n" +
                "click ui_personal_info_new m_spriteBeautify\nwait 1\nshow\n" +
                // the golden card is not for sale: no price and no buy button
                "click " + Deco + "1/m_priceObj/m_buyBtn\nwait 1\n" +
                "click " + Deco + "0/m_priceObj/m_buyBtn\nwait 1\nclick UI_MessageBoxWnd m_BtnOK\nwait 2\n" +
                "click " + Deco + "0/m_buttonUse\nwait 1\nclick ui_personal_info_new m_spriteBeautify\nwait 2\nshow\n");
            string[] shows = run.Output.Split("> show");
            // TakeWhile stops at the first buy request, so this proves the unchanged
            // open-and-close sent no setting before the purchase.
            Assert.DoesNotContain("MSG_C2S_BeautifySetting", run.Received.TakeWhile(r => r != "MSG_C2S_BeautifyBuy"));
            Assert.Contains("label m_decorateCtrl/m_Grid/0/m_priceLabel: 50", shows[1]);
            Assert.Contains("label m_decorateCtrl/m_Grid/1/m_labelUnlockVIP: Won in the idol contest", shows[1]);
            // Card 1 is won elsewhere: it shows its unlock text and its buy button is inactive, so
            // that click sends nothing.
            Assert.Contains("not active: ui_personal_info_new m_decorateCtrl/m_Grid/1/m_priceObj/m_buyBtn", shows[1]);
            // The buy tip lands in shows[1] because that segment runs through the clicks after the
            // first dump.
            Assert.Contains("tip: " + Localization.Get("购买成功"), shows[1]);
            Assert.Single(run.Received, "MSG_C2S_BeautifyBuy");
            // One setting request, sent by the final close after the bought card was used.
            Assert.Single(run.Received, "MSG_C2S_BeautifySetting");
            // The beautify label is back to its plain caption after the closing click.
            Assert.Equal(Localization.Get("美化"), run.Text("ui_personal_info_new", "m_labelBeautify"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void CourtyardPets_ThePuppyAdopted_ASecondAdoptionIsRefused()
        {
            // Path prefix of the first pet cell in row 0, the puppy.
            const string Cell = "ui_courtyard_shop_manager PanelPet/WrapContent2/0/Items0/";
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\n" +
                // the steward, turned to and tapped (walked to, then spoken to)
                "drag ui_courtyard_external_main m_CameraCtrl 620 0\nwait 3\nclick ui_courtyard_external_main m_CameraCtrl 1005 459\nwait 6\n" +
                "click ui_courtyard_external_main m_CameraCtrl 826 474\nwait 3\n" +
                "click ui_courtyard_shop_manager m_BtnPet\nwait 1\nclick ui_courtyard_shop_manager m_BtnPetGet\nwait 2\nshow\n" +
                "click " + Cell + "m_btnBuyPet\nwait 2\nshow\n" +
                "click " + Cell + "m_btnBuyPet\nwait 1\nshow\n");
            // shows[1] is the pet list, shows[2] after the adoption, and LastShow after the
            // refused second try.
            string[] shows = run.Output.Split("> show");
            Assert.Contains("label PanelPet/WrapContent2/0/Items1/m_labelName: Kitten", shows[1]);
            // The puppy costs 5, and its button caption changes once adopted.
            Assert.Contains("label PanelPet/WrapContent2/0/Items0/m_labelPrice: 5", shows[1]);
            Assert.Contains("label PanelPet/WrapContent2/0/Items0/m_labelCanBuyPet: " + Localization.Get("领 养"), shows[1]);
            Assert.Contains("label PanelPet/WrapContent2/0/Items0/m_labelCanBuyPet: " + Localization.Get("已领养"), shows[2]);
            Assert.Contains(Localization.Get("已到达领养次数上限，无法兑换！"), run.LastShow);
            // Only the first adoption sends a buy request.
            Assert.Single(run.Received, "MSG_C2S_HomePetBuy");
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void BabyBag_OpensFromItsMenu_SavingAnUnchangedLookSendsNothing()
        {
            var run = new PlayerRun("world.replies", "couple.replies");
            // The tap at 334,420 on the house's full-screen button brings up the quick-action menu
            // whose bag button is clicked next.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/BabyHouse/Sprite\nwait 3\n" +
                "click ui_baby_house m_btnFullscreen 334 420\nwait 2\n" +
                "click ui_baby_quick_action m_root/ChildrenBag/m_button\nwait 2\nshow\n" +
                "click ui_baby_bag m_BtnSaveImage\nwait 1\nclick ui_baby_bag m_BtnGoBack\nwait 2\nshow\n");
            // The first dump must list the bag window, proving the menu opened it.
            Assert.Contains("window ui_baby_bag ", run.Output.Split("> show")[1]);
            run.AssertSent("MSG_C2S_GetBabyBag");
            // Nothing tried on: the look is "saved" without a request, and the back button just closes.
            Assert.Contains("tip: " + Localization.Get("形象保存成功！"), run.Output);
            run.AssertNotSent("MSG_C2S_UpdateBabyCloth");
            // After the back button the bag window is absent from the last dump.
            Assert.DoesNotContain("window ui_baby_bag ", run.LastShow);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void DancerGift_ItsPackShows_ItsChargeIsCheckedAndStaysUnpaid()
        {
            var run = new PlayerRun("world.replies", "profile.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_up_button m_BtnDancerGift\nwait 2\nshow\n" +
                "click ui_dancer_gift btn_Buy\nwait 3\nclick ui_dancer_gift m_BtnHide\nwait 1\nshow\n");
            string first = run.Output.Split("> show")[1];
            // The gift shows level 10, a price of 30.00 and a count of 5 for its item.
            Assert.Contains("label lbl_Level: " + string.Format(Localization.Get("恭喜你升到{0}级！"), 10), first);
            Assert.Contains("label lbl_CurrentPrice: 30.00", first);
            Assert.Contains("label itemCenterGrid/Prefab(Clone)/m_LabelCount: 5", first);
            // The charge (t_recharge 2001) is checked with the server; the SDK's pay call pays nothing.
            Assert.Single(run.Received, "MSG_ACCOUNT_C2S_CheckCharge");
            // The SDK pay call is printed, yet gems below stay at 300.
            Assert.Contains("pay, with sdk", run.Output);
            // Gems unchanged at 300 show the charge check led to no payment.
            Assert.Equal("300", run.Text("ui_world", "panel_1/UI_CommonCurrency/m_Label_Gem"));
            Assert.DoesNotContain("window ui_dancer_gift ", run.LastShow);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void Share_TheTopBarsShareShowsItsReward_WithTheSdkOffNothingIsSharedOrAskedFor()
        {
            var run = new PlayerRun("world.replies", "share.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_up_button m_BtnFacebook\nwait 2\nshow\n" +
                "click ui_facebook m_BtnShare\nwait 2\nclick ui_facebook m_BtnCloseShare\nwait 1\nshow\n");
            // Not shared today: the share's reward (t_facebook 1: 20 gems) shows.
            Assert.Contains("label m_CurrencyItems0/m_LabelCount: X20", run.Output.Split("> show")[1]);
            // Nothing was shared, so the share reward is never asked for.
            run.AssertNotSent("MSG_C2S_GetFacebookShareReward");
            Assert.DoesNotContain("window ui_facebook ", run.LastShow);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void FamilyInvitation_AcceptedFromTheChatBar_TheButtonGoesAway()
        {
            var run = new PlayerRun("world.replies", "family-apply.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_chat_ctrl m_BtnRecvFamilyApply\nwait 1\nshow\n" +
                "click UI_MessageBoxAcceptWnd m_BtnOK\nwait 2\n" +
                "click ui_world_chat_ctrl m_BtnRecvFamilyApply\nwait 1\nshow\n");
            // The invitation names the inviter with colour markup, and the same coloured name is
            // formatted into the tip below.
            Assert.Contains("label m_Content: [505050][fe7ea7]Mia[-]", run.Output.Split("> show")[1]);
            // Accepting sends one process request.
            Assert.Single(run.Received, "MSG_C2S_ProcessFamilyApplication");
            Assert.Contains("tip: " + string.Format(Localization.Get("您和{0}成为了家属"), "[fe7ea7]Mia[-]"), run.Output);
            // answered: no invitation is left to open
            Assert.Contains("not active: ui_world_chat_ctrl m_BtnRecvFamilyApply", run.Output);
            Assert.DoesNotContain("window UI_MessageBoxAcceptWnd ", run.LastShow);
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
