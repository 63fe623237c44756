/*
 * Fills one theme widget per cloth group when the window opens, and tears the widgets down when it
 * hides; tapping the backdrop button closes the window. On each show InitName copies the cloth
 * groups, sorts them by groupID and gives widget i the i-th group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;
using ClientData;
using JallaRa.Network.Utility;
using NewPlayer;

namespace Modules.UI
{
    public sealed class UI_QuickChangeClothesWnd : UIWndBase
    {
        [SerializeField]
        private GameObject m_BgBtn = null;
        [SerializeField]
        private List<UI_ChangeClothThemeWight> clothGroupList = null;
        private UIPlayer selfCharacter = null;
        MainImageAssetItem m_imageAsset;
        MainImageAssetItem m_Elem;
        private byte curSelectGroupID = 255;

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // Tapping the backdrop hides this window through UIManager.
            UIEventListener.Get(m_BgBtn).onClick = OnCickBgBtn;
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_change_clothes;
        }

        private void OnCickBgBtn(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        /// <summary>
        /// Hides the window only after m_IsShow has been cleared, which HidePanel does first.
        /// </summary>
        private void HideGameWnd()
        {
            if (!m_IsShow)
            {
                UIManager.HideUIWnd(UIID);
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            InitName();
        }


        private bool m_IsShow = true;
        bool m_ddd = true;
        private void InitName()
        {
            List<ClientClothGroupData> listCloths = new List<ClientClothGroupData>(CSingleton<ClientClothGroups>.Singleton.ClothGroups.Values);
            // The groups come from a dictionary's values, so sorting by groupID gives each widget
            // a fixed group; with fewer groups than widgets, listCloths[i] throws.
            listCloths.Sort(delegate (ClientClothGroupData a, ClientClothGroupData b)
            {
                return a.groupID.CompareTo(b.groupID);
            });
            for (int i = 0, count = clothGroupList.Count; i < count; i++)
            {
                clothGroupList[i].OnShow(listCloths[i]);
            }
            // Reset to 255 each time the window is shown.
            curSelectGroupID = 255;
        }

        private void HidePanel()
        {
            m_IsShow = false;
            HideGameWnd();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            m_IsShow = false;
            // Each theme widget is torn down on hide; the next show fills them again through
            // InitName.
            for (int i = 0, count = clothGroupList.Count; i < count; i++)
            {
                clothGroupList[i].Destroy();
            }
        }
    }
}
