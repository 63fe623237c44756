/*
 * Shows three experience-bonus values that are passed in when the window opens. OnShowWnd loads
 * the background texture, takes an ExpAdditionInfo from the window data's ExData and then fills
 * the three labels from it in RefreshInfo, so that object has to be supplied each time the window
 * is shown.
 */
using JallaRa;
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// 经验加成提示界面
    /// </summary>
    public class UI_ExpAddBuff : UIWndBase
    {
        [SerializeField] protected UITextureEx texBg; //背景
        [SerializeField] protected GameObject btnClose; //关闭按钮

        [SerializeField] private UILabel mountExpLbl; //坐骑经验
        [SerializeField] private UILabel gorgeousExpLbl; //当前华丽值经验加成
        [SerializeField] private UILabel totalGorgeousExpLbl; //总华丽值经验加成

        private ExpAdditionInfo m_expInfo;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_expaddbuff;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // The click handler is wired once, on awake, so it stays registered for the whole life
            // of the window instance.
            UIEventListener.Get(btnClose).onClick = OnClickClose;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (texBg != null)
            {
                texBg.SetMainTexture("CommonTex/", "panel_bg_new", true, false, false);
            }
            if (wndData != null)
            {
                // The "as" cast gives null when ExData holds another type, and a null wndData
                // leaves the object from the previous show in place.
                m_expInfo = wndData.ExData as ExpAdditionInfo;
            }
            RefreshInfo();
        }

        //刷新界面
        private void RefreshInfo()
        {
            // Each caption and its value are wrapped in NGUI color tags inside the localized
            // format string, and the float bonus fills {0}.
            mountExpLbl.text = string.Format(Localization.Get("[5371B4]坐骑总个数经验加成：[-][f96d06]{0}[-]"), m_expInfo.m_fRideExpAddition);
            gorgeousExpLbl.text = string.Format(Localization.Get("[5371B4]当前华丽值经验加成：[-][f96d06]{0}[-]"), m_expInfo.m_fCurMagnificenceExpAddition);
            totalGorgeousExpLbl.text = string.Format(Localization.Get("[5371B4]总华丽值经验加成：[-][f96d06]{0}[-]"), m_expInfo.m_fTotalMagnificenceExpAddition);
        }

        //关闭
        protected virtual void OnClickClose(GameObject go)
        {
            Close();
        }
    }
}
