/*
 * Confirmation window that deletes aquarium fish in one of two modes, chosen with checkboxes.
 * OnModeChoose records the chosen mode. OnClickSure gets the fish ids for that mode from
 * ClientFish and sends one delete request, closing the window only when the send callback runs. If
 * there are no fish to delete, it shows a notice instead and closes after the player presses OK.
 */
using UnityEngine;
using ClientData;
using System.Collections.Generic;
using JallaRa.Network.Utility;
using JallaRa;

namespace Modules.UI
{
    public class UI_Aquarium_DelAllFishWnd : UIWndBase
    {
        [SerializeField] private GameObject m_Btn_Close;
        /// <summary>
        /// Each checkbox's mIndex selects the mode: index 0 means all fish, and any other index
        /// means the list from GetHangerFishIDList.
        /// </summary>
        [SerializeField] private UICheckBox[] modeChooseArray;
        [SerializeField] private UITextureEx m_Tex_BG;
        [SerializeField] private GameObject m_Btn_Sure;
        [SerializeField] private GameObject m_Btn_Cancel;

        /// <summary>
        /// 0 means no mode has been chosen, 1 means all fish, and 2 means the hanger list;
        /// unticking a box does not reset it.
        /// </summary>
        private int chooseState;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_aquarium_delallfish;
        }
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            for (int i = 0; i < modeChooseArray.Length; i++)
            {
                modeChooseArray[i].onChange = new UICheckBox.OnChange(OnModeChoose);
            }

            UIEventListener.Get(m_Btn_Close).onClick = (go) =>
            {
                Close();
            };

            UIEventListener.Get(m_Btn_Sure).onClick = OnClickSure;
            UIEventListener.Get(m_Btn_Cancel).onClick = (go) =>
            {
                Close();
            };
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            m_Tex_BG.SetMainTexture("CommonTex/", "panel_bg", true, false, false);
        }

        private void OnModeChoose(UICheckBox box)
        {
            // Untick events are ignored, so only a newly ticked box changes the mode.
            if(!box.value)
            {
                return;
            }

            if(box.mIndex == 0)
            {
                chooseState = 1;
                
            }
            else
            {
                chooseState = 2;
            }
        }

        private void OnClickSure(GameObject go)
        {
            // Blocks the request until a mode is picked, showing a tip and leaving the window
            // open.
            if (chooseState == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("选择要清除的模式"));
                return;
            }

            List<long> ls = new List<long>();
            if (chooseState == 1)
            {
                ls = CSingleton<ClientFish>.Singleton.GetAllFishList();
            }
            else
            {
                ls = CSingleton<ClientFish>.Singleton.GetHangerFishIDList();
            }

            if (ls.Count > 0)
            {
                GameMsg_C2S_DeleteAquarium request = new GameMsg_C2S_DeleteAquarium();
                request.m_nFishIDs = ls;
                // The window stays open until the callback passed to SendDelFish runs.
                CSingleton<ClientFish>.Singleton.SendDelFish(request, () =>
                {
                    Close();
                });
            }
            else
            {
                // With nothing to delete, no request is sent at all.
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("没有鱼可以清除"),()=> 
                {
                    Close();
                });
            }
        }

        /// <summary>
        /// Adds nothing to the base class hide.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }
    }
}
