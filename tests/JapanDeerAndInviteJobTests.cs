using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The Japan scene's deer, and the invited side of a Japan scene's invite (stubs/GameServer/world.replies,
    /// dance.replies, dance-taiko.replies, travel-japan.replies / travel-invited.replies).</summary>
    public class JapanDeerAndInviteJobTests
    {
        private const string EnterJapan =
            "click ui_world_map UI_Panel/Names/Plane/Sprite\n" +
            "wait 2\n" +
            "click ui_travel_world m_grid/15001/Icon\n" +
            "wait 8\n";

        // The second deer (xiaolu2) stands where the stand-in's seeded Random puts it (0.25, 0.14, -31.67), ahead of the
        // role: a tap on it walks the role up to it; the view turned (the role stands between the camera and the deer),
        // a tap on it opens its panel.
        private const string ToTheDeer =
            "click ui_japan TouchArea 631 522\n" +
            "wait 20\n" +
            "drag ui_japan TouchArea 300 0\n" +
            "wait 3\n" +
            "click ui_japan TouchArea 313 143\n" +
            "wait 2\n";

        [Fact]
        public void JapanDeer_StrokedThenFed_EachRewarded_ADayWithItsInteractionsUsedRefused()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "dance-taiko.replies", "travel-japan.replies");
            run.Run(PlayerRun.EnterWorld + EnterJapan + ToTheDeer +
                "click ui_japan DeerQuickAction/m_btnDaut\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_item_reward m_Bg\n" +
                "wait 1\n" +
                // The stroked deer stands where the role stands: a tap on its side opens the panel again.
                "click ui_japan TouchArea 640 25\n" +
                "wait 2\n" +
                "click ui_japan DeerQuickAction/m_btnFeed\n" +
                "wait 2\n" +
                "show\n");
            Assert.DoesNotContain("Exception", run.Output);
            Assert.DoesNotContain("not active: ui_japan DeerQuickAction", run.Output);
            string[] shows = run.Output.Split("> show");
            // Each time the panel opens it asks for today's interactions; the stroke and the feed each send one interaction
            // and show its reward (a dance ticket) once the deer's animation ends.
            var tour = run.Received.Where(r => r.StartsWith("MSG_C2S_WorldTour_")).ToArray();
            Assert.Equal(new[] { "MSG_C2S_WorldTour_GetJigsawDaily", "MSG_C2S_WorldTour_JigsawInteraction",
                "MSG_C2S_WorldTour_GetJigsawDaily", "MSG_C2S_WorldTour_JigsawInteraction" }, tour.Skip(tour.Length - 4));
            Assert.Contains("window ui_item_reward ", shows[1]);
            Assert.Contains("label m_Root/New Game Object/0/m_countLabel: 1", shows[2]);
            // Today's two interactions made: the feed refused (a tip), only today's count asked.
            var used = new PlayerRun("world.replies", "dance.replies", "dance-taiko.replies", "travel-japan.replies", "travel-deer-done.replies");
            used.Run(PlayerRun.EnterWorld + EnterJapan + ToTheDeer + "click ui_japan DeerQuickAction/m_btnFeed\nwait 1\n");
            Assert.Contains("tip: " + string.Format(Localization.Get("每天只能跟小鹿交互{0}次"), 2), used.Output);
            used.AssertSent("MSG_C2S_WorldTour_GetJigsawDaily");
            used.AssertNotSent("MSG_C2S_WorldTour_JigsawInteraction");
        }

        [Fact]
        public void InvitedToSakuraNight_TheBoxOpensTheTravelWorld_ItsCardInARoomRefused_ThenEntered()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "dance-taiko.replies", "travel-invited.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DanceHall/Sprite\n" +
                "wait 2\n" +
                "click ui_select_room m_CreateRoomBtn\n" +
                "click ui_create_room m_MakeSureBtn\n" +
                "wait 3\n" +
                "show\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_travel_world m_grid/15002/Icon\n" +
                "wait 1\n" +
                "click ui_travel_world m_btnClose\n" +
                "click ui_waite_room m_CloseBtn\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 5\n" +
                "click ui_select_room m_CloseBtn\n" +
                "wait 2\n" +
                EnterJapan.Replace("15001", "15002") +
                "show\n");
            Assert.DoesNotContain("Exception", run.Output);
            string[] shows = run.Output.Split("> show");
            // Lily's invite, arriving in the waiting room: the box names her, the hours and the scene.
            Assert.Contains("label m_Content: [3C7ACF]" + string.Format(Localization.Get("您受{0}玩家邀请，获得{1}小时的{2}场景体验资格，即刻生效。"),
                "Lily", "2.0", "Sakura Night") + "[-]", shows[1]);
            // Its OK opens the travel world: Sakura Night's card shows no ticket time and the invitation's time left.
            Assert.Contains("window ui_travel_world ", shows[2]);
            Assert.Contains("label m_grid/15002/m_ChargePanel: " + string.Format(Localization.Get("入场时限：{0}\n受邀入场：{1}"),
                Localization.Get("剩余0秒"), string.Format(Localization.Get("剩余{0}小时"), 1)), shows[2]);
            // Its card tapped while in the room: refused (a tip), nothing checked; from the world, the entry is checked
            // once and Sakura Night entered.
            Assert.Contains("tip: " + Localization.Get("请先回到主页面！"), run.Output);
            Assert.Single(run.Server.Frames, f => f.Key == "MSG_C2S_WorldTour_CheckPayScene");
            Assert.Contains("window ui_japan ", shows[3]);
            Assert.Contains("label lblRoomID: 105", shows[3]);
        }
    }
}
