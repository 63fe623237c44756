/*
 * Runs the mall's rotating banner strip and routes banner clicks to other features. Show hides the
 * strip, waits for the billboard images to download and the mall folder to initialise, then on
 * first use builds one texture and one dot per billboard whose time window contains the server
 * time. A timer advances the centred banner; centring through UICenterOnChild checks the matching
 * dot and restarts the timer, and any drag stops it. Clicking a banner reads its billboard ID back
 * from the object name, and FunJump opens the linked window according to f_Link.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using JallaRa;
using JallaRa.Network.Utility;
using JallaRa.Network;
using XLua;
using Common;
using ClientData;
namespace Modules.UI
{
    public class UI_Mall_Hot : MonoBehaviour
    {
        [SerializeField] private UIScrollView scrollView;
        [SerializeField] private UICenterOnChild centerOnChild;
        [SerializeField] private GameObject root;
        [SerializeField] private UITexture prefabTx;
        [SerializeField] private UICheckBox prefabCheckBox;
        [SerializeField] private UICenterGrid pointGrid;
        [SerializeField] private UI_MallWnd mallWnd;
        /// <summary>
        /// Banners in creation order; an index here is nowIndex and matches the dot at the same
        /// position in pointList.
        /// </summary>
        private List<UITexture> texList = new List<UITexture>();
        private List<UICheckBox> pointList = new List<UICheckBox>();

        private bool isShow = false;
        /// <summary>
        /// Banners are built only once per component and survive Hide; isShow only tracks
        /// visibility and guards the timer start.
        /// </summary>
        private bool isInit = false;

        private void Start()
        {
            centerOnChild.onCenter = OnCenter;
            // Dragging stops auto-advance; OnDestroy removes this handler.
            scrollView.onDragStarted += OnViewDragStarted;
        }
        private int nowIndex = 0;
        /// <summary>
        /// The strip stays hidden until both the download and folder callbacks finish; the banners
        /// and timer are set up there only if isShow was still false.
        /// </summary>
        public void Show()
        {
            root.SetActive(false);
            pointGrid.transform.parent.gameObject.SetActive(false);
            CSingleton<ClientNotice>.Singleton.DownloadNoticeBillboardImage(1, (bool needDownd) =>
            {
                CSingleton<ClientNotice>.Singleton.InitFolderMall(needDownd, () =>
                {
                    root.SetActive(true);
                    pointGrid.transform.parent.gameObject.SetActive(true);
                    if (!isShow)
                    {
                        isShow = true;
                        if (!isInit)
                        {
                            isInit = true;
                            Dictionary<uint, Item_t_mall_billboard> dic = Config_t_mall_billboard.Singleton.configDic;
                            DateTime dt = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
                            foreach (var item in dic)
                            {
                                // A billboard with an UpTime is shown from that time until just
                                // before its DownTime, if any: with UpTime 10:00 and DownTime
                                // 12:00, a server time of 12:00 is excluded. A billboard with no
                                // UpTime is shown whatever its DownTime.
                                if (!string.IsNullOrEmpty(item.Value.f_UpTime))
                                {
                                    DateTime upTime = DateTime.Parse(item.Value.f_UpTime);
                                    if (dt < upTime)
                                    {
                                        continue;
                                    }
                                    if (!string.IsNullOrEmpty(item.Value.f_DownTime))
                                    {
                                        DateTime downTime = DateTime.Parse(item.Value.f_DownTime);
                                        if (dt >= downTime)
                                        {
                                            continue;
                                        }
                                    }
                                }

                                GameObject go = NGUITools.AddChild(centerOnChild.gameObject, prefabTx.cachedGameObject);
                                go.SetActive(true);
                                // The object name carries the billboard ID, which
                                // OnClickTextureJump reads back.
                                go.name = item.Value.f_BillboardID.ToString();
                                UITexture tex = go.GetComponent<UITexture>();
                                tex.mainTexture = item.Value.tex2D;
                                texList.Add(tex);
                                UIEventListener.Get(go).onClick = OnClickTextureJump;

                                // Each banner gets one dot in pointGrid, created in the same order
                                // as texList.
                                GameObject go2 = NGUITools.AddChild(pointGrid.cachedGameObject, prefabCheckBox.gameObject);
                                go2.SetActive(true);
                            }
                            centerOnChild.GetComponent<UIGrid>().Reposition();
                            pointGrid.Reposition();
                            pointGrid.enabled = false;
                            Transform trans = pointGrid.transform;
                            for (int i = 0, imax = trans.childCount; i < imax; i++)
                            {
                                Transform child = trans.GetChild(i);
                                if (child)
                                {
                                    // Inactive children are not treated as dots; the child at
                                    // index 0 starts checked and all others unchecked.
                                    if (child.gameObject.activeSelf)
                                    {
                                        UICheckBox check = child.GetComponent<UICheckBox>();
                                        pointList.Add(check);
                                        if (i == 0)
                                        {
                                            check.startsActive = true;
                                        }
                                        else
                                        {
                                            check.startsActive = false;
                                        }
                                    }
                                }
                            }
                        }
                        // The timer starts on each change to shown, whether or not the banners
                        // were just built.
                        BeginTimer();
                    }
                });
            });
        }

        /// <summary>
        /// 隐藏界面
        /// </summary>
        public void Hide()
        {
            // The built banners are kept; only the strip and dots are hidden and the timer
            // stopped.
            if (isShow)
            {
                isShow = false;
                root.SetActive(false);
                pointGrid.transform.parent.gameObject.SetActive(false);
                StopTimer();
            }
        }

        /// <summary>
        /// Fired when a banner settles in the centre, whether by dragging or by
        /// OnAutoChangeTexture.
        /// </summary>
        private void OnCenter(GameObject go)
        {
            nowIndex = 0;
            // The index is the banner's position in texList, which matches the dot order.
            nowIndex = texList.IndexOf(go.GetComponent<UITexture>());
            // An object not in texList gives -1 and leaves the dots and timer alone; otherwise the
            // dot is checked and the countdown restarts, so auto-advance resumes after a drag ends
            // on a banner.
            if (nowIndex >= 0)
            {
                if (nowIndex < pointList.Count)
                {
                    pointList[nowIndex].Set(true, false);
                }
                BeginTimer();
            }
        }



        /// <summary>
        /// The drag handler is removed and any pending timer cancelled so nothing calls back into a
        /// destroyed component.
        /// </summary>
        private void OnDestroy()
        {
            scrollView.onDragStarted -= OnViewDragStarted;
            StopTimer();
        }

        #region 计时自动切换
        private Common.Timer autoTimer;
        private void StopTimer()
        {
            if (autoTimer != null)
            {
                TimerManager.Remove(autoTimer);
                autoTimer = null;
            }
        }
        /// <summary>
        /// Any pending timer is cancelled first, so at most one countdown exists; the delay is 3 in
        /// TimerManager's units.
        /// </summary>
        private void BeginTimer()
        {
            StopTimer();
            autoTimer = TimerManager.AddTimerReturn(3, OnAutoChangeTexture);
        }

        private void OnAutoChangeTexture()
        {
            if (texList.Count > 0)
            {

                // The fired timer is forgotten here; the OnCenter raised by the CenterOn below
                // starts the next one.
                autoTimer = null;
                int nextIndex = nowIndex + 1;
                // Wraps after the last banner: with 4 banners, index 3 advances to 0.
                if (nextIndex == texList.Count)
                {
                    nextIndex = 0;
                }
                centerOnChild.CenterOn(texList[nextIndex].cachedTransform);

            }
        }

        private void OnViewDragStarted()
        {
            StopTimer();
        }
        #endregion

        #region 打开功能
        private void OnClickTextureJump(GameObject go)
        {
            int index = 0;
            // Names that don't parse as an integer are ignored.
            if (int.TryParse(go.name, out index))
            {
                FunJump(index);
            }
        }

        private void FunJump(int index)
        {
            // The ID must lie between 0 and configDic.Count - 1; f_Link values 1 to 10 each open
            // one destination and any other value does nothing.
            if (index >= 0 && index < Config_t_mall_billboard.Singleton.configDic.Count)
            {
                Item_t_mall_billboard config = Config_t_mall_billboard.Singleton.GetConfig((uint)index);
                if (config.f_Link == 1)//新上架
                {
                    UI_Mall_Gift_BagWnd.CreateView(ClientData.MallFilter_CountryType1.Min, null, UIFlag.ui_mall);
                }
                else if (config.f_Link == 2)//成为女主角
                {
                    // Links 2 and 3 share one jump while NoviceGuide.ListeningWishingWell is set
                    // and use different jumps otherwise.
                    if (NoviceGuide.ListeningWishingWell)
                    {
                        CommonFunJump.Singleton.FunWndSkip(12, UIFlag.ui_mall, UIFlag.ui_mall);
                    }
                    else
                    {
                        CommonFunJump.Singleton.FunWndSkip(14, UIFlag.ui_mall, UIFlag.ui_mall);
                    }
                }
                else if (config.f_Link == 3)//超级女主角
                {
                    if (NoviceGuide.ListeningWishingWell)
                    {
                        CommonFunJump.Singleton.FunWndSkip(12, UIFlag.ui_mall, UIFlag.ui_mall);
                    }
                    else
                    {
                        CommonFunJump.Singleton.FunWndSkip(15, UIFlag.ui_mall, UIFlag.ui_mall);
                    }
                }
                else if (config.f_Link == 4)//精灵蛋商店
                {
                    // A locked feature shows its lock tips and opens nothing.
                    if (!FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.Spirit))
                    {
                        FuncOpenManager.Singleton.PopLockTips(eFuncOpenKey.Spirit);
                        return;
                    }
                    UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_hatch_eggs, UIFlag.ui_mall, false, (int)config.f_SpiritType, UIFlag.ui_mall);
                }
                else if (config.f_Link == 5)//活动
                {
                    if (!FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.Activity))
                    {
                        FuncOpenManager.Singleton.PopLockTips(eFuncOpenKey.Activity);
                        return;
                    }
                    // The mall is closed first; the activity window is then opened through the Lua
                    // table's Show function only when Lua is enabled, otherwise the mall just
                    // closes.
                    UIManager.HideUIWnd(UIFlag.ui_mall);
                    if (GameDefine.IsOpenLua)
                    {
                        LuaTable table = XLuaManager.Singleton.GetLuaTable("UI_ActivityWnd");
                        if (table != null)
                        {
                            Action act = table.Get<Action>("Show");
                            if (act != null)
                            {
                                act();
                            }
                        }
                    }
                }
                else if (config.f_Link == 6)//宝宝杂货铺
                {
                    // The baby shop needs at least one baby, a partner and at least one baby at
                    // the Child stage; each failed condition shows its own tip.
                    if (CSingleton<ClientBaby>.Singleton.Babies.Count >= 1)
                    {
                        if (!CSingleton<ClientCouple>.Singleton.Single)
                        {
                            JallaRa.BabyInfo.Stage stage = JallaRa.BabyInfo.Stage.Baby;
                            int count = CSingleton<ClientBaby>.Singleton.Babies.Count;
                            for (int i = 0; i < count; ++i)
                            {
                                if (CSingleton<ClientBaby>.Singleton.Babies[i].EnumStage == JallaRa.BabyInfo.Stage.Child)
                                {
                                    stage = JallaRa.BabyInfo.Stage.Child;
                                    break;
                                }
                            }
                            if (stage != JallaRa.BabyInfo.Stage.Baby)
                            {
                                MallExtend extend = new MallExtend();
                                extend.itemId = config.f_ChooseID;
                                UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_baby_mall, UIFlag.ui_mall, false, extend, UIFlag.ui_newflash_billboard);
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
                else if (config.f_Link == 7)//VIP充值
                {
                    CSingleton<ClientVIP>.Singleton.OpenChargeWnd();
                }
                else if (config.f_Link == 8)//签到
                {
                    UIManager.ShowUISync(UIFlag.ui_checkin, null);
                }
                else if (config.f_Link == 9)//盲盒
                {
                    UIManager.ShowUISync(UIFlag.ui_blind_box, UIFlag.ui_blind_box, UIFlag.ui_mall, false, null, UIFlag.none);
                }
                else if (config.f_Link == 10)//祈福
                {
                    // When prayer is not open, the click does nothing.
                    if (CSingleton<ClientActivity>.Singleton.IsOpenPray)
                    {
                        UIManager.ShowUISync(UIFlag.ui_activity_pray, UIFlag.ui_activity_pray, UIFlag.ui_mall, false, null, UIFlag.ui_mall);
                    }
                }
            }
        }




        #endregion



    }
}
