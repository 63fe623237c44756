/*
 * Shows one fishing-bait entry as a list cell and passes its buy and equip button clicks to an
 * owner through IHandler. The owner creates a cell with Instantiate, then calls InitUI with itself
 * as handler plus the bait and item config rows. InitUI fills the name and reloads the icon. It
 * then switches the cell between an owned layout and an unowned layout, based on how many of the
 * item the player holds. InitUI always ends with the cell unselected, so the owner calls
 * Reset(true) to mark the equipped bait.
 */
using Common;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// UI_Cell_FishingBait
    /// ui_catch wnd 类
    /// </summary>
    public class UI_Cell_FishingBait : UI_BaseWidget
    {
        #region Inspecter

        [SerializeField] private UISprite m_SpriteBg;
        [SerializeField] private UISprite m_SpriteEquip;
        [SerializeField] private UITexture m_TxIcon;
        [SerializeField] private UILabel m_LabelCount;
        [SerializeField] private GameObject m_BtnEquip;
        [SerializeField] private UILabel m_LabEquip;
        [SerializeField] private GameObject m_BtnBuy;
        [SerializeField] private GameObject m_ObjLock;
        [SerializeField] private UILabel m_LabelRes;
        [SerializeField] private UILabel m_LabelName;

        #endregion

        private GameObject m_Obj;
        private IHandler m_handler;
        private MainImageAssetItem m_ImageItem;
        /// <summary>
        /// Implemented by the owning window; the cell passes itself so the owner can read
        /// FishingBait to know which bait was clicked.
        /// </summary>
        public interface IHandler
        {
            void OnClickBuy(UI_Cell_FishingBait w);
            void OnClickEquip(UI_Cell_FishingBait w);
        }

        private Item_t_fishing_bait m_FishingBait;

        public Item_t_fishing_bait FishingBait
        {
            get { return m_FishingBait; }
        }

        public GameObject cachedGameObject
        {
            get
            {
                if (null == m_Obj)
                {
                    m_Obj = base.gameObject;
                }
                return m_Obj;
            }
        }

        /// <summary>
        /// Click listeners are bound once here, so the same cell can be set up again with InitUI
        /// without stacking handlers.
        /// </summary>
        void Awake()
        {
            UIEventListener.Get(m_BtnEquip).onClick = OnEquipClick;
            UIEventListener.Get(m_BtnBuy).onClick = OnBuyClick;
            UIEventListener.Get(cachedGameObject).onClick = OnSelfClick;
        }

        public UI_Cell_FishingBait Instantiate(Transform parent)
        {
            return Instantiate<UI_Cell_FishingBait>(parent);
        }

        public void InitUI(IHandler handler, Item_t_fishing_bait m_FishingBaitConfig, Item_t_item m_itemConfig)
        {
            m_handler = handler;
            m_FishingBait = m_FishingBaitConfig;
            m_LabelName.text = m_itemConfig.f_Name;

            // ClearTx runs first and nulls m_ImageItem, so the check below always passes and a new
            // icon loader replaces any previous one when a cell is reused.
            ClearTx();
            
            if (m_ImageItem == null)
            {
                m_ImageItem = new MainImageAssetItem("ItemIcon/", m_itemConfig.f_IconName, true, false);
                
                m_ImageItem.Load(() =>
                {
                    m_TxIcon.mainTexture = m_ImageItem.TexObject;
                });
            }

            // Count across all of the player's stacks; for example 3 gives the purple background,
            // the label "x3" and the equip button, while 0 falls to the grey, unowned layout.
            uint count = CSingleton<ClientItem>.Singleton.GetItemAllCount(m_itemConfig.f_ItemID);
            if (count != 0)
            {
                m_SpriteBg.spriteName = "item_purple";
                m_LabelCount.text = string.Format("x{0}", count);
                m_LabelCount.cachedGameObject.SetActive(true);
                m_BtnBuy.SetActive(false);
                m_ObjLock.SetActive(false);
                m_BtnEquip.SetActive(true);
            }
            else
            {
                m_LabelCount.cachedGameObject.SetActive(false);
                m_BtnEquip.SetActive(false);
                m_SpriteBg.spriteName = "item_grey";
                // The bait counts as unlocked when the mall has goods for the same item ID;
                // otherwise the lock overlay is shown.
                bool isUnlock = CSingleton<ClientMall>.Singleton.GetGoodsByID(m_itemConfig.f_ItemID) != null;
                m_BtnBuy.SetActive(false);
                m_ObjLock.SetActive(!isUnlock);
                m_LabelRes.text = m_itemConfig.f_Description;
            }

            Reset(false);
        }

        public void ClearTx()
        {
            if (m_ImageItem != null)
            {
                m_ImageItem.Destroy();
                m_ImageItem = null;
                m_TxIcon.mainTexture = null;
            }
        }

        void OnSelfClick(GameObject go)
        {

        }

        void OnBuyClick(GameObject go)
        {
            if (m_handler != null)
            {
                m_handler.OnClickBuy(this);
            }
        }

        void OnEquipClick(GameObject go)
        {
            if (m_handler != null)
            {
                m_handler.OnClickEquip(this);
            }
        }

        /// <summary>
        /// Toggles the equipped marker and switches the button text between the localised unequip
        /// and equip strings.
        /// </summary>
        public void Reset(bool selected)
        {
            m_SpriteEquip.cachedGameObject.SetActive(selected);
            m_LabEquip.text = selected ? Localization.Get("取消装备") : Localization.Get("装备");
        }
    }
}
