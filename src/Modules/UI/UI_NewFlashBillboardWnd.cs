/*
 * Runs a billboard window that lists the currently active banners as two linked strips: a row of
 * small thumbnails and a larger centered picture strip. After the banner images are downloaded and
 * set up, it builds one thumbnail and one large cell per active banner in the same order, so index
 * i refers to the same banner in every list. A three-second timer advances the large strip. Each
 * time a picture is centered, the thumbnail strip follows, the selection and buttons update, and
 * the timer restarts. Dragging either strip stops the timer until the next centering. The go and
 * URL buttons act on the selected banner's ID.
 */
using System;
using System.Collections.Generic;
using ClientData;
using Common;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_NewFlashBillboardWnd : UIWndBase
    {
        [SerializeField] private UIScrollView m_ScrollView = null;
        [SerializeField] private UIScrollView m_ScrollViewTex = null;
        [SerializeField] private UICenterOnChild m_CenterOnChild = null;
        [SerializeField] private UICenterOnChild m_TexCenterOnChild = null;
        [SerializeField] private GameObject m_Root = null;
        [SerializeField] private UILabel m_LblSelect = null;
        [SerializeField] private UISprite m_TitleSprite = null;
        [SerializeField] private UIGrid m_Grid = null;
        [SerializeField] private UIGrid m_TexGrid = null;
        [SerializeField] private UISprite m_BtnClose = null;
        [SerializeField] private GameObject m_CellBillBoard = null;
        [SerializeField] private GameObject m_CellTex = null;
        [SerializeField] private GameObject m_GoToBtn = null;
        [SerializeField] private GameObject m_BlueBtnURL = null;
        
        /// <summary>
        /// Selection markers, thumbnails and large pictures are parallel lists filled in the same
        /// loop, so a position found in one list indexes the others; all three are null before the
        /// first build and after the window hides.
        /// </summary>
        private List<GameObject> m_Select = null;
        private List<UITextureEx> m_TexEx = null;
        private List<UITextureEx> m_TexBigEx = null;
        /// <summary>
        /// Index of the centered banner, -1 before anything has been centered; OnAutoChangeTexture
        /// advances from this value.
        /// </summary>
        private int m_SelectIndex = -1;
        /// <summary>
        /// ID of the selected banner, used by the go and URL buttons to look its config up again
        /// when they are clicked.
        /// </summary>
        private uint m_NewFlashID = 0;
        private bool m_CenterChild = false;
        /// <summary>
        /// m_IsShow keeps the show work from running twice and lets Hide and Show toggle the root
        /// and the timer; m_IsInit keeps the cells from being built more than once for this
        /// instance.
        /// </summary>
        private bool m_IsShow = false;
        private bool m_IsInit = false;
        /// <summary>
        /// Pending auto-advance timer, or null when none is scheduled; BeginTimer and StopTimer
        /// keep at most one alive.
        /// </summary>
        private Timer autoTimer = null;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_newflash_billboard;
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();

            // Every selection change goes through centering in the large strip, so OnTexCenter is
            // the single place where the index, thumbnails and buttons are updated.
            m_TexCenterOnChild.onCenter = OnTexCenter;
            // Starting a drag on either strip stops the timer, so an automatic advance does not
            // recenter the view while the player is dragging.
            m_ScrollView.onDragStarted += OnViewDragStarted;
            m_ScrollViewTex.onDragStarted += OnViewDragStarted;
            UIEventListener.Get(m_BtnClose.cachedGameObject).onClick = OnCloseClick;
            UIEventListener.Get(m_GoToBtn.gameObject).onClick = OnClickGoToJump;
            UIEventListener.Get(m_BlueBtnURL.gameObject).onClick = OnOpenURL;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            
            m_Root.SetActive(true);
            // The action buttons stay hidden until a banner is centered and OnSelectClick decides
            // which of them apply.
            m_GoToBtn.SetActive(false);
            m_BlueBtnURL.SetActive(false);
            // The cells are built inside the nested callbacks, after the image download and the
            // billboard folder setup report back.
            CSingleton<ClientNotice>.Singleton.DownloadNoticeBillboardImage(0, (needDownd) =>
            {
                CSingleton<ClientNotice>.Singleton.InitFolderBillboard(needDownd, () =>
                    {
                        // Only a completion that arrives while the window is hidden does the work;
                        // a later completion while it is already shown changes nothing.
                        if (!m_IsShow)
                        {
                            m_IsShow = true;
                            m_Root.SetActive(true);
                            //页面中间 图片 数据填充
                            if (!m_IsInit)
                            {
                                m_IsInit = true;
                                Dictionary<uint, Item_t_newsflash> dict = Config_t_newsflash.Singleton.
                                    configDic;
                                // With no configs, no lists or cells are created, so
                                // OnAutoChangeTexture returns at once and both strips stay empty.
                                if (dict != null && dict.Count > 0)
                                {
                                    DateTime serverNow = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
                                    //页面下方缩略条目
                                    m_TexEx = new List<UITextureEx>();
                                    m_Select = new List<GameObject>();
                                    m_TexBigEx = new List<UITextureEx>();
                                    
                                    foreach (KeyValuePair<uint, Item_t_newsflash> kv in dict)
                                    {
                                        //根据上下架时间筛选活动
                                        if (!string.IsNullOrEmpty(kv.Value.f_UpTime))
                                        {
                                            // A banner with an up time is skipped before that
                                            // time. Its down time is read only when an up time is
                                            // also set, and the banner is dropped from that moment
                                            // on. Example: up 10:00 and down 12:00 shows it from
                                            // 10:00 up to, but not including, 12:00. A banner
                                            // without an up time is kept. Text that DateTime.Parse
                                            // cannot read throws here and stops the build.
                                            DateTime upTime = DateTime.Parse(kv.Value.f_UpTime);
                                            if (serverNow < upTime)
                                            {
                                                continue;
                                            }

                                            if (!string.IsNullOrEmpty(kv.Value.f_DownTime))
                                            {
                                                DateTime downTime = DateTime.Parse(kv.Value.f_DownTime);
                                                if (serverNow >= downTime)
                                                {
                                                    continue;
                                                }
                                            }
                                        }


                                        //下方缩略
                                        GameObject cell = NGUITools.AddChild(m_Grid.gameObject, m_CellBillBoard);
                                        // Each thumbnail prefab needs a child named Select; Find
                                        // returns null otherwise, and reading gameObject from it
                                        // throws.
                                        GameObject select = cell.transform.Find("Select").gameObject;
                                        m_Select.Add(select);
                                        cell.SetActive(true);
                                        // Both cells are named by banner ID, which lets
                                        // OnSelectClick parse the ID back from the thumbnail's
                                        // name.
                                        cell.name = kv.Value.f_NewsflashID.ToString();
                                        UIEventListener.Get(cell).onClick = OnSelectSmallClick;
                                        UITextureEx texture = cell.GetComponent<UITextureEx>();
                                        texture.mainTexture = kv.Value.tex2D;
                                        m_TexEx.Add(texture);

                                        //中间较大的缩略，因为有边框
                                        GameObject cellBig = NGUITools.AddChild(m_TexGrid.gameObject, m_CellTex);
                                        cellBig.SetActive(true);
                                        cellBig.name = cell.name;
                                        UITextureEx texture1 = cellBig.GetComponent<UITextureEx>();
                                        texture1.mainTexture = kv.Value.tex2D;
                                        m_TexBigEx.Add(texture1);
                                    }
                                }
                                else
                                {
                                    m_GoToBtn.SetActive(false);
                                    m_BlueBtnURL.SetActive(false);
                                }
                                                           
                                // The grids are repositioned after all cells are added, so the
                                // centering calls that follow see the cells in their final places.
                                m_Grid.Reposition();
                                m_TexGrid.Reposition();

                                // Centers the first large picture right away: with the selected
                                // index still -1, the next index is 0.
                                OnAutoChangeTexture();
                            }
                            // The timer starts even when no cells exist; its callback then finds
                            // no thumbnails and does nothing further.
                            BeginTimer();
                        }                      
                    }
                );
            });
        }

        /// <summary>
        /// Hide and Show only toggle the root and the timer; the built cells and the selection
        /// stay, so Show restarts rotation from the current banner.
        /// </summary>
        public void Hide()
        {
            if (m_IsShow)
            {
                m_IsShow = false;
                m_Root.SetActive(false);
                StopTimer();
            }
        }

        public void Show()
        {
            if (!m_IsShow)
            {
                m_IsShow = true;
                m_Root.SetActive(true);
                BeginTimer();
            }
        }

        /// <summary>
        /// Drops this window's references to the cell lists and cancels rotation, so no timer
        /// callback runs while the window is hidden.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            m_Select = null;
            m_TexEx = null;
            m_TexBigEx = null;
            StopTimer();
        }

        /// <summary>
        /// Clicking a thumbnail only centers the matching large picture; the onCenter callback that
        /// follows updates the selection.
        /// </summary>
        private void OnSelectSmallClick(GameObject go)
        {
            // The index is the clicked cell's position in the thumbnail list.
            int index = 0;
            if (m_TexBigEx != null)
            {
                index = m_TexEx.FindIndex(t => t.gameObject == go);
                if (index >= 0)
                {
                    m_TexCenterOnChild.CenterOn(m_TexBigEx[index].cachedTransform);
                }
            }
        }
        
        //下方缩略条目被选中
        private void OnSelectClick(GameObject go)
        {
            // The config is looked up by the banner ID held in the cell name.
            Item_t_newsflash config = Config_t_newsflash.Singleton.GetConfig(uint.Parse(go.name));
            // Stores the ID for the go and URL buttons and shows each button only if the config
            // supports it. It then sizes the title sprite to the label plus 100; for example, a
            // 240-wide label gives a 340-wide sprite.
            m_NewFlashID = config.f_NewsflashID;
            bool showBlueBtnGo = config.f_Link != 0;
            m_GoToBtn.gameObject.SetActive(showBlueBtnGo);
            m_BlueBtnURL.gameObject.SetActive(!string.IsNullOrEmpty(config.f_Webpage));
            m_LblSelect.text = config.f_AdvertisingText;
            m_TitleSprite.width = 100 + m_LblSelect.width;

            // m_SelectIndex must already hold the new index set by OnTexCenter: the selected
            // thumbnail is drawn at full scale, the others at 0.8, and only its marker is shown.
            for (int i = 0, imax = m_TexEx.Count; i < imax; i++)
            {
                m_TexEx[i].transform.localScale = (m_SelectIndex == i) ? Vector3.one : Vector3.one * (0.8f);
            }

            for (int i = 0, imax = m_Select.Count; i < imax; i++)
            {
                m_Select[i].SetActive(m_SelectIndex == i);
            }
        }

        /// <summary>
        /// Removes the pending timer from the manager and forgets it; with no timer pending it does
        /// nothing.
        /// </summary>
        private void StopTimer()
        {
            if (autoTimer != null)
            {
                TimerManager.Remove(autoTimer);
                autoTimer = null;
            }
        }
        
        /// <summary>
        /// Cancels any pending timer first so a restart never leaves two running, then schedules
        /// OnAutoChangeTexture three seconds ahead.
        /// </summary>
        private void BeginTimer()
        {
            StopTimer();
            autoTimer = TimerManager.AddTimerReturn(3f, OnAutoChangeTexture);
        }

        private void OnViewDragStarted()
        {
            StopTimer();
        }

        private void OnAutoChangeTexture()
        {
            // The timer has fired, so the field is cleared before the centering below reaches
            // OnTexCenter, which schedules the next timer.
            autoTimer = null;
            if (m_TexEx == null || m_TexEx.Count == 0)
            {
                return;
            }
            // Wraps to the first picture after the last. With 3 banners and index 2, next is 3,
            // which equals the count and becomes 0; from -1, next is 0.
            int nextid = m_SelectIndex + 1;
            if (nextid == m_TexEx.Count)
            {
                nextid = 0;
            }
            m_TexCenterOnChild.CenterOn(m_TexBigEx[nextid].cachedTransform);
        }

        private void OnTexCenter(GameObject go)
        {
            m_SelectIndex = 0;
            // If the cell is not in the large list, the index is -1 and nothing else changes.
            m_SelectIndex = m_TexBigEx.FindIndex(t => t.gameObject == go);
            if (m_SelectIndex >= 0)
            {
                // Aligns the thumbnail strip with the large strip, then refreshes the selection
                // and restarts the three-second countdown.
                m_CenterOnChild.CenterOn(m_TexEx[m_SelectIndex].cachedTransform);
                OnSelectClick(m_TexEx[m_SelectIndex].gameObject);
                BeginTimer();
            }
        }

        private void OnCloseClick(GameObject go)
        {
            // Closes the window, then unloads all assets of the billboard package and has Unity
            // unload unused assets.
            Close();
            UYooAsset.YooAssetLoadAot.Single.UnloadAllAssets(UYooAsset.PackageType.Billboard);
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Close runs after FunJump even when FunJump returns early because a feature is locked or
        /// a tip was shown.
        /// </summary>
        private void OnClickGoToJump(GameObject go)
        {
            Item_t_newsflash config = Config_t_newsflash.Singleton.GetConfig(m_NewFlashID);
            if (config != null)
            {
                FunJump(config);
            }
            Close();
        }
        
        // 打开外连URL
        public void OnOpenURL(GameObject go)
        {
            // Looks the config up again by the stored ID and does nothing when no config matches
            // it.
            Item_t_newsflash config = Config_t_newsflash.Singleton.GetConfig(m_NewFlashID);
            if (config != null)
            {
                DraritoSDKManager.Singleton.OpenURL(config.f_Webpage);
            }
        }

        /// <summary>
        /// Chooses a destination by f_Link; a value with no branch opens nothing.
        /// </summary>
        private void FunJump(Item_t_newsflash config)
        {
            //跳转界面   1.礼包商城、2.许愿池、3.分解台、4.灵兽蛋、5.监听ui_activity_camp界面、6.杂货铺、7.vip界面、8.签到界面、9.盲盒界面、10祈福
            if (config.f_Link == 1)
            {
                UI_Mall_Gift_BagWnd.CreateView(MallFilter_CountryType1.Min, null, UIFlag.ui_newflash_billboard);
            }
            else if (config.f_Link == 2)
            {
                //许愿池
                if (NoviceGuide.ListeningWishingWell)
                {
                    // While the novice guide is listening for the wishing well, links 2 and 3 both
                    // use skip 12 with this window passed twice; otherwise this window is hidden
                    // first and skip 14 or 15 is used.
                    CommonFunJump.Singleton.FunWndSkip(12, UIFlag.ui_newflash_billboard, UIFlag.ui_newflash_billboard);
                }
                else
                {
                    // Hides the registered instance through Hide, which keeps its built cells for
                    // a later Show.
                    UIWndBase wnd = UIManager.GetUIWnd(UIFlag.ui_newflash_billboard);
                    if (wnd != null)
                    {
                        (wnd as UI_NewFlashBillboardWnd).Hide();
                    }
                    CommonFunJump.Singleton.FunWndSkip(14, UIFlag.ui_newflash_billboard);
                }
            }
            else if (config.f_Link == 3)
            {
                //分解台
                if (NoviceGuide.ListeningWishingWell)
                {
                    CommonFunJump.Singleton.FunWndSkip(12, UIFlag.ui_newflash_billboard, UIFlag.ui_newflash_billboard);
                }
                else
                {
                    UIWndBase wnd = UIManager.GetUIWnd(UIFlag.ui_newflash_billboard);
                    if (wnd != null)
                    {
                        (wnd as UI_NewFlashBillboardWnd).Hide();
                    }
                    CommonFunJump.Singleton.FunWndSkip(15, UIFlag.ui_newflash_billboard);
                }
            }
            else if (config.f_Link == 4)
            {
                //灵兽
                if (!FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.Spirit))
                {
                    // A locked feature only shows its lock tip; no window opens.
                    FuncOpenManager.Singleton.PopLockTips(eFuncOpenKey.Spirit);
                    return;
                }
                UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_hatch_eggs, UIFlag.ui_newflash_billboard, false, (int)config.f_SpiritType);
            }
            else if (config.f_Link == 5)
            {
                //活动ui
                if (!FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.Activity))
                {
                    FuncOpenManager.Singleton.PopLockTips(eFuncOpenKey.Activity);
                    return;
                }
                // The activity opens only when Lua is enabled and the UI_ActivityWnd table exposes
                // Show; in every other case the unopened-system tip appears.
                bool isRight = false;
                if (GameDefine.IsOpenLua)
                {
                    XLua.LuaTable luatable = XLuaManager.Singleton.GetLuaTable("UI_ActivityWnd");
                    if (luatable != null &&  luatable.Get<Action>("Show") != null)
                    {
                      LuaHelper.OpenActivity((int)config.f_ActivityID);
                        isRight = true;
                    }
                }
                if (!isRight)
                {
                    //策划没有功能档期要求未开放ui活动界面
                    UIMessageMgr.ShowSystemUnopenedMsgTip();
                    return;
                }
            }
            else if (config.f_Link == 6)
            {
                //杂货铺
                if (CSingleton<ClientBaby>.Singleton.Babies.Count >= 1)
                {
                    // Reached only with at least one baby; a player marked single gets the single
                    // tip, and otherwise the babies' stages are checked.
                    if (CSingleton<ClientCouple>.Singleton.Single == false)
                    {
                        //判断是否有儿童
                        BabyInfo.Stage stage = BabyInfo.Stage.Baby;

                        // The stage starts as Baby and becomes Child as soon as any baby is in the
                        // Child stage; the loop stops at the first such baby.
                        for (int i = 0, imax = CSingleton<ClientBaby>.Singleton.Babies.Count; i < imax; i++)
                        {
                            if (CSingleton<ClientBaby>.Singleton.Babies[i].EnumStage == BabyInfo.Stage.Child)
                            {
                                stage = BabyInfo.Stage.Child;
                                break;
                            }
                        }

                        if (stage != BabyInfo.Stage.Baby)
                        {
                            //打开道具商城红色2级标签的界面
                            MallExtend mallExtend = new MallExtend();
                            mallExtend.itemId = config.f_ChooseID;
                            // The mall extension carries f_ChooseID as the item to open the shop
                            // on.
                            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_baby_mall, UIFlag.ui_newflash_billboard, false, mallExtend,
                                UIFlag.ui_newflash_billboard);
                        }
                        else
                        {
                            UIMessageMgr.ShowMessageTips(Localization.Get("您的宝宝还未成长为儿童，无法使用宝宝的杂货铺"));
                        }
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("您是单身，无法使用宝宝的杂货铺"));
                    }
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("您还未拥有宝宝，无法使用宝宝的杂货铺"));
                }
            }
            else if (config.f_Link == 7)
            {
                //vip界面
                CSingleton<ClientVIP>.Singleton.OpenChargeWnd();
            }
            else if (config.f_Link == 8)
            {
                //签到界面
                UIManager.ShowUISync(UIFlag.ui_checkin);
            }
            else if (config.f_Link == 9)
            {
                //盲盒界面
                UIManager.ShowUISync(UIFlag.ui_blind_box, UIFlag.ui_blind_box, UIFlag.ui_newflash_billboard,false,null);
            }
            else if (config.f_Link == 10)
            {
                //祈福界面
                if (CSingleton<ClientActivity>.Singleton.IsOpenPray)
                {
	                // When prayer is not open, link 10 opens nothing, and the window still closes
	                // afterwards in OnClickGoToJump.
	                UIManager.ShowUISync(UIFlag.ui_activity_pray);
                }
            }
        }
    }
}
