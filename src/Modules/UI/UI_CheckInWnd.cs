/*
 * Runs the daily check-in window. On opening it fills one cell per check-in entry from
 * ClientCheckIn. If today has not been checked in yet, it sends a check-in request instead of
 * refreshing. The server reply comes through the messenger listener registered in RegisterMessage:
 * on success the cells are refreshed and the reward window opens, and on failure the error text is
 * shown. Closing hides every cell, turns off automatic opening of this window and removes it from
 * the first-login window queue.
 */
using ClientData;
using Common;
using Common.Messenger;
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_CheckInWnd : UI_AutoSortDepthWnd
    {
        [SerializeField]
        UILabel m_TitleContent;

        [SerializeField]
        private UITextureEx m_TexBg;

        [SerializeField]
        UITextureEx m_TexRole;

        [SerializeField]
        private GameObject m_BtnClose;

        [SerializeField]
        List<UI_Cell_CheckInItem> m_ListItem = new List<UI_Cell_CheckInItem>();        

        [SerializeField]
        GameObject m_ObjAd;

        
        /// <summary>
        /// Background names for the cells: index 0 for ordinary days and index 1 for the seventh
        /// day, as chosen in UI_Cell_CheckInItem.RefreshState.
        /// </summary>
        public static string[] SpriteName_ItemBG = new string[2] { "bg_item_1", "bg_item_3" };
        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_checkin; }
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_BtnClose).onClick = OnClickBtnClose;
        }
                 
        public override void RegisterMessage()
        {
            base.RegisterMessage();

           Messenger<GameMsg_S2C_CheckIn>.AddListener(CheckInCommonDef.Str_OnCheckInRes, OnCheckInCallback);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger<GameMsg_S2C_CheckIn>.RemoveListener(CheckInCommonDef.Str_OnCheckInRes, OnCheckInCallback);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            m_TitleContent.text = Localization.Get("每日凌晨00：00点刷新");

  
            m_TexBg.SetMainTexture("CheckIn/", "bg_checkin", true, true, false);

            // 初始化item
            List<CheckInItemnfo> infos = CSingleton<ClientCheckIn>.Singleton.m_ListInfo;
            int nCount = infos.Count;

            // m_ListItem must hold at least as many cells as there are entries, because each entry
            // is shown in the cell with the same index.
            for (int i = 0, iCount = nCount; i < iCount; i++)
            {
                m_ListItem[i].Show(infos[i]);
            }

            // When a request is sent, the cell states and the marker are refreshed later, in
            // OnCheckInCallback.
            if (false == CSingleton<ClientCheckIn>.Singleton.IsCheckIn)
            {
                // 发起签到
                DoCheckIn();
            }
            else
            {
                RefreshCellUI();
            }
        }

        // 刷新界面item状态
        void RefreshCellUI()
        {
            // DayOfWeek runs from Sunday = 0 to Saturday = 6, so the left side is 1 to 7. The
            // marker is shown when that value exceeds the total check-ins. For example, on a
            // Wednesday (3 + 1 = 4) with 2 check-ins, it is parented under m_ListItem[2], the cell
            // right after the two checked entries.
            if ((int)CSingleton<ClientPlayer>.Singleton.CurDtServerTime.DayOfWeek + 1 >
                CSingleton<ClientCheckIn>.Singleton.TotalCheckInCount)
            {
                m_ObjAd.transform.parent = m_ListItem[CSingleton<ClientCheckIn>.Singleton.TotalCheckInCount].transform;
                // A count of 6 places the marker in the last cell, which gets its own offset.
                m_ObjAd.transform.localPosition = (CSingleton<ClientCheckIn>.Singleton.TotalCheckInCount == 6) ? new Vector3(-95f, -53f, 0f) : new Vector3(-43f, -53f, 0);
                m_ObjAd.SetActive(true);
            }
            else
            {
                m_ObjAd.SetActive(false);
            }

            for (int i = 0, iCount = m_ListItem.Count; i < iCount; i++)
            {
                m_ListItem[i].RefreshState();
            }

            m_TexRole.SetMainTexture("CheckIn/", CSingleton<ClientCheckIn>.Singleton.ResourcePic, true, false, false);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            for (int i = 0, iCount = m_ListItem.Count; i < iCount; i++)
            {
                m_ListItem[i].Hide();
            }
           
            // 取消开户自动打开今日签到界面
            CSingleton<ClientSetting>.Singleton.SetOpenCheckInStatus(false);

            CSingleton<GameLogic>.Singleton.RemoveFirstLoginShowWnds(UIFlag);
        }

        private void OnClickBtnClose(GameObject go)
        {
            Close();
            // After closing, returns to the window recorded as the previous one.
            UIManager.ShowUISync(this.PreUIID);
        }

        public void DoCheckIn()
        {
            CSingleton<ClientCheckIn>.Singleton.CheckIn();
        }

        void OnCheckInCallback(GameMsg_S2C_CheckIn msg)
        {
            // A code of 0 means success. Any other code is turned into its string form and used as
            // the localization key for the error text.
            if (msg.m_nMsgCode == 0)
            {
                RefreshCellUI();

                List<RewardItemElem> items = new List<RewardItemElem>();
                // The single reward is wrapped in a list because the reward window is given a list
                // of items.
                items.Add(msg.m_ItemReward);
                UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.ui_checkin, items);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null);
            }
        }
    }
}
