/*
 * Runs a character preview window opened from the bag. On show it scans the player's equipped
 * clothing for a vehicle, wings and a body outfit, then loads a UI model of the player. Buttons
 * switch the previewed sex, ride mode, wings and spirit visibility, play single, double or entry
 * actions, rotate the model, open the background picker and take a screenshot. CurCharacter picks
 * between the own-sex and opposite-sex models, and the isShowRide, isShowWing and isShowSpirit
 * flags are reapplied after each reload. Most actions destroy all models, start an asynchronous
 * load, and poll once per frame in a coroutine until the needed model field is non-null.
 */
using ClientData; using GameHelper = JallaRa.GameHelper;
using Common;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Bag_PreviewWnd : UIWndBase
    {
        /// <summary>
        /// Tags the window with the bag-preview flag, the same flag passed as the source window
        /// when the bag, cloth-scene and share windows are opened from here.
        /// </summary>
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_bag_preview;
        }

        //按钮切换Root
        [SerializeField] UI_PreviewDressedUpBg dressedUpBg;
        /// <summary>
        /// Background list root; the first press of either show/hide toggle deactivates it.
        /// </summary>
        [SerializeField] GameObject BgList;
        [SerializeField] GameObject m_IsShowBtnL;
        [SerializeField] GameObject m_IsShowBtnR;
        /// <summary>
        /// Each entry's GameObject name must match a ClickType member name, ignoring case, because
        /// OnBtnClick parses the name with Enum.Parse, which throws ArgumentException when no
        /// member matches. ClickIsShowBtn also matches some entries by exact name.
        /// </summary>
        [SerializeField] List<GameObject> m_BtnList;
        /// <summary>
        /// The spriteName of these button sprites holds the visible state, and the enter-action
        /// sprite name is also read back as a gate in OnBtnClick.
        /// </summary>
        [SerializeField] UISprite m_Btn_SwitchSex;
        [SerializeField] UISprite m_Btn_SwitchRideMode;
        [SerializeField] UISprite m_Btn_SwitchFlyMode;
        [SerializeField] UISprite m_Btn_SwitchSpiritMode;
        [SerializeField] UISprite m_Btn_Btn_IsRotate;
        [SerializeField] UISprite m_Btn_EnterAct;
        /// <summary>
        /// Displays whichever model is set as TargetPlayer; its ui_Tx texture is switched off while
        /// a model loads and back on once it is assigned.
        /// </summary>
        [SerializeField] UICharacterTextureCtrl m_CharacterCtrl;
        [SerializeField] UITextureEx m_TxBg;


        //换背景
        private List<EffectAssetItem> m_BgEffectList = new List<EffectAssetItem>();
        [SerializeField] private GameObject m_bgRoot;

        /// <summary>
        /// Every dress-up goods entry, read once in InitWndOnAwake.
        /// </summary>
        private List<ClientDressupData> m_DressupDataAll;
        /// <summary>
        /// Type-2 dress-up entries: the owned or default ones first, then the unowned ones, each
        /// group in descending f_FirstOrder.
        /// </summary>
        private List<ClientDressupData> m_DressupData = new List<ClientDressupData>();
        private List<ClientDressupData> m_DressupDataUnown = new List<ClientDressupData>();
        /// <summary>
        /// Current dress-up selection; a nonzero m_nBackground replaces the default background id
        /// in OnShowWnd.
        /// </summary>
        private CurrDressedUp m_CurrSelectData = new CurrDressedUp();
        private List<GameObject> m_BgObjList = new List<GameObject>();

        
        /// <summary>
        /// Sets the active state of every button in m_BtnList, without the name exceptions that
        /// ClickIsShowBtn applies.
        /// </summary>
        public void BtnShow(bool isShow)
        {
            var count = m_BtnList.Count;
            for (int i = 0; i < count; i++)
            {
                m_BtnList[i].gameObject.SetActive(isShow);
            }
        }

        /// <summary>
        /// Member names double as button object names, so renaming a member or a button object
        /// breaks the parse in OnBtnClick.
        /// </summary>
        public enum ClickType
        {
            Btn_SwitchSex,
            Btn_SwitchRideMode,
            Btn_SwitchFlyMode,
            Btn_SwitchSpiritMode,
            Btn_SingleAct,
            Btn_DoubleAct,
            Btn_BackGround,//背景开关
            Btn_EnterAct,
            Btn_IsScreen,
            Btn_IsRotate,
            Btn_Back,
        }
        //人物部分
        MallFittingClothesLogic m_FittingLogic;
        private ClientItemData wingData;//翅膀
        private ClientItemData vehicleData;//坐骑
        private Item_t_equip vehicleCfg;//坐骑
        /// <summary>
        /// The last coat, suit, pants or dress found among the equipped clothing. It decides
        /// isHaveEnterAni and the item passed to the cloth scene.
        /// </summary>
        private ClientItemData equipData;//待机动作装备

        /// <summary>
        /// Card picked at random by the last single or double action.
        /// </summary>
        Item_t_animation_card currActionCfg;
        Dictionary<uint, Item_t_animation_card> actionCfgDic;

        /// <summary>
        /// Press counter for the show/hide toggles. It cycles 1, 2, 3 and is reset to 0 on the
        /// third press.
        /// </summary>
        private uint clickTimes = 0;
        private uint m_SelectID;
        /// <summary>
        /// Set only in OnShowWnd, to 3 when the own sex is Boy and 1 otherwise. It is used as the
        /// Config_t_default_fashion key and as the couple model argument to ShowCoupleModels, and
        /// SwitchSex does not change it.
        /// </summary>
        private uint m_CoupleID;
        /// <summary>
        /// "man" or "woman", joined into the sex button sprite name, for example "sex_man".
        /// </summary>
        private string m_Sex;

        /// <summary>
        /// Ride button state read by SwitchRideMode after it increments: 1 single ride, 2 double
        /// ride or dismount, 3 dismount. It is reset to 0 on dismount, and HideRide also resets it.
        /// </summary>
        private uint clickRideTimes;
        private bool isShowRide = false;
        private bool isShowSpirit;
        private bool isShowWing;
        private bool isHaveEnterAni;
        private bool isRotate;

        /// <summary>
        /// True once a double action starts and false again after a single or entry action. While
        /// it is true, SwitchFlyMode does not call CheckCanFly.
        /// </summary>
        private bool isDouble;

        /// <summary>
        /// Degrees turned so far in the current rotation, summed in Update and zeroed by
        /// StopRotate.
        /// </summary>
        private float angle;

        private Sex_Type m_SelfSex;
        private Sex_Type m_SelectedSex;

        NewPlayer.UIPlayer _selfCharacter;
        NewPlayer.UIPlayer _otherCharacter;
        NewPlayer.UIPlayer _coupleCharacter;
        /// <summary>
        /// Returns _otherCharacter when the previewed sex differs from the player's own sex,
        /// otherwise _selfCharacter. It is null while that model is loading or after
        /// DestroyAllCharacter, which is why the coroutines poll it. It never returns the couple
        /// model.
        /// </summary>
        private NewPlayer.UIPlayer CurCharacter
        {
            get
            {
                if (m_SelectedSex != m_SelfSex)
                {
                    return _otherCharacter;
                }
                else
                {
                    return _selfCharacter;
                }
            }
        }
        /// <summary>
        /// Equip configs that share equipData's nonzero f_GroupID, filled in OnShowWnd.
        /// </summary>
        private List<Item_t_equip> otherEquipList = new List<Item_t_equip>();
        /// <summary>
        /// Items built from otherEquipList whose item config needs the other sex. When this list is
        /// non-empty, it replaces the costumes of the opposite-sex and couple models.
        /// </summary>
        private List<ClientData.ClientItemData> otherCharacterEquipList = new List<ClientData.ClientItemData>();

        /// <summary>
        /// Runs once when the window wakes. It splits and orders the dress-up list, then binds the
        /// toggle and button click handlers. Entries with a null config or an f_Type other than 2
        /// are dropped.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            m_SelfSex = ClientData.ClientPlayer.Singleton.RoleInfo.RoleSex;
            m_CurrSelectData = ClientData.ClientPlayer.Singleton.GetCurrDressedUp;
            m_DressupDataAll = ClientData.ClientDressup.Singleton.GetDressUpGoods();
            
            //获取列表数据

            for (int i = 0; i < m_DressupDataAll.Count; i++)
            {
                if (m_DressupDataAll[i].DressupConfig != null)
                {
                    // Example: a type-2 entry that is owned, or that has f_Default 1 even though
                    // it is unowned, goes to m_DressupData. A type-2 entry that is neither goes to
                    // m_DressupDataUnown.
                    if ((m_DressupDataAll[i].DressupConfig.f_Type == 2 && m_DressupDataAll[i].Have)
                        || (m_DressupDataAll[i].DressupConfig.f_Type == 2 && m_DressupDataAll[i].DressupConfig.f_Default == 1))
                    {
                        m_DressupData.Add(m_DressupDataAll[i]);
                    }
                    else
                         if (m_DressupDataAll[i].DressupConfig.f_Type == 2
                        && !m_DressupDataAll[i].Have)
                    {
                        m_DressupDataUnown.Add(m_DressupDataAll[i]);
                    }
                }
            }
            // The negated comparison sorts in descending order, so f_FirstOrder values 5, 9, 1
            // come out as 9, 5, 1. List.Sort is not stable, so the order of equal values is not
            // fixed.
            m_DressupData.Sort((ClientDressupData x, ClientDressupData y) =>
            {
                return -x.DressupConfig.f_FirstOrder.CompareTo(y.DressupConfig.f_FirstOrder);
            });
            m_DressupDataUnown.Sort((ClientDressupData x, ClientDressupData y) =>
            {
                return -x.DressupConfig.f_FirstOrder.CompareTo(y.DressupConfig.f_FirstOrder);
            });
            // Unowned entries are appended after the sorted owned and default entries, so the
            // owned group always comes first.
            foreach (var item in m_DressupDataUnown)
            {
                m_DressupData.Add(item);
            }
            // Both side toggles share one handler, and therefore one clickTimes counter.
            UIEventListener.Get(m_IsShowBtnL).onClick = ClickIsShowBtn;
            UIEventListener.Get(m_IsShowBtnR).onClick = ClickIsShowBtn;
            
            var count = m_BtnList.Count;
            for (int i = 0; i < count; i++)
            {
                UIEventListener.Get(m_BtnList[i]).onClick = OnBtnClick;
            }
            // Adds safe-area components to the left and right anchor panels, found by path under
            // this window.
            SafeArea.AddComponent(transform.Find("Panel20/Anchor_CL"), ESafeArea.Left, null, false, ESafeAreaOffset.All);
            SafeArea.AddComponent(transform.Find("Panel20/Anchor_CR"), ESafeArea.Right, null, false, ESafeAreaOffset.All);
        }

        /// <summary>
        /// Each time the window is shown, it gathers the equipped vehicle, wings and body outfit,
        /// builds the opposite-sex outfit list, sets the button sprites from the flags, and loads
        /// the player's model last.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            dressedUpBg.Init(ClientData.ClientPlayer.Singleton.GetCurrDressedUp, true);
            if (m_FittingLogic == null)
            {
                m_FittingLogic = new MallFittingClothesLogic();
            }
            // When several equipped items share a category, the last one in the list wins for
            // vehicleData, wingData and equipData.
            foreach (var item in ClientData.ClientClothGroups.Singleton.GetCurrentEquipedCloth())
            {
                if (item.ConfigData.f_Type2 == (uint)Equip_Type2.Vehicle)
                {
                    isShowRide = true;
                    vehicleData = item;
                    vehicleCfg = Config_t_equip.Singleton.GetConfig(vehicleData.ItemID);
                }
                if (item.ConfigData.f_Type2 == (uint)Equip_Type2.Wing)
                {
                    isShowWing = true;
                    wingData = item;
                }
                if (item.ConfigData.f_Type2 == (uint)Equip_Type2.Coat
                    || item.ConfigData.f_Type2 == (uint)Equip_Type2.Suit
                    || item.ConfigData.f_Type2 == (uint)Equip_Type2.Pants
                    || item.ConfigData.f_Type2 == (uint)Equip_Type2.Dress)
                {
                    Item_t_equip equipCfg = Config_t_equip.Singleton.GetConfig(item.ItemID);
                    equipData = item;
                    // Because this is set in the same pass as equipData, a true isHaveEnterAni
                    // always means equipData is non-null. ShowEnterAct relies on that through the
                    // sprite gate.
                    isHaveEnterAni = equipCfg.f_EnterAction == 1;
                }
            }
            // Example: if the outfit's config has f_GroupID 7, every equip config with group 7 is
            // collected. Those whose item f_SexNeed differs from the player's own value (0 for a
            // boy, 1 for a girl) become the opposite-sex outfit.
            if (equipData != null)
            {
                Item_t_equip equipCfg = Config_t_equip.Singleton.GetConfig(equipData.ItemID);
                if (equipCfg.f_GroupID > 0)
                {
                    foreach (var pair in Config_t_equip.Singleton.configDic)
                    {
                        if (pair.Value.f_GroupID == equipCfg.f_GroupID)
                        {
                            otherEquipList.Add(pair.Value);
                        }
                    }
                    int selfSexNeed = m_SelfSex == Sex_Type.Boy ? 0 : 1;
                    foreach (var equip in otherEquipList)
                    {
                        if (Config_t_item.Singleton.GetConfig(equip.f_ItemID).f_SexNeed != selfSexNeed)
                        {
                            otherCharacterEquipList.Add(ClientItemData.CreateItem(equip.f_ItemID));
                        }
                    }
                }
            }
            // With a vehicle worn, the counter starts at 1, so the first ride click moves to case
            // 2 (double ride or dismount).
            if (isShowRide)
            {
                clickRideTimes++;
            }
            isShowSpirit = false;
            // The preview always starts on the player's own sex, so CurCharacter resolves to
            // _selfCharacter.
            m_SelectedSex = m_SelfSex;
            m_FittingLogic.InitData(m_SelectedSex);
            m_Sex = m_SelectedSex == Sex_Type.Boy ? "man" : "woman";
            m_CoupleID = m_SelectedSex == Sex_Type.Boy ? 3u : 1u;
            m_Btn_SwitchSex.spriteName = "sex_" + m_Sex;
            m_Btn_SwitchRideMode.spriteName = isShowRide ? "single_ride" : "hide_ride";
            m_Btn_SwitchFlyMode.spriteName = isShowWing ? "fly" : "hide_fly";
            m_Btn_SwitchSpiritMode.spriteName = isShowSpirit ? "sprite" : "hide_sprite";
            m_Btn_EnterAct.spriteName = isHaveEnterAni ? "act_enter" : "hide_act_enter";

            // Picks the background id, with the current selection's nonzero value taking priority
            // over the default.
            uint bgId = ClientData.ClientDressup.Singleton.DefaultBgId;
            if (m_CurrSelectData.m_nBackground != 0)
            {
                bgId = m_CurrSelectData.m_nBackground;
            }
            for (int i = 0; i < m_DressupData.Count; i++)
            {
                if (m_DressupData[i].ItemID == bgId)
                {
                    break;
                }
            }
            // Runs after the flags are set, because the load callback reads isShowWing and
            // isShowRide to strip hidden costumes.
            LoadModel();
        }

        /// <summary>
        /// Clears the dress-up lists, destroys every preview model, and destroys the background
        /// effects and objects.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            m_DressupDataAll.Clear();
            m_DressupData.Clear();
            DestroyAllCharacter();
            if (m_BgEffectList != null)
            {
                for (int i = 0; i < m_BgEffectList.Count; i++)
                {
                    m_BgEffectList[i].Destroy();
                    m_BgEffectList.Clear();
                }
            }
            if (m_BgObjList != null)
            {
                for (int i = 0; i < m_BgObjList.Count; i++)
                {
                    Destroy(m_BgObjList[i]);
                    m_BgObjList.Clear();
                }
            }
        }

        /// <summary>
        /// Dispatches on the clicked object's name, parsed to ClickType. Ride needs an equipped
        /// vehicle, and the entry action needs the enabled enter sprite.
        /// </summary>
        private void OnBtnClick(GameObject go)
        {
            switch ((ClickType)Enum.Parse(typeof(ClickType), go.name, true))
            {
                case ClickType.Btn_SwitchSex:
                    StartCoroutine(SwitchSex());
                    break;
                case ClickType.Btn_SwitchRideMode:
                    if (vehicleData != null)
                    {
                        StartCoroutine(SwitchRideMode());
                    }
                    break;
                case ClickType.Btn_SwitchFlyMode:
                    SwitchFlyMode();
                    break;
                case ClickType.Btn_SwitchSpiritMode:
                    SwitchSpiritMode();
                    break;
                case ClickType.Btn_SingleAct:
                    StartCoroutine(ShowSingleAct());
                    break;
                case ClickType.Btn_DoubleAct:
                    StartCoroutine(ShowDoubleAct());
                    break;
                case ClickType.Btn_BackGround:
                    ShowBackGround();
                    break;
                case ClickType.Btn_EnterAct:
                    // The sprite reads "act_enter" only when isHaveEnterAni was true at the last
                    // sprite refresh, so this also guarantees that equipData is set.
                    if (m_Btn_EnterAct.spriteName == "act_enter")
                    {
                        StartCoroutine(ShowEnterAct());
                    }
                    break;
                case ClickType.Btn_IsScreen:
                    ScreenShot();
                    break;
                case ClickType.Btn_IsRotate:
                    StartRotate();
                    break;
                case ClickType.Btn_Back:
                    ClickGoBack();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Closes this window and reopens the bag, passing the preview flag as the source window.
        /// </summary>
        private void ClickGoBack()
        {
            UIManager.HideUIWnd(UIID);
            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_bag_preview);
        }

        /// <summary>
        /// Three-step cycle. The first press hides the background list and every button except
        /// Btn_IsScreen. The second hides every button. The third restores the buttons, except that
        /// Btn_SwitchSpiritMode stays hidden and Btn_EnterAct shows only for the own sex with an
        /// enter animation, then resets the counter.
        /// </summary>
        private void ClickIsShowBtn(GameObject go)
        {
            clickTimes++;
            switch (clickTimes)
            {
                case 1:
                    if (BgList.activeSelf)
                    {
                        BgList.SetActive(false);
                    }
                    var count = m_BtnList.Count;
                    for (int i = 0; i < count; i++)
                    {
                        if (m_BtnList[i].name != "Btn_IsScreen")
                        {
                            m_BtnList[i].SetActive(false);
                        }
                    }
                    break;
                case 2:
                    count = m_BtnList.Count;
                    for (int i = 0; i < count; i++)
                    {
                        m_BtnList[i].SetActive(false);
                    }
                    break;
                case 3:
                    count = m_BtnList.Count;
                    for (int i = 0; i < count; i++)
                    {
                        if (m_BtnList[i].name == "Btn_EnterAct")
                        {
                            if (m_SelectedSex == m_SelfSex)
                            {
                                m_BtnList[i].SetActive(isHaveEnterAni);
                            }
                            else
                            {
                                m_BtnList[i].SetActive(false);
                            }
                        }
                        else if (m_BtnList[i].name == "Btn_SwitchSpiritMode")
                        {
                            m_BtnList[i].SetActive(false);
                        }
                        else
                        {
                            m_BtnList[i].SetActive(true);
                        }
                    }
                    clickTimes = 0;
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Rebuilds the models for the other sex. It reloads the player's model and waits for it,
        /// adjusts costumes on CurCharacter (still under the old sex) and drops its camera, then
        /// flips m_SelectedSex and sets up the model for the new sex.
        /// </summary>
        IEnumerator SwitchSex()
        {
            DestroyAllCharacter();
            LoadModel();
            // Waits for LoadModel's callback to assign _selfCharacter.
            while (_selfCharacter == null)
            {
                yield return null;
            }
            // DestroyAllCharacter nulled _otherCharacter, so when the old selection was the other
            // sex, CurCharacter is null here and this block is skipped.
            if (CurCharacter != null)
            {
                if (m_SelectedSex == m_SelfSex)
                {
                    CurCharacter.ChangeAllCostumes(ClientClothGroups.Singleton.GetCurrentEquipedCloth(), false);
                }
                else
                {
                    CurCharacter.PutOffAllCostumes();
                }
                CurCharacter.DestroyRoleCamera();
            }
            // Flipping only now means CurCharacter switches to the other model only after the
            // reloaded own model has been handled.
            m_SelectedSex = m_SelectedSex == Sex_Type.Girl ? Sex_Type.Boy : Sex_Type.Girl;
            m_Sex = m_SelectedSex == Sex_Type.Boy ? "man" : "woman";
            m_FittingLogic.InitData(m_SelectedSex);
            m_Btn_SwitchSex.spriteName = "sex_" + m_Sex;

            // The ride counter is restarted the same way OnShowWnd does it: 1 when a ride is
            // shown, otherwise 0.
            clickRideTimes = 0;

            if (isShowRide)
            {
                clickRideTimes++;
            }
            m_Btn_SwitchRideMode.spriteName = isShowRide ? "single_ride" : "hide_ride";

            // Back on the own sex: hidden vehicle or wings are removed, a camera is ensured, and
            // the display is pointed at the own model.
            if (m_SelectedSex == m_SelfSex)
            {
                if (!isShowRide && vehicleData != null)
                {
                    CurCharacter.PutOffOneCostumes(vehicleData);
                }
                if (!isShowWing && wingData != null)
                {
                    CurCharacter.PutOffOneCostumes(wingData);
                }
                //相机
                if (_selfCharacter.playerCamer == null)
                {
                    _selfCharacter.CreateRoleCamera();
                }
                m_CharacterCtrl.TargetPlayer = _selfCharacter;
                RefreshSpirit();
                m_Btn_EnterAct.spriteName = isHaveEnterAni ? "act_enter" : "hide_act_enter";
            }
            else
            {
                if (_otherCharacter == null)
                {
                    // m_SelectedSex is already flipped, so CurCharacter now means _otherCharacter,
                    // and the loop waits for that load's callback.
                    StartCoroutine(LoadOtherCharacterModel());
                    while (CurCharacter == null)//等待模型加载完
                    {
                        yield return null;
                    }
                    RefreshSpirit();
                    m_Btn_EnterAct.spriteName = isHaveEnterAni ? "act_enter" : "hide_act_enter";
                }
                else
                {
                    if (m_CharacterCtrl.TargetPlayer != _otherCharacter)
                    {
                        if (isShowRide)
                        {
                            CurCharacter.PutOnOneCostumes(vehicleData, false);
                        }
                        if (isShowWing)
                        {
                            CurCharacter.PutOnOneCostumes(wingData, false);
                        }
                        //相机
                        if (_otherCharacter.playerCamer == null)
                        {
                            _otherCharacter.CreateRoleCamera();
                        }
                        m_CharacterCtrl.TargetPlayer = _otherCharacter;
                        RefreshSpirit();
                        m_Btn_EnterAct.spriteName = isHaveEnterAni ? "act_enter" : "hide_act_enter";
                    }
                }
            }

        }

        /// <summary>
        /// Advances clickRideTimes and rebuilds the models for the new state. Example with a worn
        /// vehicle: the counter is 1 after show, and a click makes it 2. If f_RidePosition is 1, a
        /// couple model is loaded and mounted as a passenger; otherwise the model dismounts and the
        /// counter returns to 0. The click after that makes it 1 again (single ride).
        /// </summary>
        IEnumerator SwitchRideMode()
        {
            clickRideTimes++;
            // Rotation is stopped because the model it turns is being destroyed.
            DestroyAllCharacter();
            StopRotate();
            switch (clickRideTimes)
            {
                case 1://单人载具播动作
                    isShowRide = true;
                    if (m_SelfSex == m_SelectedSex)
                    {
                        LoadModel();
                    }
                    else
                    {
                        StartCoroutine(LoadOtherCharacterModel());
                    }
                    while (CurCharacter == null)
                    {
                        yield return null;
                    }
                    if (!isShowWing && wingData != null)
                    {
                        CurCharacter.PutOffOneCostumes(wingData);
                    }
                    CurCharacter.RideOnVehicle();
                    m_Btn_SwitchRideMode.spriteName = "single_ride";
                    break;
                case 2://双人载具播动作
                    if (vehicleCfg.f_RidePosition == 1)
                    {
                        isShowRide = true;
                        StartCoroutine(LoadCoupleModel());
                        while (CurCharacter == null || _coupleCharacter == null)
                        {
                            yield return null;
                        }
                        CurCharacter.RideOnVehicle();
                        // The passenger is placed on the driver's current vehicle, so the driver
                        // must ride first.
                        _coupleCharacter.model.PassengerOnVehicle(CurCharacter.model.CurrentVehicle);
                        m_Btn_SwitchRideMode.spriteName = "double_ride";
                    }
                    else
                    {
                        //dissmount
                        if (m_SelfSex == m_SelectedSex)
                        {
                            LoadModel();
                        }
                        else
                        {
                            StartCoroutine(LoadOtherCharacterModel());
                        }
                        while (CurCharacter == null)
                        {
                            yield return null;
                        }
                        isShowRide = false;
                        if (!isShowWing && wingData != null)
                        {
                            CurCharacter.PutOffOneCostumes(wingData);
                        }
                        CurCharacter.RideDownVehicle();
                        m_Btn_SwitchRideMode.spriteName = "hide_ride";
                        clickRideTimes = 0;
                    }
                    break;
                // Reached only after a double ride, because a counter of 2 without double-ride
                // support resets to 0.
                case 3://3次点击，取消骑乘
                    if (m_SelfSex == m_SelectedSex)
                    {
                        LoadModel();
                    }
                    else
                    {
                        StartCoroutine(LoadOtherCharacterModel());
                    }
                    while (CurCharacter == null)
                    {
                        yield return null;
                    }
                    isShowRide = false;
                    CurCharacter.RideDownVehicle();
                    if (!isShowWing)
                    {
                        CurCharacter.PutOffOneCostumes(wingData);
                    }
                    m_Btn_SwitchRideMode.spriteName = "hide_ride";
                    clickRideTimes = 0;
                    break;
                default:
                    break;
            }
            // Every ride change finishes by updating the spirit state for the new models.
            HideSpirit();
        }

        /// <summary>
        /// Flips the spirit flag only when the current model has a spirit, then reapplies it.
        /// CurCharacter must already be loaded.
        /// </summary>
        void SwitchSpiritMode()
        {
            if (CurCharacter.model.CurrSpirit != null)
            {
                isShowSpirit = !isShowSpirit;
            }
            RefreshSpirit();
        }
        /// <summary>
        /// Applies isShowSpirit to the spirit's top part and to every renderer under its object,
        /// then updates the sprite. It does nothing while no model or no spirit exists.
        /// </summary>
        private void RefreshSpirit()
        {
            if (CurCharacter != null && CurCharacter.model.CurrSpirit != null)
            {
                CurCharacter.model.CurrSpirit.SetTopActive(isShowSpirit);
                Renderer[] renders = CurCharacter.model.CurrSpirit.SpiritObject.GetComponentsInChildren<Renderer>();
                foreach (var render in renders)
                {
                    render.enabled = isShowSpirit;
                }
                m_Btn_SwitchSpiritMode.spriteName = isShowSpirit ? "sprite" : "hide_sprite";
            }
        }


        //模拟单人动作(随机动作)
        IEnumerator ShowSingleAct()
        {
            // A couple model from a double action is replaced by a single model of the selected
            // sex before the single action plays.
            if (_coupleCharacter != null)
            {
                StopRotate();
                DestroyAllCharacter();
                if (m_SelectedSex == m_SelfSex)
                {
                    LoadModel();
                }
                else
                {
                    StartCoroutine(LoadOtherCharacterModel());
                }
                while (CurCharacter == null)//等待模型加载完
                {
                    yield return null;
                }
            }

            isDouble = false;
            HideRide();
            HideSpirit();

            if (!isShowRide && vehicleData != null)
            {
                CurCharacter.PutOffOneCostumes(vehicleData);
            }
            // Cards with f_preview_id 1 are keyed 0..n-1 in the order they are found. Random.Range
            // with int arguments excludes the upper bound, so with 5 cards the index is 0 to 4. At
            // least one such card must exist for the key to be found.
            Dictionary<uint, Item_t_animation_card> dic = new Dictionary<uint, Item_t_animation_card>();
            uint id = 0;
            uint index = 0;

            actionCfgDic = Config_t_animation_card.Singleton.configDic;
            foreach (var item in actionCfgDic)
            {
                if (item.Value.f_preview_id == 1)
                {
                    dic.Add(index, item.Value);
                    index++;
                }
            }
            if (dic != null)
            {
                id = (uint)UnityEngine.Random.Range(0, dic.Count);
                currActionCfg = dic[id];
            }
            var _actionCardData = new Dance.AnimationCard(currActionCfg.f_id);
            // A card already playing is stopped before the new one starts.
            if (CurCharacter.model.IsPlayingAnimCard)
            {
                CurCharacter.model.StopCardAnimation();
            }
            CurCharacter.model.PlayCardAnimation(_actionCardData);
        }

        //模拟双人动作
        IEnumerator ShowDoubleAct()
        {
            // Double actions always rebuild the scene with the couple models, and wait until both
            // the current and couple models exist.
            StopRotate();
            DestroyAllCharacter();
            StartCoroutine(LoadCoupleModel());
            while (CurCharacter == null || _coupleCharacter == null)
            {
                yield return null;
            }
            HideRide();
            HideSpirit();

            if (!isShowWing && wingData != null)
            {
                CurCharacter.PutOffOneCostumes(wingData);
            }
            Dictionary<uint, Item_t_animation_card> dic = new Dictionary<uint, Item_t_animation_card>();
            uint id = 0;
            uint index = 0;

            actionCfgDic = Config_t_animation_card.Singleton.configDic;
            foreach (var item in actionCfgDic)
            {
                if (item.Value.f_preview_id == 2)
                {
                    dic.Add(index, item.Value);
                    index++;
                }
            }
            if (dic != null)
            {
                id = (uint)UnityEngine.Random.Range(0, dic.Count);
                currActionCfg = dic[id];
            }
            var _actionCardData = new Dance.AnimationCard(currActionCfg.f_id);
            Debug.Log("currActionCfg.f_id = " + currActionCfg.f_id);
            if (CurCharacter.model.IsPlayingAnimCard)
            {
                CurCharacter.model.StopCardAnimation();
            }
            // The completion callback sets this local flag, and the loop below polls it. When it
            // is set, a follow-up double animation with a constant card id is started without a
            // callback.
            bool m_PlayOver = false;
            // Set before playing so that SwitchFlyMode skips CheckCanFly while the pair is shown.
            isDouble = true;
            CurCharacter.model.PlayDoubleCardAnim(_actionCardData, _coupleCharacter.model, () =>
            {
                if (!m_PlayOver)
                {
                    m_PlayOver = true;
                }
            });
            while (m_PlayOver == false)
            {
                yield return null;
            }
            CurCharacter.model.PlayDoubleCardAnim(new Dance.AnimationCard(4033), _coupleCharacter.model);
        }

        //显示隐藏翅膀
        void SwitchFlyMode()
        {
            //没翅膀不能切换
            if (wingData != null)
            {
                // Removes the wings if they are shown, otherwise loads them onto the model.
                // CheckCanFly runs only when no card animation is playing and no double action is
                // active. The flag and sprite flip after the change.
                if (isShowWing)
                {
                    CurCharacter.PutOffOneCostumes(wingData);
                }
                else
                {
                    CurCharacter.model.LoadAndPutOnCostume(new List<uint>() { wingData.ItemID });
                    if (!CurCharacter.model.IsPlayingAnimCard && !isDouble)
                    {
                        CurCharacter.CheckCanFly();
                    }
                }
                isShowWing = !isShowWing;

                m_Btn_SwitchFlyMode.spriteName = isShowWing ? "fly" : "hide_fly";
            }
        }

        /// <summary>
        /// While rotating, turns CurCharacter by -60 degrees per second around Y and adds the
        /// absolute step to angle. At 30 fps each step is 2 degrees, so the total passes 360 after
        /// 181 frames and StopRotate runs.
        /// </summary>
        private void Update()
        {
            if (isRotate)
            {
                var tempAngle = -60 * Time.deltaTime;
                angle += Mathf.Abs(tempAngle);
                CurCharacter.PlayerModelTrans.Rotate(new Vector3(0, tempAngle, 0));
                if (angle > 360)
                {
                    StopRotate();
                }
            }
        }

        //换背景显示按钮
        private void ShowBackGround()
        {
            // Hands this window to the background panel, which builds the background choice list.
            dressedUpBg.InitData(this);
        }

        //入场动作
        IEnumerator ShowEnterAct()
        {
            // As in ShowSingleAct, a couple model is replaced by a single model of the selected
            // sex first.
            if (_coupleCharacter != null)
            {
                DestroyAllCharacter();
                if (m_SelfSex == m_SelectedSex)
                {
                    LoadModel();
                }
                else
                {
                    StartCoroutine(LoadOtherCharacterModel());
                }
                while (CurCharacter == null)
                {
                    yield return null;
                }
            }
            isDouble = false;
            HideRide();
            HideSpirit();

            // An outfit with a cloth-scene config opens the cloth-scene window. Any other outfit
            // plays its enter animation on the model.
            if (Config_t_cloth_scene.Singleton.configDic.ContainsKey(equipData.ItemID))
            {
                ShowClothScene(equipData);
            }
            else
            {
                CurCharacter.model.PlayEnterCostumesAnim();
            }
        }


        //旋转
        private void StartRotate()
        {
            // The model is reset to its rest rotation on every press, whether rotation is starting
            // or stopping.
            CurCharacter.PlayerModelTrans.localRotation = Quaternion.identity;
            if (isRotate)
            {
                StopRotate();
            }
            else
            {
                isRotate = !isRotate;
                // While rotating, the sex button's collider is off so it cannot be pressed.
                m_Btn_SwitchSex.cachedGameObject.GetComponent<BoxCollider>().enabled = false;
            }
            m_Btn_Btn_IsRotate.spriteName = isRotate ? "stoprotate" : "rotate";
        }
        /// <summary>
        /// Ends rotation, zeroes the accumulated angle, re-enables the sex button collider and
        /// resets the sprite. Ride changes and actions also call it before rebuilding models.
        /// </summary>
        private void StopRotate()
        {
            isRotate = false;
            angle = 0;
            m_Btn_SwitchSex.cachedGameObject.GetComponent<BoxCollider>().enabled = true;
            m_Btn_Btn_IsRotate.spriteName = isRotate ? "stoprotate" : "rotate";
        }

        /// <summary>
        /// Collects the buttons that are currently active and passes them, with this window's id,
        /// to the share window.
        /// </summary>
        private void ScreenShot()
        {
            List<GameObject> goList = new List<GameObject>();
            for (int i = 0; i < m_BtnList.Count; i++)
            {
                if (m_BtnList[i].gameObject.active)
                {
                    goList.Add(m_BtnList[i]);
                }
            }
            //相片界面
            UI_CommonShareWnd.CreateUI(UIID, null, null, true, goList, false, null);
        }

        //已隐藏坐骑
        void HideRide()
        {
            // Dismounts the current model and resets the ride button and counter, but leaves
            // isShowRide as it is.
            if (isShowRide)
            {
                CurCharacter.model.RideDownVehicle();
                m_Btn_SwitchRideMode.spriteName = "hide_ride";
                clickRideTimes = 0;
            }
        }
        //已隐藏灵獴
        void HideSpirit()
        {
            // With a couple model present only the sprite is reset. Otherwise a shown spirit has
            // its top part and renderers turned off. RefreshSpirit then runs in both cases.
            if (_coupleCharacter != null)
            {
                m_Btn_SwitchSpiritMode.spriteName = "hide_sprite";
            }
            else if (isShowSpirit)
            {
                CurCharacter.model.CurrSpirit.SetTopActive(false);

                Renderer[] renders = CurCharacter.model.CurrSpirit.SpiritObject.GetComponentsInChildren<Renderer>();
                foreach (var render in renders)
                {
                    render.enabled = false;
                }
                m_Btn_SwitchSpiritMode.spriteName = "hide_sprite";
            }
            RefreshSpirit();
        }
        /// <summary>
        /// Opens the cloth-scene window with the own-sex model, the scene config and the item.
        /// Nothing happens when the item has no scene config.
        /// </summary>
        private void ShowClothScene(ClientItemData itemData)
        {
            Item_t_cloth_scene cloth_scene_item = Config_t_cloth_scene.Singleton.GetConfig(itemData.ItemID);
            if (cloth_scene_item != null)
            {
                UI_ClothSceneWnd.Payload payload = new UI_ClothSceneWnd.Payload()
                {
                    uiPlayer = _selfCharacter,
                    clothSceneItem = cloth_scene_item,
                    clientItemData = itemData,
                };
                UIManager.ShowUISync(UIFlag.ui_clothscene, UIFlag.ui_bag_preview, payload);
            }
        }

        /// <summary>
        /// Destroys each loaded model by its number and nulls its field. The polling loops
        /// elsewhere depend on this nulling to wait for fresh loads. The display control is cleared
        /// through GameHelper.
        /// </summary>
        private void DestroyAllCharacter()
        {
            if (_selfCharacter != null)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(_selfCharacter.number);
                _selfCharacter = null;
            }
            if (_otherCharacter != null)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(_otherCharacter.number);
                _otherCharacter = null;
            }
            if (_coupleCharacter != null)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(_coupleCharacter.number);
                _coupleCharacter = null;
            }
            GameHelper.HideSelfCharacter(m_CharacterCtrl);
        }

        /// <summary>
        /// Loads the player's own model in the currently equipped clothing. The callback stores it,
        /// gives it a camera, shows it, reapplies the spirit state, and strips the wings or vehicle
        /// when their flags say they are hidden.
        /// </summary>
        private void LoadModel()
        {
            m_CharacterCtrl.ui_Tx.enabled = false;

            AppInterface.GUIModule.ShowUIPlayer(ClientData.ClientPlayer.Singleton.RoleInfo.ModelID, ClientData.ClientClothGroups.Singleton.GetCurrentEquipedCloth(), delegate ( NewPlayer.UIPlayer result )
            {
                // Unity's overloaded equality makes a destroyed component compare equal to null,
                // so a load that finishes after the window is gone is ignored.
                if (this == null)
                    return;
                _selfCharacter = result;
                _selfCharacter.CreateRoleCamera();
                m_CharacterCtrl.TargetPlayer = _selfCharacter;
                m_CharacterCtrl.ui_Tx.enabled = true;
                RefreshSpirit();

                if (!isShowWing && wingData != null)
                {
                    CurCharacter.PutOffOneCostumes(wingData, false);
                }
                if (!isShowRide && vehicleData != null)
                {
                    CurCharacter.PutOffOneCostumes(vehicleData, false);
                }
            }, null, false, false, true);
        }

        /// <summary>
        /// Loads the selected-sex model together with a couple model. The couple's costumes come
        /// from the default fashion for m_CoupleID, leaving out Spirit_Craft items, unless the
        /// opposite-sex outfit list is non-empty, in which case that list is used instead.
        /// </summary>
        IEnumerator LoadCoupleModel()
        {
            var couple = Config_t_default_fashion.Singleton.GetConfig(m_CoupleID);

            List<ClientItemData> costumes = new List<ClientItemData>();
            for (int i = 0; i < couple.ClothesID.Length; i++)
            {
                if (Config_t_item.Singleton.GetConfig(couple.ClothesID[i]).f_Type2 != (uint)Equip_Type2.Spirit_Craft)
                {
                    costumes.Add(ClientItemData.CreateItem(couple.ClothesID[i]));
                }
            }
            if (otherCharacterEquipList != null && otherCharacterEquipList.Count > 0)
            {
                costumes = otherCharacterEquipList;
            }

            if (m_SelfSex == m_SelectedSex)
            {
                m_CharacterCtrl.ui_Tx.enabled = false;
                // Yielding the nested coroutine suspends this one until ShowCoupleModels
                // completes. It is started on GameDefine.Mono rather than on this window.
                yield return GameDefine.Mono.StartCoroutine(AppInterface.GUIModule.ShowCoupleModels(ClientData.ClientPlayer.Singleton.RoleInfo.ModelID, ClientData.ClientClothGroups.Singleton.GetCurrentEquipedCloth(), m_CoupleID, costumes, (NewPlayer.UIPlayer p1, NewPlayer.UIPlayer p2) =>
                {
                    if (this == null)
                        return;
                    p1.CreateRoleCamera();
                    _selfCharacter = p1;
                    _coupleCharacter = p2;
                    m_CharacterCtrl.TargetPlayer = _selfCharacter;
                    m_CharacterCtrl.ui_Tx.enabled = true;
                    // Only models whose sex is Boy have their scale reset.
                    if (_selfCharacter.model.PlayerSex == Sex_Type.Boy)
                    {
                        _selfCharacter.model.ResetModelScale();
                    }
                    if (_coupleCharacter.model.PlayerSex == Sex_Type.Boy)
                    {
                        _coupleCharacter.model.ResetModelScale();
                    }
                    if (!isShowRide && vehicleData != null)
                    {
                        CurCharacter.PutOffOneCostumes(vehicleData, false);
                    }
                    if (!isShowWing && wingData != null)
                        CurCharacter.PutOffOneCostumes(wingData, false);

                }));
            }
            else
            {
                m_CharacterCtrl.ui_Tx.enabled = false;
                // For the other sex, the argument pairs are swapped, so p1 is the opposite-sex
                // model and becomes _otherCharacter.
                yield return GameDefine.Mono.StartCoroutine(AppInterface.GUIModule.ShowCoupleModels(m_CoupleID, costumes, ClientData.ClientPlayer.Singleton.RoleInfo.ModelID, ClientData.ClientClothGroups.Singleton.GetCurrentEquipedCloth(), delegate (NewPlayer.UIPlayer p1, NewPlayer.UIPlayer p2)
                {
                    if (this == null)
                        return;
                    p1.CreateRoleCamera();
                    _otherCharacter = p1;
                    _coupleCharacter = p2;
                    // The couple model's wings are removed unconditionally here, unlike the
                    // flag-based handling in the own-sex branch.
                    _coupleCharacter.PutOffOneCostumes(wingData, false);
                    m_CharacterCtrl.TargetPlayer = _otherCharacter;
                    m_CharacterCtrl.ui_Tx.enabled = true;
                    if (_otherCharacter.model.PlayerSex == Sex_Type.Boy)
                    {
                        _otherCharacter.model.ResetModelScale();
                    }
                    if (_coupleCharacter.model.PlayerSex == Sex_Type.Boy)
                    {
                        _coupleCharacter.model.ResetModelScale();
                    }
                    if (isShowRide)
                    {
                        CurCharacter.PutOnOneCostumes(vehicleData, false);
                    }
                    if (isShowWing)
                    {
                        CurCharacter.PutOnOneCostumes(wingData, false);
                    }
                }));
            }
        }

        /// <summary>
        /// Loads the opposite-sex model only when it is missing and that sex is selected. It starts
        /// from the fitting logic's original outfit, or from the group outfit when that list is
        /// non-empty.
        /// </summary>
        IEnumerator LoadOtherCharacterModel()
        {
            if (_otherCharacter == null)
            {
                if (m_SelectedSex != m_SelfSex)
                {
                    m_CharacterCtrl.ui_Tx.enabled = false;
                    List<ClientData.ClientItemData> costumes = new List<ClientData.ClientItemData>();
                    m_FittingLogic.GetOriginClothItemList(ref costumes);
                    if (otherCharacterEquipList != null && otherCharacterEquipList.Count > 0)
                    {
                        costumes = otherCharacterEquipList;
                    }

                    // A local captured by the callback; the loop below yields once per frame until
                    // the model arrives.
                    bool isLoad = false;
                    AppInterface.GUIModule.ShowUIPlayer(m_FittingLogic.modelID, costumes, delegate ( NewPlayer.UIPlayer result )
                    {
                        if (this == null)
                            return;
                        isLoad = true;
                        _otherCharacter = result;
                    }, null, false, false, true);
                    while (isLoad != true)
                    {
                        yield return null;
                    }
                    // After loading, the shown vehicle and wings are worn, then the camera is
                    // created and the display is pointed at the new model.
                    if (isShowRide)
                    {
                        CurCharacter.PutOnOneCostumes(vehicleData, false);
                    }
                    if (isShowWing)
                    {
                        CurCharacter.PutOnOneCostumes(wingData, false);
                    }
                    CurCharacter.CreateRoleCamera();
                    m_CharacterCtrl.TargetPlayer = CurCharacter;
                    m_CharacterCtrl.ui_Tx.enabled = true;
                }
            }
        }
    }

}
