/*
 * Lists every chat bubble config as a card and previews the chosen bubble on a
 * UI_BeautifyCardNewCtrl. The cards are built once in Awake, in ascending f_Order. Two player
 * dictionaries drive the panel: Reset starts from mineDecorateDic, ResetChanged starts from
 * mineNewDecorateDic, and Use and Cancel write the in-use id into mineNewDecorateDic. As the
 * cards' handler, it toggles the previewed card on click, while Buy asks for confirmation and then
 * waits for an OnBuyDecorateResHandle message. After each click, use or cancel, ResetCardWidgets
 * sets every card's selected and in-use marks.
 */
using UnityEngine;
using System.Collections.Generic;

using ClientData;
using Common;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 气泡面板
    /// </summary>
    public class UI_ChatBubbleNewCtrl : UI_BaseWidget, UI_ChatBubbleCard.IHandler
    {
        //头气泡展现的容器
        [SerializeField]
        UI_BeautifyCardNewCtrl ctrl;

        //气泡卡片模板
        [SerializeField]
        UI_ChatBubbleCard m_cardTemplate;

        //放置所有装用卡片的容器
        [SerializeField]
        UIGrid m_chat;

        List<EffectAssetItem> m_assets = new List<EffectAssetItem>();
        //装用卡片们
        List<UI_ChatBubbleCard> m_cardWidgets = new List<UI_ChatBubbleCard>();

        /// <summary>
        /// Card shown in the preview; null means the default bubble.
        /// </summary>
        UI_ChatBubbleCard m_selectedCard;
        /// <summary>
        /// Bubble id read from a dictionary. TryGetValue leaves 0 when the key is missing.
        /// </summary>
        ushort selectedIndex;
        JallaRa.EBeautifySetting m_type = JallaRa.EBeautifySetting.ChatBubble;
        /// <summary>
        /// Awake only called once time
        /// </summary>
        void Awake()
        {
            Item_t_beautify_bubble[] configs = Config_t_beautify_bubble.Singleton.Array;

            // Array.Sort is not stable, so cards with equal f_Order may appear in any order.
            System.Array.Sort(configs, (Item_t_beautify_bubble a, Item_t_beautify_bubble b) => 
            {
                return a.f_Order.CompareTo(b.f_Order);
            });

            for (int i = 0; i < configs.Length; i++)
            {
                Item_t_beautify_bubble config = configs[i];

                UI_ChatBubbleCard w = m_cardTemplate.Instantiate(m_chat.transform);
                //卡片上的展示进行初始化赋值
                w.Init(config, this);

                // Cards are named by their position in the sorted list.
                w.name = i.ToString();
                w.Show = true;
                m_cardWidgets.Add(w);
            }
        }

        /// <summary>
        /// 重置列表, 回到最初始的
        /// </summary>
        public void Reset()
        {
            SetDefaultCard(CSingleton<ClientPlayer>.Singleton.mineDecorateDic);
        }

        /// <summary>
        /// 隐藏聊天气泡
        /// </summary>
        public void HideChat()
        {
            ctrl.HideChat();
        }

        /// <summary>
        /// 重置列表, 列表值全傲最初始的状态, 改变UI展现
        /// </summary>
        public void ResetChanged()
        {
            SetDefaultCard(CSingleton<ClientPlayer>.Singleton.mineNewDecorateDic);
        }

        //聊天装扮里用到
        private void SetDefaultCard(Dictionary<EBeautifySetting, ushort> dic)
        {
            // Cleared first so that OnClick never sees the found card as already selected and
            // toggles it back off.
            m_selectedCard = null;
            dic.TryGetValue(m_type, out selectedIndex);

            // Null when no card has this id, for example id 0 from a missing key.
            UI_ChatBubbleCard card = m_cardWidgets.Find(w => w.Config.f_Index == selectedIndex);
            //下气泡为卡
            ((UI_ChatBubbleCard.IHandler)this).OnClick(card);
            //没有气泡装扮的时候，显示一个默认气泡
            if (card == null)
            {
                ctrl.SetDefaultChat();
            }
        }


        /// <summary>
        /// The in-use mark always follows mineNewDecorateDic, even after SetDefaultCard read
        /// mineDecorateDic, because selectedIndex is overwritten here.
        /// </summary>
        void ResetCardWidgets()
        {
            //最新的, 即刚点选的.而不是原始的
            CSingleton<ClientPlayer>.Singleton.mineNewDecorateDic.TryGetValue(m_type, out selectedIndex);

            for (int i = 0; i < m_cardWidgets.Count; i++)
            {
                UI_ChatBubbleCard w = m_cardWidgets[i];
                bool isSelected = m_selectedCard == w;
                bool isUsing = selectedIndex == w.Config.f_Index;

                w.Reset(isSelected, isUsing);
            }
        }

        void OnDestroy()
        {
            //特效资源需要销毁
            for (int i = 0; i < m_assets.Count; i++)
            {
                m_assets[i].Destroy();
            }
        }


        #region UI_ChatBubbleCard.IHandler

        /// <summary>
        /// Clicking the card already previewed returns the preview to the default bubble, and any
        /// other card is previewed. Nothing is saved.
        /// </summary>
        void UI_ChatBubbleCard.IHandler.OnClick(UI_ChatBubbleCard w)
        {
            //点.头框的模型
            if (w != null)
            {
                if (m_selectedCard == w)
                {
                    ctrl.SetDefaultChat();
                    m_selectedCard = null;
                }
                else
                {
                    ctrl.SetChat(w.Config.f_Resource);
                    m_selectedCard = w;
                }
            }

            ResetCardWidgets();
        }

        void UI_ChatBubbleCard.IHandler.Use(UI_ChatBubbleCard w)
        {
            if (w != null)
            {
                // Saves the choice, and the preview switches to this card.
                CSingleton<ClientPlayer>.Singleton.mineNewDecorateDic[m_type] = (ushort)w.Config.f_Index;

                ctrl.SetChat(w.Config.f_Resource);
                m_selectedCard = w;
            }

            ResetCardWidgets();
        }

        void UI_ChatBubbleCard.IHandler.Cancel(UI_ChatBubbleCard w)
        {
            if (w != null)
            {
                // Stores 0 as the in-use id and previews the default bubble.
                CSingleton<ClientPlayer>.Singleton.mineNewDecorateDic[m_type] = 0;

                ctrl.SetDefaultChat();
                m_selectedCard = null;
            }

            ResetCardWidgets();
        }

        /// <summary>
        /// Card waiting for a buy reply; a later Buy replaces it.
        /// </summary>
        UI_ChatBubbleCard m_buyCard;
        bool m_buyListening = false;

        void UI_ChatBubbleCard.IHandler.Buy(UI_ChatBubbleCard w)
        {
            if (w != null)
            {
                m_buyCard = w;
                //购买时
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("是否购买该气泡"), () =>
                {
                    // The listener is added only after confirming, once while a reply is awaited,
                    // and is removed on the first reply.
                    if (!m_buyListening)
                    {
                        m_buyListening = true;
                        Common.Messenger.Messenger<uint>.AddListener("OnBuyDecorateResHandle", BuyDecorateResHandle);
                    }
                    w.Buy();
                }, null, null);
            }
        }

        private void BuyDecorateResHandle(uint code)
        {
            Common.Messenger.Messenger<uint>.RemoveListener("OnBuyDecorateResHandle", BuyDecorateResHandle);
            // Resetting the flag lets the next confirmed Buy register the listener again.
            m_buyListening = false;

            // Code 0 means success: the card is unlocked, and the unlock is recorded on the player
            // with the type cast to byte. Any other code is shown as a tip looked up by its
            // number.
            if (code == 0)
            {
                m_buyCard.Unlock();

                CSingleton<ClientPlayer>.Singleton.AddUnlockBeautify((byte)m_type, (ushort)m_buyCard.Config.f_Index);

                m_buyCard = null;
                UIMessageMgr.ShowMessageTipsById("购买成功");
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(code.ToString());
            }
        }

        #endregion
        }
}
