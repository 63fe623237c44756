/*
 * Previews a list of reward items on the player's own character model. On show, it reads the item
 * ID list from the window data and clones row cells into a wrap-content helper the first time
 * only. It sizes the helper to the list count, loads the try-on state from the equipped clothes
 * and starts a coroutine that builds the model. Clicking a row marks that item selected in every
 * row; for equipment it also puts the item on or takes it off the model through the fitting logic,
 * then reapplies the ride state and redraws each row's equipped mark. Hiding destroys the model
 * and clears the fitting data, and the refresh button restores the equipped outfit.
 */
using ClientData;
using Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_CommonRewardPreviewWnd : UIWndBase
    {

        [SerializeField] private UITexture m_TxBG;
        [SerializeField] private GameObject m_BtnClose;
        [SerializeField] private GameObject m_BtnRefreshModel;
        [SerializeField] private GameObject m_PrefabCellRow;
        [SerializeField] private UIWrapContentHelper m_WrapContentHelp;
        [SerializeField] private UIScrollView m_CellView;
        [SerializeField] private UICharacterTextureCtrl m_CharacterCtrl;
        [SerializeField] private UISprite m_BtnRideDown;


        /// <summary>
        /// Rows taken from the cloned prefab cells; OnInitializeItem picks one by the helper's wrap
        /// index.
        /// </summary>
        List<UI_CommonRewardPreviewRow> m_ListItemRow = new List<UI_CommonRewardPreviewRow>();
        /// <summary>
        /// IDs shown in the list; on show this is replaced by CurrData.itemIdList itself, and its
        /// Count sets the scroll range.
        /// </summary>
        List<uint> m_ListItemID = new List<uint>();
        int m_MaxDataCount;
        /// <summary>
        /// Last clicked item ID, 0 until the first click; clicking the same ID again skips the
        /// selection redraw but still runs try-on.
        /// </summary>
        uint m_NowSelectedID;
        /// <summary>
        /// Whether the model sits on its vehicle; set back to true on show only when the equipped
        /// outfit has a vehicle, and flipped by the ride button.
        /// </summary>
        private bool isRideOn = true;
        /// <summary>
        /// Tracks which items are tried on; InitData runs on show and refresh, CleanData on hide
        /// and refresh.
        /// </summary>
        private BagFittingClothesLogic m_FittingClothes;

        //背景图
        MainImageAssetItem m_ModelBGElem;
        MainImageAssetItem imageAssetItem = null;
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_common_reward_preview;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnClose).onClick = OnClickBtnClose;
            UIEventListener.Get(m_BtnRefreshModel).onClick = OnClickBtnRefreshModel;
            UIEventListener.Get(m_BtnRideDown.cachedGameObject).onClick = OnClickBtnRideDown;

            m_WrapContentHelp.onInitItem = OnInitializeItem;
            m_FittingClothes = new BagFittingClothesLogic();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            // The background texture is loaded only for the first show of this window instance and
            // kept for later shows.
            if (imageAssetItem == null)
            {
                imageAssetItem = new MainImageAssetItem("UI_BG/", "BG_Mall", true);
                imageAssetItem.Load(() =>
                {
                    m_TxBG.mainTexture = imageAssetItem.TexObject;
                });
            }

            base.OnShowWnd(wndData);
            if (wndData != null)
            {
                if (wndData.ExData != null)
                {
                    // The as cast yields null when ExData has another type, so CurrData becomes
                    // null and the previous m_ListItemID stays in use.
                    CurrData = wndData.ExData as ParamCommonCommonRewardPreview;
                }
            }
            if (CurrData != null)
            {
                m_ListItemID = CurrData.itemIdList;
            }
            m_MaxDataCount = m_ListItemID.Count;

            // Cells are cloned on the first show only; clones without a row component are skipped
            // and not added to m_ListItemRow.
            if (!m_WrapContentHelp.WasInitPrefab)
            {
                var clones = m_WrapContentHelp.PrepareCell(m_PrefabCellRow);
                var total = clones.Count;

                for (int i = 0; i < total; i++)
                {
                    var preview = clones[i].GetComponent<UI_CommonRewardPreviewRow>();
                    if (preview)
                    {
                        m_ListItemRow.Add(preview);
                    }
                }
            }

            m_FittingClothes.InitData();

            // The helper gets the new item count first, then the panel and cell positions are
            // reset to the start.
            m_WrapContentHelp.SetItemRange(m_MaxDataCount);
            m_WrapContentHelp.ResetPanelAndClildPos();
            // The ride button is shown only when the equipped outfit has a vehicle; it then starts
            // in the riding state with a white tint.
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
            UICoroutine.uiCoroutine.StartCoroutine(ShowModel());
        }

        /// <summary>
        /// Shows a wait indicator and asks for a UI player built from the role's model, equipped
        /// clothes and leading spirit. The callback stores the player, creates its camera sized to
        /// the target texture and binds it to the texture control. The coroutine yields a frame at
        /// a time until that callback sets isLoad, then hides the indicator.
        /// </summary>
        IEnumerator ShowModel()
        {
            UIMessageMgr.ShowMsgWait(true);
            //创建UIcharacter
            bool isLoad = false;
            AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID,
                CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(),
                (result) =>
                {
                    isLoad = true;
                    selfCharacter = result;
                    selfCharacter.CreateRoleCamera(m_CharacterCtrl.ui_Tx.width, m_CharacterCtrl.ui_Tx.height);
                    m_CharacterCtrl.TargetPlayer = selfCharacter;
                },
            CSingleton<ClientSpirit>.Singleton.LeadingSpirit,
            false, true, true);
            while (!isLoad)
            {
                yield return null;
            }

            UIMessageMgr.ShowMsgWait(false);
        }

        NewPlayer.UIPlayer selfCharacter;
        ParamCommonCommonRewardPreview CurrData;
        /// <summary>
        /// Wrap helper callback: the row at wrapIndex gets the visible index range, the full ID
        /// list and this window for its click and try-on calls.
        /// </summary>
        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            m_ListItemRow[wrapIndex].InitData(minIndex, maxIndex, m_ListItemID, this);
        }

        /// <summary>
        /// Rows call this to ask whether an item is currently tried on.
        /// </summary>
        public bool IsTryOnByItem(ClientItemData item)
        {
            return m_FittingClothes.IsTryOn(item);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // The model is destroyed by its number through the player manager, and the texture
            // control is unbound so it keeps no stale target.
            if (selfCharacter != null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(selfCharacter.number);
            }
            m_CharacterCtrl.TargetPlayer = null;

            // Clearing here makes the next show start again from InitData.
            m_FittingClothes.CleanData();
        }


        /// <summary>
        /// Example: a click whose fitting result is TryOn puts the item on the model; a later click
        /// returning TryOff takes it off. Any other result leaves the model as is, but the ride
        /// state and rows are still refreshed.
        /// </summary>
        public void OnClickItem(ClientItemData item)
        {
            if (!m_NowSelectedID.Equals(item.ItemID))
            {
                m_NowSelectedID = item.ItemID;
                //更新选中状态
                for (int i = 0, len = m_ListItemRow.Count; i < len; i++)
                {
                    m_ListItemRow[i].RefreshIsSelected(m_NowSelectedID);
                }
            }
            // Try-on happens only for equipment and only after the model has loaded.
            if (item.IsEquip() && selfCharacter != null)
            {
                //存储换装数据
                var result = m_FittingClothes.TryOnCloth(item);
                if (result == TryClothType.TryOn)
                {
                    selfCharacter.PutOnOneCostumes(item, true);
                }
                else if (result == TryClothType.TryOff)
                {
                    selfCharacter.PutOffOneCostumes(item);
                }
                // Reapplies the current ride choice to the model after its costume changed.
                RefreshRideOnState();
                for (int i = 0, len = m_ListItemRow.Count; i < len; i++)
                {
                    m_ListItemRow[i].RefreshClothEquipedType(this);
                }
            }
        }

        private void OnClickBtnClose(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        /// <summary>
        /// Puts the equipped outfit back on the model, rebuilds the fitting data from it, reapplies
        /// the ride state and redraws every visible row.
        /// </summary>
        private void OnClickBtnRefreshModel(GameObject go)
        {
            selfCharacter.ChangeAllCostumes(CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth());
            m_FittingClothes.CleanData();
            m_FittingClothes.InitData();
            RefreshRideOnState();
            m_WrapContentHelp.UpdateAllItem();
        }

        public eCommonRewardPreview CurreCommonRewardPreviewType
        {
            // Returns None when no window data was given.
            get { return CurrData != null ? CurrData.rewardType : eCommonRewardPreview.None; }
        }

        private void OnClickBtnRideDown(GameObject go)
        {
            // The ride toggle does nothing until the model exists.
            if (selfCharacter != null)
            {
                isRideOn = !isRideOn;
                RefreshRideOnState();
            }
        }

        /// <summary>
        /// Riding mounts the vehicle with a white button; not riding dismounts, runs CheckCanFly
        /// and tints the button black, so the tint mirrors the state.
        /// </summary>
        private void RefreshRideOnState()
        {
            if (isRideOn)
            {
                selfCharacter.RideOnVehicle();
                m_BtnRideDown.color = Color.white;
            }
            else
            {
                selfCharacter.RideDownVehicle();
                selfCharacter.CheckCanFly();
                m_BtnRideDown.color = Color.black;
            }
        }
    }
}
