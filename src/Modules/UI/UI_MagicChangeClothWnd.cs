/*
 * Edits one magic-transformation cloth group. OnShowWnd reads the group ID from the window data,
 * asks ClientClothGroups to select that group, and loads the name and two backgrounds. The
 * SelectClothGroupRes reply starts the loadModel coroutine. That coroutine requests the character
 * model with the group's equipped clothes, then runs OnShowWndAsync to load the row prefab and
 * fill the scrolling grid for the current category. Category buttons swap the filter and rebuild
 * the grid. Clicking an item toggles a try-on through BagFittingClothesLogic and dresses or
 * undresses the model. Saving sends the fitting state back for curSelectGroupID, and OnHideWnd
 * releases the model, textures and loaded assets.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using NewPlayer;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public sealed class UI_MagicChangeClothWnd : UIWndBase
    {
        [SerializeField]
        private UITexture m_TxBG;
        [SerializeField]
        private UITexture m_RightBG;
        [SerializeField]
        private UICharacterTextureCtrl characterCtrl;
        [SerializeField]
        private GameObject m_BtnGoBack;
        [SerializeField]
        private UILabel m_labelName;

        [SerializeField]
        private UIWrapContentHelper m_WrapContentHelp;

        [SerializeField]
        private UI_Cell_ClothOverdueGroup clothOverdueGroup;

        [SerializeField]
        private GameObject m_AllCloth;
        [SerializeField]
        private GameObject m_Hair;
        [SerializeField]
        private GameObject m_UpCloth;
        [SerializeField]
        private GameObject m_DownCloth;
        [SerializeField]
        private GameObject m_Connect;
        [SerializeField]
        private GameObject m_Mount;
        [SerializeField]
        private GameObject m_Shoes;
        [SerializeField]
        private GameObject m_Jewelry;
        [SerializeField]
        private GameObject m_BtnCancel;
        [SerializeField]
        private GameObject m_BtnSave;
        
        private UIPlayer selfCharacter;

        /// <summary>
        /// Row components taken from the prepared cells. OnInitializeItem indexes this list by
        /// wrapIndex, and ReFreshCloth walks all of it.
        /// </summary>
        private List<UI_Cell_TransformationRow> m_ListBagRow = new List<UI_Cell_TransformationRow>();

        /// <summary>
        /// Filtered and sorted items for the current category. The same list is handed to every row
        /// in OnInitializeItem.
        /// </summary>
        private List<ClientItemData> m_ListCurItem = new List<ClientItemData>();
        /// <summary>
        /// Assets loaded for the row prefab. They are destroyed in OnHideWnd.
        /// </summary>
        private List<NGUIAssetItem> m_asset = new List<NGUIAssetItem>();
        /// <summary>
        /// Copied from the cloth-group values when this component is constructed, so groups added
        /// afterwards are not in it. OnShowWnd indexes it by curSelectGroupID, so a group's
        /// position in this list is used as its ID.
        /// </summary>
        private List<ClientClothGroupData> groupsDataList = new List<ClientClothGroupData>(CSingleton<ClientClothGroups>.Singleton.ClothGroups.Values);
        /// <summary>
        /// Overwritten from ExData on show whenever ExData is supplied, and used both to select the
        /// group and to save it.
        /// </summary>
        private byte curSelectGroupID = byte.MaxValue;

        private MainImageAssetItem m_image1Elem;
        private MainImageAssetItem m_image2Elem;
        
        public BagFittingClothesLogic m_FittingClothes;
        /// <summary>
        /// Static, so every instance and every cell reads the same value. long.MaxValue means no
        /// item is selected, and it is reset on each show.
        /// </summary>
        public static long SelectedSingleID = long.MaxValue;
        private UI_Cell_Transformation_Item m_SelectedItem;
        /// <summary>
        /// Not reset in OnHideWnd, so reopening the window keeps the last category chosen.
        /// </summary>
        private ItemMagicBagFilter_Main m_CurMainType = ItemMagicBagFilter_Main.All;
        //当前类型角色的装备数量
        private int m_CurDataCount = 0;
        /// <summary>
        /// Assigned only for the Jewelry and Vehicle categories, which filter with this sub-type
        /// instead of the main type.
        /// </summary>
        private ItemBagFilter_Jewelry m_CurType;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_transformation_change_cloth;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            m_FittingClothes = new BagFittingClothesLogic();
            UIEventListener.Get(m_BtnGoBack).onClick = ClickGoBack;
            UIEventListener.Get(m_BtnSave).onClick = ClickSave;
            // The wrap helper calls this for each row it positions, passing the item index range
            // that row covers.
            m_WrapContentHelp.onInitItem = OnInitializeItem;

            UIEventListener.Get(m_AllCloth).onClick = ClickAllCloth;
            UIEventListener.Get(m_Hair).onClick = ClickHair;
            UIEventListener.Get(m_UpCloth).onClick = ClickUpCloth;
            UIEventListener.Get(m_DownCloth).onClick = ClickDownCloth;
            UIEventListener.Get(m_Connect).onClick = ClickConnect;
            UIEventListener.Get(m_Shoes).onClick = ClickShoes;
            UIEventListener.Get(m_Jewelry).onClick = ClickJewelry;
            UIEventListener.Get(m_Mount).onClick = ClickMount;
        }

        /// <summary>
        /// 注册消息
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<UI_Cell_Transformation_Item>.AddListener("MagicBagWndOnClickItem", OnClickItem);
            Messenger<bool, List<UInt32>>.AddListener("SelectClothGroupRes", OnSelectClothGroupRes);
            Messenger<bool>.AddListener("UpdateCurrentClothGroupRes", OnUpdateClothGroupResHandle);
            Messenger<bool>.AddListener("ChangeClothRes", UpdataClothToBack);
        }

        /// <summary>
        /// 移除消息
        /// </summary>
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<UI_Cell_Transformation_Item>.RemoveListener("MagicBagWndOnClickItem", OnClickItem);
            Messenger<bool, List<UInt32>>.RemoveListener("SelectClothGroupRes", OnSelectClothGroupRes);
            Messenger<bool>.RemoveListener("UpdateCurrentClothGroupRes", OnUpdateClothGroupResHandle);
            Messenger<bool>.RemoveListener("ChangeClothRes", UpdataClothToBack);
        }

        /// <summary>
        /// Every category handler follows the same pattern: it sets m_CurMainType, then rebuilds
        /// the list with a panel reset so the scroll returns to the start.
        /// </summary>
        private void ClickAllCloth(GameObject go)
        {
            m_CurMainType = ItemMagicBagFilter_Main.All;
            ShowCurrentTypeItem(true);
        }

        private void ClickHair(GameObject go)
        {
            m_CurMainType = ItemMagicBagFilter_Main.Hair;
            ShowCurrentTypeItem(true);
        }

        private void ClickUpCloth(GameObject go)
        {
            m_CurMainType = ItemMagicBagFilter_Main.Coat;
            ShowCurrentTypeItem(true);
        }

        private void ClickDownCloth(GameObject go)
        {
            m_CurMainType = ItemMagicBagFilter_Main.Pants;
            ShowCurrentTypeItem(true);
        }

        private void ClickConnect(GameObject go)
        {
            m_CurMainType = ItemMagicBagFilter_Main.AllBody;
            ShowCurrentTypeItem(true);
        }

        private void ClickShoes(GameObject go)
        {
            m_CurMainType = ItemMagicBagFilter_Main.Shoes;
            ShowCurrentTypeItem(true);
        }

        private void ClickJewelry(GameObject go)
        {
            m_CurMainType = ItemMagicBagFilter_Main.Jewelry;
            ShowCurrentTypeItem(true);
        }

        private void ClickMount(GameObject go)
        {
            m_CurMainType = ItemMagicBagFilter_Main.Vehicle;
            ShowCurrentTypeItem(true);
        }
        
        /// <summary>
        /// 显示当前类型的魔法变身背包物品
        /// </summary>
        public void ShowCurrentTypeItem(bool isResetPanel)
        {
            // Needed because the filter calls below replace the list with whatever they return.
            if (m_ListCurItem == null)
            {
                m_ListCurItem = new List<ClientItemData>();
            }

            m_ListCurItem.Clear();
            m_CurDataCount = 0;
            // Each main category has its own filter method. Categories that match no branch keep
            // the list just cleared.
            if (m_CurMainType == ItemMagicBagFilter_Main.All)
            {
                m_ListCurItem = CSingleton<ClientItem>.Singleton.GetFilteredMagicBagOfAll(m_CurMainType);
            }
            else if (m_CurMainType == ItemMagicBagFilter_Main.Hair)
            {
                m_ListCurItem = CSingleton<ClientItem>.Singleton.GetFilteredMagicBagOfHair(m_CurMainType);
            }
            else if (m_CurMainType == ItemMagicBagFilter_Main.Coat)
            {
                m_ListCurItem = CSingleton<ClientItem>.Singleton.GetFilteredMagicBagOfCoat(m_CurMainType);
            }
            else if (m_CurMainType == ItemMagicBagFilter_Main.Pants)
            {
                m_ListCurItem = CSingleton<ClientItem>.Singleton.GetFilteredMagicBagOfPants(m_CurMainType);
            }
            else if (m_CurMainType == ItemMagicBagFilter_Main.AllBody)
            {
                m_ListCurItem = CSingleton<ClientItem>.Singleton.GetFilteredMagicBagOfAllBody(m_CurMainType);
            }
            else if (m_CurMainType == ItemMagicBagFilter_Main.Shoes)
            {
                m_ListCurItem = CSingleton<ClientItem>.Singleton.GetFilteredMagicBagOfShoes(m_CurMainType);
            }
            else if (m_CurMainType == ItemMagicBagFilter_Main.Jewelry)
            {
                m_CurType = ItemBagFilter_Jewelry.All;
                m_ListCurItem = CSingleton<ClientItem>.Singleton.GetFilteredMagicBagOfJewelry(m_CurType);
            }
            else if (m_CurMainType == ItemMagicBagFilter_Main.Vehicle)
            {
                m_CurType = ItemBagFilter_Jewelry.Vehicle;
                m_ListCurItem = CSingleton<ClientItem>.Singleton.GetFilteredMagicBagOfVehicle(m_CurType);
            }

            // The sorted result replaces the list, and its count becomes the item range of the
            // wrap helper.
            m_ListCurItem = CSingleton<ClientItem>.Singleton.SortItemByGrid(eBagGoodsSortType.DefaultSort, m_ListCurItem, true);
            m_CurDataCount = m_ListCurItem.Count;
            m_WrapContentHelp.SetItemRange(m_CurDataCount);
            // The scrollbar shows only when the items exceed two rows. For example, with
            // maxColumns 5 it appears at 11 items but not at 10.
            m_WrapContentHelp.SetScrollBarIsShow(m_ListCurItem.Count > m_WrapContentHelp.maxColumns * 2);
            m_WrapContentHelp.ResetPanelAndClildPos();

            // True sends the panel back to its start; false redraws the visible rows in place.
            if (isResetPanel)
            {
                m_WrapContentHelp.ResetPanelAndClildPos();
            }
            else
            {
                m_WrapContentHelp.UpdateAllItem();
            }
        }

        private void ClickSave(GameObject go)
        {
            // SaveCloth runs only if the player confirms the message box.
            UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("是否保存当前魔法变身搭配")), SaveCloth);
        }

        private void SaveCloth()
        {
            // The result comes back through the UpdateCurrentClothGroupRes event, which
            // OnUpdateClothGroupResHandle handles.
            CSingleton<ClientClothGroups>.Singleton.UpdateClothGroup(m_FittingClothes.GetConvertClothGroupInfo(), curSelectGroupID);
        }

        /// <summary>
        /// 退出魔法变身界面
        /// </summary>
        /// <param name="go"></param>
        private void ClickGoBack(GameObject go)
        {
            // The prompt appears only when the fitting differs from what is equipped. Otherwise
            // the window closes at once.
            if (m_FittingClothes.IsChangeByEquiped())
            {
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("ItemBag_AskSaveImage"), OnMsgBoxAskSaveImage_OK, OnMsgBoxAskSaveImage_Cancel);
                return;
            }

            GoBack();
        }

        private void OnMsgBoxAskSaveImage_Cancel()
        {
            GoBack();
        }

        /// <summary>
        /// Reply to the SelectClothGroup call made in OnShowWnd. On success, any overdue item IDs
        /// are shown first, and the existing model is destroyed so the reload dresses the newly
        /// selected group. On failure, the model is reloaded without destroying anything.
        /// </summary>
        private void OnSelectClothGroupRes(bool isSucceed,List<UInt32> errorIDs)
        {
            if (isSucceed)
            {
                if (errorIDs!=null&&errorIDs.Count>0)
                {
                    clothOverdueGroup.OnShow(errorIDs, OverdueMessageBoxOnClickedHandle);
                }
                characterCtrl.TargetPlayer = null;
                if (selfCharacter != null)
                {
                    Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(selfCharacter.number);
                    selfCharacter = null;
                }
                UICoroutine.uiCoroutine.StartCoroutine(loadModel());
            }
            else
            {
                UICoroutine.uiCoroutine.StartCoroutine(loadModel());
            }
        }

        private void ReFreshCloth()
        {
            // Passes this window so each row can ask IsTryOnByItem about its items.
            for (int i = 0, imax = m_ListBagRow.Count; i < imax; ++i)
            {
                m_ListBagRow[i].RefreshClothEquipedType(this);
            }
        }

        private void OverdueMessageBoxOnClickedHandle()
        {
            // Runs when the overdue notice is acknowledged and re-sends the current fitting for
            // the selected group.
            CSingleton<ClientClothGroups>.Singleton.UpdateClothGroup(m_FittingClothes.GetConvertClothGroupInfo(), curSelectGroupID);
        }

        private void GoBack()
        {
            UIManager.HideUIWnd(UIID);
        }

        private void OnMsgBoxAskSaveImage_OK()
        {
            ClickOnSaveImage(null);
        }

        private void ClickOnSaveImage(GameObject go)
        {
            // A fitting that includes an overdue item is refused. A tip is shown and the window
            // stays open.
            if (m_FittingClothes.IsHaveOverdue())
            {
                UIMessageMgr.ShowMessageTipsById(Localization.Get("您试穿了过期物品，保存失败！"));
                return;
            }

            if (m_FittingClothes.IsChangeByEquiped())
            {
                // GoBack is passed as the callback, so the window closes once the group update is
                // handled.
                CSingleton<ClientClothGroups>.Singleton.UpdateClothGroup(m_FittingClothes.GetConvertClothGroupInfo(), curSelectGroupID, GoBack);
            }

            // The fitting state is reset whether or not an update was sent.
            m_FittingClothes.InitData();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // ExData is unboxed straight to byte, so any other boxed type throws
            // InvalidCastException.
            if (wndData != null && wndData.ExData != null)
            {
                curSelectGroupID = (byte)wndData.ExData;
            }

            // Clears the static selection so no cell is highlighted from an earlier session.
            SelectedSingleID = long.MaxValue;
            CSingleton<ClientClothGroups>.Singleton.SelectClothGroup(curSelectGroupID);
            // Uses the stored name if there is one. Otherwise it shows the default label with a
            // 1-based number, so group 0 with an empty name shows the default text formatted with
            // 1.
            string name = !string.IsNullOrEmpty(groupsDataList[curSelectGroupID].groupName) ? groupsDataList[curSelectGroupID].groupName : string.Format(Localization.Get("ClothGroup_DefaultName"), (groupsDataList[curSelectGroupID].groupID + 1).ToString());
            m_labelName.text = name;
            m_image1Elem = new MainImageAssetItem("UI_BG/", "Bg_Transformation2", false, false);
            m_image1Elem.Load(() => { m_TxBG.mainTexture = m_image1Elem.TexObject; });

            m_image2Elem = new MainImageAssetItem("UI_BG/", "Bg_wight_cell", false, false);
            m_image2Elem.Load(() => { m_RightBG.mainTexture = m_image2Elem.TexObject; });
            // Paired with the ExitChangeClothGroups broadcast in OnHideWnd.
            Messenger.Broadcast("EnterChangeClothGroups");
            // Removed again in OnHideWnd.
            Messenger<bool>.AddListener("UpdateCurrentClothGroupRes", OnUpdateClothGroupResHandle);
        }

        /// <summary>
        /// Called from loadModel each time a model load starts. The row prefab loads only while the
        /// wrap helper reports no prefab prepared yet.
        /// </summary>
        private void OnShowWndAsync()
        {
            m_FittingClothes.InitData();
            if (!m_WrapContentHelp.WasInitPrefab)
            {
                var asset = new NGUIAssetItem(UIFlag.ui_bag, "UI_Cell_Transformation_ItemRow");
                m_asset.Add(asset);
                // Rows exist only after this callback runs. Prepared cells without the row
                // component are skipped.
                asset.Load(() =>
                {
                    GameObject prefab = (GameObject) asset.Prefab;
                    List<GameObject> cells = m_WrapContentHelp.PrepareCell(prefab);
                    for (int i = 0, imax = cells.Count; i < imax; ++i)
                    {
                        UI_Cell_TransformationRow iuiCell = cells[i].GetComponent<UI_Cell_TransformationRow>();
                        if (iuiCell)
                        {
                            m_ListBagRow.Add(iuiCell);
                        }
                    }
                });
            }
            // Runs straight away, even when the prefab load above has not finished yet.
            ShowCurrentTypeItem(true);
        }
        
        
        /// <summary>
        /// Runs on the shared UICoroutine runner. The model is requested with the currently
        /// equipped clothes and the leading spirit, and the list setup and row refresh run right
        /// after the request, before the model is ready. The loop then yields one frame at a time
        /// until the callback sets isLoad, and it ends at once if the callback has already run.
        /// </summary>
        private IEnumerator loadModel()
        {
            bool isLoad = false;
            Common.AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID, CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(), (UIPlayer result) =>
            {
                isLoad = true;
                selfCharacter = result;
                selfCharacter.CreateRoleCamera();
                characterCtrl.TargetPlayer = selfCharacter;
            }, CSingleton<ClientSpirit>.Singleton.LeadingSpirit, false, true, true);
            OnShowWndAsync();
            ReFreshCloth();
            while (!isLoad)
            {
                yield return null;
            }
        }

        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // wrapIndex picks the row component, and minIndex and maxIndex bound the items from
            // m_ListCurItem that the row shows.
            m_ListBagRow[wrapIndex].InitData(minIndex, maxIndex, m_ListCurItem, this);
        }
        
        /// <summary>
        /// With no fitting logic, the item's own equipped flag is the answer.
        /// </summary>
        public bool IsTryOnByItem(ClientItemData item)
        {
            if (m_FittingClothes != null)
            {
                return m_FittingClothes.IsMagicTryOn(item);
            }

            return item.IsEquiped;
        }
        
        /// <summary>
        /// 点击Item
        /// </summary>
        /// <param name="cellItem"></param>
        private void OnClickItem(UI_Cell_Transformation_Item cellItem)
        {
            ClientItemData itemData = cellItem.ItemData;
            // Picking a different item clears the old highlight. Clicking the same item keeps the
            // selection and only reapplies the highlight.
            if (itemData.SingleID != SelectedSingleID)
            {
                if (m_SelectedItem != null)
                {
                    m_SelectedItem.RefreshCellItemStyle(false);
                }

                SelectedSingleID = itemData.SingleID;
                m_SelectedItem = cellItem;
            }

            if (m_SelectedItem != null)
            {
                m_SelectedItem.RefreshCellItemStyle(true);
            }

            // Non-equipment items only change the selection, and nothing happens to the model.
            if (itemData.IsEquip() && selfCharacter != null)
            {
                TryClothType tryClostType = m_FittingClothes.TryOnCloth(itemData);
                if (tryClostType == TryClothType.TryOn)
                {
                    // selfCharacter is null until the model callback runs, so equip clicks are
                    // ignored before then.
                    selfCharacter.PutOnOneCostumes(itemData, true);
                }
                else if (tryClostType == TryClothType.TryOff)
                {
                    selfCharacter.PutOffOneCostumes(itemData);
                }

                // A Fail result leaves the model and the rows unchanged.
                if (tryClostType != TryClothType.Fail)
                {
                    ReFreshCloth();
                }
            }
        }
        
        /// <summary>
        /// 保存服装搭配结果
        /// </summary>
        /// <param name="result"></param>
        private void OnUpdateClothGroupResHandle(bool result)
        {
            // A false result shows nothing, and the fitting state is kept.
            if (result)
            {
                UIMessageMgr.ShowMessageTipsById(Localization.Get("形象保存成功！"));
                m_FittingClothes.InitData();
            }
        }

        private void UpdataClothToBack(bool goback)
        {
            // The window closes only when the event carries true.
            if (goback)
            {
                GoBack();
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            m_SelectedItem = null;
            // The item list and the data count are emptied so a later show starts from an empty
            // grid.
            m_ListCurItem.Clear();
            m_CurDataCount = 0;

            for (int i = 0, imax = m_ListBagRow.Count; i < imax; ++i)
            {
                m_ListBagRow[i].HideAllItem();
            }
            // The model, its camera and the shown character are torn down only when a model was
            // loaded.
            if (selfCharacter!=null)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(selfCharacter.number);
                selfCharacter.DestroyRoleCamera();
                GameHelper.HideSelfCharacter(characterCtrl);
            }
            characterCtrl.TargetPlayer = null;
            
            // Each background is destroyed and cleared from its texture so the next show loads it
            // fresh.
            if (m_image1Elem != null)
            {
                m_image1Elem.Destroy();
                m_image1Elem = null;
                m_TxBG.mainTexture = null;
            }
            if (m_image2Elem != null)
            {
                m_image2Elem.Destroy();
                m_image2Elem = null;
                m_RightBG.mainTexture = null;
            }
            
            // Every loaded asset is destroyed, then the list reference is set to null.
            if (m_asset != null)
            {
                for (int i = 0; i < m_asset.Count; i++)
                {
                    m_asset[i].Destroy();
                }
                m_asset = null;
            }
            // Tells listeners the cloth-group editing has ended, matching the enter broadcast in
            // OnShowWnd.
            Messenger.Broadcast("ExitChangeClothGroups");
            Messenger<bool>.RemoveListener("UpdateCurrentClothGroupRes", OnUpdateClothGroupResHandle);

        }
    }
}
