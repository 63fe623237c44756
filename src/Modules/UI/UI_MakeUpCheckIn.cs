/*
 * Lets the player pick a make-up check-in count between 1 and the remaining count on the couple
 * diary, shows the total cost, and hands the chosen number to a callback. Create stores the
 * callback and shows the window, and each show starts the input at 1. Every edit of the input
 * passes through InputValueChanged, which clamps the count and refreshes the labels. OK passes the
 * count to the callback once and closes, and hiding clears any callback not yet used.
 */
#region using file

using System;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;
using ClientData;

#endregion

namespace Modules.UI
{
    /// <summary>
    /// 侣日记补签func
    /// </summary>
    public class UI_MakeUpCheckIn : UI_PopupWnd
    {
        #region 组件
        [SerializeField] private UITextureEx m_TexBg;    
        
        [SerializeField] private GameObject BtnMin;
        [SerializeField] private GameObject BtnMax;
        [SerializeField] private GameObject BtnLess;
        [SerializeField] private GameObject BtnAdd;
        [SerializeField] private GameObject BtnOK;
        [SerializeField] private UIInput InputCount;    
        [SerializeField] private UILabel m_upTips;    
        [SerializeField] private UILabel m_downTips;

        #endregion
        
        #region 私有成员
        /// <summary>
        /// Static, so it outlives the window instance; hiding clears it so a stale callback is not
        /// run on a later open.
        /// </summary>
        private static Action<uint> OnClick = null;       
        #endregion
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_lover_makeup_checkin;
        }
        
        /// <summary>
        /// The window is shown before the callback is stored, and a second Create before OK
        /// replaces the first callback.
        /// </summary>
        public static void Create(Action<uint> act)
        {
            UIManager.ShowUISync(UIFlag.ui_lover_diary, UIFlag.ui_lover_makeup_checkin);
            OnClick = act;
        }
        
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            
            UIEventListener.Get(BtnMin).onClick = OnMinClick;
            UIEventListener.Get(BtnMax).onClick = OnMaxClick;
            UIEventListener.Get(BtnLess).onClick = OnLessClick;
            UIEventListener.Get(BtnAdd).onClick = OnAddClick;
            UIEventListener.Get(BtnOK).onClick = OnOKClick;
            EventDelegate.Add(InputCount.onChange, InputValueChanged);
        }
        
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            InputCount.value = "1";
            m_TexBg.SetMainTexture("CommonTex/", "panel_bg_new_big");
        }
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            OnClick = null;
        }
        protected override void CloseWnd()
        {
            base.CloseWnd();
            Close();
        }
        /// <summary>
        /// Read from the couple diary on each access, so clamping follows the current remaining
        /// count.
        /// </summary>
        public uint CanExchargeMaxCount
        {
            get
            {
                return CSingleton<ClientCouple>.Singleton.CoupleDiary.m_nMakeUpCheckInCount;
            }
        }        
        
        ////////////////////Input///////////////////
        public int Count
        {
            // Text that cannot be parsed as a number, including empty text, yields 0.
            get
            {
                int count;
                int.TryParse(InputCount.value, out count);
                return count;
            }
        }
        /// <summary>
        /// Clamps the count to the range 1 to max. With max 3, "7" becomes 3, "0" becomes 1 and
        /// empty becomes 1. With max 0 the value drops to 0 and is raised back to 1, because the
        /// lower bound is applied last.
        /// </summary>
        private void InputValueChanged()
        {
            long count = 0;
            if (string.IsNullOrEmpty(InputCount.value))
            {
                count = 1;
            }
            else {
                count = long.Parse(InputCount.value);
            }
            if (count > CanExchargeMaxCount)
            {
                count = CanExchargeMaxCount;
            }
            if (count < 1)
                count = 1;
            InputCount.value = count.ToString();
            RefreshUI();
        }
        
        /// <summary>
        /// Sundry entry 29 is parsed as a whole number and stays 0 when the entry is missing or
        /// unparsable. The lower label is Count times that value, so 3 × 20 shows 60.
        /// </summary>
        private void RefreshUI()
        {
            uint needSundryID = 29;
            int need1 = 0;
            if (Config_t_sundry.Singleton.GetConfig(needSundryID) != null)
                int.TryParse(Config_t_sundry.Singleton.GetConfig(needSundryID).f_Value, out need1);           
            m_upTips.text = string.Format(Localization.Get("当前可补签次数为{0}次，每次补签消耗{1}钻石\n请选择补签次数"), CanExchargeMaxCount, need1);
            m_downTips.text = (Count * need1).ToString();
        }
        
        private void OnMinClick(GameObject go)
        {
            InputCount.value = "1";
            RefreshUI();
        }
        private void OnMaxClick(GameObject go)
        {
            InputCount.value = CanExchargeMaxCount.ToString();
            RefreshUI();
        }
        private void OnLessClick(GameObject go)
        {            
            int currNum = int.Parse(InputCount.value);
            if (currNum > 1)
            {
                InputCount.value = (currNum -1).ToString(); //currNum +-1 不能每次改变后直接获取属性值 
                RefreshUI();
            }
        }
        /// <summary>
        /// Raises the count by one, but not past the max.
        /// </summary>
        private void OnAddClick(GameObject go)
        {
            int currNum = Count;
            if (currNum < CanExchargeMaxCount)
            {
                InputCount.value = (currNum + 1).ToString();
                RefreshUI();
            }
        }
        /// <summary>
        /// Checks the count against the max again, passes it to the callback once, clears the
        /// callback, then closes through the top close handler.
        /// </summary>
        private void OnOKClick(GameObject go)
        {
            int currNum = Count;
            if (currNum > CanExchargeMaxCount)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("补签次数不足"));
                return;
            }
            if (OnClick != null)
            {
                OnClick(((uint)currNum));
                OnClick = null;
            }
            OnClickBtnTopClose(null);
        }
        

    }

}
