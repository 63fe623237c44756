/*
 * One slot of a mall row. InitItem shows a mall config's name, its price text and the icon of its
 * first item id, and keeps a client item created from that id for try-on. Clicking the slot passes
 * that item to the owning UI_IllShop window. The exchange button checks gender and opens the
 * purchase window with the config, and HideItem deactivates the slot and releases its icon.
 */
using Common;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_IllShop_Item : MonoBehaviour
    {
        [SerializeField]
        private UILabel Name;
        [SerializeField]
        private UILabel Price;
        [SerializeField]
        private UITexture Icon;
        [SerializeField]
        private GameObject BtnExchange;
        [SerializeField]
        private Transform EquipRoot;

        GameObject m_Obj;
        /// <summary>
        /// Caches gameObject on first read. Rows read it to check activeSelf.
        /// </summary>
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

        MainImageAssetItem iconAsset;

        Item_t_Illustratedhandbook_Mall config = null;
        ClientData.ClientItemData m_Item;
        UI_IllShop mWnd;

        void Awake()
        {
            UIEventListener.Get(BtnExchange).onClick = OnExchangeClick;
            UIEventListener.Get(gameObject).onClick = OnClickSelf;
        }

        public void InitItem(Item_t_Illustratedhandbook_Mall config, UI_IllShop wnd)
        {
            gameObject.SetActive(true);
            this.config = config;
            mWnd = wnd;
            // The first entry of ItemIdArray is the item shown, and it is parsed as a uint, so a
            // non-numeric entry throws. When no item config has that id, no icon or client item is
            // made, and m_Item keeps its previous value, which is null after HideItem.
            uint id = uint.Parse(config.ItemIdArray[0]);
            Item_t_item ItemConfig = null;
            if (Config_t_item.Singleton.configDic.ContainsKey(id))
            {
                ItemConfig = Config_t_item.Singleton.configDic[id];
            }
            if (ItemConfig != null)
            {
                m_Item = ClientData.ClientItemData.CreateItem(id);

                iconAsset = new MainImageAssetItem("ItemIcon/", ItemConfig.f_IconName, true);
                iconAsset.Load(() =>
                {
                    Icon.mainTexture = iconAsset.TexObject;
                });
            }

            Name.text = config.f_ItemName;
            // The price label shows the second entry of MaterialItemArray as is.
            Price.text = config.MaterialItemArray[1];
            CheckClothEquiped(wnd);
        }

        public void HideItem()
        {
            gameObject.SetActive(false);
            if (iconAsset != null)
            {
                iconAsset.Destroy();
                Icon.mainTexture = null;
            }
            m_Item = null;
        }

        public void CheckClothEquiped(UI_IllShop wnd)
        {
            // A slot without a client item leaves its marker unchanged.
            if(m_Item == null)
            {
                return;
            }
            if (wnd.IsTryOnByItem(m_Item))
            {
                EquipRoot.gameObject.SetActive(true);
            }
            else
            {
                EquipRoot.gameObject.SetActive(false);
            }
        }

        void OnClickSelf(GameObject go)
        {
            mWnd.OnClickItem(m_Item);
        }

        void OnExchangeClick(GameObject go)
        {
            uint id = uint.Parse(config.ItemIdArray[0]);
            Item_t_item item = Config_t_item.Singleton.GetConfig(id);
            var sex = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex;
            // The gender check applies only when the item's f_Type1 is 0 and the config's f_Gender
            // is not 2. In that case f_Gender must equal the player's sex; otherwise a localized
            // tip is shown and the purchase window is not opened.
            if (item.f_Type1 == 0 && config.f_Gender != 2 && config.f_Gender != (byte)sex)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("性别不符"));
                return;
            }

            UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illbuy, UIFlag.none, false, config, UIFlag.none);
        }
    }
}
