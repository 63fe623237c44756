/*
 * A clothing-bag window for one baby. It lists the baby's items by tag, lets the player try
 * clothes on a 3D model and save the outfit, and supports searching, resolving, quick-resolving
 * and gifting items. OnShowWnd asks ClientBaby for the bag, and the Baby_GetBabyBagRes message
 * then builds the list through ResetWnd. ShowCurrentTypeItem fills, sorts and pads currentItems,
 * which every pooled row reads through OnInitializeItem. Try-on state lives in a
 * BabyBagFittingClothesLogic that is created on each show. A save sends the chosen items to the
 * server, and OnClothChangedRes acts on the reply according to m_updateClothReason.
 */
using System.Collections.Generic;
using ClientData;
using Baby;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_BabyBagWnd : UIWndBase, ILittleRedPointable, UI_BabyCellBagItem.IHandler
    {
        /// <summary>
        /// 更新装扮的原因
        /// </summary>
        private enum UpdateClothReason
        {
            ClickSaveImage,  // 点击保存形象
            ClickGoBack,  // 点击返回
            OtherReason  // 其它
        }

        /// <summary>
        /// Maximum length that OnSearchSubmit keeps from the search input, passed to
        /// CommonFunc.GetStringByLength.
        /// </summary>
        private int m_SearchMaxLength = 12;

        /// <summary>
        /// Opens this window with the baby's id as the extra data; OnShowWnd casts that data back
        /// to uint, so callers must pass a uint.
        /// </summary>
        public static void Create(uint babyID)
        {
            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_baby_bag, UIFlag.none, false, babyID);
        }

        [SerializeField] UI_BagTagPos bagTagPos = null;
        [SerializeField] UITextureEx m_TxBG = null;
        [SerializeField] GameObject m_BtnGoBack = null;
        [SerializeField] GameObject m_BtnSaveImage = null;
        [SerializeField] GameObject m_BtnSynthetise = null;
        [SerializeField] GameObject m_BtnGoMall = null;
        [SerializeField] UIWrapContentHelper m_WrapContentHelp = null;
        [SerializeField] GameObject m_BLRoot = null;
        [SerializeField] GameObject m_objCellRow = null;
        [SerializeField] UI_BabyTexture m_textureBaby = null;
        [SerializeField] GameObject m_BtnQuickResolve = null;
        [SerializeField] UI_BagItemDetail bagItemDetail = null;
        [SerializeField] UI_NewQuickResolve newQuickResolve = null;
        [SerializeField] GameObject m_BtnSearch;
        [SerializeField] UIInput m_InputSearch;
        [SerializeField] GameObject btnSearchClear;

        /// <summary>
        /// Tracks which items are being tried on versus what the baby has equipped; it is recreated
        /// for each babyID in OnShowWnd and emptied in OnHideWnd.
        /// </summary>
        Baby.BabyBagFittingClothesLogic fittingClothes;
        /// <summary>
        /// Pooled row components from the wrap helper, indexed by wrapIndex in OnInitializeItem;
        /// they are filled only once, when the helper first prepares its cells.
        /// </summary>
        private List<UI_BabyCellBagRow> itemRows = new List<UI_BabyCellBagRow>();
        /// <summary>
        /// The cell currently highlighted; clicking it a second time sets this back to null.
        /// </summary>
        private UI_BabyCellBagItem selectedItem;
        ClientItemData m_currentUsingItemData = null;

        private uint m_babyID;

        /// <summary>
        /// Number of visible cells (maxColumns times maxRows); short lists are padded with empty
        /// DBBabyItem entries up to this count so that every cell has something to bind.
        /// </summary>
        private int maxCellCount;

        /// <summary>
        /// The list every row reads from: the filtered items of the selected tag or search, with
        /// equipped items sorted first and empty items added at the end.
        /// </summary>
        List<DBBabyItem> currentItems = new List<DBBabyItem>();

        /// <summary>
        /// Set right after a save is requested and read when the clothes-changed reply arrives; the
        /// handler resets it to OtherReason once it has acted on it.
        /// </summary>
        private UpdateClothReason m_updateClothReason = UpdateClothReason.OtherReason;  // 当前更新装扮的原因

        /// <summary>
        /// Tags and sex used by the last ShowCurrentTypeItem call; the tags start at -1, which the
        /// byte-cast tag values can never equal, so the first call always keeps its reset request.
        /// </summary>
        int curFirstTag = -1;
        int curSecondTag = -1;
        int curThirdTag = -1;
        Sex_Type _curSex = Sex_Type.Both;
        /// <summary>
        /// When true, clicking a cell adds it to the quick-resolve list instead of showing details
        /// or trying it on, and ItemTryOn reports list membership.
        /// </summary>
        private bool isQuickResolve;// 当前是否处于快速分解模式
        /// <summary>
        /// Item count captured at the start of ShowCurrentTypeItem and compared after filtering to
        /// decide whether the scroll position must be reset.
        /// </summary>
        private int curOldItemCount = 0;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_baby_bag;  // 此类的独特 UI标记
        }

        protected override void Awake()
        {
            base.Awake();

            // Wires buttons, search submit, row initialisation and tag callbacks once, when the
            // component wakes, rather than on every show.
            UIEventListener.Get(m_BtnGoBack).onClick = OnClickGoGack;
            UIEventListener.Get(m_BtnSaveImage).onClick = OnClickOnSaveImage;
            UIEventListener.Get(m_BtnSynthetise).onClick = OnClickOpenSynthetiseWnd;
            UIEventListener.Get(m_BtnGoMall).onClick = OnClickOpenMallWnd;
            UIEventListener.Get(m_BtnQuickResolve).onClick = OnOpenQuickResolveWnd;
            UIEventListener.Get(m_BtnSearch).onClick = OnClickSearch;
            UIEventListener.Get(btnSearchClear).onClick = OnClickSearchClear;
            EventDelegate.Set(m_InputSearch.onSubmit, OnSearchSubmit);

            m_WrapContentHelp.onInitItem = OnInitializeItem;

            AddEvent();

            // Shifts the three anchored side panels by half of the device safe-area inset on their
            // respective sides.
            SafeArea.AddComponent(transform.Find("Panel15/Anchor_CL"), ESafeArea.Left, null, IsAllOffset: true, offset: ESafeAreaOffset.Half);
            SafeArea.AddComponent(transform.Find("Panel15/Anchor_TL"), ESafeArea.Left, null, IsAllOffset: true, offset: ESafeAreaOffset.Half);
            SafeArea.AddComponent(transform.Find("Panel15/Anchor_CR"), ESafeArea.Right, null, IsAllOffset: true, offset: ESafeAreaOffset.Half);
        }

        private void SetCurrentTagIndex()
        {
            bagTagPos.SetCurrentTagIndex();
        }

        private void AddEvent()
        {
            bagTagPos.AddTagEvent();
            bagTagPos.onChooseTag = OnChooseTag;
            bagTagPos.onChooseCloth = OnChooseCloth;
            bagTagPos.onChooseClothShoes = OnChooseClothShoes;
            bagTagPos.onChooseJewelryVehicle = OnChooseVehicle;
            bagTagPos.onChooseJewelry = OnChooseJewelry;
            bagTagPos.onChooseJewelryHead = OnChooseJewelryHead;
            bagTagPos.onChooseJewelryHand = OnChooseJewelryHand;
            bagTagPos.onChooseJewelryBody = OnChooseJewelryBody;
            bagTagPos.OnChooseJewelrySpecial = OnChooseJewelrySpecial;
            bagTagPos.onChooseProps = OnChooseProps;
        }

        private void RemoveEvent()
        {
            bagTagPos.RemoveTagEvent();
        }

        /// <summary>
        /// 返回上一级UI界面
        /// </summary>
        private void OnClickGoGack(GameObject go)
        {
            // Prompts only when the tried-on outfit differs from what is equipped. OK starts a
            // save, and the window closes later from OnClothChangedRes when the reply reports
            // success. Cancel closes at once and leaves the change unsaved.
            if (fittingClothes.IsChangeByEquiped())
            {
                UIMessageMgr.ShowMessageBoxOKCancel(
                        Localization.Get("ItemBag_AskSaveImage"),
                        () =>   // OK
                        {
                            UpdateCloth();
                            // Recorded after the save request so that OnClothChangedRes closes the
                            // window instead of only refreshing it.
                            m_updateClothReason = UpdateClothReason.ClickGoBack;
                        },
                        () =>   // Cancel
                        {
                            Close();
                        }
                    );
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// 保存当前 UI界面上编辑的时装
        /// </summary>
        void UpdateCloth()
        {
            // Refuses to save at all if any tried-on piece has expired, so no request is sent in
            // that case.
            if (fittingClothes.IsHaveOverdue())
            {
                UIMessageMgr.ShowMessageTipsById(Localization.Get("您试穿了过期物品，保存失败！"));
                return;
            }

            if (fittingClothes.IsChangeByEquiped())
            {
                // The values of the converted cloth-group pairs are item SingleIDs; only those ids
                // are sent to ClientBaby.UpdateBabyCloth for this baby.
                var chooseItems = fittingClothes.GetConvertClothGroupInfo();
                List<long> singleIDs = new List<long>();
                foreach (var pair in chooseItems)
                {
                    singleIDs.Add(pair.Value);
                }
                CSingleton<ClientBaby>.Singleton.UpdateBabyCloth(m_babyID, singleIDs);
            }
            else
            {
                // Nothing differs from the equipped outfit, so success is reported locally without
                // any server call.
                UIMessageMgr.ShowMessageTipsById(Localization.Get("形象保存成功！"));
            }
        }

        private void OnClickOnSaveImage(GameObject go)
        {
            UpdateCloth();
            // Makes OnClothChangedRes refresh the list with a reset and show the save-success tip.
            m_updateClothReason = UpdateClothReason.ClickSaveImage;  // 保存形象，单独处理UI
        }

        private void OnClickOpenSynthetiseWnd(GameObject go)
        {
            // Opens the synthesis window on top of the bag, passing the baby id and this window's
            // flag so the new window can return here.
            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_synthesis, UIFlag.ui_baby_bag, false, m_babyID, UIFlag.ui_baby_bag);
        }
        private void OnClickOpenMallWnd(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_baby_mall, UIFlag.ui_baby_bag, true, MallFilter_Main.Recommend, UIFlag.ui_baby_bag);
        }

        private void OnOpenQuickResolveWnd(GameObject go)
        {
            // The flag must be set before RefreshPanel, because rows read isQuickResolve in
            // InitData to decide how they show selection.
            SetQuickResolve(true);
            RefreshPanel(true);
            newQuickResolve.gameObject.SetActive(true);
        }

        public void SetQuickResolve(bool isQuickResolve)
        {
            this.isQuickResolve = isQuickResolve;
        }

        /// <summary>
        /// 初始化数据项
        /// </summary>
        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // wrapIndex picks the pooled row and minIndex is the first currentItems index that row
            // shows; the row also receives the quick-resolve flag and this window as its click
            // handler.
            itemRows[wrapIndex].InitData(this, minIndex, currentItems, m_babyID, isQuickResolve);
        }

        void OnChooseTag()
        {
            // The main-tag, cloth and jewelry handlers first move the tag bar to show the matching
            // sub-tags; every tag handler then rebuilds the list and asks for a scroll reset.
            bagTagPos.TagMainPos();

            ShowCurrentTypeItem(true);
        }

        void OnChooseCloth()
        {
            bagTagPos.TagShoesPos();

            ShowCurrentTypeItem(true);
        }

        void OnChooseClothShoes()
        {
            ShowCurrentTypeItem(true);
        }

        void OnChooseVehicle()
        {
            ShowCurrentTypeItem(true);
        }

        void OnChooseJewelry()
        {
            bagTagPos.TagJewelryPos();

            ShowCurrentTypeItem(true);
        }

        void OnChooseProps()
        {
            ShowCurrentTypeItem(true);
        }
        void OnChooseJewelryHead()
        {
            ShowCurrentTypeItem(true);
        }
        void OnChooseJewelryHand()
        {
            ShowCurrentTypeItem(true);
        }

        void OnChooseJewelryBody()
        {
            ShowCurrentTypeItem(true);
        }
        void OnChooseJewelrySpecial()
        {
            ShowCurrentTypeItem(true);
        }

        #region 增删消息事件监听

        /// <summary>
        /// Each listener added here has a matching removal in RemoveMessage; the two lists must be
        /// kept in step.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();

            Messenger<bool>.AddListener("OnUseItemRes", OnUseItemResHandle);

            Messenger<uint>.AddListener(MessengerEventDef.Baby_OnClothesChangedRes, OnClothChangedRes);
            Messenger.AddListener(MessengerEventDef.Baby_OnBagChangedRes, OnBagChangedRes);
            Messenger.AddListener(MessengerEventDef.Baby_OnBabyInfoChangedRes, OnBabyInfoChangedRes);
            Messenger.AddListener("OnResolveClose", OnResolveResClose);
            Messenger.AddListener("OnPresentGiftClose", OnPresentGiftResClose);

            Messenger.AddListener(MessengerEventDef.Baby_GetBabyBagRes, GetBabyBagRes);
            Messenger<bool>.AddListener("Str_OnResolveItemResHandle", OnResolveMsgReturn);
        }

        void OnBabyInfoChangedRes()
        {
            // An external change to the baby or the bag reloads the fitting state and the list
            // without resetting the scroll position.
            ResetWnd(false);
            UIMessageMgr.ShowMessageTips(Localization.Get("宝宝信息变更了"));
        }

        void OnBagChangedRes()
        {
            ResetWnd(false);
            UIMessageMgr.ShowMessageTips(Localization.Get("儿童包信息变更了"));
        }

        void OnUseItemResHandle(bool result)
        {
            // On a successful use, the list refreshes in place. If the used item carried a Title
            // gene, the title name comes from Config_t_title, looked up by the gene's second type,
            // and a tip shows it.
            if (result)
            {
                ShowCurrentTypeItem(false);
                if (m_currentUsingItemData != null && m_currentUsingItemData.GetGeneId() == EGeneID.Title)
                {
                    GeneData geneData = m_currentUsingItemData.GetGeneData();
                    if (geneData != null)
                    {
                        var titleConfig = Config_t_title.Singleton.GetConfig((uint)geneData.gene2rdType);
                        if (titleConfig != null)
                        {
                            UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("UseItemGetNewTitle"), titleConfig.f_TitleName));
                        }
                    }
                }
            }
            // Cleared after every reply, whether it succeeded or not.
            m_currentUsingItemData = null;
        }

        void OnClothChangedRes(uint msgcode)
        {
            // A nonzero code is an error and is used as the localization key for the message box;
            // the fitting state and the reason are left untouched in that case.
            if (msgcode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msgcode.ToString()));
                return;
            }

            // Reloads the fitting state from the new equipped outfit so IsChangeByEquiped compares
            // against what was just saved.
            fittingClothes.InitData();

            switch (m_updateClothReason)
            {
                case UpdateClothReason.ClickSaveImage:
                    ShowCurrentTypeItem(true);
                    UIMessageMgr.ShowMessageTipsById(Localization.Get("形象保存成功！"));
                    break;
                case UpdateClothReason.ClickGoBack:
                    UIMessageMgr.ShowMessageTipsById(Localization.Get("形象保存成功！"));
                    Close();
                    break;
                case UpdateClothReason.OtherReason:
                    UIMessageMgr.ShowMessageTipsById(Localization.Get("宝宝服装信息变更了"));
                    break;
                default:
                    // Only the three declared reasons are handled; any other value throws.
                    throw new System.InvalidOperationException("Unexpected reason: " + m_updateClothReason);
            }

            m_updateClothReason = UpdateClothReason.OtherReason;  // 恢复默认
        }

        void OnResolveResClose()
        {
            // After a resolve window closes, the fitting logic re-reads the original outfit and
            // the list refreshes in place, since the resolved item may be gone.
            fittingClothes.RefreshOriginCloth();
            ShowCurrentTypeItem(false);
        }

        void OnPresentGiftResClose()
        {
            ShowCurrentTypeItem(true);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger<bool>.RemoveListener("OnUseItemRes", OnUseItemResHandle);

            Messenger<uint>.RemoveListener(MessengerEventDef.Baby_OnClothesChangedRes, OnClothChangedRes);
            Messenger.RemoveListener(MessengerEventDef.Baby_OnBagChangedRes, OnBagChangedRes);
            Messenger.RemoveListener(MessengerEventDef.Baby_OnBabyInfoChangedRes, OnBabyInfoChangedRes);
            Messenger.RemoveListener("OnResolveClose", OnResolveResClose);
            Messenger.RemoveListener("OnPresentGiftClose", OnPresentGiftResClose);

            Messenger.RemoveListener(MessengerEventDef.Baby_GetBabyBagRes, GetBabyBagRes);
            Messenger<bool>.RemoveListener("Str_OnResolveItemResHandle", OnResolveMsgReturn);
        }

        #endregion

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // ExData must be the uint baby id that Create or another caller passed.
            m_babyID = (uint)wndData.ExData;
            fittingClothes = new Baby.BabyBagFittingClothesLogic(m_babyID);

            // With the baby-travel function switched off, the synthesis button is hidden and the
            // mall button takes over its position.
            if (!CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_BabyTravel))
            {
                m_BtnSynthetise.SetActive(false); //合成界面无功能需求的时候
                m_BtnGoMall.transform.localPosition = m_BtnSynthetise.transform.localPosition;
            }

            // Sub-panels and tag positions are initialised before the bag request, so they are
            // ready when the bag reply triggers ResetWnd.
            newQuickResolve.InitUI(this);
            bagItemDetail.InitPos();
            bagTagPos.InitPosition();
            SetCurrentTagIndex();

            // Only requests the bag; the list is built when Baby_GetBabyBagRes reaches
            // GetBabyBagRes.
            CSingleton<ClientBaby>.Singleton.GetBabyBagInfo();

            m_TxBG.SetMainTexture("UI_BG/", "BG_Bag");
            bagTagPos.SetTxTagBg();
            m_textureBaby.BabyRenderer.CreateModel(m_babyID);
            // With, for example, 4 columns and 5 rows this is 20, so a tab with 7 items gets 13
            // empty cells.
            maxCellCount = m_WrapContentHelp.maxColumns * m_WrapContentHelp.maxRows;
            
        }

        private void GetBabyBagRes()
        {
            ResetWnd(true);
        }

        /// <summary>
        /// 重置整个界面
        /// </summary>
        public void ResetWnd(bool resetPanel)
        {
            // The row prefab is instantiated once per window instance; later resets reuse those
            // rows, and cells without a UI_BabyCellBagRow are skipped.
            if (!m_WrapContentHelp.WasInitPrefab)
            {
                var cells = m_WrapContentHelp.PrepareCell(m_objCellRow);
                for (int i = 0; i < cells.Count; i++)
                {
                    var tbr = cells[i].GetComponent<UI_BabyCellBagRow>();
                    if (tbr)
                        itemRows.Add(tbr);
                }
            }

            // Fitting data is reloaded before the list, so rows that ask ItemTryOn see the current
            // state.
            fittingClothes.InitData();
            ShowCurrentTypeItem(resetPanel);
        }

        /// <summary>
        /// 显示选中类型的items
        /// </summary>
        public void ShowCurrentTypeItem(bool isResetPanel)
        {
            curOldItemCount = currentItems.Count;
            int firstTag = 0;
            int secondTag = 0;
            int thirdTag = 0;

            // The baby's sex drives the item filtering and is also copied to ClientSynthesis, so
            // the synthesis window filters by the same sex.
            Sex_Type sex = CSingleton<ClientBaby>.Singleton.GetBabyByID(m_babyID).EnumSex;  // 当前宝宝性别
            CSingleton<ClientSynthesis>.Singleton.sex = sex;//合成界面性别的设置

            // 设置当前选中类型的道具
            (firstTag, secondTag, thirdTag) = GetCurItem(firstTag, secondTag, thirdTag, sex);

            // 若选中的类型没有变化，且物品数没有变化，则不重置面板
            if (curFirstTag == firstTag && curSecondTag == secondTag
                && curThirdTag == thirdTag && curOldItemCount == currentItems.Count && _curSex == sex)
            {
                isResetPanel = false;
            }

            curFirstTag = firstTag;
            curSecondTag = secondTag;
            curThirdTag = thirdTag;
            _curSex = sex;

            // 对当前选中类型的道具进行排序，装备的置顶
            currentItems.Sort((a, b) =>
            {                
                // Equipped items get one billion added to their f_FirstOrder, and the sort is
                // descending. For example, an equipped item with order 5 scores 1000000005 and
                // comes before an unequipped item with order 900.
                long aValue = a.ItemData.ConfigData.f_FirstOrder + (a.ItemData.IsEquiped ? 1000000000 : 0);
                long bValue = b.ItemData.ConfigData.f_FirstOrder + (b.ItemData.IsEquiped ? 1000000000 : 0);
                return bValue.CompareTo(aValue);
            });
            // 保持格子个数，不足的补空
            if (currentItems.Count < maxCellCount && currentItems.Count < maxCellCount)
            {
                // Padding is added after the sort, so empty cells always stay at the end.
                for (int i = currentItems.Count; i < maxCellCount; i++)
                {
                    currentItems.Add(new DBBabyItem());
                }
            }

            RefreshPanel(isResetPanel);
        }

        /// <summary>
        /// 刷新面板
        /// </summary>
        /// <param name="isResetPanel">是否重置</param>
        public void RefreshPanel(bool isResetPanel)
        {
            //行 大于 行高为一个时 需要显示滑动条
            m_WrapContentHelp.SetItemRange(currentItems.Count);
            // The scroll bar appears only when there are more entries than two rows hold; with 4
            // columns that means more than 8.
            m_WrapContentHelp.SetScrollBarIsShow(currentItems.Count > m_WrapContentHelp.maxColumns * 2);
            if (isResetPanel)
            {
                // A reset moves the scroll view back to the top. Otherwise the rows are only
                // re-bound in place, and the player keeps the scroll position.
                m_WrapContentHelp.ResetPanelAndClildPos();
                m_WrapContentHelp.SetScrollBarValue(0);
            }
            else
            {
                m_WrapContentHelp.UpdateAllItem();
            }
        }

        (int firstTag, int secondTag, int thirdTag) GetCurItem(int firstTag, int secondTag, int thirdTag, Sex_Type sex)
        {
            // The main type becomes the first tag. Each branch then sets the sub-tag and fills
            // currentItems through ClientBaby, either by ref or by replacing the list with a
            // filtered copy.
            firstTag = (byte)bagTagPos.curMainType;
            switch (bagTagPos.curMainType)
            {
                case NewBagFilter_Main.Cloth:
                    {
                        secondTag = (byte)bagTagPos.curClothingType;
                        CSingleton<ClientBaby>.Singleton.OnlyGetCloth(bagTagPos.curClothingType, sex, ref currentItems);

                        // Shoes get a third-level filter by curClothShoesType applied to the cloth
                        // list just fetched.
                        if (bagTagPos.curClothingType == NewBagFilter_Cloth.Shoes)
                        {
                            thirdTag = (byte)bagTagPos.curClothingType;
                            currentItems = CSingleton<ClientBaby>.Singleton.GetFilteredBagOfClothShoes(currentItems, bagTagPos.curClothShoesType);
                        }
                    }
                    break;
                case NewBagFilter_Main.Jewelry:
                    {
                        secondTag = (byte)bagTagPos.curJewelryType;
                        CSingleton<ClientBaby>.Singleton.OnlyGetJewelry(bagTagPos.curJewelryType, sex, ref currentItems);

                        // Jewelry sub-types other than those listed here keep the jewelry list
                        // unfiltered and leave thirdTag at 0.
                        switch (bagTagPos.curJewelryType)
                        {
                            case NewBagFilter_Jewelry.Vehicle:
                                {
                                    thirdTag = (byte)bagTagPos.curJewelryVehicleType;
                                    CSingleton<ClientBaby>.Singleton.OnlyGetVehicle(ref currentItems);
                                }
                                break;
                            case NewBagFilter_Jewelry.Head:
                                {
                                    thirdTag = (byte)bagTagPos.curJewelryHeadType;
                                    currentItems = CSingleton<ClientBaby>.Singleton.GetFilteredBagOfJewelry(currentItems, bagTagPos.curJewelryHeadType);
                                }
                                break;
                            case NewBagFilter_Jewelry.Hand:
                                {
                                    thirdTag = (byte)bagTagPos.curJewelryHandType;
                                    currentItems = CSingleton<ClientBaby>.Singleton.GetFilteredBagOfJewelry(currentItems, bagTagPos.curJewelryHandType);
                                }
                                break;
                            case NewBagFilter_Jewelry.Body:
                                {
                                    thirdTag = (byte)bagTagPos.curJewelryBodyType;
                                    currentItems = CSingleton<ClientBaby>.Singleton.GetFilteredBagOfJewelry(currentItems, bagTagPos.curJewelryBodyType);
                                }
                                break;
                            case NewBagFilter_Jewelry.Special:
                                {
                                    thirdTag = (byte)bagTagPos.curJewelrySpecialType;
                                    currentItems = CSingleton<ClientBaby>.Singleton.GetFilteredBagOfJewelry(currentItems, bagTagPos.curJewelrySpecialType);
                                }
                                break;
                        }
                    }
                    break;
                case NewBagFilter_Main.Props:
                    {
                        // Props only have a second-level tag; thirdTag stays 0.
                        secondTag = (byte)bagTagPos.curPropsType;
                        CSingleton<ClientBaby>.Singleton.OnlyGetSubItem(bagTagPos.curPropsType, sex, ref currentItems);
                    }
                    break;
                default: break;
            }

            return (firstTag, secondTag, thirdTag);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Clearing the list and the fitting data and hiding the rows means the next show
            // starts empty until the new bag reply arrives.
            currentItems.Clear();
            fittingClothes.CleanData();

            for (int i = 0, imax = itemRows.Count; i < imax; i++)
            {
                itemRows[i].HideAllItem();
            }

            selectedItem = null;

            // Tag callbacks are added in Awake, not on show.
            RemoveEvent();
        }

        void UI_BabyCellBagItem.IHandler.OnClickBtnTip(UI_BabyCellBagItem self)
        {
            ClientItemData itemData = self.BabyItem.ItemData;
            UIManager.ShowUISync(UIFlag.ui_item_info, UIID, itemData);
        }

        public void OnClickBtnResolve(UI_BabyCellBagItem self)
        {
            ClientItemData itemData = self.BabyItem.ItemData;

            // Items that belong to a cloth group, or whose owner id is not the current role, are
            // rejected with a message before any resolve window opens.
            if (CSingleton<ClientClothGroups>.Singleton.IsInClothGroups(itemData.SingleID))
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Resolve_Error_InMagicClothGroup"));
                return;
            }

            if (self.BabyItem.m_nOwnerID != CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("该时装不属于您，无法分解"));
                return;
            }

            // When the item cannot be resolved, nothing happens.
            if (!itemData.NoResolve)
            {
                UIManager.ShowUISync(UIFlag.ui_item_resolve, UIFlag.ui_baby_bag, itemData);
                // If the item being resolved is currently tried on, the cell is passed to
                // OnClickItem so that the same selection and try-on handling runs as for a click
                // on it.
                if (fittingClothes.IsTryOn(itemData))
                {
                    OnClickItem(self);
                }
            }
        }

        public void OnClickBtnPresent(UI_BabyCellBagItem self)
        {
            ClientItemData item = self.BabyItem.ItemData;
            int quantity = (int)item.Count;

            // Looks up the present config entry whose f_ItemID matches this item, and shows it
            // with the cell's icon in the gift confirmation window.
            Item_t_present product = System.Array.Find(Config_t_present.Singleton.Array, p => p.f_ItemID == item.ItemID);

            UI_GiftConfirmWnd.Content content = new UI_GiftConfirmWnd.Content(self.Icon, product);
            UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_confirm_present_gift, UIFlag.ui_bag, true, content);
        }
        void UI_BabyCellBagItem.IHandler.OnClickItem(UI_BabyCellBagItem self)
        {
            OnClickItem(self);
        }

        public void OnClickItem(UI_BabyCellBagItem cellItem)
        {
            // Padding cells have a DBBabyItem without ItemData; clicking one clears the selection
            // and hides the detail panel.
            if (cellItem.BabyItem == null) return;

            ClientItemData itemData = cellItem.BabyItem.ItemData;

            if (itemData == null)
            {
                selectedItem = null;
                bagItemDetail.HideUI();
                return;
            }

            BabyInfo baby = CSingleton<ClientBaby>.Singleton.GetBabyByID(m_babyID);
            // A baby that cannot be found while the player is single blocks use of baby clothes
            // with a tip.
            if (baby == null && CSingleton<ClientCouple>.Singleton.Single)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您目前是单身，无法使用宝宝时装"));
                return;
            }
                
            // Items of the wrong sex for this baby, or items used by another baby, are rejected
            // before the selection changes.
            if (!itemData.ComparedToSex(baby.EnumSex))
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("宝宝不能装异性的时装"));
                return;
            }
            else if (cellItem.OtherBabyUsed)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("其它宝宝正在使用此时装"));
                return;
            }

            // 选中
            long interchangeId = 0;
            // Remembers the previously selected item's SingleID and clears its highlight. Clicking
            // item 42 twice gives interchangeId 42 on the second click, so the cell toggles off
            // and selectedItem becomes null.
            if (selectedItem != null && selectedItem.ItemData != null)
            {
                interchangeId = selectedItem.ItemData.SingleID;
                selectedItem.CheckSelect(false);
            }
            selectedItem = cellItem;

            bool sameSelected = interchangeId == cellItem.ItemData.SingleID;
            if (sameSelected)
            {
                selectedItem = null;
            }
            cellItem.CheckClothEquiped();
            cellItem.CheckSelect(!sameSelected);

            if (isQuickResolve)
            {
                // Quick resolve accepts only items whose decompose product id is non-empty after
                // surrounding quote characters are trimmed.
                if (!string.IsNullOrEmpty(itemData.ConfigData.f_DecomposeProductID.Trim('"')))
                {
                    newQuickResolve.AddItem(itemData);
                }
            }
            else
            {
                // The detail panel is shown only on a fresh selection; a toggle-off click leaves
                // it as it is.
                if (!sameSelected)
                {
                    bagItemDetail.ShowUI(cellItem, this);
                }

                if (itemData.IsEquip())
                {
                    // The fitting logic decides whether the click puts the piece on or takes it
                    // off, and the model is updated to match; every row refreshes its equipped
                    // markers unless the result is Fail.
                    TryClothType type = fittingClothes.TryOnCloth(itemData);
                    if (type == TryClothType.TryOn)
                    {
                        m_textureBaby.BabyRenderer.PutOnOneCostumes(itemData);
                    }
                    else if (type == TryClothType.TryOff)
                    {
                        m_textureBaby.BabyRenderer.PutOffOneCostumes(itemData);
                    }
                    if (TryClothType.Fail != type) // 为不变的时候不刷新
                    {
                        for (int i = 0, imax = itemRows.Count; i < imax; i++)
                        {
                            itemRows[i].RefreshClothEquipedType();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tells a cell whether to show it as chosen: in quick-resolve mode this means being in the
        /// resolve list. Otherwise it means being tried on, or being equipped when there is no
        /// fitting logic.
        /// </summary>
        bool UI_BabyCellBagItem.IHandler.ItemTryOn(UI_BabyCellBagItem self)
        {
            if (self.BabyItem == null || self.BabyItem.ItemData == null)
            {
                return false;
            }

            ClientItemData itemData = self.BabyItem.ItemData;
         
            if (isQuickResolve)
            {
                return newQuickResolve.ContainItem(itemData.SingleID);
            }
            else
            {
                if (fittingClothes != null)
                    return fittingClothes.IsTryOn(itemData);
                else
                    return itemData.IsEquiped;
            }
        }

        /// <summary>
        /// 输入内容已提交响应
        /// </summary>
        private void OnSearchSubmit()
        {
            // Caps the submitted text, shows the clear button only when text remains, and then
            // runs the same search as the button.
            m_InputSearch.value = CommonFunc.GetStringByLength(m_InputSearch.value, m_SearchMaxLength);
            btnSearchClear.SetActive(!string.IsNullOrEmpty(m_InputSearch.value));
            OnClickSearch(null);
        }

        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="go"></param>
        private void OnClickSearch(GameObject go)
        {
            ShowGoodsByName(m_InputSearch.value);
            btnSearchClear.SetActive(!string.IsNullOrEmpty(m_InputSearch.value));
        }

        /// <summary>
        /// 清空搜索框
        /// </summary>
        /// <param name="go"></param>
        private void OnClickSearchClear(GameObject go)
        {
            // Clearing the text makes ShowGoodsByName fall back to the full list of the selected
            // tab, with a scroll reset.
            m_InputSearch.value = "";
            btnSearchClear.SetActive(false);
            ShowGoodsByName("");
        }

        /// <summary>
        /// 得到没有搜索结果显示
        /// </summary>
        public void ShowGoodsByName(string inputValue)
        {
            // An empty query restores the full list of the selected tab instead of searching.
            if (string.IsNullOrEmpty(inputValue))
            {
                ShowCurrentTypeItem(true);
                return;
            }

            // Searches within the tab's current list, not the whole bag. A miss shows a message,
            // and the result is padded to maxCellCount just as in ShowCurrentTypeItem.
            List<DBBabyItem> currentItems = CSingleton<ClientBaby>.Singleton.GetItemByItemID(this.currentItems, inputValue);
            if (currentItems == null || currentItems.Count == 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("对不起，没有搜索到您想要的物品。"));
            }
            if (currentItems.Count < maxCellCount)
            {
                for (int i = currentItems.Count; i < maxCellCount; i++)
                {
                    currentItems.Add(new DBBabyItem());
                }
            }
            curOldItemCount = 0;
            // The search result replaces the field, so rows bind to it until the next tab change
            // or clear.
            this.currentItems = currentItems;
            RefreshPanel(true);
        }

        IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {
            // A single red point on the synthesis button, offset by 30 in x and y, shown when
            // ClientSynthesis reports something the baby can synthesise.
            yield return new LittleRedPoint(eFuncOpenKey.Bag, this.m_BtnSynthetise.GetComponent<UIWidget>(), new Vector3(30f, 30f),
                    CSingleton<ClientSynthesis>.Singleton.HasItemToSynthetiseByBaby);
        }
        void OnResolveMsgReturn(bool result)
        {
            // A failed resolve leaves both the quick-resolve panel and the list unchanged.
            if (!result)
                return;

            // The quick-resolve panel updates first, and then the list and the detail panel are
            // rebuilt from the new bag contents.
            newQuickResolve.OnResolveMsgReturn();
            RefreshBagDetailUI();
        }

        public void RefreshBagDetailUI()
        {
            // When an item is selected, its entry is found again by SingleID after the list is
            // rebuilt, and refreshItem is null if that item is gone.
            if (selectedItem == null || selectedItem.ItemData == null)
            {
                ShowCurrentTypeItem(false);
                return;
            }
            // The id is read before the list is rebuilt, so that the lookup afterwards uses the id
            // of the item selected when this call began.
            long oldSingleID = selectedItem.ItemData.SingleID;
            ShowCurrentTypeItem(false);
            DBBabyItem refreshItem = currentItems.Find(s => s.ItemData != null && s.ItemData.SingleID == oldSingleID);
            bagItemDetail.RefreshUI(refreshItem, selectedItem);
        }
    }
}
