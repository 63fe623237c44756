/*
 * Displays one beautify card item and forwards its clicks to an IHandler set in Init. The setting
 * type is looked up from the card config and used for every unlock, in-use and purchase call. A
 * card listed by some VIP row is unlocked by the player's current VIP level. Any other card is
 * unlocked by purchase, offered for sale with a price when its description is empty, or shown
 * locked with its description. Unlocked cards show Use or Stop depending on whether the card is in
 * use. The icon asset lives from Init to OnDestroy.
 */
using System;
using UnityEngine;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_DecorateCard : UI_BaseWidget
    {
        public interface IHandler
        {
            void OnClick(UI_DecorateCard w);
            void Use(UI_DecorateCard w);
            void Cancel(UI_DecorateCard w);
            void Buy(UI_DecorateCard w);
        }

        [SerializeField]
        UITextureEx m_bg;
        [SerializeField]
        UILabel m_labelName;
        [SerializeField]
        UITexture m_textureIcon;
        [SerializeField]
        GameObject m_objUnlocked;
        [SerializeField]
        GameObject m_buttonUse;
        [SerializeField]
        GameObject m_buttonStop;
        [SerializeField]
        GameObject m_objSelected;
        [SerializeField]
        GameObject m_objLocked;
        [SerializeField]
        UILabel m_labelUnlockVIP;

        //*****************新购买代码规划******************
        [SerializeField]
        GameObject m_priceObj;
        [SerializeField]
        UISprite m_priceSprite;
        [SerializeField]
        UILabel m_priceLabel;
        [SerializeField]
        GameObject m_buyBtn;
        IHandler m_handler;
        Item_t_beautify_card m_config;
        Common.MainImageAssetItem m_asset;

        public Item_t_beautify_card Config { get { return m_config; } }
        /// <summary>
        /// Set in Init from Config_t_beautify_card. It stays at its default value until Init runs,
        /// and the unlock, use and buy calls all depend on it.
        /// </summary>
        public EBeautifySetting type;
        /// <summary>
        /// Returns the first VIP row, in table order, whose comma-separated card list contains this
        /// card's index, or null when no row lists it.
        /// </summary>
        static Item_t_vip GetUnlockedVip(Item_t_beautify_card config)
        {
            for (int i = 0; i < Config_t_vip.Singleton.Array.Length; i++)
            {
                var item = Config_t_vip.Singleton.Array[i];
                if (!string.IsNullOrEmpty(item.f_Beautify_Card))
                {
                    if (Array.FindIndex(GameHelper.ParseUIntArray(item.f_Beautify_Card), (uint a) => { return a == config.f_Index; }) > -1)
                    {
                        return item;
                    }
                }                       
            }
            return null;
        }

        /// <summary>
        /// Checks only the player's current VIP config, so a card listed by a higher VIP row stays
        /// locked until ClientVIP holds that row.
        /// </summary>
        static bool IsVipUnlocked(Item_t_beautify_card config)
        {
            var str = CSingleton<ClientData.ClientVIP>.Singleton.Config.f_Beautify_Card;
            if (string.IsNullOrEmpty(str))
                return false;

            return Array.FindIndex(GameHelper.ParseUIntArray(str), (uint a) => { return a == config.f_Index; }) > -1;
        }

        public UI_DecorateCard Instantiate(Transform parent)
        {
            return Instantiate<UI_DecorateCard>(parent);
        }

        void Awake()
        {
            m_bg.SetMainTexture("CommonTex/", "ItemBG_7");
            UIEventListener.Get(gameObject).onClick = OnClickObj;
            UIEventListener.Get(m_buttonUse).onClick = OnClickButtonUse;
            UIEventListener.Get(m_buttonStop).onClick = OnClickButtonStop;
            UIEventListener.Get(m_buyBtn).onClick = OnClickButtonBuy;
        }

        void OnClickButtonStop(GameObject go)
        {
            if (m_handler != null)
            {
                m_handler.Cancel(this);
            }
        }

        void OnClickButtonUse(GameObject go)
        {
            if (m_handler != null)
            {
                m_handler.Use(this);
            }
        }

        void OnClickObj(GameObject obj)
        {
            if (m_handler != null)
            {
                m_handler.OnClick(this);
            }
        }

        void OnClickButtonBuy(GameObject obj)
        {
            if (m_handler != null)
            {
                m_handler.Buy(this);
            }
        }

        /// <summary>
        /// Must run before any click is handled, because the handlers and the unlock checks read
        /// m_handler, m_config and type.
        /// </summary>
        public void Init(Item_t_beautify_card config, IHandler handler)
        {
            m_config = config;
            m_handler = handler;

            // Determines which beautify setting this card belongs to; later calls pass it to
            // ClientPlayer.
            type = Config_t_beautify_card.Singleton.GetType(config);
            
            m_asset = new Common.MainImageAssetItem("Beautify/Icon", config.f_Icon);
            m_asset.Load(() => { m_textureIcon.mainTexture = m_asset.TexObject; });
            m_labelName.text = config.f_Name;
            m_objLocked.SetActive(true);
            m_objUnlocked.SetActive(false);
            // The price block starts hidden and is shown only on the purchasable branch.
            m_priceObj.SetActive(false);

            bool hasVIPUnlockConfig = GetUnlockedVip(m_config) != null;
            // A card no VIP row lists can only be unlocked by purchase.
            if (!hasVIPUnlockConfig)
            {
                //***********不能被VIP解锁的部分*******************
                if (CSingleton<ClientData.ClientPlayer>.Singleton.isUnlock(type, config.f_Index))
                {
                    //已购买解锁
                    InitUnlockIsUsed();
                }
                else
                {
                    // An empty description means the card can be bought: the lock is hidden and
                    // the price shown.
                    if (string.IsNullOrEmpty(m_config.f_Desc))
                    {
                        //可以用钱购买
                        m_priceObj.SetActive(true);
                        m_objLocked.SetActive(false);
                        // Price is "currency,amount". For example "3,500" sets the label to "500"
                        // and the sprite to the gold icon. Anything with fewer than two parts
                        // leaves the price block as the prefab set it.
                        string[] arrprice = m_config.f_Price.Split(',');
                        if(arrprice.Length > 1)
                        {
                            m_priceLabel.text = arrprice[1];
                            if (arrprice[0].Equals("1"))
                            {
                                m_priceSprite.spriteName = "new/gem";
                            }
                            else if (arrprice[0].Equals("2"))
                            {
                                m_priceSprite.spriteName = "new/pt";
                            }
                            else if (arrprice[0].Equals("3"))
                            {
                                m_priceSprite.spriteName = "new/gold";
                            }
                        }
                        
                    }
                    else
                    {
                        //显示Vip解锁文案
                        m_labelUnlockVIP.text = m_config.f_Desc;
                    }
                }
            }
            else
            {
                // Listed by a VIP row: the card unlocks only when the player's current VIP config
                // lists its index.
                if (IsVipUnlocked(config))
                {
                    //VIP已经解锁
                    InitUnlockIsUsed();
                }
                else
                {
                    // 显示Vip解锁文案
                    m_labelUnlockVIP.text = GetVipUnlockString();
                }
            }
           

        }

        /// <summary>
        /// Shows Stop when ClientPlayer reports the card in use for its type, and Use otherwise.
        /// </summary>
        void InitUnlockIsUsed()
        {
            m_objLocked.SetActive(false);
            m_objUnlocked.SetActive(true);

            bool using2 = CSingleton<ClientData.ClientPlayer>.Singleton.isUsed(type, m_config.f_Index);
            m_buttonStop.SetActive(using2);
            m_buttonUse.SetActive(!using2);
        }

        /// <summary>
        /// Falls back to a never-unlock text when no VIP row lists the card; otherwise it formats
        /// the first matching row's VIP level.
        /// </summary>
        string GetVipUnlockString()
        {
            var item = GetUnlockedVip(m_config);
            if (item == null)
            {
                return Localization.Get("永不解锁");
            }

            return string.Format(Localization.Get("VIP{0}解锁"), item.f_VIP);
        }

        public void Reset(bool selected)
        {
            m_objSelected.SetActive(selected);
        }

        /// <summary>
        /// Updates selection and button state directly, without querying ClientPlayer.
        /// </summary>
        public void Reset(bool selected, bool isUsing)
        {
            Reset(selected);
            m_buttonUse.SetActive(!isUsing);
            m_buttonStop.SetActive(isUsing);
        }

        /// <summary>
        /// Switches the card to the unlocked view after a purchase, hiding the price and showing
        /// only Use.
        /// </summary>
        public void Unlock()
        {
            m_priceObj.SetActive(false);

            m_objLocked.SetActive(false);
            m_objUnlocked.SetActive(true);
            m_buttonUse.SetActive(true);
        }

        /// <summary>
        /// Only sends the request; the view changes when the owner calls Unlock or Init.
        /// </summary>
        public void Buy()
        {

            CSingleton<ClientData.ClientPlayer>.Singleton.BuyDecorate(type, m_config.f_Index);
        }

        void OnDestroy()
        {
            if (m_asset != null)
            {
                m_asset.Destroy();
                m_asset = null;
            }
        }
    }
}
