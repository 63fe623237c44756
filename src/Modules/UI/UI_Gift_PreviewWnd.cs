/*
 * Gift preview window that reuses the mall gift preview logic with its own window flag and
 * background. After showing, the arrow sprite appears only when more than 8 reward items are
 * listed, so 9 items show it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Gift_PreviewWnd : UI_Mall_Gift_PreviewWnd
    {
        [SerializeField]
        private UISprite m_Arror;

        public static void CrateWnd(List<uint> items)
        {
            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_gift_preview, UIFlag.none, false, items, UIFlag.none);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_gift_preview;
        }

        protected override void SetTexture()
        {
            m_TxBg.SetMainTexture("CommonTex/", "panel_bg_new", true, false, false);
        }

        protected override void OnShowWndEx()
        {
            m_Arror.gameObject.SetActive(m_RewardItemList.Count > 8);
        }
    }
}
