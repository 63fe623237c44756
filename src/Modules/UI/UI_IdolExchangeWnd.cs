/*
 * Drives the idol shop exchange window. On show it resets the try-on state, loads the player's
 * model in a coroutine, and fills a wrapped scroll list from the idol shop config, filtered by the
 * player's sex. Rows are built once from a prefab and reused, and the wrap helper's init callback
 * hands each row a slice of the filtered list. Clicking an item selects it in every row and, for
 * equipment, toggles it on the model through BagFittingClothesLogic, then updates riding, equipped
 * markers and the lovers-outfit button. Refresh and exchange results arrive as Messenger events,
 * and hiding releases the model and background and re-shows the combination window.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Messenger;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;
using JallaRa;
using System;
using NewPlayer;
using Common;

namespace Modules.UI
{
    public class UI_IdolExchangeWnd : UIWndBase
    {
        [SerializeField]
        private UITexture m_textureBg;
        [SerializeField]
        private GameObject m_btnClose;

        [SerializeField]
        private GameObject m_btnRefreshItem;

        [SerializeField]
        private UILabel m_labelRefreshPrice;

        [SerializeField]
        private UICharacterTextureCtrl m_characterCtrl;

        [SerializeField]
        private GameObject refreshModelBtn;

        [SerializeField]
        private UISprite m_BtnRideDown;	// 是否骑乘

        [SerializeField]
        private GameObject btnLoversCloths;

        [SerializeField]
        private UISprite m_SpRefreshCurrency;

        [SerializeField]
        private UI_IdolExchargeRow RowPrefab;

        [SerializeField]
        private UIScrollView ScrollView;

        [SerializeField]
        private UIWrapContentHelper WrapContent;
        MainImageAssetItem m_bgAsset;
        /// <summary>
        /// Price of the next refresh, set in RefreshUI and checked against the player's currency in
        /// OnClickRefreshItem.
        /// </summary>
        uint m_CurRefreshPrice;
        /// <summary>
        /// Exchange ID of the selected entry; OnHideWnd resets it to 0.
        /// </summary>
        ushort m_SelectExchangeID;
        BagFittingClothesLogic m_FittingClothes;
        NewPlayer.UIPlayer selfCharacter;

        /// <summary>
        /// Sundry config entry supplying the refresh price list and its currency type.
        /// </summary>
        Item_t_sundry RefreshPriceConfig;


        /// <summary>
        /// Set when a refresh is paid for, so the RefreshUI triggered by the refresh response shows
        /// a success tip; it stays set until OnShowWndSync clears it on the next showing.
        /// </summary>
        bool isTips = false;
        /// <summary>
        /// One component per prepared cell; OnInitItem indexes it by wrapIndex, so its order must
        /// match the list PrepareCell returned.
        /// </summary>
        List<UI_IdolExchargeRow> mRowList = new List<UI_IdolExchargeRow>();
        /// <summary>
        /// Config entries valid for the player's sex, rebuilt on every RefreshUI.
        /// </summary>
        List<Item_t_idolshop> mItemList = new List<Item_t_idolshop>();

        bool isRideOn = true;

        /// <summary>
        /// Filled by HasLoversCloths in CheckBtnLoverClothsState and handed to the lovers outfit
        /// window.
        /// </summary>
        uint loversShowIndex;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_idol_exchange;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_btnClose).onClick = OnClickBtnClose;
            UIEventListener.Get(m_btnRefreshItem).onClick = OnClickRefreshItem;

            UIEventListener.Get(refreshModelBtn).onClick = OnClickRefreshModel;
            UIEventListener.Get(m_BtnRideDown.cachedGameObject).onClick = OnClickBtnRideDown;
            UIEventListener.Get(btnLoversCloths).onClick = OnClickBtnLoversCloths;

            // Entry 26 of the sundry table is the one whose PriceList and f_CurrencyType RefreshUI
            // reads.
            RefreshPriceConfig = Config_t_sundry.Singleton.GetConfig(26);
            m_FittingClothes = new BagFittingClothesLogic();
            // The callback must be set before any refresh, since it is what fills rows with config
            // entries.
            WrapContent.onInitItem = OnInitItem;

            m_bgAsset = new MainImageAssetItem("UI_BG/", "BG_Common", true);
            m_bgAsset.Load(() =>
            {
                m_textureBg.mainTexture = m_bgAsset.TexObject;
            });

            SafeArea.AddComponent(transform.Find("Panel_17/Anchor_CL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_17/Anchor_CL/ModelTextureCtrl"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_17/Anchor_CR"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TR"), ESafeArea.Right, new List<string>() { "CurrencyRoot/Sprite_TopCurrencyBG" });
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Fitting data is reset before the lovers button check and the vehicle check, because
            // both read it.
            m_FittingClothes.InitData();
            CheckBtnLoverClothsState();
            // The model loads on a shared UI coroutine runner, so the rest of the show sequence
            // runs without waiting for it.
            UICoroutine.uiCoroutine.StartCoroutine(ShowModel());
            OnShowWndSync();

            // The ride toggle is shown only when the original outfit includes a vehicle, and each
            // showing starts in the riding state.
            if (m_FittingClothes.HasClothInOrigin(ClientData.ItemCloth_3rdType.Vehicle))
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

        void OnShowWndSync()
        {
            // Cells are created from the prefab once; later showings reuse the rows already in
            // mRowList.
            if (!WrapContent.WasInitPrefab)
            {
                List<GameObject> goList = WrapContent.PrepareCell(RowPrefab.gameObject);
                for (int i = 0, len = goList.Count; i < len; i++)
                {
                    UI_IdolExchargeRow row = goList[i].GetComponent<UI_IdolExchargeRow>();
                    mRowList.Add(row);
                }
            }
     
            isTips = false;
            RefreshUI();
        }

        IEnumerator ShowModel()
        {
            // The wait indicator stays up until the load callback sets isLoad; the loop polls once
            // per frame.
            UIMessageMgr.ShowMsgWait(true);
            bool isLoad = false;
            AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID, CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(), (result) =>
            {
                isLoad = true;
                selfCharacter = result;
                selfCharacter.CreateRoleCamera();
                m_characterCtrl.TargetPlayer = selfCharacter;                
            }, CSingleton<ClientSpirit>.Singleton.LeadingSpirit, false, true);

            while (!isLoad)
            {
                yield return null;
            }
            UIMessageMgr.ShowMsgWait(false);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // The UI model is destroyed by its number; the texture control is cleared afterwards
            // regardless.
            if (selfCharacter != null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(selfCharacter.number);
            
            }

            m_characterCtrl.TargetPlayer = null;
            HideAllItems();
            m_SelectExchangeID = 0;
            m_FittingClothes.CleanData();

            if (m_bgAsset != null)
            {
                m_textureBg.mainTexture = null;
                m_bgAsset.Destroy();
                m_bgAsset = null;
            }

            UIWndBase wnd = UIManager.GetUIWnd(UIFlag.ui_idol_combination);

            if (wnd != null)
                wnd.SetActiveByRoot(true);
        }

        public void HideAllItems()
        {
            for (int i = 0, len = mRowList.Count; i < len; i++)
            {
                mRowList[i].HideAllItem();
            }
        }

        /// <summary>
        /// minIndex is the first filtered entry this row shows. When it lies past the end of the
        /// list, the row is left as it was; otherwise the row hides its own slots that run past the
        /// end.
        /// </summary>
        void OnInitItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (minIndex < mItemList.Count)   // 配置表没有这么多项
            {
                mRowList[wrapIndex].InitRow(minIndex, maxIndex, mItemList,this);
            }
        }

        /// <summary>
        /// Without fitting logic, the item's own equipped flag is the answer.
        /// </summary>
        public bool IsTryOnByItem(ClientItemData item)
        {
            if (m_FittingClothes != null)
            {
                return m_FittingClothes.IsTryOn(item);
            }

            return item.IsEquiped;
        }

        /// <summary>
        /// Also the handler for the ExchangeRefreshRes event, so a server refresh rebuilds the list
        /// and recomputes the price.
        /// </summary>
        public void RefreshUI()
        {
            if (isTips)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("刷新成功"));
            }

            mItemList.Clear();

            Item_t_idolshop[] configArray = Config_t_idolshop.Singleton.Array;
            Sex_Type sex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;

            // 只检索合法性别的列表
            for (int i = 0, len = configArray.Length; i < len; ++i)
            {
                // An entry is kept when its gender byte equals the player's sex or is 2; entries
                // with gender 2 therefore appear for either sex.
                if (((byte)sex == configArray[i].f_Gender) || (configArray[i].f_Gender == 2))
                {
                    mItemList.Add(configArray[i]);
                }
            }

            // The range is set before positions are reset, so the wrap helper re-inits rows
            // against the new count from the top.
            WrapContent.SetItemRange(mItemList.Count);
            WrapContent.ResetChildPositions();

            for (int i = 0, len = mRowList.Count; i < len; i++)
            {
                mRowList[i].RefreshSelected();
            }

            uint refreshCount = CSingleton<ClientIdol>.Singleton.IdolExchangeInfo.m_nRefreshCount;

            // The refresh count indexes the price list and is clamped to its last entry: with
            // prices [10, 20, 50], count 1 gives 20 and count 5 gives 50.
            m_CurRefreshPrice = refreshCount >= RefreshPriceConfig.PriceList.Count ? RefreshPriceConfig.PriceList[RefreshPriceConfig.PriceList.Count - 1] : RefreshPriceConfig.PriceList[(int)refreshCount];
            m_labelRefreshPrice.text = m_CurRefreshPrice.ToString();
            m_SpRefreshCurrency.spriteName = CommonClass.GetCurrencySpriteName((MallCurrencyType)RefreshPriceConfig.f_CurrencyType);
            m_SpRefreshCurrency.MakePixelPerfect();
        }

        /// <summary>
        /// Code 0 marks every row's matching entry as exchanged; any other code is shown as a tip
        /// using the code's text as its ID.
        /// </summary>
        void OnExchangeItemRes(GameMsg_S2C_Idol_ExchangeItemRes msg, ushort curExchangeID)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                UIMessageMgr.ShowMessageTipsById(Localization.Get("兑换成功"));
                for (int i = 0, len = mRowList.Count; i < len; i++)
                {
                    mRowList[i].RefreshExchanged(curExchangeID);
                }
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
            }
        }

        /// <summary>
        /// When opened from the business street, closing goes back there instead of simply closing.
        /// </summary>
        void OnClickBtnClose(GameObject go)
        {
            if (PreUIID == UIFlag.ui_business_street)
            {
                UIManager.ShowUISync(UIFlag.ui_business_street, UIFlag.none, false, null, UIID);
            }
            else
            {
                Close();
            }
        }

        void OnClickRefreshItem(GameObject go)
        {
            byte refreshCount = CSingleton<ClientIdol>.Singleton.IdolExchangeInfo.m_nRefreshCount;
            int refreshCountMax = CSingleton<ClientVIP>.Singleton.Config.f_RefreshNumOfStarCoinExchange;

            // Refreshing is refused once the count reaches the VIP refresh limit.
            if (refreshCount >= refreshCountMax)
            {
                ClientVIP.Singleton.ShowTimesNotEnough();
                return;
            }

            bool isEnough = CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(CSingleton<ClientIdol>.Singleton.refreshCurrencyType, m_CurRefreshPrice);

            // The request is sent only when the currency check returns true.
            if (isEnough)
            {
                // Set before sending so the RefreshUI run by the response shows the success tip.
                isTips = true;
                ClientIdol.Singleton.SendMsgExchangeRefresh();
            }
        }

        void OnClickRefreshModel(GameObject go)
        {
            // Resets try-on state and re-dresses the model in the currently equipped outfit, then
            // reapplies ride state and the lovers button.
            m_FittingClothes.InitData();
            selfCharacter.ChangeAllCostumes(CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(), true);
            RefreshRideOnState();
            CheckBtnLoverClothsState();
        }

        void OnClickBtnRideDown(GameObject go)
        {
            // The toggle is ignored until a model is attached to the texture control.
            if (m_characterCtrl.TargetPlayer != null)
            {
                isRideOn = !isRideOn;

                RefreshRideOnState();
            }
        }

        void OnClickBtnLoversCloths(GameObject go)
        {
            UI_LoversClothsShowWnd.CreateUI(loversShowIndex);
        }

        public void OnClickItemSelf(ushort exchangeID, ClientItemData itemData)
        {
            // Rows are re-marked only when the selection changes; clicking the selected entry
            // again skips this.
            if (m_SelectExchangeID != exchangeID)     // 选择新的ID
            {
                m_SelectExchangeID = exchangeID;
                for (int i = 0, len = mRowList.Count; i < len; i++)
                {
                    mRowList[i].RefreshSelected(m_SelectExchangeID);
                }
            }

            // Only equipment is tried on; other items are just selected.
            if (itemData.IsEquip())
            {
                // TryOn puts the item on the model and TryOff takes it off; any other result
                // leaves the model unchanged.
                TryClothType res = m_FittingClothes.TryOnCloth(itemData);

                if (res == TryClothType.TryOn)
                {
                    selfCharacter.PutOnOneCostumes(itemData, true);
                }
                else if (res == TryClothType.TryOff)
                {
                    selfCharacter.PutOffOneCostumes(itemData);
                }
                RefreshRideOnState();
                // Each row rechecks its equipped markers, receiving this window so it can query
                // the try-on state.
                for (int i = 0, len = mRowList.Count; i < len; i++)
                {
                    mRowList[i].CheckClothEquiped(this);
                }

                CheckBtnLoverClothsState();
            }
        }

        /// <summary>
        /// White marks riding and black marks dismounted; after dismounting, CheckCanFly is run on
        /// the model.
        /// </summary>
        void RefreshRideOnState()           // 是否骑乘
        {
            if(isRideOn == true)
            {
                m_characterCtrl.TargetPlayer.RideOnVehicle();
               
                m_BtnRideDown.color = Color.white;
            }
            else
            {
                m_characterCtrl.TargetPlayer.RideDownVehicle();
                m_characterCtrl.TargetPlayer.CheckCanFly();
             
                m_BtnRideDown.color = Color.black;
            }
        }

        void CheckBtnLoverClothsState()
        {
            if (m_FittingClothes != null)
            {
                // The index is reset before HasLoversCloths fills it by ref; the button is visible
                // only when that call returns true.
                loversShowIndex = 0;
                btnLoversCloths.SetActive(m_FittingClothes.HasLoversCloths(ref loversShowIndex));
            }
        }

        /// <summary>
        /// ExchangeRes carries the server reply and the exchanged ID; ExchangeRefreshRes reruns
        /// RefreshUI.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<GameMsg_S2C_Idol_ExchangeItemRes, ushort>.AddListener("ExchangeRes", OnExchangeItemRes);
            Messenger.AddListener("ExchangeRefreshRes", RefreshUI);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<GameMsg_S2C_Idol_ExchangeItemRes, ushort>.RemoveListener("ExchangeRes", OnExchangeItemRes);
            Messenger.RemoveListener("ExchangeRefreshRes", RefreshUI);
        }
    }
}
