using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The Hawaii scene: its boxes, its dance seat, fishing and its NPC's parachute game
    /// (stubs/GameServer/world.replies, dance.replies, dance-taiko.replies, travel-hawaii.replies).</summary>
    public class TravelJobTests6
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
    }
}
