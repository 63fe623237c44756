/*
 * One cell of the reward preview grid. It shows an item's name, validity text, icon, light-effect
 * tag and try-on marker, plus a lock label for dance group previews. Show creates the item from
 * its ID and loads the icon asynchronously. ClearTxIcon releases the previous icon before a new
 * load, on Hide and on destroy. Clicks on the cell go to the preview window's OnClickItem, and
 * clicks on the tips button open the item info window for the same item.
 */
using ClientData;
using UnityEngine;
using Common;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_CommonRewardPreviewCellCtrl : MonoBehaviour
    {
        [SerializeField] GameObject m_BtnTips = null;
        [SerializeField] UILabel m_LabelName = null;
        [SerializeField] UILabel m_Vaildity = null;
        [SerializeField] UITextureEx bg = null;
        [SerializeField] UITexture m_TxIcon = null;
        [SerializeField] GameObject m_LightTagObj = null;
        [SerializeField] GameObject  equipedRoot= null;
        [SerializeField] UILabel unLockFlagLbl = null;

        [SerializeField] private UISprite m_SpriteItemLabel;

        GameObject m_Obj;
        /// <summary>
        /// Caches the GameObject on first read and returns the cached value afterwards.
        /// </summary>
        public GameObject cachedGameObject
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
        ClientItemData m_Item = null;
        MainImageAssetItem m_IconElem = null;
        /// <summary>
        /// Copied from the window in Show. It keeps its previous value when Show receives a null
        /// window.
        /// </summary>
        private eCommonRewardPreview CurreCommonRewardPreviewType;

        void Awake()
        {
            UIEventListener.Get(cachedGameObject).onClick = OnClickSelf;
            UIEventListener.Get(m_BtnTips).onClick = OnClickTips;
        }

        public void Show(uint itemID, UI_CommonRewardPreviewWnd wnd)
        {
            // Each Show resets the background to entry 2 (unselected). SetIsSelected switches to
            // entry 1 for the selected item.
            bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[2]);
            m_Item = ClientItemData.CreateItem(itemID);
            // Equipment items get a different tips-button sprite from other items.
            if(m_Item.IsEquip())
            {
                m_BtnTips.GetComponent<UISprite>().spriteName = "new/btn_tips_new";
            }
            else
            {
                m_BtnTips.GetComponent<UISprite>().spriteName = "new/btn_tips";
            }
            m_LabelName.text = m_Item.ConfigData.f_Name;
            m_Vaildity.text = CommonFunc.GetMatureDaysStr(m_Item.MatureTimestamp);

            //加载道具图标
            ClearTxIcon();
            // The old icon is cleared just before this, so a reused cell holds only one icon
            // handle. The texture is set once the load callback runs.
            m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientData.ClientItem>.Singleton.GetItemIconName(m_Item.ConfigData), true);
            m_IconElem.Load(() =>
            {
                m_TxIcon.mainTexture = m_IconElem.TexObject;
            });
            if (0 != m_Item.ConfigData.f_LightEffect)
            {
                m_LightTagObj.SetActive(true);
            }
            else
            {
                m_LightTagObj.SetActive(false);
            }
            //显示服装是否装备
            if (m_SpriteItemLabel)
            {
                m_SpriteItemLabel.spriteName = "itemLevel_0";
            }
            // With a null window, the equip marker keeps its old state and the earlier preview
            // type stays in effect for the check below.
            if (null != wnd)
            {
                CurreCommonRewardPreviewType = wnd.CurreCommonRewardPreviewType;
                CheckClothEquiped(wnd);
            }
            unLockFlagLbl.cachedGameObject.SetActive(false);

            //舞团
            if (CurreCommonRewardPreviewType == eCommonRewardPreview.DanceGroup)
            {
                uint currGroupLevel = CSingleton<ClientData.ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_nTreeLv;
                uint unLockLevel = CSingleton<ClientData.ClientDanceRegiment>.Singleton.GetTreeRewardUnlockLevelById(itemID);
                // The lock label appears only when the unlock level is above the group's tree
                // level. For example, unlock 5 against tree level 3 shows the tip filled with "5",
                // while 3 against 3 keeps it hidden.
                if (unLockLevel > currGroupLevel)
                {
                    unLockFlagLbl.text = string.Format(Localization.Get("DanceGroup_UnlockTips"), unLockLevel.ToString());
                    unLockFlagLbl.cachedGameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// The item is cleared and the icon released even when the cell was already inactive.
        /// </summary>
        public void Hide()
        {
            if (cachedGameObject.activeSelf)
            {
                cachedGameObject.SetActive(false);
                m_Item = null;
            }

            ClearTxIcon();

            m_Item = null;
        }

        void OnDestroy()
        {
            ClearTxIcon();
        }

        /// <summary>
        /// Reads m_Item.ItemID, so it needs a cell that has been shown. The row calls it only on
        /// active cells.
        /// </summary>
        public void SetIsSelected(uint selectID)
        {
            if (selectID == m_Item.ItemID)
            {
                bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[1]);
            }
            else
            {
                bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[2]);
            }
        }

        public void CheckClothEquiped(UI_CommonRewardPreviewWnd wnd)
        {
            // A hidden cell's item was cleared by Hide, so this returns without touching the
            // marker.
            if (null == m_Item)
            {
                return;
            }
            if (wnd.IsTryOnByItem(m_Item))
            {
                equipedRoot.SetActive(true);
            }
            else
            {
                equipedRoot.SetActive(false);
            }
        }

        void ClearTxIcon()
        {
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_TxIcon.mainTexture = null;
            }
        }

        void OnClickSelf(GameObject go)
        {
            // The window is looked up through UIManager here instead of using the one passed to
            // Show.
            UI_CommonRewardPreviewWnd wnd = UIManager.GetUIWnd(UIFlag.ui_common_reward_preview) as UI_CommonRewardPreviewWnd;
            wnd.OnClickItem(m_Item);
        }

        void OnClickTips(GameObject go)
        {
            // Passes the preview window's flag and this cell's item along with the info window
            // flag.
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_common_reward_preview, m_Item);
        }
    }
}
