/*
 * Displays one chat bubble as a card and forwards its clicks to an IHandler that the owner passes
 * to Init. Init sorts the bubble into one of several states. A bubble that some VIP row lists is
 * unlocked by the player's current VIP level. Any other bubble is unlocked by purchase, offered
 * for sale when it has no description, or shown locked with its description text. Unlocked cards
 * show either the Use button or the Stop button, depending on whether the bubble is in use. The
 * icon asset is created in Init and destroyed in OnDestroy.
 */
using System;
using UnityEngine;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_ChatBubbleCard : UI_BaseWidget
    {
        /// <summary>
        /// The card itself applies no game logic for clicks; the owner decides what click, use,
        /// cancel and buy mean.
        /// </summary>
        public interface IHandler
        {
            void OnClick(UI_ChatBubbleCard w);
            void Use(UI_ChatBubbleCard w);
            void Cancel(UI_ChatBubbleCard w);
            void Buy(UI_ChatBubbleCard w);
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

        //*****************气泡新购买代码规划******************
        [SerializeField]
        GameObject m_priceObj;
        [SerializeField]
        UISprite m_priceSprite;
        [SerializeField]
        UILabel m_priceLabel;
        [SerializeField]
        GameObject m_buyBtn;
        [SerializeField]
        GameObject m_infoBtn;
        [SerializeField]
        UILabel m_goMall;
        IHandler m_handler;
        Item_t_beautify_bubble m_config;
        Common.MainImageAssetItem m_asset;

        public Item_t_beautify_bubble Config { get { return m_config; } }
        /// <summary>
        /// Set only by Init when the bubble is found unlocked; the info window receives it as 1 or
        /// 0.
        /// </summary>
        private bool m_hasGet = false;
        /// <summary>
        /// Scans the VIP table in array order and returns the first row whose comma-separated
        /// bubble list contains this bubble's index. It returns null when no row lists it.
        /// </summary>
        static Item_t_vip GetUnlockedVip(Item_t_beautify_bubble config)
        {
            for (int i = 0; i < Config_t_vip.Singleton.Array.Length; i++)
            {
                var item = Config_t_vip.Singleton.Array[i];
                var str = item.f_Beautify_Bubble;
                if (!string.IsNullOrEmpty(str))
                {
                    if (Array.FindIndex(GameHelper.ParseUIntArray(str), (uint a) => { return a == config.f_Index; }) > -1)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Checks only the player's current VIP config, not every level, so the result depends on
        /// which VIP row ClientVIP holds.
        /// </summary>
        static bool IsVipUnlocked(Item_t_beautify_bubble config)
        {
            var str = CSingleton<ClientData.ClientVIP>.Singleton.Config.f_Beautify_Bubble;
            if (string.IsNullOrEmpty(str))
                return false;

            return Array.FindIndex(GameHelper.ParseUIntArray(str), (uint a) => { return a == config.f_Index; }) > -1;
        }

        public UI_ChatBubbleCard Instantiate(Transform parent)
        {
            return Instantiate<UI_ChatBubbleCard>(parent);
        }

        void Awake()
        {
            m_bg.SetMainTexture("CommonTex/", "ItemBG_7");
            // Clicking anywhere on the card selects it; the buttons have their own listeners.
            UIEventListener.Get(gameObject).onClick = OnClickObj;
            UIEventListener.Get(m_buttonUse).onClick = OnClickButtonUse;
            UIEventListener.Get(m_buttonStop).onClick = OnClickButtonStop;
            UIEventListener.Get(m_buyBtn).onClick = OnClickButtonBuy;
            UIEventListener.Get(m_infoBtn).onClick = OnClickButtonInfo;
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

        void OnClickButtonInfo(GameObject go)
        {
            // Opens the info window directly, without going through the handler.
            UI_BubbleInfoWnd.Create(m_config, m_hasGet?1:0);
        }

        /// <summary>
        /// Must be called after instantiation and before clicks matter, because every click handler
        /// depends on m_handler and m_config.
        /// </summary>
        public void Init(Item_t_beautify_bubble config, IHandler handler)
        {
            m_config = config;
            m_handler = handler;
            m_asset = new Common.MainImageAssetItem("Beautify/Icon", config.f_Icon);
            m_asset.Load(() => { m_textureIcon.mainTexture = m_asset.TexObject; });
            m_labelName.text = config.f_Name;
            // Starts from the locked view; the branches below switch to the unlocked, for-sale or
            // VIP-text view.
            m_objLocked.SetActive(true);
            m_objUnlocked.SetActive(false);
            m_goMall.gameObject.SetActive(false);

            //*********气泡新购买代码规划*****************
            bool hasVIPUnlockConfig = GetUnlockedVip(m_config) != null;
            if (!hasVIPUnlockConfig)
            {
                //***********不能被VIP解锁的部分*******************
                if (CSingleton<ClientData.ClientPlayer>.Singleton.isUnlock(EBeautifySetting.ChatBubble, config.f_Index))
                {
                    //气泡已购买解锁
                    m_hasGet = true;
                    InitUnlockIsUsed();
                }
                else
                {
                    // An empty description marks the bubble as purchasable; a non-empty one is
                    // shown as the unlock text instead.
                    if (string.IsNullOrEmpty(m_config.f_Desc))
                    {
                        //可以用钱购买
                        m_goMall.gameObject.SetActive(true);
                        m_goMall.text = Localization.Get("气泡商城购买");
                        m_objLocked.SetActive(false);
                        // Price is read as "currency,amount". For example "1,30" sets the label to
                        // "30" and the sprite to the gem icon. With fewer than two parts, the
                        // label and sprite keep their prefab values.
                        string[] arrprice = m_config.f_Price.Split(',');
                        if (arrprice.Length > 1)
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
                // Listed by some VIP row: the card unlocks only if the player's own VIP config
                // lists it.
                if (IsVipUnlocked(config))
                {
                    //VIP已经解锁
                    m_hasGet = true;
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
        /// Reads the in-use state from ClientPlayer, so it shows Stop for the bubble in use and Use
        /// for the others.
        /// </summary>
        void InitUnlockIsUsed()
        {
            m_objLocked.SetActive(false);
            m_objUnlocked.SetActive(true);

            bool using2 = CSingleton<ClientData.ClientPlayer>.Singleton.isUsed(EBeautifySetting.ChatBubble, m_config.f_Index);
            m_buttonStop.SetActive(using2);
            m_buttonUse.SetActive(!using2);
        }

        /// <summary>
        /// Falls back to a never-unlock text when no VIP row lists the bubble; otherwise it formats
        /// the VIP level of the first matching row.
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
        /// Lets the owner update the selection and use state without calling Init again.
        /// </summary>
        public void Reset(bool selected, bool isUsing)
        {
            Reset(selected);
            m_buttonUse.SetActive(!isUsing);
            m_buttonStop.SetActive(isUsing);
        }

        /// <summary>
        /// Switches the card to the unlocked view after a purchase. Only Use is shown, and m_hasGet
        /// is left as it was.
        /// </summary>
        public void Unlock()
        {
            m_goMall.gameObject.SetActive(false);

            m_objLocked.SetActive(false);
            m_objUnlocked.SetActive(true);
            m_buttonUse.SetActive(true);
        }

        /// <summary>
        /// Only sends the purchase request; the card's view changes later through Unlock or Init.
        /// </summary>
        public void Buy()
        {

            CSingleton<ClientData.ClientPlayer>.Singleton.BuyDecorate(EBeautifySetting.ChatBubble, m_config.f_Index);
        }

        /// <summary>
        /// Releases the icon asset that Init created.
        /// </summary>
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
