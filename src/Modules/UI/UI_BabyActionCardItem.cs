/*
 * One card in the baby action list. It shows the card's item name, icon, owned count or shop
 * price, and lock state, and it passes Use and Buy clicks to an IHandler. Reset(config, handler)
 * stores the card and handler, then calls the parameterless Reset. That parameterless Reset
 * rebuilds the display from current inventory, so it can also serve as a refresh callback after a
 * purchase.
 */
using UnityEngine;

using Modules.UI;
using Common;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class UI_BabyActionCardItem : UI_BaseWidget
    {
        /// <summary>
        /// Gets button clicks with the clicked card, so one handler can serve many cards.
        /// </summary>
        public interface IHandler
        {
            void OnClickUse(UI_BabyActionCardItem self);
            void OnClickBuy(UI_BabyActionCardItem self);
        }

        [SerializeField]
        UITextureEx bg;
        [SerializeField]
        UILabel m_labelName;
        [SerializeField]
        GameObject m_objFlagCanMove;
        [SerializeField]
        UITexture m_textureIcon;
        [SerializeField]
        UILabel m_labelCount;
        [SerializeField]
        GameObject m_btnUse;
        [SerializeField]
        GameObject m_btnBuy;
        [SerializeField]
        UILabel m_labelPrice;
        [SerializeField]
        UILabel m_lockdLabel;
        Item_t_animation_card m_config;
        MainImageAssetItem m_assetImage;
        IHandler m_handler;

        public Item_t_animation_card Config
        {
            get { return m_config; }
        }

        void Start()
        {
            UIEventListener.Get(m_btnUse).onClick = OnClickUse;
            UIEventListener.Get(m_btnBuy).onClick = OnClickBuy;
        }

        void OnClickUse(GameObject go)
        {
            // Clicks before Reset has supplied a handler are ignored.
            if (m_handler != null)
                m_handler.OnClickUse(this);
        }
        void OnClickBuy(GameObject go)
        {
            if (m_handler != null)
                m_handler.OnClickBuy(this);
        }

        public void Reset(Item_t_animation_card config, IHandler handler)
        {
            m_config = config;
            m_handler = handler;
            Reset();
        }

        /// <summary>
        /// Three states: a locked card shows only the lock label; an owned card (count &gt; 0)
        /// shows Use with "x&lt;count&gt;"; an unowned card shows Buy with the first mall price of
        /// the item.
        /// </summary>
        public void Reset()
        {
            ClientItemData itemData = ClientItemData.CreateItem(m_config.f_item);

            uint count = CSingleton<ClientItem>.Singleton.GetItemAllCount(m_config.f_item);
            bool hasCount = count != 0;

            //锁定
            if (Config_t_animation_card.IsLockedBabyAction(m_config))
            {
                m_lockdLabel.cachedGameObject.SetActive(true);
                m_btnUse.SetActive(false);
                m_btnBuy.SetActive(false);
                m_labelCount.gameObject.SetActive(false);
                m_labelPrice.gameObject.SetActive(false);
            }
            else
            {
                m_lockdLabel.cachedGameObject.SetActive(false);

                m_btnUse.SetActive(hasCount);
                m_btnBuy.SetActive(!hasCount);
                m_labelCount.gameObject.SetActive(hasCount);
                m_labelPrice.gameObject.SetActive(!hasCount);

                if (hasCount)
                {
                    m_labelCount.text = "x" + count;
                }
                else
                {
                    var goods = CSingleton<ClientMall>.Singleton.GetGoodsByID(m_config.f_item);
                    m_labelPrice.text = goods.FirstPrice.CurrentPrice.ToString();
                }
            }

            m_labelName.text = itemData.ConfigData.f_Name;

            // The move flag is shown only for cards whose animation type is ACT_ACTION.
            bool bFlagCanMove = m_config.f_anim_type == (int)EAnimCardType.ACT_ACTION;
            m_objFlagCanMove.SetActive(bFlagCanMove);

            var iconName = CSingleton<ClientItem>.Singleton.GetItemIconName(itemData.ConfigData);
            // Destroys the previous icon asset before loading the new one, so a reused card holds
            // at most one.
            if (m_assetImage != null)
            {
                m_assetImage.Destroy();
                m_assetImage = null;
            }
            var assetImage = new MainImageAssetItem("ItemIcon/", iconName);
            m_assetImage = assetImage;
            m_assetImage.Load(() =>
            {
                // If Reset runs again before this load finishes, m_assetImage points to a newer
                // asset, so the stale callback does not overwrite the icon.
                if (m_assetImage == assetImage)
                    m_textureIcon.mainTexture = assetImage.TexObject;
            });

            {
                // The background depends only on ownership: entry 0 of the item background list
                // when owned, entry 3 otherwise. The lock state does not affect it.
                if (hasCount)
                {
                    bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[0]);
                }
                else
                {
                    bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[3]);
                }
            }
        }
        void OnDestroy()
        {
            // Clears the texture before destroying the asset, so the widget keeps no reference to
            // it.
            if (m_assetImage != null)
            {
                m_textureIcon.mainTexture = null;
                m_assetImage.Destroy();
                m_assetImage = null;
            }
        }
    }
}
