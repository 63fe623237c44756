/*
 * Drives the client through scripted PlayerRun sessions against reply files to check the home
 * dance room (creating it, naming it, joining it), the courtyard workshop's synthesis, and the
 * yard's spirit placement and pet feeding. Each test builds a PlayerRun on a set of reply files
 * and runs one script of click, type, drag, wait and show commands. It then checks the captured
 * output, the message names the stub server received, single labels read with Text, or the raw
 * bytes of chosen frames. Output is split on the echoed show command, so shows[n] holds the n-th
 * dump, and frame bodies are read at fixed byte offsets with BitConverter.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Profile-group jobs (the home dance room, the courtyard's workshop, spirit and pet), through the boot with PlayerRun.</summary>
    public class HomeDanceRoomAndYardJobTests
    {
        /// <summary>
        /// Runs the full create path from the house: leaving the home for the dance hall, a first
        /// name refused, then a second accepted. Both names go through the same m_MakeSureBtn
        /// click, so only the message count tells the refusal from the acceptance.
        /// </summary>
        [Fact]
        public void HomeDanceRoom_CreatedFromTheHouse_ASensitiveNameIsRefused()
        {
            var run = new PlayerRun("world.replies", "home.replies", "home-dance.replies");
            // The show commands sit after each stage, so shows[1] captures the create window
            // before any name is typed and shows[2] the waiting room after the second name.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\n" +
                "click ui_courtyard_external_main m_Room\nwait 6\n" +
                "click ui_courtyard_Internal_main m_createHomeWait\nwait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\nwait 8\nshow\n" +
                "click ui_create_room m_RoomName\ntype ui_create_room m_RoomName badword\n" +
                "click ui_create_room m_MakeSureBtn\nwait 1\n" +
                "type ui_create_room m_RoomName Marigold Terrace\nclick ui_create_room m_MakeSureBtn\nwait 8\nshow\n");
            // Splitting on the echoed show command leaves shows[0] as everything before the first
            // dump, and shows[1] and shows[2] as the two dumps in order.
            string[] shows = run.Output.Split("> show");
            // The home left, the dance hall's create window opens on the home scene (t_scene 100005).
            run.AssertSent("MSG_C2S_ExitHome");
            Assert.Contains("label roomNameLal: Home Dance Room", shows[1]);
            // The refusal tip is a literal here, not a localized key, and it names the masked word
            // as typed.
            Assert.Contains("tip: 含有敏感词：badword", run.Output);
            // Two confirm clicks give one CreateHomeRoom: the click with the masked name must send
            // nothing, and the public hall's CreateRoom must not be used for a home room.
            Assert.Single(run.Received, "MSG_C2S_CreateHomeRoom");
            run.AssertNotSent("MSG_C2S_CreateRoom");
            Assert.Contains("window ui_waite_room ", shows[2]);
            // The room shows the name typed.
            Assert.Contains("402 Marigold Terrace", shows[2]);
            // The creator fills the first player slot, playerListItemArray0, of the waiting room.
            Assert.Contains("label playerListItemArray0/m_RoleName: Dancer", shows[2]);
            Assert.DoesNotContain("Exception", run.Output);
        }

        /// <summary>
        /// The banned word appears only as the start of a longer word, "badwords". No tip may
        /// appear, and one CreateHomeRoom must go out with the name unchanged.
        /// </summary>
        [Fact]
        public void HomeDanceRoom_ABannedWordOnlyInsideALongerWord_TheNameIsTaken()
        {
            var run = new PlayerRun("world.replies", "home.replies", "home-dance.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\n" +
                "click ui_courtyard_external_main m_Room\nwait 6\n" +
                "click ui_courtyard_Internal_main m_createHomeWait\nwait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\nwait 8\n" +
                "click ui_create_room m_RoomName\ntype ui_create_room m_RoomName badwords club\n" +
                "click ui_create_room m_MakeSureBtn\nwait 8\nshow\n");
            // "badword" stands only inside "badwords": nothing is masked, so the name is not refused.
            Assert.DoesNotContain("tip: 含有敏感词", run.Output);
            Assert.Single(run.Received, "MSG_C2S_CreateHomeRoom");
            // 402 is the room number the waiting room prints before the name, as in the first
            // test.
            Assert.Contains("402 badwords club", run.LastShow);
            Assert.DoesNotContain("Exception", run.Output);
        }

        /// <summary>
        /// Joins from the dance hall's room list. The first simple room item is the home-marked
        /// one, and clicking it must use EnterHomeRoom rather than EnterRoom.
        /// </summary>
        [Fact]
        public void HomeDanceRoom_AHomeMarkedRoomIsJoined()
        {
            var run = new PlayerRun("world.replies", "home.replies", "home-dance.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DanceHall/Sprite\nwait 2\n" +
                "click ui_select_room m_SimpRoomItemArray0/m_RoomBg\nwait 6\nshow\n");
            // The listed home room is joined by its own message, with its host's id.
            byte[] body = run.Server.Frames.Single(f => f.Key == "MSG_C2S_EnterHomeRoom").Value;
            // Body layout: a u32 host id at offset 0, then a u32 room number at offset 4, 403,
            // which the waiting room then shows.
            Assert.Equal(20003u, System.BitConverter.ToUInt32(body, 0));
            Assert.Equal(403u, System.BitConverter.ToUInt32(body, 4));
            run.AssertNotSent("MSG_C2S_EnterRoom");
            run.AssertShown("ui_waite_room");
            Assert.Contains("403 Lily's Party", run.LastShow);
            // The host sits in slot 0 and the joining player, Dancer, in slot 1; Text reads one
            // label of one open window.
            Assert.Equal("Lily", run.Text("ui_waite_room", "playerListItemArray0/m_RoleName"));
            Assert.Equal("Dancer", run.Text("ui_waite_room", "playerListItemArray1/m_RoleName"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        /// <summary>
        /// Opens the workshop through the steward and raises the sofa count to two before the first
        /// synthesis. At 2 seeds per sofa, two sofas need 4 against the 2 held, so it is refused;
        /// m_BtnMin then brings the count back to one, and that one is made.
        /// </summary>
        [Fact]
        public void CourtyardWorkshop_TwoSofasLackSeedsAndAreRefused_OneIsMadeForItsGold()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            // The drag turns the yard camera so the steward is on screen. The first tap walks the
            // role to him and the second, at another point, speaks to him.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\n" +
                // the steward, turned to and tapped (walked to, then spoken to)
                "drag ui_courtyard_external_main m_CameraCtrl 620 0\nwait 3\nclick ui_courtyard_external_main m_CameraCtrl 1005 459\nwait 6\n" +
                "click ui_courtyard_external_main m_CameraCtrl 826 474\nwait 3\n" +
                "click ui_courtyard_shop_manager m_BtnWorkshop\nwait 2\n" +
                "click ui_courtyard_shop_manager PanelWorkshop/m_BtnSynthesis\nwait 2\n" +
                "click ui_magic_shop m_BtnAddOne\nclick ui_magic_shop m_BtnSynthesis\nwait 1\nshow\n" +
                "click UI_MessageBoxWnd m_BtnOK\nclick ui_magic_shop m_BtnMin\nclick ui_magic_shop m_BtnSynthesis\nwait 3\nshow\n");
            string[] shows = run.Output.Split("> show");
            // The workshop's furniture formula (t_synthetise 3): two sofas need 4 tulip seeds (2 held): refused.
            Assert.Contains("label m_LabCurrSynthesisName: Rose Sofa", shows[1]);
            Assert.Contains("m_Content: [3C7ACF]" + Localization.Get("Synthetise_UnenoughMaterial"), shows[1]);
            // The label reads held/needed, 2/4, and the colour tag marks the short material.
            Assert.Contains("itemsGroup0.needItems0/m_LabelNumb: [ff4d83]2/4[-]", shows[1]);
            // One is made in the home's own way: HomeSynthesize once, the seeds used, the gold taken, the sofa shown.
            byte[] body = Assert.Single(run.Server.Frames, f => f.Key == "MSG_C2S_HomeSynthesize").Value;
            // HomeSynthesize body: a u32 formula id of 3 at offset 0, then a u16 count at offset
            // 4, which is 1 after m_BtnMin.
            Assert.Equal(3u, System.BitConverter.ToUInt32(body, 0));
            Assert.Equal(1, System.BitConverter.ToUInt16(body, 4));
            // The generic item synthesis message must not be used in the home's workshop.
            run.AssertNotSent("MSG_C2S_Item_Synthesize");
            // After the make, the label reads 0/2: the 2 held seeds were used, and the need is now
            // shown for one sofa.
            Assert.Equal("[ff4d83]0/2[-]", run.Text("ui_magic_shop", "itemsGroup0.needItems0/m_LabelNumb"));
            Assert.Equal("4950", run.Text("ui_magic_shop", "m_DiyCtrl/m_CommonCurrency/m_Label_Gold"));
            run.AssertShown("ui_item_reward");
            Assert.DoesNotContain("Exception", run.Output);
        }

        /// <summary>
        /// Reaches the spirit window from the pet manager's position button, then presses the first
        /// slot's Cur button twice: once to place Pip, once to take him back. The button's label
        /// flips between the two localized texts.
        /// </summary>
        [Fact]
        public void CourtyardSpirit_PipIsShownInTheYard_ThenTakenBack()
        {
            var run = new PlayerRun("world.replies", "home.replies", "spirits.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\n" +
                "drag ui_courtyard_external_main m_CameraCtrl 620 0\nwait 3\nclick ui_courtyard_external_main m_CameraCtrl 1005 459\nwait 6\n" +
                "click ui_courtyard_external_main m_CameraCtrl 826 474\nwait 3\n" +
                "click ui_courtyard_shop_manager m_BtnPet\nwait 1\nclick ui_courtyard_shop_manager m_BtnPetManager\nwait 2\n" +
                "click ui_courtyard_shop_manager PanelPet/btn_SetPetPos\nwait 2\n" +
                "click ui_courtyard_pet m_btnGotoSpiritWnd\nwait 2\nshow\n" +
                "click ui_courtyard_spirit Button1\nwait 1\n" +
                "click ui_courtyard_spirit Scroll/WrapContent/0/Cur\nwait 2\nshow\n" +
                "click ui_courtyard_spirit Scroll/WrapContent/0/Cur\nwait 2\nshow\n");
            string[] shows = run.Output.Split("> show");
            // Pip (t_spirit 101, shown in a home: f_HomeShowSpiritID) is listed, put in the first slot, then taken back.
            Assert.Contains("label Scroll/WrapContent/0/NameLbl: Pip", shows[1]);
            Assert.Contains("label Scroll/WrapContent/0/CurLabel: " + Localization.Get("放 置"), shows[1]);
            Assert.Contains("label PetName1: Pip", shows[2]);
            Assert.Contains("label Scroll/WrapContent/0/CurLabel: " + Localization.Get("取 消"), shows[2]);
            Assert.Contains("label Scroll/WrapContent/0/CurLabel: " + Localization.Get("放 置"), shows[3]);
            // Each press sends one ChangeHomeSpriteShow. Its u32 at offset 1, after a leading
            // byte, is the spirit id, 101, when placing and 0 when taking back.
            var sent = run.Server.Frames.Where(f => f.Key == "MSG_C2S_ChangeHomeSpriteShow").Select(f => f.Value).ToArray();
            Assert.Equal(2, sent.Length);
            Assert.Equal(101u, System.BitConverter.ToUInt32(sent[0], 1));
            Assert.Equal(0u, System.BitConverter.ToUInt32(sent[1], 1));
            Assert.DoesNotContain("Exception", run.Output);
        }

        /// <summary>
        /// A tap on the puppy, then a feed, then a tap on the stroke button after the quick-action
        /// buttons have closed.
        /// </summary>
        [Fact]
        public void CourtyardPet_TappedInTheYard_ItsButtonsShow_FedWithItsCard_TheButtonsClose()
        {
            var run = new PlayerRun("world.replies", "home.replies", "home-pet.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\n" +
                // a tap on the puppy, a step from the role
                "click ui_courtyard_external_main m_CameraCtrl 482 188\nwait 2\n" +
                "click ui_courtyard_external_main PetQuickAction/m_btnFeed\nwait 2\n" +
                "click ui_courtyard_external_main PetQuickAction/m_btnDaut\nwait 1\n");
            // The tap asks whether the puppy is free, then marks it held (state 5); the feed asks again and feeds it (state 4).
            Assert.Equal(2, run.Received.Count(r => r == "MSG_C2S_CheckPetState"));
            // Byte 5 of each ChangeHomeShowState body is the state, and exactly one frame carries
            // 5 and exactly one carries 4.
            byte[][] states = run.Server.Frames.Where(f => f.Key == "MSG_C2S_ChangeHomeShowState").Select(f => f.Value).ToArray();
            byte[] held = Assert.Single(states, b => b[5] == 5);
            // The held frame's leading u32 is 1.
            Assert.Equal(1u, System.BitConverter.ToUInt32(held, 0));
            Assert.Single(states, b => b[5] == 4);
            // The role plays the puppy's feed card (t_home_pet 1: t_animation_card 4021).
            byte[] card = Assert.Single(run.Server.Frames, f => f.Key == "MSG_C2S_ExecuteAction").Value;
            // ExecuteAction's first u32 is the card id, 4021.
            Assert.Equal(4021u, System.BitConverter.ToUInt32(card, 0));
            // Fed, its buttons are closed: a stroke is no longer offered.
            Assert.Contains("not active: ui_courtyard_external_main PetQuickAction/m_btnDaut", run.Output);
            // m_btnDaut was inactive when clicked, so no frame may carry state 3.
            Assert.DoesNotContain(states, b => b[5] == 3);
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
