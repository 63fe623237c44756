/*
 * Drives whole aquarium, fishing, yacht and island jobs through PlayerRun. Each test feeds Run the
 * shared EnterWorld prefix and then a script of newline-separated commands (click, type, submit,
 * drag, wait, show), each aimed at a window name and a widget path, with the named replies files.
 * Results are read three ways: the frames the server got, found by message key with their payload
 * bytes; lines of Output such as "tip: ", "label ..." and "not active: ..."; and a widget's text
 * through Text. Numbers in the payloads are compared as little-endian bytes, so 0xD1, 7, 0, 0 is
 * 7×256 + 209 = 2001. Most tests also check that a repeated or refused action sent no second
 * frame.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The aquarium, fishing, yacht and island jobs, with stubs/GameServer/world.replies and home.replies.</summary>
    public class AquariumFishingJobTests
    {
        /// <summary>
        /// A count of 0 is typed and submitted first and must be refused with a tip. The second
        /// attempt confirms without typing anything and puts one fish in.
        /// </summary>
        [Fact]
        public void Aquarium_AClownFishIntoTheTank_ANoughtCountRefused_ThenItSwimsIn()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnAquarium\nwait 2\nclick ui_aquarium m_Btn_FishHourse\nwait 1\n" +
                "click ui_aquarium_fishhourse m_Grid/m_FishCardGroup(Clone)/items0/m_Obj_EnWater\nwait 1\n" +
                "type ui_aquarium_fishhourse m_EnWaterInput 0\nsubmit ui_aquarium_fishhourse m_EnWaterInput\nclick ui_aquarium_fishhourse m_Btn_EnWaterSure\nwait 1\n" +
                "click ui_aquarium_fishhourse m_Grid/m_FishCardGroup(Clone)/items0/m_Obj_EnWater\nwait 1\nclick ui_aquarium_fishhourse m_Btn_EnWaterSure\nwait 2\n" +
                "click ui_aquarium_fishhourse m_Btn_MainReturn\nwait 1\nshow\n");
            Assert.Contains("tip: " + Localization.Get("请检查数量"), run.Output);
            byte[] sent = run.Server.Frames.Single(f => f.Key == "MSG_C2S_IntoAquarium").Value;
            // Only the first 8 bytes are compared: the clown fish's id, then the count 1 as four
            // more little-endian bytes.
            Assert.Equal(new byte[] { 0xD1, 7, 0, 0, 1, 0, 0, 0 }, sent.Take(8).ToArray());
            Assert.Contains("tip: " + string.Format(Localization.Get("成功放入{0}条鱼"), 1), run.Output);
            // The aquarium's capacity label reads 2 of 10 after the return from the fish house.
            Assert.Equal(Localization.Get("容量") + ":2/10", run.Text("ui_aquarium", "m_CapNum"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void Aquarium_AClownFishGivenToTheFamily_OnceOnly()
        {
            var run = new PlayerRun("world.replies", "groups.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnAquarium\nwait 2\nclick ui_aquarium m_Btn_FishHourse\nwait 1\n" +
                "click ui_aquarium_fishhourse m_Grid/m_FishCardGroup(Clone)/items0/m_Obj_Send\nwait 2\n" +
                "click ui_aquarium_family m_Obj_Grid/m_Pre_Family(Clone)/m_Btn_Send\nwait 2\n" +
                "click ui_aquarium_family m_Obj_Grid/m_Pre_Family(Clone)/m_Btn_Send\nwait 1\nshow\n");
            // Rose (20002) gets a clown fish (2001).
            Assert.Equal(new byte[] { 0x22, 0x4E, 0, 0, 0xD1, 7, 0, 0 }, run.Server.Frames.Single(f => f.Key == "MSG_C2S_SendFamily").Value);
            // The second Send click met a button that was no longer active, so the Single above is
            // the one gift frame.
            Assert.Contains("not active: ui_aquarium_family m_Obj_Grid/m_Pre_Family(Clone)/m_Btn_Send", run.Output);
            Assert.Equal("Rose", run.Text("ui_aquarium_family", "m_Obj_Grid/m_Pre_Family(Clone)/m_Label_Name"));
        }

        [Fact]
        public void Aquarium_Data_TheDaysFeedingByAVisitor()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld + "click ui_world m_BtnAquarium\nwait 2\nclick ui_aquarium m_Btn_Data\nwait 3\nshow\n");
            // The data button leads to a GET on the fish API, and its reply fills the date and
            // event rows.
            run.AssertSent("GET /api/v1/fish");
            Assert.Equal("2026-12-13", run.Text("ui_aquarium_data", "m_Obj_Content/m_Pre_DatePrefab(Clone)/m_Label_Head"));
            // The event row holds the localized visitor line, formatted with 3 feedings.
            Assert.Equal(string.Format(Localization.Get("拜访了我的水族馆,共投食{0}次"), 3),
                run.Text("ui_aquarium_data", "m_Obj_Content/m_Pre_EventPrefab(Clone)/m_Label_Event"));
        }

        [Fact]
        public void Aquarium_Data_TappedTwice_ListsTheDayOnce()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld + "click ui_world m_BtnAquarium\nwait 2\nclick ui_aquarium m_Btn_Data\nclick ui_aquarium m_Btn_Data\nwait 3\nshow\n");
            // Both replies show the one window: its rows are built again, not added twice.
            Assert.Single(run.LastShow.Split('\n'), l => l.Contains("m_Pre_DatePrefab(Clone)/m_Label_Head: 2026-12-13"));
            // In the same way there is exactly one event row, whatever its text.
            Assert.Single(run.LastShow.Split('\n'), l => l.Contains("m_Pre_EventPrefab(Clone)/m_Label_Event: "));
        }

        /// <summary>
        /// The bait in grid cell 97 is equipped before fishing starts. The first Get hands the
        /// quest in and shows a reward of 3, and the second Get must send nothing.
        /// </summary>
        [Fact]
        public void Fishing_TheQuestsReward_Taken_ThenTakenIsShownAndNothingSent()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 5\nclick ui_room_common btn_Motion\n" +
                "click ui_room_common m_walkRoot/m_btn_prefab(Clone)\nwait 2\nclick ui_fishing_enter m_BtnEnter\nwait 2\n" +
                "click ui_fishing_bait m_Grid/97/m_BtnEquip\nclick ui_fishing_bait m_BtnStartFishing\nwait 2\n" +
                "click ui_fishing_common m_BtnGet\nwait 2\nshow\nclick ui_item_reward m_Bg\nclick ui_fishing_common m_BtnGet\nwait 1\nshow\n");
            // Single proves that the second Get, made after the reward window was closed, sent no
            // second hand-in. The payload is just these four bytes.
            Assert.Equal(new byte[] { 0x8D, 0x23, 0, 0 }, run.Server.Frames.Single(f => f.Key == "MSG_C2S_SubmitQuest").Value);
            Assert.Contains("label m_Root/New Game Object/0/m_countLabel: 3", run.Output);
            // The Get label now reads as taken, and the quest line reads 1 of 1.
            Assert.Equal(Localization.Get("已领取"), run.Text("ui_fishing_common", "m_LabGet"));
            Assert.Equal("Catch a fish(1/1)", run.Text("ui_fishing_common", "m_LabFish"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        /// <summary>
        /// The drag and the clicks at screen points reach the NPC dialog, and its entry 12 opens
        /// the handbook. The same card is claimed twice.
        /// </summary>
        [Fact]
        public void Fishing_TheHandbooksReward_TakenForTheClownFish_ThenRefused()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 5\n" +
                "drag ui_dream_is_land cameraOperationController 340 0\nwait 2\nclick ui_dream_is_land cameraOperationController 524 489\nwait 17\n" +
                "click ui_dream_is_land cameraOperationController 614 66\nclick ui_npc_dialog m_grid/12\nwait 1\n" +
                "click ui_fishing_handbook m_grid/2001\nwait 2\nshow\nclick ui_item_reward m_Bg\nclick ui_fishing_handbook m_grid/2001\nwait 1\nshow\n");
            // The handbook frame carries 2001, the clown fish's id and the same number as the grid
            // cell clicked. It is sent only once.
            Assert.Equal(new byte[] { 0xD1, 7, 0, 0 }, run.Server.Frames.Single(f => f.Key == "MSG_C2S_FishHandbook").Value);
            // The first claim's reward window shows a count of 5.
            Assert.Contains("label m_Root/New Game Object/0/m_countLabel: 5", run.Output);
            Assert.Contains("tip: " + Localization.Get("已领取过该图鉴奖励"), run.Output);
        }

        /// <summary>
        /// The party room is created and paid for, and then cancelling it is tried twice. The
        /// message box's Cancel must send nothing, and its OK cancels the room.
        /// </summary>
        [Fact]
        public void Yacht_CancellingTheParty_ItsBoxsCancelSendsNothing_ThenCancelled()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DanceHall/Sprite\nwait 2\nclick ui_select_room tagManager/m_TagArray2.m_Cell/2\nwait 2\n" +
                "click ui_select_room m_CreateRoomBtn\nwait 1\nclick ui_yacht_createroom m_CreateBtn\nclick ui_yacht_createroom m_PayBtn\nwait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\nwait 2\n" +
                "click ui_select_room m_YachtRoomItemArray0/m_BirthItem/m_RoomBg\nwait 2\nclick ui_yacht_enterpartywarn m_ChangeBtn\nwait 2\n" +
                "click ui_yacht_createroom m_CancelBtn\nwait 1\nshow\nclick UI_MessageBoxWnd m_BtnCancel\nwait 1\n" +
                "click ui_select_room m_YachtRoomItemArray0/m_BirthItem/m_RoomBg\nwait 2\nclick ui_yacht_enterpartywarn m_ChangeBtn\nwait 2\n" +
                "click ui_yacht_createroom m_CancelBtn\nwait 1\nclick UI_MessageBoxWnd m_BtnOK\nwait 2\nshow\n");
            // The warning that a cancelled room's fee is not given back was shown.
            Assert.Contains(Localization.Get("点击确认将取消房间，取消房间不退还房间费用"), run.Output);
            byte[] sent = run.Server.Frames.Single(f => f.Key == "MSG_C2S_Party_Set").Value;
            // Single proves the Cancel answer sent no frame. The one frame's payload starts with
            // the byte 1.
            Assert.Equal(1, sent[0]);
            Assert.Contains(Localization.Get("取消房间成功"), run.Text("UI_MessageBoxWnd", "m_Content"));
        }

        /// <summary>
        /// home-yacht.replies is added for the purchase. The buy window shows the price, and a
        /// second buy after one is owned is refused without opening that window again.
        /// </summary>
        [Fact]
        public void Yacht_BuyingAYachtWhenNoneIsOwned_ForItsGems_ThenAnotherBuyRefused()
        {
            var run = new PlayerRun("world.replies", "home.replies", "home-yacht.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DanceHall/Sprite\nwait 2\nclick ui_select_room tagManager/m_TagArray2.m_Cell/2\nwait 2\n" +
                "click ui_select_room m_CreateRoomBtn\nwait 1\nclick ui_yacht_createroom m_BuyRoomBtn\nwait 1\nshow\n" +
                "click ui_yacht_buyyacht m_BuyBtn\nwait 2\nshow\nclick UI_MessageBoxWnd m_BtnOnlyOK\nwait 1\nclick ui_yacht_createroom m_BuyRoomBtn\nwait 1\nshow\n");
            Assert.Contains("label m_Cost: 200", run.Output);
            // Received lists message names, and exactly one purchase was sent.
            Assert.Single(run.Received, "MSG_C2S_Party_Buy");
            Assert.Contains(Localization.Get("购买游艇成功，您可以永久使用游艇房间功能"), run.Output);
            Assert.Contains("tip: " + Localization.Get("您已经购买过游艇"), run.Output);
            // The final show has no buy window, because the second Buy stopped at the tip.
            Assert.DoesNotContain("window ui_yacht_buyyacht ", run.LastShow);
        }

        [Fact]
        public void DreamIsland_Greet_AMoodChosen_ChosenAgainItIsSwitchedOff()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 5\nclick ui_dream_is_land btnGreet\nwait 1\nshow\n" +
                "click ui_dream_is_land statePanel/grid/2\nwait 2\nclick ui_dream_is_land statePanel/grid/2\nwait 2\n");
            // The label is read from the mood grid's cell 2, the cell that both clicks hit.
            Assert.Equal("Cheerful", run.Text("ui_dream_is_land", "statePanel/grid/2/_@Label"));
            // Cheerful (2), then the same mood again: 0, none.
            Assert.Equal(new byte[] { 2, 0 }, run.Server.Frames.Where(f => f.Key == "MSG_C2S_DreamIsland_ChangeState").Select(f => f.Value[0]).ToArray());
        }

        [Fact]
        public void DreamIsland_Hello_APlainHelloWithNoOneNear_AnsweredSoTheIslandStays()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 5\nclick ui_dream_is_land btnHello\nwait 46\nshow\n", 150);
            // Still one hello and one login: the long wait ended neither in a second hello nor in
            // logging in again, and the island window is still shown.
            Assert.Single(run.Received, "MSG_C2S_DreamIsland_SayHello");
            Assert.Single(run.Received, "MSG_ACCOUNT_Login");
            run.AssertShown("ui_dream_is_land");
        }
    }
}
