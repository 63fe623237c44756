/*
 * Shows a popup listing cloth items by ID, one icon per ID laid out left to right, and calls a
 * supplied callback when the popup is dismissed. Icon cells are borrowed from the cloth groups
 * window in OnShow and returned in OnHide, which both the close and the confirm buttons trigger.
 * The callback is stored and not cleared, so every OnHide after an OnShow runs it.
 */
using UnityEngine;
using System.Collections.Generic;
using ClientData;
using JallaRa.Network.Utility;
using Common;

namespace Modules.UI
{
    public class UI_Cell_ClothOverdueGroup : MonoBehaviour
    {
        private Transform m_Trans;

        private GameObject m_Obj;

        [SerializeField]
        private float itemCellWidth = 114;

        [SerializeField]
        private Transform clothItemRoot;

        [SerializeField]
        private UILabel hintLabel;

        [SerializeField]
        private GameObject m_CloseBtn;

        [SerializeField]
        private GameObject m_ConfimBtn;

        private UI_ClothGroupsWnd clothGroupWnd;

        private List<UI_Cell_ClothItem> clothList = new List<UI_Cell_ClothItem>();

        private System.Action m_Callback;

        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = gameObject;
                }
                return m_Obj;
            }
        }

        public Transform cachedTransform
        {
            get
            {
                if (m_Trans == null)
                {
                    m_Trans = transform;
                }
                return m_Trans;
            }
        }

        void Start()
        {
            // Close and confirm share one handler, so both buttons dismiss the popup the same way.
            UIEventListener.Get(m_CloseBtn).onClick = OnHide;
            UIEventListener.Get(m_ConfimBtn).onClick = OnHide;
        }

        public void OnShow(List<uint> itemIDs, System.Action callback)
        {
            // Fetched on every OnShow; OnHide relies on it to recycle cells, so OnShow must run
            // first.
            clothGroupWnd = UIManager.GetUIWnd(UIFlag.ui_cloth_groups) as UI_ClothGroupsWnd;
            for (var i = 0; i < itemIDs.Count; i++)
            {
                UI_Cell_ClothItem clothItemCell = clothGroupWnd.GetClothItemCell();
                clothItemCell.cachedTransform.parent = clothItemRoot;
                clothItemCell.cachedTransform.localScale = Vector3.one;
                clothItemCell.cachedTransform.localRotation = Quaternion.identity;
                clothItemCell.cachedTransform.localPosition = new Vector3(i * itemCellWidth, 0, 0);
                clothItemCell.cachedGameObject.SetActive(true);
                clothItemCell.OnShow(itemIDs[i]);
                clothList.Add(clothItemCell);
            }
            cachedGameObject.SetActive(true);
            // Stored after the popup is activated; OnHide reads it once the cells have been
            // returned.
            m_Callback = callback;
        }

        public void OnHide(GameObject go)
        {
            for (int i = 0, len = clothList.Count; i < len; i++)
            {
                clothGroupWnd.RecycleClothItemCell(clothList[i]);
            }
            clothList.Clear();
            cachedGameObject.SetActive(false);
            // A null callback is allowed and is simply skipped.
            if (m_Callback != null)
            {
                m_Callback();
            }
        }
    }
}
