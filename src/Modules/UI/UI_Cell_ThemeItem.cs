/*
 * Shows one wish-pool theme entry in a selectable list. Show fills it from an Item_t_wish_pool row
 * and Hide clears it, while the toggle drives the background sprite. m_ID holds the pool ID of the
 * row shown and is 0 while hidden.
 */
using UnityEngine;
using Modules.UI;
using ClientData;
using JallaRa.Network.Utility;


namespace Modules.UI
{
    public class UI_Cell_ThemeItem : UI_CellDrag
    {
        [SerializeField]
        UISprite m_SpriteBack;
        [SerializeField]
        UILabel m_LabelName;
        [SerializeField]
        UIToggle m_Toggle;

        [SerializeField]
        GameObject m_UpProbability;

        [HideInInspector]
        public uint m_ID;

        protected override void Start()
        {
            base.Start();
            EventDelegate.Add(m_Toggle.onChange, OnToggleChange);
        }

        public void Show(Item_t_wish_pool data)
        {
            m_ID = data.f_WishPoolID;
            gameObject.SetActive(true);
            m_LabelName.text = Localization.Get(data.f_ThemeName);
            // This only ever switches the toggle on. A non-default theme keeps whatever value the
            // toggle already had, and any change reaches OnToggleChange through the handler added
            // in Start.
            if (data.f_DefaultTheme == 1)
            {
                m_Toggle.value = true;
            }
            m_UpProbability.SetActive(data.IsInUpProbabilityTime(CSingleton<ClientPlayer>.Singleton.SavedServerTime));
        }

        public void Hide()
        {
            m_ID = 0;
            gameObject.SetActive(false);
        }

        void OnToggleChange()
        {
            m_SpriteBack.spriteName = m_Toggle.value ? "new/btn_bg2" : "new/btn_bg1";
        }
    }
}
