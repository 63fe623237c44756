using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Profile, pets, spirit games, baby care, star avenue, the rooms' action bar and gift packs,
    /// with stubs/GameServer/world.replies and profile.replies (and the group's own file where a job needs it).</summary>
    public class ProfileJobTests
    {
        private const string Info = "m_TagManager/m_TagArray0.m_Panel";

        [Fact]
        public void ProfileEditing_SignatureCityHeadFramesAndRename_AnEmptySearchAndAnEmptyNameAreRefused()
        {
            var run = new PlayerRun("world.replies", "profile.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\n" +
                "wait 2\n" +
                // the signature and the city go when their input is submitted (Return)
                "click ui_personal_info_new " + Info + "/m_SignInput\n" +
                "type ui_personal_info_new " + Info + "/m_SignInput Dance all night\n" +
                "key Return\n" +
                "wait 1\n" +
                "click ui_personal_info_new " + Info + "/m_CityInput\n" +
                "type ui_personal_info_new " + Info + "/m_CityInput Lisbon\n" +
                "key Return\n" +
                "wait 1\n" +
                // the head opens the head frames (the default one in use); an empty search is refused
                "click ui_personal_info_new " + Info + "/m_PlayerHeadIconTex\nwait 2\nshow\n" +
                "click ui_avatar_frame BtnSearch\nwait 1\nclick ui_avatar_frame CloseBtn\nwait 1\n" +
                "click ui_personal_info_new " + Info + "/m_buttonChangeName\n" +
                "wait 1\n" +
                "click ui_fix_name m_ConfirmBtn\n" +
                "type ui_fix_name m_NewNickName Starlet\n" +
                "click ui_fix_name m_ConfirmBtn\n" +
                "wait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 1\n" +
                "show\n");
            Assert.Contains("label EnabledLabel: " + Localization.Get("头像框已启用"), run.Output.Split("> show")[1]);
            Assert.Contains("tip: " + Localization.Get("请输入搜索内容"), run.Output);
            Assert.Contains("tip: " + Localization.Get("输入不能为空。"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_ChangeRoleName");
            run.AssertSent("MSG_C2S_ChangeSignature");
            run.AssertSent("MSG_C2S_ChangeRoelCity");
            Assert.DoesNotContain("window ui_fix_name ", run.LastShow);
            Assert.Equal("Starlet", run.Text("ui_personal_info_new", Info + "/m_labelName"));
            Assert.Equal("Starlet", run.Text("ui_world", "m_Label_Name"));
            Assert.Equal("Dance all night", run.Text("ui_personal_info_new", Info + "/m_labelSign"));
            Assert.Equal("Lisbon", run.Text("ui_personal_info_new", Info + "/m_labelCity"));
        }

        [Fact]
        public void InfoTab_AnOwnedBadgeShowsOnce_AfterASignatureChangeRedrawsTheTab()
        {
            var run = new PlayerRun("world.replies", "profile.replies");
            // The role owns one blind box badge (the blind box sync after the role's creation).
            string badge = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(badge, "on MSG_C2S_CreateRole also\nreply MSG_S2C_Blindbox_SyncInfo u16 0 u16 1 u8 1 u16 0\n");
            run.Server.LoadReplies(badge);
            System.IO.File.Delete(badge);
            string cells = Info + "/Badges/badgeParent/badgeIcon(Clone)";
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\nwait 2\n" +
                "type ui_personal_info_new " + Info + "/m_SignInput Dance all night\n" +
                "submit ui_personal_info_new " + Info + "/m_SignInput\nwait 2\n" +
                "click ui_personal_info_new " + cells + "#0\nclick ui_personal_info_new " + cells + "#1\n");
            run.AssertSent("MSG_C2S_ChangeSignature");
            // The reply's Reset draws the tab again: still one cell for the one badge.
            Assert.DoesNotContain("no such object: ui_personal_info_new " + cells + "#0", run.Output);
            Assert.Contains("no such object: ui_personal_info_new " + cells + "#1", run.Output);
        }

        [Fact]
        public void SpiritSlotMachine_AFreeSpinRewards_ThenTheUsedUpSpinsCloseIt()
        {
            var run = new PlayerRun("world.replies", "spirits.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnSprite\nwait 1\nclick ui_world m_BRBtnCtrl/m_BtnSpiritCity\nwait 5\n" +
                "click ui_spirit m_CatchBtn/m_Tex_Head\nwait 1\nclick ui_spirit_game_help btnOk\nwait 2\n" +
                "click ui_spirit_lottery btnGo\nwait 3\nshow\n" +
                "click ui_item_reward m_Bg\nwait 1\nshow\n" +
                "click UI_MessageBoxWnd m_BtnOK\nwait 1\nshow\n");
            string[] shows = run.Output.Split("> show");
            // The free spin's reels stop and the reward window shows the 2 spirit balls.
            Assert.Contains("window ui_item_reward ", shows[1]);
            Assert.Contains("m_countLabel: 2", shows[1]);
            // No spin is left: the machine says so and closes, and nothing more is sent.
            Assert.Contains("label m_Content: [3C7ACF]" + Localization.Get("您当前次数已用完，点击确定返回！") + "[-]", shows[2]);
            Assert.Single(run.Received, "MSG_C2S_Sprite_DoSlotMachine");
            run.AssertSent("MSG_C2S_Sprite_EndCatching");
            Assert.DoesNotContain("window ui_spirit_lottery ", run.LastShow);
        }

        [Fact]
        public void NewsBoard_ShowsTheWebServicesBanner_AndThePrayChestsAreRefusedWhileClosed()
        {
            var run = new PlayerRun("world.replies", "profile.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_up_button m_BtnNewFlash\nwait 3\nshow\n" +
                "click ui_world_up_button m_Btn_Pray\nwait 1\nshow\n");
            // The board asks the web service for its banners and their picture.
            Assert.Contains("http GET /api/v1/newsflash/getNewsflash", run.Server.Received);
            Assert.Contains("http POST /api/v1/newsflash/getimage", run.Server.Received);
            Assert.Equal("Summer Dance Festival", run.Text("ui_newflash_billboard", "m_LblSelect"));
            // No pray activity is in its time (t_pray has none): the chests' window stays shut.
            Assert.Contains("tip: " + Localization.Get("活动暂未开启"), run.Output);
            Assert.DoesNotContain("window ui_activity_pray ", run.LastShow);
        }

        [Fact]
        public void NewsBoard_ABannerNotYetUpIsLeftOut_TheOtherShowsItsOwnCaption()
        {
            var run = new PlayerRun("world.replies", "profile.replies");
            // Two banners: the first (sorts 1, id 0) goes up in 2099, so the board shows only the second (id 1).
            string news = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(news, "on http /api/v1/newsflash/getNewsflash\nreply body {\"code\":0,\"msg\":\"\",\"list\":[" +
                "{\"skip\":\"0\",\"Webpage\":\"\",\"Link\":\"0\",\"ChooseID\":\"0\",\"SpiritType\":\"0\",\"ActivityID\":\"0\",\"UpTime\":\"2099-01-01 00:00:00\",\"DownTime\":\"\",\"Label\":\"\",\"sorts\":\"1\",\"AdvertisingText\":\"Winter Gala\",\"AdvertisingPicture\":\"winter.png\"}," +
                "{\"skip\":\"0\",\"Webpage\":\"\",\"Link\":\"0\",\"ChooseID\":\"0\",\"SpiritType\":\"0\",\"ActivityID\":\"0\",\"UpTime\":\"\",\"DownTime\":\"\",\"Label\":\"\",\"sorts\":\"2\",\"AdvertisingText\":\"Summer Dance Festival\",\"AdvertisingPicture\":\"summer.png\"}]}\n");
            run.Server.LoadReplies(news);
            System.IO.File.Delete(news);
            run.Run(PlayerRun.EnterWorld + "click ui_world_up_button m_BtnNewFlash\nwait 3\nshow\n");
            // Its one cell (named by its id, 1) is the list's first: the caption is its own, and nothing throws.
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Equal("Summer Dance Festival", run.Text("ui_newflash_billboard", "m_LblSelect"));
        }

        [Fact]
        public void MakingFriends_LikeAndSwipe_ASmallDragSendsNothing_TheFilterSearchesAgain_TheClapSetting()
        {
            const string tab = "ui_society m_SocietyMakingFriend/";
            var run = new PlayerRun("world.replies", "social.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnSocial\nwait 2\nclick ui_society m_Tags1\nwait 3\nshow\n" +
                // a photo dragged less than 30 to the side snaps back: neither a like nor a dislike
                "drag " + tab + "m_TxIcon 10 0\nwait 1\n" +
                "click " + tab + "m_BtnLike\nwait 2\nshow\n" +
                // one dragged far springs out to the border and is sent
                "drag " + tab + "m_TxIcon -200 0\nwait 3\n" +
                "click " + tab + "m_BtnFiltrate\nwait 1\nclick ui_friend_filtrate m_BtnOK\nwait 3\nshow\n" +
                // the settings tab: strangers' claps turned off
                "click ui_society m_Tags3\nwait 1\nclick ui_society m_SocietySetting/m_toogle\nwait 1\n");
            string[] shows = run.Output.Split("> show");
            Assert.Contains("label m_SocietyMakingFriend/m_LabelName: Lily", shows[1]);
            Assert.Contains("label m_SocietyMakingFriend/m_LabelCity: Porto", shows[1]);
            // The like takes Lily off the queue: Jade is next.
            Assert.Contains("label m_SocietyMakingFriend/m_LabelName: Jade", shows[2]);
            Assert.Equal(2, run.Received.Count(r => r == "MSG_C2S_MakeLikeOrDislike"));
            // The tab's radar, the emptied queue's radar and the filter's OK each search.
            Assert.Equal(3, run.Received.Count(r => r == "MSG_C2S_GetRecommendFriends"));
            Assert.DoesNotContain("window ui_friend_filtrate ", run.LastShow);
            run.AssertSent("MSG_C2S_DreamIsland_ChangeClapChoice");
        }

        [Fact]
        public void BabyCare_ActionCardsRefusedInTheHouse_TheBabyCarried_ItsMenuThenOffersRest()
        {
            var run = new PlayerRun("world.replies", "couple.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/BabyHouse/Sprite\nwait 3\n" +
                "click ui_baby_house m_btnFullscreen 334 420\nwait 2\nshow\n" +
                // the action cards are for a carried baby in a room, not in the baby house
                "click ui_baby_quick_action m_root/Action/m_button\nwait 1\nshow\nclick UI_MessageBoxWnd m_BtnOK\nwait 1\n" +
                "click ui_baby_quick_action m_root/TakeAndRest/m_button\nwait 2\n" +
                "click ui_baby_house m_btnFullscreen 334 420\nwait 2\nshow\n");
            string[] shows = run.Output.Split("> show");
            Assert.Contains("label m_root/TakeAndRest/m_label: " + Localization.Get("携带"), shows[1]);
            Assert.Contains("label m_Content: [3C7ACF]" + Localization.Get("携带到房间（例如精灵城），才能使用亲子动作") + "[-]", shows[2]);
            run.AssertNotSent("MSG_C2S_BabyExecuteAction");
            Assert.Single(run.Received, "MSG_C2S_BabyCarry");
            // Bean is carried by the role now: the same button puts it to rest.
            Assert.Equal(Localization.Get("休息"), run.Text("ui_baby_quick_action", "m_root/TakeAndRest/m_label"));
        }

        [Fact]
        public void RoomActionBar_RideRefusedWithoutAMount_TheJogMotionRuns()
        {
            var run = new PlayerRun("world.replies", "spirits.replies", "profile.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnSprite\nwait 1\nclick ui_world m_BRBtnCtrl/m_BtnSpiritCity\nwait 5\n" +
                "click ui_room_common btnRideSpr\nwait 1\n" +
                "click ui_room_common btn_Motion\nwait 1\nshow\n" +
                "click ui_room_common m_runRoot/m_btn_prefab(Clone)\nwait 1\nshow\n");
            Assert.Contains("tip: " + Localization.Get("您当前没有装备坐骑，请到背包中装备坐骑，再切换骑乘。"), run.Output);
            string[] shows = run.Output.Split("> show");
            Assert.Contains("label m_runRoot/m_btn_prefab(Clone)/m_lblName: Jog", shows[1]);
            // The jog is worn by the outfit, then the role runs: the room is told its move type.
            run.AssertSent("MSG_C2S_Item_UpdateClothGroup");
            Assert.Equal(2, run.Received.Count(r => r == "MSG_C2S_ChangeRoomMoveType"));
            Assert.Equal(Localization.Get("奔跑"), run.Text("ui_room_common", "m_lblBtnMotion"));
        }

        [Fact]
        public void StarSignRooms_TheTabListsItsRooms_ASensitiveNameIsRefused_AStarSignRoomIsCreated_ItsHostChangesTheBoss()
        {
            var run = new PlayerRun("world.replies", "dance.replies", "theatre.replies", "profile.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DanceHall/Sprite\nwait 2\n" +
                "click ui_select_room tagManager/m_TagArray1.m_Cell/1\nwait 2\nshow\n" +
                "click ui_select_room m_CreateRoomBtn\nwait 1\n" +
                "click ui_create_room m_RoomName\ntype ui_create_room m_RoomName badword\nclick ui_create_room m_MakeSureBtn\nwait 1\n" +
                "type ui_create_room m_RoomName Lantern Hall\nclick ui_create_room m_MakeSureBtn\nwait 4\nshow\n" +
                // the host's sign boss: an unchanged choice sends nothing; sign 2's boss is sent
                "click ui_waite_room m_SetRoomBtn\nwait 2\nclick ui_change_star_sign_boss btnOK\nwait 1\n" +
                "click ui_waite_room m_SetRoomBtn\nwait 2\nshow\n" +
                "click ui_change_star_sign_boss cellGrid/cellPrefab(Clone)#1\nwait 1\nclick ui_change_star_sign_boss btnOK\nwait 2\n");
            string[] shows = run.Output.Split("> show");
            // The star-sign tab filters on all signs and lists the rooms.
            Assert.Contains("label m_AllStarContent: " + Localization.Get("全部星座"), shows[1]);
            Assert.Contains("label m_SimpRoomItemArray0/m_RoomName: Morning Steps", shows[1]);
            Assert.Contains("tip: 含有敏感词：badword", run.Output);
            Assert.Single(run.Received, "MSG_C2S_CreateRoom");
            Assert.Contains("window ui_waite_room ", shows[2]);
            // The room shows the name typed.
            Assert.Contains("106 Lantern Hall", shows[2]);
            Assert.Contains("label cellGrid/cellPrefab(Clone)/lblName: Sign2", shows[3]);
            // Opened again, it lists each sign once: the first opening's cells went with it.
            Assert.Equal(2, shows[3].Split("lblName: Sign").Length - 1);
            Assert.Single(run.Received, "MSG_C2S_ChangeStarSignBoss");
        }

        [Fact]
        public void CourtyardPets_TheStewardsPetTab_TakesTheDailyReward_OnceADay()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\n" +
                // the steward, turned to and tapped (walked to, then spoken to)
                "drag ui_courtyard_external_main m_CameraCtrl 620 0\nwait 3\nclick ui_courtyard_external_main m_CameraCtrl 1005 459\nwait 6\n" +
                "click ui_courtyard_external_main m_CameraCtrl 826 474\nwait 3\n" +
                "click ui_courtyard_shop_manager m_BtnPet\nwait 1\nclick ui_courtyard_shop_manager m_BtnPetManager\nwait 2\n" +
                "click ui_courtyard_shop_manager PanelPet/m_BtnGet\nwait 2\nshow\n" +
                "click ui_item_reward m_Bg\nwait 1\nclick ui_courtyard_shop_manager PanelPet/m_BtnGet\nwait 1\nshow\n");
            Assert.Contains("label PanelPet/m_LblTip: " + Localization.Get("宠物管理"), run.Output);
            run.AssertSent("MSG_C2S_GetPetDropInfo");
            // Day 1's reward, not yet taken, is taken: the 3 tulip seeds show.
            Assert.Contains("m_countLabel: 3", run.Output.Split("> show")[1]);
            // Taken, its button is gone: a second take is not offered, and nothing more is sent.
            Assert.Contains("not active: ui_courtyard_shop_manager PanelPet/m_BtnGet", run.Output);
            Assert.Single(run.Received, "MSG_C2S_PetDailyReward");
        }

        [Fact]
        public void SpecialGift_ASoldOutPackIsNotOffered_AnotherIsCheckedAndStaysUnpaid()
        {
            var run = new PlayerRun("world.replies", "profile.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_up_button m_BtnSpecialGift\nwait 2\nshow\n" +
                "click ui_special_gift m_grid/1/BtnBuy\nclick ui_special_gift m_grid/2/BtnBuy\nwait 3\nshow\n");
            string first = run.Output.Split("> show")[1];
            // Pack 1's one purchase is made: its price shows on the can't-buy button, its buy button is gone.
            Assert.Contains("label m_grid/1/_@LeftCount: [00ff78]0/1[-]", first);
            Assert.Contains("label m_grid/1/CannotBuy/_@Label: 6.00", first);
            Assert.Contains("not active: ui_special_gift m_grid/1/BtnBuy", run.Output);
            Assert.Contains("label m_grid/2/BtnBuy/_@Label: 30.00", first);
            // Pack 2's charge is checked with the server, then the SDK's pay call pays nothing.
            Assert.Single(run.Received, "MSG_ACCOUNT_C2S_CheckCharge");
            Assert.Contains("pay, with sdk", run.Output);
            Assert.Equal("300", run.Text("ui_world", "panel_1/UI_CommonCurrency/m_Label_Gem"));
        }
    }
}
