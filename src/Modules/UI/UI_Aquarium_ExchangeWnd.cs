/*
 * Window for exchanging aquarium materials for items, with a 3D preview of the player that can try
 * on equipment rewards. On show it reads every exchange config row and builds one
 * UI_Aquarium_ExchangeItem cell for each row that the player's sex can use. It also loads the
 * background and starts a coroutine that loads the character model. Cells talk back through
 * Messenger messages registered in RegisterMessage: tip clicks open info windows, item clicks
 * update the selection and try clothes on, and exchange responses show the reward and refresh each
 * cell's affordability. OnHideWnd destroys the character, releases the background and cell icons,
 * and empties the lists so the next show rebuilds them.
 */
using ClientData; using GameHelper = JallaRa.GameHelper;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Aquarium_ExchangeWnd : UIWndBase
    {
        [SerializeField]
        private UICharacterTextureCtrl m_CharacterCtrl;
        
        /// <summary>
        /// Stays empty until OnShowWnd assigns it, so ShowItemDefInfo builds no cells before then.
        /// </summary>
        private Item_t_aquarium_exchange[] itemConfig = new Item_t_aquarium_exchange[0];
        /// <summary>
        /// Holds the cells created in ShowItemDefInfo, in the same order as m_ListCurItem.
        /// </summary>
        private List<UI_Aquarium_ExchangeItem> itemList = new List<UI_Aquarium_ExchangeItem>();        
        /// <summary>
        /// Stays null until the model callback in loadModel runs; OnClickItem and OnHideWnd both
        /// check for null.
        /// </summary>
        private NewPlayer.UIPlayer selfCharacter;
        /// <summary>
        /// Tracks which equipment is being tried on; cells read it through IsTryOnByItem.
        /// </summary>
        public BagFittingClothesLogic m_FittingClothes;
        private List<ClientData.ClientItemData> m_ListCurItem = new List<ClientData.ClientItemData>();
        /// <summary>
        /// Both is only the starting value; OnShowWnd replaces it with the player's sex.
        /// </summary>
        private Sex_Type selfSex = Sex_Type.Both;
        private uint chooseID;
        private UI_Aquarium_ExchangeItem m_SelectedItem;
        /// <summary>
        /// This is static, so the selected item id is shared with the cells and outlives the window
        /// instance; OnHideWnd does not reset it.
        /// </summary>
        public static long SelectSingleID = -1;

        [SerializeField] private GameObject m_Btn_Close;
        [SerializeField] private UITexture m_Tex_BG;
        [SerializeField] private GameObject m_Obj_Grid;
        [SerializeField] private GameObject m_Pre_Item;

        private MainImageAssetItem bgAsset;
        private List<JallaRa.RewardItemElem> rewardList = new List<JallaRa.RewardItemElem>();

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            m_FittingClothes = new BagFittingClothesLogic();

            UIEventListener.Get(m_Btn_Close).onClick = OnClickClose;

            // Registers the currency anchors and the left-side anchor with SafeArea, each with the
            // screen edge it sits on.
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel/Anchor_TR"), ESafeArea.Right, new List<string>() {"CurrencyRoot/Sprite_TopCurrencyBG"});
            SafeArea.AddComponent(transform.Find("Panel/Anchor_CL"), ESafeArea.Left);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // The config and the sex are read before OnShowWndAsync, because ShowItemDefInfo
            // filters on both.
            itemConfig = Config_t_aquarium_exchange.Singleton.Array;
            selfSex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
            OnShowWndAsync();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<ClientData.ClientItemData>.AddListener("BagWndOnClickTip", OnClickItemBtnTip);
            Messenger<UI_Aquarium_ExchangeItem>.AddListener("str_OnExchangeClickItem", OnClickItem);
            Messenger<JallaRa.GameMsg_S2C_ExchangeRes>.AddListener("str_OnAquariumExchange", OnExchangeRes);
        }
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<ClientData.ClientItemData>.RemoveListener("BagWndOnClickTip", OnClickItemBtnTip);
            Messenger<UI_Aquarium_ExchangeItem>.RemoveListener("str_OnExchangeClickItem", OnClickItem);
            Messenger<JallaRa.GameMsg_S2C_ExchangeRes>.RemoveListener("str_OnAquariumExchange", OnExchangeRes);
        }

        void OnShowWndAsync()
        {
            // The fitting state is reset on each show, before the cells query it during Init.
            m_FittingClothes.InitData();
            ShowItemDefInfo();

            // A background asset that is still loaded is reused; OnHideWnd sets it to null, so the
            // next show loads it again.
            if (bgAsset == null)
            {
                bgAsset = new MainImageAssetItem("UI_BG/", "BG_Common", true, false);
                bgAsset.Load(() =>
                {
                    m_Tex_BG.mainTexture = bgAsset.TexObject;
                });
            }
            // The coroutine runs on the shared UI coroutine runner, not on this window.
            UICoroutine.uiCoroutine.StartCoroutine(loadModel());
        }

        private void ShowItemDefInfo()
        {
            for (int i = 0; i < itemConfig.Length; i++)
            {
                // Equipment for the other sex is skipped (unisex equipment is kept), so the cell list
                // can be shorter than the config array.
                ClientData.ClientItemData itemData = ClientData.ClientItemData.CreateItem(itemConfig[i].GetExchangeItem().m_nItemID);
                if (itemData.IsEquip() && !itemData.ComparedToSex(selfSex))
                {
                    continue;
                }
            
                m_ListCurItem.Add(itemData);
                GameObject mCur = GameObject.Instantiate(m_Pre_Item);
                // Cells are parented under the grid, and Reposition lays them all out after the
                // loop.
                mCur.transform.SetParent(m_Obj_Grid.transform);
                mCur.transform.localScale = Vector3.one;
                mCur.SetActive(true);
                UI_Aquarium_ExchangeItem scrollViewCell = mCur.GetComponent<UI_Aquarium_ExchangeItem>();
                itemList.Add(scrollViewCell);            
                scrollViewCell.Init(itemConfig[i], itemData, this);
            }
            m_Obj_Grid.GetComponent<UIGrid>().Reposition();
        }

        public bool IsTryOnByItem(ClientData.ClientItemData item)
        {
            // Falls back to the item's own equipped flag only when no fitting logic exists.
            if (m_FittingClothes != null)
            {
                return m_FittingClothes.IsTryOn(item);
            }

            return item.IsEquiped;
        }

        private void OnClickCoin(GameObject go)
        {
            // Builds item data for config entry 93 and shows its tip the same way as any other
            // item.
            ClientData.ClientItemData coinItem = ClientData.ClientItemData.CreateItem(Config_t_item.Singleton.GetConfig(93).f_ItemID);
            OnClickItemBtnTip(coinItem);
        }

        private void OnClickItemBtnTip(ClientData.ClientItemData item)
        {
            if (item != null)
            {
                GeneData gene = item.GetGeneData();
                if (gene != null)
                {
                    // Spirit items open the spirit preview with their gene values instead of the
                    // generic item window.
                    if (gene.geneId == EGeneID.SpiritId)
                    {
                        UI_SpiritPreviewWnd.CreateSpiritPreviewWnd((uint)gene.gene2rdType, (uint)gene.perAddExp);
                        return;
                    }

                    UI_ItemInfoWnd.Create(item);
                }
                else
                {
                    UI_ItemInfoWnd.Create(item);
                }
            }
        }

        // 列表点击Item选中回调
        private void OnClickItem(UI_Aquarium_ExchangeItem data)
        {
            ClientData.ClientItemData singleData = data.ItemData;
            // Compares the item's ItemID with the stored selection. Clicking the already selected
            // cell skips the restyling but still runs the try-on step below.
            if (singleData.ItemID != UI_Aquarium_ExchangeWnd.SelectSingleID)
            {
                if (null != m_SelectedItem)
                {
                    m_SelectedItem.RefreshCellItemStyle(false);
                }

                //记录当前选中状态
                UI_Aquarium_ExchangeWnd.SelectSingleID = singleData.ItemID;
                m_SelectedItem = data;
                m_SelectedItem.RefreshCellItemStyle(true);
            }

            if (singleData.IsEquip() && selfCharacter != null)
            {
                // TryOnCloth decides whether this click puts the item on, takes it off or fails;
                // only the first two outcomes change the model.
                TryClothType tryOnType = m_FittingClothes.TryOnCloth(singleData);

                if (tryOnType == TryClothType.TryOn)
                {
                    // selfCharacter is set only after the model loads, so equip clicks before
                    // then only select the cell.
                    selfCharacter.PutOnOneCostumes(singleData, true);
                }
                else if (tryOnType == TryClothType.TryOff)
                {
                    selfCharacter.PutOffOneCostumes(singleData, false);
                }

                // All cells are rechecked, not just the clicked one, so every marker matches the
                // fitting state after any change.
                bool isNeedRefresh = tryOnType != TryClothType.Fail;

                if (isNeedRefresh)
                {
                    for (int i = 0; i < itemList.Count; ++i)
                    {
                        itemList[i].CheckClothEquiped(this);
                    }
                }
            }
        }

        private void OnExchangeRes(JallaRa.GameMsg_S2C_ExchangeRes msg)
        {
            rewardList.Clear();
            // The reward is looked up in the config by the response's exchange id, so the reward
            // window lists exactly one item.
            rewardList.Add(Config_t_aquarium_exchange.Singleton.GetConfig(msg.m_nExchangeID).GetExchangeItem());
            UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.none, rewardList);

            for (int i = 0; i < itemList.Count; i++)
            {
                // Material counts may have changed, so every cell rechecks whether it can still
                // afford its exchange.
                itemList[i].OnRefreshCount();
            }
        }

        private IEnumerator loadModel()
        {
            bool isLoad = false;
            // The callback can run after the window is destroyed. In that case this == null is
            // true under Unity's object check, and the new character is destroyed instead of kept.
            Common.AppInterface.GUIModule.ShowUIPlayer(
                CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID,
                CSingleton<ClientData.ClientClothGroups>.Singleton.GetCurrentEquipedCloth(),
                (result) => { isLoad = true; if (this == null) { Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(result.number); return; } selfCharacter = result; selfCharacter.CreateRoleCamera(); m_CharacterCtrl.TargetPlayer = selfCharacter; }, CSingleton<ClientSpirit>.Singleton.LeadingSpirit, false, true, true);
            // Yields one frame at a time until the callback sets isLoad, so the coroutine ends
            // only after the model arrives.
            while (!isLoad)
            {
                yield return null;
            }
        }

        private void OnClickClose(GameObject go)
        {
            // When the window was opened from the business street, closing returns there instead
            // of just hiding.
            if (PreUIID == UIFlag.ui_business_street)
            {
                UIManager.ShowUISync(UIFlag.ui_business_street, UIFlag.none, false, null, UIID);
                return;
            }
            UIManager.HideUIWnd(UIID);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_aquarium_fishexchange;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (selfCharacter != null)
            {
                // The character is removed only if the model has finished loading.
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(selfCharacter.number);
                selfCharacter.DestroyRoleCamera();
                GameHelper.HideSelfCharacter(m_CharacterCtrl);
            }
            if (bgAsset != null)
            {
                bgAsset.Destroy();
                bgAsset = null;
                m_Tex_BG.mainTexture = null;
            }

            // Clearing these lists makes the next OnShowWnd build a fresh set of cells.
            m_ListCurItem.Clear();
            for (int i = 0; i < itemList.Count; i++)
            {
                // Each cell releases its own icon assets.
                itemList[i].OnHide();
            }
            itemList.Clear();
            rewardList.Clear();
        }
    }
}
