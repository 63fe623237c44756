using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Couple, wedding and baby house jobs, fourth pass: couple.replies, wedding.replies, church.replies.</summary>
    public class CoupleJobTests3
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
        public void BabyHouse_TheShop_OpensForTheBaby_BuyingAllWithNothingTriedOnRefused()
        {
            var run = new PlayerRun("world.replies", "couple.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/BabyHouse/Sprite\nwait 3\nclick ui_baby_house m_btnShop\nwait 2\nshow\n" +
                "click ui_baby_mall m_BtnBuyAll\nwait 1\n");
            // It threw: the prefab line gave its tag lists no length and its sort popup no choices; and
            // the one baby's hidden switch arrows took the window with them.
            Assert.DoesNotContain("Exception", run.Output);
            run.AssertSent("MSG_C2S_GetBabyBag");
            Assert.Equal("[ff458b]Bean[-]", run.Text("ui_baby_mall", "m_labelName"));
            Assert.Equal("价格由低到高", run.Text("ui_baby_mall", "mallFiltrateCtrl/cellRoot/6"));
            Assert.Contains("tip: 您已拥有全部所穿服饰！", run.Output);
            run.AssertNotSent("MSG_C2S_Mall_Buy");
        }
    }
}
