/*
 * Controls one shopping-street banner. InitUI stores the config, loads the banner texture named
 * from its id, names the obj transform after the id and places it by sort order, 220 units down
 * per slot. Clicking the banner dispatches on the config id: 1 requests business exchange info, 2
 * toggles the ExchangeShop panel and rearranges the grid children around it, and 3 shows a message
 * box. The toggle layouts depend on this banner's f_Sort and move children 0 to 2 of _grid.
 */
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_BusinessShopItem : MonoBehaviour
    {
        [SerializeField] UITextureEx shopTex;
        [SerializeField] GameObject obj;
        [SerializeField] GameObject ExchangeShop;
        [SerializeField] UIGrid _grid;
        [SerializeField] TweenPosition m_Tween;

        GameObject mGameObject = null;
        public GameObject CachedGameObject
        {
            get
            {
                if (null == mGameObject)
                {
                    mGameObject = gameObject;
                }
                return mGameObject;
            }
        }

        Item_t_ShoppingStreet Config;
        Item_t_activity _activityConfig;
        private void Awake()
        {
            if (null != shopTex)
            {
                // When shopTex is unassigned, the banner gets no click handler.
                UIEventListener.Get(shopTex.cachedGameObject).onClick = ClickShop;
            }
        }

        public void InitUI(Item_t_ShoppingStreet config)
        {
            Config = config;
            // The texture name is the prefix plus the id, so id 2 loads bg_monvShop2.
            shopTex.SetMainTexture("Activity/TextureBg/", "bg_monvShop" + config.f_ID, true, true, false);
            obj.transform.name = config.f_ID.ToString();
            // Sort 1 sits at y 0, sort 2 at -220 and sort 3 at -440.
            obj.transform.localPosition = new Vector3(0, (Config.f_Sort - 1) * (-220), 0);
        }

        void ClickShop(GameObject go)
        {
            // Ids other than 1, 2 and 3 match no branch and do nothing.
            if (Config.f_ID.ToString() == "1")
            {
                ClickSirenShop();
            }
            if (Config.f_ID.ToString() == "2")
            {
                ClickExchangeShop();
            }
            if (Config.f_ID.ToString() == "3")
            {
                ClickAuction();
            }
        }
        
        //蜃景店铺
        void ClickSirenShop()
        {
            CSingleton<ClientActivity>.Singleton.SendMsgGetBusinessExchangeInfo();
        }
        //珊瑚岛兑换
        void ClickExchangeShop()
        {
            // Each sort value has an open layout and a close layout, chosen by whether
            // ExchangeShop is currently active. Opening also puts the panel back at its local
            // origin.
            if (Config.f_Sort == 1)
            {
                // With this banner first, closing puts child 0 at -220 and child 2 at -440.
                if (ExchangeShop.activeSelf)
                {
                    _grid.GetChild(0).localPosition = new Vector3(0, (1) * (-220), 0);
                    _grid.GetChild(2).localPosition = new Vector3(0, (2) * (-220), 0);
                    ExchangeShop.SetActive(false);
                }
                else
                {
                    // Opening with this banner first pushes child 0 to -660 and child 2 to -880.
                    _grid.GetChild(0).localPosition = new Vector3(0, (3) * (-220), 0);
                    _grid.GetChild(2).localPosition = new Vector3(0, (4) * (-220), 0);
                    ExchangeShop.transform.localPosition = new Vector3(0, 0, 0);
                    ExchangeShop.SetActive(true);
                }
            }
            if (Config.f_Sort == 2)
            {

                if (ExchangeShop.activeSelf)
                {
                    _grid.GetChild(0).localPosition = new Vector3(0, (0) * (-220), 0);
                    _grid.GetChild(1).localPosition = new Vector3(0, (1) * (-220), 0);
                    _grid.GetChild(2).localPosition = new Vector3(0, (2) * (-220), 0);
                    ExchangeShop.SetActive(false);
                }
                else
                {
                    // Opening with this banner second moves child 1 to y 0, child 0 to +220 and
                    // child 2 to -660. Closing restores 0, -220 and -440.
                    _grid.GetChild(1).localPosition = new Vector3(0, (0) * (-220), 0);
                    _grid.GetChild(0).localPosition = new Vector3(0, (1) * (220), 0);
                    _grid.GetChild(2).localPosition = new Vector3(0, (3) * (-220), 0);
                    ExchangeShop.transform.localPosition = new Vector3(0, 0, 0);
                    ExchangeShop.SetActive(true);
                }
            }
            if (Config.f_Sort == 3)
            {

                if (ExchangeShop.activeSelf)
                {
                    _grid.GetChild(0).localPosition = new Vector3(0, (0) * (-220), 0);
                    _grid.GetChild(1).localPosition = new Vector3(0, (2) * (-220), 0);
                    _grid.GetChild(2).localPosition = new Vector3(0, (1) * (-220), 0);
                    ExchangeShop.SetActive(false);
                }
                else
                {
                    // Opening with this banner third puts child 1 at 0, child 0 at +220 and child
                    // 2 at +440. Closing sets child 0 to 0, child 2 to -220 and child 1 to -440.
                    _grid.GetChild(0).localPosition = new Vector3(0, (1) * (220), 0);
                    _grid.GetChild(1).localPosition = new Vector3(0, (0) * (-220), 0);
                    _grid.GetChild(2).localPosition = new Vector3(0, (2) * (220), 0);
                    ExchangeShop.transform.localPosition = new Vector3(0, 0, 0);
                    ExchangeShop.SetActive(true);
                }
            }
        }
        //拍卖行
        void ClickAuction()
        {
            // The auction branch shows only a localized message box and opens no shop.
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("此活动还在施工中，敬请期待。"), null);
        }
    }
}
