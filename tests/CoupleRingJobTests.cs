using Xunit;

namespace Game.Tests
{
    /// <summary>Couple jobs: the married couple's ring and its effects (couple.replies, church.replies).</summary>
    public class CoupleRingJobTests
    {
        [Fact]
        public void CoupleInfo_TheMarriedRingOpensTheRingWindow_ALockedEffectOnlyHinted_AnOpenOneWorn()
        {
            var run = new PlayerRun("world.replies", "couple.replies", "church.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\nwait 2\nclick ui_personal_info_new m_TagManager/m_TagArray1.m_Cell/1\nwait 2\n" +
                "click ui_personal_info_new m_UICoupleCtrl/m_coupleInfoRoot/m_addRing\nwait 3\n" +
                "click ui_church_ring m_BtnEffects\nwait 2\nshow\n" +
                "click ui_church_ring m_WrapContentHelpEffect/0/m_ArryGoods0/m_BtnGroup/m_BtnUse\n" +
                "click ui_church_ring m_WrapContentHelpEffect/0/m_ArryGoods0/m_BtnHint\nwait 1\nshow\nclick UI_MessageBoxWnd m_BtnOK\n" +
                "click ui_church_ring m_WrapContentHelpEffect/0/m_ArryGoods1/m_BtnGroup/m_BtnUse\nwait 2\n" +
                "click ui_church_ring m_WrapContentHelpEffect/0/m_ArryGoods1/m_BtnGroup/m_BtnUse\nwait 5\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // Married, the couple info's ring opens the ring window; its effects (t_marry_ring_effect), three a row.
            Assert.Equal("Stardust", run.Text("ui_church_ring", "m_WrapContentHelpEffect/0/m_ArryGoods0/m_LabelName"));
            Assert.Equal("Rosy Glow", run.Text("ui_church_ring", "m_WrapContentHelpEffect/0/m_ArryGoods1/m_LabelName"));
            // Stardust needs 99 stars (the couple has 0): it can't be worn, only its hint shows.
            Assert.Contains("not active: ui_church_ring m_WrapContentHelpEffect/0/m_ArryGoods0/m_BtnGroup/m_BtnUse", run.Output);
            Assert.Contains("伴侣双方的戒指星级总和>=99，自动激活", run.Output);
            // Rosy Glow worn once (effect 2); worn, its use button gives way to take-off.
            var worn = Assert.Single(run.Server.Frames, f => f.Key == "MSG_C2S_Ring_EquipEffect");
            Assert.Equal(2, worn.Value[0]);
            Assert.Contains("not active: ui_church_ring m_WrapContentHelpEffect/0/m_ArryGoods1/m_BtnGroup/m_BtnUse", run.Output);
        }

        [Fact]
        public void ChurchMap_AfterADivorceTheRingAsksToKeepItsLevel_ConsideredSendsNothing_ThenKept()
        {
            var run = new PlayerRun("world.replies", "couple.replies", "church.replies", "church-divorced.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Church/Sprite\nwait 2\nclick ui_church_map m_BtnRing\nwait 1\nshow\n" +
                "click ui_church_map m_RingMessageBox/m_BtnConsider\nwait 1\nclick ui_church_map m_RingMessageBox/m_BtnKeepLevel\nwait 1\n" +
                "click ui_church_map m_BtnRing\nwait 1\nclick ui_church_map m_RingMessageBox/m_BtnKeepLevel\nwait 5\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The divorce's date and partner; keeping ring 1's level costs 10 gems (t_marry_ring f_GemOfMaintain).
            Assert.Contains("  label m_RingMessageBox/m_LblContent: 2026-12-05，您与Partner解除了伴侣关系，您的戒指将重置为初始状态,可花钱保级", run.Output);
            Assert.Contains("  label m_RingMessageBox/m_LblKeepLevelCost: 10", run.Output);
            // Considered: the box closes, its keep button gone, nothing sent; asked again and kept: one request, then the ring window.
            Assert.Contains("not active: ui_church_map m_RingMessageBox/m_BtnKeepLevel", run.Output);
            var kept = Assert.Single(run.Server.Frames, f => f.Key == "MSG_C2S_Ring_KeepLevel");
            Assert.Equal(1, kept.Value[0]);
            run.AssertShown("ui_church_ring");
            Assert.DoesNotContain("m_RingMessageBox/m_LblKeepLevelCost", run.LastShow);
        }

        [Fact]
        public void ChurchMap_TheDiaryWithoutAPartnerRefused_ACoupleOpensItsEntries()
        {
            var single = new PlayerRun("world.replies", "wedding-single.replies");
            single.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Church/Sprite\nwait 2\nclick ui_church_map m_BtnDiary\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", single.Output);
            // No partner: the box says a partner is needed first and offers to look for one; no diary, nothing asked.
            Assert.Contains("  label m_LblLoveTreeContent: [505050]拥有情侣后才能使用此功能", single.Output);
            Assert.DoesNotContain("window ui_lover_diary ", single.Output);
            Assert.DoesNotContain("GET /api/v1/diary", string.Join("\n", single.Server.Received));
            var run = new PlayerRun("world.replies", "couple.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Church/Sprite\nwait 2\nclick ui_church_map m_BtnDiary\nwait 3\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // A couple: the diary opens over the church map with the web service's entries.
            run.AssertSent("GET /api/v1/diary/1/501");
            Assert.Equal("Our first dance", run.Text("ui_lover_diary", "scrollView/content/cell1/lblContent"));
        }
    }
}
