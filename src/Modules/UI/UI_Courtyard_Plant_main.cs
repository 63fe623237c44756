/*
 * Drives the courtyard planting window. Every 0.1 s it finds which farm cell collider holds the
 * local player and selects that cell, placing a highlight effect and filling a crop info panel
 * with a countdown; every second it refreshes the water signs, which follow their plots on screen
 * every frame. Menu buttons pick an action and lock it, or leave the menu unlocked so
 * AutoChangeMenuState derives the action from the selected cell. The start button sends curState
 * to a Do method, which checks the cell and the batch flag, walks the player to the plot through
 * PreparePlantAction with input masked, and then sends the matching client-to-server message. The
 * static curCellID, -1 when nothing is selected, is the selection that all of these steps read.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ClientData;
using Common;
using Common.Messenger;
using Room;
using UnityEngine;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
using UnityEngine.EventSystems;

namespace Modules.UI
{
    /// <summary>
    /// UIWndBase subclass registered as UIFlag.ui_courtyard_plant_main; setup, show, message
    /// registration and hide happen in the overridden hooks below.
    /// </summary>
    public class UI_Courtyard_Plant_main:UIWndBase
    {
        #region 序列化UI字段
        /// <summary>
        /// Inspector-assigned widgets; InitWndOnAwake attaches the click handlers to the button
        /// objects in this group.
        /// </summary>
        [SerializeField] private GameObject m_Btn_Return;
        /// <summary>
        /// Shows seeds used against the daily limit at home, or help fertilizations used against
        /// their limit when visiting; written by OnUpdateDaySeedTime.
        /// </summary>
        [SerializeField] private UILabel m_Label_CollectCount;
        [SerializeField] private GameObject m_Btn_Harvest;
        [SerializeField] private GameObject m_Btn_Bozhong;
        [SerializeField] private GameObject m_Btn_ShiFei;
        [SerializeField] private GameObject m_Btn_Data;
        /// <summary>
        /// Start button: runs whatever curState holds through OnClickStart; its label and sprite
        /// are set by AutoChangeMenuState.
        /// </summary>
        [SerializeField] private GameObject m_Btn_Start;
        [SerializeField] private GameObject m_Btn_DelSeed;
        [SerializeField] private GameObject m_Btn_Water;
        [SerializeField] private UILabel m_Label_StartLabel;
        [SerializeField] private UISprite m_Sprite_StartSprite;
        /// <summary>
        /// Toggles batch mode (isOnClickState); its child named Sprite and its own sprite name
        /// mirror the flag.
        /// </summary>
        [SerializeField] private GameObject m_Btn_MenuMode;
        [SerializeField] private UILabel m_Label_MenuMode;
        /// <summary>
        /// Highlight that SetMenuBtnChoose moves under the locked menu button.
        /// </summary>
        [SerializeField] private GameObject m_Obj_ChooseMenu;

        /// <summary>
        /// Crop info panel; SetSeedInfoShow fills it, Update refreshes its countdown once a second
        /// and hides it when no sown cell is selected.
        /// </summary>
        [SerializeField] private GameObject m_Obj_SeedInfo;
        [SerializeField] private UILabel m_LabelSeedName;
        [SerializeField] private UILabel m_LabelSeedTime;
        [SerializeField] private UILabel m_LabelSeedOutPut;
        [SerializeField] private UILabel m_LabelSeedShiFeiTimes;
        /// <summary>
        /// Expand/collapse toggle for the info panel; its sprite switches between btn_plant_down
        /// (compact) and btn_plant_up (expanded).
        /// </summary>
        [SerializeField] private UISprite m_Btn_SeedInfoDrop;
        /// <summary>
        /// Resized to 150 in compact view and 250 in expanded view.
        /// </summary>
        [SerializeField] private UISprite m_PlantInfo_Bg;
        [SerializeField] private GameObject m_Btn_Help;
        [SerializeField] private GameObject m_Panel_Mask;//操作锁定时的mask

        /// <summary>
        /// Parent of the fifteen sign clones built in InitWaterSign; m_ObjWater is the template
        /// they are cloned from.
        /// </summary>
        [SerializeField] private GameObject m_WaterRoot;
        [SerializeField] private GameObject m_ObjWater;//需要浇水的标识
        #endregion
        
        /// <summary>
        /// Static, so the setting is shared by every instance and outlives the window; when false
        /// InitWaterSign builds no signs and SetWaterSignShow and UpdateWaterPos do nothing.
        /// </summary>
        public static bool isWaterSingShow = true;//是否可以显示浇水提示
        #region 私有数据
        private Camera mainCamera;
        private GameObject m_Root_zhongzhi;//种植地插入点
        /// <summary>
        /// Refers to the dictionary held by the current home info; it is re-read before each
        /// lookup, so lookups use whatever dictionary CurHomeInfo holds at that moment.
        /// </summary>
        private Dictionary<byte, DBHomeFarmland> m_mapFarmland = new Dictionary<byte, DBHomeFarmland>();//地块数据  
        private CourtyardExternalRoom _courtyardExternalRoom;//外部房间类
        /// <summary>
        /// Keyed by cell id 1 to 15, the same ids used as farmland keys and as plantCell indexes.
        /// </summary>
        private Dictionary<byte, GameObject> plantWaterDic = new Dictionary<byte, GameObject>();//保存需要浇水作物图标Go;
        /// <summary>
        /// Written as a side effect by CheckPlantStateByID, AutoChooseCell, SetSeedInfoShow and
        /// Update; null means the selected cell has no farmland entry.
        /// </summary>
        private DBHomeFarmland curChooseLand = null;//当前选择的生长的对象
        /// <summary>
        /// curSeedTimes and allSeedTimes are written only while viewing one's own home.
        /// </summary>
        private uint curSeedTimes;//已播种次数
        private uint allSeedTimes;//总播种次数
        /// <summary>
        /// Created and loaded on the first selection; OnHideWnd destroys it together with
        /// chooseAssetPrefab.
        /// </summary>
        private EffectAssetItem chooseAsset;
        private GameObject chooseAssetPrefab;//选中地块的指示特效
        /// <summary>
        /// Each collider's name must parse as a byte cell id, because UpdatePlantForHarfSecond
        /// turns the name of the collider it hits into the selection.
        /// </summary>
        private List<BoxCollider> cellColliders;//每一块地的碰撞体;

        private NewPlayer.Player m_LocalPlayer;
        private bool isShowLittleItemInfo = true;//作物信息界面是否缩小
        /// <summary>
        /// True only when selfState is SelfOutRoom, read once in InitWndOnAwake; it switches the
        /// water messages and the sign rules between one's own home and a visited one.
        /// </summary>
        private bool isSelfPlant = true;//是否为自己的土地

        /// <summary>
        /// Action the start button will run; set by menu clicks or, while the menu is unlocked, by
        /// AutoChangeMenuState.
        /// </summary>
        private PlantMenuType curState = PlantMenuType.none;//当前操作
        /// <summary>
        /// Batch mode: the Do methods read this flag, not curState, to choose between acting on the
        /// selected cell and acting on all cells.
        /// </summary>
        private bool isOnClickState = false;//批量操作
        /// <summary>
        /// True while a menu button is locked in; AutoChangeMenuState then keeps curState instead
        /// of deriving it from the selected cell.
        /// </summary>
        private bool isLockMenuStat = false;
        /// <summary>
        /// Set only after InitWaterSign has built the signs, so SetWaterSignShow does not index an
        /// empty plantWaterDic.
        /// </summary>
        private bool isInitWaterSign = false;
        /// <summary>
        /// Gates cell detection in UpdatePlantForHarfSecond; changed through the
        /// OnEnterPlantingState message.
        /// </summary>
        private bool isPlanting = true;//是否处于选择地块状态
        #endregion    
        /// <summary>
        /// Opens this window synchronously through UIManager.ShowUISync, with ui_courtyard as the
        /// first flag.
        /// </summary>
        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_courtyard
                , UIFlag.ui_courtyard_plant_main
                , UIFlag.none
                , false
                , null
                , UIFlag.none);
            
        }
        /// <summary>
        /// Ties the window to the same flag that Create opens.
        /// </summary>
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_courtyard_plant_main;
        }
#region 公共数据
        /// <summary>
        /// Static selected cell id shared by every instance; SetChooseedState(false) sets it to -1,
        /// and OnClickStart refuses to run while it is -1.
        /// </summary>
        public static int curCellID { get; set; }
        /// <summary>
        /// Read-only view of batch mode for other code.
        /// </summary>
        public bool IsOnClickState
        {
            get
            {   
                return isOnClickState;
            }
        }
#endregion
#region UI生命周期
/// <summary>
/// Wires the buttons, caches the room, its plant root, cell colliders, camera and local player,
/// builds the water signs, decides between own and visited home, and registers safe-area anchors.
/// </summary>
public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_Btn_Return).onClick = OnClickReturn;//点击返回
            UIEventListener.Get(m_Btn_Harvest).onClick = OnClickHarvest;
            UIEventListener.Get(m_Btn_Bozhong).onClick = OnClickBozhong;
            UIEventListener.Get(m_Btn_ShiFei).onClick = OnClickShiFei;
            UIEventListener.Get(m_Btn_Data).onClick = OnClickData;//点击数据
            UIEventListener.Get(m_Btn_DelSeed).onClick = OnClickDelSeed;
            // The help button opens the help window on HelpType.HomePlant.
            UIEventListener.Get(m_Btn_Help).onClick = (_) =>
            {
                UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.none, false, HelpType.HomePlant, UIFlag.none);
            };

            UIEventListener.Get(m_Btn_Start).onClick = OnClickStart;//启动功能按钮
            UIEventListener.Get(m_Btn_SeedInfoDrop.gameObject).onClick = OnClickPlantInfo;//作物信息收缩；
            UIEventListener.Get(m_Btn_MenuMode).onClick = OnClickChangeMenuMode;//改变模式
            UIEventListener.Get(m_Btn_Water).onClick = OnClickWater;

            // The as cast yields null for any other room type, and the next lines dereference the
            // result, so this window needs the current room to be a CourtyardExternalRoom.
            this._courtyardExternalRoom = Common.AppInterface.RoomModule.GetRoom() as CourtyardExternalRoom;
            m_mapFarmland = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapFarmland;
            m_Root_zhongzhi = _courtyardExternalRoom.PlantRoot;
            // Hides world chat while the window is open; OnClickReturn broadcasts true to bring it
            // back.
            Messenger<bool>.Broadcast("ShowWorldChatShowState", false);
            cellColliders = _courtyardExternalRoom.plantCellCollider;
            // Player whose transform position UpdatePlantForHarfSecond tests against the cell
            // colliders.
            m_LocalPlayer = Common.AppInterface.RoomModule.GetRoom().LocalPlayer.player;
            
            // Scene camera that UpdateWaterPos uses to project plots to screen space.
            mainCamera = _courtyardExternalRoom.CurrentCamera;
            // Runs before isSelfPlant is set; it only builds hidden sign objects, and visibility
            // is decided later in SetWaterSignShow.
            InitWaterSign();
            // Any state other than SelfOutRoom counts as visiting here, while ShowSimpInfo hides
            // buttons only for OtherOutRoom.
            isSelfPlant = CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.SelfOutRoom;
            // Registers the corner and side anchors with SafeArea so each keeps to the safe area
            // on the side given.
            SafeArea.AddComponent(this.transform.Find("UI_CommonCurrency/Panel_1/Anchor_TL"), ESafeArea.Left,IsAllOffset: false,offset: ESafeAreaOffset.All);
            SafeArea.AddComponent(this.transform.Find("UI_CommonCurrency/Panel_1/Anchor_TR"), ESafeArea.Right,new List<string>(){"CurrencyRoot/Sprite_TopCurrencyBG"},IsAllOffset: false,offset: ESafeAreaOffset.All);
  
            SafeArea.AddComponent(this.transform.Find("Panel_5/TR"), ESafeArea.Right,IsAllOffset: false,offset: ESafeAreaOffset.All);
            SafeArea.AddComponent(this.transform.Find("Panel_5/R"), ESafeArea.Right,IsAllOffset: false,offset: ESafeAreaOffset.All);
            SafeArea.AddComponent(this.transform.Find("Panel_5/BR"), ESafeArea.Right,IsAllOffset: false,offset: ESafeAreaOffset.All);

        }

/// <summary>
/// Each show refreshes the counter label, hides owner-only buttons when visiting, and hides the
/// input mask so the window starts out accepting clicks.
/// </summary>
public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            OnUpdateDaySeedTime();     
            ShowSimpInfo();
            m_Panel_Mask.SetActive(false);
         }
        //注册的获取消息
public override void RegisterMessage()
        {
            // Keep in step with RemoveMessage: every name and handler added here is removed there.
            base.RegisterMessage();
            Messenger.AddListener("str_OnUpdateDaySeedTimes", OnUpdateDaySeedTime);
            // OnSelectCellEffectShow with false clears the whole selection; with true it only
            // shows the highlight.
            Messenger<bool>.AddListener("OnSelectCellEffectShow", SetChooseedState);
            // OnEnterPlantingState closes this window whatever flag it carries.
            Messenger<bool>.AddListener("OnEnterPlantingState", OnEnterPlantState);
            // Lets other code show or hide the input mask.
            Messenger<bool>.AddListener("str_OnPlantPanelCanClick", OnMaskPanelShow);
        }
/// <summary>
/// Removes exactly the names and handlers that RegisterMessage added.
/// </summary>
public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("str_OnUpdateDaySeedTimes", OnUpdateDaySeedTime);
            Messenger<bool>.RemoveListener("OnSelectCellEffectShow", SetChooseedState);
            Messenger<bool>.RemoveListener("OnEnterPlantingState", OnEnterPlantState);
            Messenger<bool>.RemoveListener("str_OnPlantPanelCanClick", OnMaskPanelShow);
        }
/// <summary>
/// Hides m_Btn_Bozhong, m_Btn_Data, m_Btn_Harvest and m_Btn_DelSeed only when visiting another home
/// (OtherOutRoom).
/// </summary>
private void ShowSimpInfo()
        {
            //如果为非自己的土地
            if (CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.OtherOutRoom)
            {
                m_Btn_Bozhong.SetActive(false);
                m_Btn_Data.SetActive(false);
                m_Btn_Harvest.SetActive(false);
                m_Btn_DelSeed.SetActive(false);
            }
        }
#endregion
#region 按钮点击
        //点击收获
private void OnClickHarvest(GameObject go)
        {
            // Menu handlers share one pattern: ChangeMenuClickState switches or toggles the locked
            // action, then the chooser window is opened, rebuilt or closed to fit; this action
            // uses no item, so an open chooser is closed.
            ChangeMenuClickState(PlantMenuType.shouhuo,go.transform);
            if (UIManager.IsUIShowing(UIFlag.ui_plant_showseed))
            {
                Messenger<bool>.Broadcast("OnCloseChooseSeedWnd", false);
            }
        }
        //点击播种
private void OnClickBozhong(GameObject go)
        {
            // When the click leaves the menu locked, the chooser is opened with Create(true); when
            // the click released the lock, the chooser is closed.
            ChangeMenuClickState(PlantMenuType.bozhong,go.transform);
            if (isLockMenuStat)
            {
                //show seed
                if (UIManager.IsUIShowing(UIFlag.ui_plant_showseed))
                {
                    // Create(true) is skipped when the open chooser already reports IsSeed.
                    if (!UI_Plant_ShowSeed.IsSeed)
                        UI_Plant_ShowSeed.Create(true);
                }
                else
                {
                    UI_Plant_ShowSeed.Create(true);
                }
            }
            else
            {
                Messenger<bool>.Broadcast("OnCloseChooseSeedWnd", false);
            }
        }
        //点击施肥
private void OnClickShiFei(GameObject go)
        {
            // Mirrors OnClickBozhong with Create(false): the chooser is built only when it is
            // absent or currently reports IsSeed.
            ChangeMenuClickState(PlantMenuType.shifei,go.transform);
            if (isLockMenuStat)
            {
                if (UIManager.IsUIShowing(UIFlag.ui_plant_showseed))
                {
                    if (UI_Plant_ShowSeed.IsSeed)
                        UI_Plant_ShowSeed.Create(false);
                }
                else
                {
                    UI_Plant_ShowSeed.Create(false);
                }
            }
            else
            {
                Messenger<bool>.Broadcast("OnCloseChooseSeedWnd", false);
            }
        }
        //点击浇水
private void OnClickWater(GameObject go)
        {
            // This action uses no item, so any open chooser is closed.
            ChangeMenuClickState(PlantMenuType.water,go.transform);
            if (UIManager.IsUIShowing(UIFlag.ui_plant_showseed))
            {
                Messenger<bool>.Broadcast("OnCloseChooseSeedWnd", false);
            }
            
        }
        //点击铲除
private void OnClickDelSeed(GameObject go)
        {
            // PlantMenuType has no batch variant for this action, so batch removal depends only on
            // isOnClickState in DoDelPlant.
            ChangeMenuClickState(PlantMenuType.yichu,go.transform);
            if (UIManager.IsUIShowing(UIFlag.ui_plant_showseed))
            {
                Messenger<bool>.Broadcast("OnCloseChooseSeedWnd", false);
            }
            
        }
        //点击数据
private void OnClickData(GameObject go)
        {
        }
/// <summary>
/// Clicking the active action toggles its lock; clicking another action switches to it and locks
/// it. Example: with curState shifei and the menu unlocked, pressing the shifei button locks it and
/// puts the highlight on that button; pressing it again unlocks it, hides the highlight, and
/// AutoChangeMenuState then derives curState from the selected cell.
/// </summary>
private void ChangeMenuClickState(PlantMenuType _state,Transform go)
        {
            if (curState == _state)//如果重选当前的状态时，实现锁定状态
            {
                if (isLockMenuStat)//已锁定
                {
                    isLockMenuStat = false;
                    SetMenuBtnChoose(false, null);
                }
                else
                {
                    isLockMenuStat = true;
                    // go is already a Transform, so go.transform is the same object.
                    SetMenuBtnChoose(true, go.transform);
                }
            }
            else
            {
                curState = _state;
                isLockMenuStat = true;
                SetMenuBtnChoose(true, go.transform);
            }
            // Runs last so the start button label follows the new state; while unlocked it also
            // overwrites curState.
            AutoChangeMenuState();
        }
        //点击确认
private void OnClickStart(GameObject go)
        {
            // A selected cell is required even for batch actions. Single and batch variants of an
            // action go to the same Do method, which checks isOnClickState itself.
            if (curCellID == -1)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("未选择农田"));
                return;
            }

            switch (curState)
            {
                case PlantMenuType.shouhuo:
                case PlantMenuType.allshouhuo:DoShouHuo();break;
                case PlantMenuType.bozhong:
                case PlantMenuType.allbozhong:DoBoZhong();break;
                case PlantMenuType.shifei:
                case PlantMenuType.allshifei:DoShiFei();break;
                case PlantMenuType.yichu:DoDelPlant();break;
                case PlantMenuType.water:DoWater();break;
                // none leaves the click without effect.
                default:break;
                
            }

        }
/// <summary>
/// Flips between compact and expanded view and redraws the panel.
/// </summary>
private void OnClickPlantInfo(GameObject go)
        {
            isShowLittleItemInfo = !isShowLittleItemInfo;
            SetSeedInfoShow(true);
        }
/// <summary>
/// The batch flag flips without calling AutoChangeMenuState, so the start label keeps its single or
/// all wording until the next selection or menu click, while the Do methods already follow the new
/// flag.
/// </summary>
private void OnClickChangeMenuMode(GameObject go)
        {
            isOnClickState = !isOnClickState;
            go.transform.Find("Sprite").gameObject.SetActive(isOnClickState);
            go.GetComponent<UISprite>().spriteName = isOnClickState ? "btn_oneclick" : "btn_oneclick2";

        }
        //点击返回
private void OnClickReturn(GameObject go)
        {
            // With the chooser open, a press only closes the chooser; the next press takes the
            // room out of plant mode, reopens the courtyard main UI, restores world chat and
            // closes this window.
            if (UIManager.IsUIShowing(UIFlag.ui_plant_showseed))
            {
                Messenger<bool>.Broadcast("OnCloseChooseSeedWnd", false);
                return;
            }
            Messenger<bool>.Broadcast("IsShowGodBlessUI", false);

            _courtyardExternalRoom.SetExitPlantNew();
            Messenger<bool>.Broadcast("str_OpenCourtyardMainUI", true);
            Messenger<bool>.Broadcast("ShowWorldChatShowState", true);
            this.Close();
        }
#endregion
#region 具体操作方法
        //具体操作方法
private void DoShouHuo()
        {
            // Batch runs only when CheckCanHarvestAll passes, then walks the player and sends the
            // one-click collect message. Single: an unsown cell gets a tip (the unlock level when
            // locked, otherwise no crop), a sown unripe crop gets a tip, and a ripe crop is
            // collected.
            bool isLock;
            bool isSow;
            bool isRipe;
            // Also refreshes curChooseLand for the selected cell; isLock is computed whether or
            // not the cell is sown.
            CheckPlantStateByID(curCellID, out isLock, out isSow, out isRipe);
            if (isOnClickState)
            {
                // The batch path does not look at the selected cell's own state.
                if (CSingleton<ClientCourtyard>.Singleton.CheckCanHarvestAll())
                {
                    PreparePlantAction(eCourtyardPlantAction.jiayuan_shouhuo, () =>
                    {
                        m_Panel_Mask.SetActive(false);
                        GameMsg_C2S_OneClick_CollectPlants msg = new GameMsg_C2S_OneClick_CollectPlants();
                        CSingleton<ClientCourtyard>.Singleton.SendOneClick_CollectPlants(msg);
                    });
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("没有成熟的作物"));
                }
            }
            else
            {
                if (!isSow)//没有种植
                {
                    if (isLock)
                    {
                        // The tip formats the field's f_HomeLevelOfUnlock from Config_t_home_field
                        // into the localized text, so a field unlocked at level 5 shows 5.
                        UIMessageMgr.ShowMessageTips(
                            string.Format(Localization.Get("家园{0}级解锁"), Config_t_home_field.Singleton.GetConfig((uint) curCellID).f_HomeLevelOfUnlock));
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("没有作物"));
                    }

                }
                else//已播种
                {   
                    if (isRipe)//已成熟
                    {
                        // The callback runs when GoToPlant completes, so curCellID is read then
                        // and the message carries whichever cell is selected at that moment.
                        PreparePlantAction(eCourtyardPlantAction.jiayuan_shouhuo, () =>
                        {
                            m_Panel_Mask.SetActive(false);
                            GameMsg_C2S_CollectPlants msg = new GameMsg_C2S_CollectPlants();
                            msg.m_nFarmlandID = (byte)curCellID;
                            CSingleton<ClientCourtyard>.Singleton.SendCollectPlants(msg);
                        });
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("作物未成熟"));
                    }
                }

            }
        }
/// <summary>
/// The daily limit is checked first, for single and batch alike. Example: with f_DailySeedingTimes
/// 10, a count of 10 shows the tip and stops, and a count of 9 continues.
/// </summary>
private void DoBoZhong()
        {
            //每日播种次数不足
            if (CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_nDailySeedingTimes >=
                Config_t_home_constant.Singleton.Array[0].f_DailySeedingTimes)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("每日播种次数不足"));
                return;
            }

            bool isLock;
            bool isSow;
            bool isRipe;
            CheckPlantStateByID(curCellID, out isLock, out isSow, out isRipe);
            if (isOnClickState)
            {
                //一键播种
                if (CSingleton<ClientCourtyard>.Singleton.GetFreeField() <= 0)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("没有空地"));
                    return;
                }
                // Batch with a free field: a seed already picked in an open chooser that reports
                // IsSeed goes to UseSeedOneClick; otherwise Create(true) opens the chooser, and
                // start must be pressed again.
                if (UIManager.IsUIShowing(UIFlag.ui_plant_showseed))
                {
                    if (UI_Plant_ShowSeed.IsSeed)
                        UseSeedOneClick(UI_Plant_ShowSeed.ChooseingID);
                    else//转换至肥料
                    {
                        UI_Plant_ShowSeed.Create(true);
                    }
                }
                else
                {
                    UI_Plant_ShowSeed.Create(true);
                }
            }
            else
            {
                // Single: only an unlocked, unsown cell goes on, through the same chooser check,
                // into UseSeedOnce.
                if (isSow)//已种植
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("已种植"));
                }
                else
                {
                    if (isLock)
                    {
                        UIMessageMgr.ShowMessageTips(
                            string.Format(Localization.Get("家园{0}级解锁"), Config_t_home_field.Singleton.GetConfig((uint) curCellID).f_HomeLevelOfUnlock));
                    }
                    else
                    {
                        if (UIManager.IsUIShowing(UIFlag.ui_plant_showseed))
                        {
                            if (UI_Plant_ShowSeed.IsSeed)
                                UseSeedOnce(UI_Plant_ShowSeed.ChooseingID);
                            else//转换至肥料
                            {
                                UI_Plant_ShowSeed.Create(true);
                            }
                        }
                        else
                        {
                            UI_Plant_ShowSeed.Create(true);
                        }
                    }

                }
            }
        }

        //使用种子单块土地
private void UseSeedOnce(uint seedID)
        {
            //检查：seedID==0 返回;
            if (seedID == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("未选择种子"));
                return;
            }

            // Checks run in order: an id of 0 was turned away above, then a locked seed, then a
            // count of zero; each failure shows its own tip and returns before any walking.
            if (CSingleton<ClientCourtyard>.Singleton.CheckItemIsLock(EHomeItemType.EHomeItemType_Seed, seedID))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("道具未解锁"));
                return;
            }

            if (CSingleton<ClientItem>.Singleton.GetItemAllCount(seedID) <= 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("道具不足"));
                return;
            }

            // After the walk, the callback hides the player's sowing action asset, hides the mask
            // and sends GameMsg_C2S_Plant with the selected cell and seed.
            PreparePlantAction(eCourtyardPlantAction.jiayuan_bozhong, () =>
            {
                _courtyardExternalRoom.LocalPlayer.player.SetPlantActionObjAssetShow(
                    eCourtyardPlantAction
                        .jiayuan_bozhong, false);
                m_Panel_Mask.SetActive(false);
                GameMsg_C2S_Plant msg = new GameMsg_C2S_Plant();
                msg.m_nFarmlandID = (byte) curCellID;
                msg.m_nSeedType = seedID;
                CSingleton<ClientCourtyard>.Singleton.SendPlant(msg);
            });
            


        }
/// <summary>
/// Batch sowing sends no message itself: after the id and count checks it opens
/// UI_Courtyard_Plant_ItemUse with a CourtyBuyHelp naming the seed and its item type.
/// </summary>
private void UseSeedOneClick(uint seedID)
        {
            //检查：seedID==0 返回;
            if (seedID == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("未选择种子"));
                return;
            }


            if (CSingleton<ClientItem>.Singleton.GetItemAllCount(seedID) <= 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("道具数量不足"));
                return;
            }
            var tu = new CourtyBuyHelp();
            tu.itemID = seedID;
            tu.itemType = EHomeItemType.EHomeItemType_Seed;
            UI_Courtyard_Plant_ItemUse.Create(tu);
        }
/// <summary>
/// isRest receives the ripe flag from CheckPlantStateByID. Batch needs a picked fertilizer with a
/// nonzero count and CheckCanField; single needs a sown, unripe cell. On both paths a fertilizer
/// already picked in an open chooser that does not report IsSeed is used; otherwise Create(false)
/// opens the chooser.
/// </summary>
private void DoShiFei()
        {
            bool isLock;
            bool isSow;
            bool isRest;
            CheckPlantStateByID(curCellID, out isLock, out isSow, out isRest);
            if (isOnClickState)
            {
                // Reads the chooser's static ChooseingID whether or not the chooser is open; 0
                // means nothing is picked.
                if (UI_Plant_ShowSeed.ChooseingID == 0)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("未选择肥料"));
                    return;
                }
                else if (CSingleton<ClientItem>.Singleton.GetItemAllCount(UI_Plant_ShowSeed.ChooseingID) == 0)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("肥料不足"));
                    return;
                }
                else if (!CSingleton<ClientCourtyard>.Singleton.CheckCanField())
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("没有可施肥的土地"));
                    return;
                }
                else
                {
                    // States other than SelfOutRoom and OtherOutRoom fall through with no tip and
                    // no action.
                    if (CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.SelfOutRoom)//自己的家园
                    {
                        if (UIManager.IsUIShowing(UIFlag.ui_plant_showseed))
                        {
                            if (!UI_Plant_ShowSeed.IsSeed)
                                UseFeiLiaoOneClick(UI_Plant_ShowSeed.ChooseingID);
                            else
                                UI_Plant_ShowSeed.Create(false);
                        }
                        else
                        {
                            UI_Plant_ShowSeed.Create(false);
                        }

                    }
                    else if (CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.OtherOutRoom)//别人的家园
                    {
                        // Visiting: a help fertilization is allowed while the count is below the
                        // daily limit, so 4 of 5 passes and 5 of 5 shows tip 6940.
                        if (CSingleton<ClientCourtyard>.Singleton.self_FeiHelpTimes < Config_t_home_constant.Singleton.Array[0].f_DailyFertilizationTimes)
                        {
                            if (UIManager.IsUIShowing(UIFlag.ui_plant_showseed))
                            {
                                if (!UI_Plant_ShowSeed.IsSeed)
                                    UseFeiLiaoOneClick(UI_Plant_ShowSeed.ChooseingID);
                                else
                                    UI_Plant_ShowSeed.Create(false);
                            }
                            else
                            {
                                UI_Plant_ShowSeed.Create(false);
                            }
                        }
                        else
                        {
                            UIMessageMgr.ShowMessageTipsById("6940");
                        }
                    }
                }

            }
            else
            {
                if (!isSow)//未种植
                {

                    if (isLock)
                    {
                        UIMessageMgr.ShowMessageTips(
                            string.Format(Localization.Get("家园{0}级解锁"), Config_t_home_field.Singleton.GetConfig((uint)curCellID).f_HomeLevelOfUnlock));
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("没有作物"));
                    }
                }
                else
                {
                    // A ripe crop is refused here.
                    if (isRest)
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("作物已成熟"));
                    }
                    else
                    {
                        if (UIManager.IsUIShowing(UIFlag.ui_plant_showseed))
                        {
                            if (!UI_Plant_ShowSeed.IsSeed)
                                UseFeiLiao(UI_Plant_ShowSeed.ChooseingID);
                            else
                                UI_Plant_ShowSeed.Create(false);
                        }
                        else
                        {
                            UI_Plant_ShowSeed.Create(false);
                        }
                    }
                }
            }
        }
/// <summary>
/// After the id, lock and count checks, CheckPlantShiFeiTimes must allow another application on
/// this cell. The message depends on selfState: GameMsg_C2S_Fertilize for one's own home,
/// GameMsg_C2S_VisitFertilizer for another's; any other state sends nothing.
/// </summary>
private void UseFeiLiao(uint seedID)
        {
            //检查：seedID==0 返回;
            if (seedID == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("未选择肥料"));
                return;
            }

            if (CSingleton<ClientCourtyard>.Singleton.CheckItemIsLock(EHomeItemType.EHomeItemType_Feri, seedID))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("道具未解锁"));
                return;
            }

            if (CSingleton<ClientItem>.Singleton.GetItemAllCount(seedID) <= 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("肥料不足"));
                return;
            }

            if (!CSingleton<ClientCourtyard>.Singleton.CheckPlantShiFeiTimes((byte) curCellID))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("不可过渡施肥"));
                return;
            }

            if (CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.SelfOutRoom)
            {
                PreparePlantAction(eCourtyardPlantAction.jiayuan_shifei, () =>
                {
                    _courtyardExternalRoom.LocalPlayer.player.SetPlantActionObjAssetShow(
                        eCourtyardPlantAction.jiayuan_shifei, false);
                    m_Panel_Mask.SetActive(false);
                    GameMsg_C2S_Fertilize msg = new GameMsg_C2S_Fertilize();
                    msg.m_nFarmlandID = (byte) curCellID;
                    msg.m_nFertilizerType = seedID;
                    CSingleton<ClientCourtyard>.Singleton.SendFertilize_Plant(msg);
                });

            }
            else if (CSingleton<ClientCourtyard>.Singleton.selfState==eCourtyardRoomState.OtherOutRoom)
            {
                PreparePlantAction(eCourtyardPlantAction.jiayuan_shifei, () =>
                {
                    _courtyardExternalRoom.LocalPlayer.player.SetPlantActionObjAssetShow(
                        eCourtyardPlantAction.jiayuan_shifei, false);
                    m_Panel_Mask.SetActive(false);
                    GameMsg_C2S_VisitFertilizer msg = new GameMsg_C2S_VisitFertilizer();
                    msg.m_nFarmlandID = (byte)curCellID;
                    msg.m_nFertilizerType = seedID;
                    // The visited home's id is sent as the visit role id.
                    msg.m_nVisitRoleID = CSingleton<ClientCourtyard>.Singleton.CurHomeID;
                    CSingleton<ClientCourtyard>.Singleton.SendClickFertilizerOther(msg);
                });
            }
            //家园：使用肥料
            //访家：使用肥料
        }
/// <summary>
/// When visiting it rechecks the daily help limit (limit 3 with self_FeiHelpTimes 3 stops here);
/// then, like UseSeedOneClick, it passes the item to UI_Courtyard_Plant_ItemUse instead of sending
/// a message.
/// </summary>
private void UseFeiLiaoOneClick(uint seedID)
        {
            //检查：seedID==0 返回;
            if (seedID == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("未选择肥料"));
                return;
            }
            //检查是否超出协助施肥次数：
            if (CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.OtherOutRoom)
            {
                if (Config_t_home_constant.Singleton.Array[0].f_DailyFertilizationTimes <=
                    CSingleton<ClientCourtyard>.Singleton.self_FeiHelpTimes)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("今日可协助施肥次数用完"));
                    return;
                }
            }

            var tu = new CourtyBuyHelp();
            tu.itemID = seedID;
            tu.itemType = EHomeItemType.EHomeItemType_Feri;
            UI_Courtyard_Plant_ItemUse.Create(tu);
        }
/// <summary>
/// Both paths ask for confirmation before walking the player. Batch needs at least one farmland
/// entry and calls SendOneClickDelPlant; single needs the selected cell to be sown and sends
/// GameMsg_C2S_DelCrops.
/// </summary>
private void DoDelPlant()
        {
            bool isLock;
            bool isSow;
            bool isRipe;
            CheckPlantStateByID(curCellID, out isLock, out isSow, out isRipe);
            if (isOnClickState)
            {
                // Counts farmland entries in the home, not the selected cell.
                if (CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapFarmland.Count > 0)
                {
                    UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("确定要铲除所有作物吗？"), () =>
                    {
                        PreparePlantAction(
                            eCourtyardPlantAction.jiayuan_chanchu, () =>
                            {
                                m_Panel_Mask.SetActive(false);
                                CSingleton<ClientCourtyard>.Singleton.SendOneClickDelPlant();
                            });
                    });
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("没有作物"));
                }
                
            }
            else
            {
                if (isSow)
                {
                    UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("确定要铲除作物吗？"), () =>
                    {
                        PreparePlantAction(
                            eCourtyardPlantAction.jiayuan_chanchu, () =>
                            {
                                m_Panel_Mask.SetActive(false);
                                GameMsg_C2S_DelCrops msg = new GameMsg_C2S_DelCrops();
                                // Uses curChooseLand, filled by the CheckPlantStateByID call
                                // above, rather than curCellID, and reads it only when the
                                // callback runs.
                                msg.m_nFieldID = curChooseLand.m_nFarmlandID;
                                CSingleton<ClientCourtyard>.Singleton.SendDelPlant(msg);
                            });
                    });
                }
                else
                {
                    if (isLock)
                    {
                        UIMessageMgr.ShowMessageTips(
                            string.Format(Localization.Get("家园{0}级解锁"), Config_t_home_field.Singleton.GetConfig((uint) curCellID).f_HomeLevelOfUnlock));
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("没有作物"));
                    }
                }
            }
        }
/// <summary>
/// Batch walks first and decides afterwards; single gives only a tip for a locked cell and walks in
/// every other case, sending a message only for an unripe crop that still needs water.
/// </summary>
private void DoWater()
        {
            bool isLock;
            bool isSow;
            bool isRipe;
            CheckPlantStateByID(curCellID, out isLock, out isSow, out isRipe);
            if (isOnClickState)
            {
                PreparePlantAction(eCourtyardPlantAction.jiayuan_jiaoshui, () =>
                {
                    _courtyardExternalRoom.LocalPlayer.player.SetPlantActionObjAssetShow(
                        eCourtyardPlantAction
                            .jiayuan_jiaoshui, false);
                    m_Panel_Mask.SetActive(false);
                    // Checked inside the callback, so the walk and action asset run even when
                    // nothing ends up sent.
                    if (CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapFarmland.Count <= 0)
                    {
                        return;
                    }
                    bool isCanSend=false;
                    // Stops at the first entry that needs water; one is enough to send the batch
                    // request.
                    foreach (var i in CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapFarmland)
                    {
                        if (CSingleton<ClientCourtyard>.Singleton.CheckPlantNeedWater(i.Value))
                        {
                            isCanSend = true;
                            break;
                        }
                    }

                    if (!isCanSend)
                    {
                        return;
                    }
                    // At home the one-click water request goes out; when visiting, the help
                    // request carries CurHomeID.
                    if (isSelfPlant)
                    {
                        CSingleton<ClientCourtyard>.Singleton.SendOneClickWaterPlant();
                    }
                    else
                    {
                        GameMsg_C2S_OneClickHelpWaterEvent msg = new GameMsg_C2S_OneClickHelpWaterEvent();
                        msg.m_nHomeRoleID = CSingleton<ClientCourtyard>.Singleton.CurHomeID;
                        CSingleton<ClientCourtyard>.Singleton.SendHelpWaterOneClickPlant(msg);
                    }
                });
                
            }
            else
            {
                if (!isSow)//未播种
                {
                    if (isLock)
                    {
                        UIMessageMgr.ShowMessageTips(
                            string.Format(Localization.Get("家园{0}级解锁"), Config_t_home_field.Singleton.GetConfig((uint) curCellID).f_HomeLevelOfUnlock));
                    }
                    else
                    {
                        // An unlocked, unsown cell still gets the walk and has the asset hidden,
                        // but no message is sent.
                        PreparePlantAction(eCourtyardPlantAction.jiayuan_jiaoshui, () =>
                        {
                            m_Panel_Mask.SetActive(false);
                            _courtyardExternalRoom.LocalPlayer.player.SetPlantActionObjAssetShow(
                                eCourtyardPlantAction.jiayuan_jiaoshui, false);
                        });
                    }
                }
                else //已种植
                {
                    if (isRipe)
                    {
                        // A ripe crop gets the same walk with no message.
                        PreparePlantAction(eCourtyardPlantAction.jiayuan_jiaoshui, () =>
                        {
                            m_Panel_Mask.SetActive(false);
                            _courtyardExternalRoom.LocalPlayer.player.SetPlantActionObjAssetShow(
                                eCourtyardPlantAction.jiayuan_jiaoshui, false);
                        });
                    }
                    else
                    {
                        PreparePlantAction(eCourtyardPlantAction.jiayuan_jiaoshui, () =>
                        {
                            m_Panel_Mask.SetActive(false);
                            _courtyardExternalRoom.LocalPlayer.player.SetPlantActionObjAssetShow(
                                eCourtyardPlantAction.jiayuan_jiaoshui, false);
                            if (isSelfPlant)
                            {
                                // Need is checked after the walk, so the cell's state at that
                                // moment decides whether the message goes out.
                                if (CSingleton<ClientCourtyard>.Singleton.CheckPlantNeedWater(curChooseLand))
                                {
                                    GameMsg_C2S_WaterPlant msg = new GameMsg_C2S_WaterPlant();
                                    msg.m_nFarmlandID = (byte) curCellID;
                                    CSingleton<ClientCourtyard>.Singleton.WaterPlant(msg);
                                }
                            }
                            else
                            {
                                if (CSingleton<ClientCourtyard>.Singleton.CheckPlantNeedWater(curChooseLand))
                                {
                                    GameMsg_C2S_HelpWaterPlant msg = new GameMsg_C2S_HelpWaterPlant();
                                    msg.m_nHomeRoleID = CSingleton<ClientCourtyard>.Singleton.CurHomeID;
                                    msg.m_nFarmlandID = (byte) curCellID;
                                    CSingleton<ClientCourtyard>.Singleton.SendHelpWaterPlant(msg);
                                }
                            }
                        });
                    }
                }
            }
        }
        #endregion

#region 其他
        //初始化浇水模块
private void InitWaterSign()
        {
            // Builds fifteen hidden sign clones under m_WaterRoot, named and keyed 1 to 15, so key
            // 3 holds an object named "3". Runs once from InitWndOnAwake; when isWaterSingShow is
            // false it builds nothing and isInitWaterSign stays false.
            if (!isWaterSingShow)
                return;
            for (int i = 1; i <= 15; i++)
            {
                // Placed at the origin; UpdateWaterPos moves each active sign onto its plot.
                var cell = GameObject.Instantiate(m_ObjWater, Vector3.zero, Quaternion.identity, m_WaterRoot.transform);
                cell.transform.localScale = Vector3.one;
                cell.SetActive(false);
                cell.name = i.ToString();
                plantWaterDic.Add((byte)i, cell);
            }

            isInitWaterSign = true;
        }
        //更新需要显示的浇水区域的显示情况
private void SetWaterSignShow()
        {
            // Called once a second from Update. At home each farmland entry's sign follows
            // CheckPlantNeedWater; when visiting, signs follow it only while
            // CheckIsHaveHelpWaterRewardTimes holds, and are hidden otherwise. Every farmland key
            // must be one of the fifteen keys in plantWaterDic, or the indexer throws
            // KeyNotFoundException.
            if (!isInitWaterSign)
                return;
            if (!isWaterSingShow)
            {
                return;
            }
            if (isSelfPlant)//自己的地块时显示
            {
                foreach (var i in CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapFarmland)
                {
                    plantWaterDic[i.Key].SetActive(CSingleton<ClientCourtyard>.Singleton.CheckPlantNeedWater(i.Value));
                }
            }
            else//其他人的地块时显示
            {
                // Computed once per tick and applied to every cell.
                bool isShowSign = CSingleton<ClientCourtyard>.Singleton.CheckIsHaveHelpWaterRewardTimes();
                foreach (var i in CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapFarmland)
                {
                    if (isShowSign)
                    {
                        plantWaterDic[i.Key].SetActive(CSingleton<ClientCourtyard>.Singleton.CheckPlantNeedWater(i.Value));
                    }
                    else
                    {
                        plantWaterDic[i.Key].SetActive(false);
                    }
                }
            }           
            // The loops above touch only cells that have a farmland entry, so signs of cells
            // without one, such as a cell just emptied, are hidden here.
            var temp = plantWaterDic.Where(x => !CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapFarmland.ContainsKey(x.Key));
            var tempList = temp.ToList();
            for (int i = 0; i < tempList.Count; i++)
            {
                tempList[i].Value.gameObject.SetActive(false);
            }
        }
        //更新浇水标识的位置
private void UpdateWaterPos()
        {
            // Runs every frame so active signs follow their plots as the scene camera moves.
            if (!isWaterSingShow)
                return;
            foreach (var i in plantWaterDic)
            {
                if (i.Value.activeSelf)
                {
                    GameObject theLand = this._courtyardExternalRoom.plantCell[i.Key];
                    // The plot's world position goes to screen space through the scene camera,
                    // then back to world space through the first UICamera's camera, with z set to
                    // 0.
                    Vector3 vel = mainCamera.WorldToScreenPoint(theLand.transform.position);
                    Vector3 now = UICamera.first.cachedCamera.ScreenToWorldPoint(vel);
                    now.z = 0;
                    i.Value.transform.position = now;
                }
            }
        }
/// <summary>
/// Shared wrapper for every action: shows m_Panel_Mask, has the local player GoToPlant for the
/// given action, and runs the callback when GoToPlant calls back. Each callback in this class hides
/// the mask itself, so a callback that never runs leaves the mask up until OnShowWnd or the
/// str_OnPlantPanelCanClick message hides it.
/// </summary>
public void PreparePlantAction(eCourtyardPlantAction _state, Action action)
        {
            m_Panel_Mask.SetActive(true);
            _courtyardExternalRoom.LocalPlayer.GoToPlant(_state, () =>
            {
                action();
                
            });
        }
/// <summary>
/// Stores the flag that gates cell detection, clears the selection, closes the chooser only when
/// the flag is false, and closes this window in both cases.
/// </summary>
private void OnEnterPlantState(bool state)
        {
            isPlanting = state;
            SetChooseedState(false);
            if (UIManager.IsUIShowing(UIFlag.ui_plant_showseed))
            {
                if (!state)
                {
                    Messenger<bool>.Broadcast("OnCloseChooseSeedWnd", false);
                }
            }
            this.Close();
        }
        //更改数值为当前土地状态值
private void CheckPlantStateByID(int cellID, out bool isLock, out bool isSow, out bool isRipe)
        {
            // Locked means the field's unlock level is above the home level: unlock level 5 with
            // home level 3 is locked, with home level 5 it is not. Sown means the cell has a
            // farmland entry; ripe comes from CheckPlanIsRipe on its plant and harvest times.
            m_mapFarmland = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapFarmland;
            isLock = true;
            isSow = false;
            isRipe = false;
            isLock = Config_t_home_field.Singleton.GetConfig((uint) cellID).f_HomeLevelOfUnlock >
                     CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_nLevel;
            // Side effect: curChooseLand becomes the entry, or null when there is none, because
            // TryGetValue writes the default on failure.
            if (m_mapFarmland.TryGetValue((byte) cellID, out curChooseLand))
            {
                isSow = true;
                isRipe = ClientCourtyard.CheckPlanIsRipe(curChooseLand.m_nPlantTime, curChooseLand.m_nHarvestTime);
            }
            else
            {
                isSow = false;
            }
        }
#endregion
#region 左侧信息，结合了一键操作
        //初始化显示
private void OnUpdateDaySeedTime()
        {
            // At home the label shows seeds used today over f_DailySeedingTimes; in any other
            // state it shows help fertilizations used over f_DailyFertilizationTimes, such as 2/5.
            // Runs on each show and on str_OnUpdateDaySeedTimes.
            if (CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.SelfOutRoom)
            {
                curSeedTimes = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_nDailySeedingTimes;
                allSeedTimes = Config_t_home_constant.Singleton.Array[0].f_DailySeedingTimes;
                m_Label_CollectCount.text =
                    string.Format(Localization.Get("每日播种次数：{0}/{1}"), curSeedTimes, allSeedTimes);
            }
            else
            {
                m_Label_CollectCount.text = string.Format(Localization.Get("今日可协助施肥次数：{0}/{1}"),
                    CSingleton<ClientCourtyard>.Singleton.self_FeiHelpTimes,
                    Config_t_home_constant.Singleton.Array[0].f_DailyFertilizationTimes);
            }

            if (m_Obj_SeedInfo.activeSelf)//如果该界面为打开状态时也需要，刷新操作；
            {
                SetSeedInfoShow(true);
            }
        }
        //蒙板状态
private void OnMaskPanelShow(bool state)
        {
            // Shows the mask for true and hides it for false; reached through
            // str_OnPlantPanelCanClick.
            m_Panel_Mask.SetActive(state);
        }
        //菜单选中状态显示
private void SetMenuBtnChoose(bool isShow, Transform pa)
        {
            // When shown, the highlight is reparented under the clicked button; when hidden it
            // stays under its last parent. Local position and scale are reset on both paths, so it
            // sits centred on its parent at unit scale.
            m_Obj_ChooseMenu.SetActive(isShow);
            if (isShow)
            {
                m_Obj_ChooseMenu.transform.parent = pa;
            }

            m_Obj_ChooseMenu.transform.localPosition = Vector3.zero;
            m_Obj_ChooseMenu.transform.localScale = Vector3.one;
        }
        //创建选中特效Prefab
private void CreateChoosePrefab(byte cellID)
        {
            // The first call creates and loads the FX_Courtyard_ZZ_001 scene effect and, in the
            // Load callback, instantiates it under the plant root's child named after the cell,
            // resetting position, scale and rotation. Later calls reuse that instance, move it to
            // the new cell's child and activate it, resetting only its position.
            if (chooseAsset == null)
            {
                chooseAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "FX_Courtyard_ZZ_001");
                chooseAsset.Load(() =>
                {
                    chooseAssetPrefab = GameObject.Instantiate(chooseAsset.Prefab) as GameObject;
                    // Without a plant root the instance stays unparented.
                    if (m_Root_zhongzhi != null)
                    {
                        chooseAssetPrefab.transform.parent = m_Root_zhongzhi.transform.Find(cellID.ToString());
                        chooseAssetPrefab.transform.localPosition = Vector3.zero;
                        chooseAssetPrefab.transform.localScale = Vector3.one;
                        chooseAssetPrefab.transform.localRotation = Quaternion.identity;
                    }
                });
            }
            else
            {
                // This path needs the first Load callback to have created chooseAssetPrefab
                // already.
                chooseAssetPrefab.transform.parent = m_Root_zhongzhi.transform.Find(cellID.ToString());
                chooseAssetPrefab.transform.localPosition = Vector3.zero;
                chooseAssetPrefab.SetActive(true);
            }


        }
        //设置选中状态特效脚本
private void SetChooseedState(bool state)
        {
            // false clears the whole selection: countdown flag, info panel, curChooseLand, and
            // curCellID set to -1. The highlight follows the flag either way once it exists; true
            // leaves the selection as it is.
            if (!state)
            {
                isShowingTime = false;
                m_Obj_SeedInfo.SetActive(false);
                curChooseLand = null;
                curCellID = -1;
                
            }

            // Unity object truthiness: false until the Load callback has instantiated it, and
            // after it is destroyed.
            if(chooseAssetPrefab)
                chooseAssetPrefab.SetActive(state);
        }
        //自动选中地块时调用，具备自动选择地块和作物信息显示
private void AutoChooseCell(byte cellID)
        {
            // Called when the player stands in a cell other than curCellID. Re-reads the farmland
            // map, shows the info panel only if the cell is sown, then stores the new id, moves
            // the highlight there and derives the menu state again.
            curChooseLand = null;
            m_mapFarmland = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapFarmland;
            if (m_mapFarmland.TryGetValue(cellID, out curChooseLand))
            {
                SetSeedInfoShow(true);
            }
            else
            {
                SetSeedInfoShow(false);
            }

            // Set after SetSeedInfoShow, which works from curChooseLand rather than from the id.
            curCellID = cellID;
            CreateChoosePrefab(cellID);
            AutoChangeMenuState();
        }
        //显示作物信息栏UI
private void SetSeedInfoShow(bool isShow)
        {
            // Shows or hides the panel, then refreshes curChooseLand by its own farmland id; when
            // that entry is gone it becomes null and the method stops.
            m_Obj_SeedInfo.SetActive(isShow);
            if (curChooseLand == null)
            {
                return;
            }

            // Looking the land up again by its own id makes the panel show the current entry from
            // the current dictionary.
            CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapFarmland.TryGetValue(curChooseLand.m_nFarmlandID,
                out curChooseLand);
            if (curChooseLand == null)
                return;
            if (isShow)
            {
                // Remaining seconds are the harvest time minus the time since planting: planted at
                // 1000, harvest time 600, server time 1300 gives 600 - 300 = 300.
                curTime = (int) (curChooseLand.m_nHarvestTime -
                                 (CSingleton<ClientPlayer>.Singleton.SavedServerTime - curChooseLand.m_nPlantTime));
                isShowingTime = true;
                UpdateItemTime();

                // Compact view when isShowLittleItemInfo is true: output and fertilizer lines are
                // hidden.
                if (isShowLittleItemInfo)
                {
                    m_PlantInfo_Bg.height = 150;
                    m_Btn_SeedInfoDrop.spriteName = "btn_plant_down";
                    m_LabelSeedOutPut.gameObject.SetActive(false);
                    m_LabelSeedShiFeiTimes.gameObject.SetActive(false);
                }
                else
                {
                    m_PlantInfo_Bg.height = 250;
                    m_Btn_SeedInfoDrop.spriteName = "btn_plant_up";


                    // Expanded view: the output count comes from parsing the seed's f_Output
                    // reward, and fertilizer use is shown as m_nFertilizerTimes over the seed's
                    // f_fertilizer.
                    GameHelper.RewardItem tempReward = GameHelper.ParseReward(
                        Config_t_home_seed.Singleton.GetConfig(curChooseLand.m_nSeedType).f_Output);
                    m_LabelSeedOutPut.text = string.Format("{0}{1}", Localization.Get("产量："), tempReward.ItemCount);
                    m_LabelSeedOutPut.gameObject.SetActive(true);
                    uint tempTimes = Config_t_home_seed.Singleton.GetConfig(curChooseLand.m_nSeedType).f_fertilizer;
                    m_LabelSeedShiFeiTimes.text = string.Format(Localization.Get("施肥次数：{0}/{1}"), curChooseLand.m_nFertilizerTimes,
                        tempTimes);
                    m_LabelSeedShiFeiTimes.gameObject.SetActive(true);

                }
            }
        }
/// <summary>
/// Negative remaining time is clamped to 0, which shows the ripe text instead of a clock. Positive
/// values print as HH:MM:SS: 3725 gives 3725 / 3600 = 1, 3725 % 3600 / 60 = 2 and 3725 % 60 = 5, so
/// 01:02:05; hours above 99 print with more digits. The name lookup needs curChooseLand to be
/// non-null.
/// </summary>
private void UpdateItemTime()
        {
            if (curTime < 0)
            {
                curTime = 0;
            }

            m_LabelSeedName.text = Config_t_item.Singleton.GetConfig(curChooseLand.m_nSeedType).f_Name;
            m_LabelSeedTime.text = curTime > 0
                ? string.Format("{0}:{1}:{2}", (curTime / 3600).ToString("D2"), (curTime % 3600 / 60).ToString("D2"),
                    (curTime % 60).ToString("D2"))
                : Localization.Get("已成熟");
        }
        //自动切换操作模式
private void AutoChangeMenuState()
        {

            // While unlocked, curState comes from the selected cell. Own home: ripe gives shouhuo,
            // unripe gives shifei, and in batch mode allshouhuo or allshifei. Visited home: ripe
            // gives water, unripe gives shifei or allshifei. No sown cell gives bozhong at home
            // and water when visiting. Locked or not, the start label and sprite then follow
            // curState; none leaves them as they were.
            if (!isLockMenuStat)
            {
                //已选择地块
                if (curChooseLand != null)
                {
                    if (isSelfPlant)
                    {
                        //成熟
                        if (ClientCourtyard.CheckPlanIsRipe(curChooseLand.m_nPlantTime, curChooseLand.m_nHarvestTime))
                        {
                            curState = isOnClickState ? PlantMenuType.allshouhuo : PlantMenuType.shouhuo;
                        }
                        else//未成熟
                        {
                            curState = isOnClickState ? PlantMenuType.allshifei : PlantMenuType.shifei;
                        }
                    }
                    else
                    {
                        if (ClientCourtyard.CheckPlanIsRipe(curChooseLand.m_nPlantTime, curChooseLand.m_nHarvestTime))
                        {
                            curState = PlantMenuType.water;
                        }
                        else
                        {
                            curState = isOnClickState ? PlantMenuType.allshifei : PlantMenuType.shifei;
                        }
                    }
                }
                else//无播种地块
                {
                    curState = isSelfPlant ? PlantMenuType.bozhong : PlantMenuType.water;
                }
            }

            switch (curState)
            {
                case PlantMenuType.shouhuo:
                    m_Label_StartLabel.text = Localization.Get("收获");
                    m_Sprite_StartSprite.spriteName = "btn_harvest_b";
                    break;
                case PlantMenuType.bozhong:
                    m_Label_StartLabel.text = Localization.Get("播种");
                    m_Sprite_StartSprite.spriteName = "btn_sow_b";
                    break;
                case PlantMenuType.shifei:
                    m_Label_StartLabel.text = Localization.Get("施肥");
                    m_Sprite_StartSprite.spriteName = "btn_addbuff_b";
                    break;
                case PlantMenuType.water:
                    m_Label_StartLabel.text = Localization.Get("浇水");
                    m_Sprite_StartSprite.spriteName = "btn_water_b";
                    break;
                case PlantMenuType.yichu:
                    m_Label_StartLabel.text = Localization.Get("铲除");
                    m_Sprite_StartSprite.spriteName = "btn_removeplant_b";
                    break;
                case PlantMenuType.allshouhuo:
                    m_Label_StartLabel.text = Localization.Get("全部收获");
                    m_Sprite_StartSprite.spriteName = "btn_harvest_b";
                    break;
                case PlantMenuType.allbozhong:
                    m_Label_StartLabel.text = Localization.Get("全部播种");
                    m_Sprite_StartSprite.spriteName = "btn_sow_b";
                    break;
                case PlantMenuType.allshifei:
                    m_Label_StartLabel.text = Localization.Get("全部施肥");
                    m_Sprite_StartSprite.spriteName = "btn_addbuff_b";
                    break;
                default:
                    break;
            }
        }
        #endregion
#region UI时间轴Update
        //ui时间轴统一更新
private void Update()
        {
            // Nothing runs until InitWndOnAwake has cached the room. Two accumulators drive the
            // ticks: sign positions every frame, sign visibility and the countdown every second,
            // and cell detection every 0.1 s. Resetting a timer to 0 drops its overshoot, so ticks
            // run a little slower than the nominal interval.
            if(_courtyardExternalRoom == null)
                return;
            timer += Time.deltaTime;
            timer2 += Time.deltaTime;
            if (isWaterSingShow)
            {
                UpdateWaterPos();
            }

            if (timer >= 1)
            {
                timer = 0;
                SetWaterSignShow();
                // Re-reads the selected cell's entry each second so the panel follows changes to
                // the farmland map; a cell that has lost its entry leaves curChooseLand null, and
                // the panel is hidden below.
                if (curCellID != -1)
                {
                    m_mapFarmland = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapFarmland;
                    m_mapFarmland.TryGetValue((byte)curCellID, out curChooseLand);
                }
                if (isShowingTime && curChooseLand != null)
                {
                    if (!m_Obj_SeedInfo.activeSelf)
                        SetSeedInfoShow(true);
                    // Recomputed from server time each second and then lowered by one more second
                    // before display, so a computed 300 shows as 299.
                    curTime = (int)(curChooseLand.m_nHarvestTime -
                                    (CSingleton<ClientPlayer>.Singleton.SavedServerTime - curChooseLand.m_nPlantTime));
                    curTime--;
                    UpdateItemTime();
                }
                else
                {
                    m_Obj_SeedInfo.SetActive(false);
                }
            }
            //每0.1秒检测一次当前所在地块
            if (timer2 > 0.1f)
            {
                timer2 = 0;
                UpdatePlantForHarfSecond();
            }
        }
        /// <summary>
        /// Last collider hit by the detection step and its parsed cell id, kept as fields between
        /// ticks.
        /// </summary>
        private BoxCollider curCellCollider;
        private byte tempID;
        //更新 检测是否进入种植地
private void UpdatePlantForHarfSecond()
        {
            // Runs every 0.1 s from Update while isPlanting holds. It takes the first cell
            // collider whose bounds contain the player's position; a new cell goes to
            // AutoChooseCell, the same cell does nothing, and no cell clears the selection and
            // hides the panel.
            if (isPlanting)
            {
                curCellCollider = cellColliders.Find((x) => x.bounds.Contains(m_LocalPlayer.transform.position));
                // Unity object truthiness: List.Find returns null when no collider contains the
                // player.
                if (curCellCollider)
                {
                    // byte.Parse throws if a collider's name is not a number from 0 to 255.
                    tempID = byte.Parse(curCellCollider.name);
                    if (curCellID != tempID)
                    {
                        AutoChooseCell(tempID);
                    }
                    
                }
                else
                {
                    SetChooseedState(false);
                    SetSeedInfoShow(false);
                }
            }
        }
#endregion
#region Widow界面回调
        //离开界面
public override void OnHideWnd()
        {
            // Removes the player's plant mode asset and, if the highlight was ever loaded,
            // destroys the effect asset and its instance.
            base.OnHideWnd();
            // curCellID is static, so this value carries over to the next time the window opens.
            curCellID = 0;
            if (_courtyardExternalRoom != null)
                _courtyardExternalRoom.LocalPlayer.player.DestroyPlantModeAsset();
            if (chooseAsset != null)
            {
                chooseAsset.Destroy();
                GameObject.DestroyImmediate(chooseAssetPrefab);
            }
        }
#endregion
        //种植引导用数据
#region 种植引导用数据
        private bool isShowingTime = false;
        /// <summary>
        /// Remaining seconds for the selected crop; clamped at 0 in UpdateItemTime.
        /// </summary>
        private int curTime = 0;
        /// <summary>
        /// Seconds since the last one-second tick in Update.
        /// </summary>
        private float timer = 0;
        /// <summary>
        /// Seconds since the last 0.1 s cell detection.
        /// </summary>
        private float timer2 = 0;
        /// <summary>
        /// Start button actions; the all variants share their Do method with the single form, and
        /// none dispatches nothing.
        /// </summary>
        public enum PlantMenuType
        {
            none,
            shouhuo,
            bozhong,
            shifei,
            yichu,
            water,
            allshouhuo,
            allbozhong,
            allshifei
        }
#endregion
    }
}
