/*
 * Each test builds its own PlayerRun over world.replies and home.replies, enters the world, opens
 * the dream island from the world map and plays a script of click, wait and show commands. It then
 * checks two things: the frames the stub server received, looked up by message name in
 * run.Server.Frames and read at fixed byte offsets with BitConverter, and the labels and tips in
 * the run's output. Tests share no state. Every test ends by checking that the output holds no
 * "Exception".
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The dream island's jobs, with stubs/GameServer/world.replies and home.replies.</summary>
    public class DreamIslandJobTests
    {
        /// <summary>
        /// There are three invite clicks on the island's invite list: Rose in cell 0 of tab 1, then
        /// Lily in cell 1 twice, with a wait between them. Only one of the three may reach the
        /// server.
        /// </summary>
        [Fact]
        public void DreamIsland_Invite_RoseOnTheIslandRefused_LilyInvited()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 5\nclick ui_dream_is_land btnInvite\nwait 2\n" +
                "click ui_dream_island_invite m_TagManager/m_TagArray1.m_Cell/1\nwait 2\n" +
                "click ui_dream_island_invite m_ContentHelper/0/btnInvite\nwait 1\n" +
                "click ui_dream_island_invite m_ContentHelper/1/btnInvite\nwait 2\n" +
                "click ui_dream_island_invite m_ContentHelper/1/btnInvite\nwait 1\nshow\n");
            // Rose's refusal is a tip looked up through Localization, so the check holds whatever
            // text the table gives.
            Assert.Contains("tip: " + Localization.Get("此玩家已在派对岛中"), run.Output);
            // Single fails on zero frames or on several, so it proves that Rose's click and the
            // second click on Lily sent nothing.
            byte[] sent = run.Server.Frames.Single(f => f.Key == "MSG_C2S_DreamIsland_RoomInvite").Value;
            // The invited role is read from the body's last four bytes, so the check does not
            // depend on what comes before it; here it is 20003.
            Assert.Equal(20003u, System.BitConverter.ToUInt32(sent, sent.Length - 4));
            Assert.Equal("Lily", run.Text("ui_dream_island_invite", "m_ContentHelper/1/m_Label_Name"));
            Assert.DoesNotContain("Exception", run.Output);
        }
    

        /// <summary>
        /// The gift button is tried before and after the mood in cell 1 of the state panel is
        /// picked, and only the second try may act.
        /// </summary>
        [Fact]
        public void DreamIsland_Gift_HiddenUntilTheWishingMood_ThenBegged()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 5\nclick ui_dream_is_land btnGetGift\n" +
                "click ui_dream_is_land btnGreet\nwait 1\nclick ui_dream_is_land statePanel/grid/1\nwait 2\n" +
                "click ui_dream_is_land btnGetGift\nwait 2\nshow\n");
            // The first click finds btnGetGift inactive, so it is only logged, and the single
            // frame checked next comes from the later click.
            Assert.Contains("not active: ui_dream_is_land btnGetGift", run.Output);
            byte[] sent = run.Server.Frames.Single(f => f.Key == "MSG_C2S_DreamIsland_SwitchKowtowState").Value;
            // Both the begging switch and the mood change carry 1 in their first byte, the value
            // sent after cell 1 of the state panel is picked.
            Assert.Equal(1, sent[0]);
            Assert.Equal(1, run.Server.Frames.Single(f => f.Key == "MSG_C2S_DreamIsland_ChangeState").Value[0]);
            Assert.DoesNotContain("Exception", run.Output);
        }
    

        /// <summary>
        /// The role first sits on the chair under Root 30, then picks the mood and asks for the
        /// gift, which makes it stand up.
        /// </summary>
        [Fact]
        public void DreamIsland_SeatedFromSpriteMode_StandingUpForTheGift_ReturnsToSpriteMode()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 5\nclick Root 30/m_btnChair\nwait 4\n" +
                "click ui_dream_is_land btnGreet\nwait 1\nclick ui_dream_is_land statePanel/grid/1\nwait 1\nclick ui_dream_is_land btnGetGift\nwait 4\n");
            // Sprite mode on entering (3), walking to the chair (0), then back to sprite mode on standing up (3), not driving (1).
            Assert.Equal(new byte[] { 3, 0, 3 }, run.Server.Frames.Where(f => f.Key == "MSG_C2S_ChangeRoomMoveType").Select(f => f.Value[0]).ToArray());
            Assert.DoesNotContain("Exception", run.Output);
        }

        /// <summary>
        /// Game 102 is opened from the menu. Its back button asks first, that box is cancelled, and
        /// then the six-player start is pressed.
        /// </summary>
        [Fact]
        public void DreamIsland_SharkBite_FromTheGameMenu_StartedAlone()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 5\n" +
                "click ui_dream_is_land m_btnOpenGameMenu\nclick ui_dream_is_land m_gameMenuGrid/102\nwait 2\n" +
                "click ui_dreamisland_gameinvite m_btnBack\nwait 1\nshow\nclick UI_MessageBoxWnd m_BtnCancel\n" +
                "click ui_dreamisland_gameinvite m_btnStartSix\nwait 3\nshow\n");
            // The box must show the text Localization gives for IsSureQuitRoom, and the next line
            // checks that the bare key never appears.
            Assert.Contains(Localization.Get("IsSureQuitRoom"), run.Output);
            Assert.DoesNotContain("IsSureQuitRoom", run.Output);
            // Cancelling the box keeps the role in the game, so no exit frame goes out, while the
            // start button still sends BiteStart.
            run.AssertNotSent("MSG_C2S_DreamIsland_BiteExit");
            run.AssertSent("MSG_C2S_DreamIsland_BiteStart");
            Assert.Equal("Shark Bite", run.Text("ui_dreamisland_shark", "m_GameTitle"));
            Assert.DoesNotContain("Exception", run.Output);
        }
    

        /// <summary>
        /// Game 101 is opened from the menu. Its first player slot opens the island invite list,
        /// where Rose, cell 0 of tab 1, is invited before the two-player start.
        /// </summary>
        [Fact]
        public void DreamIsland_HeartLink_StartedWithRose()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 3\n" +
                "click ui_dream_is_land m_btnOpenGameMenu\nclick ui_dream_is_land m_gameMenuGrid/101\nwait 2\n" +
                "click ui_dreamisland_gameinvite gameInvateRoot/prefabPlayerInfo(Clone)#1/btnInvite\nwait 2\n" +
                "click ui_dream_island_invite m_TagManager/m_TagArray1.m_Cell/1\nwait 2\n" +
                "click ui_dream_island_invite m_ContentHelper/0/btnInvite\nwait 2\n" +
                "click ui_dreamisland_gameinvite m_btnStartTwo\nwait 3\nshow\n");
            run.AssertSent("MSG_C2S_DreamIsland_LinkStart");
            // Rose fills the other player's slot in the heart-link window.
            Assert.Equal("Rose", run.Text("ui_dreamisland_conheart", "m_otherPlayerInfo/m_lblName"));
            // The hints: t_partyisland_gamelink 101's tip price, 10 gold.
            Assert.Equal("10", run.Text("ui_dreamisland_conheart", "CoHeart/m_HintCount"));
            Assert.DoesNotContain("Exception", run.Output);
        }
    

        /// <summary>
        /// The grand firework button asks for a match, and the test checks the match frame and the
        /// filled player slot.
        /// </summary>
        [Fact]
        public void DreamIsland_GrandFirework_MatchedAsALuxuryOne()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 3\n" +
                "click ui_dream_is_land btnLuckyFireworks\nwait 2\nclick ui_dreamisland_fireworks m_BtnGrandFire\nwait 2\nshow\n");
            byte[] sent = run.Server.Frames.Single(f => f.Key == "MSG_C2S_DreamIsland_FireWork_Match").Value;
            // Byte 1 of the match body holds the invite type, compared as a byte with the enum's
            // luxury firework value.
            Assert.Equal((byte)JallaRa.EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkLuxury, sent[1]);
            // Once matched, Lily appears in player slot 2 of the fireworks window.
            Assert.Equal("Lily", run.Text("ui_dreamisland_fireworks", "Players/2/m_PlayerNameLabel"));
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
