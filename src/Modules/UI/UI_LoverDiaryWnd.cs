/*
 * Shows the couple diary window, a header with dates and check-in stats above a scrolling list of
 * diary entries. CreateWnd bundles the couple data into a LoverDiaryExData that the UI manager
 * hands to OnShowWnd. OnShowWnd fills the header through ResetUI and requests page 1 of the
 * entries. Entries are shown in a fixed pool of cell objects found under the scroll view at awake.
 * LateUpdate stacks active cells vertically, caching each position by data index, and recycles the
 * top or bottom cell as the list scrolls past two boundary transforms. When the last loaded entry
 * is reached, LateUpdate asks for the next page. Check-in results, a successful post and
 * couple-info changes rebuild the header, reload the list or close the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Modules.UI;
using Common;
using Common.Messenger;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// UI_LoverDiaryWnd
    /// 情侣日记 主界面
    /// </summary>
    public sealed class UI_LoverDiaryWnd : UI_AutoSortDepthWnd
    {
        /// <summary>
        /// Highest page fetched so far. It starts at 1 because OnShowWnd loads page 1, and
        /// GetDiaryContent asks for currentPageCount + 1 until maxPage is reached.
        /// </summary>
        private int currentPageCount = 1; //当前页数
        /// <summary>
        /// Pooled cells. LateUpdate rotates this list as cells are recycled, so its order follows
        /// the on-screen order from top to bottom.
        /// </summary>
        private List<UI_Cell_LoverDiaryContent> cellList = new List<UI_Cell_LoverDiaryContent>(); //日记内容格子
        /// <summary>
        /// All entries loaded across pages; a cell's Index refers to a position in this list.
        /// </summary>
        private List<ClientData.LoverDiaryContent> contentList = new List<ClientData.LoverDiaryContent>(); //日记内容

        [SerializeField] private UIScrollView scrollView; //滚动框
        [SerializeField] private GameObject btnClose; //关闭按钮
        [SerializeField] private GameObject btnWriteDiary; //写日记按钮
        [SerializeField] private GameObject btnCheckin; //每日签到按钮
        [SerializeField] private UILabel lblCheckinTips; //签到提示文字
        [SerializeField] private UILabel lblCurrentDay; //当前日期文字
        [SerializeField] private UILabel lblDayCount; //总相爱天数
        [SerializeField] private UILabel lblCheckinDays; //累计签到天数
        [SerializeField] private UILabel lblGetLoveValue; //累计获得情缘值
        [SerializeField] private UITexture txNoWrite; //未写日记提示，小胡狸图
        [SerializeField] private GameObject diaryListRoot; //日记列表根物体
        [SerializeField] private Transform upTrans; //上边界
        [SerializeField] private Transform downTrans; //下边界
        [SerializeField] private GameObject m_btnBuQian; //补签按钮

        /// <summary>
        /// First child of the scroll view. Its children form the cell pool, and it converts
        /// cell-local points to world space.
        /// </summary>
        private Transform viewTrans; //viewport物体
        /// <summary>
        /// Local position keyed by data index, so a recycled cell that shows an entry already
        /// placed goes back to the same spot without measuring again.
        /// </summary>
        private Dictionary<int, Vector3> dicPos = new Dictionary<int, Vector3>(); //格子位置
        private Vector3 tempPos = Vector3.zero; //暂存位置信息
        /// <summary>
        /// Page count taken from the latest response; 0 means there are no entries.
        /// </summary>
        private int maxPage; //最大页数
        /// <summary>
        /// Size of the cell pool, fixed at awake.
        /// </summary>
        private int childCount; //子物体数量
        /// <summary>
        /// Mirrors contentList.Count; LateUpdate only recycles cells while this is at least
        /// childCount.
        /// </summary>
        private int dataCount; //数据总量
        private uint coupleID; //情侣ID

        private MainImageAssetItem noWriteAsset; //未写日记提示，小胡狸图片资源
        private LoverDiaryExData exData; //额外参数
        /// <summary>
        /// Set whenever cell contents change and cleared by the next LateUpdate, which then lays
        /// out every active cell.
        /// </summary>
        private bool resetPos; //是否手动重设格子位置
        /// <summary>
        /// True while a page request is pending. LateUpdate can call GetDiaryContent every frame at
        /// the bottom, and this keeps those calls to one request.
        /// </summary>
        private bool isSendMsg; //是否正在请求日记数据
        /// <summary>
        /// Records that this window opened the wait indicator for a check-in, so the result
        /// handlers know to close it.
        /// </summary>
        private bool isSendCheckIn; //是否发送过签到请求

        /// <summary>
        /// Bundles the arguments into LoverDiaryExData and shows the window; OnShowWnd casts ExData
        /// back. isSelf decides whether the check-in and writing controls appear.
        /// </summary>
        public static void CreateWnd(bool isSelf, CCoupleInfo info, CoupleDiary diaryInfo, Dictionary<uint, DiaryRoleData> roleData)
        {
            LoverDiaryExData tempExData = new LoverDiaryExData();
            tempExData.isSelf = isSelf;
            tempExData.info = info;
            tempExData.diaryInfo = diaryInfo;
            tempExData.roleData = roleData;
            UIManager.ShowUISync(UIFlag.ui_lover_diary, tempExData);
        }

        /// <summary>
        /// Builds name and name-colour entries for the local player and the partner, keyed by role
        /// ID, for use as CreateWnd's roleData.
        /// </summary>
        public static Dictionary<uint, DiaryRoleData> GetSelfNameColorDic()
        {
            Dictionary<uint, DiaryRoleData> dic = new Dictionary<uint, DiaryRoleData>();

            CCoupleInfo info = CSingleton<ClientCouple>.Singleton.CoupleInfo;
            uint coupleID = 0;
            uint roleID = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            // If the lookup fails, coupleID stays 0 and the partner entry is stored under key 0.
            info.TryGetCoupleId(roleID, out coupleID);
            dic[roleID] = new UI_LoverDiaryWnd.DiaryRoleData();
            dic[roleID].roleID = roleID;
            dic[coupleID] = new UI_LoverDiaryWnd.DiaryRoleData();
            dic[coupleID].roleID = coupleID;

            string coupleName = string.Empty;
            info.TryGetName(coupleID, out coupleName);
            dic[roleID].name = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName;
            dic[coupleID].name = coupleName;

            // A nonzero m_nCoupleSex assigns the colours by comparing role IDs, so the larger ID
            // gets (222,152,42) on both clients. Example: local 500 and partner 300 gives local
            // (222,152,42) and partner (84,154,1).
            if (info.m_nCoupleSex != 0)
            {
                if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID > coupleID)
                {
                    dic[roleID].nameColor = new Color32(222, 152, 42, 255);
                    dic[coupleID].nameColor = new Color32(84, 154, 1, 255);
                }
                else
                {
                    dic[coupleID].nameColor = new Color32(222, 152, 42, 255);
                    dic[roleID].nameColor = new Color32(84, 154, 1, 255);
                }
            }
            else
            {
                // Otherwise the colours follow the local player's sex: a Boy gets (24,170,255) and
                // the partner (255,59,128), and a non-Boy gets the reverse.
                if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy)
                {
                    dic[roleID].nameColor = new Color32(24, 170, 255, 255);
                    dic[coupleID].nameColor = new Color32(255, 59, 128, 255);
                }
                else
                {
                    dic[coupleID].nameColor = new Color32(24, 170, 255, 255);
                    dic[roleID].nameColor = new Color32(255, 59, 128, 255);
                }
            }

            return dic;
        }

        protected override UIFlag UIFlag
        {
            get
            {
                return UIFlag.ui_lover_diary;
            }
        }

        /// <summary>
        /// Collects the pool from the view's children and gives each cell a back-reference, so
        /// cells can call GetNameColor and GetRoleName. Every child is expected to carry
        /// UI_Cell_LoverDiaryContent.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            viewTrans = scrollView.transform.GetChild(0);
            childCount = viewTrans.childCount;
            for (int i = 0; i < childCount; i++)
            {
                UI_Cell_LoverDiaryContent item = viewTrans.GetChild(i).GetComponent<UI_Cell_LoverDiaryContent>();
                cellList.Add(item);
                item.diaryWnd = this;
            }
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();

            UIEventListener.Get(btnClose).onClick = OnClickClose;
            UIEventListener.Get(btnWriteDiary).onClick = onClickWriteDiary;
            UIEventListener.Get(btnCheckin).onClick = OnClickCheckIn;
            UIEventListener.Get(m_btnBuQian).onClick = OnClickBuQian;
        }

        /// <summary>
        /// RemoveMessage drops the same four listeners, so the two methods must stay paired.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();

            Messenger<GameMsg_S2C_CoupleDiary_CheckInRes>.AddListener(ClientCouple.str_CoupleCheckInRes, OnCheckInRes);
            Messenger<GameMsg_S2C_CoupleDiary_MakeUpCheckInRes>.AddListener(ClientCouple.str_CoupleMakeUpCheckInRes, OnMakeUpCheckInRes);
            Messenger.AddListener("OnPostCoupleDiarySuc", OnRefreshDiaryList);
            Messenger.AddListener("RefreshPlayerInfo", OnCoupleInfoChange);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger<GameMsg_S2C_CoupleDiary_CheckInRes>.RemoveListener(ClientCouple.str_CoupleCheckInRes, OnCheckInRes);
            Messenger<GameMsg_S2C_CoupleDiary_MakeUpCheckInRes>.RemoveListener(ClientCouple.str_CoupleMakeUpCheckInRes, OnMakeUpCheckInRes);
            Messenger.RemoveListener("OnPostCoupleDiarySuc", OnRefreshDiaryList);
            Messenger.RemoveListener("RefreshPlayerInfo", OnCoupleInfoChange);
        }

        /// <summary>
        /// Falls back to white for role IDs missing from the roleData passed at creation.
        /// </summary>
        public Color32 GetNameColor(uint roleID)
        {
            if (exData.roleData.ContainsKey(roleID))
            {
                return exData.roleData[roleID].nameColor;
            }
            return Color.white;
        }

        /// <summary>
        /// Falls back to an empty name for unknown role IDs.
        /// </summary>
        public string GetRoleName(uint roleID)
        {
            if (exData.roleData.ContainsKey(roleID))
            {
                return exData.roleData[roleID].name;
            }
            return string.Empty;
        }

        /// <summary>
        /// Keeps ReadyShow false until the page-1 callback runs, whether it succeeds or fails.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            exData = (LoverDiaryExData)wndData.ExData;
            // This ID is used for every page request and list reload.
            coupleID = exData.info.m_nDBIndexID;
            ReadyShow = false;
            ResetUI();
            CSingleton<ClientCouple>.Singleton.GetLoverDiaryContent(coupleID, 1, delegate (string error, List<ClientData.LoverDiaryContent> list, int page)
            {
                if (string.IsNullOrEmpty(error))
                {
                    maxPage = page;
                    // A page count of 0 or an empty first page hides the list. The placeholder
                    // texture loads asynchronously and appears only once the load completes.
                    if (maxPage == 0 || list.Count == 0)
                    {
                        diaryListRoot.SetActive(false);
                        noWriteAsset = new MainImageAssetItem("UI_BG/", "dabai_xiaohuli_1", true, false);
                        noWriteAsset.Load(delegate ()
                        {
                            txNoWrite.mainTexture = noWriteAsset.TexObject;
                            txNoWrite.cachedGameObject.SetActive(true);
                        });
                    }
                    else
                    {
                        txNoWrite.cachedGameObject.SetActive(false);
                        diaryListRoot.SetActive(true);
                        // The callback's list becomes contentList (a reference assignment), and
                        // later pages are appended to it.
                        contentList = list;
                        dataCount = contentList.Count;
                        InitCellData();
                    }
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(error));
                }
                ReadyShow = true;
            });
        }

        /// <summary>
        /// Rebuilds the header and buttons from exData. It runs on show and after each successful
        /// check-in or make-up check-in.
        /// </summary>
        private void ResetUI()
        {
            DateTime now = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
            lblCurrentDay.text = now.ToString("MM/dd");

            DateTime coupleTime = CommonFunc.ConvertIntDateTime(exData.info.m_nCoupleDate);
            DateTime coupleAtOClock = new DateTime(coupleTime.Year, coupleTime.Month, coupleTime.Day);
            // The couple date is truncated to midnight and the elapsed days are rounded up.
            // Example: couple date the 10th at 14:00 and now the 12th at 09:00 gives 2.375 days,
            // shown as 3.
            TimeSpan spaceTime = now - coupleAtOClock;
            lblDayCount.text = string.Format(Localization.Get("相爱{0}天"), Mathf.CeilToInt((float)spaceTime.TotalDays).ToString());

            lblCheckinDays.text = exData.diaryInfo.m_nCheckInCount.ToString();
            lblGetLoveValue.text = string.Format(Localization.Get("[000000]累计获得[-][ff6994]{0}点情缘值[-]"), exData.diaryInfo.m_nAccumIntimacy);

            // The make-up button starts hidden; only the self branch can show it again, when
            // make-up check-ins remain.
            m_btnBuQian.SetActive(false);
            if (exData.isSelf)
            {
                btnWriteDiary.SetActive(true);

                uint maleCheckInTime = 0;
                uint femaleCheckInTime = 0;
                // The check-in day starts at 05:00 server time. Before 05:00 the boundary moves to
                // 05:00 of the previous day; for example, 03:00 on the 12th uses 05:00 on the
                // 11th.
                DateTime nowAtOClock = new DateTime(now.Year, now.Month, now.Day).AddHours(5);
                if (now < nowAtOClock)
                {
                    nowAtOClock = nowAtOClock.AddDays(-1);
                }

                // After this swap, maleCheckInTime holds the local player's check-in time and
                // femaleCheckInTime the partner's, whatever their sex.
                if (exData.info.IsMale(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID))
                {
                    maleCheckInTime = exData.diaryInfo.m_nMaleCheckInTime;
                    femaleCheckInTime = exData.diaryInfo.m_nFemaleCheckInTime;
                }
                else
                {
                    femaleCheckInTime = exData.diaryInfo.m_nMaleCheckInTime;
                    maleCheckInTime = exData.diaryInfo.m_nFemaleCheckInTime;
                }

                // If the local player has checked in since the boundary, the button is replaced by
                // a tip that reflects whether the partner has checked in too. Otherwise the button
                // is shown.
                if (CommonFunc.ConvertIntDateTime(maleCheckInTime) >= nowAtOClock)
                {
                    btnCheckin.SetActive(false);
                    lblCheckinTips.cachedGameObject.SetActive(true);
                    if (CommonFunc.ConvertIntDateTime(femaleCheckInTime) >= nowAtOClock)
                    {
                        lblCheckinTips.text = Localization.Get("双方已签到");
                    }
                    else
                    {
                        lblCheckinTips.text = Localization.Get("对方未签到");
                    }
                }
                else
                {
                    btnCheckin.SetActive(true);
                    lblCheckinTips.cachedGameObject.SetActive(false);
                }

                if (exData.diaryInfo.m_nMakeUpCheckInCount > 0)
                {
                    m_btnBuQian.SetActive(true);
                }
                else
                {
                    m_btnBuQian.SetActive(false);
                }
            }
            else
            {
                // Viewing the partner's side removes check-in and writing and shows a fixed tip.
                btnCheckin.SetActive(false);
                btnWriteDiary.SetActive(false);
                lblCheckinTips.cachedGameObject.SetActive(true);
                lblCheckinTips.text = Localization.Get("爱的签到");
            }
        }

        /// <summary>
        /// Gives the first min(pool, entries) cells entries 0..n-1 and hides the rest. The actual
        /// layout waits for the next LateUpdate.
        /// </summary>
        private void InitCellData()
        {
            resetPos = true;
            for (int i = 0; i < cellList.Count; i++)
            {
                if (i < contentList.Count)
                {//给对应数据
                    cellList[i].Show(contentList[i], i);
                }
                else
                {//无对应数据
                    cellList[i].Hide();
                }
            }
        }

        /// <summary>
        /// Runs the deferred layout first, then the recycling checks, which read the bounds and
        /// positions that the layout just set.
        /// </summary>
        private void LateUpdate()
        {
            if (resetPos)
            {
                resetPos = false;
                //重设位置
                for (int i = 0; i < cellList.Count; i++)
                {
                    if (cellList[i].cachedGameObject.activeSelf)
                    {
                        if (dicPos.ContainsKey(cellList[i].Index))
                        {
                            cellList[i].cachedTransform.localPosition = dicPos[cellList[i].Index];
                        }
                        else
                        {
                            // A new position stacks the cell under the previous one by that cell's
                            // height plus 8. Example: previous at y = -100 with height 60 puts
                            // this cell at y = -168. The loop runs top to bottom, so the previous
                            // cell is already placed.
                            cellList[i].CalculeBound();
                            if (i == 0)
                            {
                                tempPos = Vector3.zero;
                            }
                            else
                            {
                                tempPos = cellList[i - 1].cachedTransform.localPosition;
                                tempPos.y -= cellList[i - 1].bound.size.y + 8;
                            }
                            cellList[i].cachedTransform.localPosition = tempPos;
                            dicPos[cellList[i].Index] = tempPos;
                        }
                    }
                }
            }

            // Recycling is only needed when there are at least as many entries as cells; fewer
            // entries all fit in the pool.
            if (dataCount >= childCount)
            {
                // Once the top cell has scrolled below the upper boundary, the bottom cell is
                // reused for the entry just above it and moved to the front. Example: a pool of 6
                // with the top cell showing entry 4 makes the last cell show entry 3 as
                // cellList[0].
                if (cellList[0].cachedGameObject.activeSelf && cellList[0].cachedTransform.position.y < upTrans.position.y)
                {
                    if (cellList[0].Index - 1 >= 0)
                    {
                        cellList[childCount - 1].Show(contentList[cellList[0].Index - 1], cellList[0].Index - 1);
                        cellList.Insert(0, cellList[childCount - 1]);
                        cellList.RemoveAt(cellList.Count - 1);
                        resetPos = true;
                    }
                }

                // Picks the last cell that can hold data.
                int indexC = childCount - 1;
                if (contentList.Count < childCount)
                {
                    indexC = contentList.Count - 1;
                }
                if (indexC >= 0 && cellList[indexC].cachedGameObject.activeSelf)
                {
                    // Finds the bottom edge of the last cell in world space to compare against the
                    // lower boundary.
                    Vector3 extentP = cellList[indexC].cachedTransform.localPosition;
                    extentP.y -= cellList[indexC].bound.size.y;
                    extentP = viewTrans.TransformPoint(extentP);
                    if (extentP.y > downTrans.position.y)
                    {
                        // If a next entry exists, the top cell is reused for it and moved to the
                        // end. Otherwise the next page is requested.
                        if (cellList[indexC].Index + 1 < contentList.Count)
                        {
                            cellList[0].Show(contentList[cellList[indexC].Index + 1], cellList[indexC].Index + 1);
                            cellList.Add(cellList[0]);
                            cellList.RemoveAt(0);
                            resetPos = true;
                        }
                        else
                        {//需要请求更多日记
                            GetDiaryContent();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing once every page is loaded or while a request is pending. Example: maxPage 3
        /// and currentPageCount 3 sends nothing.
        /// </summary>
        private void GetDiaryContent()
        {
            if (currentPageCount >= maxPage || isSendMsg)
            {
                return;
            }

            isSendMsg = true;
            UIMessageMgr.ShowMsgWait(true);
            CSingleton<ClientCouple>.Singleton.GetLoverDiaryContent(coupleID, currentPageCount + 1, delegate (string error, List<ClientData.LoverDiaryContent> list, int page)
            {
                // A destroyed Unity object compares equal to null, so a reply that arrives after
                // the window is gone is ignored.
                if (this == null)
                {
                    return;
                }
                if (string.IsNullOrEmpty(error))
                {
                    maxPage = page;
                    // The page counter advances only on success, so after an error the next
                    // LateUpdate at the bottom tries the same page again. New entries let the next
                    // LateUpdate recycle past the old end.
                    currentPageCount += 1;
                    contentList.AddRange(list);
                    dataCount = contentList.Count;
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(error));
                }
                isSendMsg = false;
                UIMessageMgr.ShowMsgWait(false);
            });
        }

        /// <summary>
        /// Releases the placeholder texture, which is loaded only when the list is empty.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();

            if (noWriteAsset != null)
            {
                noWriteAsset.Destroy();
                noWriteAsset = null;
            }
        }

        private void OnClickClose(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        private void onClickWriteDiary(GameObject go)
        {
            UI_LoverDiaryWritingWnd.CreateWnd();
        }

        /// <summary>
        /// OnCheckInRes closes the wait indicator that opens here.
        /// </summary>
        private void OnClickCheckIn(GameObject go)
        {
            UIMessageMgr.ShowMsgWait(true);
            isSendCheckIn = true;
            CSingleton<ClientCouple>.Singleton.SendMsgCoupleCheckIn();
        }

        //补签
        void OnClickBuQian(GameObject go)
        {
            // The count picked in the make-up dialog is sent unchanged. The wait indicator and
            // flag work as in a normal check-in.
            UI_MakeUpCheckIn.Create(delegate (uint count)
            {
                UIMessageMgr.ShowMsgWait(true);
                isSendCheckIn = true;
                CSingleton<ClientCouple>.Singleton.SendMsgCoupleMakeUpCheckIn(count);
            });
        }

        /// <summary>
        /// Fires for any check-in result, but closes the wait indicator only if this window sent
        /// the request. A nonzero code is shown as a localization key. On success, couple info and
        /// diary stats are read again from ClientCouple.
        /// </summary>
        private void OnCheckInRes(GameMsg_S2C_CoupleDiary_CheckInRes res)
        {
            if (isSendCheckIn)
            {
                isSendCheckIn = false;
                UIMessageMgr.ShowMsgWait(false);
            }
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
                return;
            }
            exData.info = CSingleton<ClientCouple>.Singleton.CoupleInfo;
            exData.diaryInfo = CSingleton<ClientCouple>.Singleton.CoupleDiary;
            ResetUI();
        }

        /// <summary>
        /// Same flow as OnCheckInRes, for make-up check-ins.
        /// </summary>
        private void OnMakeUpCheckInRes(GameMsg_S2C_CoupleDiary_MakeUpCheckInRes res)
        {
            if (isSendCheckIn)
            {
                isSendCheckIn = false;
                UIMessageMgr.ShowMsgWait(false);
            }
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
                return;
            }
            exData.info = CSingleton<ClientCouple>.Singleton.CoupleInfo;
            exData.diaryInfo = CSingleton<ClientCouple>.Singleton.CoupleDiary;
            ResetUI();
        }

        /// <summary>
        /// Runs after a diary post succeeds. It scrolls back to the origin, empties the pool and
        /// data, and reloads page 1. Cached positions are cleared because they are keyed by data
        /// index, and the reloaded list may put different entries at those indices.
        /// </summary>
        private void OnRefreshDiaryList()
        {
            UIPanel panel = scrollView.panel;
            // Clip offset and panel position are both zeroed and spring and momentum stopped, so
            // no leftover scroll motion carries on after the reset.
            Vector2 offset = panel.clipOffset;
            offset.x = 0f;
            offset.y = 0f;
            panel.clipOffset = offset;
            panel.cachedTransform.localPosition = Vector3.zero;
            scrollView.DisableSpring();
            scrollView.currentMomentum = Vector3.zero;

            for (int i = 0; i < childCount; i++)
            {
                cellList[i].Hide();
                cellList[i].cachedTransform.localPosition = Vector3.zero;
            }
            contentList.Clear();
            dataCount = 0;
            dicPos.Clear();

            maxPage = 0;
            currentPageCount = 1;
            UIMessageMgr.ShowMsgWait(true);
            CSingleton<ClientCouple>.Singleton.GetLoverDiaryContent(coupleID, 1, delegate (string error, List<ClientData.LoverDiaryContent> list, int page)
            {
                if (this == null)
                {
                    return;
                }
                if (string.IsNullOrEmpty(error))
                {
                    maxPage = page;
                    if (maxPage == 0 || list.Count == 0)
                    {
                        diaryListRoot.SetActive(false);
                        noWriteAsset = new MainImageAssetItem("UI_BG/", "dabai_xiaohuli_1", true, false);
                        noWriteAsset.Load(delegate ()
                        {
                            txNoWrite.mainTexture = noWriteAsset.TexObject;
                            txNoWrite.cachedGameObject.SetActive(true);
                        });
                    }
                    else
                    {
                        txNoWrite.cachedGameObject.SetActive(false);
                        diaryListRoot.SetActive(true);
                        contentList = list;
                        dataCount = contentList.Count;
                        InitCellData();
                    }
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(error));
                }
                UIMessageMgr.ShowMsgWait(false);
            });
        }

        /// <summary>
        /// If the client is now single, closes this window along with the tips and writing windows,
        /// and force-closes any wait indicator a pending request left open.
        /// </summary>
        private void OnCoupleInfoChange()
        {
            if (CSingleton<ClientCouple>.Singleton.Single)
            {
                OnClickClose(null);
                if (UIManager.GetUIWnd(UIFlag.ui_lover_diary_tips) != null)
                {
                    UIManager.HideUIWnd(UIFlag.ui_lover_diary_tips);
                }
                if (UIManager.GetUIWnd(UIFlag.ui_lover_diary_writing) != null)
                {
                    UIManager.HideUIWnd(UIFlag.ui_lover_diary_writing);
                }
                UIMessageMgr.HideMsgWaitImmediate();
            }
        }

        /// <summary>
        /// Payload passed from CreateWnd to OnShowWnd through the UI manager.
        /// </summary>
        private class LoverDiaryExData
        {
            public bool isSelf; //是否是本人
            public CCoupleInfo info;
            public CoupleDiary diaryInfo;
            public Dictionary<uint, DiaryRoleData> roleData;
        }

        /// <summary>
        /// One entry per role ID in roleData, giving the cells a display name and colour.
        /// </summary>
        public class DiaryRoleData
        {
            public uint roleID;
            public string name;
            public Color32 nameColor;
        }
    }
}
