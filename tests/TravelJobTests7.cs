using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The Japan scene's deer, and the invited side of a Japan scene's invite (stubs/GameServer/world.replies,
    /// dance.replies, dance-taiko.replies, travel-japan.replies / travel-invited.replies).</summary>
    public class TravelJobTests7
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
    }
}
