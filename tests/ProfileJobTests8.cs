using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>More profile-group jobs (joining a star-sign room, ...), through the boot with PlayerRun.</summary>
    public class ProfileJobTests8
    {
        [Fact]
        public void StarSignRooms_AFullRoomIsRefused_AListedOneIsJoined()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "theatre.replies", "profile.replies", "star-sign-rooms.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DanceHall/Sprite\nwait 2\n" +
                "click ui_select_room tagManager/m_TagArray1.m_Cell/1\nwait 2\nshow\n" +
                "click ui_select_room m_SimpRoomItemArray0/m_RoomBg\nwait 1\n" +
                "click ui_select_room m_SimpRoomItemArray1/m_RoomBg\nwait 4\nshow\n");
            string[] shows = run.Output.Split("> show");
            Assert.Contains("label m_SimpRoomItemArray0/m_RoomName: Leo's Den", shows[1]);
            Assert.Contains("label m_SimpRoomItemArray1/m_RoomName: Sky Signs", shows[1]);
            Assert.Contains("label m_SimpRoomItemArray0/m_PlayerCount: 2/2", shows[1]);
            Assert.Contains("label m_SimpRoomItemArray1/m_PlayerCount: 1/6", shows[1]);
            Assert.Contains("tip: " + Localization.Get("Room_IsFull"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_EnterRoom");
            Assert.Contains("window ui_waite_room ", shows[2]);
            Assert.Contains("107 Sky Signs", shows[2]);
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
