/*
 * Shows a paged list of spirit-fight teams that the player can browse, refresh, quick-join, filter
 * or create. Each request goes through ClientSpirit with the current page, a page size of 15 and
 * m_OpenChapter. The reply arrives as the "Str_OnSpriteFightTeamListRes" message, which stores the
 * page and makes the wrap content re-fill its pooled cells through OnInitializeItem. Dragging past
 * either end of the scroll view moves one page back or forward. The refresh and quick-join buttons
 * share a 5-second cooldown kept by GrayButtom and Update, and that cooldown also pauses the
 * 5-second polling. The filter window sends its choice back as a message, which rebuilds the
 * chapter list used by later requests.
 */
using UnityEngine;
using System.Linq;
using Modules.UI;
using JallaRa.Network.Utility;
using System.Collections.Generic;
using Common.Messenger;
using ClientData;

namespace Modules.UI
{
    public class UI_Spirit_Fight_FindTeamWnd: UIWndBase
    {
        [SerializeField]
        private UITextureEx m_TexBg;

        [SerializeField]
        private UITextureEx m_TexBg1;

        [SerializeField]
        private UITextureEx m_TexBg2;

        [SerializeField]
        private GameObject m_BtnClose;

        [SerializeField]
        private GameObject m_BtnHelp;

        [SerializeField]
        private GameObject m_CellPrefab;

        [SerializeField]
        private UIScrollBar m_ScrollBar;

        [SerializeField]
        private UIScrollView m_ScrollView;

        [SerializeField]
        private UIWrapContentHelper m_CellContent;

        [SerializeField]
        private UISprite m_BtnRefreshTeam;
        [SerializeField]
        private UILabel m_LblRefreshTeam;

        [SerializeField]
        private UISprite m_BtnQuickTeam;
        [SerializeField]
        private UILabel m_LblQuickTeam;

        [SerializeField]
        private GameObject m_BtnCreateTeam;

        [SerializeField]
        private GameObject m_BtnFilter;

        [SerializeField]
        private UILabel m_LblFilterArea;

        [SerializeField]
        private UILabel m_LblFilterChapter;

        [SerializeField]
        private UILabel m_LblFilterDiff;

        /// <summary>
        /// Pooled cell components in wrap-content order; OnInitializeItem indexes this list by
        /// wrapIndex.
        /// </summary>
        private List<UI_Cell_Spirit_Fight_FindTeam> m_ListCell = new List<UI_Cell_Spirit_Fight_FindTeam>();
        /// <summary>
        /// Teams of the last page received; replaced as a whole by each reply.
        /// </summary>
        private List<SpriteTeamInfo> m_ListTeamInfos = new List<SpriteTeamInfo>();

        /// <summary>
        /// Number of teams on the current page. When it equals the page size of 15, a further page
        /// may exist.
        /// </summary>
        private int m_MaxCount = 0;
        //每页请求的数量
        private readonly byte m_EveryPageCount = 15;

        /// <summary>
        /// Read from the window data on show; when true, the create-team window opens right after
        /// the first list request.
        /// </summary>
        private bool m_IsCreateTeam = false;
        /// <summary>
        /// Chapter IDs sent with every list request: a copy of all open chapters on show, narrowed
        /// by the filter afterwards.
        /// </summary>
        private List<uint> m_OpenChapter = new List<uint>();

        //当前页码
        private ushort m_CurPage = 0;


        /// <summary>
        /// Scroll view position at drag start; compared with m_NewVec3 to tell which way the list
        /// was pulled.
        /// </summary>
        private Vector3 m_OriginVec3 = Vector3.zero;
        private Vector3 m_NewVec3 = Vector3.zero;

        /// <summary>
        /// Set on drag start so that SVDragFinished acts only once per real drag.
        /// </summary>
        private bool m_IsDrag = false;

        /// <summary>
        /// Gates manual refresh, quick join and polling. GrayButtom clears it and Update sets it
        /// again after 5 seconds.
        /// </summary>
        private bool m_CanRefresh = true;
        /// <summary>
        /// Seconds since the cooldown began, updated each frame while m_BeginRefresh is set.
        /// </summary>
        private float m_CDTime = 0;
        private float m_StartCDTime = 0;
        /// <summary>
        /// Update runs the countdown only while this is true.
        /// </summary>
        private bool m_BeginRefresh = false;

        /// <summary>
        /// Current filter selection; 0 means nothing chosen, and RefreshFilter then shows
        /// ClientSpirit's default text.
        /// </summary>
        private uint m_SelectArea = 0;
        private uint m_SelectGroup = 0;
        private uint m_SelectDiff = 0;

        /// <summary>
        /// isCreate goes into the window data; OnShowWnd casts ExData to bool, so the extra data
        /// that reaches it must be a bool.
        /// </summary>
        public static void Create(bool isCreate, UIFlag preFlag, UIFlag hideFlag)
        {
            UIManager.ShowUISync(UIFlag.ui_spirit_new, UIFlag.ui_spirit_fight_find_team, preFlag,false, isCreate, hideFlag);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_fight_find_team;
        }

        /// <summary>
        /// Wires the buttons and the wrap-content and drag callbacks once, when the window wakes.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnClose).onClick = OnClickClose;
            UIEventListener.Get(m_BtnFilter).onClick = OnClickFilter;
            UIEventListener.Get(m_BtnCreateTeam).onClick = OnClickCreateTeam;
            UIEventListener.Get(m_BtnRefreshTeam.gameObject).onClick = OnClickRefreshTeam;
            UIEventListener.Get(m_BtnQuickTeam.gameObject).onClick = OnClickQuickTeam;
            UIEventListener.Get(m_BtnHelp).onClick = delegate (GameObject go)
            {
                UI_Help.Create(HelpType.SpiritBattle);
            };

            m_CellContent.onInitItem = OnInitializeItem;
            m_ScrollView.onDragFinished = SVDragFinished;
            m_ScrollView.onDragStarted = SVDragStart;

            // Fits the top-left and top-right currency anchors to the screen's safe area.
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_6/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_6/Anchor_TR"), ESafeArea.Right, new List<string> { "CurrencyRoot/Sprite_TopCurrencyBG" });
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // RemoveMessage must remove the same names and handlers, or the handlers stay
            // subscribed after the window goes away.
            Messenger<ushort, List<SpriteTeamInfo>>.AddListener("Str_OnSpriteFightTeamListRes", OnRefreshTeamInfo);
            Messenger<uint, uint, uint>.AddListener("Str_OnSpriteFightFilterFinishClick", OnFilterFinishClick);
            Messenger.AddListener("Str_OnSpriteFightQuickTeamResError", OnQuickTeamResError);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<ushort, List<SpriteTeamInfo>>.RemoveListener("Str_OnSpriteFightTeamListRes", OnRefreshTeamInfo);
            Messenger<uint, uint, uint>.RemoveListener("Str_OnSpriteFightFilterFinishClick", OnFilterFinishClick);
            Messenger.RemoveListener("Str_OnSpriteFightQuickTeamResError", OnQuickTeamResError);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // A direct cast, so it throws if ExData is null or not a bool.
            m_IsCreateTeam = (bool)wndData.ExData;

            m_TexBg.SetMainTexture("SpiritImage/", "bg_spirit_battle_team");
            m_TexBg1.SetMainTexture("SpiritImage/", "spirit_fight_find_team");
            m_TexBg2.SetMainTexture("SpiritImage/", "spirit_fight_find_team1");

            // Cells are prepared only once per helper and stay inactive until OnInitializeItem
            // shows or hides them.
            if (!m_CellContent.WasInitPrefab)
            {
                m_ListCell.Clear();
                var prefabs = m_CellContent.PrepareCell(m_CellPrefab);
                for (int i = 0; i < prefabs.Count; ++i)
                {
                    prefabs[i].SetActive(false);//export do not active yet
                    var cell = prefabs[i].GetComponent<UI_Cell_Spirit_Fight_FindTeam>();
                    m_ListCell.Add(cell);
                }
            }

            // Copied so that OnFilterFinishClick can clear the list without touching the
            // collection ClientSpirit returned. m_CurPage and the filter fields are not reset
            // here, so a reopened window asks for the page it last showed.
            m_OpenChapter = new List<uint>(CSingleton<ClientSpirit>.Singleton.OpenChapter());

            // The list is requested before the create-team window opens, so the reply fills this
            // window behind it.
            SendMsgPVPSpriteTeamList(m_CurPage);
            if (m_IsCreateTeam)
            {
                OnClickCreateTeam(null);
            }

            RefreshFilter();

            CSingleton<ClientSpirit>.Singleton.SendGetSpriteRolePowerInfo();
        }

        public override void OnReadShow()
        {
            base.OnReadShow();
            // First poll after 5 seconds, then every 5 seconds.
            InvokeRepeating("AutoUpdateList", 5, 5);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        private void Update()
        {
            if(m_BeginRefresh)
            {
                m_CDTime = Time.time - m_StartCDTime;
                // The countdown counts down from 5 in whole seconds. With a start time of 100.0
                // and Time.time at 102.3, m_CDTime is 2.3, so the labels show 3.
                m_LblRefreshTeam.text = string.Format(Localization.Get("{0}秒后刷新"), (5 - (int)m_CDTime).ToString());
                m_LblQuickTeam.text = string.Format(Localization.Get("{0}秒后快速加入"), (5 - (int)m_CDTime).ToString());

                // Strictly greater than 5, so the label shows 0 while m_CDTime is exactly 5. After
                // that the buttons and labels go back to their normal look.
                if (m_CDTime > 5)
                {
                    m_BeginRefresh = false;
                    m_CanRefresh = true;
                    m_BtnRefreshTeam.color = Color.white;
                    m_BtnQuickTeam.color = Color.white;
                    m_LblRefreshTeam.effectStyle = UILabel.Effect.Outline8;
                    m_LblQuickTeam.effectStyle = UILabel.Effect.Outline8;
                    m_LblRefreshTeam.text = Localization.Get("刷新队伍");
                    m_LblQuickTeam.text = Localization.Get("快速加入");
                }
            }
        }

        void SVDragStart()
        {
            m_OriginVec3 = m_ScrollView.transform.localPosition;
            m_IsDrag = true;
        }

        /// <summary>
        /// Turns a drag that ends at either edge of the list into a page change.
        /// </summary>
        void SVDragFinished()
        {
            if (!m_IsDrag)
            {
                return;
            }
            m_IsDrag = false;

            m_NewVec3 = m_ScrollView.transform.localPosition;
            // A scroll bar at or below 0.08 counts as the top of the list. If the content moved
            // down by more than 0.2, the previous page is requested. On page 0 the same page is
            // requested again, which acts as a pull-to-refresh.
            if (m_ScrollBar.value <= 0.08f)
            {
                if (m_OriginVec3.y - m_NewVec3.y > 0.2f)
                {
                    if (m_CurPage > 0)
                    {
                        m_CurPage--;
                    }
                    SendMsgPVPSpriteTeamList(m_CurPage);
                }
            }
            else if (m_ScrollBar.value >= 0.95f)
            {
                if (m_OriginVec3.y - m_NewVec3.y < 0.2f)
                {
                    if (m_MaxCount >= m_EveryPageCount)
                    {
                        // Advanced before the reply arrives; OnRefreshTeamInfo then overwrites it
                        // with the page the server reports.
                        m_CurPage++;
                        SendMsgPVPSpriteTeamList(m_CurPage);
                    }
                }
            }
        }

        void SendMsgPVPSpriteTeamList(ushort page)
        {
            // 发送总开放章节
            CSingleton<ClientSpirit>.Singleton.SendMsgPVPSpriteTeamList(page, m_EveryPageCount, m_OpenChapter);
        }

        /// <summary>
        /// The page number in the reply is taken as the current page. Scrolling resets to the top
        /// and the item range becomes the new count, so the helper rebuilds its cells through
        /// OnInitializeItem.
        /// </summary>
        void OnRefreshTeamInfo(ushort page, List<SpriteTeamInfo> res)
        {
            m_CurPage = page;
            m_ListTeamInfos = res;

            m_MaxCount = m_ListTeamInfos.Count;

            m_CellContent.SetScrollBarValue(0);
            m_CellContent.SetItemRange(m_MaxCount);
            RefreshCellContent(true);
        }

        void RefreshCellContent(bool refresh)
        {
            if (refresh)
            {
                m_CellContent.ResetPanelAndClildPos();
            }
        }

        /// <summary>
        /// minIndex is the data index and wrapIndex chooses the pooled cell. Cells at or past the
        /// team count are hidden, so a short page shows no stale rows.
        /// </summary>
        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (minIndex >= m_MaxCount)
            {
                m_ListCell[wrapIndex].Hide();
                return;
            }

            m_ListCell[wrapIndex].Show(m_ListTeamInfos[minIndex]);
        }

        /// <summary>
        /// A failed quick join starts the shared cooldown. A successful click does not gray the
        /// buttons from here.
        /// </summary>
        void OnQuickTeamResError()
        {
            GrayButtom();
        }

        /// <summary>
        /// Closing goes back to the area window, passing this window's ID.
        /// </summary>
        void OnClickClose(GameObject go)
        {
            UI_Spirit_Fight_AreaWnd.Create(m_UIID);
        }

        void OnClickCreateTeam(GameObject go)
        {
            // Uses the first chapter ClientSpirit reports as open, not the filtered m_OpenChapter.
            // With none open, FirstOrDefault gives 0 and that ID is looked up.
            uint useChapter = CSingleton<ClientSpirit>.Singleton.OpenChapter().FirstOrDefault();
            Item_t_spirit_fight_chapter data = Config_t_spirit_fight_chapter.Singleton.GetConfig(useChapter);
            UI_Spirit_Fight_CreateTeamWnd.Create(new SpiritCreateTeamExData()
            {
                m_bTeam = true,
                m_PresentID = CSingleton<ClientSpirit>.Singleton.CurTrainerTeamId,
                m_Setting = ESpriteTeamSetting.ESpriteTeamSetting_Create,
                Area = data.f_AreaID,
                Group = data.f_ChapterGroup,
                Diff = data.f_ChapterDifficulty
            });
        }

        /// <summary>
        /// Polling re-requests the current page but never starts the cooldown itself; it only skips
        /// while the cooldown is running.
        /// </summary>
        void AutoUpdateList()
        {
            if (m_CanRefresh)
            {
                SendMsgPVPSpriteTeamList(m_CurPage);
            }
        }

        /// <summary>
        /// Clicks during the cooldown are ignored. Otherwise the current page is requested again
        /// and the 5-second lock starts.
        /// </summary>
        void OnClickRefreshTeam(GameObject go)
        {
            if (m_CanRefresh)
            {
                SendMsgPVPSpriteTeamList(m_CurPage);
                GrayButtom();
            }
        }

        /// <summary>
        /// Starts the 5-second lock. Update reads m_StartCDTime to run the countdown and to undo
        /// these color and outline changes.
        /// </summary>
        void GrayButtom()
        {
            m_StartCDTime = m_CDTime = Time.time;
            m_BeginRefresh = true;
            m_CanRefresh = false;

            m_BtnRefreshTeam.color = Color.black;
            m_BtnQuickTeam.color = Color.black;
            m_LblRefreshTeam.effectStyle = UILabel.Effect.None;
            m_LblQuickTeam.effectStyle = UILabel.Effect.None;
        }

        /// <summary>
        /// Sends the current trainer team ID; clicks during the cooldown do nothing.
        /// </summary>
        void OnClickQuickTeam(GameObject go)
        {
            if (m_CanRefresh)
            {
                CSingleton<ClientSpirit>.Singleton.SendMsgPVPSpriteQuickTeam(CSingleton<ClientSpirit>.Singleton.CurTrainerTeamId);
            }
        }

        /// <summary>
        /// The filter window opens with the current selection so it can show what is already
        /// chosen.
        /// </summary>
        void OnClickFilter(GameObject go)
        {
            SpiritCreateTeamExData data = new SpiritCreateTeamExData()
            {
                Area = m_SelectArea,
                Group = m_SelectGroup,
                Diff = m_SelectDiff
            };

            UI_Spirit_Fight_FindTeam_FilterWnd.CreateWnd(data);
        }

        /// <summary>
        /// Only the chapter list changes here, and paging goes back to the first page. The new
        /// filter takes effect on the next request, whether from polling, a drag or a refresh.
        /// </summary>
        void OnFilterFinishClick(uint area, uint group, uint diff)
        {
            m_SelectArea = area;
            m_SelectGroup = group;
            m_SelectDiff = diff;
            m_CurPage = 0;

            RefreshFilter();
            // Only the group and the difficulty decide the chapters; the area changes only the
            // label.
            m_OpenChapter.Clear();
            List<uint> listChapterID = Config_t_spirit_fight_chapter.Singleton.GetListChapterIDByGroupID(m_SelectGroup);
            // With a difficulty chosen, only the group's chapters with that difficulty are kept.
            // For example, a group with chapters of difficulty 1, 2 and 3 and diff 2 leaves only
            // the difficulty-2 chapter.
            if (diff != 0)
            {
                //添加难度不为0
                for (int i = 0; i < listChapterID.Count; i++)
                {
                    if (Config_t_spirit_fight_chapter.Singleton.GetConfig(listChapterID[i]).f_ChapterDifficulty == diff)
                    {
                        m_OpenChapter.Add(listChapterID[i]);
                    }
                }
            }
            else
            {
                // Difficulty 0 keeps every chapter of the group, and the list returned by the
                // config is used as it is.
                m_OpenChapter = listChapterID;
            }
        }

        /// <summary>
        /// Each label shows ClientSpirit's default text when its value is 0 and the configured name
        /// otherwise. The difficulty name is looked up by group and difficulty together.
        /// </summary>
        void RefreshFilter()
        {
            string area = m_SelectArea == 0 ?
                CSingleton<ClientSpirit>.Singleton.GetStrSpiritFightFilterArea(m_SelectArea) :
                Config_t_spirit_fight_area.Singleton.GetConfig(m_SelectArea).f_AreaName;
            m_LblFilterArea.text = area;

            string group = m_SelectGroup == 0 ?
                CSingleton<ClientSpirit>.Singleton.GetStrSpiritFightFilterGroup(m_SelectGroup) :
                Config_t_spirit_fight_chapter.Singleton.GetGroup(m_SelectGroup).f_ChapterName;
            m_LblFilterChapter.text = group;

            m_LblFilterDiff.text = m_SelectDiff == 0 ?
                CSingleton<ClientSpirit>.Singleton.GetStrSpiritFightFilterTeamLevel((ESpriteTeamLevel)(int)m_SelectDiff) :
                Config_t_spirit_fight_chapter.Singleton.GetConfig(m_SelectGroup, m_SelectDiff).f_ChapterDifficultyName;

        }
    }
}
