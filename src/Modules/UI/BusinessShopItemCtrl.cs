/*
 * Drives one entry in the exchange-shop list. InitInfo, called from AllExchangeShop, sets the
 * label, coin icon and held coin count, stores the shop index, and uses the level lock to decide
 * whether clicks are allowed. Awake wires the go-to button to GotoExchangeShop. That method does
 * nothing while clicks are locked; otherwise, depending on the stored index, it opens a UI, sends
 * a request or shows a message. Indices outside 1 to 8 match no case and do nothing.
 */
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class BusinessShopItemCtrl : MonoBehaviour
    {
        [SerializeField]UILabel m_ShopLable;
        [SerializeField]UITextureEx m_ShopCoinBg;
        [SerializeField]UILabel m_ShopCoinCount;
        [SerializeField]UISprite m_BtnGoToShop;

        /// <summary>
        /// Set only by InitInfo and false until then, so a click before initialisation is ignored.
        /// </summary>
        private bool canClickShop;
        private uint _shopIndex;

        private Item_t_world_npc_function findConfig;

        /// <summary>
        /// The pay-scene callbacks read this field when they run, not when the click happened.
        /// </summary>
        private EWorldTourExchangeType m_CurrExchangeType;

        public void Awake()
        {
            UIEventListener.Get(m_BtnGoToShop.cachedGameObject).onClick = GotoExchangeShop;
        }

        private void GotoExchangeShop(GameObject go)
        {
            if (!canClickShop)
            {
                return;
            }
            switch (_shopIndex) //根据索引做不同的绑定
            {
                case 1://密林交换
                    UIManager.ShowUISync(UIFlag.ui_wishingwell, UIFlag.ui_business_street);                  
                    break;
                case 2://樱花交换
                    m_CurrExchangeType = EWorldTourExchangeType.EWorldTourExchangeType_Sakura;
                    // Sakura and rainbow exchanges first check the world-travel switch. If it is
                    // open, a pay-scene check is sent with a scene id, and the exchange-list
                    // request is sent from the callback given to that check. If it is closed, a
                    // message box with a localized text is shown.
                    if (CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_TravelWorld))
                    {
                        CSingleton<ClientWorld>.Singleton.SendMsg_CheckPayScene(80001, () =>
                        {
                            CSingleton<ClientWorld>.Singleton.Send_WorldTour_GetExchangeList((byte) m_CurrExchangeType);
                        });
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("该功能暂未开放，敬请期待"));
                    }
                    break;
                case 3://珊瑚岛积分商城
                    // This case only sends a request and opens no UI here.
                    CSingleton<ClientIdol>.Singleton.SendMsgGetExchangeInfo();
                    break;
                case 4://绯红海岸
                    UIManager.ShowUISync(UIFlag.ui_spirit,UIFlag.ui_spirit_exchange,UIFlag.ui_business_street);
                    break;
                case 5://彩虹
                    m_CurrExchangeType = EWorldTourExchangeType.EWorldTourExchangeType_Rainbow;
                    if (CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_TravelWorld))
                    {
                        CSingleton<ClientWorld>.Singleton.SendMsg_CheckPayScene(90001, () =>
                        {
                            CSingleton<ClientWorld>.Singleton.Send_WorldTour_GetExchangeList((byte)m_CurrExchangeType);
                        });
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("该功能暂未开放，敬请期待"));
                    }
                    break;
                case 6://家族漂流瓶
                    UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_family_shop,
                        UIFlag.ui_business_street);
                    break;
                case 7://图鉴兑换
                    UIManager.ShowUISync(UIFlag.ui_illustration,UIFlag.ui_illshop,UIFlag.ui_business_street);
                    break;
                case 8://水族箱兑换
                    UIManager.ShowUISync(UIFlag.ui_aquarium,UIFlag.ui_aquarium_fishexchange,UIFlag.ui_business_street);
                    break;
            }
        }

        public void InitInfo(uint id, string textName, uint index, uint coinId)
        {
            // textName is used as a localization key, so the label shows its localized text.
            m_ShopLable.text = Localization.Get(textName);
            _shopIndex = index;
            //根据货币id设置UD
            var config = Config_t_item.Singleton.GetConfig(coinId);
            m_ShopCoinBg.SetMainTexture("ItemIcon/", config.f_IconName, true, false, false);
            
            // The held count of the coin's item id is read once, at init.
            m_ShopCoinCount.text = CSingleton<ClientItem>.Singleton.GetItemAllCount(config.f_ItemID).ToString();

            // Activates the button's parent, so the entry shows even when clicks are locked.
            m_BtnGoToShop.transform.parent.gameObject.SetActive(true);
            // A nonzero id names a level lock, and clicks are allowed when the role level is at
            // least its unlock level. For example, level 30 against unlock 25 allows clicks. Id 0
            // means no lock.
            if(id > 0)
            {
                canClickShop = CSingleton<ClientPlayer>.Singleton.RoleInfo.Level >= Config_t_levellock.Singleton.GetConfig(id).f_UnlockLevel;
            }
            else
            {
                canClickShop = true;
            }
        }
    }
}
