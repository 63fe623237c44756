/*
 * Shows a purchase dialog for one sticker pack passed as the window's extra data, and buys the
 * pack on request. OnShowWnd parses the pack's price string into a currency type and an amount.
 * OnClickBuy checks that amount against the player's balance in that currency. If the check
 * passes, it sends the buy request through ClientChat, requests the owned sticker list again and
 * closes the dialog. If the check fails, it calls UIManager.ShowUISync with the world, sticker
 * mall and chat flags.
 */
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Shop_Symbol : UIWndBase
    {
        [SerializeField]
        private UITextureEx m_TexBg;

        [SerializeField]
        private UISprite m_SpriteIcon;

        [SerializeField]
        private UILabel m_LableName;

        [SerializeField]
        private UILabel m_LableDescribe;

        [SerializeField]
        private UILabel m_LablePrice;

        [SerializeField]
        private GameObject m_BtnClose;

        [SerializeField]
        private GameObject m_BtnCancel;

        [SerializeField]
        private GameObject m_BtnBuy;

        [SerializeField]
        private UISprite m_SpriteCurrencyIcon;
        /// <summary>
        /// 货币icon列表
        /// </summary>
        [SerializeField]
        private UISprite[] m_SpriteCurrencyType;

        [SerializeField]
        private UIWrapContentHelper m_WrapContentHelp;

        private uint price;//价格

        private MallCurrencyType currencyType;//货币类型

        private Item_t_sticker symbolGood;
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_shopping_symbol;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // ExData must be an Item_t_sticker, because the as cast gives null for any other type.
            // Its f_Price holds "type,amount". For example, with "2,50" the price label shows 50,
            // the currency sprite is m_SpriteCurrencyType[1], the type becomes Pt and price
            // becomes 50.
            symbolGood = wndData.ExData as Item_t_sticker;
            m_TexBg.SetMainTexture("CommonTex/", "panel_bg_new_big", true, false, false);
            //商品名称
            m_LableName.text = symbolGood.f_Name;
            //商品介绍
            m_LableDescribe.text = symbolGood.f_Desc;
            //价格
            m_LablePrice.text = symbolGood.f_Price.Split(',')[1];
            //icon
            m_SpriteIcon.spriteName = symbolGood.f_GroupID.ToString() + "_1";
            //货币类型
            m_SpriteCurrencyIcon.spriteName = m_SpriteCurrencyType[int.Parse(symbolGood.f_Price.Split(',')[0]) - 1].spriteName;
            currencyType = GetCurrencyType(symbolGood.f_Price.Split(',')[0]);
            //货币数量
            price = (uint)int.Parse(symbolGood.f_Price.Split(',')[1]);
        }

        private MallCurrencyType GetCurrencyType(string type)
        {
            // Type "1" maps to Gold and "2" maps to Pt. Any other text falls through to Gem, so
            // Min is only the starting value.
            MallCurrencyType mallCurrencyType = MallCurrencyType.Min;
            if (type == "1")
            {
                mallCurrencyType = MallCurrencyType.MallCurrencyType_Gold;
            }
            else if (type == "2")
            {
                mallCurrencyType = MallCurrencyType.MallCurrencyType_Pt;
            }
            else
            {
                mallCurrencyType = MallCurrencyType.MallCurrencyType_Gem;
            }
            return mallCurrencyType;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_BtnClose).onClick = OnClickClose;
            UIEventListener.Get(m_BtnBuy).onClick = OnClickBuy;
            UIEventListener.Get(m_BtnCancel).onClick = OnClickCancel;
        }

        private void OnClickClose(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        private void OnClickCancel(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        /// <summary>
        /// 购买
        /// </summary>
        private void OnClickBuy(GameObject go)
        {            
            // Short-circuit evaluation means only the matching currency's balance is checked. When
            // that check returns false, control reaches the final else.
            if (currencyType == MallCurrencyType.MallCurrencyType_Gem && CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Gem, price))
            {
                //星币
                MallBuyGoods(symbolGood.f_GroupID);
            }
            else if (currencyType == MallCurrencyType.MallCurrencyType_Pt && CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Pt, price))
            {
                //福币
                MallBuyGoods(symbolGood.f_GroupID);
            }
            else if (currencyType == MallCurrencyType.MallCurrencyType_Gold && CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Gold, price))
            {
                //心语币
                MallBuyGoods(symbolGood.f_GroupID);
            }
            else
            {
                Debug.Log("购买失败");
                UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_symbol_mall, UIFlag.ui_chat, false, UIFlag.none, UIID);
            }
        }

        public void MallBuyGoods(uint groupId)
        {
            // The wait indicator appears before this dialog hides. The buy request goes out next,
            // followed by a request for the owned sticker list.
            UIMessageMgr.ShowMsgWait(true, "");
            UIManager.HideUIWnd(UIID);
            CSingleton<ClientChat>.Singleton.MallBuyGoods(groupId);
            CSingleton<ClientChat>.Singleton.GetSymbol();
        }
    }
}
