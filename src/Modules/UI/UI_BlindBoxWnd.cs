/*
 * Runs the blind-box window. It has two main tabs, a mall of series to buy and a cabinet of owned
 * boxes, and each tab has its own sub-tabs and its own recycled scrolling grid. Tab handlers
 * record the current scroll position, update the selected filter and call ShowCurrItem.
 * ShowCurrItem pulls the matching list from the ClientBlindBox singleton, resizes the grid,
 * restores the saved scroll and opens a first-visit guide. Grid rows come from prefabs loaded when
 * the window is shown and are filled through the wrap-content init callbacks. On success, server
 * replies for buying, opening and destroying boxes call ShowCurrItem again.
 */
using System.Collections.Generic;
using Common;
using Common.Messenger;
using ClientData;
using UnityEngine;
using NewPlayer;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    //盲盒商城
    public class UI_BlindBoxWnd : UIWndBase
    {
        [SerializeField] private UITexture m_TxBG;
        [SerializeField] private UISprite m_SpriteBtnClose;

        [SerializeField] private UITexture m_TxMallBG;
        [SerializeField] private UITexture m_TxCabineBG;
        [SerializeField] private UISprite m_SpriteSex;

        [SerializeField] private UI_TagManager m_OneTagManager;
        [SerializeField] private UI_TagManager m_MallTagManager;
        [SerializeField] private UI_TagManager m_CabineTagManager;

        [SerializeField] private UIWrapContentHelper m_WrapContentHelpMall;
        [SerializeField] private UIWrapContentHelper m_WrapContentHelpCabine;

        [SerializeField] private UISprite m_SpriteOpenHandBook;
        [SerializeField] private UISprite m_SpriteOpenBag;

        //动画
        [SerializeField] private BackAndForthWindow m_anim;
        //上方布告
        [SerializeField] private UI_BliendBox_Billboard m_BillboardCtrl;
        //开启盲盒
        [SerializeField] private UI_OpenBlindBoxCtrl m_OpenBlindBoxCtrl;
        //回收盲盒
        [SerializeField] private UI_RecoveryBlindBoxCtrl m_RecoveryCtrl;
        //盲盒详情
        [SerializeField] private UI_BlindBoxShowCtrl m_BlindBoxShowCtrl;
        //商城引导
        [SerializeField] private UISprite m_MallGuideBotton;
        //展柜引导
        [SerializeField] private UISprite m_BlindBoxGuideBotton;
        
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_blind_box;
        }


        /// <summary>
        /// Background texture loaders. LoadBg creates each one only when it is null, and OnHideWnd
        /// destroys them, so every opening reloads them.
        /// </summary>
        private Common.MainImageAssetItem m_BGElem;

        Common.MainImageAssetItem m_MallBGElem;
        Common.MainImageAssetItem m_CabineBGElem;

        /// <summary>
        /// Filter state; the defaults open the mall's recommended list. Enum values double as tab
        /// indices in both directions, since SetCurrentTagIndex and the choose handlers cast
        /// between them, so enum order must match tab order.
        /// </summary>
        private ClientData.BlindBoxFilter_Main m_CurMainType = ClientData.BlindBoxFilter_Main.Mall;
        private ClientData.BlindBoxFilter_Mall m_CurMallType = ClientData.BlindBoxFilter_Mall.Recommend;
        private ClientData.BlindBoxFilter_Cabine m_CurCabineType = ClientData.BlindBoxFilter_Cabine.BlindBox;


        /// <summary>
        /// Starts as the role's sex at awake and is toggled by ChangeSex. Every mall list query in
        /// ShowCurrItem filters on it.
        /// </summary>
        private ClientData.Sex_Type m_SelfSex;
        public ClientData.Sex_Type GetShowSex { get { return m_SelfSex; } }
        private List<UI_Cell_BlindBoxMallRow> m_ListMallRow = new List<UI_Cell_BlindBoxMallRow>();
        private List<UI_Cell_CabinetRow> m_ListCabinetRow = new List<UI_Cell_CabinetRow>();
        /// <summary>
        /// Data behind the mall grid. ShowCurrItem replaces it with the list returned for the
        /// current filter, and OnInitializeMallItem hands it to rows together with their index
        /// range.
        /// </summary>
        private List<Item_t_blindbox_series> m_CurrShowData = new List<Item_t_blindbox_series>();
        public UI_OpenBlindBoxCtrl GetOpenBlindBoxCtrl { get { return m_OpenBlindBoxCtrl; } }
        public UI_RecoveryBlindBoxCtrl GetRecoveryCtrl { get { return m_RecoveryCtrl; } }
        public UI_BlindBoxShowCtrl GetShowCtrl { get { return m_BlindBoxShowCtrl; } }
        /// <summary>
        /// Data behind the cabinet grid. ShowCurrItem replaces it with either unopened boxes or
        /// opened showcase items.
        /// </summary>
        private Dictionary<uint, JallaRa.BlindboxData> m_Currdata = new Dictionary<uint, JallaRa.BlindboxData>();
        /// <summary>
        /// Prefab loaders for the mall and cabinet row cells; OnHideWnd releases them.
        /// </summary>
        private Common.NGUIAssetItem m_asset;
        private Common.NGUIAssetItem m_assetCabinet;

        /// <summary>
        /// Set only for the Cloth, Discount, Jewelry and LimitedTime mall filters.
        /// </summary>
        private ClientData.ClientBlindBox.CurrShowTag m_CurrShowTag;
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // Read once per window instance, so a sex toggled with ChangeSex persists across hide
            // and show.
            m_SelfSex = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex;
            UIEventListener.Get(m_SpriteOpenHandBook.cachedGameObject).onClick = ClickOpenHandBook;
            UIEventListener.Get(m_SpriteOpenBag.cachedGameObject).onClick = ClickOpenBag;
            UIEventListener.Get(m_SpriteBtnClose.cachedGameObject).onClick = ClickClose;
            UIEventListener.Get(m_SpriteSex.cachedGameObject).onClick = ChangeSex;
            UIEventListener.Get(m_MallGuideBotton.cachedGameObject).onClick = ClickGuideBotton;
            // Both guide buttons share one handler; ClickGuideBotton picks the guide from the
            // module set by the last ShowCurrItem.
            UIEventListener.Get(m_BlindBoxGuideBotton.cachedGameObject).onClick = ClickGuideBotton;

            // Wrap indices from these helpers index m_ListMallRow and m_ListCabinetRow, which are
            // filled in prefab cell order.
            m_WrapContentHelpMall.onInitItem = OnInitializeMallItem;
            m_WrapContentHelpCabine.onInitItem = OnInitializeCabineItem;
            m_OneTagManager.onChooseHandle += OnChooseTagOneMallHandle;
            m_MallTagManager.onChooseHandle += OnChooseTagMallHandle;
            m_CabineTagManager.onChooseHandle += OnChooseTagCabineHandle;
            //适配左上角钻石
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_13/Anchor_TL"), ESafeArea.Left);
            //适配右上角钻石
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_13/Anchor_TR"), ESafeArea.Right, new List<string> { "CurrencyRoot/Sprite_TopCurrencyBG" });
            //右边红包图标
            SafeArea.AddComponent(transform.Find("Panel10_11/Anchor_CR"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel10_11/Anchor_CL"), ESafeArea.Left);
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            // Syncs the three tab bars with the default filter values before the first show.
            SetCurrentTagIndex();
        }
        #region
        // 保存子集中scrollView位置
        private Dictionary<int, Dictionary<int, float>> cachedTagScroll = new Dictionary<int, Dictionary<int, float>>();
        #endregion
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Saved scroll positions last only for one opening, so after each show every page
            // starts at position 0.
            cachedTagScroll.Clear();
            OnShowWndAsync();
        }
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Each listener here has a matching RemoveListener in RemoveMessage, with the same
            // message argument types.
            Messenger<uint>.AddListener(ClientData.ClientBlindBox.BlindBox_SendBlindBox, OnSendBlindBoxRes);
            Messenger<uint, bool>.AddListener(ClientData.ClientBlindBox.BlindBox_DestroyBlindBox, OnDestroyBlindBoxRes);
            Messenger<uint>.AddListener(ClientData.ClientBlindBox.BlindBox_OpenBlindBox, OnOpenBlindBoxRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<uint>.RemoveListener(ClientData.ClientBlindBox.BlindBox_SendBlindBox, OnSendBlindBoxRes);
            Messenger<uint, bool>.RemoveListener(ClientData.ClientBlindBox.BlindBox_DestroyBlindBox, OnDestroyBlindBoxRes);
            Messenger<uint>.RemoveListener(ClientData.ClientBlindBox.BlindBox_OpenBlindBox, OnOpenBlindBoxRes);
        }
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Each background is destroyed and its widget texture cleared, so LoadBg loads it
            // again on the next show.
            if (m_BGElem != null)
            {
                m_BGElem.Destroy();
                m_BGElem = null;
                m_TxBG.mainTexture = null;
            }
            if (m_MallBGElem != null)
            {
                m_MallBGElem.Destroy();
                m_MallBGElem = null;
                m_TxMallBG.mainTexture = null;
            }
            if (m_CabineBGElem != null)
            {
                m_CabineBGElem.Destroy();
                m_CabineBGElem = null;
                m_TxCabineBG.mainTexture = null;
            }
            if (m_asset != null)
            {
                m_asset.Destroy();
                m_asset = null;
            }
            if (m_assetCabinet != null)
            {
                m_assetCabinet.Destroy();
                m_assetCabinet = null;
            }
            // Row components stay in their lists; only their items are hidden.
            for (int i = 0; i < m_ListMallRow.Count; i++)
            {
                m_ListMallRow[i].HideAllItem();
            }
            for (int i = 0; i < m_ListCabinetRow.Count; i++)
            {
                m_ListCabinetRow[i].HideAllItem();
            }
        }

        public void OnShowWndAsync()
        {
            // Background loads finish asynchronously, and textures are applied in their callbacks.
            LoadBg();
            // Any sex other than Boy shows the girl sprite.
            m_SpriteSex.spriteName = m_SelfSex == Sex_Type.Boy ? "btn_sex_boy" : "btn_sex_girl";
            m_BillboardCtrl.Show();
            // Row prefabs are loaded only while the helper reports no prepared cells. Each
            // prepared cell is renamed to its index, and its row component is appended in cell
            // order.
            if (!m_WrapContentHelpMall.WasInitPrefab)
            {
                m_asset = new Common.NGUIAssetItem(UIFlag.ui_blind_box, "UI_Cell_BlindBox_GoodsRow");
                m_asset.Load(() =>
                {
                    GameObject obj = (GameObject)m_asset.Prefab;
                    List<GameObject> list = m_WrapContentHelpMall.PrepareCell(obj);
                    for (int i = 0, len = list.Count; i < len; ++i)
                    {
                        list[i].name = i.ToString();
                        UI_Cell_BlindBoxMallRow GoodsCtrl = list[i].GetComponent<UI_Cell_BlindBoxMallRow>();
                        if (GoodsCtrl)
                        {
                            m_ListMallRow.Add(GoodsCtrl);
                        }
                    }
                });
            }
            if (!m_WrapContentHelpCabine.WasInitPrefab)
            {
                m_assetCabinet = new Common.NGUIAssetItem(UIFlag.ui_blind_box, "UI_Cell_Cabinet_GoodsRow");
                m_assetCabinet.Load(() =>
                {
                    GameObject obj = (GameObject)m_assetCabinet.Prefab;
                    List<GameObject> list = m_WrapContentHelpCabine.PrepareCell(obj);
                    for (int i = 0, len = list.Count; i < len; ++i)
                    {
                        list[i].name = i.ToString();
                        UI_Cell_CabinetRow GoodsCtrl = list[i].GetComponent<UI_Cell_CabinetRow>();
                        if (GoodsCtrl)
                        {
                            m_ListCabinetRow.Add(GoodsCtrl);
                        }
                    }
                });
            }

            // Runs without waiting for the row prefab loads above.
            ShowCurrItem();
        }
        public void LoadBg()
        {
            //加载背景
            if (m_BGElem == null)
            {
                m_BGElem = new Common.MainImageAssetItem("UI_BG/", "BG_BlindBox_1", false, false);
                m_BGElem.Load(() =>
                {
                    m_TxBG.mainTexture = m_BGElem.TexObject;
                });
            }
            //加载商城背景
            if (m_MallBGElem == null)
            {
                m_MallBGElem = new Common.MainImageAssetItem("UI_BG/", "BlindBoxMall_BG", false, false);
                m_MallBGElem.Load(() =>
                {
                    m_TxMallBG.mainTexture = m_MallBGElem.TexObject;
                });
            }
            //加载展馆背景
            if (m_CabineBGElem == null)
            {
                m_CabineBGElem = new Common.MainImageAssetItem("UI_BG/", "BlindBoxMall_BG", false, false);
                m_CabineBGElem.Load(() =>
                {
                    m_TxCabineBG.mainTexture = m_CabineBGElem.TexObject;
                });
            }
        }
        void OnInitializeMallItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // wrapIndex selects the row component by cell order. minIndex and maxIndex are handed
            // over with the current mall list, so ShowCurrItem must replace the list before it
            // resets the grid.
            m_ListMallRow[wrapIndex].InitData(minIndex, maxIndex, m_CurrShowData, this);
        }

        void OnInitializeCabineItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // Cabinet rows additionally receive the active cabinet filter alongside the box
            // dictionary.
            m_ListCabinetRow[wrapIndex].InitData(minIndex, maxIndex, m_CurCabineType, this, m_Currdata);
        }

        private void SetCurrentTagIndex()
        {
            // Casting each enum to int gives its tab index. With the defaults this selects main
            // tab Mall, mall tab Recommend and cabinet tab BlindBox.
            m_OneTagManager.SetSelectedIndex((int)m_CurMainType);
            m_MallTagManager.SetSelectedIndex((int)m_CurMallType);
            m_CabineTagManager.SetSelectedIndex((int)m_CurCabineType);
        }

        /// <summary>
        /// 获取记录的Scroll位置，不存在返回0
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="subset"></param>
        /// <returns></returns>
        private float GetPanelScroll(int tag, int subset)
        {
            // The outer key is the main tab and the inner key the sub tab. For example, the first
            // visit to the mall's All tab within one opening returns 0.
            if (cachedTagScroll.ContainsKey(tag) && cachedTagScroll[tag].ContainsKey(subset))
            {
                return cachedTagScroll[tag][subset];
            }
            return 0;
        }
        /// <summary>
        /// 商城、展柜Tag切换
        /// </summary>
        /// <param name="index"></param>
        public void OnChooseTagOneMallHandle(int index)
        {
            // Saved under the main tab being left and its current sub tab, before m_CurMainType
            // changes.
            SaveCurrentPanelScroll((int)m_CurMainType, GetCurrentTagSubsetIndex());
            m_CurMainType = (BlindBoxFilter_Main)index;
            //锁界面。动画完成后解锁界面
            UIMessageMgr.ShowMsgEmptyMask(true);
            if (m_CurMainType == BlindBoxFilter_Main.Mall)
            {
                // Returning to the mall plays the hide side of the back-and-forth animation and
                // shows the billboard; going to the cabinet plays the show side and hides the
                // billboard.
                m_anim.Hide();
                m_anim.OnHide = delegate ()
                {
                    UIMessageMgr.ShowMsgEmptyMask(false);
                };
                m_BillboardCtrl.Show();
            }
            else if (m_CurMainType == BlindBoxFilter_Main.Cabine)
            {
                m_anim.Show();
                m_anim.OnShow = delegate ()
                {
                    UIMessageMgr.ShowMsgEmptyMask(false);
                };
                m_BillboardCtrl.Hide();
            }

            ShowCurrItem();
        }

        private void OnChooseTagMallHandle(int index)
        {
            // Saved under the old sub tab before the filter changes, so switching back restores it
            // through GetPanelScroll.
            SaveCurrentPanelScroll((int)m_CurMainType, (int)m_CurMallType);
            m_CurMallType = (BlindBoxFilter_Mall)index;
            ShowCurrItem();
        }
        private void OnChooseTagCabineHandle(int index)
        {
            SaveCurrentPanelScroll((int)m_CurMainType, (int)m_CurCabineType);
            m_CurCabineType = (BlindBoxFilter_Cabine)index;
            ShowCurrItem();
        }

        /// <summary>
        /// 记录Scroll位置
        /// </summary>
        private void SaveCurrentPanelScroll(int tag, int subset)
        {
            if (!cachedTagScroll.ContainsKey(tag))
            {
                cachedTagScroll.Add(tag, new Dictionary<int, float>());
            }
            // The cabinet helper's scroll value is read only when tag is the cabinet tab; any
            // other tag reads the mall helper. A repeated save for the same pair overwrites the
            // earlier value.
            cachedTagScroll[tag][subset] = tag == (int)BlindBoxFilter_Main.Cabine ? m_WrapContentHelpCabine.ScrollBarValue : m_WrapContentHelpMall.ScrollBarValue;
        }

        private int GetCurrentTagSubsetIndex()
        {
            // Falls back to 0 when the main tab is neither mall nor cabinet.
            int index = 0;
            if (m_CurMainType == BlindBoxFilter_Main.Mall)
            {
                index = (int)m_CurMallType;
            }
            else if (m_CurMainType == BlindBoxFilter_Main.Cabine)
            {
                index = (int)m_CurCabineType;
            }
            return index;
        }
        //切换性别
        private void ChangeSex(GameObject go)
        {
            // Toggles between Boy and Girl; any value other than Boy becomes Boy.
            m_SelfSex = m_SelfSex == Sex_Type.Boy ? Sex_Type.Girl : Sex_Type.Boy;
            m_SpriteSex.spriteName = m_SelfSex == Sex_Type.Boy ? "btn_sex_boy" : "btn_sex_girl";
            // The grid list is emptied before ShowCurrItem loads it again for the new sex.
            m_CurrShowData.Clear();
            ShowCurrItem();
        }

        public void ClickOpenHandBook(GameObject go)
        {
            // The handbook opens only when its function switch is on; otherwise a localized tip is
            // shown.
            if (CSingleton<ClientData.ClientPlayer>.Singleton.isSystemOpen(ClientData.EFunctionSwitch.EFunctionSWitch_HandBook))
            {
                UI_Illustration.Create();
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("图鉴暂未开启"));
            }

        }

        public void ClickOpenBag(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_bag, UIID);
        }

        //点击引导图标事件
        public void ClickGuideBotton(GameObject go)
        {
            // Shows the guide for the current guide module, which ShowCurrItem updates on every
            // page change, so one handler serves both buttons.
            UI_OptionalNoviceGuideWnd.Create(Config_t_novice_guide_premium.Singleton.GetConfig(1, (uint)CSingleton<ClientBlindBox>.Singleton.GuideModule));
        }
        //展示出格子
        public void ShowCurrItem()
        {
            int currCellIndex = 0;
            string key = "";
            if (m_CurMainType == BlindBoxFilter_Main.Mall)
            {
                // Every mall sub tab sets the same guide module, so all mall filters share one
                // guide.
                CSingleton<ClientData.ClientBlindBox>.Singleton.GuideModule = ClientData.ClientBlindBox.CurrGuideModule.Mall;
                if (m_CurMallType == BlindBoxFilter_Mall.Recommend)
                {
                    // Recommend and All have their own queries; the four tag filters share
                    // GetCurrTagGoods, using the tag set just before each call.
                    m_CurrShowData = CSingleton<ClientBlindBox>.Singleton.GetRecommendGoods(m_SelfSex);
                }
                else if (m_CurMallType == BlindBoxFilter_Mall.All)
                {
                    m_CurrShowData = CSingleton<ClientBlindBox>.Singleton.GetAllGoods(m_SelfSex);
                }
                //新加 衣服 首饰 限时
                else if (m_CurMallType == BlindBoxFilter_Mall.Cloth)
                {
                    m_CurrShowTag = ClientBlindBox.CurrShowTag.Cloth;
                    m_CurrShowData = CSingleton<ClientBlindBox>.Singleton.GetCurrTagGoods(m_SelfSex, m_CurrShowTag);
                }
                else if (m_CurMallType == BlindBoxFilter_Mall.Discount)
                {
                    m_CurrShowTag = ClientBlindBox.CurrShowTag.Discount;
                    m_CurrShowData = CSingleton<ClientBlindBox>.Singleton.GetCurrTagGoods(m_SelfSex, m_CurrShowTag);
                }
                else if (m_CurMallType == BlindBoxFilter_Mall.Jewelry)
                {
                    m_CurrShowTag = ClientBlindBox.CurrShowTag.Jewelry;
                    m_CurrShowData = CSingleton<ClientBlindBox>.Singleton.GetCurrTagGoods(m_SelfSex, m_CurrShowTag);
                }
                else if (m_CurMallType == BlindBoxFilter_Mall.LimitedTime)
                {
                    m_CurrShowTag = ClientBlindBox.CurrShowTag.LimitedTime;
                    m_CurrShowData = CSingleton<ClientBlindBox>.Singleton.GetCurrTagGoods(m_SelfSex, m_CurrShowTag);
                }

                // One first-visit key per role covers the whole mall, so the mall guide opens once
                // whichever sub tab is visited first.
                key = "BlindBoxMall" + "_" + CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
                currCellIndex = (int)m_CurMallType;
                // The saved scroll is applied last, after the item range and child positions are
                // reset for the new list.
                m_WrapContentHelpMall.SetItemRange(m_CurrShowData.Count);
                m_WrapContentHelpMall.ResetChildPositions();
                // The scroll bar shows only when items exceed two rows of columns. With maxColumns
                // 4, nine or more items show it.
                m_WrapContentHelpMall.SetScrollBarIsShow(m_CurrShowData.Count > m_WrapContentHelpMall.maxColumns * 2);
                m_WrapContentHelpMall.SetScrollBarValue(GetPanelScroll((int)m_CurMainType, currCellIndex));
            }
            else if (m_CurMainType == BlindBoxFilter_Main.Cabine)
            {
                if (m_CurCabineType == BlindBoxFilter_Cabine.BlindBox)
                {
                    // Unopened boxes and opened showcase items each have their own guide module
                    // and first-visit key.
                    m_Currdata = CSingleton<ClientBlindBox>.Singleton.GetNotOpenBlindBox();
                    CSingleton<ClientData.ClientBlindBox>.Singleton.GuideModule = ClientData.ClientBlindBox.CurrGuideModule.BlindBox;
                    key = "BlindBoxCabine" + "_" + CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
                }
                else if (m_CurCabineType == BlindBoxFilter_Cabine.ShowCase)
                {
                    m_Currdata = CSingleton<ClientBlindBox>.Singleton.GetOpenBlindBox();
                    CSingleton<ClientData.ClientBlindBox>.Singleton.GuideModule = ClientData.ClientBlindBox.CurrGuideModule.Cabine;
                    key = "BlindBoxShowCase" + "_" + CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
                }
                currCellIndex = (int)m_CurCabineType;
                m_WrapContentHelpCabine.SetItemRange(m_Currdata.Count);
                // Uses the same two-row threshold as the mall grid, with the cabinet helper's
                // column count.
                m_WrapContentHelpCabine.SetScrollBarIsShow(m_Currdata.Count > m_WrapContentHelpCabine.maxColumns * 2);
                m_WrapContentHelpCabine.ResetChildPositions();

                m_WrapContentHelpCabine.SetScrollBarValue(GetPanelScroll((int)m_CurMainType, currCellIndex));
            }
            // First visit per key: the state is stored as 1 and the matching novice guide opens
            // once.
            if (!CSingleton<ClientBlindBox>.Singleton.GetBlindBoxSystemState(key))
            {
                CSingleton<ClientBlindBox>.Singleton.SetBlindBoxSystemState(key, 1);
                UI_OptionalNoviceGuideWnd.Create(Config_t_novice_guide_premium.Singleton.GetConfig(1, (uint)CSingleton<ClientBlindBox>.Singleton.GuideModule));
            }
        }
        /// <summary>
        /// 点击关闭
        /// </summary>
        /// <param name="go"></param>
        public void ClickClose(GameObject go)
        {
            // After closing, the guide module is reset and everything in the ETC2 asset package is
            // unloaded, followed by any unreferenced Resources objects.
            Close();
            CSingleton<ClientData.ClientBlindBox>.Singleton.GuideModule = ClientData.ClientBlindBox.CurrGuideModule.None;
            UYooAsset.YooAssetLoadAot.Single.UnloadAllAssets(UYooAsset.PackageType.ETC2);
            Resources.UnloadUnusedAssets();
        }


        #region 服务器返回
        /// <summary>
        /// 盲盒下单请求，返回Res=0时为成功
        /// </summary>
        /// <param name="res"></param>
        public void OnSendBlindBoxRes(uint res)
        {
            // A non-zero result leaves the grid as it is.
            if (res == 0)
            {
                ShowCurrItem();
            }
        }
        /// <summary>
        /// 销毁展柜物品返回
        /// </summary>
        /// <param name="res"></param>
        /// <param name="isRecycle"></param>
        public void OnDestroyBlindBoxRes(uint res, bool isRecycle)
        {
            if (res == 0)
            {
                // A recycle also closes the recovery panel. Either outcome shows a localized tip
                // and refreshes the current page.
                if (isRecycle)
                {
                    m_RecoveryCtrl.Hide();
                    UIMessageMgr.ShowMessageTips(Localization.Get("回收成功"));
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("放入背包成功"));
                }
                ShowCurrItem();
            }
        }

        public void OnOpenBlindBoxRes(uint res)
        {
            // Refreshes the current page on success; a non-zero result is ignored.
            if (res == 0)
            {
                ShowCurrItem();
            }
        }
        #endregion
    }

}
