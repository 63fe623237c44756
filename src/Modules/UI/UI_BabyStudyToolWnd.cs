/*
 * Lists the items that can speed up a baby's current study session and lets the player buy or use
 * one. Create opens the window with the baby ID as window data, and OnShowWnd stores that ID and
 * fills the grid. Using an item reads the studied ability from the open study window and sends the
 * speed-up request. On success it broadcasts Baby_OnStudySpeedRes so the study window can refresh.
 * Closing also restores the study window's countdown label, which was moved when this window
 * opened.
 */
namespace Modules.UI
{
    using ClientData;
    using Common.Messenger;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using JallaRa;
    using JallaRa.Network.Utility;

    public class UI_BabyStudyToolWnd : UI_AutoSortDepthWnd, UI_BabyStudyToolItem.IHandler
    {
        [SerializeField]
        private GameObject m_btnModel;
        [SerializeField]
        private BackAndForthWindow m_anim;
        [SerializeField]
        private UI_BabyStudyToolItem m_objItem;
        [SerializeField]
        private UIGrid m_grid;
        private uint m_babyID;

        protected override UIFlag UIFlag =>
            UIFlag.ui_baby_study_tool;

        public static void Create(uint babyID)
        {
            UIManager.ShowUISync(UIFlag.ui_baby_house, UIFlag.ui_baby_study_tool, UIFlag.none, false, babyID, UIFlag.none);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(this.m_btnModel).onClick = go => this.Hide();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // ExData is unboxed straight to uint, so Create must pass the ID as a uint; any other
            // boxed type throws here.
            this.m_babyID = (uint) wndData.ExData;
            this.m_anim.Show();
            this.ResetWnd();
        }

        private void ResetWnd()
        {
            CSingleton<ClientBaby>.Singleton.GetBabyByID(this.m_babyID);
            List<Item_t_item> assignmentList = Config_t_item.Singleton.GetAssignmentList(7);
            for (int i = 0; i < assignmentList.Count; i++)
            {
                // Adds one row per entry of the assignment list, each cloned from the m_objItem
                // template under the grid with this window as its handler; Reposition then lays
                // the rows out.
                UI_BabyStudyToolItem sitem = this.m_objItem.Instantiate<UI_BabyStudyToolItem>(this.m_grid.transform);
                sitem.Reset(assignmentList[i], this);
                sitem.Show = true;
            }
            this.m_grid.Reposition();
        }

        public void Hide()
        {
            this.m_anim.Hide();
            // Close is hooked to OnHide so it runs once the closing animation ends.
            this.m_anim.OnHide = new Action(this.Close);
            object uIWnd = UIManager.GetUIWnd(UIFlag.ui_baby_study);
            UI_BabyStudyWnd ewnd = uIWnd as UI_BabyStudyWnd;
            if (null != ewnd)
            {
                ewnd.ResetTimeLabel();
            }
        }

        void UI_BabyStudyToolItem.IHandler.OnClickBuy(UI_BabyStudyToolItem self)
        {
            // Buys one unit and passes self.Reset as the callback so the row can refresh after the
            // purchase.
            UI_QuickBuyWnd.CreateWnd(self.Config.f_ItemID, 1, new Action(self.Reset), true);
        }

        void UI_BabyStudyToolItem.IHandler.OnClickUse(UI_BabyStudyToolItem self)
        {
            EBabyAbilityType studyingType = ((UI_BabyStudyWnd) UIManager.GetUIWnd(UIFlag.ui_baby_study)).studyingType;
            // A result of 0 means success; any other value is shown as its numeric code.
            CSingleton<ClientBaby>.Singleton.BabyStudySpeed(this.m_babyID, self.Config.f_ItemID, (byte) studyingType, res => {
                if (res == 0)
                {
                    this.Hide();
                    UIMessageMgr.ShowMessageTips(Localization.Get("加速成功", true));
                    Messenger.Broadcast(MessengerEventDef.Baby_OnStudySpeedRes);
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(res.ToString());
                }
            });
        }
    }
}
