/*
 * Confirmation popup for buying blind boxes. Show receives the series config, the owning buy
 * window, the price, the box ids and the selected goods cells; it then fills in the lucky-value
 * tip, the gender warning, the currency icon and the price, and prepares purchase stats. OK sends
 * the box ids and the window's selected coupon to the server. A response code of 0 reports the
 * stats, marks each selected cell as bought, adds their count to the window, clears the selection
 * on both sides, refreshes the window and closes the popup.
 */
using System; using GameHelper = JallaRa.GameHelper;
using UnityEngine;
using System.Collections.Generic;
using Analysis;
using Common;
using Common.Messenger;
using ClientData;
using JallaRa.Network.Utility;
using UnityEngine.Events;

namespace Modules.UI
{
    public class UI_BlindBoxBuyCtrl : MonoBehaviour
    {
        #region const param

        #endregion

        #region Serialized variable

        [SerializeField] UISprite m_CloseBtn;
        [SerializeField] UISprite m_OkBtn;
        [SerializeField] UISprite m_CurrencyType;
        [SerializeField] UILabel m_LabelPrice;
        [SerializeField] UILabel m_LabelLuckyValueTips;
        [SerializeField] UILabel m_LabelSexTips;

        private UI_BlindBoxBuyWnd m_BuyWnd;
        /// <summary>
        /// The same dictionary instance the window passes in, so clearing it here also empties the
        /// caller's selection.
        /// </summary>
        private Dictionary<UInt16, UI_Cell_BlindBoxBuyGoods> m_Goods;
        private List<UInt16> m_ListBuyId;
        #endregion

        #region Inner variable

        #endregion

        #region MonoBehaviour

        public void Awake()
        {
            // The listener is removed in OnDestroy with the same key and handler.
            Messenger<UInt32>.AddListener(ClientBlindBox.BlindBox_BuyBlindbox, OnBuyBlindBoxRes);
        }

        public void Start()
        {
            UIEventListener.Get(m_CloseBtn.cachedGameObject).onClick = ClickClose;
            UIEventListener.Get(m_OkBtn.cachedGameObject).onClick = ClickOk;
        }

        public void OnDestroy()
        {
            Messenger<UInt32>.RemoveListener(ClientBlindBox.BlindBox_BuyBlindbox, OnBuyBlindBoxRes);
        }

        #endregion

        #region External variable

        #endregion

        #region API

        #endregion

        #region Extern function

        private GameObject m_Obj;
        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                    m_Obj = base.gameObject;

                return m_Obj;
            }
        }

        public void Show(Item_t_blindbox_series m_SeriesConfig, UI_BlindBoxBuyWnd m_Wnd, UInt32 currPrice, List<ushort> listBuyId, Dictionary<UInt16, UI_Cell_BlindBoxBuyGoods> goods)
        {
            m_BuyWnd = m_Wnd;
            m_ListBuyId = listBuyId;
            m_Goods = goods;
            m_LabelLuckyValueTips.text = string.Format(Localization.Get("[00BE86FF]此系列每购买一个盲盒增加{0}点幸运值哟[-]"), m_SeriesConfig.f_Lucky);
            bool showTips = false;
            if(m_SeriesConfig.f_Baby == 0)
            {
                // No warning when the series gender equals the player's RoleSex or is 2. Series
                // with a nonzero f_Baby never warn. For example, gender 1 for a player whose
                // RoleSex is 0 shows the warning.
                showTips = (m_SeriesConfig.f_Gender == (byte)CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex || m_SeriesConfig.f_Gender == 2)? false : true;
            }
            else
            {
                showTips = false;
            }
            m_LabelSexTips.cachedGameObject.SetActive(showTips);

            // Currencies other than 1, 2 or 3 leave whatever sprite was set before.
            if (m_SeriesConfig.f_Currency == 1)
            {//功德
                m_CurrencyType.spriteName = "new/gem";
            }
            if (m_SeriesConfig.f_Currency == 2)
            {//积分
                m_CurrencyType.spriteName = "new/pt";
            }
            if (m_SeriesConfig.f_Currency == 3)
            {// 金币
                m_CurrencyType.spriteName = "new/gold";
            }

            m_LabelPrice.text = currPrice.ToString();
            cachedGameObject.SetActive(true);
            // The shared stats list is reset on every Show and filled only for currency 1, so
            // other purchases report no spend.
            GameHelper.buyGoodsDataForStats.Clear();
            if (m_SeriesConfig.f_Currency == 1)
            {
                BuyGoodsDataForStat t01 = new BuyGoodsDataForStat();
                t01.buyItemIDs = m_SeriesConfig.f_BlindBoxSeriesID;
                t01.costCount = currPrice;
                GameHelper.buyGoodsDataForStats.Add(t01);
            }
        }

        #endregion

        #region Inner function

        public void ClickClose(GameObject go)
        {
            cachedGameObject.SetActive(false);
        }

        public void ClickOk(GameObject go)
        {
            // The coupon is read from the window at click time, so a coupon changed after Show is
            // still used.
            CSingleton<ClientBlindBox>.Singleton.SendMsg_BuyBlindbox(m_BuyWnd.CurrSelectCouponID, m_ListBuyId);
        }

        /// <summary>
        /// A nonzero code leaves the popup open, the selection untouched and the stats pending.
        /// </summary>
        public void OnBuyBlindBoxRes(UInt32 m_nMsgCode)
        {
            if(m_nMsgCode == 0)
            {
                //抽盲盒成功打点
                List<BuyGoodsDataForStat> goodsDataForStats = GameHelper.buyGoodsDataForStats;
                for (int i = 0; i < goodsDataForStats.Count; i++)
                {
                    AnalysisManager.FireBaseVirtual(AnalysisEventType.SPEND_VIRTUAL_SURRENCY, goodsDataForStats[i].costCount, "3", goodsDataForStats[i].buyItemIDs.ToString() ?? "");
                }
                GameHelper.buyGoodsDataForStats.Clear();

                UIMessageMgr.ShowMessageTips(Localization.Get("快去“盒柜”页面开启盲盒吧！祝您欧气爆棚哟！"));
                foreach(var data in m_Goods)
                {
                    data.Value.SelectIsBuy();
                }
                // The count is added before m_Goods is cleared, so it equals the number of cells
                // just bought.
                m_BuyWnd.CurrBuyCount += (uint)m_Goods.Count;
                m_Goods.Clear();
                m_BuyWnd.DicBuyGoods.Clear();
                m_BuyWnd.RefreshUI();
                cachedGameObject.SetActive(false);
            }
        }

        #endregion
    }

    /// <summary>
    /// Carries the series id and gender the buy window opens with, as filled in by the banner
    /// carousel's jump.
    /// </summary>
    public class BliendBuyExtend
    {
        public Sex_Type m_Sex;
        public UInt32 m_SeriesID;
    }
}
