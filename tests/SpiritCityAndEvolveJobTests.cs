/*
 * Drives the client through scripted clicks, waits and shows against stubbed server replies, then
 * checks the printed output, the frames the client sent and the texts left on windows. Each test
 * builds a PlayerRun from reply files and runs one script that begins with PlayerRun.EnterWorld.
 * Only after the whole script has run does it assert, so every check reads the finished run.
 * Refusals are proved twice: by the localized tip in the output, and by Assert.Single on
 * run.Received, which fails if the refused attempt also sent its request. Where a test pins the
 * values sent, it reads the frame bodies by offset with BitConverter.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The spirit and battle jobs, with stubs/GameServer/world.replies and
    /// spirits.replies.</summary>
    public class SpiritCityAndEvolveJobTests
    {
        /// <summary>
        /// Opens the sprite menu from the world's bottom-right buttons, then the spirit city. The
        /// five-second wait lets the city's window come up before the next click. Tests that begin
        /// in the city append their own steps to this string.
        /// </summary>
        const string City = "click ui_world m_BRBtnCtrl/m_BtnSprite\nwait 1\nclick ui_world m_BRBtnCtrl/m_BtnSpiritCity\nwait 5\n";

        /// <summary>
        /// Claims the quest reward, dismisses the reward window and clicks the claim again, which
        /// must find the button hidden. The trainer's simple break follows in the same run, so its
        /// checks read the state the reward left.
        /// </summary>
        [Fact]
        public void SpiritCity_TaskRewardOnce_ThenTheTrainersBreak()
        {
            var run = new PlayerRun("world.replies", "spirits.replies");
            run.Run(PlayerRun.EnterWorld + City +
                "click ui_spirit m_Btn_SpiritTask\nwait 2\nshow\n" +
                "click ui_spirit_task_collect m_Btn_TaskInfo_GetReward\nwait 2\nshow\nclick ui_item_reward m_Bg\nwait 1\n" +
                "click ui_spirit_task_collect m_Btn_TaskInfo_GetReward\nwait 1\nclick ui_spirit_task_collect m_Btn_Close\nwait 1\n" +
                "click ui_spirit m_Btn_Trainer\nwait 2\nshow\nclick ui_spirit_trainer m_Btn_Simple_BreakUp\nwait 2\nshow\n");
            // Any exception printed anywhere during the script fails the test, whatever else the
            // output shows.
            Assert.DoesNotContain("Exception", run.Output);
            // The daily task (t_spirit_quest 11001, completed 3 of 3) and its reward of 5 spirit exp items.
            Assert.Contains("label m_Label_TaskInfo_Process: " + string.Format(Localization.Get("进度： {0}：{1}/{2}"), "Caught", 3, 3), run.Output);
            Assert.Contains("label m_Root/New Game Object/0/m_countLabel: 5", run.Output);
            // Rewarded, its button hides: the second click sends nothing.
            Assert.Contains("not active: ui_spirit_task_collect m_Btn_TaskInfo_GetReward", run.Output);
            // Assert.Single with a value fails unless exactly one received item equals it, so the
            // second reward click must not have sent a second submit.
            Assert.Single(run.Received, "MSG_C2S_SubmitQuest");
            // The trainer at level 1 (t_spirit_break 1): the break raises the cap to 20, then the next costs 10 items.
            Assert.Contains("label m_Label_Simple_Break_Tip: " + string.Format(Localization.Get("突破后等级上限提升为{0}"), 20), run.Output);
            run.AssertSent("MSG_C2S_BreakRole");
            // The break window's next-level label reads 20, the same cap the trainer's tip
            // announced.
            Assert.Equal("20", run.Text("ui_trainer_break_up", "m_Label_Trainer_NextLevel"));
            Assert.Equal(string.Format(Localization.Get("当前等级上限为{0}"), 20), run.Text("ui_spirit_trainer", "m_Label_Simple_LevelTip"));
            // The material row shows held over needed: 15 in the bag against the 10 the next break
            // asks.
            Assert.Equal("15/10", run.Text("ui_spirit_trainer", "m_Obj_Simple_Break_MaterialRoot/m_Item_Simple_BreakItem(Clone)/m_Label_NumNeed"));
        }

        /// <summary>
        /// Runs the same claim against a quest list trimmed to one entry, so the refresh after the
        /// reward meets a quest it has no entry for.
        /// </summary>
        [Fact]
        public void SpiritCity_TaskRewardTaken_WithOnlyTheCollectQuestListed()
        {
            // The daily list holds the collect quest 11001 only: the dots' refresh after the reward reads the
            // missing battle quest as unclaimable.
            string replies = System.IO.Path.GetTempFileName();
            // Copies the stock spirits.replies into a temp file and swaps the two-entry quest list
            // reply for a one-entry one. Replace only matches the exact text, newlines and
            // indentation included.
            System.IO.File.WriteAllText(replies, System.IO.File.ReadAllText(System.IO.Path.Combine(PlayerRun.Root(), "stubs", "GameServer", "spirits.replies"))
                .Replace("reply MSG_S2C_GetQuestListRes u16 2\n    u32 11001 u8 3 u32 3\n    u32 11002 u8 0 u32 0\n", "reply MSG_S2C_GetQuestListRes u16 1\n    u32 11001 u8 3 u32 3\n"));
            // Replace changes nothing when its text isn't found, so this proves the edited file
            // really lost quest 11002 before the run relies on that.
            Assert.DoesNotContain("u32 11002 u8 0", System.IO.File.ReadAllText(replies));
            var run = new PlayerRun("world.replies", replies);
            run.Run(PlayerRun.EnterWorld + City + "click ui_spirit m_Btn_SpiritTask\nwait 2\n" +
                "click ui_spirit_task_collect m_Btn_TaskInfo_GetReward\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // With the shortened list the claim is still sent and the progress label still reads 3
            // of 3.
            run.AssertSent("MSG_C2S_SubmitQuest");
            Assert.Contains("label m_Label_TaskInfo_Process: " + string.Format(Localization.Get("进度： {0}：{1}/{2}"), "Caught", 3, 3), run.Output);
        }
            /// <summary>
            /// Opens the first spirit's evolve tab and tries to evolve with nothing chosen. It then
            /// clicks four chooser cells where three are allowed, confirms the choice and evolves
            /// through the message box.
            /// </summary>
            [Fact]
        public void Spirits_EvolveRefusedWithoutMaterials_ThreeChosen_TheFourthRefused_PipEvolves()
        {
            // Prefixes for clicks on the cultivate window and on the cells of the evolve material
            // chooser.
            const string cultivate = "click ui_spirit_cultivate ";
            const string choose = "click ui_spirit_evolution_choosewnd contentHelper/";
            var run = new PlayerRun("world.replies", "spirits.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnSprite\nwait 1\nclick ui_world m_BRBtnCtrl/m_BtnFeed\nwait 2\n" +
                cultivate + "spiritInfoRoot/LevelUp/btnLevelUp\nwait 2\n" + cultivate + "advanceWnd/tagManager/m_TagArray3.m_Cell/3\nwait 1\n" +
                cultivate + "advanceWnd/btnEvolution\nwait 1\n" + cultivate + "advanceWnd/list_Evolution_ConsumablesUI0\nwait 2\n" +
                choose + "0/cells0\n" + choose + "1/cells0\n" + choose + "2/cells0\n" + choose + "3/cells0\nwait 1\n" +
                "click ui_spirit_evolution_choosewnd btnOk\nwait 1\nshow\n" + cultivate + "advanceWnd/btnEvolution\nwait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\nwait 6\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The first evolve attempt, made before any material is chosen, is refused with a tip.
            Assert.Contains("tip: " + Localization.Get("进化所需材料或金币不足"), run.Output);
            // Once three materials are held, the fourth choice is refused with its own tip.
            Assert.Contains("tip: " + Localization.Get("已经选择足够数量材料，不可继续选择"), run.Output);
            // t_spirit 101's price; Bo, Cy and Di spent: the list keeps Pip, Ed and Fu.
            Assert.Contains("label advanceWnd/lblEvolutionPrice: 1000", run.Output);
            // Only the confirmed evolve reaches the server; the refused attempt sends nothing.
            Assert.Single(run.Received, "MSG_C2S_Sprite_Evolve");
            // After the evolve the list has three rows: row 1 is Ed, row 2 is Fu, and no row 3
            // appears in the last show.
            Assert.Equal("Ed", run.Text("ui_spirit_cultivate", "wrapContentHelp/1/m_ArrySpirit0/lbl_Name"));
            Assert.Equal("Fu", run.Text("ui_spirit_cultivate", "wrapContentHelp/2/m_ArrySpirit0/lbl_Name"));
            Assert.DoesNotContain("wrapContentHelp/3/m_ArrySpirit0/lbl_Name", run.LastShow);
        }
            [Fact]
        public void Spirits_SummonRefusedWithTooFewShards_LunaSummonedFromThirty()
        {
            const string cultivate = "click ui_spirit_cultivate ";
            var run = new PlayerRun("world.replies", "spirits.replies");
            // Switches to the shards tab and tries to summon from the second row, then summons
            // from the first row.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnSprite\nwait 1\nclick ui_world m_BRBtnCtrl/m_BtnFeed\nwait 2\n" +
                cultivate + "btn_Spirit_Partial\nwait 1\nshow\n" +
                cultivate + "wrapContentHelp/1/m_ArrySpirit0\nwait 1\n" + cultivate + "spiritInfoRoot/Summon/btnSummon\nwait 1\n" +
                cultivate + "wrapContentHelp/0/m_ArrySpirit0\nwait 1\n" + cultivate + "spiritInfoRoot/Summon/btnSummon\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The shards tab: Luna's 30 of 30 first, Pip's 5 of 30 after.
            Assert.Contains("label wrapContentHelp/0/m_ArrySpirit0/clipRoot: " + Localization.Get("碎片：") + "30/30", run.Output);
            // The summon from too few shards (Pip's 5 of 30) is refused with a tip, so only Luna's
            // summon is sent.
            Assert.Contains("tip: " + Localization.Get("您当前持有的碎片不足，无法召唤精灵哦"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_Sprite_Summon");
            // Luna's shards are spent: only Pip's remain, and the summon's window shows.
            Assert.Equal("Pip Shard", run.Text("ui_spirit_cultivate", "wrapContentHelp/0/m_ArrySpirit0/lbl_Name"));
            Assert.DoesNotContain("wrapContentHelp/1/m_ArrySpirit0/lbl_Name", run.LastShow);
            run.AssertShown("ui_spirit_summonEvolution");
        }
            [Fact]
        public void Spirits_Team_ASecondOfTheSameKindRefused_BoTakesPipsPlace()
        {
            const string cultivate = "click ui_spirit_cultivate ";
            var run = new PlayerRun("world.replies", "spirits.replies");
            // On the team tab the second row is picked, then the first, then the second again.
            // Closing the preset root then sends the edited team.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnSprite\nwait 1\nclick ui_world m_BRBtnCtrl/m_BtnFeed\nwait 2\n" +
                cultivate + "btn_Team\nwait 1\nshow\n" + cultivate + "wrapContentHelp/1/m_ArrySpirit0\nwait 1\n" +
                cultivate + "wrapContentHelp/0/m_ArrySpirit0\n" + cultivate + "wrapContentHelp/1/m_ArrySpirit0\nwait 1\n" +
                cultivate + "teamPresetRoot/container_Close\nwait 2\n");
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Contains("label teamPresetRoot/root/cell/lbl_TeamNumber: " + Localization.Get("队伍6"), run.Output);
            // Bo is of Pip's kind (t_spirit group 101): refused while Pip is in the team.
            Assert.Contains("tip: " + Localization.Get("同一编队中同一系列的精灵不能重复选择"), run.Output);
            // Closing the presets sends team 1 (the only team): Bo alone, at position 1.
            byte[] edit = run.Server.Frames.Single(f => f.Key == "MSG_C2S_EditSpriteTeam").Value;
            // Byte 0 holds team 1 and the next two bytes, little-endian, hold 1. The body must
            // contain the ASCII text S2, and its last byte is position 1.
            Assert.Equal(1, edit[0]);
            Assert.Equal(1, System.BitConverter.ToUInt16(edit, 1));
            Assert.Contains("S2", System.Text.Encoding.ASCII.GetString(edit));
            Assert.Equal(1, edit[edit.Length - 1]);
        }
            [Fact]
        public void MagicArray_SpeedUp_TooFewGemsForAnHourRefused_TenMinutesOff()
        {
            const string speedUp = "click ui_spirit_magic_array_speed_up ";
            var run = new PlayerRun("world.replies", "spirits.replies");
            // Launches the magic array and opens its speed-up. The maximum is asked for and
            // refused for gems; the recharge tips are dismissed and the minimum is asked for.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnSprite\nwait 1\nclick ui_world m_BRBtnCtrl/m_BtnArrayDeployment\nwait 2\n" +
                "click ui_spirit_magic_array btnLaunch\nwait 8\nclick ui_spirit_magic_array btnSpeedUp\nwait 1\nshow\n" +
                speedUp + "btnMax\n" + speedUp + "btnOK\nwait 1\nshow\nclick ui_rechrage_tips m_Close\nwait 1\n" +
                speedUp + "btnMin\n" + speedUp + "btnOK\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // t_sundry 17 and t_system_config 70: 100 gems for 10 minutes.
            Assert.Contains("label lblOnePrices: " + string.Format(Localization.Get("[ff4c7f]{0}/{1}[505050]分钟"), 100, 10), run.Output);
            // The hour's countdown takes 6 (600 gems, the role has 300): the recharge tips, nothing sent.
            Assert.Contains("label lblTotalPrices: 600", run.Output);
            // The refused maximum opens the recharge tips window and sends nothing.
            Assert.Contains("window ui_rechrage_tips", run.Output);
            // Only the minimum's request reaches the server.
            Assert.Single(run.Received, "MSG_C2S_Sprite_MagicArraySpeedUp");
            // The body's first two bytes hold 10, the minutes taken off: one step of 100 gems,
            // within the role's 300.
            Assert.Equal(10, System.BitConverter.ToInt16(run.Server.Frames.Single(f => f.Key == "MSG_C2S_Sprite_MagicArraySpeedUp").Value, 0));
            // The prefix leaves the last seconds digit free, so the check holds whichever second
            // the final show lands on.
            Assert.StartsWith("00:49:5", run.Text("ui_spirit_magic_array", "cdCtrl"));
        }
            [Fact]
        public void SpiritCity_Exchange_TooFewGoldBellsRefused_FiveExpItemsForThirty()
        {
            var run = new PlayerRun("world.replies", "spirits.replies");
            // The second item is tried first, at 80 against 50 bells, and refused. The first item,
            // at 30, is then bought; each attempt goes through a confirm box.
            run.Run(PlayerRun.EnterWorld + City +
                "click ui_spirit m_Btn_Exchange\nwait 3\nshow\nclick ui_spirit_exchange m_Obj_Grid/1/m_BtnExchange\nwait 1\nshow\n" +
                "click UI_MessageBoxWnd m_BtnOK\nwait 1\nclick ui_spirit_exchange m_Obj_Grid/0/m_BtnExchange\nwait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // t_spirit_exchange's prices against the 50 gold bells in the bag.
            Assert.Contains("label m_Obj_Grid/1/m_LabelPrice: 80", run.Output);
            Assert.Contains("label m_LabelCoinCount: 50", run.Output);
            // The refusal text is matched anywhere in the output, not only as a tip line.
            Assert.Contains(Localization.Get("金铃不足，不能兑换！"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_Sprite_Exchange");
            // The exchange body starts with item id 1, the first grid row, priced at 30.
            Assert.Equal(1, System.BitConverter.ToUInt16(run.Server.Frames.Single(f => f.Key == "MSG_C2S_Sprite_Exchange").Value, 0));
            // The reward window's count label shows the 5 exp items bought.
            Assert.Equal("5", run.Text("ui_item_reward", "m_Root/New Game Object/0/m_countLabel"));
        }
            [Fact]
        public void SpiritCity_Exchange_TheLockedItemsUnlockSendsItsOwnId()
        {
            var run = new PlayerRun("world.replies", "spirits.replies");
            // The list's second item (t_spirit_exchange 2, the berries) locked.
            string locked = System.IO.Path.GetTempFileName();
            // A reply file written for this test only: its exchange list reply marks the second
            // item locked, and it adds an unlock reply. It is loaded onto the server before Run
            // and deleted once loaded.
            System.IO.File.WriteAllText(locked, "on MSG_C2S_Sprite_GetExchangeList\nreply MSG_S2C_Sprite_GetExchangeListRes u8 0 u16 0 u16 2 u16 1 bool true bool false u16 2 bool true bool true\n" +
                "on MSG_C2S_Sprite_ExchangeUnlock\nreply MSG_S2C_Sprite_ExchangeUnlockRes u32 0 u16 $got@0\n");
            run.Server.LoadReplies(locked);
            System.IO.File.Delete(locked);
            // Row 1's unlock button is clicked and confirmed without the row being chosen first.
            run.Run(PlayerRun.EnterWorld + City +
                "click ui_spirit m_Btn_Exchange\nwait 3\nclick ui_spirit_exchange m_Obj_Grid/1/m_BtnUnlock\nwait 1\n" +
                "click UI_MessageBoxWnd m_BtnOK\nwait 2\n");
            Assert.DoesNotContain("Exception", run.Output);
            // Unlocked without choosing the item first: the request names the item whose unlock was confirmed.
            Assert.Equal(2, System.BitConverter.ToUInt16(run.Server.Frames.Single(f => f.Key == "MSG_C2S_Sprite_ExchangeUnlock").Value, 0));
        }
            [Fact]
        public void SpiritBattle_TheChaptersBuffBagAndShop_ATonicUsed()
        {
            const string chapter = "click ui_spirit_fight_area_chapter ";
            var run = new PlayerRun("world.replies", "spirits.replies");
            // Enters the battle area's second entry, opens the buff window and uses its first
            // item. It then opens the shop and the bag from the chapter window.
            run.Run(PlayerRun.EnterWorld + City +
                "click ui_spirit m_BtnBattle\nwait 2\nclick ui_spirit_fight_area m_Grid/1/m_BtnSelect\nwait 2\n" +
                chapter + "m_BtnBuff\nwait 2\nshow\nclick ui_spirit_fight_buff m_CellContent/0/m_BtnSelect\nwait 2\nshow\n" +
                "click ui_spirit_fight_buff m_BtnClose\nwait 1\n" + chapter + "m_BtnShop\nwait 2\n" + chapter + "m_BtnBag\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // t_spirit_medicament's tonic, 2 in the bag and no buff on; used: 1 left, three battles.
            Assert.Contains("label m_CellContent/0/m_LblContent: Attack +10% for three battles", run.Output);
            // Before use, the remaining label shows a dash because no buff is on.
            Assert.Contains("label m_CellContent/0/m_LblLeft: -", run.Output);
            Assert.Single(run.Received, "MSG_C2S_UseSpriteItem");
            Assert.Contains("tip: " + Localization.Get("成功使用"), run.Output);
            // After use, the remaining label reads 3 battles and the item count drops from 2 to 1.
            Assert.Contains("label m_CellContent/0/m_LblLeft: " + string.Format(Localization.Get("剩余{0}次"), 3), run.Output);
            Assert.Contains("label m_CellContent/0/m_GoodItemRoot/ui_goods_item/m_countLabel: 1", run.Output);
            // The shop is the city's exchange, the bag the spirits' window.
            run.AssertSent("MSG_C2S_Sprite_GetExchangeList");
            // The shop opened the exchange list, whose first price of 30 matches the exchange
            // test.
            Assert.Equal("30", run.Text("ui_spirit_exchange", "m_Obj_Grid/0/m_LabelPrice"));
            Assert.Equal("Pip", run.Text("ui_spirit_cultivate", "wrapContentHelp/0/m_ArrySpirit0/lbl_Name"));
        }
            [Fact]
        public void CasualBattleForTwo_NobodyTickedSendsNoInvite_LilyInvited_TheRewardsPreviewed()
        {
            const string invite = "click ui_invite_friends ";
            var run = new PlayerRun("world.replies", "spirits.replies");
            // Closes the check-in window first. The challenge hall's first item opens casual
            // battle, the double mode creates a team, and the second head's add button opens the
            // invite list.
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\nwait 1\nclick ui_world m_BRBtnCtrl/m_BtnChallenge\nwait 3\nclick ui_bulim_gather mainItemArray0\nwait 2\n" +
                "click ui_casual_battle m_BtnDouble\nwait 2\nclick ui_casual_battle_role m_DoubleHeadAdd1\nwait 2\nshow\n" +
                invite + "btnConfirm\nwait 1\n" + invite + "cellContent/0/checkBox\n" + invite + "btnConfirm\nwait 2\n" +
                "click ui_casual_battle_role m_BtnGift\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The team for two (type 2 sent and echoed): the role in the first of two places.
            Assert.Equal(2, run.Server.Frames.Single(f => f.Key == "MSG_C2S_PVP_CreateTeam").Value[0]);
            Assert.Contains("label m_DoubleHeadInfo0/m_labelName: Dancer", run.Output);
            Assert.Contains("label cellContent/0/nameLbl: Lily", run.Output);
            // Confirm with nobody ticked sends nothing; Lily ticked is invited, and the window closes.
            Assert.Single(run.Received, "MSG_C2S_PVP_InvitePlayer");
            // The invited id is read as a 32-bit value at offset 2 of the body, giving 20002.
            Assert.Equal(20002u, System.BitConverter.ToUInt32(run.Server.Frames.Single(f => f.Key == "MSG_C2S_PVP_InvitePlayer").Value, 2));
            // After the invite, the invite window is absent from the last show.
            Assert.DoesNotContain("window ui_invite_friends", run.LastShow);
            // The gift: t_match_reward_pre 1.
            Assert.Equal("Win casual battles for dance tickets", run.Text("ui_match_reward_preview", "desc"));
        }
            [Fact]
        public void ChallengeHall_OwnMatchInsideTheMorningHours_ThenCancelled()
        {
            var run = new PlayerRun("world.replies", "spirits.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\nwait 1\nclick ui_world m_BRBtnCtrl/m_BtnChallenge\nwait 3\n" +
                "click ui_bulim_gather matchBtnSpr\nwait 3\nshow\nclick ui_bulim_gather matchNode/cancelMatchBtn\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            // The server's time (00:53) lies in t_system_config 40's hours: the match is asked for,
            // its 30 s count down shows, and the cancel is sent.
            Assert.Matches("label countDowmTimeLbl: 距结束3时5\\d分\\d+秒", run.Output);
            run.AssertSent("MSG_C2S_DancePartyApplyMatch");
            Assert.Contains("label matchTimeCoundDownLbl: 2", run.Output);
            run.AssertSent("MSG_C2S_DancePartyCancelMatch");
            // The hall's first item keeps its name through the match and the cancel.
            Assert.Equal("CasualBattle", run.Text("ui_bulim_gather", "mainItemArray0/nameLbl"));
        }
    }
}
