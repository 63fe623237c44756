/*
 * Runs a crafting window that lists formulas by a main tab and a sub tab, shows the selected
 * formula's materials, price and quantity, and sends a synthesis request for either the player or
 * a baby. A tab change stores the new filter value and calls ShowCurrentTypeItem, which refills
 * m_ListCurItem from the ClientSynthesis singleton, selects the first formula and hands the count
 * to the wrap-content helper. The helper then fills pooled rows through OnInitializeItem.
 * ShowFormulaInfo and RefreshFormulaNumb share chooseFormulaData, m_NeedItems and synthesisNumb,
 * and they recompute the material cap, total price and button state. A successful result plays a
 * short effect coroutine, re-reads the formula and opens the reward window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
    public sealed class UI_SynthesisWnd : UIWndBase, ILittleRedPointable
    {
        #region UIField SerializeField
        [SerializeField] private GameObject m_BtnClose;
        [SerializeField] private UILabel m_titleLabel;
        
        [SerializeField] private UITexture m_TxBG;
        [SerializeField] private UITexture m_TxCurrency;
        [SerializeField] private UITexture m_TxChooseItem;
        [SerializeField] private UILabel m_LblAllPrices;
        [SerializeField] private UILabel m_LblNumb;
        [SerializeField] private GameObject m_BtnAddOne;
        [SerializeField] private GameObject m_BtnSubOne;
        [SerializeField] private GameObject m_BtnMax;
        [SerializeField] private GameObject m_BtnMin;
        [SerializeField] private GameObject m_BtnSynthesis;
        [SerializeField] private GameObject m_BtnSynthesisGrey;
        [SerializeField] private GameObject m_PrefabRow;
        [SerializeField] private UIWrapContentHelper m_WrapContentHelp;
        private float cellTagHeight = 60;

        [SerializeField] private UI_TagManager m_BagTagManager;
        [SerializeField] private UI_TagManager m_ClothingTagManager;
        [SerializeField] private UI_TagManager m_JewelryTagManager;
        [SerializeField] private UI_TagManager m_ItemTagManager;
        [SerializeField] private UI_TagManager m_SpecialTagManager;
        /// <summary>
        /// Slot groups indexed by material count minus one, so a formula needing 3 materials uses
        /// itemsGroup[2]. The selected group must have no more slots than the formula has entries
        /// in ListNeed.
        /// </summary>
        [SerializeField]private NeedItemGroup[] itemsGroup;

        [SerializeField] private GameObject infoRoot;
        [SerializeField] private UISprite m_sexSprite;
        [SerializeField] private UITexture m_CellBgTx;
        /// <summary>
        /// The slot array of the group that ShowFormulaInfo last picked. RefreshFormulaNumb, the
        /// Max cap and the effect coroutine all read this array, so it must be set before any of
        /// them run.
        /// </summary>
        private UI_Cell_SynthesisNeedItem[] m_NeedItems;
        [Serializable]
        class NeedItemGroup
        {
            public UI_Cell_SynthesisNeedItem[] needItems;
            public void HideAll()
            {
                // A group whose array was never assigned in the inspector is skipped rather than
                // iterated.
                if (needItems == null)
                    return;
                for (int i = 0; i < needItems.Length; i++)
                {
                    needItems[i].Hide();
                }
            }
        }
        #endregion

        #region Private

        /// <summary>
        /// Pooled row cells, collected only once, on the first show. OnInitializeItem indexes this
        /// list by the helper's wrapIndex.
        /// </summary>
        private List<UI_Cell_SynthesisItemRow> m_ListItemRow = new List<UI_Cell_SynthesisItemRow>();
        /// <summary>
        /// Filled by reference from the ClientSynthesis filter calls. The same list instance is
        /// passed to every row in OnInitializeItem.
        /// </summary>
        private List<ClientData.ClientFormulaData> m_ListCurItem = new List<ClientData.ClientFormulaData>();

        /// <summary>
        /// The current main tab and the per-category sub tabs. They are fields, so the last choice
        /// survives hiding and showing the window. SetCurrentTagIndex casts each value to byte as
        /// the tag index.
        /// </summary>
        private ClientData.ItemBagFilter_Main m_CurMainType = ClientData.ItemBagFilter_Main.Clothing;
        private ClientData.ItemBagFilter_Clothing m_CurClothingType = ClientData.ItemBagFilter_Clothing.All;
        private ClientData.ItemBagFilter_Jewelry m_CurJewelryType = ClientData.ItemBagFilter_Jewelry.All;
        private ClientData.ItemBagFilter_Props m_CurItemType = ClientData.ItemBagFilter_Props.All;
        private ClientData.ItemBagFilter_Special m_CurSpecialType = ClientData.ItemBagFilter_Special.All;

        private uint m_SelectedTagNumb = 0;
        private uint m_SelectedFormulaID = 0;
        private int m_CurDataCount = 0;
        /// <summary>
        /// The quantity to craft. The buttons keep it between 1 and 99, and ShowFormulaInfo resets
        /// it to 1 on every selection.
        /// </summary>
        private uint synthesisNumb = 1;
        /// <summary>
        /// The upper clamp used only by OnClickMax.
        /// </summary>
        private uint MaxNumb = 99;
        private Common.MainImageAssetItem m_BGElem = null;

        private Common.MainImageAssetItem m_CurrencyAsset = null;
        private Common.MainImageAssetItem m_FormulaAsset = null;
        private ClientData.FormulaType m_formulaType;
        private Common.MainImageAssetItem m_CellBgTxAsset = null;
        private uint m_showingBabyID;
        private bool m_showSelfSexModel;
        /// <summary>
        /// In player mode this returns the role's sex. In baby mode it returns the baby's own sex
        /// when m_showSelfSexModel is set. Otherwise Male maps to Boy and every other value maps to
        /// Girl.
        /// </summary>
        ClientData.Sex_Type selectedSex
        {
            get
            {
                if (m_formulaType == ClientData.FormulaType.Player)
                    return JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex;
                else
                {
                    if (m_showSelfSexModel)
                        return babyInfo.EnumSex;
                    else
                    {
                        if(babyInfo.EnumSex==ClientData.Sex_Type.Male)
                            return ClientData.Sex_Type.Boy;
                        else
                        {
                            return ClientData.Sex_Type.Girl;
                        }
                    }
                }
                
            }
        }

        private JallaRa.BabyInfo m_babyInfo;
        /// <summary>
        /// Returns null while m_showingBabyID is 0, which is player mode. Otherwise the singleton
        /// lookup runs on the first read and the result is reused on later reads.
        /// </summary>
        public JallaRa.BabyInfo babyInfo
        {
            get
            {
                if (m_showingBabyID == 0)
                    return null;
                if (m_babyInfo == null)
                    m_babyInfo = JallaRa.Network.Utility.CSingleton<ClientData.ClientBaby>.Singleton.GetBabyByID(m_showingBabyID);
                return m_babyInfo;
            }
        }
        

        /// <summary>
        /// The smallest MaxCount across the active slots, which ShowFormulaInfo computes and
        /// OnClickMax reads.
        /// </summary>
        private uint m_MaxSynthetiseCount = 0;
        ClientData.ClientFormulaData chooseFormulaData = null;
        /// <summary>
        /// True only when every active slot has enough material for synthesisNumb. The formula's
        /// lock state is not part of this flag.
        /// </summary>
        private bool m_IsEnough = false;

        #endregion

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_synthesis;
        }
        
        /// <summary>
        /// Wires the handlers once per window instance. The +1 and -1 buttons use
        /// UIContinuousClick, so their handlers take no GameObject argument, unlike the
        /// UIEventListener callbacks.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnClose).onClick = OnClickCloseWnd;

            m_WrapContentHelp.onInitItem = OnInitializeItem;

            m_BagTagManager.onChooseHandle += OnChooseTagBagHandle;
            m_ClothingTagManager.onChooseHandle += OnChooseSubTagColthingHandle;
            m_JewelryTagManager.onChooseHandle += OnChooseSubTagJewelryHandle;
            m_ItemTagManager.onChooseHandle += OnChooseSubTagItemHandle;
            m_SpecialTagManager.onChooseHandle += OnChooseSubTagEquipHandle;

            UIContinuousClick.Get(m_BtnAddOne).onClick = OnClickAddOne;
            UIContinuousClick.Get(m_BtnSubOne).onClick = OnClickSubOne;
            UIEventListener.Get(m_BtnMax).onClick = OnClickMax;
            UIEventListener.Get(m_BtnMin).onClick = OnClickMin;

            UIEventListener.Get(m_BtnSynthesis).onClick = OnClickSynthesis;
            UIEventListener.Get(m_TxChooseItem.cachedGameObject).onClick = OnClickOpenItemInfo;
        }

        protected override void Start()
        {
            base.Start();

            // Pushes the default or remembered tab values into the five tag managers so their
            // highlighted tabs match the fields.
            SetCurrentTagIndex();
        }

        /// <summary>
        /// Player-mode results arrive through the "OnSynthetiseRes" message. Baby-mode results come
        /// through the callback passed to BabySynthesize instead.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<bool>.AddListener("OnSynthetiseRes", OnSynthetiseCallback);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<bool>.RemoveListener("OnSynthetiseRes", OnSynthetiseCallback);
        }
        /// <summary>
        /// ExData must be a boxed uint baby ID when it is present. A non-null value switches to
        /// baby mode, starts with the baby's own sex and passes that sex to the ClientSynthesis
        /// singleton before any list is built.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            m_sexSprite.cachedGameObject.SetActive(false);
            m_titleLabel.text=Localization.Get("魔法工坊");
            if (wndData.ExData!=null)
            {
                m_showingBabyID = (uint)wndData.ExData;
                m_formulaType = ClientData.FormulaType.Baby;
                m_titleLabel.text = Localization.Get("宝宝工坊");
                m_showSelfSexModel = true;
                JallaRa.Network.Utility.CSingleton<ClientData.ClientSynthesis>.Singleton.sex = selectedSex;
            }
            // The background is loaded only when m_BGElem is null. OnHideWnd does not release it,
            // so later shows reuse it.
            if (null == m_BGElem)
            {
                m_BGElem = new Common.MainImageAssetItem("UI_BG/", "BG_Synthesis", false, false);
                m_BGElem.Load(() =>
                {
                    m_TxBG.mainTexture = m_BGElem.TexObject;
                });
            }

            // Prepares the row cells only once. Cells without a UI_Cell_SynthesisItemRow component
            // are left out of m_ListItemRow.
            if (!m_WrapContentHelp.WasInitPrefab)
            {
                List<GameObject> cells = m_WrapContentHelp.PrepareCell(m_PrefabRow);
                for (int i = 0, max = cells.Count; i < max; ++i)
                {
                    UI_Cell_SynthesisItemRow cell = cells[i].GetComponent<UI_Cell_SynthesisItemRow>();
                    if (cell)
                    {
                        m_ListItemRow.Add(cell);
                    }
                }
            }
            
            // OnHideWnd destroys this asset and nulls it, so it is reloaded on each show.
            if (null==m_CellBgTxAsset)
            {
                m_CellBgTxAsset=new Common.MainImageAssetItem("UI_BG/","BG_Mall_Right");
                m_CellBgTxAsset.Load(()=>{
                    m_CellBgTx.mainTexture = m_CellBgTxAsset.TexObject;
                });
            }

            ShowCurrentTypeItem();
        }

        /// <summary>
        /// Clears the selection first, so the check below selects the first formula of the new
        /// list. An empty list leaves the selection null, and ShowFormulaInfo then hides infoRoot.
        /// A main type outside the four branches leaves m_ListCurItem as it was.
        /// </summary>
        public void ShowCurrentTypeItem()
        {
            chooseFormulaData = null;
            if(m_CurMainType == ClientData.ItemBagFilter_Main.Clothing)
                JallaRa.Network.Utility.CSingleton<ClientData.ClientSynthesis>.Singleton.GetFilteredItemOfClothing(m_CurClothingType, ref m_ListCurItem,selectedSex,m_formulaType);
            else if (m_CurMainType == ClientData.ItemBagFilter_Main.Jewelry)
                JallaRa.Network.Utility.CSingleton<ClientData.ClientSynthesis>.Singleton.GetFilteredItemOfJewelry(m_CurJewelryType, ref m_ListCurItem, selectedSex, m_formulaType);
            else if (m_CurMainType == ClientData.ItemBagFilter_Main.Item)
                JallaRa.Network.Utility.CSingleton<ClientData.ClientSynthesis>.Singleton.GetFilteredItemOfExpendable(m_CurItemType, ref m_ListCurItem, selectedSex, m_formulaType);
            else if (m_CurMainType == ClientData.ItemBagFilter_Main.Special)
                JallaRa.Network.Utility.CSingleton<ClientData.ClientSynthesis>.Singleton.GetFilteredItemOfSpecial(m_CurSpecialType, ref m_ListCurItem, selectedSex, m_formulaType);

            m_CurDataCount = m_ListCurItem.Count;
            if (chooseFormulaData == null && m_CurDataCount > 0)
                chooseFormulaData = m_ListCurItem[0];

            ShowFormulaInfo();

            // Tells the helper how many entries exist, then resets the scroll position so the
            // refreshed list starts from the top.
            m_WrapContentHelp.SetItemRange(m_CurDataCount);
            m_WrapContentHelp.ResetPanelAndClildPos();
        }
        
        public ClientData.ClientFormulaData CurrentChooseFormula
        {
            get { return chooseFormulaData; }
        }

        /// <summary>
        /// Selects the slot group by material count, hides every group, then shows one slot per
        /// need entry. For example, two needs pick itemsGroup[1] and fill its two slots from
        /// data[0] and data[1]. After that it resets the quantity, computes the material cap and
        /// reloads the currency and result icons.
        /// </summary>
        private void ShowFormulaInfo()
        {
            if (chooseFormulaData == null)
            {
                infoRoot.SetActive(false);
                return;
            }
            else
            {
                if (!infoRoot.activeSelf)
                {
                    infoRoot.SetActive(true);
                }
            }
            List<ClientData.FormulaNeedData> data = chooseFormulaData.ListNeed;

            int formulaIndex = data.Count;

            // A formula with an empty ListNeed would index itemsGroup[-1], so every selectable
            // formula needs at least one material.
            m_NeedItems = itemsGroup[formulaIndex - 1].needItems;
            for (int i = 0, imax = itemsGroup.Length; i < imax; i++)
            {
                itemsGroup[i].HideAll();
            }
            for (int i = 0, max = m_NeedItems.Length; i < max; i++)
            {
                m_NeedItems[i].Show(data[i]);
            }

            synthesisNumb = 1;
            RefreshFormulaNumb();
            // Starts from uint.MaxValue so that any slot lowers the cap. For example, slot
            // MaxCounts of 7, 3 and 12 leave 3.
            m_MaxSynthetiseCount = uint.MaxValue;
            for (int i = 0, max = m_NeedItems.Length; i < max; i++)
            {
                if (m_NeedItems[i].MaxCount < m_MaxSynthetiseCount)
                {
                    m_MaxSynthetiseCount = m_NeedItems[i].MaxCount;
                }
            }

            // The currency icon name comes from the item config entry of the consume item for Gem,
            // Gold or Pt.
            ClientData.MallCurrencyType currencyType = chooseFormulaData.CurrencyType;
            string currencyIcon = null;
            if (currencyType == ClientData.MallCurrencyType.MallCurrencyType_Gem)
            {
                currencyIcon = Config_t_item.Singleton.GetConfig(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.Gem)).f_IconName;
            }
            else if (currencyType == ClientData.MallCurrencyType.MallCurrencyType_Gold)
            {
                currencyIcon = Config_t_item.Singleton.GetConfig(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.Gold)).f_IconName;
            }
            else if (currencyType == ClientData.MallCurrencyType.MallCurrencyType_Pt)
            {
                currencyIcon = Config_t_item.Singleton.GetConfig(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.Pt)).f_IconName;
            }
            // Destroys the previous icon asset before making a new one, and clears the texture so
            // the old icon is not shown while the new one loads.
            if (m_CurrencyAsset != null)
            {
                m_CurrencyAsset.Destroy();
                m_TxCurrency.mainTexture = null;
            }
            m_CurrencyAsset = new Common.MainImageAssetItem("ItemIcon/", currencyIcon, true);
            m_CurrencyAsset.Load(() =>
            {
                m_TxCurrency.mainTexture = m_CurrencyAsset.TexObject as Texture;
            });

            if (m_FormulaAsset != null)
            {
                m_FormulaAsset.Destroy();
                m_TxChooseItem.mainTexture = null;
            }
            // The result icon variant is picked by the player's role sex in both modes.
            m_FormulaAsset = new Common.MainImageAssetItem("ItemIcon/", chooseFormulaData.SynthesisItem.GetTxIconName(JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex), true);
            m_FormulaAsset.Load(() =>
            {
                m_TxChooseItem.mainTexture = m_FormulaAsset.TexObject;
            });
        }

        /// <summary>
        /// Computes the total price as unit price times quantity, for example 50 × 3 = 150. It then
        /// rechecks every slot for that quantity. The clickable button shows only when materials
        /// suffice and isLocked(babyInfo) is false, and babyInfo is null in player mode. Only
        /// m_BtnSynthesis has a click handler here, so a locked or short formula cannot start a
        /// request.
        /// </summary>
        private void RefreshFormulaNumb()
        {
            m_LblAllPrices.text = (chooseFormulaData.SynthesisPrices*synthesisNumb).ToString();
            m_LblNumb.text = synthesisNumb.ToString();
            m_IsEnough = true;
            for (int i = 0; i < m_NeedItems.Length; i++)
            {
                if (!m_NeedItems[i].CheckMaterialIsEnought(synthesisNumb))
                {
                    m_IsEnough = false;
                }
            }
            if (m_IsEnough && !chooseFormulaData.isLocked(babyInfo))
            {
                m_BtnSynthesis.SetActive(true);
                m_BtnSynthesisGrey.SetActive(false);
            }
            else
            {
                m_BtnSynthesis.SetActive(false);
                m_BtnSynthesisGrey.SetActive(true);
            }
        }

        /// <summary>
        /// Hides every slot and row and releases the per-selection icons and the effect assets,
        /// nulling each one. Because assetBoom1 is null again, the next effect run reloads all
        /// three effects. m_BGElem is kept.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            for (int i = 0, imax = itemsGroup.Length; i < imax; i++)
            {
                itemsGroup[i].HideAll();
            }
            for (int i = 0, max = m_ListItemRow.Count; i < max; ++i)
            {
                m_ListItemRow[i].HideAllItem();
            }
            if (m_CurrencyAsset != null)
            {
                m_CurrencyAsset.Destroy();
                m_CurrencyAsset = null;
                m_TxCurrency.mainTexture = null;
            }
            if (m_FormulaAsset != null)
            {
                m_FormulaAsset.Destroy();
                m_FormulaAsset = null;
                m_TxChooseItem.mainTexture = null;
            }
            if (assetBoom1 != null)
            {
                assetBoom1.Destroy();
                assetBoom1 = null;
            }
            if (assetBoom2 != null)
            {
                assetBoom2.Destroy();
                assetBoom2 = null;
            }
            if (assetTrail != null)
            {
                assetTrail.Destroy();
                assetTrail = null;
            }

            if (null != m_CellBgTxAsset)
            {
                m_CellBgTxAsset.Destroy();
                m_CellBgTxAsset = null;
            }
        }
        
        /// <summary>
        /// The tag managers are indexed by the enum's numeric value, so each tag order must match
        /// its enum order.
        /// </summary>
        private void SetCurrentTagIndex()
        {
            m_BagTagManager.SetSelectedIndex((byte)m_CurMainType);
            m_ClothingTagManager.SetSelectedIndex((byte)m_CurClothingType);
            m_JewelryTagManager.SetSelectedIndex((byte)m_CurJewelryType);
            m_ItemTagManager.SetSelectedIndex((byte)m_CurItemType);
            m_SpecialTagManager.SetSelectedIndex((byte)m_CurSpecialType);
        }

        #region OnClick Action Events

        /// <summary>
        /// The tag index is cast straight to the enum, then the list is rebuilt and the first
        /// formula is selected.
        /// </summary>
        private void OnChooseTagBagHandle(int index)
        {
            m_CurMainType = (ClientData.ItemBagFilter_Main)index;
            ShowCurrentTypeItem();
        }

        private void OnChooseSubTagColthingHandle(int index)
        {
            m_CurClothingType = (ClientData.ItemBagFilter_Clothing)index;
            ShowCurrentTypeItem();
        }

        private void OnChooseSubTagJewelryHandle(int index)
        {
            m_CurJewelryType = (ClientData.ItemBagFilter_Jewelry)index;
            ShowCurrentTypeItem();
        }

        private void OnChooseSubTagItemHandle(int index)
        {
            m_CurItemType = (ClientData.ItemBagFilter_Props)index;
            ShowCurrentTypeItem();
        }

        private void OnChooseSubTagEquipHandle(int index)
        {
            m_CurSpecialType = (ClientData.ItemBagFilter_Special)index;
            ShowCurrentTypeItem();
        }

        /// <summary>
        /// The cap of 99 does not depend on materials, so the quantity can pass
        /// m_MaxSynthetiseCount. RefreshFormulaNumb then shows the grey button.
        /// </summary>
        private void OnClickAddOne()
        {
            if (synthesisNumb >= 99)
                return;
            synthesisNumb++;
            RefreshFormulaNumb();
        }

        /// <summary>
        /// The quantity never goes below 1.
        /// </summary>
        private void OnClickSubOne()
        {
            if (synthesisNumb < 2)
                return;
            synthesisNumb--;
            RefreshFormulaNumb();
        }

        private void OnClickMax(GameObject go)
        {
            // Max jumps to the material-limited count computed in ShowFormulaInfo, kept between 1
            // and MaxNumb.
            uint maxCount = Math.Max(1u, Math.Min(m_MaxSynthetiseCount, MaxNumb));
            // For example, a material cap of 3 gives 3, a cap of 0 gives 1, and a cap of 500 gives
            // 99. A click that would not change the value skips the refresh.
            if (synthesisNumb == maxCount)
                return;
            synthesisNumb = maxCount;
            RefreshFormulaNumb();
        }

        /// <summary>
        /// Returns to a quantity of 1 and refreshes only when the value actually changes.
        /// </summary>
        private void OnClickMin(GameObject go)
        {
            if (synthesisNumb == 1)
                return;
            synthesisNumb = 1;
            RefreshFormulaNumb();
        }

        /// <summary>
        /// Hides this window and then returns to the one it came from. The constellation window is
        /// reactivated in place, the task window is shown again, the baby bag is recreated for the
        /// same baby ID, and any other origin falls back to the bag.
        /// </summary>
        private void OnClickCloseWnd(GameObject go)
        {
            UIManager.HideUIWnd(this.UIID);
            if (PreUIID == UIFlag.ui_constellation)
            {
                UI_ConstellationWnd wnd = UIManager.GetUIWnd(UIFlag.ui_constellation) as UI_ConstellationWnd;
                if (wnd)
                {
                    wnd.gameObject.SetActive(true);
                }
            }
            else
            {
                if (PreUIID == UIFlag.ui_task)
                {
                    UIManager.ShowUISync(PreUIID, null);
                }
                else if (PreUIID == UIFlag.ui_baby_bag)
                {
                   UI_BabyBagWnd.Create(m_showingBabyID);
                }
                else{
                   UIManager.ShowUISync(UIFlag.ui_bag, null); 
                }
            }
        }
        #endregion

        #region Public Action Events

        /// <summary>
        /// Called by the row cells, which receive this window in InitData. Picking the formula that
        /// is already selected is ignored, so the quantity is not reset to 1. Otherwise the info
        /// panel is rebuilt and every row refreshes its style.
        /// </summary>
        public void OnChooseFormulaItem(ClientData.ClientFormulaData data)
        {
            if (chooseFormulaData != null && chooseFormulaData.FormulaID == data.FormulaID)
                return;
            chooseFormulaData = data;
            ShowFormulaInfo();
            for (int i = 0, max = m_ListItemRow.Count; i < max; ++i)
            {
                m_ListItemRow[i].UpdateStyle();
            }
        }

        #endregion

        /// <summary>
        /// Opens item info for the formula's result item, with this window as the origin.
        /// </summary>
        private void OnClickOpenItemInfo(GameObject go)
        {
            if (chooseFormulaData != null)
            {
                UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_synthesis, chooseFormulaData.SynthesisItem);
            }
        }

        /// <summary>
        /// Checks materials first, then currency against the total cost, for example a unit price
        /// of 50 × 3 needs 150, and only then sends the request. Player mode sends through
        /// ClientSynthesis and waits for the message. Baby mode passes the full uint quantity and
        /// this window's callback.
        /// </summary>
        private void OnClickSynthesis(GameObject go){
            if (!m_IsEnough)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Synthetise_UnenoughMaterial"));
                return;
            }
            if (!JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.CheckCurrencyEnough(chooseFormulaData.CurrencyType, (uint)chooseFormulaData.SynthesisPrices*synthesisNumb))
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("货币不足!"));
                return;
            }
            if (m_formulaType == ClientData.FormulaType.Player)
            {
                // The role request carries the quantity as ushort. The +1 and Max buttons cap it
                // at 99.
                JallaRa.Network.Utility.CSingleton<ClientData.ClientSynthesis>.Singleton.SendMsgSynthetiseItem(chooseFormulaData.FormulaID, (ushort)synthesisNumb);
            }
            else
            {
                JallaRa.Network.Utility.CSingleton<ClientData.ClientBaby>.Singleton.BabySynthesize(chooseFormulaData.FormulaID, synthesisNumb, OnSynthetiseCallback);
            }
        }

        /// <summary>
        /// A false result does nothing. On success, the reward count is the result item's per-craft
        /// count times synthesisNumb as it stands now, for example 2 × 3 = 6. The rows refresh
        /// their data before the effect plays.
        /// </summary>
        private void OnSynthetiseCallback(bool result)
        {
            if (result)
            {
                List<JallaRa.RewardItemElem> rewardList = new List<JallaRa.RewardItemElem>();
                JallaRa.RewardItemElem reward = new JallaRa.RewardItemElem();
                reward.m_nCount = chooseFormulaData.SynthesisItem.Count * synthesisNumb;
                reward.m_nItemID = chooseFormulaData.SynthesisItem.ItemID;
                reward.m_nMatune = chooseFormulaData.SynthesisItem.MatureTimestamp;
                rewardList.Add(reward);

                for (int i = 0, max = m_ListItemRow.Count; i < max; ++i)
                {
                    m_ListItemRow[i].RefeshAllItem();
                }

                StartCoroutine(PlaySynthetiseEffect(rewardList));
            }
        }

        /// <summary>
        /// wrapIndex picks the pooled row, and minIndex to maxIndex is the slice of m_ListCurItem
        /// it should display.
        /// </summary>
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            m_ListItemRow[wrapIndex].InitData(minIndex, maxIndex, m_ListCurItem, this);
        }

        private Common.EffectAssetItem assetBoom1;
        private Common.EffectAssetItem assetBoom2;
        private Common.EffectAssetItem assetTrail;
        [SerializeField]
        private GameObject prefabEffectBoom;
        [SerializeField]
        private Transform effectRoot;

        /// <summary>
        /// Shows an empty mask for the whole sequence. The three effects are loaded only when
        /// assetBoom1 is null, and the coroutine polls each frame until all three load callbacks
        /// have fired. Each material slot then gets its own trail and burst. The final burst
        /// appears after 0.5 s, and everything is torn down 1 s later.
        /// </summary>
        private IEnumerator PlaySynthetiseEffect(List<JallaRa.RewardItemElem> rewardList)
        {
            UIMessageMgr.ShowMsgEmptyMask(true);
            if (assetBoom1 == null)
            {
                assetBoom1 = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI, "UIFX_MFGF_Boom1");
                bool isLoadBoom1=false;
                assetBoom1.Load(() =>
                {
                    isLoadBoom1 = true;
                });
                assetBoom2 = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI, "UIFX_MFGF_Boom2");
                bool isLoadBoom2=false;
                assetBoom2.Load(() =>
                {
                    isLoadBoom2 = true;
                });

                assetTrail = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI, "UIFX_MFGF_Trail");
                bool isLoadTrail=false;
                assetTrail.Load(() =>
                {
                    isLoadTrail = true;
                });
                while (!isLoadBoom1 || !isLoadBoom2 || !isLoadTrail)
                {
                    yield return null;
                }
            }
            List<GameObject> listTrail = new List<GameObject>();
            List<GameObject> listBoom = new List<GameObject>();
            for (int i = 0, max = m_NeedItems.Length; i < max; ++i)
            {
                // Clones the boom prefab next to the original and places it at effectRoot's local
                // position. The trail is then parented under the clone so it follows the clone's
                // rotation tween.
                GameObject go = NGUITools.AddChild(prefabEffectBoom.transform.parent.gameObject, prefabEffectBoom);
                go.transform.localPosition = effectRoot.localPosition;
                GameObject trailGO = GameObject.Instantiate(assetTrail.Prefab) as GameObject;
                trailGO.transform.parent = go.transform;
                trailGO.transform.localPosition = Vector3.zero;
                trailGO.transform.localRotation = Quaternion.identity;
                trailGO.transform.localScale = Vector3.one;
                listTrail.Add(go);
                go.SetActive(true);
                go.GetComponent<TweenRotation>().ResetToBeginning();
                go.GetComponent<TweenRotation>().PlayForward();

                GameObject rewardIcon = GameObject.Instantiate(assetBoom1.Prefab) as GameObject;
                rewardIcon.transform.parent = effectRoot;
                // Places the burst in world space at the slot's position, so it appears over that
                // material.
                rewardIcon.transform.position = m_NeedItems[i].transform.position;
                rewardIcon.transform.localRotation = Quaternion.identity;
                rewardIcon.transform.localScale = Vector3.one;
                listBoom.Add(rewardIcon);

                // Moves the trail from the slot, converted into the clone's local space, to the
                // clone's origin over 0.5 s after a 0.1 s delay.
                TweenPosition tween = TweenPosition.Begin(trailGO, 0.5f, Vector3.zero);
                tween.from = go.transform.InverseTransformPoint(rewardIcon.transform.position);
                tween.delay = 0.1f;
            }
            GameObject boom2 = GameObject.Instantiate(assetBoom2.Prefab) as GameObject;
            boom2.transform.parent = effectRoot;
            boom2.transform.localPosition = Vector3.zero;
            boom2.transform.localRotation = Quaternion.identity;
            boom2.transform.localScale = Vector3.one;
            // Kept inactive so the final burst appears only after the 0.5 s wait, when the trails
            // have arrived.
            boom2.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            boom2.SetActive(true);
            yield return new WaitForSeconds(1);
            for (int i = 0, max = listTrail.Count; i < max; ++i)
            {
                GameObject.Destroy(listTrail[i]);
            }
            for (int i = 0, max = listBoom.Count; i < max; ++i)
            {
                GameObject.Destroy(listBoom[i]);
            }
            GameObject.Destroy(boom2);
            UIMessageMgr.ShowMsgEmptyMask(false);
            // Rebuilds the panel, which resets the quantity to 1 and recomputes the material cap
            // from the new counts, before the reward window opens.
            ShowFormulaInfo();
            UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.ui_synthesis, rewardList);
        }
        
        private void OnClickChangeSex(GameObject go)
        {
            ChangeSex(!m_showSelfSexModel);
        }


        private void ChangeSex(bool selfSex)
        {
            m_showSelfSexModel = selfSex;
            m_sexSprite.spriteName="babysex_"+ ((byte)selectedSex).ToString();
            ShowCurrentTypeItem();
        }

        /// <summary>
        /// Yields one red point per tab: 4 main, 6 clothing, 5 jewelry, 6 props and 3 special, 24
        /// in all. Tag i is tested with enum value i + 1. Each condition is a lambda evaluated
        /// later, and type is declared inside the loop so each lambda keeps its own value. Main
        /// tabs pass the formula type and babyInfo, clothing tabs pass the formula type, and the
        /// other tabs pass only the filter.
        /// </summary>
        IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {

            for (int i = 0; i < 4; i++)
            {
                var type = (ClientData.ItemBagFilter_Main)(i + 1);
                yield return new LittleRedPoint(eFuncOpenKey.Bag, m_BagTagManager.TagArray[i].m_Cell.transform, 100, new Vector3(0, 23),
                                           () =>
                                           {
                                               return JallaRa.Network.Utility.CSingleton<ClientData.ClientSynthesis>.Singleton.HasItemToSynthetise(type,m_formulaType,babyInfo);
                                           });
            }
            for (int i = 0; i < 6; i++)
            {
                var type = (ClientData.ItemBagFilter_Clothing)(i + 1);
                yield return new LittleRedPoint(eFuncOpenKey.Bag, m_ClothingTagManager.TagArray[i].m_Cell.transform, 100, new Vector3(-20.6f,-7.4f),
                                           () =>
                                           {
                                               return JallaRa.Network.Utility.CSingleton<ClientData.ClientSynthesis>.Singleton.HasItemToSynthetise(type, m_formulaType);
                                           });
            }
            for (int i = 0; i < 5; i++)
            {
                var type = (ClientData.ItemBagFilter_Jewelry)(i + 1);
                yield return new LittleRedPoint(eFuncOpenKey.Bag, m_JewelryTagManager.TagArray[i].m_Cell.transform, 100, new Vector3(-20.6f, -7.4f),
                                           () =>
                                           {
                                               return JallaRa.Network.Utility.CSingleton<ClientData.ClientSynthesis>.Singleton.HasItemToSynthetise(type);
                                           });
            }
            for (int i = 0; i < 6; i++)
            {
                var type = (ClientData.ItemBagFilter_Props)(i + 1);
                yield return new LittleRedPoint(eFuncOpenKey.Bag, m_ItemTagManager.TagArray[i].m_Cell.transform, 100, new Vector3(-20.6f, -7.4f),
                                           () =>
                                           {
                                               return JallaRa.Network.Utility.CSingleton<ClientData.ClientSynthesis>.Singleton.HasItemToSynthetise(type);
                                           });
            }
            for (int i = 0; i < 3; i++)
            {
                var type = (ClientData.ItemBagFilter_Special)(i + 1);
                yield return new LittleRedPoint(eFuncOpenKey.Bag, m_SpecialTagManager.TagArray[i].m_Cell.transform, 100, new Vector3(-20.6f, -7.4f),
                                           () =>
                                           {
                                               return JallaRa.Network.Utility.CSingleton<ClientData.ClientSynthesis>.Singleton.HasItemToSynthetise(type);
                                           });
            }
        }
    }
}
