/*
 * Implements the full gift list window opened from the gift panel. A wrap content helper creates
 * rows of fixed-size gift cells once, and each row fills the slice of the list it currently
 * covers. The window picks one of two modes when shown. In list mode it uses a supplied PresentDB
 * list. In self mode it uses the local player's presents, copied from ClientPresent and sorted by
 * count. Each mode has its own fill callback. Hiding the window hides every cell and releases its
 * icon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;
using JallaRa;

using ClientData;
using JallaRa.Network.Utility;


namespace Modules.UI
{
    public class UI_MoreGiftRow : MonoBehaviour
    {

        [SerializeField] private UI_CellGiftItem[] itemArray;

        /// <summary>
        /// Cell i shows list[min + i], and cells past the list's end are hidden. Example: with min
        /// 8, four cells and 10 entries, cells 0 and 1 show entries 8 and 9, and cells 2 and 3
        /// hide.
        /// </summary>
        public void InitData(int min, int max, List<PresentDB> list)
        {
            int listCount = list.Count;

            for (int i = 0 , imax = itemArray.Length; i < imax ; i ++ )
            {
                if ( min + i >= listCount )
                {
                    itemArray[i].HideUI();
                }
                else
                {
                    itemArray[i].ShowUI(list[min + i]);
                }
            }
        }

        /// <summary>
        /// Same slicing as InitData, but over the local player's present entries.
        /// </summary>
        public void InitDataSelf(int min, int max, List<CPresentInfo> list)
        {
            int listCount = list.Count;

            for (int i = 0 , imax = itemArray.Length; i < imax ; i ++ )
            {
                if ( min + i >= listCount )
                {
                    itemArray[i].HideUI();
                }
                else
                {
                    itemArray[i].ShowUISelf(list[min + i]);
                }
            }
        }
        public void HideAllItem()
        {
            for (int i = 0, imax = itemArray.Length; i < imax; i++)
            {

                itemArray[i].HideUI();
            }
        }
    }

    public class UI_MoreGiftWnd : UIWndBase
    {
        [SerializeField] private UITextureEx m_bg;

        [SerializeField] private GameObject BtnClose;

        [SerializeField] private UIWrapContentHelper wrapContentHelper;

        [SerializeField] private GameObject CellPrefab;

        private List<UI_MoreGiftRow> moreGiftRow = new List<UI_MoreGiftRow>();

        private List<PresentDB> m_list = new List<PresentDB>();

        private List<CPresentInfo> m_ListPresentInfo = new List<CPresentInfo>();
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_more_gift;
        }

        public static void Create(List<PresentDB> exData)
        {
            // The window is opened over the personal info window; a null list selects self mode in
            // OnShowWnd.
            UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_more_gift, UIFlag.none, false, exData);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            m_bg.SetMainTexture("CommonTex/", "panel_bg_new");

            UIEventListener.Get(BtnClose).onClick = OnCloseClick;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // Non-null extra data selects list mode; the as cast leaves m_list null when the
            // payload is not a List<PresentDB>.
            if (wndData != null && wndData.ExData != null)
            {
                wrapContentHelper.onInitItem = OnInitItems;
                m_list = wndData.ExData as List<PresentDB>;
            }
            else
            {
                wrapContentHelper.onInitItem = OnInitSelfItems;
                // Self mode reads ClientPresent's Info.MapPresent without a null check. It sorts
                // the copy by count, highest first, as the gift panel does.
                m_ListPresentInfo = new List<CPresentInfo>(CSingleton<ClientPresent>.Singleton.Info.MapPresent.Values);
                m_ListPresentInfo.Sort((info1, info2) => info2.Count.CompareTo(info1.Count));
            }
            
            OnShowWndSync();
        }

        private void OnShowWndSync()
        {
            // Rows are built only on the first show, and later shows reuse them.
            if (!wrapContentHelper.WasInitPrefab)
            {
                List<GameObject> items = wrapContentHelper.PrepareCell(CellPrefab);

                for (int i = 0, imax = items.Count; i < imax; i++)
                {
                    UI_MoreGiftRow male = items[i].GetComponent<UI_MoreGiftRow>();
                    // Only objects carrying UI_MoreGiftRow join the list, and they keep the order
                    // in which PrepareCell returned them, which the wrapIndex lookups rely on.
                    if (male)
                    {
                        moreGiftRow.Add(male);
                    }
                }
            }

            wrapContentHelper.ResetPanelAndClildPos( );
        }

        void OnInitItems(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // wrapIndex picks the row object, and minIndex becomes that row's starting offset into
            // the list.
            moreGiftRow[wrapIndex].InitData(minIndex, maxIndex, m_list);
        }
        
        void OnInitSelfItems(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            moreGiftRow[wrapIndex].InitDataSelf(minIndex, maxIndex, m_ListPresentInfo);
        }


        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // HideAllItem calls HideUI on each cell, which also releases the cell's icon asset.
            for (int i = 0; i < moreGiftRow.Count; i++)
            {
                moreGiftRow[i].HideAllItem();
            }
        }

        void OnCloseClick(GameObject go)
        {
            Close();
        }
    }
}
