/*
 * Shows one dressup entry, either a background or a theme, as a list cell. The cell shows whether
 * the entry is selected, owned, locked or for sale, and loads its icon asynchronously. Each bind
 * goes through InitUI: it stores the handler, the data and the scroll view, then releases the
 * previous icon through ClearData. It then takes either the default-entry branch or the item
 * branch, and finally loads a fresh icon. Clicks on the cell and on the buy button go to the
 * IHandler, and the tip button opens an item info window. SelectUnlock writes the shared data's
 * Have flag, and OnEnable runs it again once the player holds the item.
 */
using UnityEngine;
using ClientData;
using Common;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_DressedUp : UI_BaseWidget
    {
        /// <summary>
        /// Implemented by the owning screen; each callback receives the cell itself, so the
        /// receiver can read Data and GoodData from it.
        /// </summary>
        public interface IHandler
        {
            void OnClick(UI_Cell_DressedUp w);
            void OnBuyClick(UI_Cell_DressedUp w);
        }

        [SerializeField]
        private UITextureEx m_bg;
        [SerializeField]
        private UITexture m_TxIcon;
        [SerializeField]
        private UISprite m_Select;
        [SerializeField]
        private UILabel m_LabelName;
        [SerializeField]
        private GameObject m_PriceRoot;
        [SerializeField]
        private UISprite m_PriceSprite;
        [SerializeField]
        private UILabel m_PriceLabel;
        [SerializeField]
        private UISprite m_LockSprite;
        [SerializeField]
        private UILabel m_LockLabel;
        [SerializeField]
        private UISprite m_BtnBuy;
        [SerializeField]
        private UISprite m_EquipedSelect;
        [SerializeField]
        private UIDragScrollView m_Scroll;
        /// <summary>
        /// Filled on first access to cachedGameObject and returned from then on.
        /// </summary>
        private GameObject m_Obj = null;//缓存Obj
        /// <summary>
        /// Icon loader owned by this cell; InitUI creates it and ClearData destroys it and nulls
        /// it, so each bind loads its own icon.
        /// </summary>
        private MainImageAssetItem m_DressedUpImage;
        private ClientDressupData m_data = null;
        /// <summary>
        /// Assigned only in InitUI's branch for unowned items with unlock mode 1, from the mall
        /// lookup by item ID.
        /// </summary>
        private ClientGoodsData _goodData = null;
        private IHandler m_handler;
        [SerializeField]
        private GameObject m_BtnTip;

        public GameObject cachedGameObject
        {
            get
            {
                if (null == m_Obj)
                {
                    m_Obj=gameObject;
                }
                return m_Obj;
            }
        }

        public ClientDressupData Data => m_data;

        public ClientGoodsData GoodData => _goodData;

        public UI_Cell_DressedUp Instantiate(Transform parent)
        {
            return this.Instantiate<UI_Cell_DressedUp>(parent);
        }

        /// <summary>
        /// Runs once per instance: sets the fixed background texture and attaches the click
        /// listeners. The buy button is optional, hence the null check before wiring it.
        /// </summary>
        public void Awake()
        {
            m_bg.SetMainTexture("CommonTex/", "ItemBG_10", true);
            UIEventListener.Get(m_BtnTip).onClick = OnClickBtnTip;
            UIEventListener.Get(cachedGameObject).onClick = OnCellSelfClick;
            if (m_BtnBuy != null)
            {
                UIEventListener.Get(m_BtnBuy.cachedGameObject).onClick = OnBuyClick;
            }
        }

        private void OnCellSelfClick(GameObject go)
        {
            if (m_handler != null)
            {
                m_handler.OnClick(this);
            }
        }

        private void OnBuyClick(GameObject go)
        {
            if (m_handler != null)
            {
                m_handler.OnBuyClick(this);
            }
        }

        /// <summary>
        /// isBag picks which equipped-background slot the entry is compared with. The scroll view
        /// is handed to the drag component so that dragging the cell scrolls the list.
        /// </summary>
        public void InitUI(ClientDressupData data, IHandler handler, UIScrollView scroll, bool isBag)
        {
            gameObject.SetActive(true);
            m_handler = handler;
            m_data = data;
            m_Scroll.scrollView = scroll;
            // Releases the icon of the previous bind, so a reused cell never keeps an old texture;
            // it also leaves m_DressedUpImage null, so the load at the end of this method runs.
            ClearData();
            // Default entries have no item config, so they get fixed name keys and icon names and
            // are always shown as owned.
            bool isDefaultBg = data.DataType == DataType.DefaultBg;
            bool isDefaultTheme = data.DataType == DataType.DefaultTheme;
            string iconName = "";
            if (isDefaultBg || isDefaultTheme)
            {
                SelectUnlock();
                string name = isDefaultBg ? Localization.Get("默认背景") : Localization.Get("默认主题");
                m_LabelName.text = name;
                iconName = isDefaultBg ? "item_personal_default_bg" : "item_personal_default_theme";
                // The bag uses its own default-background flag on the player, separate from the
                // flag used in the normal view.
                if (isDefaultBg)
                {
                    if (isBag)
                    {
                        SelectState(CSingleton<ClientPlayer>.Singleton.CurIsSelectBagDefaultBg);
                    }
                    else
                    {
                        SelectState(CSingleton<ClientPlayer>.Singleton.CurIsSelectDefaultBg);
                    }

                }
                if (isDefaultTheme)
                {
                    SelectState(CSingleton<ClientPlayer>.Singleton.CurIsSelectDefaultTheme);
                }
            }
            else
            {
                // An entry counts as equipped when its item ID equals the current dressup slot:
                // the theme slot for themes, and the bag background or the normal background for
                // everything else, depending on isBag.
                bool selectThis = false;
                if (data.DataType == DataType.Theme)
                {
                    selectThis = data.ItemID == CSingleton<ClientPlayer>.Singleton.GetCurrDressedUp.m_nTheme;
                }
                else
                {
                    selectThis = isBag ? data.ItemID == CSingleton<ClientPlayer>.Singleton.GetCurrDressedUp.m_nBagBackground : (data.ItemID == CSingleton<ClientPlayer>.Singleton.GetCurrDressedUp.m_nBackground);
                }


                SelectState(selectThis);
                iconName = data.ItemConfig.f_IconName;

                m_LabelName.text = data.ItemConfig.f_Name;
                // For unowned items, unlock mode 1 shows a mall price with its currency sprite and
                // hides the lock label. Any other mode hides the price and shows the lock label
                // and the lock sprite.
                if (!data.Have)
                {
                    if (data.DressupConfig.f_Unlock == 1)
                    {
                        _goodData = CSingleton<ClientMall>.Singleton.GetGoodsByID(data.ItemConfig.f_ItemID);
                        SetCurrencyType(_goodData.CurrencyType);
                        if (m_PriceLabel != null)
                        {
                            // Shows the original price of the goods entry's first price, as plain
                            // text.
                            m_PriceLabel.text = _goodData.FirstPrice.OriginalPrice.ToString();
                        }
                        m_LockLabel.cachedGameObject.SetActive(false);
                        if (m_PriceRoot != null)
                        {
                            m_PriceRoot.SetActive(true);
                        }
                    }
                    else
                    {
                        if (m_PriceRoot != null)
                        {
                            m_PriceRoot.SetActive(false);
                        }
                        m_LockLabel.cachedGameObject.SetActive(true);
                        m_LockLabel.text = Localization.Get("未解锁");
                        if (m_LockSprite != null)
                        {
                            m_LockSprite.cachedGameObject.SetActive(true);
                        }
                    }
                }
                else
                {
                    // Owned items switch to the owned label and hide the price.
                    SelectUnlock();
                }
            }
            // ClearData above has already nulled the loader, so a new one is created here on every
            // bind; the texture is assigned when the load callback fires.
            if (m_DressedUpImage == null)
            {
                m_DressedUpImage = new MainImageAssetItem("ItemIcon/", iconName);
                m_DressedUpImage.Load(() =>
                {
                    m_TxIcon.mainTexture = m_DressedUpImage.TexObject;
                });
            }
        }

        /// <summary>
        /// Builds an item from the bound item ID and returns quietly if that gives null. Items
        /// whose gene data is the spirit gene open the spirit preview with two gene values; all
        /// other items, including those without gene data, open the item info window.
        /// </summary>
        private void OnClickBtnTip(GameObject go)
        {
            ClientItemData data = ClientItemData.CreateItem(m_data.ItemConfig.f_ItemID);
            if (data == null) return;
            GeneData geneData = data.GetGeneData();
            if (geneData != null)
            {
                if (geneData.geneId == EGeneID.SpiritId)
                {
                    UI_SpiritPreviewWnd.CreateSpiritPreviewWnd((uint)geneData.gene2rdType, (uint)geneData.perAddExp);
                }
                else
                {
                    UI_ItemInfoWnd.Create(data);
                }
            }
            else
            {
                UI_ItemInfoWnd.Create(data);
            }

        }
        /// <summary>
        /// Maps gem, pt and gold to their sprites; any other currency type leaves the current
        /// sprite name as it is.
        /// </summary>
        public void SetCurrencyType(MallCurrencyType type)
        {
            if (m_PriceSprite != null)
            {
                if (type == MallCurrencyType.MallCurrencyType_Gem)
                {
                    m_PriceSprite.spriteName = "new/gem";
                }
                else if (type == MallCurrencyType.MallCurrencyType_Pt)
                {
                    m_PriceSprite.spriteName = "new/pt";
                }
                else if (type == MallCurrencyType.MallCurrencyType_Gold)
                {
                    m_PriceSprite.spriteName = "new/gold";
                }
            }
        }

        /// <summary>
        /// Used by rows for slots past the end of the list: hides the cell and releases its icon.
        /// </summary>
        public void HideUI()
        {
            cachedGameObject.SetActive(false);
            ClearData();
        }

        public void ClearData()
        {
            if (m_DressedUpImage != null)
            {
                m_DressedUpImage.Destroy();
                m_DressedUpImage = null;
                m_TxIcon.mainTexture = null;
            }
        }

        /// <summary>
        /// Compares the given data with the bound data using ==, so exactly the matching cell shows
        /// the selection frame.
        /// </summary>
        public void SelectUI(ClientDressupData data)
        {
            if (data == m_data)
            {
                m_Select.cachedGameObject.SetActive(true);
            }
            else
            {
                m_Select.cachedGameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The selection frame and the equipped marker are switched together, so an equipped entry
        /// looks the same as a selected one.
        /// </summary>
        public void SelectState(bool isSelect)
        {
            m_Select.cachedGameObject.SetActive(isSelect);
            m_EquipedSelect.cachedGameObject.SetActive(isSelect);
        }
        /// <summary>
        /// On re-enable, a cell whose item the player now holds at least once is switched to owned,
        /// so a purchase made while the cell was hidden still shows.
        /// </summary>
        void OnEnable()
        {
            if (m_data != null && CSingleton<ClientItem>.Singleton.GetItemAllCount(m_data.ItemID) > 0)
                SelectUnlock();
        }

        /// <summary>
        /// Needs m_data to be set, which InitUI does before calling this. Setting Have on the
        /// shared data object makes every reader of that object see the entry as owned.
        /// </summary>
        public void SelectUnlock()
        {
            if (!m_data.Have)
            {
                m_data.Have = true;
            }
            m_LockSprite.cachedGameObject.SetActive(false);
            m_LockLabel.cachedGameObject.SetActive(true);
            m_LockLabel.text = Localization.Get("[6CFFF6FF]已拥有[-]");
            if (m_PriceRoot != null)
            {
                m_PriceRoot.SetActive(false);
            }
        }
    }
}
