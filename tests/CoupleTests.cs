using Xunit;

namespace Game.Tests
{
    /// <summary>Couple, diary, wedding and baby, with stubs/GameServer/couple.replies: the role enters the
    /// world as the lover of "Partner" (couple 501), pushed with an answer to a world-entry request.</summary>
    public class CoupleTests
    {
        [Fact]
        public void Couple_BreakUpWithTheRightCode_ThenAcceptingTheLetterMakesLoversAgain()
        {
            // The code comes from UnityEngine.Random, whose stand-in starts from seed 0: the same
            // typed lines give the same code, which a first run reads off the window.
            const string breakUp = PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\n" +
                "wait 2\n" +
                "click ui_personal_info_new m_UICoupleCtrl/m_coupleInfoRoot/m_breakUP\n" +
                "wait 1\n" +
                "type ui_confirm_break_up m_input XXXX\n" +
                "click ui_confirm_break_up m_button\n" +
                "show\n";
            var probe = new PlayerRun("world.replies", "couple.replies");
            probe.Run(breakUp);
            string code = probe.Text("ui_confirm_break_up", "m_labelCode").Replace("[b]", "");
            var run = new PlayerRun("world.replies", "couple.replies");
            run.Run(breakUp +
                "type ui_confirm_break_up m_input " + code + "\n" +
                "click ui_confirm_break_up m_button\n" +
                "wait 2\n" +
                "click ui_personal_info_new m_BtnClose\n" +
                "wait 1\n" +
                "click ui_world_chat_ctrl m_BtnLoveLetter/m_icon\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_receive_love_letter m_btnConfirm\n" +
                "wait 2\n" +
                "click ui_world m_BRBtnCtrl/m_BtnMarry\n" +
                "wait 2\n" +
                "show\n");
            // A wrong code is refused before anything is sent; the right one breaks up.
            Assert.Contains("tip: " + Localization.Get("验证码不正确"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_CoupleSeparateRequest");
            Assert.Contains("tip: " + Localization.Get("分手成功！"), run.Output);
            // The partner's letter (ReceiveCoupleRequest) lights the world's letter icon and opens.
            int letter = run.Output.IndexOf("window ui_receive_love_letter", System.StringComparison.Ordinal);
            Assert.True(letter > 0, "no letter window");
            Assert.Contains("Come back to me", run.Output.Substring(letter));
            // Accepting sends ProcessLoveLetter; the reply's couple shows in the wedding lobby.
            run.AssertSent("MSG_C2S_ProcessLoveLetter");
            run.AssertShown("ui_marry_lobby");
            Assert.Equal("Partner", run.Text("ui_marry_lobby", "lblPartnerName"));
        }

        [Fact]
        public void Diary_ChecksInAndWritesAnEntryThroughTheWebService()
        {
            var run = new PlayerRun("world.replies", "couple.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\n" +
                "wait 2\n" +
                "click ui_personal_info_new m_UICoupleCtrl/m_coupleInfoRoot/m_Diary\n" +
                "wait 2\n" +
                "click ui_lover_diary btnCheckin\n" +
                "wait 1\n" +
                "click ui_lover_diary btnWriteDiary\n" +
                "wait 1\n" +
                "click ui_lover_diary_writing btnOk\n" +
                "type ui_lover_diary_writing inputContent We danced all night\n" +
                "click ui_lover_diary_writing btnOk\n" +
                "wait 1\n" +
                "click ui_lover_diary_tips btnOk\n" +
                "wait 2\n" +
                "show\n");
            // The diary's pages come from the web service (the package settings' photoServer).
            run.AssertSent("GET /api/v1/diary/1/501");
            run.AssertShown("ui_lover_diary");
            // CheckInRes: 4 days, 280 intimacy (the world-entry sync said 3 and 260).
            run.AssertSent("MSG_C2S_CoupleDiary_CheckIn");
            Assert.Equal("4", run.Text("ui_lover_diary", "lblCheckinDays"));
            Assert.Contains("280", run.Text("ui_lover_diary", "lblGetLoveValue"));
            // An empty entry goes nowhere; the written one is published, then posted to the web service.
            Assert.Single(run.Received, "MSG_C2S_CoupleDiary_Publish");
            run.AssertSent("POST /api/v1/diary");
            Assert.Contains(run.Server.WebBodies, body => body.Contains("content=We+danced+all+night") && body.Contains("coupleid=501"));
        }

        [Fact]
        public void Wedding_CreatesARoomAndStartsTheCeremony_RefusingARinglessPartnerAndTooLowALevel_ThenTheChurchRingAndLoveTree()
        {
            const string toRoom = PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnMarry\n" +
                "wait 2\n" +
                "click ui_marry_lobby btnCreateRoom\n" +
                "wait 2\n" +
                "click ui_create_marry_room m_MakeSureBtn\n" +
                "wait 4\n" +
                "show\n" +
                "click ui_marry_room btnBegin\n" +
                "wait 4\n" +
                "show\n";
            var run = new PlayerRun("world.replies", "couple.replies", "wedding.replies");
            run.Run(toRoom);
            // The lobby (the partner and a worn ring) lets the room be created; both sit in it.
            run.AssertSent("MSG_C2S_EnterLobby");
            run.AssertSent("MSG_C2S_CreateRoom");
            Assert.Contains("masterPlayers1/lblName: Partner", run.Output);
            // StartWeddingSuc brings the ceremony's window on the scene MarryScene.
            run.AssertSent("MSG_C2S_StartWedding");
            run.AssertShown("ui_wedding");

            // A partner without a ring: the start is refused before anything is sent.
            var ringless = new PlayerRun("world.replies", "couple.replies", "wedding.replies", "wedding-fail.replies");
            ringless.Run(toRoom);
            Assert.Contains("tip: " + Localization.Get("您的情侣未佩戴钻戒"), ringless.Output);
            ringless.AssertNotSent("MSG_C2S_StartWedding");

            // A partner below the wedding's level (t_levellock 306): no room is created.
            var young = new PlayerRun("world.replies", "couple.replies", "wedding.replies", "wedding-young.replies");
            young.Run(toRoom);
            Assert.Contains(string.Format(Localization.Get("结婚需情侣双方均达到{0}级，您的情侣还不满足条件。"), 1), young.Output);
            young.AssertNotSent("MSG_C2S_CreateRoom");

            // Married (church.replies): the church map's ring window wears ring 1; the love tree is
            // watered once with a love coin.
            var church = new PlayerRun("world.replies", "couple.replies", "church.replies");
            church.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Church/Sprite\n" +
                "wait 2\n" +
                "click ui_church_map m_BtnRing\n" +
                "wait 3\n" +
                "click ui_church_ring m_WrapContentHelp/0/m_ArryGoods0/m_BtnUse\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_church_ring m_BtnClose\n" +
                "wait 1\n" +
                "click ui_church_map m_BtnLoveTree\n" +
                "wait 3\n" +
                "click ui_lovetree m_btnOne\n" +
                "wait 4\n" +
                "show\n");
            Assert.Contains("m_ArryGoods0/m_LabelName: Silver Vow", church.Output);
            church.AssertSent("MSG_C2S_Ring_Equip");
            church.AssertSent("MSG_C2S_WaterMarryTree");
            // The reward window keeps the rows of its earlier showing (the world entry's check-in): the love tree's row is among them.
            Assert.Contains("New Game Object/0/m_countLabel: 100", church.LastShow);
        }

        [Fact]
        public void LoveTree_AWateringTheServerRefuses_TakesTheWaitPanelOff()
        {
            // The server refuses the watering (code 5): the message box shows the code's text, and
            // the panel that Watering put up comes off, as after a reward.
            string refuse = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(refuse, "on MSG_C2S_WaterMarryTree\nreply MSG_S2C_WaterMarryTreeRes u32 5 u16 0\n");
            var run = new PlayerRun("world.replies", "couple.replies", "church.replies");
            run.Server.LoadReplies(refuse);
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Church/Sprite\n" +
                "wait 2\n" +
                "click ui_church_map m_BtnLoveTree\n" +
                "wait 3\n" +
                "click ui_lovetree m_btnOne\n" +
                "wait 4\n" +
                "click UI_MessageBoxWnd m_BtnOnlyOK\n" +
                "wait 1\n" +
                "click ui_lovetree m_Panel\n");
            run.AssertSent("MSG_C2S_WaterMarryTree");
            Assert.Contains("not active: ui_lovetree m_Panel", run.Output);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void Baby_FeedsStudiesSolvesThePuzzleRenamesAndTravels_RefusingAnEmptyNameAndTravelWithoutFood()
        {
            // The baby in the house is tapped where the house's camera shows it (334, 420 of 1280 x 720).
            var run = new PlayerRun("world.replies", "couple.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/BabyHouse/Sprite\n" +
                "wait 3\n" +
                "click ui_baby_house m_btnFullscreen 334 420\n" +
                "wait 2\n" +
                "click ui_baby_quick_action m_root/Feed/m_button\n" +
                "wait 2\n" +
                "click ui_baby_feed m_grid/m_objItem\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_baby_feed m_textureModel\n" +
                "wait 2\n" +
                "click ui_baby_house m_btnFullscreen 334 420\n" +
                "wait 2\n" +
                "click ui_baby_quick_action m_root/Study/m_button\n" +
                "wait 2\n" +
                "click ui_baby_study m_btnStudy\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_baby_study m_buttonClose\n" +
                "wait 2\n" +
                "click ui_baby_house m_btnFullscreen 334 420\n" +
                "wait 2\n" +
                "click ui_baby_quick_action m_root/Game/m_button\n" +
                "wait 2\n" +
                "click ui_baby_game m_buttonBeginGame\n" +
                "wait 1\n" +
                "drag ui_baby_game m_game/m_pieces0 24.5 23.25\n" +
                "drag ui_baby_game m_game/m_pieces1 0 11.125\n" +
                "drag ui_baby_game m_game/m_pieces2 -13.375 21.75\n" +
                "drag ui_baby_game m_game/m_pieces3 -20 0\n" +
                "drag ui_baby_game m_game/m_pieces4 22.25 -7.75\n" +
                "drag ui_baby_game m_game/m_pieces5 9.875 0\n" +
                "drag ui_baby_game m_game/m_pieces6 -2.125 -21.4375\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_item_reward m_Bg\n" +
                "click ui_baby_game m_buttonClose\n" +
                "wait 2\n" +
                "click ui_baby_house m_btnFullscreen 334 420\n" +
                "wait 2\n" +
                "click ui_baby_quick_action m_root/Data/m_button\n" +
                "wait 2\n" +
                "click ui_baby_data m_btnChangeName\n" +
                "wait 2\n" +
                "click ui_baby_fix_name m_btnConfirm\n" +
                "type ui_baby_fix_name m_inputNewName Sprout\n" +
                "click ui_baby_fix_name m_btnConfirm\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_baby_data m_btnClose\n" +
                "wait 2\n" +
                "click ui_baby_house m_btnFullscreen 334 420\n" +
                "wait 2\n" +
                "click ui_baby_quick_action m_root/Travel/m_button\n" +
                "wait 2\n" +
                "click ui_baby_travel_prepare m_travelBtn\n" +
                "click ui_baby_travel_prepare m_foodCell/m_addBtn\n" +
                "wait 2\n" +
                "click ui_baby_show_item m_tabel/ui_baby_item\n" +
                "wait 1\n" +
                "click ui_baby_travel_prepare m_travelBtn\n" +
                "wait 2\n" +
                "show\n");
            // GetBaby's baby "Bean" in the house; feeding takes a milk bottle (3 to 2), vitality 20 to 30.
            run.AssertSent("MSG_C2S_GetBaby");
            Assert.Contains("m_babyCtrls0/m_labelName: [3ba5ff]Bean[-]", run.Output);
            run.AssertSent("MSG_C2S_BabyFeed");
            Assert.Contains("m_labelValue: " + string.Format(Localization.Get("活力值：{0}/{1}"), 30, 100), run.Output);
            Assert.Contains("m_grid/m_objItem/m_count: x2", run.Output);
            // Study starts its countdown; the puzzle (t_baby_seven_piece_puzzle's square) solved gives 100.
            run.AssertSent("MSG_C2S_BabyStudy");
            Assert.Contains("m_labelStudy: " + Localization.Get("加速"), run.Output);
            run.AssertSent("MSG_C2S_BabyGame");
            Assert.Contains("m_countLabel: 100", run.Output);
            // An empty name is refused; the new one shows in the data and the house.
            Assert.Contains(Localization.Get("输入不能为空。"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_BabyChangeName");
            Assert.Equal("[3ba5ff]Sprout[-]", run.Text("ui_baby_house", "m_babyCtrls0/m_labelName"));
            // Travel without food is refused; with the rice ball it starts.
            Assert.Contains("tip: " + Localization.Get("请放入旅行必备的口粮"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_BabyTravel");
            Assert.Contains("tip: " + Localization.Get("您的宝宝开始旅行啦~"), run.Output);
        }
    }
}
