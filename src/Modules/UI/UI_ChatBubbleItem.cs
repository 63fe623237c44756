/*
 * Shows one chat-bubble entry in a picker list and turns clicks on it into use, cancel or buy
 * requests. Init takes a bubble config row and a handler. It styles the bubble sprites by the
 * row's bubble type, then sets the lock, price and in-use markers from the VIP config rows and the
 * player's unlock and use records. OnClickItem reads the m_HasGet and m_isUsed flags that Init
 * left and forwards the click to the handler, which can call Buy to send the purchase. RefreshShow
 * repeats Init with the stored row after that state changes.
 */
using System;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;
using JallaRa.Network;
using Common.Messenger;
using UnityEngine.UI;

namespace Modules.UI
{
    public class UI_ChatBubbleItem : UI_BaseWidget
    {
        [SerializeField] private GameObject m_ImageUse;  //已被使用
        [SerializeField] private UILabel m_NameLable;      //聊天气泡名称
        [SerializeField] private GameObject m_PriceNode;  //价格
        [SerializeField] private UILabel m_PriceLabel;  //价格
        [SerializeField] private UISprite m_PriceSprite;  //价格
        [SerializeField] private GameObject m_Locked;     //锁
        [SerializeField] private UILabel m_LockedLabel; //锁上显示的文本
        [SerializeField] private UISprite m_SpriteContentBG;     //气泡背景
        /// <summary>
        /// Index i holds the decoration for bubble type i + 1, and Init activates only that entry.
        /// For example, type 3 uses element 2 and hides the others.
        /// </summary>
        [SerializeField] private UISprite[] m_SpriteContentFrame;     //气泡背景填充，只适用于可重复拉伸的文件类型，比如9宫/砖石
        /// <summary>
        /// Set by Init to true once the bubble is unlocked by purchase or by the player's VIP row.
        /// OnClickItem uses it to choose between use/cancel and buying.
        /// </summary>
        private bool m_HasGet = false;  //是否已获得
        private bool m_isUsed = false;  //是否已被使用当
        private IHandler m_handler;
        private Item_t_beautify_bubble m_config;
        private Common.MainImageAssetItem m_asset;

        private void Awake()
        {
            // Assigning onClick replaces any earlier click delegate on this object rather than
            // adding to it.
            UIEventListener.Get(gameObject).onClick = OnClickItem;
        }

        /// <summary>
        /// 获取道具信息
        /// </summary>
        public Item_t_beautify_bubble Config { get { return m_config; } }

        public UI_ChatBubbleItem Instantiate(Transform parent)
        {
            return this.Instantiate<UI_ChatBubbleItem>(parent);
        }

        public void RefreshShow()
        {
            // Needs a prior Init call: with m_config still null, Init's first read of
            // config.f_BgName throws a NullReferenceException.
            Init(m_config,m_handler);

        }

        /// <summary>
        /// 道具条目赋值
        /// </summary>
        public void Init(Item_t_beautify_bubble config, IHandler handler)
        {
            m_config = config;
            m_handler = handler;
          
            // Every bubble first takes its background from the ChatBubble folder. Type 5 below
            // replaces it with the bare f_Icon name at 205 by 150.
            m_SpriteContentBG.spriteName = "ChatBubble/" + config.f_BgName;

            //头像框的样式需要特殊处理
            if (config.f_BubbleType == 5)
            {
                m_SpriteContentBG.spriteName = config.f_Icon;
                m_SpriteContentBG.width = 205;
                m_SpriteContentBG.height = 150;
                m_SpriteContentBG.transform.localPosition = new Vector3(0, 96, 0);
            }
            //处理需要显示的动画装饰
            if (m_SpriteContentFrame != null)
            {
                // Entries that don't match the type are hidden, so type 2 with three frames shows
                // element 1 and hides elements 0 and 2. This loop runs after the type 5 block, so
                // if the array has a fifth entry, the 142 by 54 size set for a matched frame takes
                // the place of 205 by 150.
                for (int i = 0; i < m_SpriteContentFrame.Length; i++)
                {
                    //显示匹配的装饰
                    if (config.f_BubbleType == i + 1)
                    {
                        m_SpriteContentFrame[i].gameObject.SetActive(true);
                        m_SpriteContentFrame[i].spriteName = "ChatBubble/" + config.f_TopName;
                        m_SpriteContentBG.width = 142;
                        m_SpriteContentBG.height = 54;
                        m_SpriteContentBG.transform.localPosition = new Vector3(0, 46, 0);
                        if (config.f_BubbleType == 2)
                        {
                            //计算出含缩放比例的来的宽度
                            UISpriteData data = m_SpriteContentFrame[i].GetAtlasSprite();
                            // The frame width is the atlas sprite's width plus both paddings,
                            // times pixelSize, rounded. For example, width 100 with paddings 2 and
                            // 3 at pixelSize 1 gives 105.
                            int width = Mathf.RoundToInt(m_SpriteContentFrame[i].pixelSize * (data.width + data.paddingLeft + data.paddingRight));
                            m_SpriteContentFrame[i].width = width;
                        }
                        else if (config.f_BubbleType == 3)
                        {
                            // f_BubblePos is read as left, right, bottom and top offsets and needs
                            // at least four values. Each offset is halved to become the anchor's
                            // absolute part: "10,-10,6,-6" gives 5, -5, 3 and -3 from the left,
                            // right, bottom and top edges.
                            float[] paramArray = GameHelper.ParseFloatArray(config.f_BubblePos);
                            var widget = m_SpriteContentFrame[i].GetComponent<UIWidget>();
                            widget.leftAnchor.Set(0f, paramArray[0] / 2);
                            widget.rightAnchor.Set(1f, paramArray[1] / 2);
                            widget.bottomAnchor.Set(0f, paramArray[2] / 2);
                            widget.topAnchor.Set(1f, paramArray[3] / 2);

                        }
                    }
                    else
                    {
                        //隐藏不匹配的装饰
                        m_SpriteContentFrame[i].gameObject.SetActive(false);
                    }
                }
            }
           
            //初始化显示内容赋值
            m_NameLable.text = config.f_Name;
            // Each Init starts from the locked look with no price and no in-use mark, so these
            // three markers do not carry over from an earlier call. The branches below switch on
            // only what applies.
            m_Locked.SetActive(true);
            m_PriceNode.SetActive(false);
            //如果是否已选择使用
            m_ImageUse.SetActive(false);

            // check unlock by VIP
            if (GetUnlockedVip(m_config) == null)
            {
                // check unlock by price
                if (CSingleton<ClientPlayer>.Singleton.isUnlock(EBeautifySetting.ChatBubble, config.f_Index))
                {
                    // Reached when no VIP row lists this bubble and the player has unlocked it.
                    // InitUnlockIsUsed then hides the lock and price and sets the in-use mark.
                    InitUnlockIsUsed();
                    m_HasGet = true;
                }
                else
                {
                    //不锁
                    m_Locked.SetActive(false);
                    //是否已拥有当前气泡不显示
                    m_HasGet = false;
                    //没写desc就显示价钱
                    if (string.IsNullOrEmpty(m_config.f_Desc))
                    {
                        //气泡条目价格显示
                        m_PriceNode.SetActive(true);
                        // f_Price is read as "currencyType,amount". For example, "1,200" shows 200
                        // with the gem sprite. With fewer than two comma-separated parts the
                        // label is empty, and an unknown type keeps whatever sprite was set before.
                        string[] priceArray = m_config.f_Price.Split(',');
                        m_PriceLabel.text = priceArray.Length > 1 ? priceArray[1] : string.Empty;
                        if (priceArray[0].Equals("1"))
                        {
                            m_PriceSprite.spriteName = "new/gem";
                        }
                        else if (priceArray[0].Equals("2"))
                        {
                            m_PriceSprite.spriteName = "new/pt";
                        }
                        else if (priceArray[0].Equals("3"))
                        {
                            m_PriceSprite.spriteName = "new/gold";
                        }
                    }
                    else//写了desc就不显示价格
                    {
                        m_PriceNode.SetActive(false);
                        m_LockedLabel.text = m_config.f_Desc;
                    }
                }

            }
            else
            {
                // A VIP row lists this bubble, so ownership depends only on the player's current
                // VIP row. Purchase records are not consulted on this path.
                if (IsVipUnlocked(config))
                {
                    InitUnlockIsUsed();
                    m_HasGet = true;
                }
                else
                {
                    // Still locked: the label names the first VIP row that lists the bubble, and
                    // the price node stays hidden.
                    m_LockedLabel.text = GetVipUnlockString();
                }
            }

            //已拥有的气泡
            if (m_HasGet)
            {
                // The lock node doubles as the owned badge. InitUnlockIsUsed hid it, and it is
                // shown again here with the localized owned text.
                m_LockedLabel.text = Localization.Get("已拥有");
                m_Locked.SetActive(true);
            }
        }

        /// <summary>
        /// Scans the VIP rows in array order and returns the first whose f_Beautify_Bubble list
        /// contains this bubble's f_Index, or null when none does. If two rows both list index 7,
        /// the earlier row wins. Rows with an empty list are skipped before parsing.
        /// </summary>
        private Item_t_vip GetUnlockedVip(Item_t_beautify_bubble config)
        {
            for (int i = 0; i < Config_t_vip.Singleton.Array.Length; i++)
            {
                var vip = Config_t_vip.Singleton.Array[i];
                string vipConfigStr = vip.f_Beautify_Bubble;
                if (!string.IsNullOrEmpty(vipConfigStr))
                {
                    if (Array.FindIndex(GameHelper.ParseUIntArray(vipConfigStr), a => a == config.f_Index) > -1)
                    {
                        return vip;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the text for a still-locked VIP bubble: the localized template filled with the
        /// gating row's f_VIP, or the never-unlock text when no row lists the bubble.
        /// </summary>
        private string GetVipUnlockString()
        {
            var vip = GetUnlockedVip(m_config);
            if (vip == null)
            {
                return Localization.Get("永不解锁");
            }
            return string.Format(Localization.Get("VIP{0}解锁"), vip.f_VIP);
        }

        /// <summary>
        /// Checks only the list on the player's current VIP row; an empty list counts as not
        /// unlocked.
        /// </summary>
        private bool IsVipUnlocked(Item_t_beautify_bubble config)
        {
            string vipConfigStr = CSingleton<ClientVIP>.Singleton.Config.f_Beautify_Bubble;
            return !string.IsNullOrEmpty(vipConfigStr) && Array.FindIndex(GameHelper.ParseUIntArray(vipConfigStr), a => a == config.f_Index) > -1;
        }

        private void InitUnlockIsUsed()
        {
            m_Locked.SetActive(false);
            m_PriceNode.SetActive(false);
            ushort ui16 = 0;
            // An entry for chat bubbles in mineNewDecorateDic takes precedence, so a selection
            // recorded there decides the in-use mark without consulting isUsed.
            if ((CSingleton<ClientPlayer>.Singleton.mineNewDecorateDic.ContainsKey(EBeautifySetting.ChatBubble)))
            {
                CSingleton<ClientPlayer>.Singleton.mineNewDecorateDic.TryGetValue(EBeautifySetting.ChatBubble, out ui16);
                m_isUsed = ui16 == this.m_config.f_Index;
            }
            else
            {
                m_isUsed = CSingleton<ClientPlayer>.Singleton.isUsed(EBeautifySetting.ChatBubble, m_config.f_Index);
            }
            m_ImageUse.SetActive(m_isUsed);
        }

        public bool GetIsUsed()
        {
            return m_isUsed;
        }

        /// <summary>
        /// Owned bubbles toggle: clicking the one in use asks the handler to cancel, and clicking
        /// any other owned one asks it to use. An unowned bubble goes to the handler's Buy when no
        /// VIP row gates it or the player's VIP row already lists it. Otherwise only a tip naming
        /// the VIP requirement is shown.
        /// </summary>
        void OnClickItem(GameObject go)
        {
            if (m_HasGet)
            {
                if (m_isUsed)
                    m_handler.Cancel(this);
                else
                    m_handler.Use(this);
            }
            else
            {
                //要买
                if (GetUnlockedVip(m_config) == null)
                {
                    m_handler.Buy(this);
                }
                else
                {
                    if (IsVipUnlocked(m_config))
                    {
                        m_handler.Buy(this);
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageTips(GetVipUnlockString());
                    }
                }
            }
        }

        /// <summary>
        /// Sends the purchase request for this bubble's f_Index; handlers reach it through the item
        /// passed to IHandler.Buy.
        /// </summary>
        public void Buy()
        {
            CSingleton<ClientPlayer>.Singleton.BuyDecorate(EBeautifySetting.ChatBubble, m_config.f_Index);
        }

        /// <summary>
        /// Receives this item's clicks; each call passes the clicked item, so the implementer can
        /// read Config, call GetIsUsed or call Buy.
        /// </summary>
        public interface IHandler
        {
            void Use(UI_ChatBubbleItem w);
            void Cancel(UI_ChatBubbleItem w);
            void Buy(UI_ChatBubbleItem w);
        }
    }
}
