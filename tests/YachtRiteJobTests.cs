using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Profile-group jobs (the yacht party's rite), through the boot.</summary>
    public class YachtRiteJobTests
    {
        [Fact]
        public void YachtRite_AfterTheStart_ItsEventEndsTheRite_AndThePartyRoomShowsAgain()
        {
            const string room = "click ui_yacht_partyroom ";
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DanceHall/Sprite\nwait 3\nclick ui_select_room tagManager/m_TagArray2.m_Cell/2\nwait 2\n" +
                "click ui_select_room m_QuickJoin\nwait 6\n" +
                room + "m_InviteBtn\nwait 2\n" +
                "click ui_yacht_partyinvite cellContent/0/m_CheckBox\nclick ui_yacht_partyinvite cellContent/1/m_CheckBox\n" +
                "click ui_yacht_partyinvite m_InviteBtn\nwait 3\nclick ui_yacht_partyinvite m_CloseBtn\n" +
                room + "m_StartPartyBtn\nwait 1\nclick UI_MessageBoxWnd m_BtnOK\nwait 3\nshow\nwait 8\nshow\n" +
                // Started, the party's start button is gone: a second start sends nothing.
                room + "m_StartPartyBtn\nwait 1\n");
            var shows = run.Output.Split("> show");
            // During the rite (its scene loaded, its event Animator enabled once the loading ends) the party room is hidden,
            // and the rite's first game is not asked for yet.
            Assert.DoesNotContain("window ui_yacht_partyroom", shows[1]);
            Assert.DoesNotContain("MSG_S2C_PartyGameStartRes", shows[0]);
            // Its clip's EndParty (8 s in) ends the rite: the room shows again and the owner starts its first game.
            Assert.Contains("window ui_yacht_partyroom", shows[2]);
            Assert.Contains("label lblHighScore: 0", shows[2]);
            Assert.Contains("window ui_yacht_partyreadytime", shows[2]);
            Assert.Single(run.Received, "MSG_C2S_PartyGameStart");
            Assert.Contains("not active: ui_yacht_partyroom m_StartPartyBtn", run.Output);
            Assert.Single(run.Received, "MSG_C2S_PartyStart");
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
