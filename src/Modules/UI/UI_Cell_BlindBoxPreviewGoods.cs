/*
 * Displays one style entry of a blind box series in a preview grid. ShowUI fills the cell from a
 * style config and marks it as owned when the style ID appears in the owned-style list. A hidden
 * style that is not yet owned shows a placeholder name and icon instead of its real ones. The buy
 * window's CurrShowIndex decides which cell shows the selection sprite. Clicking an unselected
 * cell writes its index to the window, asks the window for that preview and refreshes every
 * preview row.
 */
using System.Collections.Generic;
using UnityEngine;
using ClientData;

namespace Modules.UI
{
    public class UI_Cell_BlindBoxPreviewGoods : MonoBehaviour
    {
        [SerializeField] private UISprite m_SpriteHave;
        [SerializeField] private UILabel m_LabelName;
        [SerializeField] private UITexture m_TxIcon;
        [SerializeField] private UISprite m_SpriteSelect;

        /// <summary>
        /// Position of this style in the full config list given to the row, compared with the buy
        /// window's CurrShowIndex to decide selection.
        /// </summary>
        private int m_Index;

        private bool isHave = false;
        private bool isHideStye = false;
        /// <summary>
        /// Cached result of that comparison, refreshed by ShowUI and RefreshUI and read by
        /// ClickSelf to ignore repeat clicks.
        /// </summary>
        private bool isSelect = false;

        private UI_BlindBoxBuyWnd m_BuyWnd;
        GameObject m_Obj;
        public UnityEngine.GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = this.gameObject;
                }
                return m_Obj;
            }
        }

        /// <summary>
        /// Icon asset handle; CleanData destroys it and clears the texture that came from it.
        /// </summary>
        private Common.MainImageAssetItem m_IconElem;

        public void Start()
        {
            UIEventListener.Get(cachedGameObject).onClick = ClickSelf;
        }

        public void ShowUI(Item_t_blindbox config, List<ushort> _ListHaveStye, int index, UI_BlindBoxBuyWnd wnd)
        {
            m_Index = index;
            m_BuyWnd = wnd;
            if (wnd != null)
            {
                m_SpriteSelect.cachedGameObject.SetActive(m_Index == wnd.CurrShowIndex);
            }
            isSelect = m_Index == wnd.CurrShowIndex;

            // Reset before the scan so a reused cell does not keep the owned flag from its
            // previous style; with an owned list {5, 9} and style ID 9, the flag turns true on the
            // second element and the loop stops.
            isHave = false;
            if (_ListHaveStye != null)
            {
                for (int i = 0, icount = _ListHaveStye.Count; i < icount; i++)
                {
                    if (_ListHaveStye[i] == config.f_BlindBoxStyleID)
                    {
                        isHave = true; break;
                    }
                }
            }

            // Any nonzero hide probability marks a hidden style. A hidden style the player does
            // not own gets a generic localized name and a placeholder icon, so its real look stays
            // concealed.
            isHideStye = config.f_HideProbability != 0;
            m_SpriteHave.cachedGameObject.SetActive(isHave);

            if (isHideStye)
            {
                if (!isHave)
                {
                    m_LabelName.text = Localization.Get("隐藏款");
                    m_IconElem = new Common.MainImageAssetItem("ItemIcon/", "blindbox_hide_icon", true, false);
                    // The texture is assigned in the load callback, so the icon appears only once
                    // the asset has finished loading.
                    m_IconElem.Load(() =>
                    {
                        m_TxIcon.mainTexture = m_IconElem.TexObject;
                    });
                }
                else
                {
                    m_LabelName.text = config.f_StyleName;
                    m_IconElem = new Common.MainImageAssetItem("ItemIcon/", config.f_StylePictureID, true, false);
                    m_IconElem.Load(() =>
                    {
                        m_TxIcon.mainTexture = m_IconElem.TexObject;
                    });
                }
            }
            else
            {
                m_LabelName.text = config.f_StyleName;
                m_IconElem = new Common.MainImageAssetItem("ItemIcon/", config.f_StylePictureID, true, false);
                m_IconElem.Load(() =>
                {
                    m_TxIcon.mainTexture = m_IconElem.TexObject;
                });
            }

            // Activated last so a previously hidden cell reappears with its new content already in
            // place.
            cachedGameObject.SetActive(true);
        }

        public void ClickSelf(GameObject go)
        {
            // A click on the cell that is already selected does nothing, which avoids reloading
            // the same preview.
            if (isSelect)
            {
                return;
            }
            if (m_BuyWnd != null)
            {
                // The index is written before ShowPreview and the row refresh because both read
                // CurrShowIndex. Every row then re-evaluates its cells, which turns off the old
                // selection and turns on this one.
                m_BuyWnd.CurrShowIndex = m_Index;
                m_BuyWnd.ShowPreview(m_Index);
                for (int i = 0; i < m_BuyWnd.GetPreviewRow.Count; i++)
                {
                    m_BuyWnd.GetPreviewRow[i].UpdateUI();
                }
            }
        }

        /// <summary>
        /// Re-reads the window's current index so the selection sprite and isSelect match again
        /// after another cell was clicked.
        /// </summary>
        public void RefreshUI()
        {
            if (m_BuyWnd != null)
            {
                m_SpriteSelect.cachedGameObject.SetActive(m_BuyWnd.CurrShowIndex == m_Index);
                isSelect = m_BuyWnd.CurrShowIndex == m_Index;
            }
        }

        public void HideUI()
        {
            cachedGameObject.SetActive(false);
        }

        public void CleanData()
        {
            // The texture is cleared along with the asset so the UITexture does not keep pointing
            // at a destroyed resource.
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_TxIcon.mainTexture = null;
            }
        }
    }
}
