using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Couple and baby house jobs: the love declaration, the couple info's pose, search and ring, the baby house's shop
    /// (couple.replies).</summary>
    public class CoupleInfoAndBabyShopJobTests
    {
        [Fact]
        public void LoveDeclaration_ASensitiveWordRefused_TheNewOneSentOnce()
        {
            const string input = "ui_personal_info_new m_UICoupleCtrl/m_coupleInfoRoot/m_inputLoveDeclaration1";
            var run = new PlayerRun("world.replies", "couple.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\nwait 2\nclick ui_personal_info_new m_TagManager/m_TagArray1.m_Cell/1\nwait 2\nshow\n" +
                "type " + input + " badword here\nsubmit " + input + "\nwait 1\n" +
                "type " + input + " Always yours\nsubmit " + input + "\nwait 2\n" +
                "submit " + input + "\nwait 1\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The couple tab: the partner's declaration, and the own one's default text (none stored).
            Assert.Contains("m_labelLoveDeclaration2: Dance with me", run.Output);
            Assert.Contains("m_inputLoveDeclaration1: 请接受我舞蹈的邀请，让我的心跳离你更近……", run.Output);
            // A sensitive word is refused; the new text goes once (the unchanged one is not sent again).
            Assert.Contains("tip: 含有敏感词：badword", run.Output);
            Assert.Single(run.Received, r => r == "MSG_C2S_ChangeLoveDeclaration");
            Assert.Equal("Always yours", run.Text("ui_personal_info_new", "m_UICoupleCtrl/m_coupleInfoRoot/m_inputLoveDeclaration1"));
        }
            [Fact]
        public void CoupleInfo_APoseInUseThenStopped_ASearchWithNoMatchRefused_TheRingLeadsToTheLobby()
        {
            var run = new PlayerRun("world.replies", "couple.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\nwait 2\nclick ui_personal_info_new m_TagManager/m_TagArray1.m_Cell/1\nwait 2\n" +
                "click ui_personal_info_new m_UICoupleCtrl/m_coupleInfoRoot/m_selectAnim\nwait 2\nshow\n" +
                "type ui_select_couple_posture m_InputSearch Tango\nclick ui_select_couple_posture m_BtnSearch\nwait 1\nshow\n" +
                "click UI_MessageBoxWnd m_BtnOK\nclick ui_select_couple_posture btnSearchClear\nwait 1\n" +
                "click ui_select_couple_posture m_grid/m_postureTemp/m_btnUse\nwait 2\n" +
                "click ui_select_couple_posture m_grid/m_postureTemp/m_btnUse\n" +
                "click ui_select_couple_posture m_grid/m_postureTemp/m_btnStop\nwait 2\n" +
                "click ui_personal_info_new m_UICoupleCtrl/m_coupleInfoRoot/m_addRing\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The owned pose (t_animation_card 6002, its t_item name) with its days left.
            Assert.Contains("label m_grid/m_postureTemp/m_labelName: Waltz pose", run.Output);
            Assert.Contains("label m_grid/m_postureTemp/m_labelTime: 2天", run.Output);
            // A name that no pose has is refused with a message, nothing sent.
            Assert.Contains("m_Content: [3C7ACF]对不起，没有搜索到您想要的物品。[-]", run.Output);
            // In use, the pose offers stop instead of use; use, then stop, each sent once.
            Assert.Contains("not active: ui_select_couple_posture m_grid/m_postureTemp/m_btnUse", run.Output);
            Assert.Equal(2, run.Received.Count(r => r == "GameMsg_C2S_CoupleAction_ChangeState"));
            // Not married: the ring button leads to the wedding lobby.
            run.AssertShown("ui_marry_lobby");
            Assert.Equal("Partner", run.Text("ui_marry_lobby", "lblPartnerName"));
        }

        [Fact]
        public void BabyHouse_TheShop_ListsTheBabyGoods_TheTriedOnBought_OneBeyondTheGoldRefused()
        {
            const string cell = "m_WrapContentHelp/{0}/m_ArryGoods0";
            var run = new PlayerRun("world.replies", "couple.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/BabyHouse/Sprite\nwait 3\nclick ui_baby_house m_btnShop\nwait 2\nshow\n" +
                "click ui_baby_mall m_BtnBuyAll\nwait 1\n" +
                "click ui_baby_mall mallTagPos/clothingTagManager/m_TagArray1.m_Cell/1\nwait 1\nshow\n" +
                "click ui_baby_mall mallTagPos/tagManager/m_TagArray3.m_Cell/3\nwait 1\n" +
                "click ui_baby_mall mallTagPos/propsTagManager/m_TagArray0.m_Cell/0\nwait 1\nshow\n" +
                "click ui_baby_mall mallTagPos/propsTagManager/m_TagArray1.m_Cell/1\nwait 1\nshow\n" +
                "click ui_baby_mall mallTagPos/propsTagManager/m_TagArray2.m_Cell/2\nwait 1\nshow\n" +
                "click ui_baby_mall mallTagPos/tagManager/m_TagArray1.m_Cell/1\nwait 1\n" +
                "click ui_baby_mall " + string.Format(cell, 2) + "\nclick ui_baby_mall m_BtnBuyAll\nwait 1\n" +
                "click ui_shopping_cart btnConfirm\nwait 1\nclick UI_MessageBoxWnd m_BtnOK\nwait 1\nshow\n" +
                "click ui_shopping_cart btnClose\nwait 1\n" +
                "click ui_baby_mall " + string.Format(cell, 2) + "\nclick ui_baby_mall " + string.Format(cell, 1) + "\n" +
                "click ui_baby_mall m_BtnBuyAll\nwait 1\n" +
                "click ui_shopping_cart btnConfirm\nwait 1\nclick UI_MessageBoxWnd m_BtnOK\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The boy's default clothes (t_item 1010000...1019000) resolve.
            Assert.DoesNotContain("not find", run.Output);
            run.AssertSent("MSG_C2S_GetBabyBag");
            string[] shows = run.Output.Split("> show");
            // It opens on the clothing (the baby goods of the world entry's Mall_Sync, for the boy Bean).
            Assert.Contains("[ff458b]Bean[-]", shows[1]);
            Assert.Contains("label mallFiltrateCtrl/cellRoot/6: 价格由低到高", shows[1]);
            foreach (string goods in new[] { "Curly Locks", "Duck Romper", "Velvet Overalls" })
                Assert.Contains("m_ArryGoods0/m_LabelName: " + goods, shows[1]);
            // Nothing tried on: buying all is refused.
            Assert.Contains("tip: 您已拥有全部所穿服饰！", shows[1]);
            // The coat tab; the props' baby tabs (food, toys, hygiene), each with its own goods.
            string[] tabs = { "Duck Romper", "Rice Ball", "Rattle", "Bubble Bath" };
            for (int i = 0; i < tabs.Length; i++)
            {
                Assert.Contains(string.Format(cell, 0) + "/m_LabelName: " + tabs[i], shows[i + 2]);
                Assert.DoesNotContain(string.Format(cell, 1) + "/m_LabelName", shows[i + 2]);
            }
            // The overalls (9000) beyond the 5000 gold: the cart's OK sends nothing, the cart stays.
            Assert.Contains("m_WrapContentHelp/0/m_LabelName: Velvet Overalls", shows[6]);
            Assert.Contains("label m_LabelTotalGold: 9000", shows[6]);
            // The romper tried on instead and bought once (1200 gold), then put on the baby.
            Assert.Single(run.Received, "MSG_C2S_Mall_Buy");
            run.AssertSent("MSG_C2S_UpdateBabyCloth");
            Assert.Equal("3800", run.Text("ui_baby_mall", "Panel15/UI_CommonCurrency/m_Label_Gold"));
        }
    }
}
