/*
 * Checks, on the spirit cultivate window, the rename, the rest toggle, the lock and skill
 * training. It also checks the spirit city's room change and map jumps, and the fashion battle's
 * ranking and its rewards. Each test is one scripted PlayerRun against world.replies and
 * spirits.replies, run in full before any output, received message names or window texts are read.
 * A refusal shows as a tip, and Assert.Single proves the request was sent only once.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The spirit and battle jobs, with stubs/GameServer/world.replies and
    /// spirits.replies.</summary>
    public class SpiritJobTests
    {
        /// <summary>
        /// One script chains actions on the first spirit: an empty rename refused, the rename to
        /// Pippin, the rest toggle and the lock. It ends by training the skill and confirming it
        /// through a message box.
        /// </summary>
        [Fact]
        public void Spirits_RenameRefusesAnEmptyName_ThenRenamesPip_SendsHimToRest_LocksHim_TrainsHisSkill()
        {
            const string cultivate = "click ui_spirit_cultivate ";
            var run = new PlayerRun("world.replies", "spirits.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnSprite\nwait 1\nclick ui_world m_BRBtnCtrl/m_BtnFeed\nwait 2\n" +
                cultivate + "btnChangeName\nwait 1\nclick ui_spirit_change_name btnOk\n" +
                "type ui_spirit_change_name inputName Pippin\nclick ui_spirit_change_name btnOk\nwait 2\n" +
                cultivate + "spiritInfoRoot/Reset/btnResetState\nwait 2\n" + cultivate + "btn_Lock\nwait 2\nshow\n" +
                // The details tab: the battle skill Spark trained, confirmed.
                cultivate + "spiritInfoRoot/LevelUp/btnLevelUp\nwait 2\n" + cultivate + "advanceWnd/tagManager/m_TagArray1.m_Cell/1\nwait 1\n" +
                cultivate + "advanceWnd/grid_Skills/cell_Skill/btn_Train\n" + cultivate + "advanceWnd/grid_Skills/cell_Skill/btn_Confirm\nwait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The first OK, with the input still empty, is refused, so only the named rename is
            // sent.
            Assert.Contains("tip: " + Localization.Get("精灵名字不能为空！"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_Sprite_ChangeName");
            // The first row shows the new name, so the list took the rename's answer.
            Assert.Equal("Pippin", run.Text("ui_spirit_cultivate", "wrapContentHelp/0/m_ArrySpirit0/lbl_Name"));
            run.AssertSent("MSG_C2S_Sprite_ChangeCarried");
            // The lock's answer turns the button into "unlock".
            run.AssertSent("MSG_C2S_LockSprite");
            Assert.Contains("tip: " + Localization.Get("修改精灵锁定状态成功！"), run.Output);
            Assert.Contains("label btn_Lock/label: " + Localization.Get("取消锁定"), run.Output);
            run.AssertSent("MSG_C2S_SpriteSkillUpLevel");
            Assert.Contains("tip: " + Localization.Get("技能升级成功"), run.Output);
            // The skill's level label reads 2 of 10 after one training.
            Assert.Equal("Lv:2/10", run.Text("ui_spirit_cultivate", "advanceWnd/grid_Skills/cell_Skill/lbl_Level"));
        }

        /// <summary>
        /// The first OK, with no room chosen, aims at the current room and is refused. Row 1 is
        /// then picked and joined.
        /// </summary>
        [Fact]
        public void SpiritCity_RoomChange_TheCurrentRoomRefused_AnotherChosen()
        {
            var run = new PlayerRun("world.replies", "spirits.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnSprite\nwait 1\nclick ui_world m_BRBtnCtrl/m_BtnSpiritCity\nwait 5\n" +
                "click ui_spirit btnChangeRoom\nwait 2\nclick ui_change_room btnOK\n" +
                "click ui_change_room m_WrapContentHelp/1\nclick ui_change_room btnOK\nwait 5\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            run.AssertSent("MSG_C2S_GetRoomList");
            Assert.Contains("tip: " + Localization.Get("您已在当前房间！"), run.Output);
            // Only the second OK sends a switch.
            Assert.Single(run.Received, "MSG_C2S_SwitchRoom");
            // Room 8002 is a spirit room: the spirit city's window shows it.
            Assert.Equal("8002", run.Text("ui_spirit", "lblRoomID"));
        }

        /// <summary>
        /// Opens the map twice and confirms jump point 3 each time. The first jump is sent; the
        /// second, made from inside that area, is refused with a tip.
        /// </summary>
        [Fact]
        public void SpiritCity_Map_JumpsToAnArea_TheAreaItIsInRefused()
        {
            var run = new PlayerRun("world.replies", "spirits.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnSprite\nwait 1\nclick ui_world m_BRBtnCtrl/m_BtnSpiritCity\nwait 5\n" +
                "click ui_spirit m_Btn_Map\nwait 1\nshow\nclick ui_spiritmapwnd m_PlayerRoot/3\nclick UI_MessageBoxWnd m_BtnOK\nwait 2\n" +
                "click ui_spirit m_Btn_Map\nwait 1\nclick ui_spiritmapwnd m_PlayerRoot/3\nclick UI_MessageBoxWnd m_BtnOK\nwait 1\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The city's five jump points, named by their areas.
            Assert.Contains("label m_PlayerRoot/5/Label: " + Localization.Get("海底遗迹"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_Sprite_ChangeArea");
            Assert.Contains("tip: " + Localization.Get("已在此区域"), run.Output);
        }

        [Fact]
        public void FashionBattle_TheLobbyAfterTheSettlement_ShowsTheRankingAndItsRewards_NoLoadFails()
        {
            // The grades are drawn at random: after a loss the settlement's Return leads to the lobby;
            // after a first win the story does (its Return is hidden, the click finds it inactive).
            var run = new PlayerRun("world.replies", "spirits.replies");
            // Plays the fashion battle's rounds on fixed waits and takes the settlement's Return.
            // It then opens the ranking and its rewards.
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\nwait 1\nclick ui_world_up_button m_Btn_FashionBattle\nwait 25\n" +
                "click ui_fashion_battle_main m_partInfoList0/m_equipTexture\nwait 9\n" +
                "click ui_fashion_battle_main m_partInfoList0/m_equipTexture\nwait 25\n" +
                "click ui_fashion_battle_actioncard scroll/wrapContent/0/useEquipUnequipBtnGo\nwait 16.5\n" +
                "click ui_catwalk_settlement m_BtnReturn\nwait 6\n" +
                "click ui_fashion_battle m_btnRank\nwait 2\nclick ui_catwalkrank Btn_Reward\nwait 1\nshow\n");
            // The IK patch list and the effects load as what they are asked for: no exception on the path.
            Assert.DoesNotContain("Exception", run.Output);
            // Both the result and the ranking request must have been sent.
            run.AssertSent("MSG_C2S_CatWalk_Result");
            run.AssertSent("MSG_C2S_CatWalk_Rank");
            Assert.Equal("Rose", run.Text("ui_catwalkrank", "m_WrapContentHelper/0/m_PlayerName"));
            // The rewards window: t_catwalk's rules and t_catwalk_rank_award's dance tickets.
            Assert.Equal("The top ten get dance tickets", run.Text("ui_catwalkrank_reward", "lblReward"));
            Assert.Equal("Each stage won adds its grades", run.Text("ui_catwalkrank_reward", "lblRule"));
            // Exactly one goods count label is in the last show, so the rewards list holds one
            // reward item.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(run.LastShow, "label grid/ui_goods_item/m_countLabel"));
        }

        /// <summary>
        /// Uses the same script as the previous test up to the ranking, then presses the rewards
        /// button twice.
        /// </summary>
        [Fact]
        public void FashionBattle_TheRankRewardsAskedTwice_ListEachRewardOnce()
        {
            // The ranking stays under its rewards window, so its button can be clicked again.
            var run = new PlayerRun("world.replies", "spirits.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\nwait 1\nclick ui_world_up_button m_Btn_FashionBattle\nwait 25\n" +
                "click ui_fashion_battle_main m_partInfoList0/m_equipTexture\nwait 9\n" +
                "click ui_fashion_battle_main m_partInfoList0/m_equipTexture\nwait 25\n" +
                "click ui_fashion_battle_actioncard scroll/wrapContent/0/useEquipUnequipBtnGo\nwait 16.5\n" +
                "click ui_catwalk_settlement m_BtnReturn\nwait 6\n" +
                "click ui_fashion_battle m_btnRank\nwait 2\nclick ui_catwalkrank Btn_Reward\nwait 1\nclick ui_catwalkrank Btn_Reward\nwait 1\nshow\n");
            // The second open still lists one count label, so reopening doesn't add the rewards a
            // second time.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(run.LastShow, "label grid/ui_goods_item/m_countLabel"));
        }
    }
}
