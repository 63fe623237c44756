/*
 * Exchange shop window. On show it builds the scroll rows once, fills mItemList with Witchshop
 * entries for the player's sex or for both sexes, and loads a UI model of the player in the
 * current clothes. The wrap helper calls OnInitItem to bind rows to slices of mItemList. Cell
 * clicks return through OnClickItemSelf, which tracks the selected exchange ID, toggles try-on on
 * the model through BagFittingClothesLogic and refreshes all rows. Server replies arrive through
 * the Activity_BusinessExchangeRes message, and hiding destroys the model, empties the cells and
 * clears selection and try-on state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using NewPlayer;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_SirenExchangeShopWnd : Modules.UI.UIWndBase
    {
        [SerializeField]
        UITextureEx m_textureBg;
        [SerializeField]
        GameObject m_btnClose;
        [SerializeField]
        UICharacterTextureCtrl m_characterCtrl;
        [SerializeField]
        GameObject refreshModelBtn;
        [SerializeField]
        UI_SirenExchangeRow RowPrefab;
        [SerializeField]
        UIScrollView ScrollView;
        [SerializeField]
        UIWrapContentHelper WrapContent;

        uint m_CurRefreshPrice = 0;
        /// <summary>
        /// Exchange ID of the selected entry; 0 after the window hides.
        /// </summary>
        ushort m_SelectExchangeID = 0;
        /// <summary>
        /// Chooses the branch taken in RefreshRideOnState.
        /// </summary>
        bool isRideOn = true;
        /// <summary>
        /// Try-on state for the model: created once in InitWndOnAwake, reset on each show and
        /// cleared on hide.
        /// </summary>
        BagFittingClothesLogic m_FittingClothes;
        /// <summary>
        /// Row components created by the wrap helper and looked up by wrap index in OnInitItem.
        /// </summary>
        List<UI_SirenExchangeRow> mRowList = new List<UI_SirenExchangeRow>();
        /// <summary>
        /// Entries visible to the current player, rebuilt on every show.
        /// </summary>
        List<Item_t_Witchshop> mItemList = new List<Item_t_Witchshop>();
        //self
        UIPlayer selfCharacter = null;

        Item_t_sundry RefreshPriceConfig;
        private bool isTips = false;
        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_siren_exchange;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Removed again in RemoveMessage with the same key and handler.
            Messenger<GameMsg_S2C_WitchshopExchangeRes, ushort>.AddListener("Activity_BusinessExchangeRes", OnExchangeItemRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<GameMsg_S2C_WitchshopExchangeRes, ushort>.RemoveListener("Activity_BusinessExchangeRes", OnExchangeItemRes);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_btnClose).onClick = this.OnClickBtnClose;
            UIEventListener.Get(refreshModelBtn).onClick = OnClickRefreshModel;
            m_FittingClothes = new BagFittingClothesLogic();
            // Rows are bound to data through OnInitItem whenever the wrap helper initialises a
            // cell.
            WrapContent.onInitItem = OnInitItem;
            m_textureBg.SetMainTexture("UI_BG/", "BG_SirenShop");
            SafeArea.AddComponent(base.transform.Find("UI_CommonCurrency/Panel_28/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(base.transform.Find("UI_CommonCurrency/Panel_28/Anchor_TR"), ESafeArea.Right, new List<string> { "CurrencyRoot/Sprite_TopCurrencyBG" });
            SafeArea.AddComponent(base.transform.Find("Panel_27/Anchor_CL"), ESafeArea.Left);
            SafeArea.AddComponent(base.transform.Find("Panel_27/Anchor_CR"), ESafeArea.Right);

        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            Messenger<bool>.Broadcast("Activity_SirenShopWndIsOpen", true);
            OnShowWndSync();
        }

        private void OnShowWndSync()
        {
            // Rows are created only on the first show, and later shows reuse mRowList. Cells
            // without a UI_SirenExchangeRow component are not added.
            if (!WrapContent.WasInitPrefab)
            {
                List<GameObject> cellList = WrapContent.PrepareCell(RowPrefab.gameObject);
                for (int i = 0, length = cellList.Count; i < length; i++)
                {
                    UI_SirenExchangeRow itemBag = cellList[i].GetComponent<UI_SirenExchangeRow>();
                    if (itemBag)
                    {
                        mRowList.Add(itemBag);
                    }
                }
            }
            m_FittingClothes.InitData();

            mItemList.Clear();
            var list = Config_t_Witchshop.Singleton.Array;
            // An entry matches when its f_Gender equals the player's sex as a byte or is
            // Sex_Type.BOTHS.
            var plyerSex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
            for (int i = 0, length = list.Length; i < length; i++)
            {
                if ((byte)plyerSex == list[i].f_Gender
                    || list[i].f_Gender == (byte)Sex_Type.BOTHS)
                {
                    mItemList.Add(list[i]);
                }

            }
            WrapContent.SetItemRange(mItemList.Count);
            WrapContent.ResetPanelAndClildPos();

            // Runs on UICoroutine's host rather than on this window.
            UICoroutine.uiCoroutine.StartCoroutine(ShowModel());
        }

        /// <summary>
        /// Keeps the wait indicator up and polls once per frame until the ShowUIPlayer callback
        /// stores the model, creates its camera and hands it to m_characterCtrl.
        /// </summary>
        IEnumerator ShowModel() {
            UIMessageMgr.ShowMsgWait(true);
            bool isLoad = false;

            Common.AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID,
                CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(),
                (UIPlayer result) => {
                    isLoad = true;
                    selfCharacter = result;
                    selfCharacter.CreateRoleCamera();
                    m_characterCtrl.TargetPlayer = selfCharacter;
                },
                 CSingleton<ClientSpirit>.Singleton.LeadingSpirit
                );

            while (!isLoad)
            {
                yield return null;
            }
            UIMessageMgr.ShowMsgWait(false);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            Messenger<bool>.Broadcast("Activity_SirenShopWndIsOpen", false);
            // The model exists only once ShowModel's callback has run.
            if (selfCharacter != null)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(selfCharacter.number);
            }
            m_characterCtrl.TargetPlayer = null;
            HideAllItems();
            // Resetting the selection makes the first click after the next show refresh every row.
            this.m_SelectExchangeID = 0;
            this.m_FittingClothes.CleanData();

            // 清除红点
            CSingleton<ClientSetting>.Singleton.SetBusinessShopHaveNewItem();
        }

        public void HideAllItems()
        {
            for(int i = 0, count = mRowList.Count; i < count; i++)
            {
                mRowList[i].HideAllItem();
            }
        }

        /// <summary>
        /// A row whose first index is past the end of mItemList is left unchanged; otherwise it is
        /// filled starting at minIndex.
        /// </summary>
        void OnInitItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (minIndex < mItemList.Count)
            {
                mRowList[wrapIndex].InitRow(minIndex, maxIndex, mItemList, this);
            }
        }

        /// <summary>
        /// Falls back to the item's own equipped flag when no fitting logic exists.
        /// </summary>
        public bool IsTryOnByItem(ClientItemData item)
        {
            if (m_FittingClothes != null)
            {
                return this.m_FittingClothes.IsTryOn(item);
            }
            else
            {
                return item.IsEquiped;
            }
        }

        void OnExchangeItemRes(GameMsg_S2C_WitchshopExchangeRes msg, ushort curExchangeID)
        {
            UIMessageMgr.ShowMsgWait(false);
            // Code 0 is success; any other code is shown as a tip by its string form. On success
            // every row gets the exchanged ID, and only the matching cell refreshes.
            if (msg.m_nMsgCode == 0)
            {
                UIMessageMgr.ShowMessageTipsById(Localization.Get("兑换成功"));
                for (int i = 0,count = mRowList.Count; i < count; i++)
                {
                    mRowList[i].RefreshExchanged(curExchangeID);
                }
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
            }
        }
        #region UI Listener
        /// <summary>
        /// Returns to the business street window after closing.
        /// </summary>
        void OnClickBtnClose(GameObject go)
        {
            Close();
            UIManager.ShowUISync(UIFlag.ui_business_street);
        }

        /// <summary>
        /// Drops all try-on state and dresses the model again in the currently equipped clothes.
        /// </summary>
        private void OnClickRefreshModel(GameObject go)
        {
            this.m_FittingClothes.InitData();
            selfCharacter.ChangeAllCostumes(CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth());
            RefreshRideOnState();
        }

        public void OnClickItemSelf(ushort exchangeID, ClientItemData itemData)
        {
            // Rows are refreshed only when the selection changes; clicking the selected entry
            // again goes straight to try-on.
            if (m_SelectExchangeID != exchangeID)
            {
                m_SelectExchangeID = exchangeID;
                for (int i = 0, count = mRowList.Count; i < count; i++)
                {
                    mRowList[i].RefreshSelected(this.m_SelectExchangeID);
                }
            }
            // Only equipment is tried on. TryOnCloth says whether to put the item on or take it
            // off, the model follows, and every cell's tag is updated.
            if (itemData.IsEquip())
            {
                var tryOnType = m_FittingClothes.TryOnCloth(itemData);
                if (tryOnType == TryClothType.TryOn)
                {
                    selfCharacter.PutOnOneCostumes(itemData);
                }
                else if (tryOnType == TryClothType.TryOff)
                {
                    selfCharacter.PutOffOneCostumes(itemData, false);
                }
                RefreshRideOnState();
                for (int i = 0, count = mRowList.Count; i < count; i++)
                {
                    mRowList[i].CheckClothEquiped(this);
                }
            }
        }
        #endregion

        /// <summary>
        /// Uses the model held by m_characterCtrl, so ShowModel must have finished. When not
        /// riding, the model gets off the vehicle and flying is checked again.
        /// </summary>
        void RefreshRideOnState()
        {
            if (isRideOn)
            {
                m_characterCtrl.TargetPlayer.RideOnVehicle();
            }
            else
            {
                m_characterCtrl.TargetPlayer.RideDownVehicle();
                m_characterCtrl.TargetPlayer.CheckCanFly();
            }
        }
    } 
}
