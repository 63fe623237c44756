/*
 * Shows the chapters of one spirit-fight area, with a detail panel for the selected chapter and
 * difficulty, a preset-team picker, and buttons for single or team battles. OnShowWnd reads the
 * area id and fills a wrap-content list with the chapter ids of that area's groups. A
 * "Str_OnClickSpiritFlghtAreaChapter" message fills the detail panel, and
 * "Str_OnSpriteFightSelectDiff" does the same for a difficulty picked in the difficulty panel. The
 * selected group, difficulty and chapter id are kept in fields. The difficulty panel and the
 * single-battle button read them, and "Str_OnSpriteFightCreateTeamRes" checks power before the
 * battle starts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ClientData;
using JallaRa;
using Room;
using Common;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_Spirit_Fight_AreaChapterWnd : UIWndBase
    {
        [SerializeField]
        UITextureEx m_TexBg;       
        [SerializeField]
        UITextureEx m_TexBg1;
        [SerializeField]
        UITextureEx m_TexBgLeft;
        [SerializeField]
        UITextureEx m_TexBgTitle;

        [SerializeField]
        GameObject m_BtnClose;
        [SerializeField]
        GameObject m_BtnHelp;
        [SerializeField]
        GameObject m_BtnBag;
        [SerializeField]
        GameObject m_BtnShop;
        [SerializeField]
        GameObject m_BtnBuff;

        [SerializeField]
        GameObject m_CellPrefab;
        [SerializeField]
        UIWrapContentHelper m_CellContent;
        /// <summary>
        /// Cell components created once from the prefab; they are indexed by wrap index, not by
        /// data index.
        /// </summary>
        List<UI_Cell_Spirit_Fight_AreaChapter> m_ListCell = new List<UI_Cell_Spirit_Fight_AreaChapter>();
        /// <summary>
        /// Data behind the list, indexed by data index; m_MaxCount mirrors its count.
        /// </summary>
        List<uint> m_ChapterIDs = new List<uint>();


        [SerializeField]
        UILabel m_LblTitleAreaName;//区域名
        [SerializeField]
        UISprite m_SpriteAreaIcon;//区域icon

        [SerializeField]
        UILabel m_LblAreaChapterName;//名字
        [SerializeField]
        UILabel m_LblLevel;//等级
        [SerializeField]
        UILabel m_LblBossLevel;
        [SerializeField]
        UILabel m_LblBossName;
        [SerializeField]
        UITextureEx m_TexBossIcon;
        [SerializeField]
        UISprite m_BossAttribute;
        [SerializeField]
        UIGrid m_RewardGrid;
        [SerializeField]
        UIGrid m_MayRewardGrid;
        /// <summary>
        /// Reward widget pools that only grow; surplus widgets are hidden rather than destroyed.
        /// </summary>
        List<GoodsItemCtrl> m_RewardItemList = new List<GoodsItemCtrl>();
        List<GoodsItemCtrl> m_MayRewardItemList = new List<GoodsItemCtrl>();
        [SerializeField]
        GameObject m_BtnTeam;
        [SerializeField]
        GameObject m_BtnSingle;
        [SerializeField]
        UILabel m_LblTeamConsumes;
        [SerializeField]
        UILabel m_LblSingleConsumes;

        [SerializeField]
        GameObject m_BtnDiffShow;
        [SerializeField]
        UILabel m_LblDiff;

        [SerializeField]
        GameObject m_DiffPanel;
        [SerializeField]
        GameObject m_BtnDiffPanelClose;
        [SerializeField]
        UI_Cell_Spirit_Fight_Diff[] m_CellDiffs;
        [SerializeField]
        UISprite m_SpriteDiff;
        [SerializeField]
        UIScrollView m_DiffScrollView;
        [SerializeField]
        UIGrid m_GridDiff;

        [SerializeField]
        UIScrollView m_TeamSelectScrollView;     // 选择队伍
        [SerializeField]
        UISprite[] m_SpriteTeamSelect;              // 选择预设队伍
        [SerializeField]
        UILabel[] m_LblTeams;                       // 队伍名
        [SerializeField]
        UI_Spirit_Trainer_Team_TeamEditCell[] m_Obj_Trainer_Team_EditCells;// 队伍编辑格子


        uint m_AreaID;
        /// <summary>
        /// Data index drawn as selected when cells are wrapped; in this class it is only ever set
        /// to 0.
        /// </summary>
        int m_SelectIndex = 0;
        int m_MaxCount = 0;
        /// <summary>
        /// A 1-based preset id, always the 0-based select index plus one.
        /// </summary>
        byte m_SelectPresentID;// 当前展示的预设

        ESpriteTeamLevel m_DiffLevel;
        /// <summary>
        /// The chapter that OnClickSingle sends; it is assigned only in ShowSelectDiff, so it stays
        /// 0 until a chapter or difficulty has been chosen.
        /// </summary>
        uint m_SelectChapterID;
        uint m_SelectGroup;

        Action quiteSucess;
        /// <summary>
        /// Set once and never reset here, so the difficulty panel auto-scrolls at most once per
        /// window instance.
        /// </summary>
        bool isFirstDiffDragScroll;

        /// <summary>
        /// The id travels as the window's extra data and comes back in OnShowWnd as the area id.
        /// </summary>
        public static void Create(uint id, UIFlag preFlag = UIFlag.none, UIFlag hideFlag = UIFlag.none)
        {
            UIManager.ShowUISync(UIFlag.ui_spirit_new, UIFlag.ui_spirit_fight_area_chapter, preFlag, true, id, hideFlag);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_fight_area_chapter;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // Handlers are bound once per instance; every team-select sprite shares one handler,
            // which reads its index from the GameObject name.
            UIEventListener.Get(m_BtnClose).onClick = OnClickClose;
            UIEventListener.Get(m_BtnBag).onClick = OnClickBag;
            UIEventListener.Get(m_BtnShop).onClick = OnClickShop;
            UIEventListener.Get(m_BtnBuff).onClick = OnClickBuff;
            UIEventListener.Get(m_BtnTeam).onClick = OnClickTeam;
            UIEventListener.Get(m_BtnSingle).onClick = OnClickSingle;
            for (int i = 0, length = m_SpriteTeamSelect.Length; i < length; i++)
            {
                UIEventListener.Get(m_SpriteTeamSelect[i].gameObject).onClick = OnClickTeamSelect;
            }
            UIEventListener.Get(m_BtnDiffShow).onClick = OnClickDiffShow;
            UIEventListener.Get(m_BtnDiffPanelClose).onClick = OnClickDiffClose;

            UIEventListener.Get(m_BtnHelp).onClick = go => { UI_Help.Create(HelpType.SpiritBattle); };

            // The wrap helper calls OnInitializeItem whenever it reuses a cell for another data
            // index.
            m_CellContent.onInitItem = OnInitializeItem;

            // These paths must match the prefab hierarchy, or Find returns null for the anchor
            // passed on.
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_6/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_6/Anchor_TR"), ESafeArea.Right,new List<string> { "CurrencyRoot/Sprite_TopCurrencyBG" });

            SafeArea.AddComponent(transform.Find("panel_5/Info/Left"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("panel_5/Info/Right"), ESafeArea.Right);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Each AddListener here has a matching RemoveListener in RemoveMessage with the same
            // name and delegate, so handlers do not pile up across shows.
            Messenger<uint, bool>.AddListener("Str_OnClickSpiritFlghtAreaChapter", OnClickSpiritFlghtAreaChapter);
            Messenger<GameMsg_S2C_GetRoleSpriteTeamInfoRes>.AddListener("Str_OnGetRoleSpriteTeamInfo", OnGetRoleSpriteTeamInfoRes);
            Messenger<ESpriteTeamLevel, uint>.AddListener("Str_OnSpriteFightSelectDiff", OnSelectDiff);
            Messenger.AddListener("Str_OnSpriteFightCreateTeamRes", OnCreateTeamRes);
            Messenger.AddListener("Str_OnUpdateSpiritTeam", UpdateSpiritTeam);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<uint, bool>.RemoveListener("Str_OnClickSpiritFlghtAreaChapter", OnClickSpiritFlghtAreaChapter);
            Messenger<GameMsg_S2C_GetRoleSpriteTeamInfoRes>.RemoveListener("Str_OnGetRoleSpriteTeamInfo", OnGetRoleSpriteTeamInfoRes);
            Messenger<ESpriteTeamLevel, uint>.RemoveListener("Str_OnSpriteFightSelectDiff", OnSelectDiff);
            Messenger.RemoveListener("Str_OnSpriteFightCreateTeamRes", OnCreateTeamRes);
            Messenger.RemoveListener("Str_OnUpdateSpiritTeam", UpdateSpiritTeam);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Unboxing needs the exact type, so ExData must hold a boxed uint; a boxed int would
            // throw InvalidCastException.
            m_AreaID = (uint)wndData.ExData;
            m_SelectIndex = 0;
            ClientSpirit.Singleton.areaId = m_AreaID;

            m_TexBg.SetMainTexture("SpiritImage/", "bg_spirit_battle_team");
            m_TexBg1.SetMainTexture("SpiritImage/", "bg_spirit_battle_team_boss");
            m_TexBgLeft.SetMainTexture("SpiritImage/", "bg_spirit_fight_chapter");
            m_TexBgTitle.SetMainTexture("SpiritImage/", "bg_spirit_fight_title");
            Item_t_spirit_fight_area item = Config_t_spirit_fight_area.Singleton.GetConfig(m_AreaID);
            m_LblTitleAreaName.text = item.f_AreaName;
            m_SpriteAreaIcon.spriteName = item.f_Picture;

            // Cells are built only on the first show; later shows reuse m_ListCell and only change
            // the item range.
            if (!m_CellContent.WasInitPrefab)
            {
                m_ListCell.Clear();
                var cells = m_CellContent.PrepareCell(m_CellPrefab);
                for (int i = 0, imax = cells.Count; i < imax; ++i)
                {
                    cells[i].SetActive(false);
                    UI_Cell_Spirit_Fight_AreaChapter cell = cells[i].GetComponent<UI_Cell_Spirit_Fight_AreaChapter>();
                    m_ListCell.Add(cell);
                }
            }

            var dic = Config_t_spirit_fight_chapter.Singleton.GetGroups(m_AreaID);//获取章节组列表
            // Copies the dictionary's values, so the list order follows the dictionary's
            // enumeration order.
            m_ChapterIDs = new List<uint>(dic.Values); //每个组里选择最低难度放到显示列表里

            m_MaxCount = m_ChapterIDs.Count;
            m_CellContent.SetItemRange(m_ChapterIDs.Count);
            // Resets the list to its start, because the item count may differ from the previous
            // area.
            m_CellContent.ResetPanelAndClildPos();

            for (int i = 0, max = m_LblTeams.Length; i < max; i++)
            {
                // Index 0 gives "队伍" followed by the capital-number text for 1, and so on.
                m_LblTeams[i].text = string.Format("{0}{1}", Localization.Get("队伍"), ClientSpirit.Singleton.GetStringNumberCapital(i + 1));
            }

            // When trainer info is not loaded yet, the preset is drawn later by
            // OnGetRoleSpriteTeamInfoRes; otherwise preset 1 is drawn at once.
            if (!ClientSpirit.Singleton.IsInitSpiritTrainerInfo)
            {
                ClientSpirit.Singleton.SendGetRoleSpriteTeamInfo();
            }
            else
            {
                ShowSpiritTeam(0);
            }

            ClientSpirit.Singleton.SendGetSpriteRolePowerInfo();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        public override void OnReadShow()
        {
            // CurTrainerTeamId is 1-based; an index above 3 (preset 5 or later) scrolls the picker
            // so the highlighted preset is visible.
            byte index = (byte)(ClientSpirit.Singleton.CurTrainerTeamId - 1);
            if (index > 3)
            {
                m_TeamSelectScrollView.Scroll(2.1f);
            }
            RefreshTeamSpriteSelect(index);
        }

        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // The helper can ask for data indices past the list. For example, with 3 chapters and
            // 5 cells, indices 3 and 4 are hidden.
            if (minIndex >= m_MaxCount)
            {
                m_ListCell[wrapIndex].Hide();
                return;
            }
            // minIndex is the data index, so the highlight follows the data even when cells are
            // reused.
            m_ListCell[wrapIndex].Show(m_ChapterIDs[minIndex],minIndex == m_SelectIndex);
        }

        /// <summary>
        /// Fills the detail panel for a chapter. With showMaxDiff it also refreshes the cell
        /// highlight, picks the highest open difficulty in the chapter's group and records it.
        /// Without it, the chapter itself is shown and the caller records the difficulty.
        /// </summary>
        void OnClickSpiritFlghtAreaChapter(uint chapterID,bool showMaxDiff)
        {
            Item_t_spirit_fight_chapter item = Config_t_spirit_fight_chapter.Singleton.GetConfig(chapterID);
            Item_t_spirit_fight_chapter itemdiff = null;

            m_SelectGroup = item.f_ChapterGroup;

            // Starting at Easy means a group with no open chapter falls back to its Easy chapter.
            ESpriteTeamLevel diff = ESpriteTeamLevel.ESpriteTeamLevel_Easy;
            if (showMaxDiff)
            {
                //更新选中状态
                for (int i = 0, imax = m_ListCell.Count; i < imax; ++i)
                {
                    // Keeps i inside m_ChapterIDs when there are more cells than chapters.
                    if (i<m_MaxCount)
                    {
                        m_ListCell[i].RefreshSelect(m_ChapterIDs[i] == chapterID);
                    }
                }

                //选择该关选中最后一个难度
                List<uint> list = Config_t_spirit_fight_chapter.Singleton.GetListChapterIDByGroupID(m_SelectGroup);
                List<uint> openList = ClientSpirit.Singleton.OpenChapter();
                for (int i = 0, imax = list.Count; i < imax; ++i)
                {
                    if (openList.Contains(list[i]))
                    {
                        Item_t_spirit_fight_chapter chapterItem = Config_t_spirit_fight_chapter.Singleton.GetConfig(list[i]);
                        // Keeps the maximum difficulty among open chapters. For example, if a
                        // group has Easy, Normal and Hard and only Easy and Normal are open, diff
                        // ends as Normal.
                        if (chapterItem.f_ChapterDifficulty >= (uint)diff)
                        {
                            diff = (ESpriteTeamLevel)chapterItem.f_ChapterDifficulty;
                        }
                    }
                }
                // Looks up the group's chapter at that difficulty; its id becomes
                // m_SelectChapterID through ShowSelectDiff.
                itemdiff = Config_t_spirit_fight_chapter.Singleton.GetConfig(item.f_ChapterGroup, (uint)diff);
                ShowSelectDiff(diff, itemdiff.f_ChapterID);
            }

            // Only the showMaxDiff branch sets itemdiff, so a direct difficulty pick shows the
            // chapter it was called with.
            if (itemdiff == null)
            {
                itemdiff = item;
            }

            m_LblAreaChapterName.text = itemdiff.f_ChapterName;

            m_LblLevel.text = string.Format(Localization.Get("推荐训练师等级：{0}"), itemdiff.f_RecommendationLevel);

            ////奖励
            List<ClientItemData> list1 = GameHelper.ParseItemList(itemdiff.f_RewardShow, true);
            // The reward item pool only grows. Existing items are reused and only the first
            // list1.Count of them are refreshed with new data; the rest are hidden.
            if (m_RewardItemList.Count < list1.Count)
            {
                // Adds only the shortfall: with 2 pooled widgets and 5 rewards, 3 are added;
                // repositionNow makes the grid lay out the new children.
                int i1 = list1.Count - m_RewardItemList.Count;
                for (int i = 0; i < i1; i++)
                {
                    GoodsItemCtrl itemCtrl = NGUITools.AddChild(m_RewardGrid.gameObject, GoodsItemCtrl.prefab).GetComponent<GoodsItemCtrl>();
                    itemCtrl.SetScale(0.6f);
                    m_RewardItemList.Add(itemCtrl);
                }
                m_RewardGrid.repositionNow = true;
            }
            // With 5 pooled widgets and 3 rewards, widgets 3 and 4 are deactivated and 0 to 2 show
            // the new data.
            for (int i = 0, imax = m_RewardItemList.Count; i < imax; i++)
            {
                m_RewardItemList[i].gameObject.SetActive(i < list1.Count);
                if (i < list1.Count)
                {
                    m_RewardItemList[i].Show(list1[i], false, false, true);
                }
            }
            ////可获得奖励
            List<ClientItemData> list2 = GameHelper.ParseItemList(itemdiff.f_MayRewardShow, true);
            // Same grow-and-hide pooling for the possible-reward grid.
            if (m_MayRewardItemList.Count < list2.Count)
            {
                int i1 = list2.Count - m_MayRewardItemList.Count;
                for (int i = 0; i < i1; i++)
                {
                    GoodsItemCtrl itemCtrl = NGUITools.AddChild(m_MayRewardGrid.gameObject, GoodsItemCtrl.prefab).GetComponent<GoodsItemCtrl>();
                    itemCtrl.SetScale(0.6f);
                    m_MayRewardItemList.Add(itemCtrl);
                }
                m_MayRewardGrid.repositionNow = true;
            }
            for (int i = 0, imax = m_MayRewardItemList.Count; i < imax; i++)
            {
                m_MayRewardItemList[i].gameObject.SetActive(i < list2.Count);
                if (i < list2.Count)
                {
                    m_MayRewardItemList[i].Show(list2[i], false, false, true);
                }
            }

            // These are the same cost fields that OnCreateTeamRes compares with the player's
            // power.
            m_LblTeamConsumes.text = itemdiff.f_TeamConsumes.ToString();
            m_LblSingleConsumes.text = itemdiff.f_SingleConsumes.ToString();

            // Boss data comes from the monster config through f_SpiritID, and its icon through
            // that monster's spirit model config.
            Item_t_spirit_fight_monster monsterItem = Config_t_spirit_fight_monster.Singleton.GetConfig(itemdiff.f_SpiritID);
            m_LblBossLevel.text = string.Format("Lv.{0}", monsterItem.f_SpiritLevel);
            m_LblBossName.text = monsterItem.f_SpiritName;
            Item_t_spirit spiritItem = Config_t_spirit.Singleton.GetConfigById(monsterItem.f_SpiritModelID);
            m_TexBossIcon.SetMainTexture("ItemIcon/", spiritItem.f_SpiritResources);
            // The type's ToString text is appended to the prefix, so the atlas needs one sprite
            // per boss type.
            m_BossAttribute.spriteName = string.Format("spirit_fight_area_{0}", monsterItem.f_Spiritype.ToString());
        }

        void OnClickClose(GameObject go)
        {
            // Returns to the area window and passes this window's flag as the one to hide.
            UI_Spirit_Fight_AreaWnd.Create(m_UIID);
        }

        void OnClickBag(GameObject go)
        {
            UI_SpiritCultivateWnd.Create(UIFlag.none, UIFlag.none);
        }

        void OnClickBuff(GameObject go)
        {
            UI_Spirit_Fight_BuffWnd.Create();
        }

        void OnClickShop(GameObject go)
        {
            UI_SpiritExchangeWnd.CreateUI();
        }

        void OnClickTeamSelect(GameObject go)
        {
            // The sprite's GameObject name must be a number that fits in a byte, or byte.Parse
            // throws.
            byte ret = byte.Parse(go.name);
            RefreshTeamSpriteSelect(ret);
        }

        /// <summary>
        /// index is 0-based; the matching sprite gets the selected look, and the others get the
        /// normal look.
        /// </summary>
        void RefreshTeamSpriteSelect(byte index)
        {
            for (int i = 0, max = m_SpriteTeamSelect.Length; i < max; i++)
            {
                m_SpriteTeamSelect[i].spriteName = index == i ? "btn_present_select" : "btn_present";
            }
            ShowSpiritTeam(index);
        }

        void OnGetRoleSpriteTeamInfoRes(GameMsg_S2C_GetRoleSpriteTeamInfoRes res)
        {
            // Draws preset 1 once team info has arrived.
            ShowSpiritTeam(0);
        }

        void ShowSpiritTeam(byte index)
        {
            // Converts the 0-based index to a preset id: index 0 becomes id 1.
            byte id = (byte)(index + 1);
            m_SelectPresentID = id;
            UpdateSpiritTeam();
        }

        /// <summary>
        /// Also runs on "Str_OnUpdateSpiritTeam"; when no team is stored for the preset, every edit
        /// cell is given a null team.
        /// </summary>
        void UpdateSpiritTeam()
        {
            SpriteTeam team = null;
            if (ClientSpirit.Singleton.MapTeams.ContainsKey(m_SelectPresentID))
            {
                team = ClientSpirit.Singleton.MapTeams[m_SelectPresentID];
            }
            for (int i = 0, max = m_Obj_Trainer_Team_EditCells.Length; i < max; i++)
            {
                m_Obj_Trainer_Team_EditCells[i].Init(i, team, m_SelectPresentID, null);
            }
        }

        void OnClickTeam(GameObject go)
        {
            UI_Spirit_Fight_FindTeamWnd.Create(false,m_UIID,m_UIID);
        }

        void OnClickSingle(GameObject go)
        {
            // Uses the chapter recorded by ShowSelectDiff; the request is sent only when the
            // config lookup yields an item.
            Item_t_spirit_fight_chapter item = Config_t_spirit_fight_chapter.Singleton.GetConfig(m_SelectChapterID);
            if (item!=null)
            {
                // For example, with a lock of 20, level 18 shows the tip and level 20 sends the
                // request.
                if (item.f_LevelLock <= ClientSpirit.Singleton.SpiritTrainerInfo.m_nLevel)
                {
                    // Single battle: not a team and not open to others.
                    CreateSpriteTeamBase setting = new CreateSpriteTeamBase
                    {
                        m_bTeam = false,
                        m_bOpen = false,
                        m_nChapterID = m_SelectChapterID
                    };

                    ClientSpirit.Singleton.SendMsgPVPSpriteCreateTeam(setting, m_SelectPresentID);
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("训练师等级到{0}级后才可挑战"), item.f_LevelLock));
                }
            }
        }

        /// <summary>
        /// Hands the callback to the spirit window's GoToBattle; when that window is not found, the
        /// callback is never run.
        /// </summary>
        void QuiteSpriteRoom(Action act)
        {
            UIWndBase wnd = UIManager.GetUIWnd(UIFlag.ui_spirit);
            if (wnd != null)
            {
                ((UI_SpiritWnd)wnd).GoToBattle(act);
            }
        }

        /// <summary>
        /// Reads the chapter and team flag from the stored team info, so the cost matches team or
        /// single mode. For example, with a single cost of 6 and 5 power, the buy prompt opens
        /// instead of starting the battle.
        /// </summary>
        void OnCreateTeamRes()
        {
           
            uint playerpower = ClientSpirit.Singleton.SpiritTrainerInfo.m_nPower;
            Item_t_spirit_fight_chapter chapterCfg = Config_t_spirit_fight_chapter.Singleton.GetConfig(ClientSpirit.Singleton.spriteTeamInfo.m_set.m_nChapterID);
            uint power = ClientSpirit.Singleton.spriteTeamInfo.m_set.m_bTeam ? chapterCfg.f_TeamConsumes : chapterCfg.f_SingleConsumes;

            if (playerpower >= power)
            {
                QuiteSpriteRoom(() =>
                {
                    ClientSpirit.Singleton.SendMsgPVPSpriteStart();
                });
            }
            else
            {
                ////打开购买战斗体力界面
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("副本体力不足，是否购买"), () =>
                {
                    // Opens the purchase window for the battle-power currency.
                    UI_BuyGoldWnd.Create(UI_BuyGoldWnd.CurrencyType.BattleApt);
                }, null);
            }
        }

        void OnClickDiffShow(GameObject go)
        {
            m_DiffPanel.SetActive(true);
            // Scans every chapter in the group, open or not, for the highest difficulty.
            ESpriteTeamLevel maxLevel = ESpriteTeamLevel.ESpriteTeamLevel_None;
            List<uint> list = Config_t_spirit_fight_chapter.Singleton.GetListChapterIDByGroupID(m_SelectGroup);
            for (int i = 0, max = list.Count; i < max; i++)
            {
                Item_t_spirit_fight_chapter item = Config_t_spirit_fight_chapter.Singleton.GetConfig(list[i]);
                if (item.f_ChapterDifficulty > (uint)maxLevel)
                {
                    maxLevel = (ESpriteTeamLevel)item.f_ChapterDifficulty;
                }
            }

            for (int i = 0, max = m_CellDiffs.Length; i < max; i++)
            {
                // Cell i stands for difficulty value i + 1; cells above the group's maximum are
                // hidden, and the one equal to m_DiffLevel is highlighted.
                ESpriteTeamLevel diff = (ESpriteTeamLevel)i + 1;
                if (maxLevel >= diff)
                {
                    m_CellDiffs[i].SetInfo((int)m_DiffLevel == (i + 1), diff, m_SelectGroup);
                }
                else
                {
                    m_CellDiffs[i].Hide();
                }
            }

            // Only groups going beyond Abyss need scrolling, and soft clipping hides the cells
            // that overflow.
            bool canScroll = maxLevel > ESpriteTeamLevel.ESpriteTeamLevel_Abyss;
            m_DiffScrollView.panel.clipping = canScroll ? UIDrawCall.Clipping.SoftClip : UIDrawCall.Clipping.None;
            if (m_DiffLevel < ESpriteTeamLevel.ESpriteTeamLevel_Abyss && canScroll && !isFirstDiffDragScroll)
            {
                isFirstDiffDragScroll = true;
                // Scrolls 0.6 per difficulty step between the group's maximum and the selected
                // level, so the selection is brought into view.
                m_DiffScrollView.Scroll(0.6f * (maxLevel - m_DiffLevel));
            }
            if (canScroll)
            {
                // Caps the background at Abyss size once scrolling takes over the overflow.
                maxLevel = ESpriteTeamLevel.ESpriteTeamLevel_Abyss;
            }
            // For example, a maximum of 3 gives a height of 50 * 3 + 20 = 170.
            m_SpriteDiff.height = 50 * (int)maxLevel + 20;
            m_GridDiff.Reposition();
        }

        void OnClickDiffClose(GameObject go)
        {
            m_DiffPanel.SetActive(false);
        }

        /// <summary>
        /// Records the difficulty that the panel highlights and the chapter that the single-battle
        /// button sends.
        /// </summary>
        void ShowSelectDiff(ESpriteTeamLevel diff,uint chapterId)
        {
            m_DiffLevel = diff;
            Item_t_spirit_fight_chapter item = Config_t_spirit_fight_chapter.Singleton.GetConfig(chapterId);
            m_LblDiff.text = item.f_ChapterDifficultyName;
            m_SelectChapterID = chapterId;
        }

        void OnSelectDiff(ESpriteTeamLevel diff, uint chapterId)
        {
            // Runs without showMaxDiff so the highest-open pick does not override the choice; the
            // choice is recorded next, and then the panel closes.
            OnClickSpiritFlghtAreaChapter(chapterId,false);
            ShowSelectDiff(diff,chapterId);
            OnClickDiffClose(null);
        }
    }
}
