/*
 * Runs a tab bar of UITagCell entries where one index is selected at a time. Clicking a cell's
 * unselected object selects that cell; SetSelectedIndex raises OnSelectEvent and then swaps each
 * cell's selected and unselected objects and shows only the chosen panel. Cells come from the
 * inspector or from AutoGetCells, and each enable reapplies the default index.
 */
using UnityEngine;
using System;

namespace NorvoTro
{
	public class UITagManager : MonoBehaviour
	{
        /// <summary>
        /// Applied on every enable; a value out of range, such as -1, leaves the current selection
        /// alone.
        /// </summary>
        [SerializeField]
        private int m_DefaultSelectedIndex;
		[SerializeField]
        private UITagCell[] m_TagCells;
        public UITagCell[] TagCells
        {
            get
            {
                return m_TagCells;
            }
        }
        public event Action<int> OnSelectEvent;
        public int SelectedIndex
        {
            get;
            private set;
        }
		public void AutoGetCells()
		{
			// Collects cells from nested children too, in hierarchy order, which fixes their
			// indices.
			m_TagCells = transform.GetComponentsInChildren<UITagCell>();
            for (int i = 0; i < m_TagCells.Length; i++)
            {
				UIEventListener.Get(m_TagCells[i].m_Unselected).onClick += OnClickCell;
            }
		}

        private void Awake()
        {
            for (int i = 0; i < m_TagCells.Length; i++)
            {
                // Cells without an unselected object get no click handler.
                if (m_TagCells[i].m_Unselected)
                {
                    UIEventListener.Get(m_TagCells[i].m_Unselected).onClick += OnClickCell;
                }
            }
        }

        void OnEnable()
        {
            if (m_DefaultSelectedIndex >= 0 && m_DefaultSelectedIndex < m_TagCells.Length)
            {
                SetSelectedIndex(m_DefaultSelectedIndex);
            }
        }

        void OnClickCell(GameObject cellUnselectedObj)
        {         
            // If no cell matches, the selection falls back to index 0.
            int tagIndex = 0;
            for (int i = 0; i < TagCells.Length; i++)
            {
                if (TagCells[i].m_Unselected == cellUnselectedObj)
                {
                    tagIndex = i;
                    break;
                }
            }
            SetSelectedIndex(tagIndex);
        }
        public void SetSelectedIndex(int index)
        {
            SelectedIndex = index;
            // Listeners are notified before the cell objects are updated.
            if (OnSelectEvent != null)
            {
                OnSelectEvent(SelectedIndex);
            }
            for (int i = 0; i < m_TagCells.Length; i++)
            {
                UITagCell tagCell = m_TagCells[i];

                bool isSelected = i == SelectedIndex;
                if (tagCell.m_Selected)
                {
                    tagCell.m_Selected.SetActive(isSelected);
                }
                if (tagCell.m_Unselected)
                {
                    tagCell.m_Unselected.SetActive(!isSelected);
                }
                if (tagCell.m_Panel && !isSelected)
                {
                    tagCell.m_Panel.SetActive(false);
                }
            }
            // An out-of-range index, e.g. -1, leaves every cell unselected and every panel hidden.
            if(SelectedIndex > -1 && SelectedIndex < m_TagCells.Length)
            {
                GameObject panel = m_TagCells[SelectedIndex].m_Panel;
                if (panel)
                {
                    panel.SetActive(true);
                }
            }
        }
	}
}
