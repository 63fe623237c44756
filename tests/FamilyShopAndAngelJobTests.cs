/*
 * Runs a family shop purchase, the guardian angel's feta reward and rank windows, and a dance
 * group title's addition and removal, each as one scripted player run. Show dumps land in the
 * output, so label lines are matched with their two-space indent. Single over Received counts each
 * message the server got, which catches any extra send from a refused or cancelled step.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class FamilyShopAndAngelJobTests
    {
        [Fact]
        public void Family_TheShop_AnExchangeWithTooFewTeaSetsRefused_BuyingOneSent()
        {
            var run = new PlayerRun("world.replies", "groups.replies");
            // Exchange on cell 1 is tried first and must be refused because there are too few tea
            // sets. Buying the same cell then opens the buy window, and its button must account
            // for the one frame counted below.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_SpriteFamily\nwait 2\nclick ui_family btnShop\nwait 2\nshow\n" +
                "click ui_family_shop cellGrid/1/btnExchange\nwait 1\n" +
                "click ui_family_shop cellGrid/1/btnBuy\nwait 1\nshow\nclick ui_family_shop_buy m_BtnBuy\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Contains("  label cellGrid/1/lblName: Wave card", run.Output);
            Assert.Contains("  label cellGrid/1/lblPrice: 10", run.Output);
            // Sending it to a member costs 10 tea sets, the player has 5: refused before the member list.
            Assert.Contains("tip: 货币不足", run.Output);
            Assert.Contains("  label m_ItemCost: 10", run.Output);
            Assert.Single(run.Received, "MSG_C2S_SendFamilyMemberExchangeGift");
            Assert.Contains("tip: 购买成功", run.Output);
            // LastShow holds only the final dump, and the trailing space limits the match to this
            // exact window name, so the buy window must have closed after the purchase.
            Assert.DoesNotContain("window ui_family_shop_buy ", run.LastShow);
        }

        [Fact]
        public void GuardianAngel_TheFetasRewardTiersThenItsRank_ThePreviewHiddenUntilAsked()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_ManorBtn\nwait 12\n" +
                "click ui_dance_regiment guardianAngleBtn\nwait 2\nclick ui_guardian_angle fetaBtn\nwait 2\n" +
                "show\nclick ui_feta rewardBtn\nwait 1\nshow\nclick ui_feta rewardPreviewCtrl/closeBtn\nwait 1\nclick ui_feta rankBtn\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The preview starts hidden (shown once, after the click): the first tier, then 2 to 10.
            Assert.Single(run.Output.Split('\n'), l => l.Contains("label rewardPreviewCtrl/nameLbl: Dawn Keeper"));
            Assert.Contains("  label rewardPreviewCtrl/contentHelper/0/lblArray0: 500", run.Output);
            Assert.Contains("  label rewardPreviewCtrl/contentHelper/1/rankLbl: 2 - 10", run.Output);
            // The rank: Rosa first, the player second.
            run.AssertSent("MSG_C2S_GodSacrificeRank");
            Assert.Equal("2", run.Text("ui_feta_rank", "selfRankLbl"));
            Assert.Equal("Rosa", run.Text("ui_feta_rank", "wrapContentHelper/0/nameLbl"));
            Assert.Equal("100", run.Text("ui_feta_rank", "wrapContentHelper/1/scoreLbl"));
        }

        [Fact]
        public void DanceGroup_ANewTitleRemoved_TheFirstAskCancelledSendsNothing()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "groups_member.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnDanceGroup\nwait 1\nclick ui_world m_BRBtnCtrl/m_BaseBtn\nwait 2\n" +
                "click ui_dance_base m_tagManagerRightRoot/m_TagArray1.m_Cell/1\nwait 2\n" +
                "click ui_dance_base rightWrapContentHelper/2/addPostBtn\nwait 2\n" +
                "type ui_add_dg_post posNameInput Coach\nclick ui_add_dg_post okBtn\nwait 2\nshow ui_dance_base\n" +
                "click ui_dance_base rightWrapContentHelper/3/deleteBtn\nwait 1\nclick UI_MessageBoxWnd m_BtnCancel\nwait 1\n" +
                "click ui_dance_base rightWrapContentHelper/3/deleteBtn\nwait 1\nshow\nclick UI_MessageBoxWnd m_BtnOK\nwait 2\nshow ui_dance_base\n");
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Contains("  label rightWrapContentHelper/3/postLbl: Coach", run.Output);
            // The confirm box shows the raw title key inside [3C7ACF]...[-] colour markup, and it
            // is matched exactly as printed.
            Assert.Contains("  label m_Content: [3C7ACF]DanceGroup_DeleteTitle[-]", run.Output);
            // Cancelled: nothing sent; confirmed: sent once, and the notice takes Coach off the list.
            Assert.Single(run.Received, "MSG_C2S_DanceGroup_RemoveTitle");
            // Text returns null when no label exists at a path, so slot 3 must be gone while slot
            // 2 still holds Member.
            Assert.Null(run.Text("ui_dance_base", "rightWrapContentHelper/3/postLbl"));
            Assert.Equal("Member", run.Text("ui_dance_base", "rightWrapContentHelper/2/postLbl"));
        }
    }
}
