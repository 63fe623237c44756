using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Spirits, the spirit city and the spirit battle, with stubs/GameServer/world.replies and
    /// spirits.replies: the role owns six spirits ("Pip", level 5, leads), 20 exp items, 5 hatch keys,
    /// 3 berries and 3 spirit balls, and has 5000 gold.</summary>
    public class SpiritTests
    {
        [Fact]
        public void Spirits_CultivateRefusesThenLevelsUp_Feeds_HatchesWithAKey_AndStartsTheMagicArray()
        {
            const string adv = "click ui_spirit_cultivate advanceWnd/";
            var run = new PlayerRun("world.replies", "spirits.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnSprite\nwait 1\nclick ui_world m_BRBtnCtrl/m_BtnFeed\nwait 2\n" +
                "click ui_spirit_cultivate spiritInfoRoot/LevelUp/btnLevelUp\nwait 2\n" +
                adv + "tagManager/m_TagArray2.m_Cell/2\nwait 1\n" +
                // Nothing chosen, then all 20 items (6000 gold for 5000): both refused; one level goes.
                adv + "btn_ConfirmUpgrade\n" + adv + "btn_Max\n" + adv + "btn_ConfirmUpgrade\n" +
                adv + "tagManager/m_TagArray2.m_Cell/2\n" + adv + "btn_AddOneLevel\n" + adv + "btn_ConfirmUpgrade\nwait 3\n" +
                "click ui_spirit_cultivate btnFeed\nwait 1\nclick ui_spirit_feed items0/btnUse\nwait 2\n" +
                // Ten hatches with five keys open the buy-key window; one hatch goes.
                "click ui_world m_BRBtnCtrl/m_BtnIncubate\nwait 2\nclick ui_spirit_hatch_eggs m_Grid/cell/btn_HatchTen\nwait 1\nshow\n" +
                "click ui_confirm_buy_coin m_btnCancel\nclick ui_spirit_hatch_eggs m_Grid/cell/btn_HatchOne\nwait 5\n" +
                "click ui_world m_BRBtnCtrl/m_BtnArrayDeployment\nwait 2\nclick ui_spirit_magic_array btnLaunch\nwait 4\nshow\n");
            Assert.Equal(2, run.Output.Split("tip: " + Localization.Get("升级所需材料或金币不足")).Length - 1);
            Assert.Single(run.Received, "MSG_C2S_Sprite_LevelUp");
            Assert.Equal("LV6", run.Text("ui_spirit_cultivate", "wrapContentHelp/0/m_ArrySpirit0/lbl_Level"));
            Assert.Equal("18", run.Text("ui_spirit_cultivate", "advanceWnd/cell_SpiritUpgrade_Consumable_List0/lbl_count"));
            // Feeding: satiety 80 -> 90, two berries left.
            run.AssertSent("MSG_C2S_Sprite_Feeding");
            Assert.Equal("90/100", run.Text("ui_spirit_cultivate", "lbl_SatiationLimit"));
            Assert.Equal("2", run.Text("ui_spirit_feed", "items0/lblCount"));
            // Hatching: the buy-key window offers the 5 missing keys; one key hatches pool 1 (4 times now).
            Assert.Contains("window ui_confirm_buy_coin", run.Output);
            Assert.Contains("input m_inputCount: 5", run.Output);
            Assert.Single(run.Received, "MSG_C2S_Sprite_Hatch");
            Assert.Contains("[F73575FF]4[-]", run.Text("ui_spirit_hatch_eggs", "m_Grid/cell/m_totalTimesLabel"));
            run.AssertShown("ui_item_reward");
            // The magic array starts and shows its reward (t_spirit_magic 1: 3 exp items).
            run.AssertSent("MSG_C2S_Sprite_MagicArrayReceive");
            Assert.Equal("x3", run.Text("ui_spirit_magic_array", "rewardWnd/rewardItems0/lblCount"));
        }

        [Fact]
        public void SpiritCity_EntersTheRoom_CatchesLuna_AndTheListShowsHer()
        {
            var run = new PlayerRun("world.replies", "spirits.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnSprite\nwait 1\nclick ui_world m_BRBtnCtrl/m_BtnSpiritCity\nwait 5\n" +
                "click ui_spirit m_CatchBtn/m_Tex_Head\nwait 1\nclick ui_spirit_game_help btnOk\nwait 2\nshow\n" +
                "click ui_spirit_lottery btnClose\nclick ui_spirit btnFeed\nwait 2\nshow\n");
            run.AssertSent("MSG_C2S_QuickEnterRoom");
            run.AssertShown("ui_spirit");
            Assert.Equal("8001", run.Text("ui_spirit", "lblRoomID"));
            // Luna stands next to the role: the catch button sends Sprite_Catch, the slot machine opens.
            run.AssertSent("MSG_C2S_Sprite_Catch");
            Assert.Contains("window ui_spirit_lottery", run.Output);
            Assert.Equal("Luna", run.Text("ui_spirit_cultivate", "wrapContentHelp/0/m_ArrySpirit0/lbl_Name"));
        }

        [Fact]
        public void SpiritBattle_AreaChapterTeamStart_RunsOverTheBattleConnectionToTheSettlement()
        {
            const string chapter = "click ui_spirit_fight_area_chapter ";
            var run = new PlayerRun("world.replies", "spirits.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnSprite\nwait 1\nclick ui_world m_BRBtnCtrl/m_BtnSpiritCity\nwait 5\n" +
                "click ui_spirit m_BtnBattle\nwait 2\nclick ui_spirit_fight_area m_Grid/1/m_BtnSelect\nwait 2\n" +
                chapter + "m_CellContent/0/m_SpriteBg\n" + chapter + "m_TeamSelectScrollView/0\n" + chapter + "m_BtnSingle\nwait 8\n" +
                "click ui_spirit_fight_main m_Grid/1001/m_BtnSkill\nwait 5\nshow\n");
            run.AssertSent("MSG_C2S_PVP_Sprite_CreateTeam");
            run.AssertSent("MSG_C2S_PVP_Sprite_Start");
            // The reply's address and port (this server's battle port) open the battle connection.
            Assert.Contains("pvp MSG_C2P_PVP_Sprite_GameLogin", run.Server.Received);
            Assert.Contains("pvp MSG_C2P_PVP_Sprite_WaitToStart", run.Server.Received);
            Assert.Contains("pvp MSG_C2P_PVP_Sprite_SkillAtc", run.Server.Received);
            run.AssertShown("ui_spirit_fight_main");
            Assert.Equal("Mossy Gate-Easy", run.Text("ui_spirit_fight_main", "m_LblChapter"));
            // The battle's end and reward bring the settlement: Dancer, 2 exp items.
            run.AssertShown("ui_spirit_fight_settlement");
            Assert.Equal("Dancer", run.Text("ui_spirit_fight_settlement", "m_Players0/m_LblName"));
            Assert.Equal("2", run.Text("ui_spirit_fight_settlement", "m_DropGrid/m_DropPrefab/m_LblCount"));
        }
    }
}
