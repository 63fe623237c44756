/*
 * Displays one spirit shop tab button and reports clicks to an IHandler with the cell and its shop
 * config. Show sets the localised shop name and highlights the tab only if its shop ID equals
 * ClientSpirit's first open shop. After that, the highlight changes only through Reset.
 */
using UnityEngine;
using Common;
using JallaRa.Network.Utility;
using JallaRa;
using ClientData;

namespace Modules.UI
{
    public class UI_Cell_SpiritShopBtnCtrl : MonoBehaviour
    {
        [SerializeField]
        private UILabel m_LabelName;
        [SerializeField]
        private GameObject m_Obj_Btn;
        [SerializeField]
        private GameObject m_Obj_Select;

        private Item_t_spirit_shop_constant _config;

        /// <summary>
        /// Implemented by the owner of the tabs; a click passes it the clicked cell together with
        /// that cell's shop config.
        /// </summary>
        public interface IHandler
        {
            void OnClickMoreShopBtn(UI_Cell_SpiritShopBtnCtrl w, Item_t_spirit_shop_constant c);
        }

        private IHandler m_handler;

        void Awake()
        {
            UIEventListener.Get(m_Obj_Btn).onClick = OnClickBtn;
        }

        void OnClickBtn(GameObject go)
        {
            // Clicks that arrive before Show has stored a handler are ignored.
            if (m_handler != null)
            {
                m_handler.OnClickMoreShopBtn(this, _config);
            }
        }


        public void Reset(bool b)
        {
            if (true == b)
            {
                m_Obj_Select.SetActive(true);
            }
            else
            {
                m_Obj_Select.SetActive(false);
            }
        }

        public void Show(IHandler handler, Item_t_spirit_shop_constant ItemConfig)
        {
            var id = CSingleton<ClientSpirit>.Singleton.GetFirstOpenShopID();
            if (ItemConfig.f_ShopID == id)
                m_Obj_Select.SetActive(true);
            else
                m_Obj_Select.SetActive(false);
            m_handler = handler;
            _config = ItemConfig;
            m_LabelName.text = Localization.Get(ItemConfig.f_ShopName);
        }

    }
}
