using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The spirit city's catch games and the magic array's unlock (profile group), through the boot with PlayerRun.</summary>
    public class ProfileSpiritJobTests
    {
        const string EnterSpiritCity =
            "click ui_world m_BRBtnCtrl/m_BtnSprite\nwait 1\nclick ui_world m_BRBtnCtrl/m_BtnSpiritCity\nwait 5\n";

        [Fact]
        public void SpiritCatchTest_ATapInTheCountdownSendsNothing_TheZoneHitOpensTheBox()
        {
            var run = new PlayerRun("world.replies", "spirits.replies", "spirit-test.replies");
            run.Run(PlayerRun.EnterWorld + EnterSpiritCity +
                "click ui_spirit m_CatchBtn/m_Tex_Head\nwait 1\nclick ui_spirit_game_help btnOk\nwait 2\n" +
                // the pointer waits for the 3-2-1 countdown: this tap is too early
                "click ui_spirit_catch_new m_Btn_Catch\nwait 6\n" +
                "click ui_spirit_catch_new m_Btn_Catch\nwait 6\nshow\n" +
                "click ui_spirit_catch_new m_Obj_ResClick\nwait 3\n" +
                "click ui_spirit_ordeal_reward 1\nwait 3\nshow\n" +
                "click ui_item_reward m_Bg\nwait 2\nshow\n");
            string[] shows = run.Output.Split("> show");
            Assert.Contains("label m_Label_PerfectTip: " + Localization.Get("成功率") + "100%", shows[1]);
            Assert.Single(run.Received, "MSG_C2S_Sprite_NewDoTest");
            Assert.Single(run.Received, "MSG_C2S_Sprite_NewDoTestOpenBox");
            // The chest's reward: Luna's 3 shards; closing it ends the catch.
            Assert.Contains("window ui_item_reward ", shows[2]);
            Assert.Contains("m_countLabel: 3", shows[2]);
            run.AssertSent("MSG_C2S_Sprite_EndCatching");
            Assert.DoesNotContain("window ui_spirit_catch_new ", run.LastShow);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void SpiritDestinyWheel_TheAngelsFreeBoxRewards_ASecondBoxBeyondThePurseIsRefused()
        {
            var run = new PlayerRun("world.replies", "spirits.replies", "spirit-destiny.replies");
            run.Run(PlayerRun.EnterWorld + EnterSpiritCity +
                "click ui_spirit m_CatchBtn/m_Tex_Head\nwait 1\nclick ui_spirit_game_help btnOk\nwait 2\n" +
                "click ui_spirit_whell_fortune btnStart\nwait 8\nshow\n" +
                "click ui_spirit_whell_fortune UI_Spirit_OpenAngleBox/1\nwait 2\nshow\n" +
                "click ui_item_reward m_Bg\nwait 1\n" +
                // the next box costs 5000 spirit stones (t_sundry 23): none owned, 500 gems short of the 300 held
                "click ui_spirit_whell_fortune UI_Spirit_OpenAngleBox/2\nwait 1\nclick ui_spirit_consume_tips btnOk\nwait 1\nshow\n" +
                "click UI_MessageBoxWnd m_BtnOK\nwait 1\nclick ui_spirit_whell_fortune btnClose\nwait 1\nshow\n");
            string[] shows = run.Output.Split("> show");
            // The wheel stopped on an angel: three boxes, the first free (t_system_config 81: two paid).
            Assert.Contains("label UI_Spirit_OpenAngleBox/lblLeftCountTips: 还可开箱[00ff00]3[-]次，本次开箱免费", shows[1]);
            Assert.Contains("window ui_item_reward ", shows[2]);
            Assert.Contains("m_countLabel: 2", shows[2]);
            Assert.Contains("label m_Content: [3C7ACF]" + Localization.Get("货币不足!") + "[-]", shows[3]);
            Assert.Single(run.Received, "MSG_C2S_Sprite_DestinyRandom");
            Assert.Single(run.Received, "MSG_C2S_Sprite_DestinyOpenBox");
            run.AssertSent("MSG_C2S_Sprite_EndCatching");
            Assert.DoesNotContain("window ui_spirit_whell_fortune ", run.LastShow);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void SpiritDestinyWheel_AfterTheFreeBox_TheTipShowsTheBoxesLeftAndTheNextPrice()
        {
            var run = new PlayerRun("world.replies", "spirits.replies", "spirit-destiny.replies");
            run.Run(PlayerRun.EnterWorld + EnterSpiritCity +
                "click ui_spirit m_CatchBtn/m_Tex_Head\nwait 1\nclick ui_spirit_game_help btnOk\nwait 2\n" +
                "click ui_spirit_whell_fortune btnStart\nwait 8\nclick ui_spirit_whell_fortune UI_Spirit_OpenAngleBox/1\nwait 2\nshow\n");
            // Two boxes left, the next for 5000 spirit stones (t_sundry 23).
            Assert.Contains("label UI_Spirit_OpenAngleBox/lblLeftCountTips: 还可开箱[00ff00]2[-]次，本次开箱[00ff00]5000[-]", run.LastShow);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void MagicArrayUnlock_SlotOneForItsGems_SlotTwoBeyondThemRefused()
        {
            var run = new PlayerRun("world.replies", "spirits.replies", "spirit-unlock.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnSprite\nwait 1\nclick ui_world m_BRBtnCtrl/m_BtnArrayDeployment\nwait 2\n" +
                "click ui_spirit_magic_array btnLaunch\nwait 8\nclick ui_spirit_magic_array rewardWnd/btnOK\nwait 1\n" +
                // slot 1 (t_system_config 69: one slot free, t_sundry 16: then 100, then 400 gems)
                "click ui_spirit_magic_array txModel 640 360\nwait 1\nshow\n" +
                "click UI_MessageBoxWnd m_BtnOK\nwait 2\nshow\n" +
                // slot 2: 400 gems, 200 left
                "click ui_spirit_magic_array txModel 890 360\nwait 1\nshow\n" +
                "click UI_MessageBoxWnd m_BtnOK\nwait 2\nshow\n");
            string[] shows = run.Output.Split("> show");
            Assert.Contains("label m_Content: [3C7ACF]" + string.Format(Localization.Get("解锁该阵眼需要消耗{0}钻石，是否确定解锁？"), 100) + "[-]", shows[1]);
            Assert.Contains("label panel_1/UI_CommonCurrency/m_Label_Gem: 200", shows[2]);
            Assert.Contains("label m_Content: [3C7ACF]" + string.Format(Localization.Get("解锁该阵眼需要消耗{0}钻石，是否确定解锁？"), 400) + "[-]", shows[3]);
            // Too few gems: the recharge tips instead, and only slot 1's unlock was sent.
            Assert.Contains("window ui_rechrage_tips ", shows[4]);
            byte[] body = run.Server.Frames.Single(f => f.Key == "MSG_C2S_Sprite_MagicArrayUnlock").Value;
            Assert.Equal(1, body[0]);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void SpiritCityGathering_AHerbOutOfReachWalksThere_ThenItsGatherRewards()
        {
            var run = new PlayerRun("world.replies", "spirits.replies", "spirit-gather.replies");
            run.Run(PlayerRun.EnterWorld + EnterSpiritCity +
                // the camera turned to see the herb (at the origin) past the role (5 away)
                "drag ui_spirit TouchArea 500 0\nwait 2\n" +
                "click ui_spirit TouchArea 961 311\nwait 8\n" +
                "click ui_spirit TouchArea 775 197\nwait 7\nshow\n" +
                "click ui_item_reward m_Bg\nwait 1\n");
            string[] shows = run.Output.Split("> show");
            // Out of reach the tap walks the role to the herb and gathers nothing; beside it the gather runs.
            var sent = run.Received.ToList();
            Assert.InRange(sent.IndexOf("MSG_C2S_PlayerMoveTo"), 0, sent.IndexOf("MSG_C2S_SpriteGather") - 1);
            Assert.Single(run.Received, "MSG_C2S_SpriteGather");
            // After the harvest's action the end: 2 spirit exp items, today's count.
            Assert.Single(run.Received, "MSG_C2S_EndGather");
            Assert.Contains("window ui_item_reward ", shows[1]);
            Assert.Contains("m_countLabel: 2", shows[1]);
            Assert.Contains("tip: " + string.Format(Localization.Get("今日已采集 {0}/{1}"), 1, 5), run.Output);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void SpiritSportsMeeting_TheBetDoubled_ATripleBeyondTheGoldRefused_TheRaceRunsToItsReward()
        {
            var run = new PlayerRun("world.replies", "spirits.replies", "spirit-sports.replies");
            run.Run(PlayerRun.EnterWorld + EnterSpiritCity +
                "click ui_spirit m_CatchBtn/m_Tex_Head\nwait 1\nclick ui_spirit_game_help btnOk\nwait 3\n" +
                // t_spirit_catch_drop 102: twice for 500 gold, three times for 6000 (5000 held)
                "click ui_spirit_sports btnDoubleReward\nwait 1\nclick UI_MessageBoxWnd m_BtnOK\nwait 2\nshow\n" +
                "click ui_spirit_sports btnDoubleReward\nwait 1\nclick UI_MessageBoxWnd m_BtnOK\nwait 1\n" +
                "click ui_spirit_sports btnChoose1\nwait 8\nshow\n" +
                "click ui_item_reward m_Bg\nwait 2\nshow\n");
            string[] shows = run.Output.Split("> show");
            Assert.Contains("label lblCurrentRewardRatio: " + Localization.Get("二倍"), shows[1]);
            Assert.Contains("label lblrewardLevelUpPrices: 6000", shows[1]);
            Assert.Contains("tip: " + Localization.Get("货币不足!"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_Sprite_SportsBetting");
            // The pick starts the race: its countdown, the runners run (the animator's running state)
            // and the first home gives the reward, 4 Luna shards; no race left, its close ends the catch.
            Assert.Single(run.Received, "MSG_C2S_Sprite_DoSportsMeeting");
            Assert.Contains("DoSportsMeeting Level:0, leftCount:0", run.Output);
            Assert.Contains("window ui_item_reward ", shows[2]);
            Assert.Contains("m_countLabel: 4", shows[2]);
            run.AssertSent("MSG_C2S_Sprite_EndCatching");
            Assert.DoesNotContain("window ui_spirit_sports ", run.LastShow);
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
