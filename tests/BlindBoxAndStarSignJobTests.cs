using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The theatre-and-shops jobs (the blind box's hints, the star sign's clothes upgrade), with stubs/GameServer/world.replies and theatre.replies.</summary>
    public class BlindBoxAndStarSignJobTests
    {
        static PlayerRun Run(string lines, int timeoutSeconds = 120)
        {
            var run = new PlayerRun("world.replies", "theatre.replies");
            run.Run(PlayerRun.EnterWorld + lines, timeoutSeconds);
            Assert.DoesNotContain("Exception", run.Output);
            return run;
        }

        [Fact]
        public void BlindBox_TheMallsAndTheBuyWindowsHintsShowOnce_ThenOnlyByTheHintButton()
        {
            const string guide = "click ui_optional_novice_guide m_buttonFullScreen\nwait 1\n";
            var run = Run("click ui_world_up_button m_BtnBlindBox\nwait 2\nshow\n" + guide + "show\n" + guide +
                "click ui_blind_box m_BillboardCtrl/centerOnChild/00\nwait 2\nshow\n" + guide +
                "click ui_blind_box_buy m_SpriteClose\nwait 1\nclick ui_blind_box m_SpriteBtnClose\nwait 1\n" +
                "click ui_world_up_button m_BtnBlindBox\nwait 2\nshow\nclick ui_blind_box m_MallGuideBotton\nwait 1\nshow\n");
            string[] shows = run.Output.Split("> show");
            // t_novice_guide_premium system 1: the mall's two steps, a tap each, then the buy window's own (module 2).
            Assert.Contains("label m_labelContent: Pick a series on the billboard", shows[1]);
            Assert.Contains("label m_labelContent: Your boxes wait in the cabinet", shows[2]);
            Assert.Contains("label m_labelContent: Choose the styles you like, then buy", shows[3]);
            // A second visit shows no hint (once per role); the hint button shows the mall's again.
            Assert.DoesNotContain("window ui_optional_novice_guide", shows[4]);
            Assert.Contains("label m_labelContent: Pick a series on the billboard", shows[5]);
        }
        [Fact]
        public void StarSign_ClothesUpgrade_TwoShoesLackChartItems_OneIsMade()
        {
            const string synthesis = "click ui_synthesis ";
            var run = Run("click ui_world m_BRBtnCtrl/m_BtnConstellation\nwait 2\nclick ui_constellation m_btnOpenClothesUpgrade\nwait 3\nshow\n" +
                "click ui_constellation m_clothUpgrade/m_gridCardsParent/m_cardTemplate\nwait 1\n" +
                "click ui_constellation m_clothUpgrade/m_gridCardsParent/m_cardTemplate/m_gridClothesParent/m_clothButton\nwait 2\n" +
                synthesis + "m_BtnAddOne\nshow\n" + synthesis + "m_BtnSynthesis\nwait 1\n" +
                synthesis + "m_BtnSubOne\n" + synthesis + "m_BtnSynthesis\nwait 2\nshow\n");
            string[] shows = run.Output.Split("> show");
            // t_star_synthetise: sign 2's first card holds its shoes (formula 2).
            Assert.Contains("label m_clothUpgrade/m_gridCardsParent/m_cardTemplate/m_labelTitle: Sign2套装", shows[1]);
            Assert.Contains("m_clothButton/m_name: " + Localization.Get("鞋子"), shows[1]);
            // Two need 100 chart items and the bag holds 60: the button is greyed, nothing is sent.
            Assert.Contains("label itemsGroup0.needItems0/m_LabelNumb: [ff4d83]60/100[-]", shows[2]);
            Assert.Contains("not active: ui_synthesis m_BtnSynthesis", run.Output);
            Assert.Single(run.Received, "MSG_C2S_Item_Synthesize");
            // One made for 50 and 100 gold: 10 chart items left, the shoes given.
            Assert.DoesNotContain("window ui_constellation ", shows[3]);
            Assert.Equal("[ff4d83]10/50[-]", run.Text("ui_synthesis", "itemsGroup0.needItems0/m_LabelNumb"));
            run.AssertShown("ui_item_reward");
        }
        [Fact]
        public void BlindBox_ALittleLuckyHintNamesTheBoxsStyle_ASuperOneLacksLuck()
        {
            const string buy = "click ui_blind_box_buy ";
            var run = Run("click ui_world_up_button m_BtnBlindBox\nwait 2\nclick ui_blind_box m_BillboardCtrl/centerOnChild/00\nwait 2\n" +
                buy + "m_SpriteLittleLuck\n" + buy + "m_WrapContentHelp/0/m_ArryGoods0\nwait 1\nshow\nclick UI_MessageBoxWnd m_BtnOK\nwait 2\n" +
                buy + "m_SpriteCloseMask\n" + buy + "m_SpriteSuperLucky\n" + buy + "m_WrapContentHelp/0/m_ArryGoods1\nwait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\nwait 1\nshow\n");
            // t_system_config 191: a little hint takes 1 of the bag's 3 luck (item 509).
            Assert.Contains("label m_LabelLuckyValue: [FFF8AFFF]当前幸运值[-]:[73FFD6FF] 3[-]", run.Output);
            Assert.Contains(string.Format(Localization.Get("小幸运提示将扣除[00BE86FF]{0}[-]点幸运值"), 1), run.Output);
            var frame = run.Server.Frames.Single(f => f.Key == "MSG_C2S_Blindbox_UseLucky").Value;
            Assert.Equal(1u, System.BitConverter.ToUInt32(frame, 0));
            // The series' two styles: one name, the box's own (the refresh's style 1).
            Assert.Equal("Style1", run.Text("ui_blind_box_buy", "m_WrapContentHelp/0/m_ArryGoods0.m_SmallTips0"));
            // A super hint takes 5 (t_system_config 192): refused, nothing more sent.
            Assert.Contains("tip: " + Localization.Get("您的幸运值不足,无法使用超Lucky"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_Blindbox_UseLucky");
        }
    }
}
