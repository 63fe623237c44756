/*
 * Scripts the baby embryo's gender card, speed-up and birth, the spirit city's baby view, the star
 * avenue's rank and star-light pass, and the yacht party room's copter and firework, each as one
 * PlayerRun against its reply files. Most tests split the output on the show marker so each
 * checkpoint can be checked by index. Segment 0 is everything before the first show, and segment n
 * runs from the nth show to the next one, so it also holds the output of the steps after that
 * dump. Request counts prove that refused steps send nothing.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Profile-group jobs (the pregnancy steps, the star avenue's rank, the yacht's copter and firework), through the boot.</summary>
    public class PregnancyAndYachtJobTests
    {
        [Fact]
        public void BabyEmbryo_TheBoyCardUsed_AtTheMostRefused_SpedUpWithGems_ThenBorn()
        {
            // The first item's use button in the gender-change window; the script clicks it twice,
            // once to raise the boy rate and once after the rate is already at its cap.
            const string Card = "ui_baby_change_sex m_grid/m_objItem/m_btnUse";
            var run = new PlayerRun("world.replies", "couple.replies", "baby-embryo.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/BabyHouse/Sprite\nwait 3\nclick ui_baby_house m_btnBedName\nwait 2\n" +
                "click ui_baby_embryo m_btnChangeSex\nwait 2\nshow\n" +
                "click " + Card + "\nwait 2\nshow\nclick " + Card + "\nwait 1\nclick ui_baby_change_sex m_btnClose\nwait 1\n" +
                "click ui_baby_embryo m_btnSpeedUp\nwait 1\nshow\nclick UI_MessageBoxWnd m_BtnOK\nwait 3\n" +
                "click ui_baby_embryo m_btnBorn\nwait 1\nclick UI_MessageBoxWnd m_BtnOK\nwait 3\nshow\n");
            // With four shows in the script, shows[1] to shows[4] are the four dumps in order: the
            // card window, after the first card, during the speed-up confirmation, and after the
            // birth.
            var shows = run.Output.Split("> show");
            // The rate moves from 90% to 100% with the single card (count x1), so the second click
            // meets the cap.
            Assert.Contains("label m_labelRateBoy: 90%", shows[1]);
            Assert.Contains("label m_grid/m_objItem/m_count: x1", shows[1]);
            Assert.Contains("label m_labelRateBoy: 100%", shows[2]);
            Assert.Contains("tip: " + Localization.Get("男孩出生概率已达最大"), run.Output);
            // Exactly one breed-sex request: the click at 100% only gives the cap tip and sends
            // nothing.
            Assert.Equal(1, run.Received.Count(r => r == "MSG_C2S_BabyBreedSex"));
            // The confirmation text is formatted with 20 gems and checked in the third dump, taken
            // while that message box was open.
            Assert.Contains(string.Format(Localization.Get("消耗{0}钻加速，可立即完成孕育。是否加速？"), 20), shows[3]);
            Assert.Contains("tip: " + Localization.Get("宝宝孕育完成"), run.Output);
            run.AssertSent("MSG_C2S_BabyBreedSpeed");
            run.AssertSent("MSG_C2S_BabyBorn");
            Assert.Contains(Localization.Get("宝宝出生了，是一个男孩"), shows[4]);
            // After the birth the embryo window no longer appears in the last dump.
            Assert.DoesNotContain("ui_baby_embryo", shows[4]);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void BabyView_RefusedWhileTheSpiritsUnionIsUsed_ThenTheCarriedChildsViewIsTakenAndLeft()
        {
            var run = new PlayerRun("world.replies", "spirits.replies", "spirit-skill.replies", "baby-view.replies");
            // The spirit skill is used and baby view is tried, which is refused; the second
            // spirit-button and skill clicks undo the skill, after which baby view is entered and
            // then left.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnSprite\nwait 1\nclick ui_world m_BRBtnCtrl/m_BtnSpiritCity\nwait 5\n" +
                "click ui_room_common btnSpiritSpr\nwait 1\nclick ui_room_common btnSpiritSkill0\nwait 2\n" +
                "click ui_room_common btnBabyView\nwait 1\n" +
                "click ui_room_common btnSpiritSpr\nwait 1\nclick ui_room_common btnSpiritSkill0\nwait 2\n" +
                "click ui_room_common btnBabyView\nwait 3\nshow\nclick ui_room_common btnBabyView\nwait 3\nshow\n");
            var shows = run.Output.Split("> show");
            Assert.Contains("tip: " + Localization.Get("请先取消已使用的精灵技能!"), run.Output);
            // Two view requests, for entering and leaving; the refused attempt sends none.
            Assert.Equal(2, run.Received.Count(r => r == "MSG_C2S_ChangeBabyView"));
            // The button's label switches to the other view's name while the child's view is on,
            // and back after leaving it.
            Assert.Contains("label btnBabyView/Label: " + Localization.Get("成人视角"), shows[1]);
            Assert.Contains("label btnBabyView/Label: " + Localization.Get("宝宝视角"), shows[2]);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void StarAvenue_TheRankShowsRoseFirst_TheShownRowSendsNothing_TheStarLightPassIsCheckedAndStaysUnpaid()
        {
            // Row prefix for the rank list; rows 0 and 1 each get their play-info button clicked.
            const string Row = "click ui_star_light m_RaningCtrl/contentHelper/";
            var run = new PlayerRun("world.replies", "profile.replies", "star-avenue.replies", "star-avenue-rank.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_up_button m_BtnStarLight\nwait 2\nclick ui_star_light m_StarLightTagManager/m_TagArray3.m_Cell/3\nwait 3\nshow\n" +
                Row + "0/m_BtnPlayInfo\nwait 1\n" + Row + "1/m_BtnPlayInfo\nwait 2\n" +
                "click ui_star_light m_BtnRecharge\nwait 2\nshow\nclick ui_star_light_vip m_BtnRechargeVIP\nwait 3\nshow\n");
            var shows = run.Output.Split("> show");
            // The role is ranked 2, Rose fills row 0 with 900 star-light exp, and row 1 shows
            // NO.2.
            Assert.Contains("label m_RaningCtrl/m_LabelMyRank: 2", shows[1]);
            Assert.Contains("label m_RaningCtrl/contentHelper/0/m_LabelName: Rose", shows[1]);
            Assert.Contains("label m_RaningCtrl/contentHelper/0/m_LabelExp: " + string.Format(Localization.Get("星光经验:{0}"), 900), shows[1]);
            Assert.Contains("label m_RaningCtrl/contentHelper/1/m_LabelRank: NO.2", shows[1]);
            // The tab shows Rose's card; her row, already shown, sends nothing; the role's row asks for its card.
            Assert.Equal(2, run.Received.Count(r => r == "MSG_C2S_GetRoleInfo"));
            Assert.Contains("label m_LabelVipPrice: " + string.Format(Localization.Get("{0}激活"), "68.00"), shows[2]);
            // One charge check, carrying charge id 4502, is sent for the pass priced at 68.00.
            Assert.Equal(1, run.Received.Count(r => r == "MSG_ACCOUNT_C2S_CheckCharge"));
            Assert.Contains("chargeId 4502", run.Output);
            // The gem count still reads 300 after the VIP button, so the pass stayed unpaid.
            Assert.Contains("m_Label_Gem: 300", shows[3]);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void YachtCopter_FromItsPilot_TheRoleFlies_ASecondFlightWithinTheMinuteIsRefused()
        {
            // Taps the camera controller at screen point 1120,300, where the pilot stands; the
            // script uses it twice, before each flight attempt.
            const string Pilot = "click ui_yacht_partyroom cameraOperationController 1120 300\nwait 1\n";
            var run = new PlayerRun("world.replies", "home.replies", "yacht-copter.replies");
            // Tag 2 and quick join put the role on the yacht; the pilot is tapped and function 9
            // chosen, then she is tapped again and the same function tried a few seconds later.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DanceHall/Sprite\nwait 2\nclick ui_select_room tagManager/m_TagArray2.m_Cell/2\nwait 2\n" +
                "click ui_select_room m_QuickJoin\nwait 6\n" + Pilot + "show\nclick ui_npc_dialog m_grid/9\nwait 3\n" +
                Pilot + "click ui_npc_dialog m_grid/9\nwait 1\n");
            // The pilot (t_world_npc 302) stands 1.5 m to the role's other side: tapped, she offers the copter (function 9).
            Assert.Equal("Pilot", run.Text("ui_npc_dialog", "m_labelNPCName"));
            Assert.Equal("Copter", run.Text("ui_npc_dialog", "m_grid/9/_@Label"));
            // Only the first flight sends its request; the second is refused locally.
            Assert.Equal(1, run.Received.Count(r => r == "MSG_C2S_PartyFly"));
            // The pattern 5[0-9] accepts any countdown from 50 to 59 seconds, since the exact
            // value depends on how much time passed between the two flights.
            Assert.Matches("tip: " + string.Format(Localization.Get("距离下次乘坐倒计时{0}秒"), "5[0-9]"), run.Output);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void YachtFirework_TappedAndLit_TapsDuringTheCameraSweepSendNothing()
        {
            // Taps the camera controller at 450,20, on the firework; sent twice, one second apart,
            // the second landing during the camera sweep.
            const string Tap = "click ui_yacht_partyroom cameraOperationController 450 20\n";
            var run = new PlayerRun("world.replies", "home.replies", "yacht-copter.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DanceHall/Sprite\nwait 2\nclick ui_select_room tagManager/m_TagArray2.m_Cell/2\nwait 2\n" +
                "click ui_select_room m_QuickJoin\nwait 6\n" + Tap + "wait 1\n" + Tap + "wait 10\nshow\n");
            // The firework at point 0 (t_world_firework 1, 0.75 m from the role) is lit: point 0 sent, once.
            Assert.Equal(new byte[] { 0, 0 }, run.Server.Frames.Single(f => f.Key == "MSG_C2S_WorldTour_LightFirework").Value);
            // After the ten-second wait the party room is still the shown window.
            run.AssertShown("ui_yacht_partyroom");
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
