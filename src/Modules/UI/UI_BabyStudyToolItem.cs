/*
 * Shows one speed-up item row: its name, its icon and the minutes it speeds up, plus either the
 * owned count with a use button or the price with a buy button. The owner calls Reset with an item
 * config and a handler, and clicks on either button are passed to that handler. The parameterless
 * Reset redraws the row from the stored config. OnDestroy releases the loaded icon asset.
 */
using Common;
using Common.Messenger;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 宝宝提速道具单元格
    /// </summary>
    public class UI_BabyStudyToolItem : UI_BaseWidget
    {
        [SerializeField] private UITextureEx bg;
        [SerializeField] private UILabel m_labelName;
        [SerializeField] private UITexture m_textureIcon;
        [SerializeField] private UILabel m_labelCount;
        [SerializeField] private GameObject m_btnUse;
        [SerializeField] private GameObject m_btnBuy;
        [SerializeField] private UILabel m_labelPrice;
        [SerializeField] private UILabel m_labelDes;
        [SerializeField] private UISprite m_priceIcon;

        private Item_t_item m_config;
        private MainImageAssetItem m_assetImage;
        /// <summary>
        /// May be null, in which case clicks are ignored.
        /// </summary>
        private IHandler m_handler;

        public interface IHandler
        {
            void OnClickUse(UI_BabyStudyToolItem self);
            void OnClickBuy(UI_BabyStudyToolItem self);
        }

        public Item_t_item Config
        {
            get { return m_config; }
        }

        private void Start()
        {
            UIEventListener.Get(m_btnUse).onClick = OnClickUse;
            UIEventListener.Get(m_btnBuy).onClick = OnClickBuy;
        }

        private void OnClickUse(UnityEngine.GameObject go)
        {
            if (m_handler != null)
            {
                m_handler.OnClickUse(this);
            }
        }

        private void OnClickBuy(UnityEngine.GameObject go)
        {
            if (m_handler != null)
            {
                m_handler.OnClickBuy(this);
            }
        }

        public void Reset(Item_t_item config, IHandler handler)
        {
            m_config = config;
            m_handler = handler;
            Reset();
        }

        /// <summary>
        /// Requires a prior Reset(config, handler), because m_config is read here.
        /// </summary>
        public void Reset()
        {
            var instance = ClientItemData.CreateItem(m_config.f_ItemID);
            uint count = CSingleton<ClientItem>.Singleton.GetItemAllCount(m_config.f_ItemID);
            // The owned count decides the layout: any count above zero shows the use button and
            // the count, and zero shows the buy button and the price.
            var hasObj = count != 0;

            m_btnUse.SetActive(hasObj);
            m_btnBuy.SetActive(!hasObj);
            m_labelCount.gameObject.SetActive(hasObj);
            m_labelPrice.gameObject.SetActive(!hasObj);

            if (hasObj)
            {
                m_labelCount.text = "x" + count;
            }
            else
            {
                uint price;
                string spName;
                GameHelper.TryGetPrice(m_config.f_ItemID, out price, out spName);
                m_labelPrice.text = price.ToString();
                m_priceIcon.spriteName = spName;
            }

            m_labelName.text = instance.ConfigData.f_Name;

            string iconName = CSingleton<ClientItem>.Singleton.GetItemIconName(instance.ConfigData);
            m_assetImage = new MainImageAssetItem("ItemIcon/", iconName, true, false);
            m_assetImage.Load(() =>
            {
                m_textureIcon.mainTexture = m_assetImage.TexObject;
            });

            var second = m_config.f_Assignment;
            // f_Assignment is divided by 60 with integer division; for example, 1800 shows 30
            // minutes and 90 shows 1.
            m_labelDes.text = string.Format(Localization.Get("加速{0}分钟"), second/60);
            // 有道具
            if (hasObj)
            {
                bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[0]);
            }
            // 没有道具
            else
            {
                bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[3]);
            }
        }

        private void OnDestroy()
        {
            // Clears the texture before destroying the asset, so the widget holds no reference to
            // it.
            if(m_assetImage != null)
            {
                m_textureIcon.mainTexture = null;
                m_assetImage.Destroy();
                m_assetImage = null;
            }
        }
    }
}
