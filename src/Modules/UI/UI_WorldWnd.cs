/*
 * Drives the main world-map HUD: the player's name, level, experience bar, VIP level, head photo
 * and frame, current server line, and a row of entry buttons such as month card, gift, aquarium,
 * master, shop, easter eggs and family. RegisterMessage subscribes to Messenger broadcasts and
 * singleton events that refresh those widgets, RemoveMessage takes subscriptions back off and
 * drops the red-point keys, OnShowWnd fills everything in, and OnHideWnd releases loaded textures
 * and effects. Six buttons get red points keyed by the string form of an object's GetHashCode, so
 * GetLittleRedPoint, the Show calls and RemoveMessage must hash the same objects. Update runs a
 * five-second timer that pops a hint for a random unfinished quest while in the world map, and an
 * idle timer that centres the theatre and plays a ground effect for low-level players. The static
 * NEEDOPENUI and NEEDCREATEROOMTYPE hold a pending destination that OnLoadWorldUIComplete consumes
 * and then resets.
 */
#region Using Directives

using Analysis;
using ClientData;
using Common;
using Common.Messenger;
using Modules;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UIAnimation;
using UnityEngine;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

#endregion Using Directives

namespace Modules.UI
{
	/// <summary>
	/// World HUD window. It implements ILittleRedPointable so that, once OnShowWnd calls
	/// LittleRedPointManager.Register(this), the manager can ask it for badge anchors through
	/// GetLittleRedPoint.
	/// </summary>
	public sealed class UI_WorldWnd : UIWndBase, ILittleRedPointable
    {
        /// <summary>
        /// Yields six badge descriptions. Each one pairs a function-open key, the widget that hosts
        /// the badge, an offset, and a key string. For bag and mission, the key is the hash of the
        /// controller's red-point parent widget. For the other four, it is the hash of the button
        /// GameObject, while the host is a component on that GameObject. The same expressions are
        /// rebuilt in the Show calls and in RemoveMessage, so changing the hashed object in one
        /// place breaks the link with the others.
        /// </summary>
        System.Collections.Generic.IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {
            // Bag badge; its key matches the one OnBagGet shows and hides.
            yield return new LittleRedPoint(eFuncOpenKey.Bag,
                   m_BRBtnCtrl.RedPointParent_Bag,
                   new Vector3(18, 20f),
                   m_BRBtnCtrl.RedPointParent_Bag.GetHashCode().ToString());
            // Mission badge; its key matches the one OnTaskGet drives.
            yield return new LittleRedPoint(eFuncOpenKey.Task, 
                    m_BRBtnCtrl.RedPointParent_Mission, 
                    new Vector3(18f, 20f), 
                    m_BRBtnCtrl.RedPointParent_Mission.GetHashCode().ToString());
            // Month-card badge. It is hosted on the button's UIWidget but keyed by the button
            // GameObject, which is the same key OnVIPCardChange uses.
            yield return new LittleRedPoint(eFuncOpenKey.Recharge,
                    m_BtnOpenMonthCard.GetComponent<UIWidget>(), 
                    new Vector3(26f, 26f),
                    m_BtnOpenMonthCard.GetHashCode().ToString());
            // Aquarium badge, driven by OnFishChange through the aquarium GameObject's hash.
            yield return new LittleRedPoint(eFuncOpenKey.None,
                    m_BtnAquarium.GetComponent<UISprite>(),
                    new Vector3(26f, 26f),
                    m_BtnAquarium.GetHashCode().ToString());
            // Master badge, driven by RefreshMasterRedPoint through the master GameObject's hash.
            yield return new LittleRedPoint(eFuncOpenKey.None,
                   m_BtnMaster.GetComponent<UISprite>(),
                   new Vector3(26f, 26f),
                   m_BtnMaster.GetHashCode().ToString());
            // Gift badge. It is hosted on a UITexture rather than a sprite and is driven by
            // RefreshGift.
            yield return new LittleRedPoint(eFuncOpenKey.None,
                   m_BtnGift.GetComponent<UITexture>(),
                   new Vector3(26f, 26f),
                   m_BtnGift.GetHashCode().ToString());
        }
        #region Member
        /// <summary>
        /// 个人信息
        /// </summary>
        [SerializeField]
        private GameObject m_BtnPersonalInfo = null;
        /// <summary>
        /// 切换线路
        /// </summary>
        [SerializeField]
        private GameObject m_BtnChangeLine = null;
        /// <summary>
        /// VIP
        /// </summary>
        [SerializeField]
        private GameObject m_BtnOpenVIP = null;
        /// <summary>
        /// 月卡
        /// </summary>
        [SerializeField]
        private GameObject m_BtnOpenMonthCard = null;
        /// <summary>
        /// 礼包
        /// </summary>
        [SerializeField]
        private GameObject m_BtnGift = null;
        /// <summary>
        /// 时装商城
        /// </summary>
        [SerializeField]
        private GameObject m_BtnShop = null;
        /// <summary>
        /// 彩蛋
        /// </summary>
        [SerializeField]
        private GameObject m_BtnEasterEggs = null;
        /// <summary>
        /// Icon slot that ShowWorldEasterEggs fills with the current easter-egg item's icon every
        /// ten seconds.
        /// </summary>
        [SerializeField]
        private UITextureEx m_iconEggs = null;
        /// <summary>
        /// Label that ShowWorldEasterEggs fills with the current easter-egg item's name.
        /// </summary>
        [SerializeField]
        private UILabel m_lblEggs = null;
        /// <summary>
        /// 背包人物任务按钮控制
        /// </summary>
        [SerializeField]
        private UI_WorldBRBtn_Ctrl m_BRBtnCtrl = null;
        /// <summary>
        /// 现在的线 
        /// </summary>
        [SerializeField]
        private UILabel m_labelCurrentLine = null;
        /// <summary>
        /// 任务提示
        /// </summary>
        [SerializeField]
        private GameObject m_TaskTips = null;
        /// <summary>
        /// 任务提示内容
        /// </summary>
        [SerializeField]
        private UILabel m_TaskTipsLabel = null;
        /// <summary>
        /// 任务提示关闭按钮
        /// </summary>
        [SerializeField]
        private GameObject m_BtnTaskTipsClose = null;
        /// <summary>
        /// 任务提示打开按钮
        /// </summary>
        [SerializeField]
        private GameObject m_BtnTaskTipsWindOpen = null;

        /// <summary>
        /// 锁lv
        /// </summary>
        [SerializeField]
        private UILabel m_LblLockLv = null;
        /// <summary>
        /// 锁 内容？
        /// </summary>
        [SerializeField]
        private UILabel m_LblLockName = null;
        /// <summary>
        /// 显示全部
        /// </summary>
        [SerializeField]
        private GameObject m_ShowLockAll = null;
        /// <summary>
        /// 显示部分
        /// </summary>
        [SerializeField]
        private GameObject m_ShowLockLv = null;

        /// <summary>
        /// Receives the "worldmapmask" texture that SetWorldMapMask loads once per show.
        /// </summary>
        [SerializeField]
        private UITexture m_Tex_WorldMapMask = null;
        /// <summary>
        /// 名字
        /// </summary>
        [SerializeField]
        private UILabel m_Label_Name = null;
        /// <summary>
        /// 等级
        /// </summary>
        [SerializeField]
        private UILabel m_Label_Level = null;
        /// <summary>
        /// vip lv
        /// </summary>
        [SerializeField]
        private UILabel m_Label_Vip = null;
        /// <summary>
        /// vip lv
        /// </summary>
        [SerializeField]
        private UILabel m_Label_VipLevel = null;

        /// <summary>
        /// VIP level button. Its click opens the VIP privilege page. It is registered with
        /// FuncOpenManager under the Recharge key and is shown only when the recharge function
        /// switch is open.
        /// </summary>
        [SerializeField]
        private GameObject m_VipLevelBtn = null;
        /// <summary>
        /// 进度条
        /// </summary>
        [SerializeField]
        private UISprite m_Sp_Exp = null;
        /// <summary>
        /// 头像
        /// </summary>
        [SerializeField]
        private UITexture m_TxIcon = null;

        /// <summary>
        /// Head frame texture. SetHeadFrame assigns the static frame image here, and it is also the
        /// target of the dynamic frame effect started in RefreshHeadFrame.
        /// </summary>
        [SerializeField]
        private UITexture m_PlayerHeadFrame = null;
        /// <summary>
        /// Business street button. It is hidden in InitWndOnAwake; that feature's open state is
        /// reported by the CheckIsClose broadcast instead.
        /// </summary>
        [SerializeField]
        private GameObject m_BtnBusinessStreet = null;
        /// <summary>
        /// Aquarium entry. Its click opens ui_aquarium, and its badge is driven by OnFishChange.
        /// </summary>
        [SerializeField]
        private GameObject m_BtnAquarium = null;
        /// <summary>
        /// Family entry. Its click opens the family window for the local player's own role ID.
        /// </summary>
        [SerializeField]
        private GameObject m_SpriteFamily = null;
        /// <summary>
        /// Egg-welfare badge object. It is toggled directly by the Str_CheckEggWelfareRedPointState
        /// broadcast rather than through LittleRedPointManager.
        /// </summary>
        [SerializeField]
        private GameObject icon_EggWelfare_RedPoint=null;
        /// <summary>
        /// Master entry. Its visibility follows the master function switch in CheckMasterInfo.
        /// </summary>
        [SerializeField]
        private GameObject m_BtnMaster = null;

        /// <summary>
        /// Head-icon asset handle. ClearTxIcon destroys it and clears the head texture, but only
        /// when this handle is set.
        /// </summary>
        private MainImageAssetItem m_IconElem = null;

        /// <summary>
        /// Pending destination, set through SetNeedOpenUI before a scene change
        /// (CreateRoomSucHandle does this for idol rooms). It is read once by
        /// OnLoadWorldUIComplete, which then resets it to none.
        /// </summary>
        public static UIFlag NEEDOPENUI = UIFlag.none;

        /// <summary>
        /// 显示需要打开的界面
        /// </summary>
        /// <param name="uiFlag"></param>
        public static void SetNeedOpenUI(UIFlag uiFlag)
        {
            NEEDOPENUI = uiFlag;
        }

        /// <summary>
        /// Pending room type. It is reset to Unknown together with NEEDOPENUI at the end of
        /// OnLoadWorldUIComplete.
        /// </summary>
        public static CreateRoomType NEEDCREATEROOMTYPE = CreateRoomType.Unknown;

        public static void SetNeedCreateRoomType(CreateRoomType type)
        {
            NEEDCREATEROOMTYPE = type;
        }

        /// <summary>
        /// 今日是否是第一次打开任务提示
        /// </summary>
        bool m_TodayTaskTipsIsOpen = false;
        /// <summary>
        /// 任务提示时间
        /// </summary>
        float m_TaskTipsLeftTimes = 0.0f;
        /// <summary>
        /// 是否显示任务提示
        /// </summary>
        bool m_ShowTaskTips = false;
        /// <summary>
        /// 随机任务的任务ID
        /// </summary>
        uint m_TaskId = 0;
        /// <summary>
        /// 随机任务的内容
        /// </summary>
        string m_TaskContent;

        /// <summary>
        /// Level ceiling for the theatre guide, parsed from system config entry 218 on each show.
        /// The guide fires only while the role's level is strictly below this value.
        /// </summary>
        int triggerShowLevel = 0;
        /// <summary>
        /// Seconds of continuous idle time the theatre guide needs, parsed from system config entry
        /// 217. It is compared against triggerShowMarkTime.
        /// </summary>
        int triggerShowTime = 0;
        /// <summary>
        /// Latch for the theatre guide. Once CheckGuideShow sets it, the guide conditions stop
        /// being met; nothing in this class sets it back to false.
        /// </summary>
        bool triggerShowIng = false;
        #endregion
        /// <summary>
        /// Tells the UIWndBase machinery that this window is ui_world.
        /// </summary>
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_world;
        }
        /// <summary>
        /// Mirrors the root active state onto three companion windows (world chat control,
        /// up-button bar, simple task), so they appear and disappear with the HUD. Any companion
        /// that UIManager does not currently hold is skipped.
        /// </summary>
        public override void SetActiveByRoot(bool state)
        {
            base.SetActiveByRoot(state);
            UIWndBase wItem = UIManager.GetUIWnd(UIFlag.ui_world_chat_ctrl);
            if (wItem != null)
            {
                wItem.SetActiveByRoot(state);
            }
            wItem = UIManager.GetUIWnd(UIFlag.ui_world_up_button);
            if (wItem != null)
            {
                wItem.SetActiveByRoot(state);
            }
            wItem = UIManager.GetUIWnd(UIFlag.ui_world_simp_task);
            if (wItem != null)
            {
                wItem.SetActiveByRoot(state);
            }
        }
        /// <summary>
        /// One-time wiring: click handlers, the button controller and safe-area anchors. The VIP
        /// click is bound to m_VipLevelBtn; m_BtnOpenVIP gets no handler and is hidden in
        /// OnShowWnd.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();           

            UIEventListener.Get(m_BtnPersonalInfo).onClick = ClickOpenPersonalInfo;
            UIEventListener.Get(m_BtnChangeLine).onClick = ClickOpenChangeLine;
            
            UIEventListener.Get(m_VipLevelBtn).onClick = ClickOpenVIP;
            UIEventListener.Get(m_BtnOpenMonthCard).onClick = ClickOpenMonthCard;
            UIEventListener.Get(m_BtnGift).onClick = ClickOpenGift;
            UIEventListener.Get(m_BtnTaskTipsClose).onClick = ClickBtnCloseTaskTips;
            UIEventListener.Get(m_BtnTaskTipsWindOpen).onClick = ClickBtnTaskTips;
            UIEventListener.Get(m_BtnAquarium).onClick = OnClickAquarium;
            UIEventListener.Get(m_SpriteFamily).onClick = OnClickFamily;
           
            UIEventListener.Get(m_BtnShop).onClick = OnClickShop;
            UIEventListener.Get(m_BtnEasterEggs).onClick = OnClickEasterEggs;

            // The bottom-right controller receives this window before OnShowWnd calls its
            // ResetOnShow and OpenBRBtn.
            m_BRBtnCtrl.InitOnAwake(this);
            // Queues a statistics report, then opens the master info window if the player already
            // has a master, or the master window if not.
            UIEventListener.Get(m_BtnMaster).onClick = (GameObject go) =>
            {
                WebQueue.Singleton.Add("18000", WebQueue.SendType.Statistic);
                if (ClientMaster.Singleton.HasMaster)
                {
                    UI_MasterInfoWnd.CreateUI();
                }
                else
                {
                    UI_MasterWnd.CreateUI();
                }
            };

            // Left-edge anchors get the left safe-area inset and right-edge anchors the right one.
            // These paths must match the prefab hierarchy, because transform.Find returns null for
            // a missing child.
            SafeArea.AddComponent(transform.Find("panel_1/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("panel_1/Anchor_B"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("panel_1/UI_CommonCurrency/UI_HideCtrl/Anchor_TR"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("panel_1/Anchor_BR"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("panel_1/Anchor_TR"), ESafeArea.Right);
            m_BtnBusinessStreet.SetActive(false);
        }
        /// <summary>
        /// On UI data reset, re-checks the master switch and asks the server for master info again.
        /// </summary>
        public override void ResetUIData()
        {
            CheckMasterInfo();
        }
        /// <summary>
        /// Reruns the easter-egg refresh each time the object becomes active. Unity stops a
        /// MonoBehaviour's coroutines when its GameObject is deactivated, so the cycling would
        /// otherwise not resume.
        /// </summary>
        void OnEnable()
        {
            RefeshWorldEasterEggs();
        }
        /// <summary>
        /// Runs the task-hint timer and then the theatre-guide check on every frame.
        /// </summary>
        private void Update()
        {
            if (m_TodayTaskTipsIsOpen)
            {
                bool mbInWorldMap = ClientData.ClientPlayer.Singleton.IsInWordMap;
                // Counts unscaled time, so a changed Time.timeScale does not stretch the wait.
                // After five seconds in the world map, the hint is disarmed, the button controller
                // is opened if closed, and ShowTaskTips picks a fresh task. At 60 fps that takes
                // about 300 frames.
                if (m_ShowTaskTips && mbInWorldMap)
                {
                    m_TaskTipsLeftTimes += Time.unscaledDeltaTime;
                    if (m_TaskTipsLeftTimes >= 5f)
                    {
                        m_ShowTaskTips = false;
                        m_TaskTipsLeftTimes = 0;

                        if (!m_BRBtnCtrl.WasOpen)
                        {
                            m_BRBtnCtrl.OpenBRBtn();
                        }

                        ShowTaskTips();
                    }
                }
                else if (!mbInWorldMap && m_TaskTips.activeInHierarchy)
                {
                    m_ShowTaskTips = true;
                    m_TaskTipsLeftTimes = 0;

                    m_TaskTips.SetActive(false);
                }
            }
            // The guide check runs whether or not today's task hints are enabled.
            CheckGuideShow();
        }
        /// <summary>
        /// Calls the novice guide's skip handler, if a guide instance exists.
        /// </summary>
        private void TestJumpGuide()
        {
            if (NoviceGuide.Instance != null)
            {
                NoviceGuide.Instance.OnSkipClickHandler();
                Debug.Log("Skip");
            }
        }

        #region 显示配置
        //每隔2s检测是否打开
        void CheckIsClose()
        {
            bool isopen = IsOpenBusinessStreet;
            if (isOpenBusinessStreet != isopen)
            {
                isOpenBusinessStreet = isopen;
                Messenger<bool>.Broadcast(ClientActivity.Activity_BusinessStreetIsShow, isopen);
            }
        }
        /// <summary>
        /// Last state broadcast by CheckIsClose. It starts false, so nothing is sent until the
        /// feature first counts as open.
        /// </summary>
        bool isOpenBusinessStreet = false;
        /// <summary>
        /// 是否打开繁华地段
        /// </summary>
        public bool IsOpenBusinessStreet
        {
            // True only when role info is loaded and the role's level is at least f_UnlockLevel of
            // level-lock entry 309. If RoleInfo is null, the result is false rather than an
            // exception.
            get
            {
                //系统开关
                bool isFunctionOpen = ClientPlayer.Singleton.RoleInfo == null ?
                    false : ClientPlayer.Singleton.RoleInfo.Level >= Config_t_levellock.Singleton.GetConfig(309u).f_UnlockLevel;

                return isFunctionOpen;
            }
        }
        #endregion
        /// <summary>
        /// Seconds that all theatre-guide conditions have held in a row. It is reset to 0 on any
        /// frame where one of them fails.
        /// </summary>
        float triggerShowMarkTime = 0;
        EffectAssetItem showGuideEffect = null;
        GameObject showGuideEffectGo = null;
        /// <summary>
        /// Each frame where the guide is not yet triggered, the level is below triggerShowLevel,
        /// the player is in the world map, no novice guide runs and no finger touches the screen,
        /// deltaTime is added to triggerShowMarkTime. Any other frame sets it back to 0. With
        /// triggerShowTime = 10, the player must stay idle for ten seconds straight; a single touch
        /// at second nine restarts the count. When the count is reached, the latch is set, the map
        /// centres the theatre, and a ground effect is loaded under the theatre's name node.
        /// </summary>
        private void CheckGuideShow()
        {
            // Without role info, the level cannot be compared, so the method logs an error and
            // returns every frame until RoleInfo is set.
            if (ClientPlayer.Singleton.RoleInfo == null)
            {
                Debug.LogError("RoleInfo is null");
                return;
            }
            if (!triggerShowIng && ClientPlayer.Singleton.RoleInfo.Level < this.triggerShowLevel && ClientPlayer.Singleton.IsInWordMap && GuideFinish && Input.touchCount <= 0)
            {
                triggerShowMarkTime += Time.deltaTime;
                if (triggerShowMarkTime >= triggerShowTime)
                {
                    triggerShowIng = true;
                    // The parent node is looked up by absolute path before the asynchronous load,
                    // and the load callback instantiates under it. The path must exist when the
                    // effect finishes loading.
                    var parentGo = GameObject.Find("UI Root/Camera/ui_world_map/UI_Panel/Names/Theatre");
                    AppInterface.GUIModule.WorldMapCtrl.View.MoveBuildingToCenter(WorldMapView.BuildingType.Theatre, delegate { return; });
                    showGuideEffect = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "UIFX_jianzhudiban_001");
                    // The prefab is instantiated only in the load callback, after it is available.
                    // UIParticlesEffectAutoSort is then added to the instance.
                    showGuideEffect.Load(delegate
                        {
                            showGuideEffectGo = (GameObject)GameObject.Instantiate(showGuideEffect.Prefab, parentGo.transform);
                            showGuideEffectGo.AddComponent<UIParticlesEffectAutoSort>();
                        });
                }
            }
            else
            {
                triggerShowMarkTime = 0;
            }
        }
        /// <summary>
        /// True when no novice guide instance exists, or when the existing one reports it is not
        /// guiding.
        /// </summary>
        bool GuideFinish
        {
            get
            {
                if (NoviceGuide.Instance == null)
                {
                    return true;
                }
                return !NoviceGuide.Instance.Guiding();
            }
        }
        /// <summary>
        /// Called from OnHideWnd. It destroys the guide effect's asset item and instantiated
        /// object, if present.
        /// </summary>
        private void CloseShowGuide()
        {
            if (showGuideEffect != null)
            {
                showGuideEffect.Destroy();
                showGuideEffect = null;
            }
            if (showGuideEffectGo != null)
            {
                GameObject.Destroy(showGuideEffectGo);
            }
        }
        void OnClickAquarium(GameObject go)//水族馆
        {
            UIManager.ShowUISync(UIFlag.ui_aquarium, UIFlag.ui_aquarium);
        }

        /// <summary>
        /// Opens the family window for the local player's own role ID, passing this window's UIID.
        /// </summary>
        void OnClickFamily(GameObject go)
        {
            UI_FamilyWnd.CreateUI(ClientPlayer.Singleton.RoleInfo.RoleID, true, null, UIID);
        }

        /// <summary>
        /// Opens the VIP window on its privilege tab and records a CLICK_VIP analytics event.
        /// </summary>
        void ClickOpenVIP(GameObject go)
        {
            UI_VIPWnd.Create(UI_VIPWnd.Widget.VipPrivilege);
            AnalysisManager.TrackCommonEvent(AnalysisEventType.CLICK_VIP);

        }
        /// <summary>
        /// Opens the VIP window on its month-card tab and records a CLICK_MONTH_CARD analytics
        /// event.
        /// </summary>
        void ClickOpenMonthCard(GameObject go)
        {
            UI_VIPWnd.Create(UI_VIPWnd.Widget.MonthCard);
            AnalysisManager.TrackCommonEvent(AnalysisEventType.CLICK_MONTH_CARD);
        }
        /// <summary>
        /// Opens the VIP window on its gift tab; no analytics event is recorded here.
        /// </summary>
        void ClickOpenGift(GameObject go)
        {
            UI_VIPWnd.Create(UI_VIPWnd.Widget.Gift);
        }
        /// <summary>
        /// While the world UI is showing, the Mall building is opened through the world map
        /// controller. Otherwise, ShowUISync is called with ui_bag and ui_mall.
        /// </summary>
        void OnClickShop(GameObject go)//首饰店
        {
            if (UIManager.IsUIShowing(UIFlag.ui_world))
            {
                AppInterface.GUIModule.WorldMapCtrl.OpenBuilding(WorldMapView.BuildingType.Mall, UIFlag.none);
            }
            else
            {
                UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_mall);
            }
        }
        /// <summary>
        /// Opens the mall gift-bag view with the lowest country filter, passing ui_world as the
        /// source window.
        /// </summary>
        void OnClickEasterEggs(GameObject go)
        {
            UI_Mall_Gift_BagWnd.CreateView(MallFilter_CountryType1.Min, null, UIFlag.ui_world);
        }
        /// <summary>
        /// Subscribes the HUD to level, experience, name, VIP, head, room, party, line, egg,
        /// pop-window, task, item, fish, master and gift notifications. When adding a subscription
        /// here, add the removal with the same key and delegate in RemoveMessage.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Both recharge-related buttons are registered under the Recharge function key with
            // LockUIType.None. RemoveMessage unregisters the same two.
            FuncOpenManager.Singleton.UIRegisterBtn(eFuncOpenKey.Recharge, m_VipLevelBtn, LockUIType.None);
            FuncOpenManager.Singleton.UIRegisterBtn(eFuncOpenKey.Recharge, m_BtnOpenMonthCard, LockUIType.None);

            // OnRefreshLevel has two listeners: this one updates the level label, and
            // OnPlayerLevelUp below refreshes the easter eggs.
            Messenger<ushort, ushort>.AddListener("OnRefreshLevel", OnRefreshLevel);
            Messenger.AddListener("OnRefreshExp", OnRefreshRoleExp);
            Messenger.AddListener("ChangeNickNameResHandle", OnRefreshName);
            Messenger.AddListener("OnRefreshVIPInfo", OnUpdateVIPInfo);
            Messenger<PhotoItem>.AddListener("OnHeadIconChange", OnHeadIconChange);
            Messenger.AddListener("OnChangeHeadFrameSuc", RefreshHeadFrame);
            Messenger<GameMsg_S2C_CreateRoomSuc>.AddListener(ClientData.ClientRoom.m_StringCallBackCreateRoomSuc, CreateRoomSucHandle);
            Messenger<GameMsg_S2C_Party_JoinRes>.AddListener(ClientParty.str_CallBackJoinParty, RequestJoinPartyRes);
            //微派对
            Messenger<GameMsg_S2C_PVP_EnterTeamRes>.AddListener(ClientCasualBattle.str_CallEnterTeamRes, CasualBattleEnterTeamRes);
            Messenger.AddListener("LoadWorldUIComplete", OnLoadWorldUIComplete);
            Messenger.AddListener("HideDanceGroupBtns", HideDanceGroupBtns);
            //客户端切线
            Messenger.AddListener("SwitchLineSuccess", RefreshLineName);
            Messenger.AddListener("OnGetServerLineInfo", RefreshLineName);
            Messenger.AddListener("Str_RefeshWorldEasterEggs", RefeshWorldEasterEggs);
            Messenger<ushort, ushort>.AddListener("OnRefreshLevel", OnPlayerLevelUp);
            Messenger.AddListener(ClientWorld.Str_RefreshPopWnd, RefreshPopWnd);
            Messenger<bool>.AddListener("Str_CheckEggWelfareRedPointState", SetEggWelfareRedPointState);

            // Removes any earlier timer before creating a new one, so registering twice still
            // leaves only one CheckIsClose timer running from this window.
            if (timer != null)
            {
                TimerManager.Remove(timer);
                timer = null;
            }

            // The returned handle is kept in timer so that the next registration can remove it.
            timer = TimerManager.AddTimerReturn(2, CheckIsClose);

            // These are C# events on client singletons rather than Messenger keys. RemoveMessage
            // detaches them with -=.
            CSingleton<ClientTask>.Singleton.TaskChangeEvent += OnTaskGet;
            CSingleton<ClientItem>.Singleton.NewGetEvent += OnBagGet;
            CSingleton<ClientVIP>.Singleton.VIPCardEvent += OnVIPCardChange;
            CSingleton<ClientFish>.Singleton.FishChangeEvent += OnFishChange;

            //师徒
            CSingleton<ClientMaster>.Singleton.NotifyMasterConsume              += NotifyMasterConsume;
            // All four master notifications end in RefreshMasterRedPoint, so any change in master
            // rewards or consumption recomputes the master badge.
            CSingleton<ClientMaster>.Singleton.GetPromoteRewardRes              += GetPromoteRewardRes;
            CSingleton<ClientMaster>.Singleton.GetBondRewardRes                 += GetBondRewardRes;
            CSingleton<ClientMaster>.Singleton.GetReputationRewardRes           += GetReputationRewardRes;
            CSingleton<ClientMaster>.Singleton.MasterInfoRes                    += OnMasterInfoRes;
            CSingleton<ClientMaster>.Singleton.CheckMasterInfo                  += CheckMasterInfo;
            //礼包
            CSingleton<ClientActivity>.Singleton.RechargeBuyActivity += RefreshGift;
            CSingleton<ClientVIP>.Singleton.ActDailyRewardTime += RefreshGift;
        }
        /// <summary>
        /// Undoes the registrations above and drops the six red-point keys. The keys are rebuilt
        /// with the same GetHashCode expressions used in GetLittleRedPoint.
        /// </summary>
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            FuncOpenManager.Singleton.UIUnRegisterBtn(eFuncOpenKey.Recharge, m_VipLevelBtn);
            FuncOpenManager.Singleton.UIUnRegisterBtn(eFuncOpenKey.Recharge, m_BtnOpenMonthCard);

            Messenger<ushort, ushort>.RemoveListener("OnRefreshLevel", OnRefreshLevel);
            Messenger.RemoveListener("OnRefreshExp", OnRefreshRoleExp);
            Messenger.RemoveListener("ChangeNickNameResHandle", OnRefreshName);
            Messenger.RemoveListener("OnRefreshVIPInfo", OnUpdateVIPInfo);
            Messenger<PhotoItem>.RemoveListener("OnHeadIconChange", OnHeadIconChange);
            Messenger.RemoveListener("OnChangeHeadFrameSuc", RefreshHeadFrame);
            Messenger<GameMsg_S2C_CreateRoomSuc>.RemoveListener(ClientData.ClientRoom.m_StringCallBackCreateRoomSuc, CreateRoomSucHandle);
            Messenger<GameMsg_S2C_Party_JoinRes>.RemoveListener(ClientParty.str_CallBackJoinParty, RequestJoinPartyRes);
            Messenger.RemoveListener("LoadWorldUIComplete", OnLoadWorldUIComplete);
            Messenger.RemoveListener("HideDanceGroupBtns", HideDanceGroupBtns);
            //客户端切线
            Messenger.RemoveListener("SwitchLineSuccess", RefreshLineName);
            Messenger.RemoveListener("OnGetServerLineInfo", RefreshLineName);
            Messenger.RemoveListener("Str_RefeshWorldEasterEggs", RefeshWorldEasterEggs);
            Messenger<ushort, ushort>.RemoveListener("OnRefreshLevel", OnPlayerLevelUp);
            Messenger<bool>.RemoveListener("Str_CheckEggWelfareRedPointState", SetEggWelfareRedPointState);
            Messenger.RemoveListener(ClientWorld.Str_RefreshPopWnd, RefreshPopWnd);

            CSingleton<ClientTask>.Singleton.TaskChangeEvent -= OnTaskGet;
            CSingleton<ClientItem>.Singleton.NewGetEvent -= OnBagGet;
            CSingleton<ClientVIP>.Singleton.VIPCardEvent -= OnVIPCardChange;
            CSingleton<ClientFish>.Singleton.FishChangeEvent -= OnFishChange;
            //师徒
            CSingleton<ClientMaster>.Singleton.NotifyMasterConsume   -= NotifyMasterConsume;
            CSingleton<ClientMaster>.Singleton.GetPromoteRewardRes   -= GetPromoteRewardRes;
            CSingleton<ClientMaster>.Singleton.GetBondRewardRes      -= GetBondRewardRes;
            CSingleton<ClientMaster>.Singleton.GetReputationRewardRes-= GetReputationRewardRes;
            CSingleton<ClientMaster>.Singleton.MasterInfoRes         -= OnMasterInfoRes;
            CSingleton<ClientMaster>.Singleton.CheckMasterInfo       -= CheckMasterInfo;

            CSingleton<ClientActivity>.Singleton.RechargeBuyActivity -= RefreshGift;
            CSingleton<ClientVIP>.Singleton.ActDailyRewardTime -= RefreshGift;
            //红点
            global::LittleRedPointManager.Singleton.RemoveEventDrive(m_BRBtnCtrl.RedPointParent_Bag.GetHashCode().ToString());
            global::LittleRedPointManager.Singleton.RemoveEventDrive(m_BRBtnCtrl.RedPointParent_Mission.GetHashCode().ToString());
            global::LittleRedPointManager.Singleton.RemoveEventDrive(m_BtnOpenMonthCard.GetHashCode().ToString());
            global::LittleRedPointManager.Singleton.RemoveEventDrive(m_BtnAquarium.GetHashCode().ToString());
            global::LittleRedPointManager.Singleton.RemoveEventDrive(m_BtnMaster.GetHashCode().ToString());
            global::LittleRedPointManager.Singleton.RemoveEventDrive(m_BtnGift.GetHashCode().ToString());
        }

        Timer timer;

        /// <summary>
        /// Ordered setup for each show. It activates the companion windows, creates the up-button
        /// bar and chat control, resets the controller, and fills the labels. It starts the
        /// asynchronous photo load, refreshes the frame, announces OnShowWorldUI, applies function
        /// switches, picks a hint task, reads the guide thresholds, registers red points, and seeds
        /// every badge and entry.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            SetActiveByRoot(true);
            WorldUpButtomCreateParam p = new WorldUpButtomCreateParam();
            p.isWorld = true;
            p.absolute = 0;
            UI_WorldUpButtonWnd.CreateUI(p, UIFlag.ui_world);
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_world_chat_ctrl, UIFlag.ui_world);

            m_BRBtnCtrl.ResetOnShow();

            OnRefreshRoleExp();

            OnRefreshName();
            OnRefreshLevel(0, 0);
            // VipLevel 3 gives "3" here and "v3" on m_Label_Vip, the same text OnUpdateVIPInfo
            // writes later.
            m_Label_VipLevel.text = ClientPlayer.Singleton.RoleInfo.VipLevel.ToString();
            m_Label_Vip.text = "v" + ClientPlayer.Singleton.RoleInfo.VipLevel.ToString();

            ClearTxIcon();

            // The photo arrives asynchronously; the callback hands it to OnHeadIconChange, which
            // assigns the texture.
            PhotoLoadHelp.instance.LoadPhotoHeadItem(ClientPlayer.Singleton.RoleInfo.SereverID, ClientPlayer.Singleton.RoleInfo.RoleID, ClientPlayer.Singleton.RoleInfo.RoleSex, (_data) =>
            {
                OnHeadIconChange(_data);
            });

            RefreshHeadFrame();
            Messenger.Broadcast("OnShowWorldUI");

            //客户端切线
            RefreshLineName();
            //VIP按钮显示开关
            bool isSystemOpen = ClientPlayer.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_Recharge);
            // m_BtnOpenVIP is always hidden. The VIP level button and the month card button are
            // shown only when the recharge function switch is open.
            m_BtnOpenVIP.SetActive(false);
            m_VipLevelBtn.SetActive(isSystemOpen);
            m_BtnOpenMonthCard.SetActive(isSystemOpen);
            // RefreshRandTaskId must run before ResetTaskTips, because ResetTaskTips reads
            // m_TaskId to decide whether today's hints are enabled.
            RefreshRandTaskId();
            ResetTaskTips();
            RefreshShowLock();

            m_BRBtnCtrl.OpenBRBtn();

            SetWorldMapMask();
            // int.Parse throws if either config value is not an integer. That would abort the rest
            // of OnShowWnd, including red-point registration.
            triggerShowLevel = int.Parse(Config_t_system_config.Singleton.GetConfig(218).f_value);
            triggerShowTime = int.Parse(Config_t_system_config.Singleton.GetConfig(217).f_value);
            CSingleton<ClientActivity>.Singleton.GetEggWelfareInfo();
            // Registers this window so the manager reads GetLittleRedPoint. The badge-seeding
            // calls below come after registration.
            LittleRedPointManager.Singleton.Register(this);

            // OnTaskGet and OnBagGet discard their argument and recompute. OnVIPCardChange()
            // defaults to false and OnFishChange() to true, so both recompute from client data
            // here as well.
            OnTaskGet(true);
            OnBagGet(true);
            OnVIPCardChange();
            OnFishChange();

            //师徒入口
            CheckMasterInfo();
            //礼包
            RefreshGift();
        }

        /// <summary>
        /// Refreshes the easter-egg entry when the base class reports the window ready to show.
        /// </summary>
        public override void OnReadShow()
        {
            base.OnReadShow();
            RefeshWorldEasterEggs();
        }

        public void RefreshLineName()
        {
            m_labelCurrentLine.text = (ClientLogin.Singleton.CurrentLine + 1).ToString("D2");
        }

        MainImageAssetItem worldmapmaskItem = null;
        /// <summary>
        /// 屏蔽界面没有开放的建筑物
        /// </summary>
        void SetWorldMapMask()
        {
            if (worldmapmaskItem == null)
            {
                worldmapmaskItem = new MainImageAssetItem("UI_BG/", "worldmapmask", true, false);
                worldmapmaskItem.Load(() =>
                {
                    m_Tex_WorldMapMask.mainTexture = worldmapmaskItem.TexObject;
                });
            }
        }

        EffectAssetItem m_ShopEffect = null;
        GameObject m_ShopEffectObj = null;
        EffectAssetItem m_EasterEggsEffect = null;
        GameObject m_EasterEggsEffectObj = null;

        /// <summary>
        /// Releases what each show loads: controller state, head icon, head frame, map mask, guide
        /// effect and effect handles. The 4 passed to UnLoadEffect_DynamicFrame matches the 4
        /// passed to LoadEffect_DynamicFrame in RefreshHeadFrame.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            m_BRBtnCtrl.OnHide();
            ClearTxIcon();
            ClearHeadFrame();
            if (worldmapmaskItem != null)
            {
                worldmapmaskItem.Destroy();
                worldmapmaskItem = null;
            }
            CloseShowGuide();
        
            GameHelper.UnLoadEffect(m_ShopEffect, m_ShopEffectObj);
            GameHelper.UnLoadEffect(m_EasterEggsEffect, m_EasterEggsEffectObj);
            GameHelper.UnLoadEffect_DynamicFrame(4);
        }

        void ClearTxIcon()
        {
            if (m_IconElem != null) 
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_TxIcon.mainTexture = null;
            }
        }

        /// <summary>
        /// The source window passed to the personal info screen defaults to the world. It becomes
        /// the room-select screen, or the waiting room, if one is showing. The waiting room is
        /// checked last, so it wins when both are showing.
        /// </summary>
        void ClickOpenPersonalInfo(GameObject go)
        {
            UIFlag from = UIFlag.ui_world;
            if (UIManager.IsUIShowing(UIFlag.ui_select_room))
            {
                from = UIFlag.ui_select_room;
            }
            if (UIManager.IsUIShowing(UIFlag.ui_waite_room))
            {
                from = UIFlag.ui_waite_room;
            }

            UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_personal_info_new, from);
        }

        void ClickOpenChangeLine(GameObject go)
        {
            UI_ChangeLineWnd.Create();
        }
        void ClickOpenMusicBox(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_music_player, null);
        }

        /// <summary>
        /// Both parameters are ignored; the label always shows the role's current level.
        /// </summary>
        void OnRefreshLevel(ushort originLevel, ushort nowLevel)
        {
           m_Label_Level.text = ClientPlayer.Singleton.RoleInfo.Level.ToString();
        }

        /// <summary>
        /// The bar fill is Exp divided by the next level's f_RoleExp. Exp 300 with f_RoleExp 1200
        /// gives 0.25. When there is no config for level + 1, the bar is shown full. A zero
        /// f_RoleExp would make the float division yield Infinity or NaN instead of throwing.
        /// </summary>
        void OnRefreshRoleExp()
        {
            uint lv = ClientPlayer.Singleton.RoleInfo.Level;
            Config_t_level.Singleton.GetConfig(lv);
            Item_t_level nextLevelInfo = Config_t_level.Singleton.GetConfig(lv + 1);

            if(nextLevelInfo == null)
            {
                m_Sp_Exp.fillAmount = 1;
                return;
            }
            m_Sp_Exp.fillAmount = (float)ClientPlayer.Singleton.RoleInfo.Exp / nextLevelInfo.f_RoleExp;
        }

        void OnRefreshName()
        {
            m_Label_Name.text = ClientPlayer.Singleton.RoleInfo.RoleName;
        }

        void OnUpdateVIPInfo()
        {
            m_Label_Vip.text = "v" + ClientPlayer.Singleton.RoleInfo.VipLevel.ToString();
            m_Label_VipLevel.text = ClientPlayer.Singleton.RoleInfo.VipLevel.ToString();
        }

        /// <summary>
        /// Assigns the loaded photo's texture directly; the photo item itself is not stored.
        /// </summary>
        void OnHeadIconChange(PhotoItem _data)
        {
            m_TxIcon.mainTexture = _data.texture;
        }
        /// <summary>
        /// 刷新头像框
        /// </summary>
        void RefreshHeadFrame()
        {
            var info = CSingleton<ClientPlayer>.Singleton.RoleInfo;
            var framedem= ItemCommonDef.GetPlayerFrameName(info.HeadFrame);
            SetHeadFrame(framedem);
            GameHelper.LoadEffect_DynamicFrame(info.HeadFrame, m_PlayerHeadFrame, m_TxIcon, new Vector3(0, -3, 0),4);
        }
        MainImageAssetItem m_HeadFrame;
        
        /// <summary>
        /// ClearHeadFrame runs first and nulls m_HeadFrame, so each call loads a new asset. The
        /// texture appears only when that load's callback runs.
        /// </summary>
        void SetHeadFrame(string name)
        {
            ClearHeadFrame();
            if (m_HeadFrame == null)
            {
                m_HeadFrame = new MainImageAssetItem("ItemIcon/", name, true, false);
                m_HeadFrame.Load(() =>
                {
                    m_PlayerHeadFrame.mainTexture = m_HeadFrame.TexObject;
                });
            }
        }
        /// <summary>
        /// Destroys the frame asset and clears the texture, but only if a frame was loaded.
        /// </summary>
        public void ClearHeadFrame()
        {
            if(m_HeadFrame != null)
            {
                m_HeadFrame.Destroy();
                m_HeadFrame = null;
                m_PlayerHeadFrame.mainTexture = null;
            }
        }


        /// <summary>
        /// Runs after the world UI finishes loading. It first shows any idol-group dismissal or
        /// removal notice with the group's name, clearing the stored message after each. It then
        /// opens at most one destination picked by NEEDOPENUI; values not listed open nothing. Both
        /// statics are reset at the end, so a destination is used only once.
        /// </summary>
        private void OnLoadWorldUIComplete()
        {
            if (ClientIdol.Singleton.isGroupDismiss)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("IdolGroupBeDismissed"), ClientIdol.Singleton.groupInfo.groupName), null, null);
                ClientIdol.Singleton.ClearGroupMessage();
            }
            if (ClientIdol.Singleton.isBeRemovedGroup)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("IdolBeRemovedGroup"), ClientIdol.Singleton.groupInfo.groupName), null, null);
                ClientIdol.Singleton.ClearGroupMessage();
            }

            if (NEEDOPENUI == UIFlag.ui_wishingwell)
            {
                AppInterface.GUIModule.WorldMapCtrl.OpenBuilding(WorldMapView.BuildingType.WishingWell, UIFlag.none);
            }
            else if (NEEDOPENUI == UIFlag.ui_bulim_gather)
            {
                UIManager.ShowUISync(UIFlag.ui_bulim_gather, UIFlag.ui_world);
            }
            else if (NEEDOPENUI == UIFlag.ui_constellation)
            {
                UIManager.ShowUISync(UIFlag.ui_constellation);
            }
            else if (NEEDOPENUI == UIFlag.ui_spirit)
            {
                Room.RoomParam param = new Room.RoomParam();
                param.m_StageName = "SpiritStage";
                AppInterface.RoomModule.EnterRoom(Room.eRoomModel.SpiritCity, param);
            }
            else if (NEEDOPENUI == UIFlag.ui_dance_regiment)
            {
                AppInterface.GUIModule.WorldMapCtrl.OpenBuilding(WorldMapView.BuildingType.DanceRegiment, UIFlag.none);
            }
            else if (NEEDOPENUI == UIFlag.ui_select_room)
            {
                    AppInterface.GUIModule.WorldMapCtrl.OpenBuilding(WorldMapView.BuildingType.DanceHall, UIFlag.none);
            }
            else if (NEEDOPENUI == UIFlag.ui_starlight_theatre)
            {
                AppInterface.GUIModule.WorldMapCtrl.OpenBuilding(WorldMapView.BuildingType.Theatre, UIFlag.none);
            }
            else if (NEEDOPENUI == UIFlag.ui_idol_annunciate)
            {
                // Hides the idol combination window, if present, before the idol window opens on
                // its announcement page.
                if (null != UIManager.GetUIWnd(UIFlag.ui_idol_combination))
                    UIManager.GetUIWnd(UIFlag.ui_idol_combination).CachedGameObject.SetActive(false);

                UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_annunciate, UIFlag.none);
            }
            else if (NEEDOPENUI == UIFlag.ui_idol_compete)
            {
                // Compete and playoff set isDanceEndToCompetePanel, open the gathering screen,
                // then open the idol window with ui_bulim_gather as its third argument.
                ClientIdol.Singleton.isDanceEndToCompetePanel = true;
                UIManager.ShowUISync(UIFlag.ui_bulim_gather, UIFlag.ui_world, null);
                UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_compete, UIFlag.ui_bulim_gather);
            }
            else if (NEEDOPENUI == UIFlag.ui_idol_playoff)
            {
                ClientIdol.Singleton.isDanceEndToCompetePanel = true;
                UIManager.ShowUISync(UIFlag.ui_bulim_gather, UIFlag.ui_world, null);
                UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_playoff, UIFlag.ui_bulim_gather);
            }
            else if (NEEDOPENUI == UIFlag.ui_church_map)
            {
                UIManager.ShowUISync(UIFlag.ui_church, UIFlag.ui_church_map, UIID);
            }
            else if (NEEDOPENUI == UIFlag.ui_baby_house)
            {
                // When the player's couple relationship has ended, the notice is shown, and the
                // baby house is still opened afterwards.
                if (CSingleton<ClientCouple>.Singleton.Single)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("您的情侣解除了与您的关系，别太伤心，失去一棵树前面还有一片森林"));
                }

                CSingleton<ClientBaby>.Singleton.OpenBabyHouse(false);
            }
            else if (NEEDOPENUI == UIFlag.ui_idol_entry)
            {
                UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_entry, UIFlag.ui_world);
            }
            else if (NEEDOPENUI == UIFlag.ui_courtyard_external_main)
            {
                WorldMapView.OpenBuilding(WorldMapView.BuildingType.Courtyard, UIFlag.none);
            }
            else if (NEEDOPENUI == UIFlag.ui_dream_is_land)
            {
                CSingleton<ClientDreamIsLand>.Singleton.SendDreamIslandQuickEnterRoom();
            }

            NEEDOPENUI = UIFlag.none;
            NEEDCREATEROOMTYPE = CreateRoomType.Unknown;
        }
        private void HideDanceGroupBtns()
        {
            m_BRBtnCtrl.CloseDanceRegimentBtns();
        }
        /// <summary>
        /// Hides the wait indicator and enters a room chosen by the current room info's roomType.
        /// Waiting-room types take their music from chooseSongId when that song exists. Their stage
        /// comes from the scene config for the message's scene ID, falling back to "TuShuGuan_New".
        /// The three idol room types set NEEDOPENUI, so the matching idol panel opens when the
        /// world UI later loads. WeddingDay and Birthday only hide the indicator.
        /// </summary>
        public void CreateRoomSucHandle(GameMsg_S2C_CreateRoomSuc msg)
        {
            ClientRoomInfo curInfo = CSingleton<ClientRoom>.Singleton.CurrRoomInfo;
            UIMessageMgr.ShowMsgWait(false, "");
            if (curInfo.roomType == CreateRoomType.MarryRoom)
            {
                // The marry-room flag is cleared before entering, and the stage is fixed to
                // "HunLi_Waiting".
                CSingleton<ClientRoom>.Singleton.IsEnterMarryRoom = false;
                Room.RoomParam param = new Room.RoomParam();
                Item_t_music item = Config_t_music.Singleton.GetConfigById(curInfo.chooseSongId);
                if (item != null)
                {
                    param.m_MusicName = item.f_Resources;
                }
                param.m_StageName = "HunLi_Waiting";
                AppInterface.RoomModule.EnterRoom(Room.eRoomModel.MarryRoom, param);
            }
            else if (curInfo.roomType == CreateRoomType.Normal || curInfo.roomType == CreateRoomType.StarSignRoom ||
                curInfo.roomType == CreateRoomType.Meet || curInfo.roomType == CreateRoomType.DanceCompanyWar)
            {
                Room.RoomParam param = new Room.RoomParam();
                if (curInfo.roomType == CreateRoomType.Meet)
                {
                    param.isNeedLoadUI = !CSingleton<ClientCouple>.Singleton.isEnterMeetRoomFromOtherStage;//不是来自其他场景，就需要加载UI
                }
                Item_t_music item = Config_t_music.Singleton.GetConfigById(curInfo.chooseSongId);
                if (item != null)
                {
                    param.m_MusicName = item.f_Resources;
                }
                // The scene config lookup is done twice: once to test for a config entry and once
                // to read its resource name.
                if (Config_t_scene.Singleton.GetConfig((uint)msg.m_RoomInfo.m_nScene) != null)
                {
                    param.m_StageName = Config_t_scene.Singleton.GetConfig((uint)msg.m_RoomInfo.m_nScene).f_Resources;
                }
                else
                {
                    param.m_StageName = "TuShuGuan_New";
                }

                AppInterface.RoomModule.EnterRoom(Room.eRoomModel.Waite, param);
            }
            else if (curInfo.roomType == CreateRoomType.IdolPlayoffRoom)
            {
                Room.RoomParam param = new Room.RoomParam();
                param.m_StageName = "IdoDance_Waiting";
                SetNeedOpenUI(UIFlag.ui_idol_playoff);
                AppInterface.RoomModule.EnterRoom(Room.eRoomModel.IdolPlayoffRoom, param);
            }
            else if (curInfo.roomType == CreateRoomType.IdolNoticeRoom)
            {
                Room.RoomParam param = new Room.RoomParam();
                param.m_StageName = "IdoDance_Waiting";
                SetNeedOpenUI(UIFlag.ui_idol_annunciate);
                AppInterface.RoomModule.EnterRoom(Room.eRoomModel.IdolNoticeRoom, param);
            }
            else if (curInfo.roomType == CreateRoomType.IdolRoadWaitRoom)
            {
                Room.RoomParam param = new Room.RoomParam();
                param.m_StageName = "IdoDance_Waiting";
                SetNeedOpenUI(UIFlag.ui_idol_road);
                AppInterface.RoomModule.EnterRoom(Room.eRoomModel.IdolRoadWaitRoom, param);
            }
            else if (curInfo.roomType == CreateRoomType.WeddingDay)
            {

            }
            else if (curInfo.roomType == CreateRoomType.Birthday)
            {

            }
            else if (curInfo.roomType == CreateRoomType.Hoom_Room)
            {
                // The courtyard room takes both the stage resource and the stage ID from the
                // config of the CourtyardInternal scene type.
                Item_t_scene config= Config_t_scene.Singleton.GetSceneByType(SceneType.CourtyardInternal);
                Room.RoomParam param = new Room.RoomParam() { m_StageName = config.f_Resources,m_StageID= config.f_SceneID };
                AppInterface.RoomModule.EnterRoom(Room.eRoomModel.CourtyardWait, param);
            }
        }

        /// <summary>
        /// Code 0 enters the party room with default parameters. Any other code is turned into a
        /// localization key of the number itself, so code 12 looks up "12".
        /// </summary>
        private void RequestJoinPartyRes(GameMsg_S2C_Party_JoinRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (msg.m_nMsgCode == 0)
            {
                Room.RoomParam param = new Room.RoomParam();
                AppInterface.RoomModule.EnterRoom(Room.eRoomModel.PartyRoom, param);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("" + msg.m_nMsgCode), null, null);
            }
        }

        /// <summary>
        /// On success, opens the casual battle role window, hiding other windows except the world
        /// window. The view is then created with the team's pvp type. Failure shows the tip whose
        /// ID is the numeric code.
        /// </summary>
        private void CasualBattleEnterTeamRes(GameMsg_S2C_PVP_EnterTeamRes msg)
        {
            if (msg.m_nMsgCode == 0)
            {
                UIManager.SingleUIMgr.PopupWndAndHideWndsOnlyWorldWnd(UIFlag.ui_casual_battle_role);
                UI_CasualBattleRoleWnd.CreateView(msg.pvpTeamInfo.pvpTpye, UIFlag.none, UIFlag.none);
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
            }
        }

        #region 红点系统        

        /// <summary>
        /// Delegates the mission-badge decision to LittleRedPointHelper.
        /// </summary>
        private bool ShowRedPoint_Mission()
        {
            return LittleRedPointHelper.ShowRedPoint_Mission();
        }

        /// <summary>
        /// The incoming flag is overwritten by the helper's result, so the event works only as a
        /// trigger. The master badge is also recomputed here.
        /// </summary>
        private void OnTaskGet(bool add)
        {
            add = ShowRedPoint_Mission();

            LittleRedPointManager.Singleton.Show(m_BRBtnCtrl.RedPointParent_Mission.GetHashCode().ToString(), add);
            RefreshMasterRedPoint();
        }

        /// <summary>
        /// The incoming flag is replaced by ClientItem.isJustGetItemEmpty(), and that value sets
        /// the bag badge.
        /// </summary>
        private void OnBagGet(bool add)
        {
            add = ClientItem.Singleton.isJustGetItemEmpty();

            LittleRedPointManager.Singleton.Show(m_BRBtnCtrl.RedPointParent_Bag.GetHashCode().ToString(), add);
        }

        /// <summary>
        /// 月卡
        /// </summary>
        /// <returns></returns>
        private void OnVIPCardChange(bool add = false)
        {
            if (!add)
            {
                add = ClientVIP.Singleton.MonthCardHasRewardsToReceive();
            }
            LittleRedPointManager.Singleton.Show(m_BtnOpenMonthCard.GetHashCode().ToString(), add);
        }

        /// <summary>
        /// 水族箱
        /// </summary>
        private void OnFishChange(bool add = true)
        {
            if (add)
            {
                add = ClientFish.Singleton.CheckAquariumCanRewardAll();
            }
            LittleRedPointManager.Singleton.Show(m_BtnAquarium.GetHashCode().ToString(), add);
        }

        #endregion 红点系统

        #region 客户端任务
        /// <summary>
        /// 点击关闭任务提示
        /// </summary>
        /// <param name="btn"></param>
        void ClickBtnCloseTaskTips(GameObject btn)
        {
            // Closing the hint also turns hints off for the rest of the local calendar day; see
            // CloseTaskTips.
            CloseTaskTips();
        }

        /// <summary>
        /// 点击任务提示自动跳转
        /// </summary>
        /// <param name="btn"></param>
        void ClickBtnTaskTips(GameObject btn)
        {
            EQuest_Complete_Type jumpID = (EQuest_Complete_Type)(int)Config_t_quest.Singleton.GetConfig(m_TaskId).f_Event;

            CommonFunJump.Singleton.QuestJump(jumpID, UIFlag.ui_world,  UIFlag.none);
            ResetTaskTips();


            m_TaskTips.SetActive(false);
        }

        /// <summary>
        /// 显示或者隐藏任务提示
        /// </summary>
        void ShowTaskTips()
        {
            // Each display picks a new random task. If none qualifies, the task is 0, the hint is
            // hidden and the label is left as it was.
            uint taskId = RefreshRandTaskId();
            m_TaskTips.SetActive(taskId != 0);

            if (taskId > 0)
            {
                // The hint text is wrapped in NGUI underline tags so it reads as a link.
                m_TaskTipsLabel.text = "[u]" + m_TaskContent + "[/u]";
            }
            
        }

        /// <summary>
        /// 选择关闭任务提示
        /// </summary>
        void CloseTaskTips()
        {
            // Disarms the Update timer for this session.
            m_TodayTaskTipsIsOpen = false;
            m_ShowTaskTips = false;
            m_TaskTipsLeftTimes = 0f;
            
            // Saves the current local time under the "<RoleID>_saveTime" key. ResetTaskTips later
            // compares only the date part of this value.
            PlayerPrefs.SetString((ClientPlayer.Singleton.RoleInfo.RoleID + "_saveTime"), System.DateTime.Now.ToString());

            m_TaskTips.SetActive(false);
        }

        /// <summary>
        /// Hints are enabled only when a task exists. With no saved time, or one that does not
        /// parse, they are on. Otherwise they are on only if today's date is later than the saved
        /// date. Closing at 23:00 on day D keeps them off for the rest of D, and they return on D+1
        /// at any hour. ToString and TryParse both use the current culture.
        /// </summary>
        void ResetTaskTips()
        {            
            m_ShowTaskTips = true;
            m_TaskTipsLeftTimes = 0f;

            var key = ClientPlayer.Singleton.RoleInfo.RoleID + "_saveTime";
            System.DateTime nowTime;
            if(m_TaskId > 0 && PlayerPrefs.HasKey(key) && System.DateTime.TryParse(PlayerPrefs.GetString(key), out nowTime))
            {
                System.DateTime serverTime = System.DateTime.Now;
                m_TodayTaskTipsIsOpen = serverTime.Date > nowTime.Date;
            } else
            {
                m_TodayTaskTipsIsOpen = m_TaskId != 0;
            }
             
        }

        #endregion

        #region 随机任务

        /// <summary>
        /// 刷新随机任务列表
        /// 进行随机任务
        /// 选择出一个未完成的任务
        /// </summary>
        /// <returns></returns>
        private uint RefreshRandTaskId()
        {
            List<uint> taskIDList = new List<uint>();
            var dataCnt=Config_t_quest_hint.Singleton.Array.Length;
            for (int i = 0; i < dataCnt; i++)
            {
                ClientQuestData questData = ClientTask.Singleton.GetQuestInfoById(Config_t_quest_hint.Singleton.Array[i].f_TaskID);
                if (questData != null && questData.ConfigData.f_Value - questData.Progress > 0)
                {
                    taskIDList.Add(Config_t_quest_hint.Singleton.Array[i].f_TaskID);
                }
            }
            int index = Random.Range(0, taskIDList.Count);
            if (taskIDList.Count > 0)
            {
                m_TaskId = taskIDList[index];
                ClientQuestData data = ClientTask.Singleton.GetQuestInfoById(m_TaskId);
                uint needFinishCount = data.ConfigData.f_Value - data.Progress;
                int configIndex = 0;
                // If the same task ID appears in several hint entries, the text comes from the
                // first one found.
                for(int i=0;i<dataCnt;i++)
                {
                    if(Config_t_quest_hint.Singleton.Array[i].f_TaskID == m_TaskId)
                    {
                        configIndex = i;
                        break;
                    }
                }
                ClientTask.Singleton.GetQuestInfoById(m_TaskId);
                m_TaskContent = string.Format(Config_t_quest_hint.Singleton.Array[configIndex].f_TaskHint, string.Format("[DAFE03]{0}[-]", needFinishCount));
            }
            else
            {
                m_TaskId = 0;
            }
            return m_TaskId;
        }

        #endregion

        #region 功能开放提示


        /// <summary>
        /// 功能开放提示
        /// </summary>
        void RefreshShowLock()
        {
            // The feature-lock panel is only hidden here; no lock level or name is filled in.
            m_ShowLockAll.SetActive(false);
        }

        //客户端已削减锁
        void Showlock(ushort nextLv, string nextName)
        {
            m_ShowLockAll.SetActive(false);
        }

        #endregion

        #region 彩蛋
        /// <summary>
        /// A level-up can cross the easter-egg unlock level, so the entry is refreshed then.
        /// </summary>
        void OnPlayerLevelUp(ushort old, ushort now)
        {
            RefeshWorldEasterEggs();
        }

        /// <summary>
        /// Handle of the running cycling coroutine. It is stopped before a new one starts, so at
        /// most one cycles at a time.
        /// </summary>
        Coroutine ShowEggs = null;

        /// <summary>
        /// Below f_UnlockLevel of level-lock entry 105, the button is hidden. At or above it, the
        /// new egg item IDs are fetched and any running cycle is stopped. A new cycle starts only
        /// for a non-empty list, and the button is shown only then.
        /// </summary>
        void RefeshWorldEasterEggs()
        {

            Item_t_levellock config = Config_t_levellock.Singleton.GetConfig(105u);
            if (ClientPlayer.Singleton.RoleInfo.Level >= config.f_UnlockLevel)
            {
                List<uint> itemIdList = new List<uint>();

                itemIdList = ClientMall.Singleton.GetEasterEggsNewItemID();

                if (ShowEggs != null)
                    StopCoroutine(ShowEggs);

                //显示彩蛋商品的信息
                if (itemIdList.Count > 0)
                    ShowEggs = StartCoroutine(ShowWorldEasterEggs(itemIdList));

                m_BtnEasterEggs.SetActive(itemIdList.Count > 0);
            }
            else
            {
                m_BtnEasterEggs.SetActive(false);
            }

        }

        /// <summary>
        /// Endless loop that shows one item's name and icon, waits ten scaled seconds, then moves
        /// to the next item, wrapping to the start. With three items the order is 0, 1, 2, 0, and
        /// so on. Goods missing from the mall leave the previous text in place but still take their
        /// ten seconds. The caller starts this only for a non-empty list, since itemIdList[0] is
        /// read immediately.
        /// </summary>
        IEnumerator ShowWorldEasterEggs(List<uint> itemIdList)
        {
            int count = 0;
            while (true)
            {
                ClientGoodsData tempGoodsData = ClientMall.Singleton.GetGoodsByID(itemIdList[count]);
                if (tempGoodsData != null)
                {
                    m_lblEggs.text = tempGoodsData.ItemData.ConfigData.f_Name;
                    m_iconEggs.SetMainTexture("ItemIcon/", tempGoodsData.ItemData.ConfigData.f_IconName, true, false, false);

                }
                UnityEngine.Debug.Log("ui_world:" + isActiveAndEnabled);
                yield return new WaitForSeconds(10f);
                count++;
                if (count >= itemIdList.Count)
                    count = 0;
            }
            yield return null;
        }
        #endregion
        private void SetEggWelfareRedPointState(bool state)
        {
            // Shows or hides the egg-welfare badge object directly with the broadcast state.
            icon_EggWelfare_RedPoint.SetActive(state);
        }
        void RefreshPopWnd()
        {
            // Saves the world window count with false, then asks the server for the push pop-up
            // config.
            CSingleton<ClientWorld>.Singleton.SaveWorldWndCount(false);
            CSingleton<ClientWorld>.Singleton.SendMsgPushPopConfig();            
        }

        void CheckMasterInfo()
        {
            // The master button follows the function switch, and master info is requested only
            // when the switch is open. The reply reaches OnMasterInfoRes.
            bool isSystemOpen = ClientPlayer.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_Master);
            m_BtnMaster.SetActive(isSystemOpen);
            if (isSystemOpen)
            {
                ClientMaster.Singleton.SendMasterInfo();
            }
            
        }
        void OnMasterInfoRes(MasterInfo masterInfo)
        {
            // Calls each master handler with neutral arguments; they only refresh the badge.
            // OnTaskGet also recomputes the mission badge and, once more, the master badge.
            NotifyMasterConsume(Config_t_consume.eConsumeItemType.None);
            GetPromoteRewardRes(0);
            GetBondRewardRes(0);
            GetReputationRewardRes(0);
            OnTaskGet(true);
        }
        void NotifyMasterConsume(Config_t_consume.eConsumeItemType eConsumeItem)
        {
            RefreshMasterRedPoint();
        }
        void GetPromoteRewardRes(byte id)
        {
            RefreshMasterRedPoint();
        }
        void GetBondRewardRes(byte id)
        {
            RefreshMasterRedPoint();
        }
        void GetReputationRewardRes(byte id)
        {
            RefreshMasterRedPoint();
        }
        void RefreshMasterRedPoint()
        {
          // The master badge covers all master red-point types combined.
          bool state= CSingleton<ClientMaster>.Singleton.RedPoint(EMasterRedPointType.All);
            LittleRedPointManager.Singleton.Show(m_BtnMaster.GetHashCode().ToString(),state);
        }
        void RefreshGift()
        {
            // The gift button shows when a recharge-buy activity ID is set or the special gift is
            // open. The badge follows CanDailyReward on its own, without regard to whether the
            // button is visible.
            m_BtnGift.SetActive(CSingleton<ClientActivity>.Singleton.rechargeBuyActivityID > 0 || CSingleton<ClientActivity>.Singleton.SpecialGiftIsOpen);
            LittleRedPointManager.Singleton.Show(m_BtnGift.GetHashCode().ToString(),CSingleton<ClientVIP>.Singleton.CanDailyReward());
        }

        /// <summary>
        /// Snapshot of a GameObject's activeSelf. It is taken on construction and on RecordState,
        /// and RestoreState applies it again.
        /// </summary>
        public class ObjState
        {
            public GameObject m_Root;
            public bool m_Active;

            public ObjState(GameObject go)
            {
                m_Root = go;
                m_Active = m_Root.activeSelf;
            }

            public void RecordState()
            {
                m_Active = m_Root.activeSelf;
            }

            public void RestoreState()
            {
                m_Root.SetActive(m_Active);
            }
        }
    }
}
