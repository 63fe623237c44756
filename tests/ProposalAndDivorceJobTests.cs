/*
 * Scripts couple actions from the personal-info screen: breaking up and then proposing with a love
 * letter, the diary's make-up check-in, and a divorce guarded by a typed code. The break-up and
 * divorce tests each run twice. A probe run types a wrong code so the code label is printed, and
 * its text is read. A fresh run repeats the same steps and then types that code, so the tests rely
 * on two runs with the same reply files showing the same code.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Couple jobs: the proposal's love letter, the diary's make-up check-in and the divorce (couple.replies, church.replies).</summary>
    public class ProposalAndDivorceJobTests
    {
        [Fact]
        public void Propose_FromTheSinglesList_ALoveLetter_AnEmptyLetterRefused()
        {
            // Ends with the wrong code XXXX and a show, so the probe's output holds the refusal
            // and the code label.
            const string breakUp = PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\nwait 2\n" +
                "click ui_personal_info_new m_UICoupleCtrl/m_coupleInfoRoot/m_breakUP\nwait 1\n" +
                "type ui_confirm_break_up m_input XXXX\nclick ui_confirm_break_up m_button\nshow\n";
            var probe = new PlayerRun("world.replies", "couple.replies");
            probe.Run(breakUp);
            // The label carries [b] bold markup, which is stripped so the typed input is the code
            // alone.
            string code = probe.Text("ui_confirm_break_up", "m_labelCode").Replace("[b]", "");
            var run = new PlayerRun("world.replies", "couple.replies");
            // With the break-up done, the singles list's first target is proposed to; the letter's
            // confirm is pressed empty first, then with text.
            run.Run(breakUp +
                "type ui_confirm_break_up m_input " + code + "\nclick ui_confirm_break_up m_button\nwait 2\n" +
                "click ui_personal_info_new m_UICoupleCtrl/m_searchCoupleRoot/m_btnSayLove\nwait 2\n" +
                "click ui_personal_info_new m_UICoupleCtrl/m_searchCoupleRoot/m_grid/m_targetTemp(Clone)/m_btnSayLove\nwait 1\nshow\n" +
                "click ui_express_love m_normalExpress\nwait 1\nclick ui_write_love_letter m_btnConfirm\nwait 1\n" +
                "type ui_write_love_letter m_input Will you be mine\nclick ui_write_love_letter m_btnConfirm\nwait 2\n");
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Equal("Stranger", run.Text("ui_personal_info_new", "m_UICoupleCtrl/m_searchCoupleRoot/m_grid/m_targetTemp(Clone)/m_labelName"));
            Assert.Equal("10", run.Text("ui_express_love", "m_labelPriceNormal"));
            // The empty letter is refused and nothing is sent; the written one goes once.
            Assert.Contains("tip: 内容不能为空", run.Output);
            // The single predicate match proves the empty letter sent nothing.
            Assert.Single(run.Received, r => r == "MSG_C2S_SendCoupleRequest");
            Assert.Contains("tip: 已成功向对方表白，耐心等待对方的回复哦", run.Output);
        }

        [Fact]
        public void Diary_MakeUpCheckIn_ACountPastTheMakeUpsLeftIsCutToThem()
        {
            var run = new PlayerRun("world.replies", "couple.replies");
            // The make-up window gets 5 typed, then is confirmed.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\nwait 2\n" +
                "click ui_personal_info_new m_UICoupleCtrl/m_coupleInfoRoot/m_Diary\nwait 2\n" +
                "click ui_lover_diary m_btnBuQian\nwait 1\n" +
                "type ui_lover_makeup_checkin InputCount 5\nwait 1\nshow\n" +
                "click ui_lover_makeup_checkin BtnOK\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // Two make-ups left: five typed is cut to two, at 20 diamonds each (t_sundry 29).
            Assert.Contains("  input InputCount: 2", run.Output);
            Assert.Contains("  label m_downTips: 40", run.Output);
            run.AssertSent("Msg_C2S_CoupleDiary_MakeUpCheckIn");
            // The diary's check-in day count is read after the make-up request's reply.
            Assert.Equal("6", run.Text("ui_lover_diary", "lblCheckinDays"));
        }
    
        [Fact]
        public void Divorce_AWrongCodeRefused_TheRightOneDivorces()
        {
            // Opens the divorce form and types the wrong code XXXX, then shows.
            const string ask = PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\nwait 2\n" +
                "click ui_personal_info_new m_UICoupleCtrl/m_coupleInfoRoot/m_breakUP\nwait 1\n" +
                "type ui_confirm_break_marriage m_input XXXX\nclick ui_confirm_break_marriage m_button\nshow\n";
            var probe = new PlayerRun("world.replies", "couple.replies", "church.replies");
            probe.Run(ask);
            // Unlike the break-up code, this label is used as printed.
            string code = probe.Text("ui_confirm_break_marriage", "m_labelCode");
            var run = new PlayerRun("world.replies", "couple.replies", "church.replies");
            run.Run(ask + "type ui_confirm_break_marriage m_input " + code + "\nclick ui_confirm_break_marriage m_button\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The price from t_system_config 100; a wrong code is refused and nothing sent, the right one asks once.
            Assert.Equal("100", probe.Text("ui_confirm_break_marriage", "lblPrices"));
            Assert.Contains("tip: 验证码不正确", probe.Output);
            Assert.DoesNotContain("MSG_C2S_ApplyForDivorce", probe.Received);
            // The right code in the fresh run sends exactly one divorce request.
            Assert.Single(run.Received, r => r == "MSG_C2S_ApplyForDivorce");
            // A null code label after the right code is taken as the form having closed.
            Assert.Null(run.Text("ui_confirm_break_marriage", "m_labelCode"));
        }
    }
}
