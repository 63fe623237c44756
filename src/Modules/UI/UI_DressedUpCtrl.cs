/*
 * Runs the dressing-up panel of the personal info window, where the player previews, buys and
 * saves a theme or a background. Awake splits the dress-up goods into theme and background lists,
 * and LoadTagAsset feeds the list for the active tag into a wrap-content helper that fills pooled
 * row cells. Clicking a cell (OnClick) records the selection and previews it through SetDressedUp,
 * which routes to SetTheme or SetDressedUpBg to load textures or effects. Saving either sends a
 * change request for an owned item or opens a quick-buy window whose success path saves again. The
 * "OnChangeThemeSuc" and "OnChangeBgSuc" messenger events drive ChangeThemeSucRes and
 * ChangeBgSucRes, which mark the item as equipped and reload the preview.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_DressedUpCtrl : UI_BaseWidget,UI_Cell_DressedUp.IHandler
    {
        /// <summary>
        /// Tab index of the top tag manager: 0 is Theme, 1 is Bg, and the index is cast directly to
        /// this enum.
        /// </summary>
        public enum TagType
        {
            Theme,
            Bg,
        }

        [SerializeField] private UI_PersonalInfoNewWnd m_Wnd;
        [SerializeField] private UITexture m_TxBg;
        [SerializeField] private UI_TagManager m_TagManager;
        [SerializeField] private TweenPosition m_RightTween;
        [SerializeField] private UISprite m_BtnCanalPreview;
        [SerializeField] private UISprite m_BtnSavePreview;
        [SerializeField] private UISprite m_BtnClose;
        [SerializeField] private UISprite m_BtnSave;
        [SerializeField] private BoxCollider m_Collider;
        [SerializeField] private GameObject m_GoBack;

        #region 左侧
        [SerializeField] private GameObject m_DressedUpRowPrefab;
        [SerializeField] private UIWrapContentHelper m_WrapContentHelpTheme;
        [SerializeField] private UIWrapContentHelper m_WrapContentHelpBg;
        [SerializeField] private GameObject m_Right;


        [SerializeField] private UITexture m_TxThemeBG;
        [SerializeField] private UI_TagManager m_ThemeTagManager;
        /// <summary>
        /// Handle for the theme background texture; SetTheme only loads when this is null, so
        /// ClearTheme must run first.
        /// </summary>
        private MainImageAssetItem m_ThemeBgImage;


        [SerializeField] private UITexture m_TxDressedUpBg;
        [SerializeField] private GameObject m_bgRoot;
        [SerializeField] private UIScrollView m_ScrollTheme;
        [SerializeField] private UIScrollView m_ScrollBG;
        [SerializeField] private GameObject m_Arrow;
        [SerializeField] private UI_TagManager m_BgTagManager;
        [SerializeField] private UIInput inputSearch;
        [SerializeField] private GameObject btnSearch;
        [SerializeField] private GameObject btnSearchClear;
        #endregion

        /// <summary>
        /// Loaded background effect asset; its instantiated copies live in m_BgObjList so ClearBg
        /// can destroy them.
        /// </summary>
        private EffectAssetItem m_DressedUpBgEffect;
        private List<GameObject> m_BgObjList = new List<GameObject>();
        private MainImageAssetItem m_DressedUpBgImage;
        /// <summary>
        /// Window backdrop image, created in OnShowWndSync and released by ClearData.
        /// </summary>
        private MainImageAssetItem m_ImageAsset;

        /// <summary>
        /// Item ID of the theme last selected or equipped; SaveTheme sends it, mapping the default
        /// theme ID to 0 first.
        /// </summary>
        private uint m_CurrSelectTheme;
        /// <summary>
        /// Item ID of the background last selected or equipped; SaveBg sends it, mapping the
        /// default background ID to 0 first.
        /// </summary>
        private uint m_CurrSelectBg;

        private ClientData.CurrDressedUp m_CurrSelectData = new ClientData.CurrDressedUp();

        private TagType m_selectedTag;

        /// <summary>
        /// Cells currently previewed. These are compared by reference with the equipped cells below
        /// to decide whether a save or revert is needed.
        /// </summary>
        private UI_Cell_DressedUp m_selectedTheme;
        private UI_Cell_DressedUp m_selectedBg;
        /// <summary>
        /// Cells whose item is currently equipped; they are set only by SetEquipDressup after a
        /// change succeeds.
        /// </summary>
        private UI_Cell_DressedUp m_EquipTheme;
        private UI_Cell_DressedUp m_EquipBg;

        /// <summary>
        /// Pooled row cells built once from the prefab by the theme wrap helper and reused as the
        /// list scrolls.
        /// </summary>
        private readonly List<UI_Cell_DressedUpRow> _listThemeRow = new List<UI_Cell_DressedUpRow>();
        private readonly List<UI_Cell_DressedUpRow> _listBgRow = new List<UI_Cell_DressedUpRow>();
        /// <summary>
        /// Theme goods in the order GetDressUpGoods returns them; this list is never resorted.
        /// </summary>
        private List<ClientData.ClientDressupData> _listCurTheme = new List<ClientData.ClientDressupData>();
        /// <summary>
        /// Background goods for the current filter tab and search text, rebuilt by RefreshListBg.
        /// </summary>
        private List<ClientData.ClientDressupData> _listCurBg = new List<ClientData.ClientDressupData>();

        private List<ClientData.ClientDressupData> cards;
        private GameObject m_Obj;

        /// <summary>
        /// Caches gameObject on first access so later reads skip the engine property lookup.
        /// </summary>
        public GameObject cachedGameObject
        {
            get
            {
                if (null == m_Obj)
                {
                    m_Obj = gameObject;
                }
                return m_Obj;
            }
        }

        //是否是快捷保存主题
        private bool isQuickSave;

        //背景页签选择
        private int m_selectedBgTag;

        /// <summary>
        /// Hooks up the filter tabs and the search controls, then builds the initial lists. Every
        /// good whose type is Bg or DefaultBg goes to the background list, and all other types go
        /// to the theme list.
        /// </summary>
        public void Awake()
        {
            m_BgTagManager.onChooseHandle += OnChooseBgHandle;
            EventDelegate.Set(inputSearch.onSubmit, OnSearchSubmit);
            UIEventListener.Get(btnSearch).onClick = OnClickSearch;
            UIEventListener.Get(btnSearchClear).onClick = OnClickSearchClear;
            // Replaces the instance created by the field initializer with the player's current
            // dress-up record.
            m_CurrSelectData = CSingleton<ClientData.ClientPlayer>.Singleton.GetCurrDressedUp;
            cards = CSingleton<ClientDressup>.Singleton.GetDressUpGoods();
            // Starts on filter tab 0, so RefreshListBg below returns every background and the
            // default background.
            m_selectedBgTag = 0;
            for (int i = 0; i < cards.Count; i++)
            {
                var card = cards[i];
                if (cards[i].DataType == DataType.Bg || cards[i].DataType == DataType.DefaultBg)
                {
                    _listCurBg.Add(card);
                }
                else
                {
                    _listCurTheme.Add(card);
                }
            }
            RefreshListBg();
            // OrderBy is a stable sort, so owned or default items (key -1) come first and each
            // group keeps the descending f_FirstOrder order. Example: A(order 5, not owned), B(3,
            // owned), C(9, owned) becomes C, A, B and then C, B, A.
            _listCurBg = _listCurBg.OrderByDescending((ClientData.ClientDressupData x) => x.DressupConfig.f_FirstOrder).OrderBy((ClientData.ClientDressupData x) => (x.Have || x.DressupConfig.f_Default == 1) ? -1 : 1).ToList();
        }

        /// <summary>
        /// The row init callbacks are assigned before LoadTagAsset sets item ranges on the wrap
        /// helpers.
        /// </summary>
        public void Start()
        {
            m_WrapContentHelpTheme.onInitItem = OnInitializeThemeItem;
            m_WrapContentHelpBg.onInitItem = OnInitializeBgItem;

            // Starts with the collider off; OnClick turns it on while a preview is active.
            ColliderState(false);
            m_selectedTag = TagType.Theme;
            m_TagManager.onChooseHandle += OnChooseHandle;
            UIEventListener.Get(m_BtnCanalPreview.cachedGameObject).onClick = OnCanalPreviewClick;
            UIEventListener.Get(m_BtnSavePreview.cachedGameObject).onClick = OnSavePreviewClick;
            UIEventListener.Get(m_BtnClose.cachedGameObject).onClick = OnCloseClick;
            UIEventListener.Get(m_BtnSave.cachedGameObject).onClick = OnSaveClick;
            // The back button shares the close handler.
            UIEventListener.Get(m_GoBack).onClick = OnCloseClick;

            LoadTagAsset();
        }

        void OnDisable()
        {
            ColliderState(false);
        }

        /// <summary>
        /// Rebuilds the background and/or theme preview from a dress-up record. An ID of 0 in
        /// m_Curr means the default item. In the non-default case the ID comes from the player's
        /// current record rather than from m_Curr. Listeners are added only when isAddListener is
        /// true, and Dispose removes them.
        /// </summary>
        public void Init(ClientData.CurrDressedUp m_Curr, bool isInitBg = true, bool isInitTheme = true,
            bool isAddListener = false)
        {
            // Clears the search text so it does not appear to apply to a list it no longer
            // filters.
            inputSearch.value = "";

            if (isInitBg)
            {
                var isDefaultBg = m_Curr.m_nBackground == 0;
                ClientDressupData data = null;
                if (isDefaultBg)
                {
                    data = ClientDressupData.CreateDressup(0, DataType.DefaultBg);
                }
                else
                {
                    data = ClientDressupData.CreateDressup(
                        CSingleton<ClientPlayer>.Singleton.GetCurrDressedUp
                            .m_nBackground,
                        DataType.Bg);
                }

                SetDressedUp(data);
            }

            if (isInitTheme)
            {
                var isDefaultTheme = m_Curr.m_nTheme == 0;
                ClientDressupData data = null;
                if (isDefaultTheme)
                {
                    data = ClientDressupData.CreateDressup(0, DataType.DefaultTheme);
                }
                else
                {
                    data = ClientDressupData.CreateDressup(
                        CSingleton<ClientPlayer>.Singleton.GetCurrDressedUp
                            .m_nTheme,
                        DataType.Theme);
                }

                SetDressedUp(data);
            }

            if (isAddListener)
            {
                Messenger<ClientData.CurrDressedUp>.AddListener("OnChangeThemeSuc", ChangeThemeSucRes);
                Messenger<ClientData.CurrDressedUp>.AddListener("OnChangeBgSuc", ChangeBgSucRes);
            }
        }

        /// <summary>
        /// Shows the list for m_selectedTag. The first call for each tag creates the pooled rows
        /// through PrepareCell and collects their row components. Every call then sets the item
        /// count and resets the scroll position.
        /// </summary>
        void LoadTagAsset()
        {
            if (m_selectedTag == TagType.Theme)
            {
                if (!m_WrapContentHelpTheme.WasInitPrefab)
                {
                    List<GameObject> TypeArr = m_WrapContentHelpTheme.PrepareCell(m_DressedUpRowPrefab);
                    for (int i = 0, count = TypeArr.Count; i < count; i++)
                    {
                        UI_Cell_DressedUpRow item = TypeArr[i].GetComponent<UI_Cell_DressedUpRow>();
                        if (item)
                            _listThemeRow.Add(item);
                    }
                }

                m_WrapContentHelpTheme.SetItemRange(_listCurTheme.Count);
                m_WrapContentHelpTheme.ResetPanelAndClildPos();
            }
            else
            {
                // The background list is rebuilt from the current filter tab before its count is
                // used.
                RefreshListBg();
                if (!m_WrapContentHelpBg.WasInitPrefab)
                {
                    List<GameObject> TypeArr = m_WrapContentHelpBg.PrepareCell(m_DressedUpRowPrefab);
                    for (int i = 0, count = TypeArr.Count; i < count; i++)
                    {
                        UI_Cell_DressedUpRow item = TypeArr[i].GetComponent<UI_Cell_DressedUpRow>();
                        if (item)
                            _listBgRow.Add(item);
                    }
                }

                m_WrapContentHelpBg.SetItemRange(_listCurBg.Count);
                m_WrapContentHelpBg.ResetPanelAndClildPos();
            }
        }

        /// <summary>
        /// The wrap helper gives the pooled row index and the data index range for that row; the
        /// row takes its items from _listCurTheme.
        /// </summary>
        private void OnInitializeThemeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            _listThemeRow[wrapIndex].InitData(minIndex, maxIndex, _listCurTheme, this, m_ScrollBG, m_ScrollTheme);
        }

        /// <summary>
        /// Same as the theme version, but uses the filtered background list.
        /// </summary>
        private void OnInitializeBgItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            _listBgRow[wrapIndex].InitData(minIndex, maxIndex, _listCurBg, this, m_ScrollBG, m_ScrollTheme);
        }

        /// <summary>
        /// Opens the panel on tag index, refreshing the cached record from the player first.
        /// </summary>
        public void ShowDressedUp(int index)
        {
            m_CurrSelectData = CSingleton<ClientData.ClientPlayer>.Singleton.GetCurrDressedUp;
            ColliderState(false);
            OnShowWndSync(index);
        }

        public void ColliderState(bool state)
        {
            m_Collider.enabled = state;
        }

        #region 对主题和背景的显示与隐藏的处理

        /// <summary>
        /// ClearData always nulls m_ImageAsset, so the backdrop is reloaded on every open and
        /// assigned once loading finishes.
        /// </summary>
        private void OnShowWndSync(int index)
        {
            ClearData();
            m_TagManager.SetSelectedIndex(index);
            m_selectedTag = (TagType)index;

            if (m_ImageAsset == null)
            {
                m_ImageAsset = new MainImageAssetItem("Personal/Theme/", "default_theme_BG1", true);
                m_ImageAsset.Load(() => { m_TxBg.mainTexture = m_ImageAsset.TexObject; });
            }

            cachedGameObject.SetActive(true);
            m_RightTween.PlayReverse();
            // Save and cancel are shown only when the previewed theme cell differs from the
            // equipped one. If both are null, the back button shows instead.
            bool isButtonState = m_selectedTheme != m_EquipTheme;
            SetBtnState(isButtonState);
        }

        /// <summary>
        /// Slides the panel out, plays the window's side and top animations back, and re-enables
        /// the window buttons.
        /// </summary>
        public void HideDressedUp()
        {
            m_RightTween.PlayForward();
            m_Wnd.WndLeftAmnim.PlayReverse();
            m_Wnd.WndRightAmnim.PlayReverse();
            m_Wnd.WndFoldTopAnim2.PlayReverse();
            m_Wnd.BtnState(true);
            ClearData();
        }

        #endregion

        /// <summary>
        /// Empties every pooled row, releases the theme, background and backdrop assets, drops the
        /// selection and unsubscribes the save result handlers.
        /// </summary>
        public void Dispose()
        {
            for (int i = 0, count = _listThemeRow.Count; i < count; i++)
            {
                _listThemeRow[i].HideAllItem();
            }

            for (int i = 0, count = _listBgRow.Count; i < count; i++)
            {
                _listBgRow[i].HideAllItem();
            }

            ClearBg();
            ClearTheme();
            ClearData();
            m_selectedTheme = null;
            m_selectedBg = null;
            Messenger<CurrDressedUp>.RemoveListener("OnChangeThemeSuc", ChangeThemeSucRes);
            Messenger<CurrDressedUp>.RemoveListener("OnChangeBgSuc", ChangeBgSucRes);
        }

        /// <summary>
        /// A numeric string parses to the enum value with that number, so tab 0 gives Theme and tab
        /// 1 gives Bg.
        /// </summary>
        void OnChooseHandle(int index)
        {
            inputSearch.value = "";
            m_selectedTag = (TagType)Enum.Parse(typeof(TagType), index.ToString());
            LoadTagAsset();
        }

        void OnCloseClick(GameObject go)
        {
            Show = false;
            HideDressedUp();
        }

        /// <summary>
        /// Save and save-preview run the same logic, chosen by the active tag.
        /// </summary>
        void OnSaveClick(GameObject go)
        {
            switch (m_selectedTag)
            {
                case TagType.Theme:
                    SaveTheme();
                    break;
                case TagType.Bg:
                    SaveBg();
                    break;
            }
        }

        void OnSavePreviewClick(GameObject go)
        {
            switch (m_selectedTag)
            {
                case TagType.Theme:
                    SaveTheme();
                    break;
                case TagType.Bg:
                    SaveBg();
                    break;
            }
        }

        /// <summary>
        /// 保存主题
        /// </summary>
        public void SaveTheme()
        {
            // Outcomes: with nothing selected, or with the equipped cell selected, it only shows a
            // success tip. For an owned item it sends a change request whose reply arrives through
            // "OnChangeThemeSuc". An item with goods data opens quick buy. Any other item shows a
            // not-for-sale failure tip.
            isQuickSave = false;
            if (m_selectedTheme == null || IsEquipCard(m_selectedTheme))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("保存成功"));
                return;
            }

            if (CSingleton<ClientData.ClientPlayer>.Singleton.IsHaveDressedUp(m_CurrSelectTheme))
            {
                // The default theme is sent as ID 0, and ChangeThemeSucRes maps 0 back to
                // DefaultThemeId.
                if (m_CurrSelectTheme == CSingleton<ClientData.ClientDressup>.Singleton.DefaultThemeId)
                {
                    m_CurrSelectTheme = 0;
                }

                CSingleton<ClientData.ClientPlayer>.Singleton.SendMsgChangeTheme(m_CurrSelectTheme);
                return;
            }

            if (m_selectedTheme.GoodData != null)
            {
                // Set before buying so OnBuySuc saves again after the purchase succeeds.
                isQuickSave = true;
                OnBuyClick(m_selectedTheme);
            }
            else
            {
                isQuickSave = false;
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("保存失败，您保存了非卖主题:{0}"),
                    m_selectedTheme.Data.ItemConfig.f_Name));
            }
        }

        /// <summary>
        /// 保存背景
        /// </summary>
        public void SaveBg()
        {
            // Follows the same steps as SaveTheme. The no-change case also restores the hidden
            // window parts and leaves preview mode, because a background preview hides them.
            isQuickSave = false;
            if (m_selectedBg == null || IsEquipCard(m_selectedBg))
            {
                ShowObj();
                BackDressedUp();
                UIMessageMgr.ShowMessageTips(Localization.Get("保存成功"));
                return;
            }

            if (CSingleton<ClientData.ClientPlayer>.Singleton.IsHaveDressedUp(m_CurrSelectBg))
            {
                // The default background is sent as ID 0, and ChangeBgSucRes maps 0 back to
                // DefaultBgId.
                if (m_CurrSelectBg == CSingleton<ClientData.ClientDressup>.Singleton.DefaultBgId)
                {
                    m_CurrSelectBg = 0;
                }

                CSingleton<ClientData.ClientPlayer>.Singleton.SendMsgChangeBackground(1, m_CurrSelectBg);
                return;
            }

            if (m_selectedBg.GoodData != null)
            {
                isQuickSave = true;
                OnBuyClick(m_selectedBg);
            }
            else
            {
                isQuickSave = false;
                UIMessageMgr.ShowMessageTips(
                    string.Format(Localization.Get("保存失败，您保存了非卖背景:{0}"), m_selectedBg.Data.ItemConfig.f_Name));
            }
        }

        /// <summary>
        /// Leaves preview mode and rebuilds only the part of the active tag whose previewed cell
        /// differs from the equipped one, using the player's saved record.
        /// </summary>
        void OnCanalPreviewClick(GameObject go)
        {
            BackDressedUp();
            ShowObj();
            bool isChangeTheme = m_selectedTag == TagType.Theme && m_EquipTheme != m_selectedTheme;
            bool isChangeBg = m_selectedTag == TagType.Bg && m_EquipBg != m_selectedBg;
            Init(CSingleton<ClientData.ClientPlayer>.Singleton.GetCurrDressedUp, isChangeBg, isChangeTheme, false);
        }

        /// <summary>
        /// Leaves preview mode: turns the collider off, plays the window animations forward, brings
        /// the panel back and hides save/cancel.
        /// </summary>
        public void BackDressedUp()
        {
            ColliderState(false);
            m_Wnd.WndRightAmnim.PlayForward();
            m_Wnd.WndFoldTopAnim2.PlayForward();
            m_RightTween.PlayReverse();
            SetBtnState(false);
        }

        #region [设置主题或者背景的显示与隐藏]

        /// <summary>
        /// Releases the window backdrop and clears the texture that showed it.
        /// </summary>
        public void ClearData()
        {
            if (m_ImageAsset != null)
            {
                m_ImageAsset.Destroy();
                m_ImageAsset = null;
                m_TxBg.mainTexture = null;
            }
        }

        /// <summary>
        /// Compares cell references, so another cell with the same item does not count as selected.
        /// Any unlisted data type returns false.
        /// </summary>
        private bool IsSelectedCard(UI_Cell_DressedUp w)
        {
            switch (w.Data.DataType)
            {
                case DataType.DefaultBg:
                    return m_selectedBg == w;
                case DataType.DefaultTheme:
                    return m_selectedTheme == w;
                case DataType.Bg:
                    return m_selectedBg == w;
                case DataType.Theme:
                    return m_selectedTheme == w;
            }

            return false;
        }

        /// <summary>
        /// Reference check against the equipped theme or background cell, chosen by the cell's data
        /// type.
        /// </summary>
        private bool IsEquipCard(UI_Cell_DressedUp w)
        {
            switch (w.Data.DataType)
            {
                case DataType.DefaultBg:
                    return m_EquipBg == w;
                case DataType.DefaultTheme:
                    return m_EquipTheme == w;
                case DataType.Bg:
                    return m_EquipBg == w;
                case DataType.Theme:
                    return m_EquipTheme == w;
            }

            return false;
        }

        /// <summary>
        /// Marks the cell as equipped for its kind and syncs the current ID. DataType.Max and
        /// unlisted types change nothing.
        /// </summary>
        private void SetEquipDressup(UI_Cell_DressedUp w)
        {
            switch (w.Data.DataType)
            {
                case DataType.Max:
                    break;
                case DataType.DefaultTheme:
                    m_EquipTheme = w;
                    m_CurrSelectTheme = w.Data.ItemID;
                    break;
                case DataType.DefaultBg:
                    m_EquipBg = w;
                    m_CurrSelectBg = w.Data.ItemID;
                    break;
                case DataType.Theme:
                {
                    m_EquipTheme = w;
                    m_CurrSelectTheme = w.Data.ItemID;
                }
                    break;
                case DataType.Bg:
                {
                    m_EquipBg = w;
                    m_CurrSelectBg = w.Data.ItemID;
                }
                    break;
            }
        }

        /// <summary>
        /// Records the cell as the preview selection for its kind and syncs the current ID used by
        /// the save methods.
        /// </summary>
        private void SetSelectDressup(UI_Cell_DressedUp w)
        {
            switch (w.Data.DataType)
            {
                case DataType.Max:
                    break;
                case DataType.DefaultTheme:
                    m_selectedTheme = w;
                    m_CurrSelectTheme = w.Data.ItemID;
                    break;
                case DataType.DefaultBg:
                    m_selectedBg = w;
                    m_CurrSelectBg = w.Data.ItemID;
                    break;
                case DataType.Theme:
                {
                    m_selectedTheme = w;
                    m_CurrSelectTheme = w.Data.ItemID;
                }
                    break;
                case DataType.Bg:
                {
                    m_CurrSelectBg = w.Data.ItemID;
                    m_selectedBg = w;
                }
                    break;
            }
        }


        #endregion

        /// <summary>
        /// Routes theme types to SetTheme and background types to SetDressedUpBg; Max is ignored.
        /// </summary>
        public void SetDressedUp(ClientData.ClientDressupData data)
        {
            switch (data.DataType)
            {
                case DataType.Max:
                    break;
                case DataType.DefaultTheme:
                    SetTheme(data);
                    break;
                case DataType.DefaultBg:
                    SetDressedUpBg(data);
                    break;
                case DataType.Theme:
                    SetTheme(data);
                    break;
                case DataType.Bg:
                    SetDressedUpBg(data);
                    break;
            }
        }

        /// <summary>
        /// The default theme uses a different arrow sprite at a different fixed position.
        /// MakePixelPerfect resizes the sprite to the new image before it is placed.
        /// </summary>
        private void ChangeArrow(bool isDefaultTheme)
        {
            UISprite sprite = m_Arrow.gameObject.GetComponent<UISprite>();
            if (isDefaultTheme)
            {
                sprite.spriteName = "new/arrow";
                sprite.MakePixelPerfect();
                sprite.transform.localPosition = new Vector3(-330, 12, 0);
            }
            else
            {
                sprite.spriteName = "s_arrow";
                sprite.MakePixelPerfect();
                sprite.transform.localPosition = new Vector3(-372, -2, 0);
            }
           
        }

        /// <summary>
        /// A theme counts as default either by type or by having DefaultThemeId, so both forms load
        /// "default_theme_BG". Otherwise the texture name is f_Resources plus "_BG".
        /// </summary>
        private void SetTheme(ClientDressupData data)
        {
            var isDefaultTheme = data.DataType == DataType.DefaultTheme;
            
            if (data.ItemID == CSingleton<ClientDressup>.Singleton.DefaultThemeId)
            {
                isDefaultTheme = true;
            }
            ChangeArrow(isDefaultTheme);
            
            for (int i = 0; i < m_ThemeTagManager.TagArray.Count; i++)
            {
                // Each theme tag cell updates its buttons for the item being shown.
                m_ThemeTagManager.TagArray[i].m_Cell.SetThemeButton(data.ItemID);
            }

            // When the texture widget exists, ClearTheme nulls m_ThemeBgImage, so the null check
            // below passes and the new texture loads.
            ClearTheme();
            var bg = isDefaultTheme ? "default_theme_BG" : (data.DressupConfig.f_Resources + "_BG");
            if (m_ThemeBgImage == null)
            {
                m_ThemeBgImage = new MainImageAssetItem("Personal/Theme/", bg, false, false);
                m_ThemeBgImage.Load(() => { m_TxThemeBG.mainTexture = m_ThemeBgImage.TexObject; });
            }
        }

        private void ClearTheme()
        {
            if (m_TxThemeBG != null && m_ThemeBgImage != null)
            {
                m_ThemeBgImage.Destroy();
                m_ThemeBgImage = null;
                m_TxThemeBG.mainTexture = null;
            }
        }

        /// <summary>
        /// Releases everything a background preview may have created: the effect asset, every
        /// instantiated effect object and the image asset.
        /// </summary>
        private void ClearBg()
        {
            if (m_DressedUpBgEffect != null)
            {
                m_DressedUpBgEffect.Destroy();
                m_DressedUpBgEffect = null;
            }

            if (m_BgObjList.Count > 0)
            {
                for (int i = 0; i < m_BgObjList.Count; i++)
                {
                    Destroy(m_BgObjList[i]);
                    m_BgObjList[i] = null;
                }

                m_BgObjList.Clear();
            }

            if (m_DressedUpBgImage != null)
            {
                m_DressedUpBgImage.Destroy();
                m_DressedUpBgImage = null;
                m_TxDressedUpBg.mainTexture = null;
            }
        }

        /// <summary>
        /// Shows the window's own background while the preview loads, and each load callback hides
        /// it once the new image or effect is ready. The default background, by type or by
        /// DefaultBgId, loads a fixed image. Other backgrounds use their effect when f_Effect is
        /// set, and their f_Resources image otherwise.
        /// </summary>
        public void SetDressedUpBg(ClientData.ClientDressupData data)
        {
            m_Wnd.TxBg.cachedGameObject.SetActive(true);
            ClearBg();
            if (data.DataType == DataType.DefaultBg ||
                data.ItemID == CSingleton<ClientDressup>.Singleton.DefaultBgId)
            {
                if (m_DressedUpBgImage == null)
                {
                    m_DressedUpBgImage = new MainImageAssetItem("Personal/Bg", "personal_default_bg", true);
                    m_DressedUpBgImage.Load(() =>
                    {
                        m_TxDressedUpBg.mainTexture = m_DressedUpBgImage.TexObject;
                        m_Wnd.TxBg.cachedGameObject.SetActive(false);
                    });
                }
            }
            else
            {
                string effectName = data.DressupConfig.f_Effect;
                if (!string.IsNullOrEmpty(effectName))
                {
                    if (m_DressedUpBgEffect == null)
                    {
                        m_DressedUpBgEffect =
                            new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Info, effectName);
                        m_DressedUpBgEffect.Load(() =>
                        {
                            // Each effect copy is parented under m_bgRoot and reset to unit scale
                            // at the origin. It is tracked in m_BgObjList so ClearBg can destroy
                            // it.
                            GameObject eff = (GameObject)Instantiate(m_DressedUpBgEffect.Prefab);
                            eff.SetActive(true);
                            eff.transform.parent = m_bgRoot.transform;
                            eff.AddComponent<UISelfParticalEffectAutoSort>();
                            eff.transform.localScale = Vector3.one;
                            eff.transform.localPosition = Vector3.zero;
                            // Passing true includes inactive children, so the whole effect
                            // hierarchy moves to the NGUI layer.
                            Transform[] trans = eff.GetComponentsInChildren<Transform>(true);
                            for (int i = 0; i < trans.Length; i++)
                            {
                                trans[i].gameObject.layer = LayerMask.NameToLayer("NGUI");
                            }

                            m_BgObjList.Add(eff);
                            m_Wnd.TxBg.cachedGameObject.SetActive(false);
                        });
                    }
                }
                else
                {
                    if (m_DressedUpBgImage == null)
                    {
                        m_DressedUpBgImage =
                            new MainImageAssetItem("Personal/Bg", data.DressupConfig.f_Resources, true);
                        m_DressedUpBgImage.Load(() =>
                        {
                            m_TxDressedUpBg.mainTexture = m_DressedUpBgImage.TexObject;
                            m_Wnd.TxBg.cachedGameObject.SetActive(false);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Save and cancel are shown together, and the back button is shown only when they are
        /// hidden.
        /// </summary>
        public void SetBtnState(bool isOpen)
        {
            m_BtnSavePreview.cachedGameObject.SetActive(isOpen);
            m_BtnCanalPreview.cachedGameObject.SetActive(isOpen);
            m_GoBack.SetActive(!isOpen);
        }

        /// <summary>
        /// Handles a cell click. It enters preview mode, changes the layout by tag, and highlights
        /// the clicked item in every pooled row of its kind. It previews the item unless it is
        /// already equipped. An unselected cell is also recorded as the selection. Clicking the
        /// selected cell only refreshes the preview, so repeat clicks are harmless.
        /// </summary>
        public void OnClick(UI_Cell_DressedUp w)
        {
            if (w != null)
            {
                SetBtnState(true);
                ColliderState(true);
                // Background previews hide the window's other parts so the background shows fully.
                // Theme previews keep them and slide the panel away.
                if (m_selectedTag == TagType.Bg)
                {
                    HideObj();
                    m_RightTween.PlayReverse();
                }
                else
                {
                    ShowObj();
                    m_RightTween.PlayForward();
                    m_Wnd.WndRightAmnim.PlayReverse();
                    m_Wnd.WndFoldTopAnim2.PlayReverse();
                }

                if (w.Data.DataType == DataType.Bg || w.Data.DataType == DataType.DefaultBg)
                {
                    for (int i = 0, count = _listBgRow.Count; i < count; i++)
                    {
                        _listBgRow[i].SelectUI(w.Data);
                    }
                }
                else
                {
                    for (int i = 0, count = _listThemeRow.Count; i < count; i++)
                    {
                        _listThemeRow[i].SelectUI(w.Data);
                    }
                }

                if (!IsSelectedCard(w))
                {
                    SetSelectDressup(w);
                    if (!IsEquipCard(w))
                    {
                        SetDressedUp(w.Data);
                    }
                }
                else
                {
                    if (!IsEquipCard(w))
                    {
                        SetDressedUp(w.Data);
                    }
                }
            }
        }

        /// <summary>
        /// Hides the window's other parts and this panel's right side for a full background view;
        /// ShowObj undoes it.
        /// </summary>
        void HideObj()
        {
            m_Wnd.HideObj(true);
            m_Wnd.HideMessage(true);
            m_Wnd.ChangeCharacterTween(false);
            m_Right.SetActive(false);
        }

        void ShowObj()
        {
            m_Wnd.HideObj(false);
            m_Wnd.ChangeCharacterTween(true);
            m_Right.SetActive(true);
        }

        /// <summary>
        /// Opens quick buy for one unit of the cell's goods item. The callback reads isQuickSave
        /// when the purchase succeeds, not when the window opens.
        /// </summary>
        public void OnBuyClick(UI_Cell_DressedUp w)
        {
            if (w != null)
            {
                if (w.GoodData != null)
                {
                    UI_QuickBuyWnd.CreateWnd(w.GoodData.ItemID, 1, () => { OnBuySuc(w, isQuickSave); }, false);
                }
            }
        }

        public void OnBuySuc(UI_Cell_DressedUp w, bool isQuickSave)
        {
            // Marks the cell unlocked. When the buy came from a save, it saves again under the tag
            // active at that moment, which now finds the item owned.
            w.SelectUnlock();
            if (isQuickSave)
            {
                switch (m_selectedTag)
                {
                    case TagType.Theme:
                        SaveTheme();
                        break;
                    case TagType.Bg:
                        SaveBg();
                        break;
                }
            }
        }


        /// <summary>
        /// 主题返回
        /// </summary>
        /// <param name="currDressedUp"></param>
        public void ChangeThemeSucRes(ClientData.CurrDressedUp currDressedUp)
        {
            // A theme ID of 0 means the default, so it is replaced with DefaultThemeId before
            // comparing with item IDs.
            var isDefaultTheme = currDressedUp.m_nTheme == 0;
            if (isDefaultTheme)
            {
                currDressedUp.m_nTheme = CSingleton<ClientDressup>.Singleton.DefaultThemeId;
            }

            string str = isDefaultTheme ? Localization.Get("保存默认装扮成功") : Localization.Get("保存装扮:{0}成功");
            // The named message takes its name from m_selectedTheme, which must still be set when
            // the reply arrives.
            UIMessageMgr.ShowMessageTips(isDefaultTheme ? str : string.Format(str, m_selectedTheme.Data.ItemConfig.f_Name));
            SetEquipDressup(m_selectedTheme);
            m_CurrSelectData = currDressedUp;
            //请求成功 设置已选中
            for (int i = 0; i < _listThemeRow.Count; i++)
            {
                var arr = _listThemeRow[i].m_ArryItem;

                foreach (var item in arr)
                {
                    if (item.Data != null)
                    {
                        if (item.Data.ItemID == currDressedUp.m_nTheme)
                        {
                            item.SelectState(true);
                        }
                        else
                        {
                            item.SelectState(false);
                        }
                    }
                }
            }

            // Reloads only the theme preview from the confirmed record, then leaves preview mode.
            Init(currDressedUp, false, true, false);
            BackDressedUp();
        }

        public void ChangeBgSucRes(ClientData.CurrDressedUp currDressedUp)
        {
            // A background ID of 0 means the default, so it is replaced with DefaultBgId before
            // the comparison below.
            var isDefaultBg = currDressedUp.m_nBackground == 0;
            if (isDefaultBg)
            {
                currDressedUp.m_nBackground = CSingleton<ClientDressup>.Singleton.DefaultBgId;
            }

            ShowObj();
            string str = isDefaultBg ? Localization.Get("保存默认装扮成功") : Localization.Get("保存装扮:{0}成功");
            UIMessageMgr.ShowMessageTips(isDefaultBg ? str : string.Format(str, m_selectedBg.Data.ItemConfig.f_Name));
            SetEquipDressup(m_selectedBg);
            m_CurrSelectData = currDressedUp;
            
            //请求成功 设置已选中
            for (int i = 0; i < _listBgRow.Count; i++)
            {
                var arr = _listBgRow[i].m_ArryItem;

                foreach (var item in arr)
                {
                    if (item.Data != null)
                    {
                        // An item whose ID matches the new background is marked selected, and so
                        // is any item with ID 0.
                        if (item.Data.ItemID == currDressedUp.m_nBackground || item.Data.ItemID == 0)
                        {
                            item.SelectState(true);
                        }
                        else
                        {
                            item.SelectState(false);
                        }
                    }
                }
            }

            // Reloads only the background preview from the confirmed record, then leaves preview
            // mode.
            Init(currDressedUp, true, false, false);
            BackDressedUp();
        }

        /// <summary>
        /// Filter tab index: 0 all backgrounds, 1 owned plus default, any other value unowned only.
        /// Changing tab clears the search text.
        /// </summary>
        void OnChooseBgHandle(int index)
        {
            inputSearch.value = "";
            m_selectedBgTag = index;
            RefreshListBg();
            m_WrapContentHelpBg.SetItemRange(_listCurBg.Count);
            m_WrapContentHelpBg.ResetPanelAndClildPos();
        }

        private void OnSearchSubmit()
        {
            OnClickSearch(null);
        }

        /// <summary>
        /// Rebuilds the list for the current tab first, so searches do not stack. It keeps items
        /// whose name contains the text; the match is case-sensitive, and empty text keeps
        /// everything.
        /// </summary>
        private void OnClickSearch(GameObject go)
        {
            RefreshListBg();
            _listCurBg = _listCurBg.FindAll(s => s.ItemConfig.f_Name.Contains(inputSearch.value));
            m_WrapContentHelpBg.SetItemRange(_listCurBg.Count);
            m_WrapContentHelpBg.ResetPanelAndClildPos();
        }

        private void OnClickSearchClear(GameObject go)
        {
            inputSearch.value = "";
            RefreshListBg();
            m_WrapContentHelpBg.SetItemRange(_listCurBg.Count);
            m_WrapContentHelpBg.ResetPanelAndClildPos();
        }

        /// <summary>
        /// Builds the background list for m_selectedBgTag from fresh goods data, then applies the
        /// same owned-first stable ordering as Awake. The default background appears on tabs 0 and
        /// 1 but never on the unowned tab.
        /// </summary>
        private void RefreshListBg()
        {
            List<ClientData.ClientDressupData> cards = CSingleton<ClientDressup>.Singleton.GetDressUpGoods();
            if (m_selectedBgTag == 0)
            {
                _listCurBg = cards.FindAll(s => s.DataType == DataType.Bg || s.DataType == DataType.DefaultBg);
            }
            else if (m_selectedBgTag == 1)
            {
                _listCurBg = cards.FindAll(s =>
                    (s.Have && s.DataType == DataType.Bg) || s.DataType == DataType.DefaultBg);
            }
            else
            {
                _listCurBg = cards.FindAll(s => !s.Have && s.DataType == DataType.Bg);
            }

            _listCurBg = _listCurBg.OrderByDescending((ClientData.ClientDressupData x) => x.DressupConfig.f_FirstOrder).OrderBy((ClientData.ClientDressupData x) => (x.Have || x.DressupConfig.f_Default == 1) ? -1 : 1).ToList();
        }
    }
}
