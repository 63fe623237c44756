/*
 * Runs the star exchange window. On show it creates a screen-sized temporary render texture for
 * the wishing well camera, loads the player model in a coroutine, and fills the exchange cells
 * from ClientWishingWell's exchange data. Selecting a cell updates the shared selection; for
 * equipment it also tries the item on through BagFittingClothesLogic and the UI player. Refresh
 * and exchange requests go to ClientWishingWell, and their results come back through Messenger
 * events that clear the wait overlay. OnHideWnd destroys the model, releases the texture and
 * resets the selection and fitting data.
 */
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public sealed class UI_StarExchangeWnd : UIWndBase
    {
        [SerializeField] GameObject m_BtnClose;
        [SerializeField] GameObject m_BtnRefreshItem;
        [SerializeField] GameObject m_BtnRefreshModel;
        /// <summary>
        /// The sprite colour shows the mount state: white while riding, black after dismounting.
        /// </summary>
        [SerializeField] UISprite m_BtnRideDown;

        //刷新价格
        [SerializeField] UISprite m_SpRefreshCurrency;
        [SerializeField] UILabel m_LabelRefreshTips;
        [SerializeField] UILabel m_LabelRefreshPrice;

        [SerializeField] UICharacterTextureCtrl m_CharacterCtrl;
        /// <summary>
        /// Fixed pool of exchange cells. Entries beyond the exchange data count are hidden.
        /// </summary>
        [SerializeField] UI_Cell_WishExchangeItem[] m_ArryExchangeItem;

        [SerializeField] GameObject btnLoversCloths;     //情侣衣柜入口

        [SerializeField] UITexture m_background;
        /// <summary>
        /// Temporary texture, taken in OnShowWnd and returned in OnHideWnd.
        /// </summary>
        private RenderTexture renderTex;

        //刷新价格
        uint m_CurRefreshPrice;

        //当前选中物品
        uint m_SelectExchangeID;

        //更换的服饰缓存
        BagFittingClothesLogic m_FittingClothes;

        //玩家角色模型
        NewPlayer.UIPlayer selfCharacter;
        
        /// <summary>
        /// Filled by HasLoversCloths in CheckBtnLoverClothsState and passed to the lovers wardrobe
        /// window.
        /// </summary>
        uint loversShowIndex;                               //情侣服装索引

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_star_exchange;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnClose).onClick = OnClickBtnClose;
            UIEventListener.Get(m_BtnRefreshItem).onClick = OnClickRefreshItem;
            UIEventListener.Get(m_BtnRefreshModel).onClick = OnClickRefreshModel;
            UIEventListener.Get(m_BtnRideDown.cachedGameObject).onClick = OnClickBtnRideDown;
            UIEventListener.Get(btnLoversCloths).onClick = OnClickBtnLoversCloths; 
            // Fitting logic is created once per window instance and reinitialised on every show.
            m_FittingClothes = new BagFittingClothesLogic();

            Transform rightCurrency = this.transform.Find("UI_CommonCurrency/Panel_20/Anchor_TR");

            // Safe area adjustments for the currency anchors and the side panels of this window's
            // hierarchy.
            SafeArea.AddComponent(rightCurrency,
                ESafeArea.Right,
                new List<string>
                {
                    "CurrencyRoot/Sprite_TopCurrencyBG"
                });
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_17/Anchor_CL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_17/Anchor_CR"), ESafeArea.Right);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // The event names must match those in RemoveMessage exactly, or the handlers stay
            // registered.
            Messenger<uint>.AddListener("OnRefreshExchangeItem", OnRefreshExchangeItemRes);
            Messenger<uint>.AddListener("OnExchangeItem", OnWishingWellExchangeItemRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<uint>.RemoveListener("OnRefreshExchangeItem", OnRefreshExchangeItemRes);
            Messenger<uint>.RemoveListener("OnExchangeItem", OnWishingWellExchangeItemRes);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Sized to the screen at show time, with a 24-bit depth buffer.
            renderTex = RenderTexture.GetTemporary(Screen.width, Screen.height, 24);
            renderTex.antiAliasing = 2; // 为该RenderTexture开启2倍抗锯齿
            renderTex.filterMode = FilterMode.Bilinear; // 为该RenderTexture启用双线性过滤模式
            renderTex.wrapMode = TextureWrapMode.Clamp; // 为该RenderTexture设置WrapMode值为Clamp。
            // The wishing well camera renders into this texture, and m_background displays it.
            Common.AppInterface.GUIModule.WishingWellCtrl.SetCameraTargetTx(renderTex);
            m_background.mainTexture = renderTex;
            // Fitting data is initialised before InitData, because each cell's Show calls
            // CheckClothEquiped, which reads the try-on state through IsTryOnByItem.
            m_FittingClothes.InitData();
            // The coroutine runs on a shared UI runner, so the model may finish loading after
            // InitData. selfCharacter and the controller's TargetPlayer stay unset until then.
            UICoroutine.uiCoroutine.StartCoroutine(ShowModel());
            InitData();

            //情侣换装按钮状态设置
            CheckBtnLoverClothsState();

            // If the original outfit includes a vehicle, isRideOn is reset to true and the ride
            // button is shown white. Otherwise the button is hidden.
            if (m_FittingClothes.HasClothInOrigin(ItemCloth_3rdType.Vehicle))
            {
                isRideOn = true;
                m_BtnRideDown.color = Color.white;
                m_BtnRideDown.cachedGameObject.SetActive(true);
            }
            else
            {
                m_BtnRideDown.cachedGameObject.SetActive(false);
            }
        }

        void InitData()
        {
            // Maps exchange config ID to exchanged count. Cell order follows the dictionary's key
            // enumeration order.
            Dictionary<uint, uint> dicExchangedInfo = CSingleton<ClientWishingWell>.Singleton.GetWishingWellExchangeData();
            List<uint> listConfigID = new List<uint>(dicExchangedInfo.Keys);
            int itemCount = listConfigID.Count;
            for (var i = 0; i < m_ArryExchangeItem.Length; ++i)
            {
                if (i >= itemCount)
                {
                    m_ArryExchangeItem[i].Hide();
                }
                else
                {
                    // An ID counts as exchanged when its count is at least 1. For example, {101:0,
                    // 102:2} with four cells shows 101 open and 102 exchanged, and hides the last
                    // two cells.
                    m_ArryExchangeItem[i].Show(listConfigID[i], dicExchangedInfo[listConfigID[i]] >= 1, this);
                    m_ArryExchangeItem[i].RefreshSelected(m_SelectExchangeID);
                }
            }

            ShowRefreshPrice();
        }

        void ShowRefreshPrice()
        {
            List<uint> listPrice = CSingleton<ClientWishingWell>.Singleton.ListRefreshPrice;
            uint limitCount = CSingleton<ClientWishingWell>.Singleton.MaxRefreshNum;
            uint refreshCount = CSingleton<ClientWishingWell>.Singleton.RefreshCount;

            // When the counts are inconsistent, the method logs an error and leaves the refresh
            // labels and m_CurRefreshPrice unchanged.
            if (limitCount < 0 || limitCount < refreshCount)
            {
                Debug.LogError(string.Format("刷新次数错误  最大次数：{0}    刷新次数：{1}", limitCount, refreshCount));
                return;
            }

            // Remaining refreshes are the limit minus the refreshes used, for example 3 - 1 shows
            // 2/3.
            m_LabelRefreshTips.text = string.Format(Localization.Get("[000000]剩余刷新次数：[14ff00]{0}[-]/{1}"), limitCount - refreshCount, limitCount);

            // The price tier is indexed by refresh count and clamped to the last entry. With
            // prices [10, 20, 50], refreshCount 1 gives 20 and refreshCount 5 gives 50.
            m_CurRefreshPrice = refreshCount >= listPrice.Count ? listPrice[listPrice.Count - 1] : listPrice[(int) refreshCount];
            m_LabelRefreshPrice.text = m_CurRefreshPrice.ToString();
            m_SpRefreshCurrency.spriteName = CommonClass.GetCurrencySpriteName(CSingleton<ClientWishingWell>.Singleton.RefreshCurrency);
            m_SpRefreshCurrency.MakePixelPerfect();
        }

        IEnumerator ShowModel()
        {
            // The wait overlay stays up until the load callback sets isLoad.
            UIMessageMgr.ShowMsgWait(true);
            bool isLoad = false;
            Common.AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID,
                CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(),
                (result) =>
                {
                    isLoad = true;
                    selfCharacter = result;
                    // The role camera is created once the model exists, and the controller then
                    // targets it.
                    selfCharacter.CreateRoleCamera();
                    m_CharacterCtrl.TargetPlayer = selfCharacter;
                }, CSingleton<ClientSpirit>.Singleton.LeadingSpirit);
            // Polls once per frame until the callback has fired.
            while (!isLoad)
            {
                yield return null;
            }

            UIMessageMgr.ShowMsgWait(false);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (selfCharacter != null)
            {
                // The UI character is destroyed by its number, but only if the model finished
                // loading.
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(selfCharacter.number);
            }

            m_CharacterCtrl.TargetPlayer = null;
            if (renderTex != null)
            {
                m_background.mainTexture = null;
                RenderTexture.ReleaseTemporary(renderTex);
                renderTex = null;
            }
            // Hides every cell and resets the selection to 0 so the next show starts with nothing
            // selected.
            ClearData();
            m_SelectExchangeID = 0;
            m_FittingClothes.CleanData();
        }

        public void ClearData()
        {
            for (var i = 0; i < m_ArryExchangeItem.Length; ++i)
            {
                m_ArryExchangeItem[i].Hide();
            }
        }

        void OnClickBtnClose(GameObject go)
        {
            // Hides this window first, then notifies the wishing well window, which must be open
            // for the cast result to be used.
            UIManager.HideUIWnd(UIID);
            var wishingWellWnd = UIManager.GetUIWnd(UIFlag.ui_wishingwell) as UI_WishingWellWnd;
            wishingWellWnd.OnStarExchangeWndCallback();
        }

        void OnClickRefreshItem(GameObject go)
        {
            uint limitCount = CSingleton<ClientWishingWell>.Singleton.MaxRefreshNum;
            // The client blocks the request once the used refreshes reach the limit, before any
            // currency check.
            if (CSingleton<ClientWishingWell>.Singleton.RefreshCount >= limitCount)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("ESpriteExchangeRefreshRes_NoCount"));
                return;
            }

            // The request is sent only when the currency check passes. The wait overlay shown
            // afterwards is cleared in OnRefreshExchangeItemRes.
            if (CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(CSingleton<ClientWishingWell>.Singleton.RefreshCurrency, m_CurRefreshPrice, false))
            {
                CSingleton<ClientWishingWell>.Singleton.RefreshExchangeItem();
                UIMessageMgr.ShowMsgWait(true);
            }
        }

        void OnClickRefreshModel(GameObject go)
        {
            // Resets the fitting state to the current outfit, so every tried-on item is dropped
            // and the model is redressed.
            m_FittingClothes.InitData();
            selfCharacter.ChangeAllCostumes(
                CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(),
                true);
            // RefreshRideOnState uses the controller's TargetPlayer, which is set only after the
            // model has loaded.
            RefreshRideOnState();
            for (var i = 0; i < m_ArryExchangeItem.Length; ++i)
            {
                m_ArryExchangeItem[i].CheckClothEquiped(this);
            }

            //情侣衣柜按钮状态设置
            CheckBtnLoverClothsState();
        }

        public void OnClickItemSelf(uint exchangeID, ClientItemData itemData)
        {
            // The cells are repainted only when the selection actually changes.
            if (m_SelectExchangeID != exchangeID)
            {
                m_SelectExchangeID = exchangeID;
                for (var i = 0; i < m_ArryExchangeItem.Length; ++i)
                {
                    m_ArryExchangeItem[i].RefreshSelected(m_SelectExchangeID);
                }
            }

            //更换服装
            if (itemData.IsEquip())
            {
                // TryOnCloth decides whether this click puts the item on or takes it off. Any
                // other result leaves the model unchanged.
                var tryResult = m_FittingClothes.TryOnCloth(itemData);
                if (tryResult == TryClothType.TryOn)
                {
                    selfCharacter.PutOnOneCostumes(itemData, true);
                }
                else if (tryResult == TryClothType.TryOff)
                {
                    selfCharacter.PutOffOneCostumes(itemData, false);
                }

                // Mount state is reapplied after the costume change, then the equipped markers and
                // the lovers button are refreshed.
                RefreshRideOnState();

                //刷新穿上的状态
                for (var i = 0; i < m_ArryExchangeItem.Length; ++i)
                {
                    m_ArryExchangeItem[i].CheckClothEquiped(this);
                }

                //情侣衣柜按钮状态设置
                CheckBtnLoverClothsState();
            }
        }

        public bool IsTryOnByItem(ClientItemData item)
        {
            // Uses the fitting state when it exists, and otherwise falls back to the item's own
            // IsEquiped flag.
            if (m_FittingClothes != null)
            {
                return m_FittingClothes.IsTryOn(item);
            }

            return item.IsEquiped;
        }

        public void OnClickItemExchange(Item_t_wish_pool_exchange config)
        {
            // Checks the owned material count against the config's required count before sending.
            // The reply arrives through the OnExchangeItem event.
            if (CSingleton<ClientItem>.Singleton.GetItemAllCount(config.MaterialItem.ItemID) >= config.MaterialItem.ItemCount)
            {
                CSingleton<ClientWishingWell>.Singleton.ExchangeItem(config.f_ExchangeID);
                UIMessageMgr.ShowMsgWait(true);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("Wishing_StarStoneNotEnouh"));
            }
        }

        #region MessageRes

        void OnWishingWellExchangeItemRes(uint code)
        {
            UIMessageMgr.ShowMsgWait(false);
            // Code 0 means success. Any other code is used directly as a localization key for the
            // error tip.
            if (code == 0)
            {
                var dicInfo = CSingleton<ClientWishingWell>.Singleton.GetWishingWellExchangeData();
                UIMessageMgr.ShowMessageTips(Localization.Get("Wishing_ExchangeSuc"));
                for (var i = 0; i < m_ArryExchangeItem.Length; ++i)
                {
                    // Each cell re-reads its state from fresh exchange data. IDs missing from the
                    // data count as not exchanged.
                    var isExchanged = dicInfo.ContainsKey(m_ArryExchangeItem[i].ExchangeID) ? dicInfo[m_ArryExchangeItem[i].ExchangeID] >= 1 : false;
                    m_ArryExchangeItem[i].RefreshExchanged(isExchanged);
                    // Selection is reapplied so the selected cell switches to the grey button once
                    // it is exchanged.
                    m_ArryExchangeItem[i].RefreshSelected(m_SelectExchangeID);
                }
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(code.ToString()));
            }
        }

        void OnRefreshExchangeItemRes(uint code)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (code == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("Wishing_RefreshItemSuc"));
                // A successful refresh rebuilds every cell from the new exchange data.
                // m_SelectExchangeID is kept, so a matching ID stays selected.
                ClearData();
                InitData();

            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(code.ToString()));
            }
        }
        #endregion

        #region 坐骑处理相关

        /// <summary>
        /// Mount toggle state. OnShowWnd sets it to true when the outfit includes a vehicle.
        /// </summary>
        private bool isRideOn = true;

        void OnClickBtnRideDown(GameObject go)
        {
            // Clicks are ignored until the model has loaded and TargetPlayer is set.
            if (m_CharacterCtrl.TargetPlayer != null)
            {
                isRideOn = !isRideOn;
                RefreshRideOnState();
            }
        }

        private void RefreshRideOnState()
        {
            if (isRideOn)
            {
                m_CharacterCtrl.TargetPlayer.RideOnVehicle();
                m_BtnRideDown.color = Color.white;
            }
            else
            {
                // After dismounting, CheckCanFly runs on the player.
                m_CharacterCtrl.TargetPlayer.RideDownVehicle();
                m_CharacterCtrl.TargetPlayer.CheckCanFly();
                m_BtnRideDown.color = Color.black;
            }
        }
        #endregion


        #region 情侣衣柜相关
        /// <summary>
        /// 按钮事件回调
        /// </summary>
        private void OnClickBtnLoversCloths(GameObject go)
        {
            // Opens the lovers wardrobe at the index found by the last CheckBtnLoverClothsState
            // call.
            UI_LoversClothsShowWnd.CreateUI(loversShowIndex);
        }
        /// <summary>
        /// 检测服装按钮显示状态
        /// </summary>
        void CheckBtnLoverClothsState()
        {
            if (m_FittingClothes != null)
            {
                // The index is reset before HasLoversCloths fills it by reference. The button is
                // shown only when that call returns true.
                loversShowIndex = 0;
                btnLoversCloths.SetActive(m_FittingClothes.HasLoversCloths(ref loversShowIndex));
            }
        }
        #endregion

    }
}
