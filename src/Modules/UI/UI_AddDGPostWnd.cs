/*
 * Lets the user create a dance group title or edit an existing one (name, member cap, level, icon
 * and a set of rights), then sends an add or update request and waits for the server's answer.
 * OnShowWnd reads a ParamAddTitle from the window data and sizes the panel for the title type. It
 * then loads the stored title into the inputs and builds the rights cells and icon cells, in that
 * order, because the later steps read CurrTitleInfo and currIconIndex. ClickOkBtn validates the
 * inputs, packs the rights into a bit mask and sends the message. The result broadcasts are
 * listened for only while the window is shown, and they close the window and clear the wait mask.
 */
using ClientData;
using Common;
using Common.Messenger;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public sealed class UI_AddDGPostWnd : UIWndBase
    {
        /// <summary>
        /// 1-based index of the icon to select when the icon cells are built; it starts at 1 and is
        /// replaced by the stored icon when ShowOriginInfo finds the title.
        /// </summary>
        private int currIconIndex = 1;

        [SerializeField]
        private UISprite commonBG;

        [SerializeField]
        private GameObject bottomNode;
        [SerializeField]
        private GameObject posNumNode;

        [SerializeField]
        private GameObject closeBtn;

        [SerializeField]
        private GameObject cancelBtn;

        [SerializeField]
        private GameObject okBtn;

        [SerializeField]
        private UILabel titleLbl;

        [SerializeField]
        private UIInput posNameInput;
        [SerializeField]
        private UILabel inputPosNameLbl;

        [SerializeField]
        private UIInput posCountInput;
        [SerializeField]
        private UILabel inputPosCountLbl;

        [SerializeField]
        private UISlider posLevelSlider;

        [SerializeField]
        private UIScrollView posRightSV;

        [SerializeField]
        private UIGrid posJusContentGrid;

        [SerializeField]
        private Cell_PosRightContent posRightContentItem;

        [SerializeField]
        private GameObject iconPrefab;
        [SerializeField]
        private UIGrid iconGrid;

        /// <summary>
        /// Holds one cell per ePosJurisdiction value from KickMember up to Max; the list order
        /// decides which bit of the rights mask each cell sets in ClickOkBtn.
        /// </summary>
        private List<Cell_PosRightContent> posRightList = new List<Cell_PosRightContent>();

        /// <summary>
        /// Computed from the slider on every read, so it follows the current handle position;
        /// GetTitleLevelBySliderValue does the mapping.
        /// </summary>
        private int selectLevel
        {
            get { return GetTitleLevelBySliderValue(posLevelSlider.value); }
        }

        /// <summary>
        /// Panel sizes: the full layout uses width by height_1 (852 by 702), the compact layout for
        /// leader, vice leader and consultant edits uses width by height_2 (852 by 500).
        /// </summary>
        private int width = 852;
        private int height_1 = 702;
        private int height_2 = 500;

        /// <summary>
        /// Window data from the last show; it is only replaced when new ExData arrives, so a show
        /// without ExData keeps the previous title and type.
        /// </summary>
        private ClientData.ParamAddTitle CurrParamAddTitle;

        private ClientData.eTitleType CurrTitleType;

        /// <summary>
        /// Stored title found by id in ShowOriginInfo; when it is null the inputs keep their values
        /// and every rights cell is seeded with mask 0.
        /// </summary>
        private JallaRa.DanceGroupTitle CurrTitleInfo;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_add_dg_post;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(closeBtn).onClick = ClickCloseBtn;
            UIEventListener.Get(cancelBtn).onClick = ClickCancelBtn;
            UIEventListener.Get(okBtn).onClick = ClickOkBtn;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Removals mirror the registrations in OnShowWnd, so results and icon selections are
            // only handled while the window is open.
            Messenger<GameMsg_S2C_DanceGroup_AddTitleRes>.RemoveListener("DanceGroupAddTitleRes", SendMsgDanceGroupAddTitleRes);
            Messenger<GameMsg_S2C_DanceGroup_UpdateTitleRes>.RemoveListener("DanceGroupUpdateTitleRes", SendMsgDanceGroupUpdateTitleRes);
            Messenger<TitleIconCtrl>.RemoveListener("RefreshTitleIconStatus", RefreshTitleIconStatus);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            Messenger<GameMsg_S2C_DanceGroup_AddTitleRes>.AddListener("DanceGroupAddTitleRes", SendMsgDanceGroupAddTitleRes);
            Messenger<GameMsg_S2C_DanceGroup_UpdateTitleRes>.AddListener("DanceGroupUpdateTitleRes", SendMsgDanceGroupUpdateTitleRes);
            Messenger<TitleIconCtrl>.AddListener("RefreshTitleIconStatus", RefreshTitleIconStatus);
            // When ExData is not a ParamAddTitle the as-cast yields null, SetUIFormat is skipped
            // and the panel keeps its previous layout and type.
            if (wndData != null && wndData.ExData != null)
            {
                CurrParamAddTitle = wndData.ExData as ParamAddTitle;
            }
            if (CurrParamAddTitle != null)
            {
                CurrTitleType = CurrParamAddTitle.titleType;
                SetUIFormat(CurrParamAddTitle);
            }
            // Any type other than AddTitle gets the update caption.
            if (CurrTitleType == eTitleType.AddTitle)
            {
                titleLbl.text = Localization.Get("DanceGroup_TitleAddPost");
            }
            else
            {
                titleLbl.text = Localization.Get("DanceGroup_TitleUpdatePost");
            }
            // The slider is reset first so that ShowOriginInfo can set it from the stored level.
            posLevelSlider.value = 0;
            ShowOriginInfo();

            // Runs after ShowOriginInfo because each new rights cell is seeded from
            // CurrTitleInfo.m_nRight.
            ShowAllRightContent();

            // Runs last and after the listener registration above, since it selects the initial
            // icon by broadcasting RefreshTitleIconStatus to this window.
            ShowAllIcon();
        }

        // 显示原有信息
        private void ShowOriginInfo()
        {
            if (CurrParamAddTitle != null)
            {
                CurrTitleInfo = CSingleton<ClientDanceRegiment>.Singleton.GetTitleInfoFromAllDanceGroupById(CurrParamAddTitle.titleId);
                if (CurrTitleInfo != null)
                {
                    posNameInput.value = CurrTitleInfo.m_strName;
                    int count = CurrTitleInfo.m_nCount;
                    // A stored count of 0 leaves the count field as it is; an empty field is later
                    // read as the member upper limit.
                    if (count > 0)
                    {
                        posCountInput.value = count.ToString();
                    }
                    currIconIndex = CurrTitleInfo.m_nIcon;
                    // Levels below 3 leave the slider at 0, which reads back as level 3. Each
                    // level above 3 moves the slider one sixth: level 6 gives 0.5, which
                    // GetTitleLevelBySliderValue turns into step 5 and back into level 6.
                    if (CurrTitleInfo.m_nLevel >= 3)
                    {
                        posLevelSlider.value = (1f / 6f) * (CurrTitleInfo.m_nLevel - 3);
                    }
                }
            }
        }

        /// <summary>
        /// AddTitle and ordinary titles get the full panel with the count and bottom sections.
        /// Leader, vice leader and consultant edits get the compact height with the bottom section
        /// hidden, and of these only the vice leader keeps the count input.
        /// </summary>
        private void SetUIFormat(ParamAddTitle data)
        {
            if (data.titleType == ClientData.eTitleType.AddTitle)
            {
                posNumNode.SetActive(true);
                bottomNode.SetActive(true);
                commonBG.SetDimensions(width, height_1);
            }
            else if (data.titleType == ClientData.eTitleType.UpdateTitle)
            {
                bottomNode.SetActive(false);
                if (data.titleId == (uint)ePostDef.ePost_Leader)
                {
                    posNumNode.SetActive(false);
                    commonBG.SetDimensions(width, height_2);
                }
                else if (data.titleId == (uint)ePostDef.ePost_ViceLeader)
                {
                    posNumNode.SetActive(true);
                    commonBG.SetDimensions(width, height_2);
                }
                else if (data.titleId == (uint)ePostDef.ePost_Consultant)
                {
                    posNumNode.SetActive(false);
                    commonBG.SetDimensions(width, height_2);
                }
                else
                {
                    posNumNode.SetActive(true);
                    bottomNode.SetActive(true);
                    commonBG.SetDimensions(width, height_1);
                }
            }
        }

        private void ClickCloseBtn(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        private void ClickCancelBtn(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        /// <summary>
        /// Floors the value times ten and maps steps 0, 1, 3, 5, 6, 8 and 10 to levels 3 through 9;
        /// any other step falls back to 3. Example: 0.35 floors to step 3, which gives level 5.
        /// </summary>
        private int GetTitleLevelBySliderValue(float val)
        {
            int level = 3;
            int intVal = Mathf.FloorToInt(val * 10);
            if (intVal == 0)
            {
                level = 3;
            }
            else if (1 == intVal)
            {
                level = 4;
            }
            else if (3 == intVal)
            {
                level = 5;
            }
            else if (5 == intVal)
            {
                level = 6;
            }
            else if (6 == intVal)
            {
                level = 7;
            }
            else if (8 == intVal)
            {
                level = 8;
            }
            else if (10 == intVal)
            {
                level = 9;
            }
            return level;
        }

        /// <summary>
        /// Reused for the rights bit string; ClickOkBtn empties it before each use.
        /// </summary>
        private StringBuilder sb = new StringBuilder();

        private void ClickOkBtn(GameObject go)
        {
            string posName = posNameInput.value;
            string posNameKeyWord = string.Empty;
            // Validation stops at the first failing check and shows a tip; nothing is sent until
            // all checks pass.
            if (string.IsNullOrEmpty(posNameInput.value))
            {
                UIMessageMgr.ShowMessageTipsById("DanceGroup_InputPostName");
                return;
            }
            // The filter reports a matched word through posNameKeyWord, which is placed into the
            // localized message.
            if (FilterSensitiveWords.IsContainSensitiveWords(ref posName, out posNameKeyWord))
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), posNameKeyWord));
                return;
            }

            ushort count = 0;
            // An empty count field means the maximum, TitleMemberUpperLimit. Because count is
            // unsigned, the check below only catches an entered 0.
            if (posCountInput.value == "")
            {
                count = CSingleton<ClientDanceRegiment>.Singleton.TitleMemberUpperLimit;
            }
            else
            {
                count = ushort.Parse(posCountInput.value);
            }
            if (count <= 0)
            {
                UIMessageMgr.ShowMessageTipsById("DanceGroup_UnderMin");
                return;
            }
            if (count > CSingleton<ClientDanceRegiment>.Singleton.TitleMemberUpperLimit)
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("DanceGroup_OverUppler"),
                    CSingleton<ClientDanceRegiment>.Singleton.TitleMemberUpperLimit));
                return;
            }
            // The cap may not drop below the number of members who already hold this title; for
            // example, three holders and a cap of 2 are rejected with the current count shown.
            int postMemberCount = CSingleton<ClientDanceRegiment>.Singleton.GetPostMemberListByTitleId(CurrParamAddTitle.titleId).Count;
            if (count < postMemberCount)
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("DanceGroup_UnderCurrCount"), postMemberCount.ToString())); 
                return;
            }
            // Bits are appended from the last cell to the first and then three zeros, so cell 0
            // becomes bit 3. Example with two cells where only cell 0 is selected: "0" + "1" +
            // "000" = "01000", which parses in base 2 to 8.
            sb.Remove(0, sb.Length);
            for (int i = posRightList.Count - 1; i >= 0; i--)
            {
                int result = posRightList[i].isSelect ? 1 : 0;
                sb.Append(result);
            }
            sb.Append(0);
            sb.Append(0);
            sb.Append(0);
            uint size = Convert.ToUInt32(sb.ToString(), 2);
            // Both requests carry the same level, icon, count, rights and name. The add request
            // uses id 0, while the update request takes its id from CurrSelectDanceGroupTitleInfo
            // and is skipped when that is null.
            if (CurrTitleType == eTitleType.AddTitle)
            {
                GameMsg_C2S_DanceGroup_AddTitle msg = new GameMsg_C2S_DanceGroup_AddTitle();
                msg.m_title.m_nID = 0;
                msg.m_title.m_nLevel = (byte)selectLevel;
                msg.m_title.m_nIcon = (byte)CurrSelectIcon.IconId;
                msg.m_title.m_nCount = count;
                msg.m_title.m_nRight = size;
                msg.m_title.m_strName = posNameInput.value;
                CSingleton<ClientDanceRegiment>.Singleton.SendMsgDanceGroupAddTitle(msg);
            }
            else if (CurrTitleType == eTitleType.UpdateTitle && CSingleton<ClientDanceRegiment>.Singleton.CurrSelectDanceGroupTitleInfo != null)
            {
                GameMsg_C2S_DanceGroup_UpdateTitle msg = new GameMsg_C2S_DanceGroup_UpdateTitle();
                msg.m_title.m_nID = CSingleton<ClientDanceRegiment>.Singleton.CurrSelectDanceGroupTitleInfo.m_nID;
                msg.m_title.m_nLevel = (byte)selectLevel;
                msg.m_title.m_nIcon = (byte)CurrSelectIcon.IconId;
                msg.m_title.m_nCount = count;
                msg.m_title.m_nRight = size;
                msg.m_title.m_strName = posNameInput.value;
                CSingleton<ClientDanceRegiment>.Singleton.SendMsgDanceGroupUpdateTitle(msg);
            }
            UIMessageMgr.ShowMsgWait(true);
        }

        /// <summary>
        /// On any result, including a null message, the window closes and the wait mask is cleared;
        /// a non-zero code is shown as a tip looked up by that code as id.
        /// </summary>
        private void SendMsgDanceGroupAddTitleRes(GameMsg_S2C_DanceGroup_AddTitleRes msg)
        {
            if (msg != null)
            {
                if (msg.m_nMsgCode != 0)
                {
                    UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
                }
            }
            UIManager.HideUIWnd(UIID);
            UIMessageMgr.ShowMsgWait(false);
        }

        /// <summary>
        /// Same flow as the add result, except that a non-zero code is passed to ShowMessageTips as
        /// its text.
        /// </summary>
        private void SendMsgDanceGroupUpdateTitleRes(GameMsg_S2C_DanceGroup_UpdateTitleRes msg)
        {
            if (msg != null)
            {
                if (msg.m_nMsgCode != 0)
                {
                    UIMessageMgr.ShowMessageTips(msg.m_nMsgCode.ToString());
                }
            }
            UIManager.HideUIWnd(UIID);
            UIMessageMgr.ShowMsgWait(false);
        }

        private void OnDestry()
        {

        }

        /// <summary>
        /// Icon cells made by ShowAllIcon; currIconIndex minus one indexes into this list.
        /// </summary>
        private List<TitleIconCtrl> ListTitleIconCtrl = new List<TitleIconCtrl>();

        /// <summary>
        /// Creates ten cells with icon ids 1 to 10, then selects the cell at currIconIndex - 1
        /// through the RefreshTitleIconStatus broadcast, so CurrSelectIcon is set by the same
        /// handler as any other selection. An index outside 1 to the list size skips the broadcast.
        /// </summary>
        private void ShowAllIcon()
        {
            for (int i = 1, count = 10; i <= count; i++)
            {
                TitleIconCtrl titleIconItem = NGUITools.AddChild(iconGrid.gameObject, iconPrefab).GetComponent<TitleIconCtrl>();
                titleIconItem.ShowUI(i);
                ListTitleIconCtrl.Add(titleIconItem);
            }
            if (ListTitleIconCtrl.Count > 0 && (currIconIndex > 0 && currIconIndex <= ListTitleIconCtrl.Count))
            {
                Messenger<TitleIconCtrl>.Broadcast("RefreshTitleIconStatus", ListTitleIconCtrl[currIconIndex - 1]);
            }
        }

        private TitleIconCtrl CurrSelectIcon;
        /// <summary>
        /// Keeps one selected icon: the previous one is unselected before the new one is marked,
        /// and ClickOkBtn reads the IconId of this selection.
        /// </summary>
        private void RefreshTitleIconStatus(TitleIconCtrl item)
        {
            if (null != CurrSelectIcon)
            {
                CurrSelectIcon.UnSelected();
            }
            CurrSelectIcon = item;
            CurrSelectIcon.Selected();
        }

        /// <summary>
        /// Cells are built only while posRightList is empty, so on later shows the existing cells
        /// and their states stay and only the scroll view is reset. Each new cell gets its
        /// ePosJurisdiction value and the stored rights mask, which is 0 when no title was found.
        /// </summary>
        private void ShowAllRightContent()
        {
            posRightSV.ResetPosition();
            if (posRightList.Count <= 0)
            {
                for (ePosJurisdiction i = ePosJurisdiction.KickMember;
                    i < ePosJurisdiction.Max; i++)
                {
                    Cell_PosRightContent content = NGUITools.AddChild(posJusContentGrid.gameObject, posRightContentItem.CachedGameObject).GetComponent<Cell_PosRightContent>();
                    uint songID = 0;
                    if (CurrTitleInfo != null)
                    {
                        songID = CurrTitleInfo.m_nRight;
                    }
                    content.InitItem(i, songID);
                    posRightList.Add(content);
                }
                // The grid is laid out once, after all cells are added.
                posJusContentGrid.Reposition();
            }
            else
            {
                Debug.Log("AAAAAAAAAAA");
            }
        }
    }
}
