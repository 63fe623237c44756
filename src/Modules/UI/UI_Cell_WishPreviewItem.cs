/*
 * Renders one reward in the wishing well preview grid. Show sets the tips sprite, name, validity
 * and icon. It also shows a guarantee label for permanent rewards that appear in the pool's lucky
 * draw table for the player's sex. The cell keeps the owning UI_WishingWellPreview, and clicks and
 * selection go back to it. A cell counts as selected only when it holds the same item instance as
 * the window's selection.
 */
using System.Collections.Generic;
using ClientData;
using Common;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_WishPreviewItem : MonoBehaviour
    {
        [SerializeField] GameObject m_BtnTips;
        [SerializeField] UILabel m_LabelName;
        [SerializeField] UILabel m_Vaildity;

        [SerializeField] UITextureEx bg;
        [SerializeField] UISprite m_SpriteItemLabel;
        [SerializeField] UITexture m_TxIcon;

        [SerializeField] GameObject m_LightTagObj;

        [SerializeField] GameObject equipedRoot;

        [SerializeField] GameObject tagFlight;
        [SerializeField] UILabel m_lblGuarantee;     //保底次数标签

        
        /// <summary>
        /// Set on each Show, and OnClickSelf forwards clicks to it.
        /// </summary>
        UI_WishingWellPreview m_wnd;
        GameObject m_Obj;
        ClientItemData m_Item;
        MainImageAssetItem m_IconElem;

        public GameObject cachedGameObject
        {
            get
            {
                if (null == m_Obj)
                {
                    m_Obj = gameObject;
                }
                return m_Obj;
            }
        }

        void Awake()
        {
            UIEventListener.Get(cachedGameObject).onClick = OnClickSelf;
            UIEventListener.Get(m_BtnTips).onClick = OnClickTips;
        }

        public void Show(ClientItemData rewardItem, bool isOutOfPrint, UI_WishingWellPreview wnd)
        {
            if (rewardItem.IsEquip())
            {
                m_BtnTips.GetComponent<UISprite>().spriteName = "new/btn_tips_new";
            }
            else
            {
                m_BtnTips.GetComponent<UISprite>().spriteName = "new/btn_tips";
            }

            cachedGameObject.SetActive(true);
            m_Item = rewardItem;
            m_LabelName.text = m_Item.ConfigData.f_Name;
            m_Vaildity.text = CommonFunc.GetMatureDaysStr(rewardItem.MatureTimestamp);
            // Releases any earlier icon loader before creating a new one for this reward.
            ClearTxIcon();
            m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(m_Item.ConfigData));
            m_IconElem.Load(() => { m_TxIcon.mainTexture = m_IconElem.TexObject; });

            if (0 != m_Item.ConfigData.f_LightEffect)
            {
                m_LightTagObj.SetActive(true);
            }
            else
            {
                m_LightTagObj.SetActive(false);
            }

            if (m_SpriteItemLabel)
            {
                m_SpriteItemLabel.spriteName = "itemLevel_0";
            }

            m_wnd = wnd;

            
            // 检测保底数值
            m_lblGuarantee.gameObject.SetActive(false);

            // The pool config is fetched by the window's current theme. If it is missing, the
            // guarantee label stays hidden.
            Item_t_wish_pool poolInfo = Config_t_wish_pool.Singleton.GetConfig(m_wnd.ThemeID);

            if (poolInfo != null)
            {
                // Maps item ID to the count shown as the guarantee label's denominator, chosen by
                // the role's sex.
                Dictionary<uint, uint> dic =
                    poolInfo.GetLuckyDrawRewardDic(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex);

                // Only rewards with MatureTimestamp <= 0 that are listed in the table get the
                // label. For example, a WishCount of 37 and a table entry of 100 render 37/100.
                if (rewardItem.MatureTimestamp <= 0 && dic.ContainsKey(rewardItem.ItemID))
                {
                    m_lblGuarantee.gameObject.SetActive(true);

                    uint wishCount = m_wnd.WishCount;

                    m_lblGuarantee.text = string.Format(Localization.Get("[41487E]保底: [bb5511]{0}[-]/{1} 次[-]"), wishCount, dic[rewardItem.ItemID]);
                }
            }

            tagFlight.SetActive(CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_Flight) &&
                                Config_t_activateflying.Singleton.IsFlightItem(m_Item.ItemID));

            CheckClothEquiped(wnd);
            // Applies the window's current selection so the background is right on first display.
            SetIsSelected(wnd.m_NowSelectedItem);
        }

        public void Hide()
        {
            // Deactivates only when active, but the icon loader is always released and the item
            // cleared, which makes CheckClothEquiped do nothing.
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

        public void SetIsSelected(ClientItemData selectedItem)
        {
            // This is a reference comparison, so the selected item must be the same ClientItemData
            // instance passed to Show, not merely the same item ID.
            if (selectedItem == m_Item)
            {
                bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[1]);
            }
            else
            {
                bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[2]);
            }
        }

        public void CheckClothEquiped(UI_WishingWellPreview wnd)
        {
            if (m_Item == null) return;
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
            m_wnd.OnClickItem(m_Item);
        }

        void OnClickTips(GameObject go)
        {
            // Opens the item info window with the wishing well flag and this cell's item.
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_wishingwell, m_Item);
        }
    }
}
