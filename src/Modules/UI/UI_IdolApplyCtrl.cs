/*
 * Shows pending idol applications in a recycled wrap-content list. Show stores the owning
 * combination window and asks it to fetch the list. RefreshPanel then reads CurrApplyList from
 * ClientIdol, hides the panel when the list is empty, and otherwise starts a coroutine that builds
 * the cell controllers and sets the item range. Cells are filled through OnInitializeApplyItem as
 * the helper needs them, while refresh and the two batch buttons forward to the combination
 * window.
 */
using ClientData;
using Common;
using Common.Messenger;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using Utility = JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_IdolApplyCtrl : MonoBehaviour
    {
        [SerializeField]
        private GameObject closeBtn;

        [SerializeField]
        private UIWrapContentHelper wrapContentHelper;

        [SerializeField]
        private GameObject cellPrefab;

        [SerializeField]
        private GameObject refreshBtn;

        [SerializeField]
        private GameObject refuseAllBtn;

        [SerializeField]
        private GameObject agreeAllBtn;

        List<IdolApplyItemCtrl> listIdolApplyItemCtrl = new List<IdolApplyItemCtrl>();

        private GameObject cachedGameObject;

        public GameObject CachedGameObject
        {
            get
            {
                // gameObject is read once on first access and reused afterwards.
                if (null == cachedGameObject)
                {
                    cachedGameObject = this.gameObject;
                }
                return cachedGameObject;
            }
        }

        private UI_IdolCombinationWnd CurrWnd;

        //申请列表
        private List<IdolApplyInfo> listApply = new List<IdolApplyInfo>();

        void Start()
        {
            UIEventListener.Get(closeBtn).onClick = OnClickCloseBtn;
            UIEventListener.Get(refreshBtn).onClick = OnClickRefreshBtn;
            UIEventListener.Get(refuseAllBtn).onClick = OnClickRefuseAllBtn;
            UIEventListener.Get(agreeAllBtn).onClick = OnClickAgreeAllBtn;
            // The helper calls OnInitializeApplyItem each time it binds a cell.
            wrapContentHelper.onInitItem = new UIWrapContentHelper.OnInitItem(OnInitializeApplyItem);
        }

        /// <summary>
        /// display
        /// </summary>
        /// <param name="wnd"></param>
        public void Show(UI_IdolCombinationWnd wnd)
        {
            CurrWnd = wnd;
            CurrWnd.GetApplyList();
        }

        /// <summary>
        /// refresh
        /// </summary>
        public void RefreshPanel()
        {
            listApply = Utility.CSingleton<ClientData.ClientIdol>.Singleton.CurrApplyList;
            // An empty list hides the whole panel instead of showing an empty list.
            if (listApply.Count > 0)
            {
                CachedGameObject.SetActive(true);

                listApply = Utility.CSingleton<ClientData.ClientIdol>.Singleton.CurrApplyList;
                    // Passing true resets the scroll panel as well as the cell positions.
                    UICoroutine.uiCoroutine.StartCoroutine(AsyncShowPanel(true));
            }
            else
            {
                CachedGameObject.SetActive(false);
            }
        }

        IEnumerator AsyncShowPanel(bool isResetPanel)
        {           
            // Cell controllers are built from cellPrefab only while the helper reports no prepared
            // prefab; later calls reuse the same controllers, index for index.
            if (!wrapContentHelper.WasInitPrefab)
            {
                listIdolApplyItemCtrl.Clear();
                var tmpGoList = wrapContentHelper.PrepareCell(cellPrefab);
                for (int i = 0, len = tmpGoList.Count; i < len; i++)
                {
                    listIdolApplyItemCtrl.Add(tmpGoList[i].GetComponent<IdolApplyItemCtrl>());
                }
            }
            yield return null;
            // After a one-frame wait, the count is snapshotted so OnInitializeApplyItem bounds its
            // reads by the same number given to SetItemRange.
            nowApplyCount = listApply.Count;
            wrapContentHelper.SetItemRange(nowApplyCount);
            if (isResetPanel)
            {
                wrapContentHelper.ResetPanelAndClildPos();
            }
            else
            {
                wrapContentHelper.ResetChildPositions();
            }
        }

        int nowApplyCount;

        void OnInitializeApplyItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // minIndex indexes the data and wrapIndex the cell. With 3 applications, a request for
            // data index 3 or 4 leaves that cell untouched.
            if (minIndex < nowApplyCount)
            {
                listIdolApplyItemCtrl[wrapIndex].Show(listApply[minIndex], CurrWnd);
            }
        }

        /// <summary>
        /// close
        /// </summary>
        public void Hide()
        {
            // The shared IdolApplyItemCtrl counter is reset both here and before a refresh, so
            // each new listing starts it afresh.
            IdolApplyItemCtrl.ResetCounter();
            CachedGameObject.SetActive(false);
        }

        /// <summary>
        /// 点击关闭按钮
        /// </summary>
        /// <param name="go"></param>
        void OnClickCloseBtn(GameObject go)
        {
            Hide();
        }

        /// <summary>
        /// 点击刷新
        /// </summary>
        /// <param name="go"></param>
        void OnClickRefreshBtn(GameObject go)
        {
            if (null != CurrWnd)
            {
                IdolApplyItemCtrl.ResetCounter();
                CurrWnd.GetApplyList();
            }
        }

        /// <summary>
        /// 点击拒绝所有
        /// </summary>
        /// <param name="go"></param>
        void OnClickRefuseAllBtn(GameObject go)
        {
            if (null != CurrWnd)
            {
                // Refuse-all passes false and agree-all passes true to the same batch reply call.
                CurrWnd.ReplyBatchApplyHandle(false);
            }
        }

        /// <summary>
        /// 点击同意所有
        /// </summary>
        /// <param name="go"></param>
        void OnClickAgreeAllBtn(GameObject go)
        {
            if (null != CurrWnd)
            {
                CurrWnd.ReplyBatchApplyHandle(true);
            }
        }
    }
}
