/*
 * Checks joining a star-sign room from the dance hall's room list, and changing a baby's coat in
 * the baby bag. Each test is one PlayerRun over several reply files. The output is split at each
 * show, so the list, the refusal and the result are checked stage by stage.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Profile-group jobs (joining a star-sign room, the baby bag's coat), through the boot with PlayerRun.</summary>
    public class StarSignRoomAndBabyBagJobTests
    {
        [Fact]
        public void StarSignRooms_AFullRoomIsRefused_AListedOneIsJoined()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "theatre.replies", "profile.replies", "star-sign-rooms.replies");
            // The room tab lists two rooms. The full first one is refused with a tip and the
            // second is joined, which opens the waiting room.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DanceHall/Sprite\nwait 2\n" +
                "click ui_select_room tagManager/m_TagArray1.m_Cell/1\nwait 2\nshow\n" +
                "click ui_select_room m_SimpRoomItemArray0/m_RoomBg\nwait 1\n" +
                "click ui_select_room m_SimpRoomItemArray1/m_RoomBg\nwait 4\nshow\n");
            string[] shows = run.Output.Split("> show");
            Assert.Contains("label m_SimpRoomItemArray0/m_RoomName: Leo's Den", shows[1]);
            Assert.Contains("label m_SimpRoomItemArray1/m_RoomName: Sky Signs", shows[1]);
            // 2/2 marks the first room as full; 1/6 leaves space in the second.
            Assert.Contains("label m_SimpRoomItemArray0/m_PlayerCount: 2/2", shows[1]);
            Assert.Contains("label m_SimpRoomItemArray1/m_PlayerCount: 1/6", shows[1]);
            Assert.Contains("tip: " + Localization.Get("Room_IsFull"), run.Output);
            // Only the second room's join is sent.
            Assert.Single(run.Received, "MSG_C2S_EnterRoom");
            Assert.Contains("window ui_waite_room ", shows[2]);
            Assert.Contains("107 Sky Signs", shows[2]);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void BabyBag_ACoatWornByAnotherBabyIsRefused_TheFreeOneIsPutOnAndSaved()
        {
            var run = new PlayerRun("world.replies", "couple.replies", "baby-bag.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/BabyHouse/Sprite\nwait 3\n" +
                "click ui_baby_house m_btnFullscreen 334 420\nwait 2\n" +
                "click ui_baby_quick_action m_root/ChildrenBag/m_button\nwait 2\nshow\n" +
                "click ui_baby_bag m_WrapContentHelp/0/m_ArryItem0\nwait 1\nshow\n" +
                "click UI_MessageBoxWnd m_BtnOK\nwait 1\n" +
                "click ui_baby_bag m_WrapContentHelp/0/m_ArryItem1\nwait 1\n" +
                "click ui_baby_bag m_BtnSaveImage\nwait 2\nshow\n");
            string[] shows = run.Output.Split("> show");
            Assert.Contains("label m_WrapContentHelp/0/m_ArryItem1/m_LabelName: Sailor Coat", shows[1]);
            // The Star Coat, worn by another baby, is refused; nothing is sent until the save.
            Assert.Contains("label m_Content: [3C7ACF]" + Localization.Get("其它宝宝正在使用此时装"), shows[2]);
            // The Sailor Coat put on and saved: its id is sent for baby 7, the saved look tipped, the coat now first.
            byte[] body = run.Server.Frames.Single(f => f.Key == "MSG_C2S_UpdateBabyCloth").Value;
            Assert.Equal(7u, System.BitConverter.ToUInt32(body, 0));
            Assert.Equal(1, System.BitConverter.ToUInt16(body, 4));
            Assert.Equal(7701L, System.BitConverter.ToInt64(body, 6));
            Assert.Contains("tip: " + Localization.Get("形象保存成功！"), shows[2]);
            // After the save, the Sailor Coat is listed first.
            Assert.Contains("label m_WrapContentHelp/0/m_ArryItem0/m_LabelName: Sailor Coat", shows[3]);
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
