using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The Hawaii scene: its boxes, its dance seat, fishing and its NPC's parachute game
    /// (stubs/GameServer/world.replies, dance.replies, dance-taiko.replies, travel-hawaii.replies).</summary>
    public class HawaiiJobTests
    {
        const string EnterHawaii =
            "click ui_world_map UI_Panel/Names/Plane/Sprite\n" +
            "wait 2\n" +
            "click ui_travel_world m_grid/15003/Icon\n" +
            "wait 6\n";

        [Fact]
        public void HawaiiBox_TappedAndOpened_ItsReward_ATapWhileItOpensRefused()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "dance-taiko.replies", "travel-hawaii.replies");
            run.Run(PlayerRun.EnterWorld + EnterHawaii +
                "show\n" +
                "click ui_hawaii TouchArea 356 272\n" +
                "wait 0.5\n" +
                "click ui_hawaii TouchArea 356 272\n" +
                "wait 3\n" +
                "show\n");
            Assert.DoesNotContain("Exception", run.Output);
            string[] shows = run.Output.Split("> show");
            // Hawaii Beach (15003) is entered as a Hawaii room: its window lists the room's two roles.
            Assert.Contains("label m_CellContent/1/lblName: Ann", shows[1]);
            Assert.DoesNotContain("ui_item_reward", shows[1]);
            // A tap on the small box at point 0 opens it: point 0 sent, once. A tap while it opens (its point gone)
            // is refused with a tip; after its animation, t_world_firework 4's reward (a dance ticket).
            Assert.Equal(new byte[] { 0, 0 }, run.Server.Frames.Single(f => f.Key == "MSG_C2S_WorldTour_LightFirework").Value);
            Assert.Contains("tip: " + Localization.Get("该宝箱已被打开！"), run.Output);
            Assert.Contains("label m_Root/New Game Object/0/m_countLabel: 1", shows[2]);
        }

        [Fact]
        public void HawaiiDanceSeat_TakenOnHook_LeavingCancelledOnce_ThenLeft()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "dance-taiko.replies", "travel-hawaii.replies");
            run.Run(PlayerRun.EnterWorld + EnterHawaii +
                "click ui_hawaii btnDancing\n" +
                "wait 1\n" +
                "click ui_stage_setting stageParent/0\n" +
                "wait 5\n" +
                "show\n" +
                "click ui_dance_onhook btnClose\n" +
                "click UI_MessageBoxWnd m_BtnCancel\n" +
                "wait 1\n" +
                "click ui_dance_onhook btnClose\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 3\n" +
                "show\n");
            Assert.DoesNotContain("Exception", run.Output);
            string[] shows = run.Output.Split("> show");
            // The dance area's button, seat 0 chosen: the role walks to the stage's DancePos/0 and takes it on hook
            // (Hawaii's seats dance on their own: type 1, seat 0; t_music 6 its one Hawaii song); the Hawaii window gives way to
            // the on-hook one, which counts rainbow coins.
            var enters = run.Server.Frames.Where(f => f.Key == "MSG_C2S_EnterTaiko").Select(f => f.Value).ToList();
            Assert.Equal(new byte[] { 1, 0 }, enters[0]);
            Assert.Contains("window ui_dance_onhook ", shows[1]);
            Assert.Contains("label lblLimitUpTips: " + Localization.Get("跳舞彩虹币日上限："), shows[1]);
            Assert.DoesNotContain("window ui_hawaii ", shows[1]);
            // Leaving, cancelled once: nothing sent; confirmed: the seat left (type 2, seat 0), two EnterTaiko in all; the
            // Hawaii window is back.
            Assert.Equal(2, enters.Count);
            Assert.Equal(new byte[] { 2, 0 }, enters[1]);
            Assert.Contains("window ui_hawaii ", shows[2]);
        }

        [Fact]
        public void HawaiiDanceSeat_ASeatHeldByARoleNotYetInTheRoom_TheSceneStillOpens()
        {
            // The taiko sync names seat 1 held by a role (30001) whose player is not in the room (not yet loaded).
            var run = new PlayerRun("world.replies", "dance.replies", "dance-taiko.replies", "travel-hawaii.replies");
            string seats = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(seats, "on MSG_C2S_QuickEnterRoom also\nreply MSG_S2C_SyncTaikoInfo u16 1 u32 30001 u8 1\n");
            run.Server.LoadReplies(seats);
            System.IO.File.Delete(seats);
            run.Run(PlayerRun.EnterWorld + EnterHawaii + "show\n");
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Contains("window ui_hawaii ", run.LastShow);
        }

        [Fact]
        public void HawaiiFishing_FromTheBeach_RefusedWithoutABait_ThenCatchesTheRepliedFish()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "dance-taiko.replies", "travel-hawaii.replies");
            run.Run(PlayerRun.EnterWorld + EnterHawaii +
                "click ui_fishing_enter m_BtnEnter\nwait 1\nclick ui_fishing_bait m_BtnStartFishing\n" +
                "click ui_fishing_bait m_Grid/97/m_BtnEquip\nclick ui_fishing_bait m_BtnStartFishing\nwait 4\n" +
                "show\n" +
                "click ui_fishing_common m_Btn_EndFish_Normal\nwait 2\nshow\n" +
                "click ui_fishing_common m_Close\nclick ui_fish_endfishreward m_Bg_Grey\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            string[] shows = run.Output.Split("> show");
            // The role stands in the beach's fishing point (its entry taken); started without a bait: refused (a tip).
            Assert.Contains("tip: " + Localization.Get("当前还没装备鱼饵"), run.Output);
            // With the worm (bait 97) one StartFishing, for Hawaii Beach (scene 15003); the Hawaii window gives way to the rod's.
            byte[] start = run.Server.Frames.Single(f => f.Key == "MSG_C2S_StartFishing").Value;
            Assert.Equal(97u, System.BitConverter.ToUInt32(start, 0));
            Assert.Equal(15003, System.BitConverter.ToInt32(start, 4));
            Assert.Contains("window ui_fishing_common ", shows[1]);
            Assert.DoesNotContain("window ui_hawaii ", shows[1]);
            // Reeled in: EndFishing, the clown fish caught; the rod's windows closed, the Hawaii window is back.
            run.AssertSent("MSG_C2S_EndFishing");
            Assert.Matches("m_Label_Res: .*ClownFish", shows[2]);
            Assert.Contains("window ui_hawaii ", shows[3]);
        }

        [Fact]
        public void HawaiiNpc_Parachuting_AJumpPlayedToItsCoins_ADayWithoutJumpsLeftRefused()
        {
            // The scene's list names the surf keeper (t_world_guide 2, t_world_npc 203): walked to and spoken to, her function 6.
            const string ToTheKeeper = "click ui_hawaii m_ShopCellContent/0/m_spriteIcon\nwait 10\nshow\nclick ui_npc_dialog m_grid/6\nwait 3\nshow\n";
            var run = new PlayerRun("world.replies", "dance.replies", "dance-taiko.replies", "travel-hawaii.replies");
            run.Run(PlayerRun.EnterWorld + EnterHawaii + ToTheKeeper + "wait 3\nshow\nwait 12\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            string[] shows = run.Output.Split("> show");
            // Today's jumps asked (none made; t_world_constant allows 1): 1 left. The jump begun: its window opens, the
            // dialog closes.
            Assert.Contains("label m_grid/6/Tips/_@Count: 1", shows[1]);
            var asks = run.Server.Frames.Where(f => f.Key == "MSG_C2S_WorldTour_Parachuting").Select(f => f.Value[0]).ToList();
            Assert.Equal(new byte[] { 1, 0 }, asks);
            Assert.Contains("window ui_hawaii_parachuting ", shows[2]);
            Assert.DoesNotContain("window ui_npc_dialog ", shows[2]);
            // The window's clip begins the game at 1 s (BeginGame): the coin in the player's path caught, 1 x 5 (t_world_constant
            // f_Parachute_CoinMultiple). At 11 s it ends (OnPlayOver): the landing, the total sent, the result shown for the reply.
            Assert.Contains("label lblCoinCount: 5", shows[3]);
            Assert.Equal(new byte[] { 5, 0 }, run.Server.Frames.Single(f => f.Key == "MSG_C2S_WorldTour_ParachutingFinish").Value);
            Assert.Contains("label lblContent: " + string.Format(Localization.Get("收集了{0}枚彩虹币！"), 5), shows[4]);
            Assert.DoesNotContain("window ui_hawaii_parachuting ", shows[4]);
            // Today's one jump made: 0 left, and the keeper refuses another (a tip; only the count asked).
            var used = new PlayerRun("world.replies", "dance.replies", "dance-taiko.replies", "travel-hawaii.replies", "travel-hawaii-jumped.replies");
            used.Run(PlayerRun.EnterWorld + EnterHawaii + ToTheKeeper);
            Assert.Contains("label m_grid/6/Tips/_@Count: 0", used.Output);
            Assert.Contains("tip: " + Localization.Get("您没有跳伞次数了！"), used.Output);
            Assert.Single(used.Server.Frames, f => f.Key == "MSG_C2S_WorldTour_Parachuting");
            Assert.DoesNotContain("window ui_hawaii_parachuting ", used.Output);
        }
    }
}
