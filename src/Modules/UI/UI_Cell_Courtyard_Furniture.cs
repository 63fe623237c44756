/*
 * Builds one cell of the courtyard furniture list and handles its clicks and drags. InitInfo fills
 * the cell from a furniture config row, the home level, the bag count and three flags, and then
 * shows the cell. It also stores the item id and the buy permission that the handlers read later,
 * so clicks carry the right item only after InitInfo has run. A background click or an upward drag
 * broadcasts the item id. Buy opens the purchase window only when buying is allowed, and tips
 * opens the item info window.
 */
using System;
using ClientData;
using Common;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_Courtyard_Furniture : MonoBehaviour
    {
        #region 属性

        [SerializeField]
        private UITextureEx m_SpriteBg = null;

        [SerializeField]
        private UITextureEx m_TxIcon = null;

        [SerializeField]
        private UITextureEx m_SpriteIcon = null;

        [SerializeField]
        private UILabel m_ItemName = null;

        [SerializeField]
        private GameObject m_ObjPrice = null;
        
        [SerializeField]
        private UILabel m_ItemPrice = null;

        [SerializeField]
        private UISprite m_BtnBuy = null;

        [SerializeField]
        private UILabel m_LblBuy = null;

        [SerializeField]
        private UISprite m_BtnLock = null;

        [SerializeField]
        private UILabel m_LblCount = null;

        [SerializeField]
        private GameObject m_Limit = null;

        [SerializeField]
        private GameObject m_BtnTips = null;

        [SerializeField]
        private GameObject m_Cost = null;

        [SerializeField]
        private GameObject m_UseSprite = null;

        /// <summary>
        /// Set by InitInfo and sent with every broadcast, the buy request and the tips lookup.
        /// </summary>
        private uint m_ItemId;
        /// <summary>
        /// True only when limit and can are true and isDefault is false, as computed in InitInfo;
        /// OnClickBuy checks it.
        /// </summary>
        private bool m_CanBuy;
        #endregion

        /// <summary>
        /// The background sprite carries the click as well as both drag events, so dragging and
        /// tapping share one target.
        /// </summary>
        private void Start()
        {
            UIEventListener.Get(m_SpriteBg.gameObject).onClick = OnClickBg;
            UIEventListener.Get(m_BtnBuy.gameObject).onClick = OnClickBuy;

            UIEventListener.Get(m_BtnTips).onClick = onClickTips;

            UIEventListener.Get(m_SpriteBg.gameObject).onDragStart = OnDragStartBg;
            UIEventListener.Get(m_SpriteBg.gameObject).onDragOut = OnDragOutBg;
        }

        private void OnClickBg(GameObject go)
        {
            Common.Messenger.Messenger<uint>.Broadcast("str_OnFurnitureItemClick", m_ItemId);
        }


        /// <summary>
        /// Screen position recorded at drag start, the reference point for the drag-out direction.
        /// </summary>
        Vector3 m_MouseStartPos;
        private void OnDragOutBg(GameObject go)
        {
            Vector3 dir = Input.mousePosition - m_MouseStartPos;
            dir = dir.normalized;
            // The normalized drag must point mostly upward. A move of (10, 100) gives y ≈ 0.995
            // and broadcasts; a move of (100, 100) gives y ≈ 0.707 and does nothing.
            if(dir.y > 0.8f)
            {                
                Common.Messenger.Messenger<uint>.Broadcast("str_OnFurnitureItemDragOut", m_ItemId);
            }
        }

        private void OnDragStartBg(GameObject go)
        {
            m_MouseStartPos = Input.mousePosition;
        }

        private void OnClickBuy(GameObject go)
        {
            // When buying is not allowed the button is only darkened, so a click on it silently
            // does nothing.
            if (m_CanBuy)
            {
                CourtyBuyHelp temp = new CourtyBuyHelp();
                temp.itemID = m_ItemId;
                temp.itemType = EHomeItemType.EHomeItemType_Furn;
                UI_Courtyard_BuyItemWnd.Create(temp);
            }
        }

        public void InitInfo(Item_t_home_furniture furniture, byte lv,int bagCount,bool limit,bool can,bool isDefault)
        {
            m_ItemId = furniture.f_ItemID;
            m_LblCount.text = string.Format("x{0}", bagCount);
            m_Cost.SetActive(bagCount > 0);

            // Level-locked means the item has a nonzero unlock level that the home has not
            // reached: unlock 3 with lv 2 is locked, and unlock 0 is never locked.
            bool bAbleLevel = furniture.f_HomeLevelOfUnlock != 0 && lv < furniture.f_HomeLevelOfUnlock;
            m_SpriteBg.SetMainTexture("CommonTex", bagCount > 0 ? "bg_item_blue" : "bg_item");
            // Owned copies always display normally, even while the item is still level-locked.
            bool bNormal = !bAbleLevel || bagCount > 0;
            m_SpriteBg.color = bNormal ? Color.white : Color.black;
            m_TxIcon.color = bNormal ? Color.white : Color.black;
            // The lock and buy buttons appear only when none are in the bag, and only one of them
            // appears at a time.
            m_BtnLock.gameObject.SetActive(bAbleLevel && bagCount== 0);
            m_BtnBuy.gameObject.SetActive(!bAbleLevel && bagCount== 0);
            m_CanBuy = limit && !isDefault && can;
            // The buy button is tinted only when it can be visible; a level-locked cell keeps its
            // old tint.
            if(!bAbleLevel)
            {
                m_BtnBuy.color = m_CanBuy ? Color.white : Color.black;
                m_LblBuy.effectStyle = m_CanBuy ? UILabel.Effect.Outline8 : UILabel.Effect.None;
            }
            m_UseSprite.SetActive(bagCount > 0);
            // The limit marker shows when limit is false, except for default items.
            m_Limit.SetActive(!limit && !isDefault);
            Item_t_item configItem = Config_t_item.Singleton.GetConfig(furniture.f_ItemID);
            string strIcon = CSingleton<ClientItem>.Singleton.GetItemIconName(configItem);
            m_TxIcon.SetMainTexture("ItemIcon/", strIcon);
            m_ItemName.text = configItem.f_Name;
            m_ItemName.effectStyle = bNormal ? UILabel.Effect.Outline8 : UILabel.Effect.None;
            m_ObjPrice.SetActive(limit && !isDefault && !string.IsNullOrEmpty(furniture.f_Price));
            if (!string.IsNullOrEmpty(furniture.f_Price))
            {
                // f_Price is read as "itemId,amount". The id must parse as a ushort (0–65535), and
                // the amount is shown as text without parsing. With an empty price the icon and
                // text keep their previous values, and only the price object is hidden.
                string[] costItem = furniture.f_Price.Split(',');
                uint itemID = ushort.Parse(costItem[0]);
                Item_t_item configItemPrice = Config_t_item.Singleton.GetConfig(itemID);
                string strIconPrice = CSingleton<ClientItem>.Singleton.GetItemIconName(configItemPrice);
                m_SpriteIcon.SetMainTexture("ItemIcon/", strIconPrice);               
                m_ItemPrice.text = costItem[1];
            }
            base.gameObject.SetActive(true);
        }

        public void Hide()
        {
            base.gameObject.SetActive(false);
        }

        private void onClickTips(GameObject go)
        {
            // If no item data can be created for the id, the tips click is ignored.
            ClientData.ClientItemData clientItemData = ClientItemData.CreateItem(m_ItemId);
            if (clientItemData == null)
            {
                return;
            }

            clientItemData.SetIsShowCount(false);
            UI_ItemInfoWnd.Create(clientItemData);
        }
    }
}
