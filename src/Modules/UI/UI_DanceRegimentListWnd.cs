/*
 * Shows a paged, searchable list of dance groups and lets the player apply to one, cancel an
 * application, quick-join or open the create screen. OnShowWnd subscribes to Messenger events and
 * swipe events, captures a blurred screenshot as the background, then requests the current page;
 * OnHideWnd removes the same subscriptions and destroys the captured texture. Each request goes
 * through ClientDanceRegiment and turns on a wait indicator, and the matching response handler
 * fills the fixed cell array, turns the indicator off, or enters the dance group room on a
 * successful join. CurrRequestPage is the shared page cursor: swipes move it, and the list button,
 * the input field and reopening the window reuse it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Common.Messenger;
using UnityEngine.UI;
using ClientData;
using Room;
using Common;
using JallaRa;

namespace Modules.UI
{
    public sealed class UI_DanceRegimentListWnd : UIWndBase
    {
        [SerializeField]
        GameObject closeBtn;
        [SerializeField]
        UITexture texBG;
        [SerializeField]
        GameObject createBtn;
        [SerializeField]
        GameObject selfApplyBtn;//查看自己已申请的列表
        [SerializeField]
        GameObject danceGroupListBtn;//查看默认页码的正常列表的Btn
        [SerializeField]
        GameObject findBtn;
        [SerializeField]
        GameObject dragDgListBg;
        [SerializeField]
        UIScrollView scrollView;
        /// <summary>
        /// Fixed pool of list cells; a response with more entries than array.Length shows only the
        /// first array.Length of them.
        /// </summary>
        [SerializeField]
        Cell_DRListCtrl[] array;
        [SerializeField]
        UIInput inputDanceGroupId;
        [SerializeField]
        GameObject quickJoinGroupBtn;//快速加入按钮

        /// <summary>
        /// Read once when the component is created; it is used only to turn a cell's position on
        /// the current page into a global rank number.
        /// </summary>
        private int perPageCount = ClientDanceRegiment.Singleton.DanceGroupList_PerPageCount;
        /// <summary>
        /// Quick-join cooldown counter. Update lowers it by one per call while quick join is
        /// locked, so it counts frames, not seconds.
        /// </summary>
        private float ReFreshCD = 0;
        /// <summary>
        /// Zero-based page index, clamped to the range 0 to CurrTotalPages by GetDanceGroupList.
        /// </summary>
        private int CurrRequestPage = 0;
        private bool canClickQuickJoin = true;
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(closeBtn).onClick = ClickCloseBtn;
            UIEventListener.Get(createBtn).onClick = ClickCreateBtn;
            UIEventListener.Get(selfApplyBtn).onClick = ClickSelfApplyBtn;
            UIEventListener.Get(danceGroupListBtn).onClick = ClickDanceGroupListBtn;
            UIEventListener.Get(findBtn).onClick = ClickFindBtn;

            UIEventListener.Get(inputDanceGroupId.gameObject).onSelect = ProcessSelectStatus;

            UIEventListener.Get(quickJoinGroupBtn).onClick = ClickQuickJoinGroupBtn;

            // Cells start hidden so nothing shows before the first list response arrives.
            HideAllItem();
        }

        void Update()
        {
            // Counts the cooldown down only while locked; once it reaches zero or below, quick
            // join is allowed again.
            if(!canClickQuickJoin)
            {
                ReFreshCD--;
            }
            if (ReFreshCD <= 0)
            {
                canClickQuickJoin = true;
            }
        }

        private void ClickQuickJoinGroupBtn(GameObject go)
        {
            int time = ClientPlayer.Singleton.SavedServerTime;
            Item_t_system_config config = Config_t_system_config.Singleton.GetConfig((uint)eSysConfigTable.AutoJoinTribeCDTime);
            // The cooldown is reloaded from config on every click, before the lock check, so a
            // click rejected during cooldown restarts the countdown. f_value must be an integer
            // string, or int.Parse throws. Example: a value of 300 locks quick join for about 300
            // frames, roughly five seconds at 60 fps.
            ReFreshCD = int.Parse(config.f_value);
            if (canClickQuickJoin)
            {
                // AutoApplyDanceGroupRes clears the wait indicator when the server answers.
                ClientDanceRegiment.Singleton.AutoApplyDanceGroup();
                UIMessageMgr.ShowMsgWait(true,"");
                canClickQuickJoin = false;
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("申请过于频繁，请稍后再试"));
            }
        }

        /// <summary>
        /// 快速加入舞团结果回复
        /// </summary>
        /// <param name="obj"></param>
        private void AutoApplyDanceGroupRes(GameMsg_S2C_DanceGroup_AutoApplyRes obj)
        {
            // A null response returns early and leaves the wait indicator on.
            if (obj == null)
                return;
            else
            {
                UIMessageMgr.ShowMsgWait(false, "");
                // Code 0 means the player was placed in a group; any other code is used as a
                // localization key for the error box.
                if (obj.m_nMsgCode == 0)
                {
                    EnterDanceGroupRoom();
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(obj.m_nMsgCode.ToString()));
                }
            }
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dance_regiment_list;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Each listener here mirrors one added in OnShowWnd with the same name and signature;
            // a missing pair leaves a handler attached while the window is hidden.
            Messenger<List<DanceGroupListInfo>, int>.RemoveListener("SearchDanceGroupRes", SearchDanceGroupRes);
            Messenger<List<DanceGroupListInfo>, bool>.RemoveListener("RefreshDanceGroupList", RefreshDanceGroupList);
            Messenger<GameMsg_S2C_DanceGroup_ApplyRes, DanceGroupListInfo>.RemoveListener("ApplyDanceGroupRes", ApplyDanceGroupRes);
            Messenger<GameMsg_S2C_DanceGroup_CancelApplyRes, DanceGroupListInfo>.RemoveListener("CancelApplyDanceGroupRes", CancelApplyDanceGroupRes);
            Messenger<GameMsg_S2C_DanceGroup_AutoApplyRes>.RemoveListener("AutoApplyDanceGroupRes", AutoApplyDanceGroupRes);
            Messenger.RemoveListener("HideDanceRegimentList", ThroughApplication);

            // Setting the direction to None turns swipe paging off while the window is hidden.
            SlideInPage.slideDir = eSlideInPage.None;
            SlideInPage.EvSlideUp -= SlideUpHandle;
            SlideInPage.EvSlideDown -= SlideDownHandle;

            // The captured texture belongs to this window, so it is destroyed on each hide.
            // Nulling it keeps a later hide from destroying it twice.
            if (texBG.mainTexture != null)
            {
                GameObject.Destroy(texBG.mainTexture);
                texBG.mainTexture = null;
            }
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            Messenger<List<DanceGroupListInfo>, int>.AddListener("SearchDanceGroupRes", SearchDanceGroupRes);
            Messenger<List<DanceGroupListInfo>, bool>.AddListener("RefreshDanceGroupList", RefreshDanceGroupList);
            Messenger<GameMsg_S2C_DanceGroup_ApplyRes, DanceGroupListInfo>.AddListener("ApplyDanceGroupRes", ApplyDanceGroupRes);
            Messenger<GameMsg_S2C_DanceGroup_CancelApplyRes, DanceGroupListInfo>.AddListener("CancelApplyDanceGroupRes", CancelApplyDanceGroupRes);
            Messenger<GameMsg_S2C_DanceGroup_AutoApplyRes>.AddListener("AutoApplyDanceGroupRes", AutoApplyDanceGroupRes);
            Messenger.AddListener("HideDanceRegimentList", ThroughApplication);

            SlideInPage.slideDir = eSlideInPage.Vertical;
            SlideInPage.EvSlideUp += SlideUpHandle;
            SlideInPage.EvSlideDown += SlideDownHandle;

            // The coroutine runs on the shared UICoroutine host instead of on this component.
            UICoroutine.uiCoroutine.StartCoroutine(ShowBlurEffect());
        }

        IEnumerator ShowBlurEffect()
        {
            // Blur rendering is on only for the one frame being captured. The wait for end of
            // frame lets the camera finish drawing before the full-screen capture into texBG.
            RapidBlurEffect.RenderStart();
            yield return new WaitForEndOfFrame();
            texBG.mainTexture = CommonFunc.CaptureCamera(NGUITools.FindCameraForLayer(gameObject.layer), new Rect(0, 0, Screen.width, Screen.height));
            RapidBlurEffect.RenderEnd();

            // The page is requested only after the capture. Using CurrRequestPage means reopening
            // the window shows the last page viewed, not page 0.
            GetDanceGroupByPage(CurrRequestPage);
        }

        void ClickCloseBtn(GameObject go)
        {
            // Closes this window, then reshows the UI recorded as the previous one.
            this.Close();
            UIManager.ShowUISync(this.PreUIID);
        }

        void ClickCreateBtn(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_create_dance_regiment, UIFlag.none);
        }

        void ClickSelfApplyBtn(GameObject go)
        {
            // The wait indicator turned on here is turned off by whichever list response handler
            // runs next.
            ClientDanceRegiment.Singleton.GetSelfApplyList();
            UIMessageMgr.ShowMsgWait(true, "");
        }

        void ClickDanceGroupListBtn(GameObject go)
        {
            GetDanceGroupByPage(CurrRequestPage);
        }

        /// <summary>
        /// 刷新自己申请列表按钮和正常舞团列表按钮状态
        /// </summary>
        /// <param name="status">true:正常列表模式   false:自己申请列表模式</param>
        void RefeshSelf_DanceGroupListBtnStatus(bool status)
        {
            // RefreshDanceGroupList passes its isApplyList flag here, and SearchDanceGroupRes
            // passes false. True shows only the button back to the normal list; false shows only
            // the own-applications button.
            selfApplyBtn.SetActive(!status);
            danceGroupListBtn.SetActive(status);
        }

        /// <summary>
        /// 点击查询按钮
        /// </summary>
        /// <param name="go"></param>
        void ClickFindBtn(GameObject go)
        {
            // An empty field shows a prompt and sends no request.
            if (string.IsNullOrEmpty(inputDanceGroupId.value))
            {
                UIMessageMgr.ShowMessageTipsById("DanceGroup_InputId");
                return;
            }
            uint id = 0;
            // Input that is not a valid unsigned 32-bit number fails to parse, and nothing is sent
            // or shown.
            if (UInt32.TryParse(inputDanceGroupId.value, out id))
            {
                ClientDanceRegiment.Singleton.SearchDanceGroupById(id);
                UIMessageMgr.ShowMsgWait(true, "");
            }
        }

        /// <summary>
        /// 处理输入框的输入状态
        /// </summary>
        /// <param name="go"></param>
        /// <param name="status"> true:输入文本状态   false:输入状态结束（文本输入结束）</param>
        void ProcessSelectStatus(GameObject go, bool status)
        {
            // When the field loses focus while empty, the current page is reloaded, which replaces
            // any search result with the normal list.
            if (!status && string.IsNullOrEmpty(inputDanceGroupId.value))
            {
                GetDanceGroupByPage(CurrRequestPage);
            }
        }

        /// <summary>
        /// 向上滑动切换下一页
        /// </summary>
        void SlideUpHandle()
        {
            GetDanceGroupList(true);
        }

        /// <summary>
        /// 向下滑动切换上一页
        /// </summary>
        void SlideDownHandle()
        {
            GetDanceGroupList(false);
        }

        /// <summary>
        /// 获取舞团列表
        /// </summary>
        /// <param name="slideUp"></param>
        void GetDanceGroupList(bool slideUp = true)
        {
            if (slideUp)
            {
                // Example: on page 0, a swipe down gives -1, which is clamped to 0. With
                // CurrTotalPages at 3 and the list on page 3, a swipe up gives 4, which is clamped
                // to 3. The request is still sent after clamping, so the same page reloads.
                CurrRequestPage++;
            }
            else
            {
                CurrRequestPage--;
            }
            if (CurrRequestPage <= 0)
            {
                CurrRequestPage = 0;
            }
            if (CurrRequestPage > ClientDanceRegiment.Singleton.CurrTotalPages)
            {
                CurrRequestPage = ClientDanceRegiment.Singleton.CurrTotalPages;
            }
            GetDanceGroupByPage(CurrRequestPage);
        }

        /// <summary>
        /// 根据页数获取舞团列表
        /// </summary>
        /// <param name="page"></param>
        void GetDanceGroupByPage(int page)
        {
            // Guards direct callers against a negative page.
            page = page < 0 ? 0 : page;
            ClientDanceRegiment.Singleton.GetDanceGroupList(page);
            UIMessageMgr.ShowMsgWait(true, "");
        }

        void HideAllItem()
        {
            if (array != null)
            {
                for (int i = 0, max = array.Length; i < max; i++)
                {
                    array[i].Hide();
                }
            }
        }

        void RefreshDanceGroupList(List<DanceGroupListInfo> list, bool isApplyList = false)
        {
            RefeshSelf_DanceGroupListBtnStatus(isApplyList);
            // Hiding every cell first keeps cells past the end of a shorter list from showing old
            // data.
            HideAllItem();

            if (list != null)
            {
                int currPage = ClientDanceRegiment.Singleton.DanceGroupList_CurrPage;
                for (int i = 0, max = Mathf.Min(list.Count, array.Length); i < max; i++)
                {
                    // The rank uses the page number ClientDanceRegiment reports, not
                    // CurrRequestPage. Example: page 2 with 10 per page gives rank 21 for the
                    // first cell.
                    int rank = currPage * perPageCount + (i + 1);
                    array[i].InitInfo(list[i], rank);
                }
            }

            // Scrolls back to the top after each refill.
            scrollView.ResetPosition();
            UIMessageMgr.ShowMsgWait(false, "");
        }

        void SearchDanceGroupRes(List<DanceGroupListInfo> list, int rank)
        {
            RefeshSelf_DanceGroupListBtnStatus(false);
            HideAllItem();

            if (list != null)
            {
                for (int i = 0, max = Mathf.Min(list.Count, array.Length); i < max; i++)
                {
                    // Every cell filled from a search result shows the same rank, the one the
                    // response carries.
                    array[i].InitInfo(list[i], rank);
                }
            }
            scrollView.ResetPosition();
            UIMessageMgr.ShowMsgWait(false, "");
        }

        /// <summary>
        /// 申请舞团
        /// </summary>
        /// <param name="info"></param>
        public void ApplyDanceGroup(DanceGroupListInfo info)
        {
            ClientDanceRegiment.Singleton.ApplyDanceGroup(info);
            UIMessageMgr.ShowMsgWait(true, "");
        }

        /// <summary>
        /// 申请舞团回复
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="info"></param>
        void ApplyDanceGroupRes(GameMsg_S2C_DanceGroup_ApplyRes msg, DanceGroupListInfo info)
        {
            // A null message returns early and leaves the wait indicator on.
            if (msg == null)
                return;
            if (msg.m_nMsgCode == 0)
            {
                if (info != null)
                {
                    if (info.m_nApplyType == 1)///正常模式
                    {
                        for (int i = 0; i < array.Length; i++)
                        {
                            // Every cell receives the group id, and ApplyRes on each cell handles
                            // the match. Apply types other than 1 and 0 change nothing.
                            array[i].ApplyRes(info.m_nDanceGroupID);
                        }
                    }
                    else if (info.m_nApplyType == 0)///直接加入模式
                    {
                        EnterDanceGroupRoom();
                    }
                }
            }
            else
            {
                // A nonzero code is passed as the tip id.
                UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
            }

            UIMessageMgr.ShowMsgWait(false, "");
        }

        void EnterDanceGroupRoom()
        {
            RoomParam param = new RoomParam();
            // The room loads the stage named by ClientDanceRegiment.DanceGroupStageName in dance
            // group room mode.
            param.m_StageName = ClientDanceRegiment.DanceGroupStageName;
            AppInterface.RoomModule.EnterRoom(eRoomModel.DanceGroup, param);
        }

        /// <summary>
        /// 取消申请舞团
        /// </summary>
        /// <param name="info"></param>
        public void CancelDanceGroup(DanceGroupListInfo info)
        {
            ClientDanceRegiment.Singleton.CancelApplyDanceGroup(info);
            UIMessageMgr.ShowMsgWait(true, "");
        }

        /// <summary>
        /// 取消申请舞团回复
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="info"></param>
        void CancelApplyDanceGroupRes(GameMsg_S2C_DanceGroup_CancelApplyRes msg, DanceGroupListInfo info)
        {
            if (msg == null)
                return;
            if (msg.m_nMsgCode == 0)
            {
                if (info != null)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        // As with applying, the id goes to every cell, and CancelApplyRes on each
                        // cell handles the match.
                        array[i].CancelApplyRes(info.m_nDanceGroupID);
                    }
                }
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
            }

            UIMessageMgr.ShowMsgWait(false, "");
        }

        //通过申请
        void ThroughApplication()
        {
            UIMessageMgr.ShowMessageTipsById("恭喜,您加入舞团了哦!");
            // Invoke looks up the method by the name "Close" and calls it after half a second,
            // which leaves time for the tip to show.
            base.Invoke("Close", 0.5f);
        }
    }
}
