using Xunit;

namespace Game.Tests
{
    /// <summary>The bag's synthesis (the magic workshop), with stubs/GameServer/world.replies and shop.replies.</summary>
    public class SynthesisJobTests
    {
        [Fact]
        public void Synthesis_TwoAtOnceLackRosesAndAreRefused_OneIsMadeForItsGold_AndShows()
        {
            var run = new PlayerRun("world.replies", "shop.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "click ui_world m_BRBtnCtrl/m_BtnBag\n" +
                "wait 1\n" +
                "click ui_bag m_BtnSynthetise\n" +
                "wait 1\n" +
                "click ui_magic_shop BtnSynthesisGo\n" +
                "wait 1\n" +
                "click ui_magic_shop m_BtnAddOne\n" +
                "click ui_magic_shop m_BtnSynthesis\n" +
                "wait 1\n" +
                "show\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "click ui_magic_shop m_BtnMin\n" +
                "click ui_magic_shop m_BtnSynthesis\n" +
                "wait 3\n" +
                "show\n");
            // Two at once need 4 roses and 2 star coins (3 and 1 held): refused, nothing sent.
            string refused = run.Output.Substring(run.Output.IndexOf("> show"));
            Assert.Contains("m_Content: [3C7ACF]" + Localization.Get("Synthetise_UnenoughMaterial"), refused);
            Assert.Contains("m_LblAllPrices: " + string.Format(Localization.Get("{0}合成"), 200), refused);
            Assert.Contains("itemsGroup1.needItems0/m_LabelNumb: [ff4d83]3/4[-]", refused);
            // One is made: sent once, the gold is taken, the shoes show as the reward, the materials are used.
            Assert.Single(run.Received, "MSG_C2S_Item_Synthesize");
            Assert.Contains("window ui_item_reward", run.LastShow);
            Assert.Equal("Plain Shoes", run.Text("ui_magic_shop", "m_LabCurrSynthesisName"));
            Assert.Equal("[ff4d83]1/2[-]", run.Text("ui_magic_shop", "itemsGroup1.needItems0/m_LabelNumb"));
            Assert.Equal("4900", run.Text("ui_world", "panel_1/UI_CommonCurrency/m_Label_Gold"));
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
