/*
 * Lets the player set the automatic-encounter switch and the partner gender filter. Start fills a
 * three-entry list (male, female, any), whose positions double as the gender code, and syncs the
 * popup to m_nLimitSex. Closing the popup sends a change request only when the picked index
 * differs. The toggle click asks for confirmation and sends the opposite of the current value; the
 * toggle itself is updated only through RefreshToggleState from m_bAuto. Both controls refuse
 * changes while a match is running.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    /// <summary>
    /// 偶遇设置界面控制器
    /// </summary>
    public class SetNodeCtrl : MonoBehaviour
    {
        [SerializeField] GameObject toggleBtn;
        [SerializeField] UIToggle toggle; // 自动偶遇按钮

        [SerializeField] UILabel sexLbl;  // 性别标签
        [SerializeField] GameObject sexFilterBtn; // 性别筛选按钮
        [SerializeField] UI_PopupListView popupView;

        UI_ComeAcrossWnd comeAcrossWnd;

        GameObject obj;
        public GameObject cachedGameObject
        {
            get
            {
                if (null == obj)
                {
                    obj = gameObject;
                }
                return obj;
            }
        }

        private void Awake()
        {
            UIEventListener.Get(toggleBtn).onClick = OnClickToggleBtn;

            UIEventListener.Get(sexFilterBtn).onClick = OnClikFilterBtn;
            popupView.onHideCallback = OnHideSexFilterView;
        }

        void Start()
        {
            filterList.Clear();
            filterList.Add(Localization.Get("男"));
            filterList.Add(Localization.Get("女"));
            filterList.Add(Localization.Get("不限性别"));
            // m_nLimitSex indexes filterList directly, so it must be 0, 1 or 2; any other value
            // throws an out-of-range exception here.
            popupView.m_Txt.text = filterList[CSingleton<ClientCouple>.Singleton.CurrMeetInfo.m_nLimitSex];
            popupView.CenterIndex = CSingleton<ClientCouple>.Singleton.CurrMeetInfo.m_nLimitSex;
            popupView.Hide();
        }

        /// <summary>
        /// 显示
        /// </summary>
        public void Show(UI_ComeAcrossWnd wnd)
        {
            comeAcrossWnd = wnd;
            RefreshToggleState();
            cachedGameObject.SetActive(true);
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        public void Hide()
        {
            cachedGameObject.SetActive(false);
        }

        // 点击性别筛选按钮
        private void OnClikFilterBtn(GameObject go)
        {
            if (CSingleton<ClientCouple>.Singleton.CurrMeetInfo.m_nState == EMeetState.EMeetState_Meeting)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK("当前正在偶遇，无法更改性别");
                return;
            }

            popupView.InitContent(filterList);
            popupView.Show();
        }


        private void OnHideSexFilterView()
        {
            // The popup index is sent as the gender byte; for example, choosing the third entry,
            // "any", sends 2.
            if (popupView.CenterIndex != CSingleton<ClientCouple>.Singleton.CurrMeetInfo.m_nLimitSex)
            {
                UIMessageMgr.ShowMsgWait(true);
                CSingleton<ClientCouple>.Singleton.SendMsg_MeetChangeSex(new GameMsg_C2S_Meet_ChangeSex((byte)popupView.CenterIndex));
            }
        }
        /// <summary>
        /// Initialized at construction, so the list already exists when Start clears and fills it.
        /// </summary>
        List<string> filterList = new List<string>();


        // 点击自动偶遇按钮
        private void OnClickToggleBtn(GameObject go)
        {
            if (CSingleton<ClientCouple>.Singleton.CurrMeetInfo.m_nState == EMeetState.EMeetState_Meeting)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK("当前正在偶遇，无法更改 “自动偶遇” 的状态");
                return;
            }

            // The toggle is not flipped here; it reflects m_bAuto only after RefreshToggleState
            // runs.
            if (toggle.value)
            {
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("确定要关闭“自动偶遇”吗?"), () =>
                {
                    UIMessageMgr.ShowMsgWait(true);

                    CSingleton<ClientCouple>.Singleton.SendMsg_MeetChangeState(new GameMsg_C2S_Meet_ChangeAuto(false));
                });
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("确定要开启“自动偶遇”吗?\n([FF0000]注意:有偶遇次数、重新登录后,才会自动偶遇[-])"), () =>
                {
                    UIMessageMgr.ShowMsgWait(true);

                    CSingleton<ClientCouple>.Singleton.SendMsg_MeetChangeState(new GameMsg_C2S_Meet_ChangeAuto(true));
                });
            }
        }

        // 配置开关状态
        void SetToggleState(bool isAuto)
        {
            toggle.value = isAuto;
            // Sets value and also calls Set with the same state, so both paths of the toggle end
            // up agreeing.
            toggle.Set(isAuto);
        }

        /// <summary>
        /// 刷新开关状态
        /// </summary>
        public void RefreshToggleState()
        {
            SetToggleState(CSingleton<ClientCouple>.Singleton.CurrMeetInfo.m_bAuto);
        }
    }

}
