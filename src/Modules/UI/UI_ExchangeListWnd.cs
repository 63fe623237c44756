/*
 * Shows the exchange list window. It asks the server which activities are open, builds one tab per
 * open exchange activity type, and lists that type's exchange entries in a recycled scroll view
 * next to a preview character that can try rewards on. OnShowWnd starts a coroutine that waits for
 * the open-activity reply and then for each type's exchange info, one at a time. Only after that
 * does it build the tabs and select one. Selecting a tab refills m_ListCurItem and the material
 * counter. Cell rows call back through UI_ExchangeCell.IHandler to redeem a reward, try clothes on
 * or off and ask which cell is selected, sharing m_exchaningCell and m_FittingClothes as the
 * selection and fitting state.
 */
using System;
using Common;
using System.Collections;
using System.Collections.Generic;
using JallaRa;
using UnityEngine;
using ClientData;
using JallaRa.Network.Utility;
using NewPlayer;

namespace Modules.UI
{
    public class UI_ExchangeListWnd : UIWndBase, UI_ExchangeCell.IHandler
    {
        private GameObject m_btnClose;

        private GameObject m_btnRevert;

        /// <summary>
        /// Template tab that InitTags clones once per activity type; m_tagItems keeps the clones so
        /// they can be destroyed before the next rebuild.
        /// </summary>
        private GameObject m_tagObj;
        private NorvoTro.UITagManager m_tagManager;
        private UIGrid m_tagGrid;
        private List<GameObject> m_tagItems = new List<GameObject>();

        private UI_ExchangeCell_Row m_cellRow;
        private UIWrapContentHelper m_WrapContentHelp;

        private UISprite m_btnRide;
        private UISprite m_resource;
        private UILabel m_resourceCount;
        private UITexture m_bgImageTex;
        /// <summary>
        /// Rows made from the wrap view's prepared cells, indexed by wrap index in
        /// OnInitializeItem; this stays null until InitWrap prepares them.
        /// </summary>
        private List<UI_ExchangeCell_Row> m_ListCellRow;
        private MainImageAssetItem m_assetImgBg;
        /// <summary>
        /// Distinct open activity types with channel 0, in table order; a tab index is a position
        /// in this list.
        /// </summary>
        private List<uint> m_listType;
        /// <summary>
        /// Exchange entries of the selected type, handed to a row together with its min and max
        /// index each time the row is refreshed.
        /// </summary>
        private List<Item_t_activity_exchange> m_ListCurItem;
        private int m_curTagIndex = 0;
        private BagFittingClothesLogic m_FittingClothes;
        /// <summary>
        /// Cell marked as selected. It is set when a reward is tried on or a non-equipment reward
        /// is clicked, and cleared on try-off and on tab change; cells read it through
        /// GetExchangingCell.
        /// </summary>
        private UI_ExchangeCell m_exchaningCell;
        private bool m_isOpenRidingFunc;
        private GameObjectContainer m_Container;
        private UICharacterTextureCtrl m_CharacterCtrl;
        private UIPlayer _selfCharacter;


        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_exchange_list;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            m_Container = GetComponent<GameObjectContainer>();

            m_btnClose = m_Container.GetGameObj("btnback");

            m_btnRevert = m_Container.GetGameObj("btnrevert");

            m_tagObj = m_Container.GetGameObj("tag");
            m_tagManager = m_Container.GetComponent<NorvoTro.UITagManager>("tagmanager");
            m_tagGrid = m_tagManager.gameObject.GetComponent<UIGrid>();

            GameObject cellObj = m_Container.GetGameObj("cellrow");
            // The component is added to the row template here; InitWrap also adds it to any
            // prepared cell that lacks it.
            m_cellRow = cellObj.AddComponent<UI_ExchangeCell_Row>();
            m_WrapContentHelp = m_Container.GetComponent<UIWrapContentHelper>("wrap");
            m_btnRide = m_Container.GetComponent<UISprite>("btnRide");
            m_resource = m_Container.GetComponent<UISprite>("resource");
            m_resourceCount = m_Container.GetComponent<UILabel>("resourceCount");
            m_CharacterCtrl = m_Container.GetComponent<UICharacterTextureCtrl>("characterCtrl");
            m_bgImageTex = m_Container.GetComponent<UITexture>("bgImageTex");

            UIEventListener.Get(m_btnClose).onClick = (GameObject go) => { Close(); };
            UIEventListener.Get(m_btnRevert).onClick = OnClickRevert;

            m_btnRide.gameObject.SetActive(false);

            InitWrap();

            // Holds the try-on state used by OnClickObj, IsTryOn and OnClickRevert; OnHideWnd
            // clears its data.
            m_FittingClothes = new BagFittingClothesLogic();
            m_FittingClothes.InitData();
        }

        private void InitWrap()
        {
            m_WrapContentHelp.onInitItem = OnInitializeItem;
            // The template row stays hidden, and only the prepared copies are shown.
            m_cellRow.gameObject.SetActive(false);

            // Cells are prepared only while the wrap helper has no prefab yet, so m_ListCellRow is
            // created and filled in this branch alone.
            if (!m_WrapContentHelp.WasInitPrefab)
            {
                m_ListCellRow = new List<UI_ExchangeCell_Row>();
                List<GameObject> ListObj = m_WrapContentHelp.PrepareCell(m_cellRow.gameObject);
                for (int i = 0; i < ListObj.Count; ++i)
                {
                    UI_ExchangeCell_Row com = ListObj[i].GetComponent<UI_ExchangeCell_Row>();
                    if (com == null)
                    {
                        com = ListObj[i].AddComponent<UI_ExchangeCell_Row>();
                    }
                    com.Init();
                    com.gameObject.SetActive(true);
                    // Rows start empty, and entries arrive through OnInitializeItem once a list
                    // exists.
                    com.HideAll();
                    m_ListCellRow.Add(com);
                }
                m_WrapContentHelp.UpdateAllItem();
            }
        }

        /// <summary>
        /// Called by the wrap helper for a recycled cell: wrapIndex picks the pooled row, and
        /// minIndex and maxIndex go with the current list to ResetCell. Before the first tab is
        /// selected, m_ListCurItem is null and nothing is drawn.
        /// </summary>
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (m_ListCurItem != null && m_ListCellRow != null)
            {
                m_ListCellRow[wrapIndex].ResetCell(minIndex, maxIndex, m_ListCurItem, this);
            }
        }

        /// <summary>
        /// Rebuilds the tab strip from m_listType. Old clones are destroyed, one clone of m_tagObj
        /// is added per type with every label inside it set to that activity's name, and the tag
        /// manager then rescans its cells.
        /// </summary>
        private void InitTags()
        {
            foreach (GameObject oldTag in m_tagItems)
            {
                NGUITools.Destroy(oldTag);
            }
            m_tagItems.Clear();
            foreach (uint type in m_listType)
            {
                var exo = NGUITools.AddChild(m_tagGrid.gameObject, m_tagObj);
                m_tagItems.Add(exo);
                var labels = exo.GetComponentsInChildren<UILabel>(true);
                var conf = Config_t_activity.Singleton.GetConfig(type);

                foreach (UILabel label in labels)
                {
                    label.text = conf.f_Name;
                }
            }
            m_tagManager.AutoGetCells();
            // Any earlier subscription is removed first, so the handler fires once per selection.
            m_tagManager.OnSelectEvent -= TagManager_OnSelectEvent;
            m_tagManager.OnSelectEvent += TagManager_OnSelectEvent;
            // Asks the grid to lay out the new tabs.
            m_tagGrid.repositionNow = true;
        }

        /// <summary>
        /// Changing tab clears the selected cell, since that cell belongs to the old list, then
        /// reloads the entries and the material count for the new type.
        /// </summary>
        private void TagManager_OnSelectEvent(int index)
        {
            m_exchaningCell = null;
            m_curTagIndex = index;
            ShowCurrentTypeItem();
            ShowCurrResourceCount();
        }

        private void ShowCurrentTypeItem()
        {
            if (m_ListCurItem == null)
            {
                m_ListCurItem = new List<Item_t_activity_exchange>();
            }
            else
            {
                m_ListCurItem.Clear();
            }
            // An out-of-range index falls back to the first tab; for example, index 3 with two
            // types becomes 0.
            if (m_curTagIndex < 0 || m_curTagIndex >= m_listType.Count)
            {
                m_curTagIndex = 0;
            }

            uint activeType = m_listType[m_curTagIndex];
            foreach (var item in Config_t_activity_exchange.Singleton.Array)//先读出当前所有项
            {
                if (item.f_Channel == 0 && item.f_Type == activeType)
                {
                    m_ListCurItem.Add(item);
                }
            }

            // The range is set to the new count and the view is scrolled back to the top, so a
            // shorter list does not stay scrolled past its end.
            m_WrapContentHelp.SetItemRange(m_ListCurItem.Count);
            m_WrapContentHelp.ResetPanelAndClildPos();
            m_WrapContentHelp.SetScrollBarValue(0f);

        }

        /// <summary>
        /// The material is taken from the first table entry of the current type in any channel; its
        /// f_MaterialNeed is parsed to an item id, and the player's total of that item is formatted
        /// for the label. The tooltip title, description and icon come from that item's config.
        /// </summary>
        private void ShowCurrResourceCount()
        {
            uint currActivityType = m_listType[m_curTagIndex];
            uint itemId = GameHelper.ParseRewardItem(
                System.Linq.Enumerable.First(
                    Config_t_activity_exchange.Singleton.Array,
                    (i) => i.f_Type == currActivityType)
                .f_MaterialNeed).m_nItemID;
            string count = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(itemId));
            var itemCnfg = Config_t_item.Singleton.GetConfig(itemId);
            var tip = m_resource.GetComponent<LittleTipsComponet>();
            tip.SetTips(itemCnfg.f_Description);
            tip.SetTitle(itemCnfg.f_Name);
            m_resource.spriteName = CSingleton<ClientItem>.Singleton.GetItemIconName(itemCnfg);
            m_resourceCount.text = count ?? "";
        }

        /// <summary>
        /// Restores the original clothes in the fitting logic, reloads the preview in the equipped
        /// outfit and redraws every cell's selection state.
        /// </summary>
        private void OnClickRevert(GameObject go)
        {
            m_FittingClothes.RefreshOriginCloth();
            ResetPlayerModel();
            RefreshItemsSelectionState();
        }

        /// <summary>
        /// The flag is flipped before the check, so mounting or dismounting follows the new state.
        /// </summary>
        private void OnClickRide(GameObject go)
        {
            SwitchRidingFunc(!m_isOpenRidingFunc);
            var player = _selfCharacter.model;
            if (m_isOpenRidingFunc)
            {
                player.RideOnVehicle();
            }
            else
            {
                player.RideDownVehicle();
            }
        }

        private void SwitchRidingFunc(bool value)
        {
            m_isOpenRidingFunc = value;
            // The sprite follows the flag: rideoff while riding is on, rideon while it is off.
            m_btnRide.spriteName = m_isOpenRidingFunc ? "new/icon_rideoff" : "new/icon_rideon";
        }


        /// <summary>
        /// The background and the preview model start loading first; the server queries then run in
        /// a coroutine hosted on GameDefine.Mono.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            ShowBg();

            ResetPlayerModel();
            
            GameDefine.Mono.StartCoroutine(GetExchangeInfoAndResetWnd(wndData));
        }

        /// <summary>
        /// Each request is awaited by polling a flag that its callback clears, checking once per
        /// frame, so the steps run strictly in order.
        /// </summary>
        private IEnumerator GetExchangeInfoAndResetWnd(UIWndData wndData)
        {
            ushort[] openActIDs = null;
            bool isWaiting = true;
            AppInterface.ClientHandle.SendMsg_Activity_GetOpeningIds(
                (r) =>
                {
                    JallaRa.GameMsg_S2C_Activity_GetOpenInfo msg = (JallaRa.GameMsg_S2C_Activity_GetOpenInfo)r;
                    openActIDs = msg.OpeningActiviesIds;
                    isWaiting = false;
                });

            while (isWaiting)
            {
                yield return null;
            }

            Item_t_activity_exchange[] allExchange = Config_t_activity_exchange.Singleton.Array;//读出表中的所有项

            // Types are gathered in table order, skipping duplicates and types whose id, cast to
            // ushort, is not among the open ids. Example: entries of types 5, 5 and 7 with open
            // ids {7} give [7].
            m_listType = new List<uint>();
            for (int i = 0, count = allExchange.Length; i < count; i++)
            {
                if(allExchange[i].f_Channel == 0 && !m_listType.Contains(allExchange[i].f_Type)
                    && Array.FindIndex(openActIDs, a => a == (ushort)allExchange[i].f_Type) >= 0)//收集所有表中Channel == 0，但类型不重复的项，为所有 typeOfActivity
                {
                    m_listType.Add(allExchange[i].f_Type);
                }
            }


            // With no open type, a localized notice is shown and the coroutine stops before any
            // tab is built.
            if(m_listType.Count < 1)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(
                    Localization.Get("没有任何兑换活动处于开启状态"),
                    null,
                    null);
                yield break;
            }

            // The next type's request is sent only after the previous callback has cleared
            // isWaiting.
            foreach (var type in m_listType)//根据所有typeOfAct请求信息
            {
                isWaiting = true;
                CSingleton<ClientActivity>.Singleton.SendMsgGetActivityExchangeInfo(
                    type, 
                    ()=> {isWaiting = false;});
                while (isWaiting)
                {
                    yield return null;
                }
            }

            InitTags();
            // When ExData is given, it is an activity type boxed as int, and its tab is selected;
            // otherwise the first tab is.
            if (wndData.ExData != null)
            {
                int actType = (int)wndData.ExData;
                int typeIndex = m_listType.FindIndex(a => a == actType);
                m_tagManager.SetSelectedIndex(typeIndex);
            }
            else
            {
                m_tagManager.SetSelectedIndex(0);
            }
            // The counter is refreshed here after selection, as well as in the tab handler.
            ShowCurrResourceCount();
        }

        private void ShowBg()
        {
            GameHelper.LoadImage("UI_BG/", "bg_exchange",
                (MainImageAssetItem asset) =>
                {
                    m_assetImgBg = asset;
                    m_bgImageTex.mainTexture = asset.TexObject;
                }, true, false);
        }

        /// <summary>
        /// The preview character and its camera are torn down before the base hide, then the
        /// fitting data and the background texture are released.
        /// </summary>
        public override void OnHideWnd()
        {
            if (_selfCharacter != null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(_selfCharacter.number);
                _selfCharacter.DestroyRoleCamera();
                GameHelper.HideSelfCharacter(m_CharacterCtrl);
            }
            base.OnHideWnd();
            m_FittingClothes.CleanData();
            GameHelper.UnLoadImage(m_assetImgBg, m_bgImageTex);
        }

        /// <summary>
        /// The preview arrives in the callback, which replaces _selfCharacter, gives it a camera
        /// and binds it to the texture control; until then _selfCharacter is null or still the
        /// previous model.
        /// </summary>
        private void ResetPlayerModel()
        {
            AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID, CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(), (result) =>
            {
                _selfCharacter = result;
                _selfCharacter.CreateRoleCamera();
                m_CharacterCtrl.TargetPlayer = _selfCharacter;
            }, CSingleton<ClientSpirit>.Singleton.LeadingSpirit, false, true, true);
        }

        /// <summary>
        /// Redeems one unit of the clicked entry by its type and id. On the reply, the cell's limit
        /// is reset and a reward window shows the cell's reward item with its count and timestamp.
        /// A tip confirms the exchange, and then the cell's exchange flag and the material counter
        /// are refreshed.
        /// </summary>
        void UI_ExchangeCell.IHandler.OnClickExchange(UI_ExchangeCell self)
        {
            ushort type = (ushort)self.Config.f_Type;
            ushort actID = (ushort)self.Config.f_ID;
            byte count = 1;
            CSingleton<ClientActivity>.Singleton.SendMsgGetActivityExchangeReward(type, actID, count,
                (r) =>
                {
                    self.ResetLimitCount();

                    List<RewardItemElem> ListItem = new List<RewardItemElem>();
                    RewardItemElem elem = new RewardItemElem()
                    {
                        m_nItemID = self.RewardItem.ItemID,
                        m_nCount = self.RewardItem.Count,
                        m_nMatune = self.RewardItem.MatureTimestamp,
                    };
                    ListItem.Add(elem);
                    UI_ItemRewardWnd.Create(ListItem, UIFlag.none);
                    UIMessageMgr.ShowMessageTips(Localization.Get("兑换成功"));

                    self.ResetExchangeFlag();
                    ShowCurrResourceCount();
                });
        }


        /// <summary>
        /// An equipment reward toggles a fitting on the preview: try-on puts it on and selects this
        /// cell, try-off takes it off and clears the selection, and other results change neither. A
        /// non-equipment reward just becomes selected. Every cell then redraws.
        /// </summary>
        void UI_ExchangeCell.IHandler.OnClickObj(UI_ExchangeCell self)
        {
            var item = self.RewardItem;
            if (item.IsEquip())
            {
                var clothType = m_FittingClothes.TryOnCloth(item);
                if (clothType == TryClothType.TryOn)
                {
                    m_exchaningCell = self;
                    _selfCharacter.PutOnOneCostumes(item, true);
                }
                else if (clothType == TryClothType.TryOff)
                {
                    m_exchaningCell = null;
                    _selfCharacter.PutOffOneCostumes(item, false);
                }
            }
            else
            {
                m_exchaningCell = self;
            }
            RefreshItemsSelectionState();
        }

        /// <summary>
        /// Refreshes every cell of every pooled row, whatever entry that cell currently shows.
        /// </summary>
        private void RefreshItemsSelectionState()
        {
            for (int i = 0; i < m_ListCellRow.Count; i++)
            {
                for(int j = 0; j < m_ListCellRow[i].Cells.Length; j++)
                {
                    m_ListCellRow[i].Cells[j].RefreshSelectionState();
                }
            }
        }

        /// <summary>
        /// Equipment counts as tried on when the fitting logic says so, or by its equipped flag if
        /// there is no fitting logic; anything else is never tried on.
        /// </summary>
        bool UI_ExchangeCell.IHandler.IsTryOn(ClientData.ClientItemData item)
        {
            if(item.IsEquip())
            {
                if(m_FittingClothes == null)
                {
                    return item.IsEquiped;
                }
                else
                {
                    return m_FittingClothes.IsTryOn(item);
                }
            }
            else
            {
                return false;
            }
        }

        UI_ExchangeCell UI_ExchangeCell.IHandler.GetExchangingCell()
        {
            return m_exchaningCell;
        }
    }
}
