/*
 * Runs a slide-out list that previews every magic array config entry. Show builds the row cells
 * once through the wrap helper, reloads the config list and resets the tween so the panel starts
 * closed. The open button and a backdrop collider toggle the panel, and the helper calls
 * OnInitializeItem to fill each visible row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UI_MagicArrayRewardPreview : MonoBehaviour
    {
        [SerializeField] private GameObject btnOpen;
        [SerializeField] private UIWrapContentHelper m_WrapContentHelp;
        [SerializeField] private GameObject rowPrefab;
        [SerializeField] private GameObject closeCollider;
        [SerializeField] private TweenPosition tpRoot;

        private List<Item_t_spirit_magic> configList;
        private List<UI_Cell_MagicArrayPreviewRow> rowList = new List<UI_Cell_MagicArrayPreviewRow>();
        private bool isShow;
        private void Awake()
        {
            UIEventListener.Get(btnOpen).onClick = OnClickBtnOpen;
            UIEventListener.Get(closeCollider).onClick = OnClickBtnOpen;
            // Set in Awake, so the callback is in place before Show first sizes the list.
            m_WrapContentHelp.onInitItem = OnInitializeItem;
        }

        public void Show()
        {
            // Row cells are created only on the first Show; later calls reuse rowList.
            if (m_WrapContentHelp.WasInitPrefab == false)
            {
                List<GameObject> listGo = m_WrapContentHelp.PrepareCell(rowPrefab);
                for (int i = 0, max = listGo.Count; i < max; i++)
                {
                    UI_Cell_MagicArrayPreviewRow temp = listGo[i].GetComponent<UI_Cell_MagicArrayPreviewRow>();
                    if (temp)
                    {
                        rowList.Add(temp);
                    }
                }
            }
            // Rebuilt on every Show, in the dictionary's value order, so the rows reflect the
            // current config.
            configList = new List<Item_t_spirit_magic>(Config_t_spirit_magic.Singleton.configDic.Values);
            m_WrapContentHelp.SetItemRange(configList.Count);
            m_WrapContentHelp.ResetPanelAndClildPos();
            // Disabling the tween and forcing its from value snaps the panel shut without
            // animation, matching isShow being false.
            tpRoot.enabled = false;
            tpRoot.tweenFactor = 0;
            tpRoot.value = tpRoot.from;
            isShow = false;
            closeCollider.SetActive(false);
        }

        public void Hide()
        {
            for (int i = 0, max = rowList.Count; i < max; i++)
            {
                rowList[i].Hide();
            }
        }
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
                // The collider is active only while the panel is open, so a click on it takes the
                // closing branch.
                closeCollider.SetActive(true);
                isShow = true;
                tpRoot.PlayForward();
            }
        }

        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // wrapIndex indexes rowList directly, which assumes every prepared cell carried a row
            // component.
            rowList[wrapIndex].InitData(minIndex, maxIndex, configList);
        }
    }
}
