/*
 * Shows a confirmation box whose title, content, currency rows and OK/cancel callbacks come from a
 * GodPrayMessageBoxExtend passed as the window's ExData. OnShowWnd takes the extend, and ShowInfo
 * fills the labels, rebuilds one GodPrayMoneyCtrl row per currency entry and stores the callbacks.
 * The OK and cancel buttons run their stored callback before closing, while the close button only
 * closes.
 */
using Common;
using Common.Messenger;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// Payload for UI_GodPrayMessageBoxWnd. Either callback may be left null, since the button
    /// handlers check before calling.
    /// </summary>
    public class GodPrayMessageBoxExtend
    {
        public string title = "";

        public string content = "";

        public List<GodPrayMoneyExtend> currencyList = new List<GodPrayMoneyExtend>();

        public Callback okCallback;

        public Callback cancelCallback;
    }

    public class UI_GodPrayMessageBoxWnd : UIWndBase
    {
        [SerializeField]
        private UILabel contentLbl;

        [SerializeField]
        private GameObject okBtn;

        [SerializeField]
        private GameObject cancelBtn;

        [SerializeField]
        private UILabel titleLbl;

        [SerializeField]
        private Transform moneyNode;

        [SerializeField]
        private GameObject closeBtn;

        [SerializeField]
        private UIGrid moneyGrid;

        [SerializeField]
        private GodPrayMoneyCtrl moneyPrefab;

        /// <summary>
        /// Keeps the last extend received, so a later show without ExData displays it again. ExData
        /// of any other type sets it to null, and ShowInfo then fills nothing.
        /// </summary>
        private GodPrayMessageBoxExtend CurrExtend;

        /// <summary>
        /// Copied from the extend in ShowInfo, so the buttons run the callbacks that belong to the
        /// content being shown.
        /// </summary>
        private Callback CurrOkCallback;

        private Callback CurrCancelCallback;

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(okBtn).onClick = delegate
            {
                if (CurrOkCallback != null)
                {
                    CurrOkCallback();
                }
                Close();
            };
            UIEventListener.Get(cancelBtn).onClick = delegate
            {
                if (CurrCancelCallback != null)
                {
                    CurrCancelCallback();
                }
                Close();
            };
            UIEventListener.Get(closeBtn).onClick = delegate
            {
                Close();
            };
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_god_message_box;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (wndData != null && wndData.ExData != null)
            {
                CurrExtend = (wndData.ExData as GodPrayMessageBoxExtend);
            }
            ShowInfo();
        }

        private void ShowInfo()
        {
            if (CurrExtend != null)
            {
                titleLbl.text = CurrExtend.title;
                contentLbl.text = CurrExtend.content;
                if (CurrExtend.currencyList != null)
                {
                    // Zero or one currency entry puts the money node at x -55, and two or more put
                    // it at -110. The node keeps its current y.
                    float x = (CurrExtend.currencyList.Count <= 1) ? (-55) : (-110);
                    moneyNode.transform.localPosition = new Vector3(x, moneyNode.transform.localPosition.y, 0f);
                    List<GodPrayMoneyExtend> currencyList = CurrExtend.currencyList;
                    // Earlier rows are destroyed first, so repeated shows don't pile up currency
                    // rows.
                    NGUITools.DestroyChildren(moneyGrid.transform);
                    int i = 0;
                    for (int count = currencyList.Count; i < count; i++)
                    {
                        NGUITools.AddChild(moneyGrid.gameObject, moneyPrefab.cachedGameObject).GetComponent<GodPrayMoneyCtrl>().Show(currencyList[i]);
                    }
                    moneyGrid.Reposition();
                    CurrOkCallback = CurrExtend.okCallback;
                    CurrCancelCallback = CurrExtend.cancelCallback;
                }
            }
        }
    }
}
