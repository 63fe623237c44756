/*
 * Lets the player pick an area, then a chapter group within it, then a difficulty, and sends a
 * create-team or change-team request for the chapter those picks resolve to. Each pick cascades:
 * choosing an area rebuilds the group list and, if the area changed, selects a group. That
 * rebuilds the difficulty list and, if the group changed, selects a difficulty, which looks up
 * m_ChapterID. The m_Old* fields remember the last pick at each level, so the reselection runs
 * only on a real change. The OK handler checks the chapter's level lock, and the response messages
 * close the window.
 */
using Common;
using Common.Messenger;
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;
namespace Modules.UI
{
    public class UI_Spirit_Fight_CreateTeamWnd : UI_PopupWnd
    {

        //界面背景
        [SerializeField]
        protected UITextureEx m_TexBg;
        //界面背景1
        [SerializeField]
        private UITextureEx m_TexBg1;
        //界面标题
        [SerializeField]
        private UILabel m_LblTitle;
        //界面确认文字
        [SerializeField]
        private UILabel m_LblConfirm;

        //选项1item
        [SerializeField]
        private GameObject m_CellArea;
        //选项2item
        [SerializeField]
        private GameObject m_CellChapter;
        //选项3item
        [SerializeField]
        private GameObject m_CellDiff;

        [SerializeField]
        private UIGrid m_GridArea;
        [SerializeField]
        private UIGrid m_GridChapter;
        [SerializeField]
        private UIGrid m_GridDiff;

        [SerializeField]
        private UIToggle m_ToggleOpen;

        [SerializeField]
        private UIScrollView m_ScrollChapter;
        [SerializeField]
        private UIScrollView m_ScrollDiff;

        [SerializeField]
        private bool m_IsShowAll;

        /// <summary>
        /// Passed to each of the three filter list queries; InitShowWnd resets it to false on every
        /// show, before InitFilter fetches any list.
        /// </summary>
        protected bool m_ShowAllFilter;


        /// <summary>
        /// Area cells are destroyed and rebuilt on every show, while group and difficulty cells are
        /// pooled: extras are hidden, not destroyed, and only active ones get a selection state.
        /// </summary>
        private List<UI_Cell_Spirit_Fight_Filter> m_ListArea = new List<UI_Cell_Spirit_Fight_Filter>();
        private List<UI_Cell_Spirit_Fight_Filter> m_ListGroup = new List<UI_Cell_Spirit_Fight_Filter>();
        private List<UI_Cell_Spirit_Fight_Filter> m_ListDiff = new List<UI_Cell_Spirit_Fight_Filter>();

        /// <summary>
        /// Current area, chapter group and difficulty; m_ChapterID is not picked directly but
        /// looked up from group and difficulty in RefreshFilterDiffCell, and is 0 when no config
        /// matches.
        /// </summary>
        protected uint m_AreaID;
        protected uint m_GroupID;
        protected uint m_ChapterID;
        protected uint m_Diff;

        protected ClientData.SpiritCreateTeamExData m_ExData;

        /// <summary>
        /// Each is set by comparing the new id with the matching m_Old* value; a false flag stops
        /// the cascade from reselecting the next level.
        /// </summary>
        protected bool m_AreaChange;
        protected bool m_GroupChange;
        protected bool m_DiffChange;

        /// <summary>
        /// UInt32.MaxValue marks nothing selected yet, so on the first show the restored area and
        /// group count as changed and the full cascade runs.
        /// </summary>
        protected uint m_OldArea = UInt32.MaxValue;
        protected uint m_OldGroup = UInt32.MaxValue;
        protected uint m_OldDiff = UInt32.MaxValue;

        public static void Create(ClientData.SpiritCreateTeamExData exData)
        {
            UIManager.ShowUISync(UIFlag.ui_spirit_new, UIFlag.ui_spirit_fight_create_team, UIFlag.none, false, exData);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_fight_create_team;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger.AddListener("Str_OnSpriteFightCreateTeamRes", OnCreateTeamRes);
            Messenger.AddListener("Str_OnSpriteFightChangeTeamRes", ChangeTeamRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("Str_OnSpriteFightCreateTeamRes", OnCreateTeamRes);
            Messenger.RemoveListener("Str_OnSpriteFightChangeTeamRes", ChangeTeamRes);

        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // The cast throws if ExData is another type, and a null ExData fails on the next line.
            m_ExData = (ClientData.SpiritCreateTeamExData)(wndData.ExData);
            m_AreaID = m_ExData.Area;
            m_GroupID = m_ExData.Group;
            m_Diff = m_ExData.Diff;
            // Resetting the remembered picks forces InitFilter's cascade to treat the restored ids
            // as new, even when the window was shown before with the same ones.
            m_OldArea = UInt32.MaxValue;
            m_OldGroup = UInt32.MaxValue;
            m_OldDiff = UInt32.MaxValue;
            // InitShowWnd must run before InitFilter so that m_ShowAllFilter, which an override
            // may change, is in place when the lists are fetched.
            InitShowWnd();
            InitFilter();
        }
        
        protected virtual void InitShowWnd()
        {
            m_ShowAllFilter = false;
            m_TexBg.SetMainTexture("CommonTex/", "panel_bg_new", true, false, false);
            if(m_TexBg1 != null)
            {
                m_TexBg1.SetMainTexture("CommonTex/", "panel_bg_new_dec", true, false, false);
            }
            string sCreate = Localization.Get("创建队伍");
            if (m_LblTitle != null)
            {
                // In create mode the same create-team text serves as both title and confirm label;
                // otherwise a room-settings title and a plain confirm text are used.
                m_LblTitle.text = m_ExData.m_Setting == ClientData.ESpriteTeamSetting.ESpriteTeamSetting_Create ? sCreate : Localization.Get("队伍房间设置");
            }
            if (m_LblConfirm != null)
            {
                m_LblConfirm.text = m_ExData.m_Setting == ClientData.ESpriteTeamSetting.ESpriteTeamSetting_Create ? sCreate : Localization.Get("确 定");
            }
        }

        protected void InitFilter()
        {
            var list = CSingleton<ClientData.ClientSpirit>.Singleton.GetListSpiritFightFilterArea(m_ShowAllFilter);

            // Area cells from an earlier show are destroyed before the new set is added.
            for (int i = 0; i < m_ListArea.Count; i++)
            {
                NGUITools.Destroy(m_ListArea[i].gameObject);
            }
            m_ListArea.Clear();
            for (int i = 0, size = list.Count; i < size; i++)
            {
                GameObject go = NGUITools.AddChild(m_GridArea.gameObject, m_CellArea);
                go.SetActive(true);
                UI_Cell_Spirit_Fight_Filter cell = go.GetComponent<UI_Cell_Spirit_Fight_Filter>();
                m_ListArea.Add(cell);
                // The cell's callback passes its own id first, and that id becomes the selected
                // area; Reposition must follow so the grid lays out the new children.
                cell.Show(list[i].m_FilterIndex, list[i].m_FilterKey, list[i].m_FilterName, list[i].m_FilterOpen,
                    (id, key) => { RefreshFilterAreaCell(key, id); });
            }
            m_GridArea.Reposition();
            // Starts the cascade from the area restored from the ex data, with isInit so the group
            // and difficulty from the ex data are kept instead of the first list entries.
            RefreshFilterAreaCell(m_AreaID, m_AreaID, true);
        }

        protected override void OnClickBtnOk(GameObject go)
        {
            // m_ChapterID is 0 when no chapter config matched the group and difficulty; if this
            // lookup returns null, the click does nothing.
            var chapter = Config_t_spirit_fight_chapter.Singleton.GetConfig(m_ChapterID);
            if (chapter != null)
            {
                // The trainer must reach the chapter's level lock: with a lock of 20, level 20
                // passes and level 19 gets the tip instead.
                if (chapter.f_LevelLock <= CSingleton<ClientData.ClientSpirit>.Singleton.SpiritTrainerInfo.m_nLevel)
                {
                    //创建队伍
                    if (m_ExData.m_Setting == ClientData.ESpriteTeamSetting.ESpriteTeamSetting_Create)
                    {
                        ClientData.CreateSpriteTeamBase createData = new ClientData.CreateSpriteTeamBase()
                        {
                            m_bTeam = m_ExData.m_bTeam,
                            m_bOpen = m_ToggleOpen.value,
                            m_nChapterID = m_ChapterID,
                        };
                        // Create mode also sends the present id; the change branch builds the same
                        // data but sends it without one.
                        CSingleton<ClientData.ClientSpirit>.Singleton.SendMsgPVPSpriteCreateTeam(createData, m_ExData.m_PresentID);
                    }
                    else
                    {
                        ClientData.CreateSpriteTeamBase createData = new ClientData.CreateSpriteTeamBase()
                        {
                            m_bTeam = m_ExData.m_bTeam,
                            m_bOpen = m_ToggleOpen.value,
                            m_nChapterID = m_ChapterID,
                        };
                        CSingleton<ClientData.ClientSpirit>.Singleton.SendMsgPVPSpriteChangeTeam(createData);
                    }
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(String.Format(Localization.Get("训练师等级到{0}级后才可挑战"), chapter.f_LevelLock));
                }
            }
        }

        private void OnCreateTeamRes()
        {
            UI_Spirit_Fight_TeamInfoWnd.Create(0, UIFlag.ui_spirit_fight_find_team);
            CloseWnd();
        }

        private void ChangeTeamRes()
        {
            CloseWnd();
        }

        protected override void CloseWnd()
        {
            Close();
        }

        //刷新章节列表
        private void RefreshFilterGroup(uint areaID,bool isInit = false)
        {
            if(m_ScrollChapter != null)
            {
                m_ScrollChapter.ResetPosition();
            }
            m_AreaID = areaID;
            m_AreaChange = areaID != m_OldArea;
            m_OldArea = areaID;
            List<ClientData.SpiritFightFilter> list = CSingleton<ClientData.ClientSpirit>.Singleton.GetListSpiritFightFilterGroup(areaID, m_ShowAllFilter);
            // Groups are ordered by FilterSort; the difficulty list keeps the order its query
            // returns.
            list.Sort((s1, s2) => 
            {
                return s1.FilterSort.CompareTo(s2.FilterSort);
            });

            // Every pooled group cell is hidden, then the first list.Count cells are shown and
            // rebound; with 4 pooled cells and 6 entries, cells 0 to 3 are reused and 2 new ones
            // are created.
            int count = m_ListGroup.Count;
            for (int i = 0; i < count; i++)
            {
                m_ListGroup[i].gameObject.SetActive(false);
            }
            for (int i = 0, size = list.Count; i < size; i++)
            {
                if(i < count)
                {
                    m_ListGroup[i].gameObject.SetActive(true);
                    m_ListGroup[i].Show(list[i].m_FilterIndex, list[i].m_FilterKey, list[i].m_FilterName, list[i].m_FilterOpen,
                    (group, key) => { RefreshFilterGroupCell(key, group); });
                }
                else
                {
                    GameObject go = NGUITools.AddChild(m_GridChapter.gameObject, m_CellChapter);
                    go.SetActive(true);
                    UI_Cell_Spirit_Fight_Filter cell = go.GetComponent<UI_Cell_Spirit_Fight_Filter>();
                    m_ListGroup.Add(cell);
                    cell.Show(list[i].m_FilterIndex, list[i].m_FilterKey, list[i].m_FilterName, list[i].m_FilterOpen,
                        (group, key) => { RefreshFilterGroupCell(key, group); });
                }
            }
            m_GridChapter.Reposition();
            if (m_AreaChange)
            {
                // On init the group from the ex data is kept; on a user's area click the first
                // sorted group is chosen. Clicking the current area again rebuilds the list but
                // leaves the group selection alone.
                uint group = isInit ? m_GroupID : list[0].m_FilterIndex;
                RefreshFilterGroupCell(0, group, isInit);
            }
        }

        //刷新困难列表
        private void RefreshFilterDiff(uint groupID, bool isInit = false)
        {
            if (m_ScrollDiff != null)
            {
                m_ScrollDiff.ResetPosition();
            }
            m_GroupID = groupID;
            m_GroupChange = groupID != m_OldGroup;
            m_OldGroup = groupID;

            List<ClientData.SpiritFightFilter> list = CSingleton<ClientData.ClientSpirit>.Singleton.GetListSpiritFightFilterDiff(groupID, m_ShowAllFilter);

            // As with chapters, all pooled difficulty cells are hidden first, then only as many
            // as the new list needs are shown again.
            int count = m_ListDiff.Count;
            for (int i = 0; i < count; i++)
            {
                m_ListDiff[i].gameObject.SetActive(false);
            }
            for (int i = 0, size = list.Count; i < size; i++)
            {
                if(i < count)
                {
                    m_ListDiff[i].gameObject.SetActive(true);
                    m_ListDiff[i].Show(list[i].m_FilterIndex, list[i].m_FilterKey, list[i].m_FilterName, list[i].m_FilterOpen,
                    (id, key) => { RefreshFilterDiffCell(key, id); });
                }
                else
                {
                    GameObject go = NGUITools.AddChild(m_GridDiff.gameObject, m_CellDiff);
                    go.SetActive(true);
                    UI_Cell_Spirit_Fight_Filter cell = go.GetComponent<UI_Cell_Spirit_Fight_Filter>();
                    m_ListDiff.Add(cell);
                    cell.Show(list[i].m_FilterIndex, list[i].m_FilterKey, list[i].m_FilterName, list[i].m_FilterOpen,
                        (id, key) => { RefreshFilterDiffCell(key, id); });
                }
            }
            m_GridDiff.Reposition();
            if (m_GroupChange)
            {
                // RefreshFilterDiffCell takes no isInit, so on init the ex-data difficulty is
                // passed to it directly.
                uint diff = isInit ? m_Diff : list[0].m_FilterIndex;
                RefreshFilterDiffCell(0, diff);
            }          
        }

        //选择区域
        private void RefreshFilterAreaCell(uint key, uint area, bool isInit = false)
        {
            for (int i = 0, size = m_ListArea.Count; i < size; i++)
            {
                // Only active cells are given the selected id; the group and difficulty lists can
                // hold hidden leftover cells, so the same check matters more there.
                if(m_ListArea[i].gameObject.activeSelf)
                {
                    m_ListArea[i].SetState(area);
                }
            }
            RefreshFilterGroup(area, isInit);
        }

        //选择章节
        private void RefreshFilterGroupCell(uint key, uint group, bool isInit = false)
        {
            for (int i = 0, size = m_ListGroup.Count; i < size; i++)
            {
                if (m_ListGroup[i].gameObject.activeSelf)
                {
                    m_ListGroup[i].SetState(group);
                }
            }
            // The difficulty list is rebuilt after the group cells are marked, so a group click
            // always refreshes difficulties, even when the group is unchanged.
            RefreshFilterDiff(group, isInit);
        }

        //选择困难
        private void RefreshFilterDiffCell(uint key, uint diff)
        {
            m_Diff = diff;
            m_DiffChange = diff != m_OldDiff;
            m_OldDiff = diff;

            // The chapter comes from the group id paired with the difficulty; for example, group 3
            // with difficulty 2 yields the chapter of the config holding that pair, or 0 when none
            // does.
            var config = Config_t_spirit_fight_chapter.Singleton.GetConfig(m_GroupID, m_Diff);
            m_ChapterID = config != null ? config.f_ChapterID : 0;

            for (int i = 0, size = m_ListDiff.Count; i < size; i++)
            {
                if (m_ListDiff[i].gameObject.activeSelf)
                {
                    m_ListDiff[i].SetState(diff);
                }
            }
        }
    }
}
