/*
 * Drives a slide-out panel that previews hatch rewards for the chosen egg. btnOpen and the close
 * collider both toggle it. Opening plays the tween forward, enables the collider and rebuilds the
 * list; closing reverses both. Show prepares the row cells and caches all hatch configs once, then
 * on each open keeps only the rows whose f_SpiritEgg equals the index set through
 * SetChooseEggIndex. The wrap helper then asks for rows by index range.
 */
using ClientData;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Modules.UI
{

    public class UI_SpiritHatchRewardPreview : MonoBehaviour
    {
        [SerializeField]
        private GameObject btnOpen;
        [SerializeField]
        private UIWrapContentHelper m_WrapContentHelp;
        [SerializeField]
        private GameObject rowPrefab;
        [SerializeField]
        private GameObject closeCollider;
        [SerializeField]
        private TweenPosition tpRoot;

        private List<UI_Cell_SpiritHatchPreviewRow> rowList = new List<UI_Cell_SpiritHatchPreviewRow>();
        private List<Item_t_spirit_hatch> configList;
        /// <summary>
        /// The filtered subset handed to every row in OnInitializeItem; it is cleared and refilled
        /// on each open.
        /// </summary>
        private List<Item_t_spirit_hatch> chooseList = new List<Item_t_spirit_hatch>();
        private bool isShow;
        /// <summary>
        /// Compared against f_SpiritEgg; it keeps its value across opens until SetChooseEggIndex
        /// changes it.
        /// </summary>
        private int nowIndex;

        #region UnityLifes

        private void Awake()
        {
            UIEventListener.Get(btnOpen).onClick = OnClickBtnOpen;
            UIEventListener.Get(closeCollider).onClick = OnClickBtnOpen;
            m_WrapContentHelp.onInitItem = OnInitializeItem;
            //初始化
            tpRoot.enabled = false;
            // Puts the tween at its start position with the panel disabled, matching isShow being
            // false.
            tpRoot.tweenFactor = 0;
            tpRoot.value = tpRoot.from;
            closeCollider.SetActive(false);
        }

        public void SetChooseEggIndex(int chooseIndex)
        {
            nowIndex = chooseIndex;
        }

        #endregion

        private void Show()
        {
            // The WasInitPrefab guard means the rows are prepared and configList is filled only on
            // the first open.
            if (!m_WrapContentHelp.WasInitPrefab)
            {
                List<GameObject> cells = m_WrapContentHelp.PrepareCell(rowPrefab);
                for (int i = 0, imax = cells.Count; i < imax; i++)
                {
                    UI_Cell_SpiritHatchPreviewRow row = cells[i].GetComponent<UI_Cell_SpiritHatchPreviewRow>();
                    // Only cells that carry a preview row component are kept.
                    if (row)
                    {
                        rowList.Add(row);

                    }
                }

                configList = new List<Item_t_spirit_hatch>(Config_t_spirit_hatch.Singleton.configDic.Values);
            }

            chooseList.Clear();
            for(int i=0; i<configList.Count; i++)
            {
                if (configList[i].f_SpiritEgg == nowIndex)
                {
                    chooseList.Add(configList[i]);
                }
            }

            // The item range equals the number of matching rows, and the panel and its children
            // are reset to their start positions.
            m_WrapContentHelp.SetItemRange(chooseList.Count);
            m_WrapContentHelp.ResetPanelAndClildPos();
        }

        /// <summary>
        /// Hides each prepared row only; it does not change isShow or the tween.
        /// </summary>
        public void Hide()
        {
            for (int i=0,imax = rowList.Count; i< imax; i++)
            {
                rowList[i].Hide();
            }
        }        
        /// <summary>
        /// Toggles on isShow. Closing leaves chooseList as it is, and the next open rebuilds it.
        /// </summary>
        private void OnClickBtnOpen(GameObject go)
        {
            if (isShow)
            {
                closeCollider.SetActive(false);
                isShow = false;
                tpRoot.PlayReverse();
            }
            else
            {
                closeCollider.SetActive(true);
                isShow = true;
                tpRoot.PlayForward();
                Show();
            }

        }
        /// <summary>
        /// wrapIndex selects the recycled row. That row gets the min and max index together with
        /// the whole chooseList, from which it picks its own slice.
        /// </summary>
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            rowList[wrapIndex].InitData(minIndex, maxIndex, chooseList);
        }
    }
}
