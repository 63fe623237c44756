/*
 * Shows a confirmation window with a gem cost and runs a caller's action when the player confirms.
 * CreateUI stores the cost in a static field and then opens the window, passing the action along.
 * OnShowWnd later reads that cost and takes the action from the window data. Pressing OK closes
 * the window, saves the check box state as a client setting, and then runs the action.
 */
using System;
using ClientData;
using JallaRa.Network.Utility;
using UnityEngine;
using UnityEngine.Serialization;

namespace Modules.UI
{
    public sealed class UI_ConvertPtTips : UI_VagueBackgroundWnd
    {
        [SerializeField]
        GameObject m_hint_btnCancel;
        [SerializeField]
        GameObject m_hint_btnOk;
        [SerializeField]
        UICheckBox m_hint_box;
        [SerializeField]
        UILabel m_LabelCostGem;//需要花费的钻石数

        Action okCallback;
        /// <summary>
        /// Static so that CreateUI can set it before any instance exists, and OnShowWnd reads it
        /// when the window opens. The window must therefore be opened through CreateUI to show the
        /// current cost.
        /// </summary>
        static uint costGem = 0;
        protected override UIFlag UIFlag
        {
            get
            {
                return UIFlag.ui_convert_pt_tips;
            }
        }

        public static void CreateUI(Action okCallback, uint gem)
        {
            costGem = gem;
            UIManager.ShowUISync(UIFlag.ui_quick_buy, UIFlag.ui_convert_pt_tips, UIFlag.none, false,okCallback, UIFlag.none);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_hint_btnCancel).onClick = OnClickClose;
            UIEventListener.Get(m_hint_btnOk).onClick = OnClickBtnOK;
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // With no extra data the action from the previous showing is kept.
            if (wndData.ExData != null)
            {
                okCallback = (Action)wndData.ExData;
            }
            m_LabelCostGem.text = costGem.ToString();
        }
        public override void OnHideWnd()
        {
            base.OnHideWnd();   
        }
        void OnClickBtnOK(GameObject go)
        {
            OnClickClose(null);
            // The inverse of the box is stored, so a ticked box saves false.
            CSingleton<ClientSetting>.Singleton.SetOpenPtToGemState(!m_hint_box.value);
            if (okCallback != null)
            {
                okCallback();
            }
        }
    }
}
