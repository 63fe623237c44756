using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>More profile-group jobs (the pregnancy steps), through the boot.</summary>
    public class ProfileJobTests12
    {
        [Fact]
        public void BabyEmbryo_TheBoyCardUsed_AtTheMostRefused_SpedUpWithGems_ThenBorn()
        {
            const string Card = "ui_baby_change_sex m_grid/m_objItem/m_btnUse";
            var run = new PlayerRun("world.replies", "couple.replies", "baby-embryo.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/BabyHouse/Sprite\nwait 3\nclick ui_baby_house m_btnBedName\nwait 2\n" +
                "click ui_baby_embryo m_btnChangeSex\nwait 2\nshow\n" +
                "click " + Card + "\nwait 2\nshow\nclick " + Card + "\nwait 1\nclick ui_baby_change_sex m_btnClose\nwait 1\n" +
                "click ui_baby_embryo m_btnSpeedUp\nwait 1\nshow\nclick UI_MessageBoxWnd m_BtnOK\nwait 3\n" +
                "click ui_baby_embryo m_btnBorn\nwait 1\nclick UI_MessageBoxWnd m_BtnOK\nwait 3\nshow\n");
            var shows = run.Output.Split("> show");
            Assert.Contains("label m_labelRateBoy: 90%", shows[1]);
            Assert.Contains("label m_grid/m_objItem/m_count: x1", shows[1]);
            Assert.Contains("label m_labelRateBoy: 100%", shows[2]);
            Assert.Contains("tip: " + Localization.Get("男孩出生概率已达最大"), run.Output);
            Assert.Equal(1, run.Received.Count(r => r == "MSG_C2S_BabyBreedSex"));
            Assert.Contains(string.Format(Localization.Get("消耗{0}钻加速，可立即完成孕育。是否加速？"), 20), shows[3]);
            Assert.Contains("tip: " + Localization.Get("宝宝孕育完成"), run.Output);
            run.AssertSent("MSG_C2S_BabyBreedSpeed");
            run.AssertSent("MSG_C2S_BabyBorn");
            Assert.Contains(Localization.Get("宝宝出生了，是一个男孩"), shows[4]);
            Assert.DoesNotContain("ui_baby_embryo", shows[4]);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void BabyView_RefusedWhileTheSpiritsUnionIsUsed_ThenTheCarriedChildsViewIsTakenAndLeft()
        {
            var run = new PlayerRun("world.replies", "spirits.replies", "spirit-skill.replies", "baby-view.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnSprite\nwait 1\nclick ui_world m_BRBtnCtrl/m_BtnSpiritCity\nwait 5\n" +
                "click ui_room_common btnSpiritSpr\nwait 1\nclick ui_room_common btnSpiritSkill0\nwait 2\n" +
                "click ui_room_common btnBabyView\nwait 1\n" +
                "click ui_room_common btnSpiritSpr\nwait 1\nclick ui_room_common btnSpiritSkill0\nwait 2\n" +
                "click ui_room_common btnBabyView\nwait 3\nshow\nclick ui_room_common btnBabyView\nwait 3\nshow\n");
            var shows = run.Output.Split("> show");
            Assert.Contains("tip: " + Localization.Get("请先取消已使用的精灵技能!"), run.Output);
            Assert.Equal(2, run.Received.Count(r => r == "MSG_C2S_ChangeBabyView"));
            Assert.Contains("label btnBabyView/Label: " + Localization.Get("成人视角"), shows[1]);
            Assert.Contains("label btnBabyView/Label: " + Localization.Get("宝宝视角"), shows[2]);
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
