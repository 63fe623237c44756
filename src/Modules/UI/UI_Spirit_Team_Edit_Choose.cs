/*
 * Lets the player fill three numbered slots of one team with owned spirits and sends the result as
 * an edit-team message. The picks live in a static dictionary from slot number to spirit id (null
 * when empty). Grid cells read and change it through the static and public methods here, and the
 * window redraws the head row and the list after each change. Showing seeds the slots from the
 * team passed as window data. Filter toggles and the filter window rebuild the spirit list, and
 * each rebuild goes through DoSortByCurChoose, which sorts and then resets the wrap content. The
 * window closes on the team-update message and forgets the slots when hidden.
 */
using ClientData;
using Common.Messenger;
using System;
using System.Collections.Generic;
using System.Linq;
using UIAnimation;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Spirit_Team_Edit_Choose : UIWndBase
    {
        [SerializeField] private UITextureEx m_Tex_Bg;
        [SerializeField] private UITextureEx m_Tex_Bg_L;
        [SerializeField] private UITextureEx m_Tex_Bg_R;
        [SerializeField] private GameObject m_Btn_Close;
        [SerializeField] private UICheckBox[] m_CheckBoxs = new UICheckBox[5];
        [SerializeField] private UI_Spirit_Team_Choose_HeadItem[] m_ChoosingHead = new UI_Spirit_Team_Choose_HeadItem[3];
        [SerializeField] private UISprite m_Btn_SortByLevel;
        [SerializeField] private UISprite m_Btn_SortByStar;
        [SerializeField] private UISprite m_Spr_SortByLevelArrow;
        [SerializeField] private UISprite m_Spr_SortByStarArrow;
        [SerializeField] private UILabel m_Label_SortByLevel;
        [SerializeField] private UILabel m_Label_SortByStar;
        [SerializeField] private GameObject m_Btn_Sure;
        [SerializeField] private UI_Spirit_Team_Edit_ChooseCellGroup m_CellGroupPrefab;
        [SerializeField] private GameObject m_CellRoot;
        [SerializeField] private UIWrapContentHelper contentHelper;
        [SerializeField] private UISprite m_Btn_SelectMore;
        [SerializeField] private GameObject m_Obj_NoSpiritTip;
        /// <summary>
        /// Backing field for ChooseSpiritDir. It is static so cell items can query picks without a
        /// window reference. It is set back to null on hide, or on show without a team, so the next
        /// read rebuilds three empty slots.
        /// </summary>
        private static Dictionary<byte, string> chooseSpiritDir;

        /// <summary>
        /// Spirits currently listed, after filtering and sorting; wrap rows read it by position.
        /// </summary>
        private List<ClientSpiritData> clientSpiritDatas = new List<ClientSpiritData>();
        /// <summary>
        /// Row components created by InitCellPrefab, indexed by the wrap index the helper passes to
        /// OnInitializeItem.
        /// </summary>
        private List<UI_Spirit_Team_Edit_ChooseCellGroup> cellRows = new List<UI_Spirit_Team_Edit_ChooseCellGroup>();
        private JallaRa.SpriteTeam team;
        private List<SpriteTeamBase> currentTeamSpirit = new List<SpriteTeamBase>();
        /// <summary>
        /// Team id written into the edit message; Create sets it, and OnShowWnd overwrites it from
        /// the team when one is passed.
        /// </summary>
        public static byte teamID = 1;
        /// <summary>
        /// Starts as None, so the first show uses the default order.
        /// </summary>
        private eSpiritChooseSortType sortType;
        /// <summary>
        /// Label colour of a sort button that is not active; the active one uses white.
        /// </summary>
        private Color chooseBtnColor = new Color(0.36862746f, 0.4627451f, 0.8235294f);
        /// <summary>
        /// Filter shared by the attribute toggles and the filter window; null until one of them
        /// sets it.
        /// </summary>
        private ClientSpirit.SpiritFilter curChooseFilter;

        public static Dictionary<byte, string> ChooseSpiritDir
        {
            get
            {
                // Lazily creates slots 1, 2 and 3, all empty, matching the three head items that
                // ShowChooseHead addresses as key - 1.
                if (chooseSpiritDir == null)
                {
                    chooseSpiritDir = new Dictionary<byte, string>();
                    chooseSpiritDir[1] = null;
                    chooseSpiritDir[2] = null;
                    chooseSpiritDir[3] = null;
                }
                return chooseSpiritDir;
            }
        }

        public enum eSpiritChooseSortType
        {
            None,
            LevelDown,
            LevelUp,
            StarDown,
            StarUp,
        }

        /// <summary>
        /// Result of a cell click: success when a spirit was added or removed, sameType when its
        /// group is already picked, full when no slot is empty.
        /// </summary>
        public enum eSpiritTeamChooseRes
        {
            success,
            sameType,
            full,
        }

        public static void Create(JallaRa.SpriteTeam team, byte groupId)
        {
            // Set before showing so the id is known even if no team object is passed.
            teamID = groupId;
            UIManager.ShowUISync(UIFlag.ui_spirit_new, UIFlag.ui_spirit_team_edit_choose, UIFlag.none, false, team, UIFlag.none);
        }

        /// <summary>
        /// UI窗口唯一标识----必须实现
        /// </summary>
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_team_edit_choose;
        }

        /// <summary>
        /// 初始化窗口----必须实现
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_Btn_Close).onClick = (o) =>
            {
                Close();
            };

            for (int i = 0; i < m_CheckBoxs.Length; i++)
            {
                m_CheckBoxs[i].onChange = OnToggleChange;
            }

            contentHelper.onInitItem = OnInitializeItem;
            // Starts from all owned spirits. The empty tip is decided only here, so it reflects
            // the unfiltered count.
            clientSpiritDatas = ClientSpirit.Singleton.GetAllOwnedSpiritList();
            m_Obj_NoSpiritTip.SetActive(clientSpiritDatas.Count == 0);
            UIEventListener.Get(m_Btn_SortByLevel.gameObject).onClick = OnClickSortByLevel;
            UIEventListener.Get(m_Btn_SortByStar.gameObject).onClick = OnClickSortByStar;
            UIEventListener.Get(m_Btn_Sure).onClick = OnClickChooseSure;
            UIEventListener.Get(m_Btn_SelectMore.gameObject).onClick = OnClickSelectMore;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // ExData is null, or not a team, when the window is opened without one.
            team = wndData.ExData as JallaRa.SpriteTeam;
            if (team != null)
            {
                teamID = team.m_nTeamID;
                currentTeamSpirit = team.m_listSprite;
                // Each member's position becomes its slot key; ShowChooseHead indexes heads by key
                // - 1, so positions are expected to be 1 to 3.
                for (int i = 0; i < currentTeamSpirit.Count; i++)
                {
                    ChooseSpiritDir[currentTeamSpirit[i].m_nPos] = currentTeamSpirit[i].m_strSpriteID;
                }
            }
            else
            {
                // Without a team, earlier picks are dropped; the next ChooseSpiritDir read makes
                // three empty slots.
                chooseSpiritDir = null;
            }

            // Rows must exist before the sort below calls RefreshData.
            InitCellPrefab();

            // Sorting first puts picked spirits at the top before the heads are drawn.
            DoSortByCurChoose();
            ShowChooseHead();
            m_Tex_Bg.SetMainTexture("CommonTex/", "panel_bg_new");
            m_Tex_Bg_L.SetMainTexture("SpiritImage/", "bg_panelsign_2");
            m_Tex_Bg_R.SetMainTexture("SpiritImage/", "bg_panelsign_1");
        }
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger.AddListener("Str_OnUpdateSpiritTeam", OnUpdateTeam);
            Messenger<string>.AddListener("Str_OnClickRemoveSpiritChooseTeamItem", OnClickRemoveChoose);
        }
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("Str_OnUpdateSpiritTeam", OnUpdateTeam);
            Messenger<string>.RemoveListener("Str_OnClickRemoveSpiritChooseTeamItem", OnClickRemoveChoose);
        }

        public eSpiritTeamChooseRes OnChooseSpiritChange(ClientSpiritData data)
        {
            // Clicking an already picked spirit frees its slot; this path checks neither group nor
            // capacity.
            if(ChooseSpiritDir.ContainsValue(data.SingleID))
            {
                var index = ChooseSpiritDir.FirstOrDefault(x => x.Value == data.SingleID).Key;
                ChooseSpiritDir[index] = null;
                return eSpiritTeamChooseRes.success;
            }
            else
            {
                // Otherwise the first empty slot met in enumeration is taken. The group check runs
                // only once an empty slot exists, so a full team reports full even when the group
                // repeats. Returning right after the write stops enumeration from continuing past
                // a change to the dictionary.
                foreach (var item in ChooseSpiritDir)
                {
                    if (item.Value == null)
                    {
                        if (CheckSpiritHaveSameType(data))
                        {
                            return eSpiritTeamChooseRes.sameType;
                        }
                        ChooseSpiritDir[item.Key] = data.SingleID;
                        return eSpiritTeamChooseRes.success;
                    }
                }
                return eSpiritTeamChooseRes.full;
            }
        }

        private bool CheckSpiritHaveSameType(ClientSpiritData data)
        {
            // The candidate's group is compared with the group of each filled slot, found through
            // the owned-spirit data for that id.
            var spiritGroup = Config_t_spirit.Singleton.GetConfigById(data.ConfigID).f_Group;
            foreach (var item in ChooseSpiritDir)
            {
                if (item.Value != null)
                {
                    var d = CSingleton<ClientSpirit>.Singleton.GetOwnedSpiritData(item.Value);
                    if (Config_t_spirit.Singleton.GetConfigById(d.ConfigID).f_Group == spiritGroup)
                        return true;
                }
            }
            return false;
        }

        public static bool CheckSpiritIsChoosing(string singleId)
        {
            // Both a missing id and a null id give false, since FirstOrDefault yields null in
            // either case.
            return ChooseSpiritDir.Values.FirstOrDefault(x => x == singleId) != null;
        }

        public static byte GetSpiritChoosingIndex(string singleId)
        {
            // Returns 0, the default key, when the id is in no slot.
            return ChooseSpiritDir.FirstOrDefault(x => x.Value == singleId).Key;
        }

        private void OnClickChooseSure(GameObject go)
        {
            GameMsg_C2S_EditSpriteTeam msg = new GameMsg_C2S_EditSpriteTeam();
            msg.m_nTeamID = teamID;
            var sent = new List<SpriteTeamBase>();
            // Only filled slots are sent, each with its slot key as position and its config group
            // as type. For example, slots {1:"a", 2:null, 3:"c"} send two entries at positions 1
            // and 3.
            foreach (var item in ChooseSpiritDir)
            {
                if (item.Value != null)
                {
                    var spiritData = new SpriteTeamBase();
                    spiritData.m_strSpriteID = item.Value;
                    spiritData.m_nTypeID = CSingleton<ClientSpirit>.Singleton.GetOwnedSpiritData(item.Value).Config.f_Group;
                    spiritData.m_nPos = item.Key;
                    sent.Add(spiritData);
                }
            }
            msg.m_listInfo = sent;
            // The window stays open here; it closes when Str_OnUpdateSpiritTeam is broadcast.
            ClientSpirit.Singleton.SendEditSpiritTeam(msg);
        }

        private void InitCellPrefab()
        {
            // Rows are created once per helper; later shows reuse the cellRows already collected.
            if (!contentHelper.WasInitPrefab)
            {
                var cells = contentHelper.PrepareCell(m_CellGroupPrefab.gameObject);
                for (int i = 0; i < cells.Count; i++) 
                {
                    cellRows.Add(cells[i].GetComponent<UI_Spirit_Team_Edit_ChooseCellGroup>());
                }
            }
        }

        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // The row shows the spirits starting at minIndex in the current list.
            cellRows[wrapIndex].InitData(minIndex, maxIndex, clientSpiritDatas, this);
        }
        private void RefreshData()
        {
            // The range follows the current list size, and positions reset to the start.
            contentHelper.SetItemRange(clientSpiritDatas.Count);
            contentHelper.ResetPanelAndClildPos();
        }

        private void OnUpdateTeam()
        {
            Close();
        }

        private void OnClickSortByLevel(GameObject go)
        {
            // A second click on the active level sort returns to the default order; clicking it
            // while star sort is active switches straight to level sort.
            if (sortType == eSpiritChooseSortType.LevelDown)
            {
                sortType = eSpiritChooseSortType.None;
            }
            else
            {
                sortType = eSpiritChooseSortType.LevelDown;
            }
            DoSortByCurChoose();
        }

        private void DoSortByCurChoose()
        {
            // The active sort gets the blue button, a white label and the arrow_wd arrow; the
            // other gets white, chooseBtnColor and arrow_b.
            m_Btn_SortByLevel.spriteName = sortType == eSpiritChooseSortType.LevelDown ? "btn_Blue" : "btn_White";
            m_Btn_SortByStar.spriteName = sortType == eSpiritChooseSortType.StarDown ? "btn_Blue" : "btn_White";
            m_Label_SortByLevel.color = sortType == eSpiritChooseSortType.LevelDown ? Color.white : chooseBtnColor;
            m_Label_SortByStar.color = sortType == eSpiritChooseSortType.StarDown ? Color.white : chooseBtnColor;
            m_Spr_SortByLevelArrow.spriteName = sortType == eSpiritChooseSortType.LevelDown ? "arrow_wd" : "arrow_b";
            m_Spr_SortByStarArrow.spriteName = sortType == eSpiritChooseSortType.StarDown ? "arrow_wd" : "arrow_b";
            if (sortType == UI_Spirit_Team_Edit_Choose.eSpiritChooseSortType.None)
            {
                SetDefaultChooseSort();
            }
            else if (sortType == UI_Spirit_Team_Edit_Choose.eSpiritChooseSortType.LevelDown)
            {
                SortByLevel();
            }
            else if (sortType == UI_Spirit_Team_Edit_Choose.eSpiritChooseSortType.StarDown)
            {
                SortByStar();
            }
            // Refreshing after sorting makes the visible rows redraw in the new order.
            RefreshData();
        }

        private void OnClickSortByStar(GameObject go)
        {
            // Same toggle as level sort: active star sort goes back to None, otherwise star sort
            // becomes active.
            if (sortType == eSpiritChooseSortType.StarDown)
            {
                sortType = eSpiritChooseSortType.None;
            }
            else
            {
                sortType = eSpiritChooseSortType.StarDown;
            }
            DoSortByCurChoose();
        }

        private void OnClickSelectMore(GameObject go)
        {
            UI_SpiritFilterWnd.Create(curChooseFilter, res =>
            {
                curChooseFilter = res;
                // Reloads from all owned spirits, so the chosen filter replaces earlier toggle
                // filtering instead of stacking on it.
                clientSpiritDatas = ClientSpirit.Singleton.GetAllOwnedSpiritList();
                m_CheckBoxs[0].Set(true);
                clientSpiritDatas = ClientSpirit.ChooseSpiritDataByCommonSelect(clientSpiritDatas, res);
                DoSortByCurChoose();
            });
        }

        private void ChangeCurChooseFilter(int currIndex)
        {
            if (curChooseFilter == null)
            {
                curChooseFilter = new ClientSpirit.SpiritFilter();
            }

            // Index 0 means all attributes and is stored as an empty list. A newly created list
            // already has the wanted content, hence the early returns.
            if (currIndex == 0)
            {
                if(curChooseFilter.spiritAttribute == null)
                {
                    curChooseFilter.spiritAttribute = new List<eSpiritAttribute>();
                    return;
                }
                curChooseFilter.spiritAttribute.Clear();
            }
            else
            {
                if (curChooseFilter.spiritAttribute == null)
                {
                    // Any other checkbox index is cast straight to an attribute value.
                    curChooseFilter.spiritAttribute = new List<eSpiritAttribute> { (eSpiritAttribute)currIndex };
                    return;
                }
                curChooseFilter.spiritAttribute.Clear();
                curChooseFilter.spiritAttribute.Add((eSpiritAttribute)currIndex);
            }
        }

        private void OnToggleChange(UICheckBox box)
        {
            // Unchecking is ignored; only the box that becomes checked rebuilds the list.
            if (box.value)
            {
                ChangeCurChooseFilter(box.mIndex);
                clientSpiritDatas = ClientSpirit.Singleton.GetAllOwnedSpiritList();
                if (curChooseFilter != null)
                {
                    clientSpiritDatas = ClientSpirit.ChooseSpiritDataByCommonSelect(clientSpiritDatas, curChooseFilter);
                }
                // The same checkbox index also filters by clan, and index 0 keeps every spirit.
                clientSpiritDatas = clientSpiritDatas.FindAll(x => { return x.Config.f_SpiritClan == box.mIndex || box.mIndex == 0; });
                DoSortByCurChoose();
            }
        }

        private void SetDefaultChooseSort()
        {
            // Default order: picked spirits first, ordered by slot, then higher quality, then
            // higher star, then higher level. For example, a picked in slot 2 and b in slot 1 give
            // 2.CompareTo(1) = 1, so b comes first.
            clientSpiritDatas.Sort((a, b) => {
            if (ChooseSpiritDir.ContainsValue(a.SingleID) || ChooseSpiritDir.ContainsValue(b.SingleID))
            {
                if (ChooseSpiritDir.ContainsValue(a.SingleID) && !ChooseSpiritDir.ContainsValue(b.SingleID)) 
                {
                    return -1;
                }
                else if (!ChooseSpiritDir.ContainsValue(a.SingleID) && ChooseSpiritDir.ContainsValue(b.SingleID))
                {
                    return 1;
                }
                else
                {
                    var indexA = ChooseSpiritDir.FirstOrDefault(x => x.Value == a.SingleID).Key;
                    return indexA.CompareTo(ChooseSpiritDir.FirstOrDefault(x => x.Value == b.SingleID).Key);
                }
            }
            if (a.Config.f_SpiritQuality > b.Config.f_SpiritQuality)
            {
                return -1;
            }
            else if (a.Config.f_SpiritQuality < b.Config.f_SpiritQuality)
            {
                return 1;
            }
            else 
            {
                if((int)a.StarLevel > (int)b.StarLevel)
                {
                    return -1;
                }
                else if((int)a.StarLevel < (int)b.StarLevel)
                {
                    return 1;
                }
                else
                {
                    return -(a.CurrentLevel.CompareTo(b.CurrentLevel));
                }
            }
        });
        }

        /// <summary>
        /// Called only with the default isDown = true here. Picked spirits lead by slot, then star,
        /// level and quality decide, each descending; isDown false flips those three.
        /// </summary>
        private void SortByStar(bool isDown = true)
        {
            clientSpiritDatas.Sort((a, b) =>
            {
                // The same picked-first block opens all three sorts, so selected spirits stay at
                // the top under any order.
                if (ChooseSpiritDir.ContainsValue(a.SingleID) || ChooseSpiritDir.ContainsValue(b.SingleID))
                {
                    if (ChooseSpiritDir.ContainsValue(a.SingleID) && !ChooseSpiritDir.ContainsValue(b.SingleID))
                    {
                        return -1;
                    }
                    else if (!ChooseSpiritDir.ContainsValue(a.SingleID) && ChooseSpiritDir.ContainsValue(b.SingleID))
                    {
                        return 1;
                    }
                    else
                    {
                        var indexA = ChooseSpiritDir.FirstOrDefault(x => x.Value == a.SingleID).Key;
                        return indexA.CompareTo(ChooseSpiritDir.FirstOrDefault(x => x.Value == b.SingleID).Key);
                    }
                }
                if ((int)a.StarLevel > (int)b.StarLevel)
                {
                    // With isDown the higher star sorts first: stars 3 vs 2 give -1 * 1 = -1, so a
                    // goes before b.
                    return -1 * (isDown ? 1 : -1);
                }
                else if ((int)a.StarLevel < (int)b.StarLevel)
                {
                    if (!isDown)
                        return -1;
                    return 1;
                }
                else
                {
                    if (a.CurrentLevel > b.CurrentLevel)
                    {
                        return -1 * (isDown ? 1 : -1);
                    }
                    else if (a.CurrentLevel < b.CurrentLevel)
                    {
                        if (!isDown)
                            return -1;
                        return 1;
                    }
                    else
                    {
                        // The negated CompareTo puts higher quality first when isDown; equal
                        // values give 0 and keep them tied.
                        return -a.Config.f_SpiritQuality.CompareTo(b.Config.f_SpiritQuality) * (isDown ? 1 : -1);
                    }
                }
            });
        }

        /// <summary>
        /// Same shape as SortByStar but keyed by level, then star, then quality.
        /// </summary>
        private void SortByLevel(bool isDown = true)
        {
            clientSpiritDatas.Sort((a, b) =>
            {
                if (ChooseSpiritDir.ContainsValue(a.SingleID) || ChooseSpiritDir.ContainsValue(b.SingleID))
                {
                    if (ChooseSpiritDir.ContainsValue(a.SingleID) && !ChooseSpiritDir.ContainsValue(b.SingleID))
                    {
                        return -1;
                    }
                    else if (!ChooseSpiritDir.ContainsValue(a.SingleID) && ChooseSpiritDir.ContainsValue(b.SingleID))
                    {
                        return 1;
                    }
                    else
                    {
                        var indexA = ChooseSpiritDir.FirstOrDefault(x => x.Value == a.SingleID).Key;
                        return indexA.CompareTo(ChooseSpiritDir.FirstOrDefault(x => x.Value == b.SingleID).Key);
                    }
                }
                if (a.CurrentLevel > b.CurrentLevel)
                {
                    // Level 30 vs 25 with isDown gives -1, so the level-30 spirit is listed first.
                    return -1 * (isDown ? 1 : -1);
                }
                else if (a.CurrentLevel < b.CurrentLevel)
                {
                    if (!isDown)
                        return -1;
                    return 1;
                }
                else
                {
                    if ((int)a.StarLevel > (int)b.StarLevel)
                    {
                        return -1 * (isDown ? 1 : -1);
                    }
                    else if ((int)a.StarLevel < (int)b.StarLevel)
                    {
                        if (!isDown)
                            return -1;
                        return 1;
                    }
                    else
                    {
                        return -a.Config.f_SpiritQuality.CompareTo(b.Config.f_SpiritQuality) * (isDown ? 1 : -1);
                    }
                }
            });
        }

        /// <summary>
        /// Public so a cell can redraw the heads after its click changes a slot.
        /// </summary>
        public void OnChangeChooseHead()
        {
            ShowChooseHead();
        }
        private void ShowChooseHead()
        {
            foreach (var item in ChooseSpiritDir)
            {
                // Slot key k drives head k - 1; empty slots pass null to SetItem.
                m_ChoosingHead[item.Key - 1].SetItem(item.Value);
            }
        }

        private void OnClickRemoveChoose(string id)
        {
            // Removes the slot holding the id sent with the message. The break leaves the loop
            // right after the dictionary is written.
            foreach (var item in ChooseSpiritDir)
            {
                if (item.Value!=null&& item.Value == id)
                {
                    ChooseSpiritDir[item.Key] = null;
                    ShowChooseHead();
                    // The list is refreshed but not re-sorted, so the freed spirit stays where it
                    // was until the next sort.
                    RefreshData();
                    break;
                }
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Clears the static picks so a later open does not inherit this selection.
            chooseSpiritDir = null;
        }
    }
}
