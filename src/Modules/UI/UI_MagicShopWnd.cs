/*
 * Drives the magic workshop window, which starts on a menu and switches between a synthesis view
 * and a dye (DIY) view. OnShowWnd chooses player or baby formulas from the window data, loads
 * background textures and applies any SynthesisEnter entry. In synthesis mode, tab choices update
 * the filter fields and call ShowCurrentTypeItem. That method refills the shared formula list,
 * selects its first entry and hands the list to the scrolling rows. ShowFormulaInfo and
 * RefreshFormulaNumb keep the material cells, quantity, price and button colour in step with the
 * selected formula and count. A successful synthesis plays a coroutine effect, rebuilds the
 * formula panel and opens the reward window, while the red-point members flag tabs that have
 * something to craft.
 */
using System;
using UnityEngine;
using System.Collections;
using ClientData;
using Common;
using System.Collections.Generic;
using Common.Messenger;
using JallaRa.Network;
using JallaRa;
using Room;

namespace Modules.UI
{
    public sealed class UI_MagicShopWnd : UIWndBase , ILittleRedPointable
    {
        #region Inspector Fields

        [SerializeField]
        private GameObject m_BtnClose = null;

        [SerializeField]
        private UILabel m_closeLabel = null;

        [SerializeField]
        private UILabel m_titleLabel = null;

        [SerializeField]
        private UITexture m_TxBG = null;
        [SerializeField]
        private UITexture m_TxCompose = null;
        [SerializeField]
        private UITexture m_TxDiscolor = null;
        [SerializeField]
        private UITexture m_SynthiesBG = null;
        [SerializeField]
        private UITexture m_DiscolorBG = null;

        [SerializeField]
        private UITexture m_TxCurrency = null;

        [SerializeField]
        private UITexture m_TxChooseItem = null;

        [SerializeField]
        private UILabel m_LblAllPrices = null;

        [SerializeField]
        private UILabel m_LblNumb = null;

        [SerializeField]
        private GameObject m_BtnAddOne = null;

        [SerializeField]
        private GameObject m_BtnSubOne = null;

        [SerializeField]
        private GameObject m_BtnMax = null;

        [SerializeField]
        private GameObject m_BtnMin = null;

        [SerializeField]
        private UISprite m_BtnSynthesis = null;

        [SerializeField]
        private GameObject m_PrefabRow = null;

        [SerializeField]
        private UIWrapContentHelper m_WrapContentHelp = null;

        [SerializeField]
        private UI_TagManager m_BagTagManager = null;

        [SerializeField]
        private UI_TagManager m_ClothingTagManager = null;

        [SerializeField]
        private UI_TagManager m_JewelryTagManager = null;

        [SerializeField]
        private UI_TagManager m_ItemTagManager = null;

        [SerializeField]
        private UI_TagManager m_SpecialTagManager = null;

        [SerializeField]
        private UI_TagManager m_FurnitureTagManager = null;

        /// <summary>
        /// One group per possible number of required materials. ShowFormulaInfo picks the group at
        /// index need count minus one, so a formula needing three materials uses itemsGroup[2].
        /// </summary>
        [SerializeField]
        private NeedItemGroup[] itemsGroup;


        [SerializeField]
        private GameObject infoRoot = null;
        [SerializeField]
        private UILabel m_LabCurrSynthesisName = null;

        [SerializeField]
        private UI_DiyCtrl m_DiyCtrl=null;
        [SerializeField]
        private GameObject menuGo;
        [SerializeField]
        private GameObject SynthesisGo;
        [SerializeField]
        private GameObject DiyGo;
        [SerializeField]
        private GameObject BtnSynthesisGo;
        [SerializeField]
        private GameObject BtnDIyGo;
        [SerializeField]
        private GameObject AptGo;
        [SerializeField]
        private GameObject RedGemGo;
        [SerializeField]
        private GameObject CurrencyRoot;
        [SerializeField]
        private GameObject PtGo;
        [SerializeField]
        private GameObject GoldGo;

        /// <summary>
        /// Material cells of the group chosen by the latest ShowFormulaInfo. RefreshFormulaNumb,
        /// the maximum count and the synthesis effect all iterate this array, so it must be set
        /// before any of them run.
        /// </summary>
        private UI_Cell_SynthesisNeedItem[] m_NeedItems;

        #endregion

        #region Private Fields
        private float cellTagHeight = 60;
        private List<UI_Cell_SynthesisItemRow> m_ListItemRow = new List<UI_Cell_SynthesisItemRow>();
        private List<ClientFormulaData> m_ListCurItem = new List<ClientFormulaData>();
        private ItemBagFilter_Main m_CurMainType = ItemBagFilter_Main.Clothing;

        private ItemBagFilter_Clothing m_CurClothingType = ItemBagFilter_Clothing.All;

        private ItemBagFilter_Jewelry m_CurJewelryType = ItemBagFilter_Jewelry.All;

        private ItemBagFilter_Props m_CurItemType = ItemBagFilter_Props.All;

        private ItemBagFilter_Special m_CurSpecialType = ItemBagFilter_Special.All;

        private ItemBagFilter_Furniture m_CurFurnitureType = ItemBagFilter_Furniture.All;

        private uint m_SelectedTagNumb = 0;
        private uint m_SelectedFormulaID = 0;
        /// <summary>
        /// Size of m_ListCurItem after the latest filter pass, and the item range given to the wrap
        /// content helper.
        /// </summary>
        private int m_CurDataCount = 0;

        private MainImageAssetItem m_BGElem;
        private MainImageAssetItem m_DiscolorElem;
        private MainImageAssetItem m_ComposeElem;

        private MainImageAssetItem m_CurrencyAsset;
        private MainImageAssetItem m_FormulaAsset;

        /// <summary>
        /// Player unless OnShowWnd receives a numeric baby ID. It selects the formula lists, the
        /// sex used for filtering and which service OnClickSynthesis sends to.
        /// </summary>
        private FormulaType m_formulaType = FormulaType.Player;

        private MainImageAssetItem m_SynthiesBGElem;
        private MainImageAssetItem m_DiscolorBGElem;

        /// <summary>
        /// Written by the UInt32.TryParse in OnShowWnd; zero makes babyInfo return null.
        /// </summary>
        uint m_showingBabyID = 0;

        private bool m_showSelfSexModel = false;

        /// <summary>
        /// Sex used to filter formulas. In player mode it is the player's role sex. In baby mode it
        /// is the baby's own sex when m_showSelfSexModel is set, otherwise the opposite sex, so a
        /// girl baby filters as Boy. Outside player mode babyInfo must be non-null here.
        /// </summary>
        private Sex_Type selectedSex {
            get {
                if (m_formulaType == FormulaType.Player)
                    return ClientPlayer.Singleton.RoleInfo.RoleSex;

                if (m_showSelfSexModel)                    
                    return babyInfo.EnumSex;

                //跟宝宝性别相反
                if (babyInfo.EnumSex != ClientData.Sex_Type.Boy)
                    return ClientData.Sex_Type.Boy;
                else
                    return ClientData.Sex_Type.Girl;
            }
        }
        
        /// <summary>
        /// Resolves the baby on first use and reuses the cached m_babyInfo afterwards; returns null
        /// while no baby ID is set.
        /// </summary>
        public BabyInfo babyInfo {
            get { 
                if (m_showingBabyID == 0)
                    return null;

                if(m_babyInfo == null)
                    m_babyInfo = ClientBaby.Singleton.GetBabyByID(m_showingBabyID);

                return m_babyInfo;
            }
        }

        /// <summary>
        /// Current mode: None shows the menu, Synthesis the formula list, DIY the dye panel.
        /// ShowCurrentTypeItem does work only in Synthesis.
        /// </summary>
        private ClientData.TagType m_CurrTagType = ClientData.TagType.None;

        /// <summary>
        /// Entry data taken from ExData when it is a SynthesisEnter. Its m_Return flag makes the
        /// close button shut the whole window from a sub view.
        /// </summary>
        private ClientData.SynthesisEnter m_SynthesisEnter = null;
        private BabyInfo m_babyInfo = null;

        public static void CreateWnd(SynthesisEnter enter = null ,UIFlag hideFlag = UIFlag.none, UIFlag preFlag = UIFlag.ui_bag) 
        {
            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_magic_shop, preFlag, false, enter, hideFlag);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_magic_shop;
        }

        public override void ShowPreUI()
        {
            base.ShowPreUI();
        }
        #endregion

        #region Overrides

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

            m_FurnitureTagManager.onChooseHandle += OnChooseSubTagFurnitureHandle;

            // The add and subtract buttons use UIContinuousClick, whose handlers take no
            // GameObject, unlike the other buttons.
            UIContinuousClick.Get(m_BtnAddOne).onClick = OnClickAddOne;

            UIContinuousClick.Get(m_BtnSubOne).onClick = OnClickSubOne;

            UIEventListener.Get(m_BtnMax).onClick = OnClickMax;

            UIEventListener.Get(m_BtnMin).onClick = OnClickMin;

            UIEventListener.Get(m_BtnSynthesis.cachedGameObject).onClick = OnClickSynthesis;


            //背包入口选择 一级菜单TypeNone
            UIEventListener.Get(BtnSynthesisGo).onClick = OnClickConpose;
            UIEventListener.Get(BtnDIyGo).onClick = OnClickDiscolor;
            // Starts on the top menu. The synthesis and dye views are entered only through the two
            // menu buttons or an entry handled in OnShowWnd.
            OpenMenu(TagType.None);

        }
        /// <summary>
        /// Shows exactly one of the menu, synthesis or dye roots and sets the close label to that
        /// view's title. Any other TagType leaves the roots unchanged but still updates the
        /// currency widgets at the end.
        /// </summary>
        void OpenMenu(TagType menuType)
        {
            switch (menuType)
            {
                case TagType.None:
                    menuGo.SetActive(true);
                    SynthesisGo.SetActive(false);
                    DiyGo.SetActive(false);
                    m_closeLabel.text = Localization.Get("魔法工坊");
                    break;
                case TagType.Synthesis:
                    menuGo.SetActive(false);
                    SynthesisGo.SetActive(true);
                    DiyGo.SetActive(false);
                    m_closeLabel.text = Localization.Get("合成");
                    break;
                case TagType.DIY:
                    menuGo.SetActive(false);
                    SynthesisGo.SetActive(false);
                    DiyGo.SetActive(true);
                    m_closeLabel.text = Localization.Get("染色");
                    break;
                default:
                    break;
            }
            // The point display appears everywhere except the dye view, the red gem only in the
            // dye view, and the whole currency root is hidden on the menu.
            PtGo.SetActive(menuType != TagType.DIY);
            RedGemGo.SetActive(menuType == TagType.DIY);
            CurrencyRoot.SetActive(menuType != TagType.None);
        }
        protected override void Start()
        {
            base.Start();
            // Syncs every tag manager's highlighted tab with the current filter fields once the
            // window has started.
            SetCurrentTagIndex();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();

            // The player synthesis path reports its result through this message. The baby path
            // passes OnSynthetiseCallback to ClientBaby instead.
            Messenger<bool>.AddListener("OnSynthetiseRes", OnSynthetiseCallback);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger<bool>.RemoveListener("OnSynthetiseRes", OnSynthetiseCallback);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            m_titleLabel.text = Localization.Get("魔法工坊");

            // ExData is parsed as a baby ID through its string form. Success switches to baby
            // formulas and pushes the chosen sex into ClientSynthesis. A failed parse sets
            // m_showingBabyID to zero, while a null ExData leaves the previous ID and formula type
            // in place.
            if (wndData.ExData != null && UInt32.TryParse(wndData.ExData.ToString(), out m_showingBabyID))
            {
                m_formulaType = ClientData.FormulaType.Baby;
                m_titleLabel.text = Localization.Get("宝宝工坊");
                m_showSelfSexModel = true;
                ClientSynthesis.Singleton.sex = selectedSex;
            }

            //load bg
            if (m_BGElem == null)
            {
                m_BGElem = new MainImageAssetItem("UI_BG/", "BG_Synthesis", false);
                m_BGElem.Load(() =>
                {
                    m_TxBG.mainTexture = m_BGElem.TexObject;
                });
            }
            if (m_DiscolorElem == null)
            {
                m_DiscolorElem = new MainImageAssetItem("UI_BG/", "discolor_panel", false);
                m_DiscolorElem.Load(() =>
                {
                   m_TxDiscolor.mainTexture = m_DiscolorElem.TexObject;
                });
            }
            if (m_ComposeElem == null)
            {
                m_ComposeElem = new MainImageAssetItem("UI_BG/", "compose_panel", false);
                m_ComposeElem.Load(()=>{
                    m_TxCompose.mainTexture = m_ComposeElem.TexObject;
                });
            }
            if (m_SynthiesBGElem == null)
            {
                // The synthesis and dye panels each hold their own asset of the same right-side
                // background, so each can be destroyed independently.
                m_SynthiesBGElem = new MainImageAssetItem("UI_BG/", "BG_Bag_Right", true);
                m_SynthiesBGElem.Load(() =>
                {
                    m_SynthiesBG.mainTexture = m_SynthiesBGElem.TexObject;
                });
            }
            if (m_DiscolorBGElem == null)
            {
                m_DiscolorBGElem = new MainImageAssetItem("UI_BG/", "BG_Bag_Right", true);
                m_DiscolorBGElem.Load(() =>
                {
                    m_DiscolorBG.mainTexture = m_DiscolorBGElem.TexObject;
                });
            }

            // Rows are prepared from the prefab only once. Every prepared cell carrying a row
            // script is kept in m_ListItemRow, which OnInitializeItem indexes by wrapIndex.
            if (!m_WrapContentHelp.WasInitPrefab)
            {
                List<GameObject> listCell = m_WrapContentHelp.PrepareCell(m_PrefabRow);

                for (int i = 0, imax = listCell.Count; i < imax; ++i)
                {
                    UI_Cell_SynthesisItemRow script = listCell[i].GetComponent<UI_Cell_SynthesisItemRow>();

                    if (script)
                        m_ListItemRow.Add(script);
                }
            }
            // Refreshes the list for whatever mode survives from a previous showing. It does
            // nothing unless that mode is Synthesis, and the entry handling below may refresh
            // again.
            ShowCurrentTypeItem();

            // When ExData is a baby ID rather than a SynthesisEnter, this cast yields null and the
            // window stays on the menu.
            m_SynthesisEnter = wndData.ExData as ClientData.SynthesisEnter;

            ClientItemData dyeItemData = null;

            if (m_SynthesisEnter != null && m_SynthesisEnter.itemData != null)
            {
                dyeItemData = m_SynthesisEnter.itemData;
            }

            // A Synthesis entry applies its main filter before OnClickConpose refreshes, so the
            // list opens on that category; the Discolor category also gets its bag tab status set.
            // A DIY entry opens the dye view.
            if (m_SynthesisEnter != null)
            {
                switch (m_SynthesisEnter.tagType)
                {
                    case TagType.None:
                        break;
                    case TagType.Synthesis:
                        m_CurMainType = m_SynthesisEnter.filterMain;
                        switch (m_SynthesisEnter.filterMain)
                        {
                            case ClientData.ItemBagFilter_Main.Discolor:
                                m_BagTagManager.SetTagStatus((byte)m_SynthesisEnter.filterMain, true); //装备染色
                                break;
                            case ClientData.ItemBagFilter_Main.Clothing:
                                break;
                            case ClientData.ItemBagFilter_Main.Jewelry:
                                break;
                            case ClientData.ItemBagFilter_Main.Item:
                                break;
                            case ClientData.ItemBagFilter_Main.Special:
                                break;
                            default:
                                break;
                        }
                        OnClickConpose(null);
                        break;
                    case TagType.DIY:
                        OnClickDiscolor(null);
                        break;
                    default:
                        break;
                }
            }
            // Runs with or without an entry, so the dye control receives null when no item was
            // supplied.
            m_DiyCtrl.SetSelectItem(dyeItemData);

        }

        /// <summary>
        /// Clears the selection, fills m_ListCurItem through the ClientSynthesis filter that
        /// matches the main category and its sub-filter, then selects the first result. Discolor is
        /// gated by the courtyard workshop level: when the check fails the list is emptied and a
        /// tip shows the required level, otherwise furniture formulas are listed. For example,
        /// Jewelry with three matching formulas gives m_CurDataCount 3, selects the first one and
        /// sets the wrap range to 3.
        /// </summary>
        public void ShowCurrentTypeItem()
        {
            if (m_CurrTagType == ClientData.TagType.Synthesis)
            {
                chooseFormulaData = null;
                if (m_CurMainType == ItemBagFilter_Main.Clothing)
                {
                    ClientSynthesis.Singleton.GetFilteredItemOfClothing(m_CurClothingType, ref m_ListCurItem, selectedSex, this.m_formulaType);
                }
                else if (m_CurMainType == ItemBagFilter_Main.Jewelry)
                {
                    ClientSynthesis.Singleton.GetFilteredItemOfJewelry(m_CurJewelryType, ref m_ListCurItem, selectedSex, this.m_formulaType);
                }
                else if (m_CurMainType == ItemBagFilter_Main.Item)
                {
                    ClientSynthesis.Singleton.GetFilteredItemOfExpendable(m_CurItemType, ref m_ListCurItem, selectedSex, this.m_formulaType);
                }
                else if (m_CurMainType == ItemBagFilter_Main.Special)
                {
                    ClientSynthesis.Singleton.GetFilteredItemOfSpecial(m_CurSpecialType, ref m_ListCurItem, selectedSex, this.m_formulaType);
                }
                else if (m_CurMainType == ItemBagFilter_Main.Discolor)
                {
                    if (!ClientCourtyard.Singleton.CheckWorkshopLevel())
                    {
                        m_ListCurItem.Clear();
                        UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("家园等级{0}级解锁该功能(仅在家园内使用)"), ClientCourtyard.Singleton.WorkshopLevel));
                    }
                    else
                        ClientSynthesis.Singleton.GetFilteredItemOfFurniture(m_CurFurnitureType, ref m_ListCurItem);
                }

                m_CurDataCount = m_ListCurItem.Count;


                // chooseFormulaData was cleared above, so a non-empty list always selects its
                // first formula. An empty list leaves no selection, and ShowFormulaInfo then hides
                // the info panel.
                if (chooseFormulaData == null && m_CurDataCount > 0)
                    chooseFormulaData = m_ListCurItem[0];

                ShowFormulaInfo();

                m_WrapContentHelp.SetItemRange(m_CurDataCount);
                m_WrapContentHelp.ResetPanelAndClildPos();
            }
        }

        /// <summary>
        /// Formula shown in the info panel; null hides the panel. CurrentChooseFormula exposes it
        /// read-only.
        /// </summary>
        ClientFormulaData chooseFormulaData;
        public ClientFormulaData CurrentChooseFormula
        {
            get
            {
                return chooseFormulaData;
            }
        }


        /// <summary>
        /// Fills the info panel for chooseFormulaData: material cells, count reset to 1, maximum
        /// craftable count, currency icon, product icon and name. The formula needs at least one
        /// material and no more materials than itemsGroup has groups, because the group is indexed
        /// by need count minus one.
        /// </summary>
        void ShowFormulaInfo()
        {
            if (chooseFormulaData == null)
            {
                infoRoot.SetActive(false);
                return;
            }
            if (!infoRoot.activeSelf)
                infoRoot.SetActive(true);

            List<FormulaNeedData> needList = chooseFormulaData.ListNeed;

            var chooseLen = needList.Count;

            m_NeedItems = itemsGroup[chooseLen - 1].needItems;

            //hide
            for (int i = 0, imax = itemsGroup.Length; i < imax; ++i)
            {
                itemsGroup[i].HideAll();
            }

            // Cells of the chosen group are filled pairwise with the need list, which must hold at
            // least as many entries as the group has cells.
            for (int i = 0, imax = m_NeedItems.Length; i < imax; ++i)
            {
                m_NeedItems[i].Show(needList[i]);
            }


            // Switching formula restarts the quantity at one before the labels and button colour
            // are refreshed.
            synthesisNumb = 1;
           
            RefreshFormulaNumb();

            //max synthetise numb
            m_MaxSynthetiseCount = uint.MaxValue;
            for (int i = 0, imax = m_NeedItems.Length; i < imax; ++i)
            {
                if (m_NeedItems[i].MaxCount < m_MaxSynthetiseCount)
                    m_MaxSynthetiseCount = m_NeedItems[i].MaxCount;
            }

            //load currency icon
            MallCurrencyType currency = chooseFormulaData.CurrencyType;

            string currIcon = null;
            if (currency == MallCurrencyType.MallCurrencyType_Gem)
            {
                Item_t_item zsZuanInfo = Config_t_item.Singleton.GetConfig(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.Gem));
                currIcon = zsZuanInfo.f_IconName;
            }
            else if(currency == MallCurrencyType.MallCurrencyType_Gold)
            {
                Item_t_item situationGoldInfo = Config_t_item.Singleton.GetConfig(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.Gold));
                currIcon = situationGoldInfo.f_IconName;
            }
            else if (currency == MallCurrencyType.MallCurrencyType_Pt)
            {
                Item_t_item ptInfo = Config_t_item.Singleton.GetConfig(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.Pt));
                currIcon = ptInfo.f_IconName;
            }
            

            // The previous icon asset is destroyed and its texture cleared before the new load, so
            // the old icon is released and not shown while the new one loads.
            if (m_CurrencyAsset != null)
            {
                m_CurrencyAsset.Destroy();
                m_TxCurrency.mainTexture = null;
            }
            m_CurrencyAsset = new MainImageAssetItem("ItemIcon/", currIcon);

            m_CurrencyAsset.Load(()=>{
                m_TxCurrency.mainTexture = m_CurrencyAsset.TexObject;
            });

            //load formulaItem
            if (m_FormulaAsset != null)
            {
                m_FormulaAsset.Destroy();
                m_TxChooseItem.mainTexture = null;
            }
            // The product icon is chosen by the player's role sex.
            m_FormulaAsset = new MainImageAssetItem("ItemIcon/", chooseFormulaData.SynthesisItem.GetTxIconName(ClientPlayer.Singleton.RoleInfo.RoleSex));

            m_FormulaAsset.Load(() =>
            {
                m_TxChooseItem.mainTexture = m_FormulaAsset.TexObject;
            });

            m_LabCurrSynthesisName.text = Config_t_item.Singleton.GetConfig(chooseFormulaData.SynthesisItem.ItemID).f_Name;
        }

        /// <summary>
        /// 刷新（配方）合成数量
        /// </summary>
        void RefreshFormulaNumb()
        {
            //refresh all prices
            m_LblAllPrices.text = string.Format(Localization.Get("{0}合成"), chooseFormulaData.SynthesisPrices * synthesisNumb);
            //refresh numb text
            m_LblNumb.text = synthesisNumb.ToString();

            // Needs chooseFormulaData and m_NeedItems from ShowFormulaInfo. The total price is the
            // unit price times the count, so 20 per craft at count 3 shows 60. m_IsEnough turns
            // false if any cell lacks material for the count. The button is white only when
            // materials suffice and the formula is not locked for babyInfo, black otherwise.
            m_IsEnough = true;
            for (int i = 0; i < m_NeedItems.Length; ++i)
            {
                if (!m_NeedItems[i].CheckMaterialIsEnought(synthesisNumb))
                {
                    m_IsEnough = false;
                }
            }

            if (m_IsEnough && !chooseFormulaData.isLocked(babyInfo))
                m_BtnSynthesis.color = Color.white;
            else
                m_BtnSynthesis.color = Color.black;

        }

        /// <summary>
        /// Result of the last material check; OnClickSynthesis refuses to send while it is false.
        /// </summary>
        private bool m_IsEnough;

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // Hides every material cell and row, then destroys each loaded asset and nulls its
            // field so the next showing or effect run loads it again.
            for (int i = 0, imax = itemsGroup.Length; i < imax; ++i)
            {
                itemsGroup[i].HideAll();
            }

            for (int i = 0, imax = m_ListItemRow.Count; i < imax; ++i)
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

            if (this.assetBoom1 != null)
            {
                this.assetBoom1.Destroy();
                this.assetBoom1 = null;
            }
            if (this.assetBoom2 != null)
            {
                this.assetBoom2.Destroy();
                this.assetBoom2 = null;
            }
            if(this.assetTrail != null)
            {
                this.assetTrail.Destroy();
                this.assetTrail = null;
            }

            if (m_BGElem != null)
            {
                m_BGElem.Destroy();
                m_BGElem = null;
                m_TxBG.mainTexture = null;
            }

            if(m_DiscolorElem!=null)
            {
                m_DiscolorElem.Destroy();
                m_DiscolorElem = null;
                m_TxDiscolor.mainTexture = null;
            }
            if (m_ComposeElem != null)
            {
                m_ComposeElem.Destroy();
                m_ComposeElem = null;
                m_TxCompose.mainTexture = null;
            }

            if(m_SynthiesBGElem!=null)
            {
                m_SynthiesBGElem.Destroy();
                m_SynthiesBGElem = null;
                m_SynthiesBG.mainTexture = null;
            }

            if (m_DiscolorBGElem != null)
            {
                m_DiscolorBGElem.Destroy();
                m_DiscolorBGElem = null;
                m_DiscolorBG.mainTexture = null;
            }

        }
    
        #endregion

        #region Class Function

        void SetCurrentTagIndex()
        {
            // Filter enum values are used directly as tab indexes, so each enum's numeric value
            // must match its tab's position.
            m_BagTagManager.SetSelectedIndex((byte)m_CurMainType);

            m_ClothingTagManager.SetSelectedIndex((byte)m_CurClothingType);
            
            m_JewelryTagManager.SetSelectedIndex((byte)m_CurJewelryType);

            m_ItemTagManager.SetSelectedIndex((byte)m_CurItemType);

            m_SpecialTagManager.SetSelectedIndex((byte)m_CurSpecialType);

            m_FurnitureTagManager.SetSelectedIndex((int)m_CurFurnitureType);
            
        }

        #endregion

        #region Event Handler

        void OnChooseTagBagHandle(int index)
        {
            // Tab indexes are cast through byte before the enum, so only the low eight bits count,
            // and 257 would become 1. Each handler then rebuilds the list, which does nothing
            // outside synthesis mode.
            m_CurMainType = (ItemBagFilter_Main)(byte)index;

            ShowCurrentTypeItem();
        }

        void OnChooseSubTagColthingHandle(int index)
        {
            m_CurClothingType = (ItemBagFilter_Clothing)(byte)index;
            
            ShowCurrentTypeItem();
        }

        void OnChooseSubTagJewelryHandle(int index)
        {
            m_CurJewelryType = (ItemBagFilter_Jewelry)(byte)index;

            ShowCurrentTypeItem();
        }

        void OnChooseSubTagItemHandle(int index)
        {
            m_CurItemType = (ItemBagFilter_Props)(byte)index;

            ShowCurrentTypeItem();
        }

        void OnChooseSubTagEquipHandle(int index)
        {
            m_CurSpecialType = (ItemBagFilter_Special)(byte)index;

            ShowCurrentTypeItem();
        }

        void OnChooseSubTagFurnitureHandle(int index)
        {
            // The furniture index is cast straight from int without the byte step.
            m_CurFurnitureType = (ItemBagFilter_Furniture)index;

            ShowCurrentTypeItem();
        }

        #region synthesis
        /// <summary>
        /// Enters the synthesis view and refreshes the list. OnShowWnd also calls it with null for
        /// a Synthesis entry.
        /// </summary>
        public void OnClickConpose(GameObject go)
        {
            m_CurrTagType = ClientData.TagType.Synthesis;
            OpenMenu(ClientData.TagType.Synthesis);
            ShowCurrentTypeItem();
        }
        #endregion
        #region discolor
        /// <summary>
        /// Enters the dye view. The following ShowCurrentTypeItem does nothing because the mode is
        /// then DIY.
        /// </summary>
        public void OnClickDiscolor(GameObject go)
        {
            m_CurrTagType = ClientData.TagType.DIY;
            OpenMenu( ClientData.TagType.DIY);
            ShowCurrentTypeItem();
        }
        #endregion
        /// <summary>
        /// Sets the mode directly from a numeric index without calling OpenMenu, so the visible
        /// root does not change.
        /// </summary>
        void OnChooseSubTagOneHandle(int index)
        {
            m_CurrTagType = (ClientData.TagType)index;

            ShowCurrentTypeItem();
        }

        #region synthesis event

        /// <summary>
        /// Craft count. The add and subtract buttons keep it between 1 and 99.
        /// </summary>
        uint synthesisNumb = 1;
        uint MaxNumb = 99;

        /// <summary>
        /// Computed in ShowFormulaInfo from the material cells; the Max button jumps straight to
        /// it.
        /// </summary>
        uint m_MaxSynthetiseCount;

        void OnClickAddOne()
        {
            // Stops at 99: from 98 one more click gives 99, and from 99 the click is ignored.
            if (synthesisNumb > 98)
                return;

            ++synthesisNumb;

            RefreshFormulaNumb();
        }

        void OnClickSubOne()
        {
            // Stops at 1, so the count never reaches zero through this button.
            if (synthesisNumb < 2)
                return;

            --synthesisNumb;

            RefreshFormulaNumb();
        }

        void OnClickMax(GameObject go)
        {
            // Sets the count to the craftable maximum and refreshes, unless the count is already
            // there.
            if (synthesisNumb == m_MaxSynthetiseCount)
                return;

                synthesisNumb = m_MaxSynthetiseCount;

            RefreshFormulaNumb();
        }

        void OnClickMin(GameObject go)
        {
            if (synthesisNumb == 1)
                return;

            synthesisNumb = 1;

            RefreshFormulaNumb();
        }

        void OnClickCloseWnd(GameObject go)
        {
            // From a sub view the button goes back to the menu. If the entry asked to return, the
            // window closes first, and the menu switch still runs. From the menu it closes and
            // restores the previous UI: the constellation window is reactivated, the task window
            // reopened, or the baby bag recreated for the same baby.
            if(m_CurrTagType != ClientData.TagType.None)
            {
                if (m_SynthesisEnter!=null && m_SynthesisEnter.m_Return)
                {
                    Close();
                }
                m_CurrTagType= ClientData.TagType.None;
                OpenMenu(m_CurrTagType);
                return;
            }

            Close();

            if (PreUIID == UIFlag.ui_constellation)
            {
                UI_ConstellationWnd wnd = UIManager.GetUIWnd(UIFlag.ui_constellation) as UI_ConstellationWnd;
                if (wnd)
                    wnd.gameObject.SetActive(true);
            }
            else if (PreUIID == UIFlag.ui_task)
            {
                UIManager.ShowUISync(PreUIID);
            }
            else if (PreUIID == UIFlag.ui_baby_bag)
            {
                UI_BabyBagWnd.Create(m_showingBabyID);
            }
        }

        /// <summary>
        /// to change selected formula
        /// </summary>
        public void OnChooseFormulaItem(ClientFormulaData data)
        {
            // Choosing the current formula again is ignored. Otherwise the panel is rebuilt, which
            // resets the count to 1, and every row's UpdateStyle runs. data must not be null.
            if (chooseFormulaData != null && chooseFormulaData.FormulaID == data.FormulaID)
                return;

            chooseFormulaData = data;
            ShowFormulaInfo();

            for (int i = 0,imax = m_ListItemRow.Count; i < imax; ++ i)
            {
                m_ListItemRow[i].UpdateStyle();
            }
        }

        void OnClickOpenItemInfo(GameObject go)
        {
            // Does nothing without a selection; otherwise it opens item info for the product.
            if (chooseFormulaData != null)
            {
                UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_synthesis, chooseFormulaData.SynthesisItem);
            }
        }

        void OnClickSynthesis(GameObject go)
        {
            // Checks run in order: first materials from the last refresh, then currency for price
            // times count, so price 20 at count 5 needs 100. Player formulas in the Discolor
            // category go to the courtyard home synthesis and other player formulas to
            // ClientSynthesis, both with the count cast to UInt16. Baby formulas go to ClientBaby
            // with OnSynthetiseCallback as the callback.
            if (!m_IsEnough)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Synthetise_UnenoughMaterial"), null, null);
                return;
            }

            if (!ClientPlayer.Singleton.CheckCurrencyEnough(chooseFormulaData.CurrencyType, chooseFormulaData.SynthesisPrices * synthesisNumb))
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("货币不足!"), null, null);
                return;
            }

            switch (m_formulaType)
            {
                case FormulaType.Player:
                    if (m_CurMainType == ClientData.ItemBagFilter_Main.Discolor)
                    {
                        ClientCourtyard.Singleton.SendHomeSynthesize(chooseFormulaData.FormulaID, (UInt16)synthesisNumb);
                    }
                    else
                    {
                        ClientSynthesis.Singleton.SendMsgSynthetiseItem(chooseFormulaData.FormulaID, (UInt16)synthesisNumb);
                    }
                    break;

                case FormulaType.Baby:
                    ClientBaby.Singleton.BabySynthesize(chooseFormulaData.FormulaID, synthesisNumb, OnSynthetiseCallback);
                    break;
            }
        }

        void OnSynthetiseCallback(bool result)
        {
            // On success it builds one reward entry whose count is the product count per craft
            // times synthesisNumb, so 2 per craft at count 3 gives 6. It then refreshes all rows
            // and plays the effect; failure does nothing here. It reads chooseFormulaData and
            // synthesisNumb as they are now, so both must still match the request that was sent.
            if (result)
            {            
                List<RewardItemElem> rewardList = new List<RewardItemElem>();//显示合成后获取的物品

                RewardItemElem rwe = new RewardItemElem();
                rwe.m_nCount = chooseFormulaData.SynthesisItem.Count * synthesisNumb;
                rwe.m_nItemID = chooseFormulaData.SynthesisItem.ItemID;
                rwe.m_nMatune = chooseFormulaData.SynthesisItem.MatureTimestamp;

                rewardList.Add(rwe);

                for (int i = 0,imax = m_ListItemRow.Count; i < imax; ++ i)
                {
                    m_ListItemRow[i].RefeshAllItem();
                }

                StartCoroutine(PlaySynthetiseEffect(rewardList));
            }
        }

        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // wrapIndex selects a prepared row. The row receives its index range and the shared
            // list itself, so it reads whatever the latest filter pass stored.
            m_ListItemRow[wrapIndex].InitData(minIndex, maxIndex, m_ListCurItem, this);
        }
        
        [SerializeField]
        private GameObject prefabEffectBoom;
        [SerializeField]
        private Transform effectRoot;
        /// <summary>
        /// Effect assets loaded on the first synthesis and kept until OnHideWnd destroys them.
        /// </summary>
        private Common.EffectAssetItem assetBoom1, assetBoom2;
        private Common.EffectAssetItem assetTrail;
        /// <summary>
        /// Plays the crafting effect, then opens the reward window. The empty mask is shown for the
        /// whole sequence and cleared before the reward window opens.
        /// </summary>
        IEnumerator PlaySynthetiseEffect(List<RewardItemElem> rewardList)
        {
            UIMessageMgr.ShowMsgEmptyMask(true);
            // The three effect assets are loaded only when assetBoom1 is missing. The coroutine
            // then waits frame by frame until all three load callbacks have fired.
            if (this.assetBoom1 == null)
            {
                this.assetBoom1 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "UIFX_MFGF_Boom1");
                bool isLoadBoom1 = false;
                this.assetBoom1.Load(() =>
                    {
                        isLoadBoom1 = true;
                    });

                this.assetBoom2 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "UIFX_MFGF_Boom2");
                bool isLoadBoom2 = false;
                this.assetBoom2.Load(() =>
                    {
                        isLoadBoom2 = true;
                    });

                this.assetTrail = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "UIFX_MFGF_Trail");
                bool isLoadTrail = false;
                this.assetTrail.Load(() =>
                {
                    isLoadTrail = true;
                });

                while (!(isLoadBoom1 && isLoadBoom2 && isLoadTrail))
                    yield return null;
            }

            List<GameObject> listTrail = new List<GameObject>();
            List<GameObject> listBoom = new List<GameObject>();

            // For each material cell, a clone of prefabEffectBoom at effectRoot carries a trail
            // and plays its rotation tween, and a first burst appears at the cell. After a 0.1
            // second delay the trail moves over 0.5 seconds from the burst's position, converted
            // into the clone's local space, to the clone's centre.
            for (int i = 0, imax = m_NeedItems.Length; i < imax; ++i)
            {
                GameObject trail = NGUITools.AddChild(this.prefabEffectBoom.transform.parent.gameObject, this.prefabEffectBoom);
                trail.transform.localPosition = this.effectRoot.localPosition;

                var effectTrail = GameObject.Instantiate(this.assetTrail.Prefab) as GameObject;
                effectTrail.transform.parent = trail.transform;
                effectTrail.transform.localPosition = Vector3.zero;
                effectTrail.transform.localRotation = Quaternion.identity;
                effectTrail.transform.localScale = Vector3.one;
                listTrail.Add(trail);
                trail.SetActive(true);
                trail.GetComponent<TweenRotation>().ResetToBeginning();
                trail.GetComponent<TweenRotation>().PlayForward();

                var boom1 = GameObject.Instantiate(this.assetBoom1.Prefab) as GameObject;
                boom1.transform.parent = this.effectRoot;
                boom1.transform.position = m_NeedItems[i].transform.position;
                boom1.transform.localRotation = Quaternion.identity;
                boom1.transform.localScale = Vector3.one;
                listBoom.Add(boom1);

                var tweenTrail = TweenPosition.Begin(effectTrail, 0.5f, Vector3.zero);
                tweenTrail.from = trail.transform.InverseTransformPoint(boom1.transform.position);
                tweenTrail.delay = 0.1f;
            }

            // The final burst sits at effectRoot's centre. It stays hidden for 0.5 seconds while
            // the trails travel, then shows for 1 second before all spawned objects are destroyed.
            var boom2 = GameObject.Instantiate(this.assetBoom2.Prefab) as GameObject;
            boom2.transform.parent = this.effectRoot;
            boom2.transform.localPosition = Vector3.zero;
            boom2.transform.localRotation = Quaternion.identity;
            boom2.transform.localScale = Vector3.one;
            boom2.SetActive(false);
            yield return new WaitForSeconds(0.5f);

            boom2.SetActive(true);
            yield return new WaitForSeconds(1f);

            for (int i = 0, imax = listTrail.Count; i < imax; ++i)
                GameObject.Destroy(listTrail[i]);

            for (int i = 0, imax = listBoom.Count; i < imax; ++i)
                GameObject.Destroy(listBoom[i]);

            GameObject.Destroy(boom2);

            UIMessageMgr.ShowMsgEmptyMask(false);
            // Rebuilding the info panel resets the count to 1 and recomputes the maximum from the
            // cells' current counts.
            ShowFormulaInfo();

            //show reward items
            UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.ui_synthesis, rewardList);
        }
        #endregion

        #endregion
        #region ILittleRedPointable Members

        /// <summary>
        /// Yields one red point per tab: 5 main, 6 clothing, 5 jewelry, 6 props, 3 special and 9
        /// furniture, 34 in all. Tab i is paired with enum value i + 1, so tab 0 checks value 1.
        /// </summary>
        IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {
            for (int i = 0; i < 5; ++i)
            {
                // type is copied inside the loop so each lambda keeps its own value; capturing i
                // would give every lambda the final loop value. The lambdas run later, so they
                // read m_formulaType and babyInfo as they are at check time.
                ItemBagFilter_Main type = (ItemBagFilter_Main)(i + 1);

                yield return new LittleRedPoint(eFuncOpenKey.Bag, this.m_BagTagManager.TagArray[i].m_Cell.transform
                    , 100, new Vector3(50f, 18f), () => {
                        return ClientSynthesis.Singleton.HasItemToSynthetise(type , m_formulaType ,babyInfo);
                    });
            }

            for (int i = 0; i < 6; ++i)
            {
                ItemBagFilter_Clothing type = (ItemBagFilter_Clothing)(i + 1);

                yield return new LittleRedPoint(eFuncOpenKey.Bag, this.m_ClothingTagManager.TagArray[i].m_Cell.transform
                    , 100, new Vector3(45f, 15f), () => {
                        // Only the main and clothing checks pass the formula type, and only the
                        // main check passes the baby.
                        return ClientSynthesis.Singleton.HasItemToSynthetise(type , m_formulaType);
                    });
            }

            for (int i = 0; i < 5; ++i)
            {
                ItemBagFilter_Jewelry type = (ItemBagFilter_Jewelry)(i + 1);

                yield return new LittleRedPoint(eFuncOpenKey.Bag, this.m_JewelryTagManager.TagArray[i].m_Cell.transform
                    , 100, new Vector3(45f, 15f), () => {
                        return ClientSynthesis.Singleton.HasItemToSynthetise(type);
                    });
            }

            for (int i = 0; i < 6; ++i)
            {
                ItemBagFilter_Props type = (ItemBagFilter_Props)(i + 1);

                yield return new LittleRedPoint(eFuncOpenKey.Bag, this.m_ItemTagManager.TagArray[i].m_Cell.transform
                    , 100, new Vector3(45f, 15f), () => {
                        return ClientSynthesis.Singleton.HasItemToSynthetise(type);
                    });
            }

            for (int i = 0; i < 3; ++i)
            {
                ItemBagFilter_Special type = (ItemBagFilter_Special)(i + 1);

                yield return new LittleRedPoint(eFuncOpenKey.Bag, this.m_SpecialTagManager.TagArray[i].m_Cell.transform
                    , 100, new Vector3(45f, 15f), () => {
                        return ClientSynthesis.Singleton.HasItemToSynthetise(type);
                    });
            }

            for (int i = 0; i < 9; ++i)
            {
                ItemBagFilter_Furniture type = (ItemBagFilter_Furniture)(i + 1);

                yield return new LittleRedPoint(eFuncOpenKey.Bag, this.m_FurnitureTagManager.TagArray[i].m_Cell.transform
                    , 100, new Vector3(45f, 15f), () => {
                        // Furniture tabs use the separate furniture check.
                        return ClientSynthesis.Singleton.HasFurnitureToSynthetise(type);
                    });
            }
        }
        #endregion

        #region Nested Class
        /// <summary>
        /// Serializable so the inspector can assign each group's cells. HideAll skips a group whose
        /// array is null.
        /// </summary>
        [System.Serializable]
        class NeedItemGroup
        {
            public UI_Cell_SynthesisNeedItem[] needItems;

            public void HideAll()
            {
                if (needItems != null)
                {
                    for (int i = 0; i < needItems.Length; ++i)
                    {
                        needItems[i].Hide();
                    }
                }
            }
            
        }
        #endregion
    }
}
