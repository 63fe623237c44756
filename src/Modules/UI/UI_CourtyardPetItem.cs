
/*
 * Drives one pet row in the courtyard pet list. Init fills the name, price, icon and adopt button
 * from a pet config, and greys and disables the button when the current home already holds that
 * pet ID. A click checks ownership again and sends a buy request through the courtyard client
 * singleton. Awake subscribes to a buy-result message and OnDestroy removes it; when the message
 * carries this row's pet ID, the row greys out without a full reinit. Hide clears the stored
 * config, so a later click shows the missing-data message.
 */
using Common.Messenger;

using UnityEngine;

using JallaRa;



namespace Modules.UI

{

    //宠物物品UI选项

    public class UI_CourtyardPetItem : MonoBehaviour

    {

        [SerializeField] private UITextureEx m_textureIBg;

        [SerializeField] private UITextureEx m_textureIcon;

        [SerializeField] private UILabel m_labelName;

        [SerializeField] private GameObject m_btnBuyPet;

        [SerializeField] private UISprite m_BtnColor;

        [SerializeField] private BoxCollider m_BoxBtnBuy;

        [SerializeField] private UILabel m_labelCanBuyPet;//是否已经购买

        [SerializeField] private UILabel m_labelPrice;



        private UI_CourtyPetCtrl m_exchangeWnd;
        private Item_t_home_pet m_item = null;
        /// <summary>
        /// Read from the button sprite in Awake so Init can restore it after an earlier Init or buy
        /// result turned the row black.
        /// </summary>
        private Color m_btnNormalColor = Color.white;

        void Awake()

        {

            UIEventListener.Get(m_btnBuyPet).onClick = OnClickExchange;
            m_btnNormalColor = m_BtnColor.color;

            Messenger<uint>.AddListener(EGUIEvent.str_OnBuyPetRes.ToString(), RefreshItem);

        }



        public void Init(Item_t_home_pet config, UI_CourtyPetCtrl exchangeWnd)

        {
            m_textureIBg.SetMainTexture("CommonTex/", "bg_item", true, false, false);
            m_exchangeWnd = exchangeWnd;

            gameObject.SetActive(true);

            m_item = config;

            m_labelName.text = config.f_PetName;

            // The price shown is the count from the config's material data.
            m_labelPrice.text = m_item.MaterialData.Count.ToString();
          
            m_textureIcon.SetMainTexture("ItemIcon/", config.f_PetResources, true, false, false);

            if (m_item != null)
            {
                // Ownership is looked up by pet ID in the current home's pet map. An owned pet
                // gets the adopted label and a disabled button collider, so it cannot be clicked.
                if (!ClientData.ClientCourtyard.Singleton.CurHomeInfo.m_mapPet.ContainsKey(m_item.f_PetID))
                {
                    m_labelCanBuyPet.text = Localization.Get("领 养");
                    m_BtnColor.color = m_btnNormalColor;
                    m_BoxBtnBuy.enabled = true;
                }
                else
                {
                    m_labelCanBuyPet.text = Localization.Get("已领养");
                    //置灰
                    m_BtnColor.color = Color.black;

                    m_BoxBtnBuy.enabled = false;
                }
            }

        }



        public void Hide()

        {
            gameObject.SetActive(false);

            // With the config cleared, RefreshItem ignores buy results, and OnClickExchange shows
            // the missing-data message while the row is hidden.
            m_item = null;

            m_exchangeWnd = null;

        }



        private void RefreshItem(uint id)

        {
            // Every live row receives the same broadcast, and only the row whose pet ID matches
            // the bought ID changes.
            if (m_item != null && id== m_item.f_PetID)
            {
                m_labelCanBuyPet.text = Localization.Get("已领养");
                //置灰
                m_BtnColor.color = Color.black;

                m_BoxBtnBuy.enabled = false;

            }          

            

        }



        void OnClickExchange(GameObject go)

        {

            if (m_item != null)

            {

                // Ownership is checked against the home pet map again at click time, since the map
                // may have changed after Init.
                if (ClientData.ClientCourtyard.Singleton.CurHomeInfo.m_mapPet.ContainsKey(m_item.f_PetID))
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("已到达领养次数上限，无法兑换！"));
                    return;
                }

            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("宠物数据不存在！"));
                return;

            }

            GameMsg_C2S_HomePetBuy req = new GameMsg_C2S_HomePetBuy();

            req.m_nType = m_item.f_PetID;

            req.m_strName = m_item.f_PetName;

            ClientData.ClientCourtyard.Singleton.SendHomeBuyPet(req);
        }

        private void OnDestroy()
        {
            Messenger<uint>.RemoveListener(EGUIEvent.str_OnBuyPetRes.ToString(), RefreshItem);
        }
    }

}
