/*
 * Random gift window opened under its own flag. Through the OnInitWnd hook, it loads new
 * background and icon-background textures on each show that carries an item.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Bag_UseRandomGiftNew : UI_Bag_UseRandomGift
    {
        [SerializeField]
        private UITextureEx m_TxtBg;

        [SerializeField]
        private UITextureEx m_TxtIconBg;

        public static void CreateWndNew(ClientData.ClientItemData item)
        {
            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_use_random_gift_new, UIFlag.none, false, item);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_use_random_gift_new;
        }

        protected override void OnInitWnd(UIWndData wndData)
        {
            m_TxtBg.SetMainTexture("CommonTex/", "panel_bg_new");
            m_TxtIconBg.SetMainTexture("CommonTex/", "bg_icon_pink");   
        }
    }
}
