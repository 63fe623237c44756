/*
 * Runs a fitting-room window that previews a set of items on a 3D character, or on a baby model
 * when the first item is a baby item. OnShowWnd reads a ClothsShowParam and works out the worn sex
 * from the first item. It sorts the expanded items into own-sex and other-sex lists, puts the
 * first item of each slot on the model, builds the item cells and starts the asynchronous model
 * load. Cells broadcast "ItemPreviewOnClickItem", which reaches RefreshItem; it puts items on or
 * off, keeps ride, actions and attached tracks from clashing, and calls CheckCameraType, whose
 * targets Update eases toward each frame. The ride, sex and enter-action buttons first destroy
 * every character, then reload through the Load coroutines and poll until CurCharacter is
 * non-null. m_SelectedSex compared with m_SelfSex decides which dictionary, list and character
 * every step uses.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using ClientData;
using Common;
using UnityEngine;
using JallaRa;
using NewPlayer;
using Common.Messenger;
using JallaRa.Network.Utility;

namespace Modules.UI
{

    /// <summary>
    /// 试衣间  纯ngui
    /// </summary>
    public class UI_ItemInfoPreviewWnd : UI_AutoSortDepthWnd
    {

        #region SerializeField
        [SerializeField]
        private GameObject m_BtnClose;
        [SerializeField]
        private GameObject Btn_SwitchRideMode;
        [SerializeField]
        private GameObject Btn_SwitchSex;
        [SerializeField]
        private GameObject Btn_EnterAct;
        [SerializeField]
        private UISprite m_SpSwitchRideMode;
        [SerializeField]
        private UISprite m_SpSwitchSex;
        [SerializeField]
        private UISprite m_SpEnterAct;
        [SerializeField]
        private GameObject Btn_Switch;

        [SerializeField]
        private TweenRotation m_objArrow;
        [SerializeField]
        private TweenPosition m_SwitchTweenPos;
        [SerializeField]
        private TweenPosition m_ItemBgTweenPos;
        [SerializeField]
        private UIGrid m_Grid;
        [SerializeField]
        private UI_ItemPreviewCell m_CellPrefab;
        [SerializeField]
        private UICharacterTextureCtrl m_CharacterCtrl;
        [SerializeField]
        private UI_BabyTexture m_babyTexture;
        [SerializeField]
        private UIScrollView m_CellScrollView;
        [SerializeField]
        private UITextureEx m_TxDressedUpBg;
        [SerializeField]
        private GameObject m_BgRoot;

        #endregion

        #region Field Define

        private List<UILabel> m_lblList = new List<UILabel>();//可用来控制Window中所有的UILabel

        //cellList
        private List<UI_ItemPreviewCell> m_ListItemPreviewCell = new List<UI_ItemPreviewCell>();
        /// <summary>
        /// Filler cells that LoadClothsCell adds so the grid holds at least m_MinItemBox cells;
        /// they carry no item data and are destroyed and rebuilt on every LoadClothsCell call.
        /// </summary>
        private List<UI_ItemPreviewCell> m_ListItemPreviewDefaultCell = new List<UI_ItemPreviewCell>();
        /// <summary>
        /// Every own-sex item, put in display order by CostomSortAllItem; LoadClothsCell makes one
        /// cell for each entry, and a cell is checked only if its item is also in m_AllCanShowItem.
        /// </summary>
        private List<ClientItemData> m_AllClientItem = new List<ClientItemData>();
        /// <summary>
        /// The other-sex counterpart of m_AllClientItem; only the item-info path fills it, so a
        /// non-zero count is what enables the sex switch button.
        /// </summary>
        private List<ClientItemData> m_OtherAllClientItem = new List<ClientItemData>();
        //可以显示的衣服parts（区分性别）
        private List<ClientItemData> m_AllCanShowItem = new List<ClientItemData>();
        /// <summary>
        /// The other-sex items worn when that sex is shown; as with the own-sex list, OnShowWnd
        /// trims it to one item per slot.
        /// </summary>
        private List<ClientItemData> m_OtherAllCanShowItem = new List<ClientItemData>();
        //显示的三件套类型的衣服（区分性别）
        private Dictionary<ushort, ClientItemData> m_ShowClientItem = new Dictionary<ushort, ClientItemData>();
        /// <summary>
        /// Other-sex worn items by slot, chosen through m_CurShowClientItem whenever the selected
        /// sex differs from the own sex.
        /// </summary>
        private Dictionary<ushort, ClientItemData> m_OtherShowClientItem = new Dictionary<ushort, ClientItemData>();

        /// <summary>
        /// 自己的角色
        /// </summary>
        private UIPlayer _selfCharacter = null;
        /// <summary>
        /// 另外一个性别的角色
        /// </summary>
        private UIPlayer _otherCharacter = null;
        /// <summary>
        /// 情侣服角色
        /// </summary>
        private UIPlayer _coupleCharacter = null;

        /// <summary>
        /// Baby model made by ShowWndAsync or SwitchBabySex when the first item is a baby item;
        /// DestroyAllCharacter and SwitchBabySex put its costumes off and destroy it.
        /// </summary>
        private Baby.Baby m_CurBaby = null;

        /// <summary>
        /// Returns null between DestroyAllCharacter and the load callback that assigns the matching
        /// field, and the wait loops in the coroutines use exactly this null to know a reload is
        /// done.
        /// </summary>
        private UIPlayer CurCharacter => m_SelectedSex == m_SelfSex ? _selfCharacter : _otherCharacter;

        /// <summary>
        /// First entry of the passed clothes list; it decides the sex, the group or suit expansion,
        /// baby mode and track lookup, and most methods read it, so they run only after OnShowWnd
        /// has found at least one item.
        /// </summary>
        ClientItemData oneItem = null;
        //进圈动作衣服
        ClientItemData m_EquipData = null;
        //配置表需要的
        ClientItemData m_OtherEquipData = null;
        //坐骑
        ClientItemData m_VehicleData = null;
        /// <summary>
        /// Config of the first ride item found; SwitchRideMode reads its f_RidePosition, and a
        /// value of 1 offers the two-person ride step.
        /// </summary>
        Item_t_equip m_VehicleCfg = null;//配置表需要的

        /// <summary>
        /// Created once and reused; InitData is called with the selected sex on show and on each
        /// adult sex switch, and its modelID is the model kind loaded for the other sex.
        /// </summary>
        private MallFittingClothesLogic m_FittingLogic;

        /// <summary>
        /// Every put-on, put-off and camera rule reads this, so they act on whichever sex's outfit
        /// is on screen at that moment.
        /// </summary>
        private Dictionary<ushort, ClientItemData> m_CurShowClientItem => m_SelectedSex != m_SelfSex ? m_OtherShowClientItem : m_ShowClientItem;
        private List<ClientItemData> m_CurCanShowItem => m_SelectedSex != m_SelfSex ? m_OtherAllCanShowItem : m_AllCanShowItem;

        /// <summary>
        /// True while the Ride slot is worn; it seeds m_ClickRideTimes with 1 so the next ride
        /// click steps past single ride.
        /// </summary>
        private bool isShowRide => m_CurShowClientItem.ContainsKey((ushort)EquipType.Ride);//是否展示了骑乘

        /// <summary>
        /// Checks Walk, then Stand, then Sit and returns the first worn one, or 0 when no action
        /// slot is worn; the removal loops call it again after each removal until it yields 0.
        /// </summary>
        private ushort m_curShowAction//获取当前展示的动作
        {
            get
            {
                if (m_CurShowClientItem.ContainsKey((ushort)EquipType.Walk)) return (ushort)EquipType.Walk;
                if (m_CurShowClientItem.ContainsKey((ushort)EquipType.Stand)) return (ushort)EquipType.Stand;
                if (m_CurShowClientItem.ContainsKey((ushort)EquipType.Sit)) return (ushort)EquipType.Sit;
                return 0;
            }
        }

        /// <summary>
        /// Builds a new list on each read, so callers get a snapshot; removing a dictionary key
        /// later does not change a list already taken, and this is how the loaders are handed the
        /// outfit to dress a fresh model in.
        /// </summary>
        private List<ClientItemData> m_CurShowClientItemList
        {
            get
            {
                List<ClientItemData> list = new List<ClientItemData>();
                foreach (var item in m_CurShowClientItem)
                    list.Add(item.Value);
                return list;
            }
        }

        //衣柜打开参数
        private ClothsShowParam m_CurClothsShowParam;
        /// <summary>
        /// Payload for Create, cast back from wndData.ExData in OnShowWnd; with isItemInfo true the
        /// first item is expanded to its group or suit, and with false the list is shown as given
        /// and only the own-sex lists are filled.
        /// </summary>
        public class ClothsShowParam
        {
            /// <summary>
            /// 是否是衣橱进入
            /// </summary>
            public bool isItemInfo = true;
            /// <summary>
            /// 当前模型id
            /// </summary>
            public byte modelID = (byte)CharacterKind.BabyBoy;
            /// <summary>
            /// 当前穿戴的衣服
            /// </summary>
            public List<ClientData.ClientItemData> curShowClothsData = new List<ClientItemData>();
        }
        //当前皮肤数据
        List<ClientItemData> m_CurPersonalClothsData = new List<ClientItemData>();

        /// <summary>
        /// 自己性，是否是情侣服专属
        /// </summary>
        Sex_Type m_SelfSex = Sex_Type.Boy;
        /// <summary>
        /// 展示装备的性别
        /// </summary>
        Sex_Type m_SelectedSex = Sex_Type.Boy;

        //是否是衣橱打开
        bool m_IsItemInfo;
        /// <summary>
        /// Result of CheckCanFlyTrack at the last track try-on; RefreshItem compares it with a
        /// fresh check and replays the track preview when the two differ.
        /// </summary>
        bool m_IsCanFlyTrack = false;
        /// <summary>
        /// True while a track walk preview plays; Update skips all camera and rotation easing while
        /// it is set.
        /// </summary>
        bool m_IsShowTrack = false;
        bool m_IsHaveRideMode = false;
        bool m_IsHaveEnterAni = false;
        string m_Sex;
        //骑乘切换状态
        uint m_ClickRideTimes = 0;
        /// <summary>
        /// Model kind loaded for the own sex; OnShowWnd replaces it with the opposite baby kind
        /// when a clothing item does not fit the player's sex.
        /// </summary>
        uint m_ModelId;
        //对面角色ID
        uint m_CoupleID;
        /// <summary>
        /// Set when OnShowWnd has already made m_CoupleID the player's own model, so the later
        /// default of the opposite kind is skipped.
        /// </summary>
        bool m_CoupleIDInit = false;//情侣动作专用
        //当前背景的穿戴数据（还未经过退出处理）
        ClientData.CurrDressedUp m_CurrSelectData = new ClientData.CurrDressedUp();
        /// <summary>
        /// Background effect and background image asset handles; ClearBg destroys whichever exists
        /// before SetDressedUpBg loads a new one.
        /// </summary>
        private EffectAssetItem m_DressedUpBgEffect = null;
        private MainImageAssetItem m_DressedUpBgImage = null;

        /// <summary>
        /// Tells ClickBtnSwitchItemBg whether to play the panel tweens forward or in reverse;
        /// flipped on each click.
        /// </summary>
        private bool m_CurIsShowItemPanel = true;
        #region 摄像机信息
        //摄像机的原始位置
        private Vector3 m_OroginCameraPos;
        //摄像机需要滑动到的位置
        private Vector3 m_CameraMoveTargetPos;
        //摄像机移动速度
        private int m_CaMoveSpeed = 5;
        //模型自己需要移动到的旋转量
        private int m_ModelRotaSpeed = 5;
        //模型自己正确的旋转量
        private Quaternion m_TargetRotation = Quaternion.Euler(0, 0, 0);
        /// <summary>
        /// Update eases only while m_IsCanAutoUpdateCha is true; the position and rotation flags
        /// track each part, and once both are false manual control comes back. CheckCameraType sets
        /// all three to true.
        /// </summary>
        private bool m_IsCanAutoUpdatePos = true;
        private bool m_IsCanAutoUpdateRotate = true;
        private bool m_IsCanAutoUpdateCha = true;
        #endregion

        #region 性能优化开始和结束标志
        /// <summary>
        /// Holds the cloth-optimize setting as it was on open; OnShowWnd turns the setting off if
        /// it was on, and OnHideWnd writes this value back.
        /// </summary>
        private bool m_IsOpenOptimize = true;
        #endregion

        #region 红蓝Model
        /// <summary>
        /// With 3 items, LoadClothsCell adds 8 - 3 = 5 filler cells; with 8 or more it adds none.
        /// </summary>
        const int m_MinItemBox = 8; // 显示排列的itembox格子的最小数量

        /// <summary>
        /// 上身
        /// </summary>
        private List<ushort> m_UpBody = new List<ushort>()
        {
            (ushort)EquipType.Body,//上衣1
            (ushort)EquipType.Special,//连衣裙
            (ushort)EquipType.Louyao,//露腰
            (ushort)EquipType.Neck,
            (ushort)EquipType.Jian,
            (ushort)EquipType.YaoShen,
        };

        /// <summary>
        /// 下身
        /// </summary>
        private List<ushort> m_DownBody = new List<ushort>()
        {
            (ushort)EquipType.Leg,  //裤子
            (ushort)EquipType.Skirt,//裙子
            (ushort)EquipType.Tuiyao,//腿腰
            (ushort)EquipType.UnderPants,//内裤
        };

        /// <summary>
        /// 穿戴排序的
        /// </summary>
        private List<ushort> m_EquipSort = new List<ushort>()
        {
            (ushort)EquipType.Ride,
            (ushort)EquipType.Neck, //脖子
            (ushort)EquipType.Face,
            (ushort)EquipType.Body,
            (ushort)EquipType.Special, //大衣
            (ushort)EquipType.Leg,
            (ushort)EquipType.Hair,
            (ushort)EquipType.Shoe,
            (ushort)EquipType.Hat,
            (ushort)EquipType.Skirt,
        };
        #endregion
        #endregion

        #region Public Function

        /// <summary>
        /// Opens this window through UIManager and passes the param as ExData, which OnShowWnd
        /// casts back to ClothsShowParam.
        /// </summary>
        public static void Create(ClothsShowParam clothsShowParam)
        {
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_item_info_preview, UIFlag.none, false, clothsShowParam, UIFlag.ui_item_info);
        }

        protected override UIFlag UIFlag => UIFlag.ui_item_info_preview;

        /// <summary>
        /// Hooks cell clicks to RefreshItem; RemoveMessage must take off the same handler, or a
        /// hidden window would still react to cell broadcasts.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<ClientItemData, bool, bool>.AddListener("ItemPreviewOnClickItem", RefreshItem);
        }
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<ClientItemData, bool, bool>.RemoveListener("ItemPreviewOnClickItem", RefreshItem);
        }

        /// <summary>
        /// Binds the button handlers once; the SafeArea anchors are found by child path, so
        /// renaming those children breaks the lookup.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnClose).onClick = ClickBtnClose;
            UIEventListener.Get(Btn_SwitchRideMode).onClick = ClickBtnSwitchRideMode;
            UIEventListener.Get(Btn_SwitchSex).onClick = ClickBtnSwitchSex;
            UIEventListener.Get(Btn_EnterAct).onClick = ClickBtnEnterAct;
            UIEventListener.Get(Btn_Switch).onClick = ClickBtnSwitchItemBg;
            SafeArea.AddComponent(transform.Find("Panel_56/Panel_58/Anchor_L"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_56/Panel_58/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_56/Panel_58/Anchor_R"), ESafeArea.Right);
        }


        /// <summary>
        /// Sets up all preview state from the param in a fixed order: sex, item lists, sorting,
        /// worn dictionaries, buttons and background, then the asynchronous model load, then the
        /// cells. That order is required because each step reads the one before it.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            SetActiveByRoot(true);
            ClientPlayer.Singleton.IsPlayAnyway = true; // 试衣间界面 播放始终动画
            // The setting is flipped only when it was on, so after this it is always off while the
            // window shows.
            m_IsOpenOptimize = ClientSetting.Singleton.IsOpenClothOptimize;
            if (m_IsOpenOptimize)
            {
                ClientSetting.Singleton.IsOpenClothOptimize = !ClientSetting.Singleton.IsOpenClothOptimize;
            }
            // With no wndData, only LoadClothsCell runs, using whatever the own-sex lists already
            // hold.
            if (wndData != null)
            {
                m_CurClothsShowParam = (ClothsShowParam)wndData.ExData;
                m_IsItemInfo = m_CurClothsShowParam.isItemInfo;
                m_ModelId = m_CurClothsShowParam.modelID;
                m_CurPersonalClothsData = m_CurClothsShowParam.curShowClothsData;

                // Only the first item is looked at; if the list is empty, oneItem keeps its
                // earlier value, and on a fresh window it stays null.
                if (m_CurPersonalClothsData.Count > 0)
                    oneItem = m_CurPersonalClothsData[0];
                // The return leaves OnShowWnd at once, so in this case no model is loaded and no
                // cells are built.
                if (oneItem == null)
                {
                    Btn_SwitchRideMode.SetActive(false);
                    Btn_SwitchSex.SetActive(false);
                    Btn_EnterAct.SetActive(false);
                    return;
                }

                Sex_Type CurrSex = ClientPlayer.Singleton.RoleInfo.RoleSex;//只有女性的情侣服为女，并且默认第一件为女
                //性别取反
                //如果是皮肤  SexNeedis Gender 并且外部根据选中的皮肤设置对应的性别
                //衣服根据目前上身性别决定
                int isMale;//性别1 男 ，0 女
                int isFemale;//性别1 男 ，0 女
                // For clothing seen through item info, a fitting item keeps the player's sex. For
                // example, a Boy player opening a girl-only item gets m_SelfSex Girl, m_ModelId
                // BabyGirl and m_CoupleID set to the player's own ModelID, so the couple partner
                // is the player.
                if (oneItem.ConfigData.f_Type1 == (byte)EquipGroupType.Clothing)//装备
                {
                    if (m_IsItemInfo)
                    {
                        if (oneItem.ComparedToSex(CurrSex) == true)
                        {
                            m_SelfSex = CurrSex;
                        }
                        else
                        {
                            m_SelfSex = CurrSex == (byte)Sex_Type.Boy ? Sex_Type.Girl : Sex_Type.Boy;
                            m_ModelId = CurrSex == (byte)Sex_Type.Boy ? (uint)CharacterKind.BabyGirl : (uint)CharacterKind.BabyBoy;
                            m_CoupleID = ClientPlayer.Singleton.RoleInfo.ModelID;
                            m_CoupleIDInit = true;
                        }
                    }
                    else//如果从皮肤直接跳转的，属性是对的
                    {
                        // Coming from a skin view, the sex comes from the default fashion config
                        // of the passed model: f_Gender 0 gives Boy, any other value gives Girl.
                        Item_t_default_fashion data = Config_t_default_fashion.Singleton.GetConfig(m_ModelId);
                        m_SelfSex = data.f_Gender == 0 ? Sex_Type.Boy : Sex_Type.Girl;
                    }
                }
                else//皮肤
                {
                    // A neutral skin follows the carried baby: m_nSex 1 gives Girl, and any other
                    // value or no baby gives Boy. Other skins cast f_SexNeed straight to Sex_Type.
                    if (oneItem.ConfigData.f_SexNeed == (byte)Sex_Type.Neutral)
                    {
                        BabyInfo baby = ClientBaby.Singleton.GetCarriedBaby();
                        if (baby != null && baby.m_nSex == 1)
                            m_SelfSex = Sex_Type.Girl;
                        else
                            m_SelfSex = Sex_Type.Boy;
                    }
                    else
                    {
                        m_SelfSex = (Sex_Type)oneItem.ConfigData.f_SexNeed;
                    }
                }
                m_SelectedSex = m_SelfSex;
                // isMale and isFemale are 1/0 flags tested against f_SexNeed below. With self Boy,
                // isMale 1 and isFemale 0, so f_SexNeed 0 goes only to the own lists, 1 only to
                // the other lists, and any other value to both.
                isMale = m_SelfSex == Sex_Type.Boy ? 1 : 0;
                isFemale = isMale == 1 ? 0 : 1;

                if (m_IsItemInfo)
                {
                    // Expands the first item from the equip config into its whole group, its whole
                    // suit or just itself, then GetAllTrackEquip appends the matching track items.
                    Item_t_equip oneItemCfg = Config_t_equip.Singleton.GetConfig(oneItem.ItemID);
                    if (oneItemCfg != null)
                    {
                        List<Item_t_equip> allGroupItem = new List<Item_t_equip>();
                        //从表格中获取分组数据
                        if (oneItemCfg.IsGroup)
                        {
                            allGroupItem.AddRange(Config_t_equip.Singleton.GetGroup(oneItemCfg.f_GroupID));
                        }
                        else if (oneItemCfg.IsSuit)//套装
                        {
                            allGroupItem.AddRange(Config_t_equip.Singleton.GetSuit(oneItemCfg.f_SuitID));
                        }
                        else
                        {
                            allGroupItem.Add(oneItemCfg);
                        }
                        GetAllTrackEquip(ref allGroupItem);
                        foreach (var item in allGroupItem)
                        {
                            Item_t_item itemConfig = Config_t_item.Singleton.GetConfig(item.f_ItemID);
                            // A fresh ClientItemData is made for each config entry; an entry whose
                            // item or item config cannot be made is skipped for both sexes.
                            var itemData = ClientItemData.CreateItem(item.f_ItemID);
                            if (itemData != null && itemConfig != null)
                            {
                                //自己性别的穿着
                                if (itemConfig.f_SexNeed != isMale)
                                {
                                    m_AllClientItem.Add(itemData);
                                    m_AllCanShowItem.Add(itemData);
                                    // Only the first ride becomes the vehicle; later rides are
                                    // still listed and worn by slot rules, but the ride button
                                    // always works with this one.
                                    if (itemConfig.f_Type2 == (ushort)EquipType.Ride && m_VehicleData == null)
                                    {
                                        m_VehicleData = itemData;
                                        m_VehicleCfg = item;
                                        m_IsHaveRideMode = true;
                                    }
                                    // Each later Hair, Special, Shoe or Hat item overwrites
                                    // m_EquipData, so the last one in config order decides the
                                    // enter action and whether its button shows.
                                    if (itemConfig.f_Type2 == (byte)EquipType.Hair || itemConfig.f_Type2 == (byte)EquipType.Special || itemConfig.f_Type2 == (byte)EquipType.Shoe
                                        || itemConfig.f_Type2 == (byte)EquipType.Hat)
                                    {
                                        m_EquipData = itemData;
                                        m_IsHaveEnterAni = item.f_EnterAction == 1;
                                    }
                                }
                                //另一性别的穿着
                                if (itemConfig.f_SexNeed != isFemale)
                                {
                                    m_OtherAllClientItem.Add(itemData);
                                    m_OtherAllCanShowItem.Add(itemData);
                                    if (itemConfig.f_Type2 == (byte)EquipType.Hair || itemConfig.f_Type2 == (byte)EquipType.Special || itemConfig.f_Type2 == (byte)EquipType.Shoe
                                        || itemConfig.f_Type2 == (byte)EquipType.Hat)
                                    {
                                        m_OtherEquipData = itemData;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    List<Item_t_equip> temp = new List<Item_t_equip>();
                    foreach (var item in m_CurPersonalClothsData)
                    {
                        if (Config_t_equip.Singleton.GetConfig(item.ItemID) != null)
                            temp.Add(Config_t_equip.Singleton.GetConfig(item.ItemID));
                    }
                    // In this mode the passed items are used as they are and only the own-sex
                    // lists are filled, so the other-sex lists stay empty.
                    foreach (var item in m_CurPersonalClothsData)
                    {
                        Item_t_item itemConfig = Config_t_item.Singleton.GetConfig(item.ItemID);
                        Item_t_equip itemcfg = Config_t_equip.Singleton.GetConfig(item.ItemID);
                        if (item != null && itemConfig != null)
                        {
                            if (itemConfig.f_SexNeed != isMale)
                            {
                                m_AllClientItem.Add(item);
                                m_AllCanShowItem.Add(item);
                                if (itemConfig.f_Type2 == (ushort)EquipType.Ride && m_VehicleData == null)
                                {
                                    m_VehicleData = item;
                                    m_VehicleCfg = itemcfg;
                                    m_IsHaveRideMode = true;
                                }
                                if (itemConfig.f_Type2 == (byte)EquipType.Hair || itemConfig.f_Type2 == (byte)EquipType.Special || itemConfig.f_Type2 == (byte)EquipType.Shoe
                                    || itemConfig.f_Type2 == (byte)EquipType.Hat)
                                {
                                    m_EquipData = item;
                                    m_IsHaveEnterAni = itemcfg.f_EnterAction == 1;
                                }
                            }
                        }
                    }
                }

                //unity排序
                CostomSortAllItem();

                // After sorting, the first item of each slot is worn and any later item in the
                // same slot is dropped from the can-show list. Its cell still appears, unchecked.
                // For example, with two hats the one sorted first is worn.
                foreach (var item in m_AllClientItem)
                {
                    if (m_ShowClientItem.ContainsKey(item.ConfigData.f_Type2) == true)
                    {
                        m_AllCanShowItem.Remove(item);
                        continue;
                    }
                    m_ShowClientItem.Add(item.ConfigData.f_Type2, item);
                }
                foreach (var item in m_OtherAllClientItem)
                {
                    if (m_OtherShowClientItem.ContainsKey(item.ConfigData.f_Type2) == true)
                    {
                        m_OtherAllCanShowItem.Remove(item);
                        continue;
                    }
                    m_OtherShowClientItem.Add(item.ConfigData.f_Type2, item);
                }

                // The fitting logic is made on the first show only and then re-initialised with
                // the selected sex.
                if (m_FittingLogic == null)
                    m_FittingLogic = new MallFittingClothesLogic();
                m_FittingLogic.InitData(m_SelectedSex);

                // m_Sex only builds the sprite name, giving "sex_man" or "sex_woman".
                m_Sex = m_SelectedSex == Sex_Type.Boy ? "man" : "woman";

                // Unless OnShowWnd already set it, the couple partner defaults to the opposite
                // baby kind of the selected sex.
                if (!m_CoupleIDInit)
                    m_CoupleID = m_SelectedSex == Sex_Type.Boy ? (uint)CharacterKind.BabyGirl : (uint)CharacterKind.BabyBoy;

                m_SpSwitchSex.spriteName = "sex_" + m_Sex;

                // A baby preview never shows the three buttons, whatever items were found.
                if (oneItem.Isbaby)
                {
                    // 宝宝试衣间 不显示骑乘 换性别 动作按钮    
                    Btn_SwitchRideMode.SetActive(false);
                    Btn_SwitchSex.SetActive(false);
                    Btn_EnterAct.SetActive(false);
                }
                else
                {
                    // Without item info the other-sex lists are empty, so sex switching is hidden;
                    // ride and enter action still depend on what the items carry.
                    if (!m_IsItemInfo)
                    {
                        //衣橱发送形象是男，Btn按钮隐藏只显示一个被点击的物品
                        Btn_SwitchRideMode.SetActive(m_IsHaveRideMode);
                        Btn_SwitchSex.SetActive(false);
                        Btn_EnterAct.SetActive(m_IsHaveEnterAni);
                    }
                    else
                    {
                        Btn_SwitchRideMode.SetActive(m_IsHaveRideMode);
                        Btn_SwitchSex.SetActive(m_OtherAllClientItem.Count > 0);
                        Btn_EnterAct.SetActive(m_IsHaveEnterAni);
                    }
                }
                // Packs the visible buttons into the leading slots in order. For example, if only
                // the enter-action button is visible, it moves to the ride button's position.
                List<GameObject> btnList = new List<GameObject>();
                btnList.Add(Btn_SwitchRideMode);
                btnList.Add(Btn_SwitchSex);
                btnList.Add(Btn_EnterAct);
                List<Vector3> btnVector3List = new List<Vector3>();
                btnVector3List.Add(Btn_SwitchRideMode.transform.localPosition);
                btnVector3List.Add(Btn_SwitchSex.transform.localPosition);
                btnVector3List.Add(Btn_EnterAct.transform.localPosition);
                int i = 0;
                foreach (var item in btnList)
                {
                    if (item.activeSelf)
                    {
                        item.transform.localPosition = btnVector3List[i];
                        i++;
                    }
                }

                // The background follows the player's current dressed-up data rather than anything
                // in the param.
                m_CurrSelectData = ClientPlayer.Singleton.GetCurrDressedUp;
                InitDressedUpBg(m_CurrSelectData);
                // The model loads as a coroutine, so the cells built on the next line exist before
                // the character does.
                StartCoroutine(ShowWndAsync());
            }
            // The cells are built from the own-sex lists, matching m_SelectedSex, which equals
            // m_SelfSex here.
            LoadClothsCell(m_AllClientItem, m_AllCanShowItem);
        }

        /// <summary>
        /// Shows the wait overlay, builds either the baby model from the worn item ids or the adult
        /// model, and polls until the adult load callback has fired. Only then does it set camera
        /// targets and the ride counter, so CheckCameraType sees the final worn set.
        /// </summary>
        private IEnumerator ShowWndAsync()
        {
            UIMessageMgr.ShowMsgWait(true);
            if (oneItem.Isbaby)
            {
                // 初始化宝宝
                List<uint> canShowItem = new List<uint>();
                for (int i = 0; i < m_AllCanShowItem.Count; ++i)
                {
                    canShowItem.Add(m_AllCanShowItem[i].ItemID);
                }
                m_CharacterCtrl.gameObject.SetActive(false);//关闭人物
                m_babyTexture.Show = true;
                m_CurBaby = m_babyTexture.BabyRenderer.CreateModel(BabyInfo.Stage.Child, m_SelfSex, canShowItem);
            }
            else
            {
                m_CharacterCtrl.gameObject.SetActive(true);
                m_babyTexture.Show = false;
                // 初始化成人
                bool isLoad = false;
                // The callback wires the new player to the control, reruns the footprint and
                // action rules on it, and sets the camera origin that CheckCameraType adds its
                // offsets to.
                AppInterface.GUIModule.ShowUIPlayer(m_ModelId, m_AllCanShowItem, (result) =>
                {
                    isLoad = true;
                    _selfCharacter = result;
                    _selfCharacter.model.ResetModelScale();
                    _selfCharacter.CreateRoleCamera();
                    m_CharacterCtrl.TargetPlayer = _selfCharacter;
                    CheckFootPrint();
                    CheckAction();
                    m_OroginCameraPos = new Vector3(0f, 1f, 8f);
                }, null, false, true);
                while (!isLoad)
                {
                    yield return null;
                }
            }

            CheckCameraType();
            // A ride already worn means single-ride state, so the counter becomes 1 and the next
            // ride click goes to step 2.
            if (isShowRide)
                m_ClickRideTimes += 1;
            UIMessageMgr.ShowMsgWait(false);
        }

        /// <summary>
        /// Adds track-related equip entries, for adult items only and only when tracks are on. A
        /// lone track item pulls in its footprint's suits. A suit item or a group containing a suit
        /// pulls in the footprint item that matches the item's sex.
        /// </summary>
        private void GetAllTrackEquip(ref List<Item_t_equip> allGroupItem)
        {
            if (GameDefine.IsTrackOpen == true && oneItem.Isbaby == false)
            {
                var equipConfig = Config_t_equip.Singleton.GetConfig(oneItem.ItemID);
                var itemConfig = Config_t_item.Singleton.GetConfig(oneItem.ItemID);
                Item_t_footprint footConfig = null;
                // Lone track case: the footprint config lists a male and a female group id, and
                // each is looked up as a suit list.
                if (oneItem.ConfigData.IsTrack == true
                     && equipConfig.IsGroup == false
                     && equipConfig.IsSuit == false)
                {
                    footConfig = Config_t_footprint.Singleton.GetConfig(oneItem.ItemID);
                    if (footConfig.f_Group_Male != 0 || footConfig.f_Group_Female != 0)//获取对应的套装
                    {
                        var maleSuitId = Config_t_equip.Singleton.GetSuit(footConfig.f_Group_Male);//男装套装
                        var femaleSuitId = Config_t_equip.Singleton.GetSuit(footConfig.f_Group_Female);//女装套装
                        if (maleSuitId != null)
                        {
                            // The second entry of the male suit list decides whether a group or a
                            // suit is expanded; the female suit is added only in the suit branch
                            // and only when it is itself a suit.
                            if (maleSuitId[1].IsGroup == true)
                            {
                                allGroupItem.AddRange(Config_t_equip.Singleton.GetGroup(maleSuitId[1].f_GroupID));
                            }
                            else if (maleSuitId[1].IsSuit)//套装
                            {
                                allGroupItem.AddRange(Config_t_equip.Singleton.GetSuit(maleSuitId[1].f_SuitID));
                                if (femaleSuitId != null && femaleSuitId[1].IsSuit)
                                {
                                    allGroupItem.AddRange(Config_t_equip.Singleton.GetSuit(femaleSuitId[1].f_SuitID));//女装套装
                                }
                            }
                        }
                    }
                }
                else if (equipConfig.IsSuit == true)
                {
                    // f_SexNeed 0 looks up the male footprint and 1 the female; any other value
                    // adds nothing.
                    if (itemConfig.f_SexNeed == 0)//男性
                    {
                        footConfig = Config_t_footprint.Singleton.SuitByGroup(equipConfig.f_SuitID, true);
                        if (footConfig != null)
                        {
                            allGroupItem.Add(Config_t_equip.Singleton.GetConfig(footConfig.f_ItemID));
                        }
                    }
                    else if (itemConfig.f_SexNeed == 1)//女性
                    {
                        footConfig = Config_t_footprint.Singleton.SuitByGroup(equipConfig.f_SuitID, false);
                        if (footConfig != null)
                        {
                            allGroupItem.Add(Config_t_equip.Singleton.GetConfig(footConfig.f_ItemID));
                        }
                    }
                }
                else if (equipConfig.IsGroup == true)
                {
                    // Only the first suit member of the group is examined: the loop returns once
                    // it adds a footprint item, and breaks in every other case.
                    List<Item_t_equip> item = Config_t_equip.Singleton.GetGroup(equipConfig.f_GroupID);
                    foreach (var suit in item)
                    {
                        if (suit.IsSuit == true)
                        {
                            Item_t_item cgcs = Config_t_item.Singleton.GetConfig(oneItem.ItemID);
                            if (cgcs.f_SexNeed == 0)  //该item需求性别为男
                            {
                                footConfig = Config_t_footprint.Singleton.SuitByGroup(suit.f_SuitID, true);
                                if (footConfig != null)
                                {
                                    allGroupItem.Add(Config_t_equip.Singleton.GetConfig(footConfig.f_ItemID));
                                    return;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            else if (cgcs.f_SexNeed == 1)//item需求性别为女
                            {
                                footConfig = Config_t_footprint.Singleton.SuitByGroup(suit.f_SuitID, false);
                                if (footConfig != null)
                                {
                                    allGroupItem.Add(Config_t_equip.Singleton.GetConfig(footConfig.f_ItemID));
                                    return;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 检查是否可以飞翔
        /// </summary>
        private bool CheckCanFlyTrack()
        {
            // True only for an adult outfit that has both an equip with a non-zero f_StandbyAction
            // and a track item; that combination lets the track preview fly.
            if (oneItem.Isbaby == false)
            {
                bool isHaveAction = false;
                bool isHaveattach = false;
                foreach (var item in m_CurShowClientItem)
                {
                    var itemData = item.Value;
                    //判断是否有在空中的动作
                    if (Config_t_equip.Singleton.GetConfig(itemData.ItemID).f_StandbyAction != 0)
                    {
                        isHaveAction = true;
                    }
                    if (itemData.ConfigData.IsTrack)
                        isHaveattach = true;
                }
                return isHaveAction && isHaveattach;
            }
            return false;
        }

        /// <summary>
        /// If the worn set holds an attached track, it is played when it is the only can-show item
        /// and removed when there are more; with no track nothing happens.
        /// </summary>
        private void CheckFootPrint()
        {
            //自带足迹显示
            if (m_CurShowClientItem.ContainsKey((ushort)EquipType.AttachedTrack))
            {
                if (m_CurCanShowItem.Count == 1)
                {
                    RefreshTrackPreview(m_CurShowClientItem[(ushort)EquipType.AttachedTrack], true);
                }
                else if (m_CurCanShowItem.Count > 1)
                {
                    RefreshTrackPreview(m_CurShowClientItem[(ushort)EquipType.AttachedTrack], false);//隐藏足迹
                }
            }
        }

        /// <summary>
        /// 恢复动作
        /// </summary>
        private void CheckAction()
        {
            // If an action slot is worn and any can-show item lies outside the Walk..Sit range,
            // every action slot is taken off. If every item is an action, the first one is played
            // as a motion. The range test assumes Walk..Sit are consecutive values.
            if (m_curShowAction != 0)
            {
                var canShowAction = false;
                foreach (var item in m_CurCanShowItem)
                {
                    if (item.ConfigData.f_Type2 < (byte)EquipType.Walk || item.ConfigData.f_Type2 > (byte)EquipType.Sit)
                    {
                        canShowAction = true;
                        break;
                    }
                }
                if (canShowAction)
                {
                    // Ends because each pass removes the slot that m_curShowAction just returned,
                    // so at most three passes run.
                    while (m_curShowAction != 0)
                    {
                        var delete = m_curShowAction;
                        RefreshOneCellSprite(m_CurShowClientItem[delete], false);
                        CurCharacter.PutOffOneCostumes(m_CurShowClientItem[delete]);
                        m_CurShowClientItem.Remove(delete);
                    }
                }
                else//只有动作
                {
                    CurCharacter.ShowMotionInMallPreview(m_CurCanShowItem[0]);
                }
            }
        }

        /// <summary>
        /// 足迹表演
        /// </summary>
        /// <param name="itemData">足迹数据</param>
        /// <param name="isTryOn">是否展示</param>
        private void RefreshTrackPreview(ClientItemData itemData, bool isTryOn)
        {
            // The try-on path records the track state and whether it can fly, then starts the walk
            // preview. The off path reads the AttachedTrack entry by key, so that slot must be
            // worn; it stops the preview, puts any worn ride back on, then unchecks and removes
            // the track.
            if (isTryOn)
            {
                m_IsShowTrack = true;
                m_IsCanFlyTrack = CheckCanFlyTrack();

                CurCharacter.ShowTrackWalkPreview(itemData, m_IsCanFlyTrack);
            }
            else
            {
                CurCharacter.StopTrackWalkPreview();
                m_IsShowTrack = false;
                //自带足迹的骑乘卸载
                if (m_CurShowClientItem.ContainsKey((ushort)EquipType.Ride))
                {
                    CurCharacter.PutOnOneCostumesWithDiscolor(m_CurShowClientItem[(ushort)EquipType.Ride], null, true, false);//装备真正的骑乘
                }
                RefreshOneCellSprite(m_CurShowClientItem[(ushort)EquipType.AttachedTrack], false);
                m_CurShowClientItem.Remove((ushort)EquipType.AttachedTrack);
                CurCharacter.CheckCanFly();
            }
            // The character control's collider is off exactly while a track is shown, and on again
            // once it is removed.
            m_CharacterCtrl.GetComponent<BoxCollider>().enabled = !isTryOn;
        }

        //响应子cell
        private void RefreshItem(ClientItemData itemData, bool isTryOn, bool isClick = false)
        {
            // Handles a cell click or an internal call for one equip item; non-equip and null
            // items are ignored. Putting on swaps out whatever clashes first: a ride is removed
            // with a model reload, and a track or action is stopped. The worn dictionary is then
            // updated, and the camera rules always run last.
            if (itemData != null && itemData.IsEquip())
            {
                if (isTryOn)
                {
                    //宝宝穿戴
                    if (oneItem.Isbaby)
                    {
                        if (m_babyTexture.BabyRenderer != null)
                        {
                            m_babyTexture.BabyRenderer.PutOnOneCostumes(itemData);
                        }
                    }
                    else if (itemData.ConfigData.f_Type1 == 0 && (itemData.ConfigData.f_Type2 >= (byte)EquipType.Walk && itemData.ConfigData.f_Type2 <= (byte)EquipType.Sit))
                    {
                        // An action cannot play on a ridden model, so the ride is removed first;
                        // because that reloads the character, the motion starts in the reload
                        // callback. A worn track is simply stopped.
                        if (m_CurShowClientItem.ContainsKey((ushort)EquipType.Ride))//先脱坐骑
                        {
                            PutOffVehicle(() =>
                            {
                                CurCharacter.ShowMotionInMallPreview(itemData);
                            });
                        }
                        else if (m_CurShowClientItem.ContainsKey((ushort)EquipType.AttachedTrack))//动作和坐骑差不多，先删除足迹
                        {
                            RefreshTrackPreview(m_CurShowClientItem[(ushort)EquipType.AttachedTrack], false);
                            CurCharacter.ShowMotionInMallPreview(itemData);
                        }
                        else
                        {
                            CurCharacter.ShowMotionInMallPreview(itemData);
                        }
                    }
                    else
                    {
                        // The fourth argument is true exactly when an attached track is currently
                        // worn.
                        if (m_CurShowClientItem.ContainsKey((ushort)EquipType.AttachedTrack))
                        {
                            CurCharacter.PutOnOneCostumesWithDiscolor(itemData, null, false, true);
                        }
                        else
                        {
                            CurCharacter.PutOnOneCostumesWithDiscolor(itemData, null, false, false);
                        }
                    }

                    // Replacing a slot unchecks the previous item's cell only on a click. For
                    // example, with hat A worn, clicking hat B unchecks A and stores B under the
                    // Hat key.
                    if (m_CurShowClientItem.ContainsKey(itemData.ConfigData.f_Type2))
                    {
                        if (isClick)
                        {
                            RefreshOneCellSprite(m_CurShowClientItem[itemData.ConfigData.f_Type2], false);
                        }
                        m_CurShowClientItem[itemData.ConfigData.f_Type2] = itemData;
                    }
                    else
                    {
                        m_CurShowClientItem.Add(itemData.ConfigData.f_Type2, itemData);
                    }

                    // A new ride becomes the vehicle. A worn track is removed, or else any action
                    // is stopped, before it is mounted.
                    if (itemData.ConfigData.f_Type2 == (byte)EquipType.Ride && !oneItem.Isbaby)
                    {
                        this.m_VehicleData = itemData;
                        //如果展示足迹，就移除自带坐骑
                        if (m_CurShowClientItem.ContainsKey((ushort)EquipType.AttachedTrack))
                        {
                            RefreshTrackPreview(m_CurShowClientItem[(ushort)EquipType.AttachedTrack], false);
                        }
                        else if (this.m_curShowAction != 0)//攻击动作，直接删除动作打口
                        {
                            PutOffMotion();
                            CurCharacter.CheckCanFly();
                        }
                        // On a click the whole character is reloaded without the ride, and the
                        // ride is put on in the callback with the counter set to 1, matching
                        // single-ride state; a non-click call only checks the cell.
                        if (isClick)
                        {
                            StartCoroutine(HideRide(() =>
                            {
                                CurCharacter.PutOnOneCostumesWithDiscolor(itemData, null, false, false);
                                m_SpSwitchRideMode.spriteName = "single_ride";
                                m_ClickRideTimes = 1;
                            }));
                        }
                        else
                        {
                            RefreshOneCellSprite(itemData, true);
                        }
                    }
                    else if (itemData.ConfigData.f_Type2 == (byte)EquipType.AttachedTrack)
                    {
                        // A track needs the character free of ride and actions: a ride is removed
                        // with a reload and the preview starts in the callback, while an action is
                        // stopped at once.
                        if (m_CurShowClientItem.ContainsKey((ushort)EquipType.Ride))
                        {
                            PutOffVehicle(() =>
                            {
                                RefreshTrackPreview(itemData, isTryOn);
                            });
                        }
                        else if (this.m_curShowAction != 0)//攻击动作，直接删除动作打口
                        {
                            PutOffMotion();
                            RefreshTrackPreview(itemData, isTryOn);
                        }
                        else
                        {
                            RefreshTrackPreview(itemData, isTryOn);
                        }
                    }
                    //转身展示回调
                    else if (itemData.ConfigData.f_Type2 == (byte)EquipType.Back)
                    {
                        m_TargetRotation = Quaternion.Euler(0, -150, 0); ;
                    }
                }
                else
                {
                    //角色动作删除位置有问题，需要重构
                    if (itemData.ConfigData.f_Type1 == 0 && (itemData.ConfigData.f_Type2 >= (byte)EquipType.Walk && itemData.ConfigData.f_Type2 <= (byte)EquipType.Sit))
                    {
                        // Taking off an action only stops the motion preview; the slot key is
                        // removed further down.
                        CurCharacter.StopMotionPreview();
                    }
                    else if (itemData.ConfigData.f_Type2 == (byte)EquipType.AttachedTrack)
                    {
                        RefreshTrackPreview(itemData, isTryOn);
                    }

                    // Removing a ride reloads the character without it; the cell is unchecked here
                    // only on non-click calls.
                    if (itemData.ConfigData.f_Type2 == (byte)EquipType.Ride && !oneItem.Isbaby)
                    {
                        //删除坐骑的时候把足迹也除掉了
                        StartCoroutine(HideRide());
                        if (!isClick)
                            RefreshOneCellSprite(itemData, false);
                    }
                    else if (oneItem.Isbaby)
                    {
                        m_babyTexture.BabyRenderer.PutOffOneCostumes(itemData);
                    }
                    else
                    {
                        if (m_CurShowClientItem.ContainsKey((ushort)EquipType.AttachedTrack) &&
                            itemData.ConfigData.f_Type2 != (ushort)EquipType.AttachedTrack)
                        {
                            CurCharacter.PutOffOneCostumes(itemData, true);
                        }
                        else
                        {
                            CurCharacter.PutOffOneCostumes(itemData);
                        }
                    }

                    // The slot key is removed on every put-off path, whatever item type it was.
                    m_CurShowClientItem.Remove(itemData.ConfigData.f_Type2);
                }
                // While a track stays worn and this call was not a track try-on, the camera is
                // fixed at the track view. If the fly check now gives a different answer, the
                // preview restarts. For example, adding an item with a standby action turns false
                // into true and the track replays in flight.
                if (CurCharacter != null && m_CurShowClientItem.ContainsKey((ushort)EquipType.AttachedTrack))
                {
                    if (!isTryOn || (byte)itemData.ConfigData.f_Type2 != (ushort)EquipType.AttachedTrack)
                    {
                        CurCharacter.playerCamer.transform.localPosition = new Vector3(0f, 4.6f, 8f);//足迹位置
                        CurCharacter.playerCamer.transform.localRotation = Quaternion.Euler(24, 180, 0f);
                        CurCharacter.uiPlayerCa.fieldOfView = 20;
                        if (m_IsCanFlyTrack != CheckCanFlyTrack())//检查快速操作流程
                        {
                            RefreshTrackPreview(m_CurShowClientItem[(ushort)EquipType.AttachedTrack], true);
                        }
                    }
                }
                // Recomputes the camera and rotation targets after every change, so Update starts
                // easing again.
                CheckCameraType();
            }
        }

        /// <summary>
        /// Removes the Ride key before HideRide snapshots the outfit, so the reloaded model comes
        /// back without the ride; the callback runs after that reload.
        /// </summary>
        private void PutOffVehicle(System.Action action)
        {
            RefreshOneCellSprite(m_CurShowClientItem[(ushort)EquipType.Ride], false);
            m_CurShowClientItem.Remove((ushort)EquipType.Ride);
            base.StartCoroutine(HideRide(action));
        }

        /// <summary>
        /// Stops the motion, then unchecks and removes each worn action slot in Walk, Stand, Sit
        /// priority until none is left.
        /// </summary>
        private void PutOffMotion()
        {
            var delete = m_curShowAction;
            CurCharacter.StopMotionPreview();
            while (delete != 0)
            {
                RefreshOneCellSprite(m_CurShowClientItem[delete], false);
                m_CurShowClientItem.Remove(delete);
                delete = m_curShowAction;
            }
        }

        /// <summary>
        /// Works out the model rotation and a camera offset from the worn set and adds the offset
        /// to the origin. For example, with origin (0,1,8), a ride alone gives (0,1,10), a single
        /// ear item gives (0,1,4) with the model turned 55 for Boy or -66 for Girl, and tops only
        /// give (0,1.3,4).
        /// </summary>
        private void CheckCameraType()
        {
            if (m_CurShowClientItem.Count == 1 && m_CurShowClientItem.ContainsKey((ushort)EquipType.Back))
            {
                m_TargetRotation = Quaternion.Euler(0, -150, 0);
            }
            else
            {
                m_TargetRotation = Quaternion.Euler(0, 0, 0);
            }

            Vector3 cameraMoveTargetPos = Vector3.zero;
            if (m_CurShowClientItem.ContainsKey((ushort)EquipType.Ride))
            {
                cameraMoveTargetPos = new Vector3(0f, 0f, 2f);//坐骑位置左键摄像机和原始位置
            }
            else
            {
                if (m_CurShowClientItem.Count == 1 && m_CurShowClientItem.ContainsKey((ushort)EquipType.Ear))
                {
                    cameraMoveTargetPos = new Vector3(0f, 0f, -4f);
                    if (m_SelectedSex == Sex_Type.Boy)//男性脸阻挡，需要顺时针偏移
                    {
                        m_TargetRotation = Quaternion.Euler(0, 55, 0); ;
                    }
                    else//女性脸阻挡，需要逆时针偏移
                    {
                        m_TargetRotation = Quaternion.Euler(0, -66, 0); ;
                    }
                }
                else if (m_CurShowClientItem.Count == 1 && m_CurShowClientItem.ContainsKey((ushort)EquipType.Necklace))
                {
                    cameraMoveTargetPos = new Vector3(0f, 0f, -4f);
                }
                // The body framing applies only when every worn slot is an upper or lower body
                // slot; any other slot keeps the offset chosen above.
                if (!IsContainAllBody())//移除装备全局判读
                {
                    // Wearing both upper and lower items, or neither, keeps the offset at zero.
                    if (!(IsContainUpBody() && IsContainDownBody()))
                    {
                        if (IsContainUpBody() && !IsContainDownBody())
                        {
                            cameraMoveTargetPos = new Vector3(0f, 0.3f, -4f);
                        }
                        else if (!IsContainUpBody() && IsContainDownBody())
                        {
                            cameraMoveTargetPos = new Vector3(0f, -0.5f, -4f);
                        }
                    }
                }
            }

            // All three flags are set so Update eases again from wherever the camera and model now
            // are.
            m_IsCanAutoUpdatePos = true;
            m_IsCanAutoUpdateRotate = true;
            m_IsCanAutoUpdateCha = true;

            m_CameraMoveTargetPos = m_OroginCameraPos + cameraMoveTargetPos;
        }


        /// <summary>
        /// 点击后刷新一个cell的对勾样式
        /// </summary>
        /// <param name="itemData"></param>
        /// <param name="isPutOn"></param>
        private void RefreshOneCellSprite(ClientData.ClientItemData itemData, bool isPutOn)
        {
            // Updates the first cell whose ItemID matches; filler cells are not in this list, and
            // a null item or no match changes nothing.
            if (itemData != null)
            {
                foreach (var item in m_ListItemPreviewCell)
                {
                    if (item.ItemData.ItemID == itemData.ItemID)
                    {
                        if (isPutOn)
                        {
                            item.IsClothPreview = true;
                            item.ItemIsEquip.spriteName = "clothInfo_check";
                        }
                        else
                        {
                            item.IsClothPreview = false;
                            item.ItemIsEquip.spriteName = "clothInfo_Unchecked";
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 上衣
        /// </summary>
        /// <returns></returns>
        private bool IsContainUpBody()
        {
            // True as soon as any upper-body slot is worn.
            foreach (var item in m_UpBody)
            {
                if (m_CurShowClientItem.ContainsKey(item) == true)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// 下衣
        /// </summary>
        /// <returns></returns>
        private bool IsContainDownBody()
        {
            foreach (var item in m_DownBody)
            {
                if (m_CurShowClientItem.ContainsKey(item) == true)
                {
                    return true;
                }
            }
            return false;
        }
        //是否有非躯体类型的衣服
        private bool IsContainAllBody()
        {
            // True if any worn slot is in neither body list; an empty dictionary gives false.
            foreach (var item in m_CurShowClientItem)
            {
                bool isUp = false;
                bool isDown = false;
                foreach (var up in m_UpBody)
                {
                    if (up == item.Key)
                        isUp = true;
                }
                foreach (var down in m_DownBody)
                {
                    if (down == item.Key)
                        isDown = true;
                }
                if (isUp == false && isDown == false)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Eases the camera toward its target with a Lerp factor of m_CaMoveSpeed times deltaTime
        /// and snaps to the target once within 0.1. While easing, drag, scale and rotate input is
        /// off. Once position and rotation are both settled, input is restored and the control's
        /// data is reset. While a track is shown, none of this runs and input stays off.
        /// </summary>
        private void Update()
        {
            //自动切换摄像机位置
            if (m_IsCanAutoUpdateCha == true)
            {
                m_CharacterCtrl.m_CanScale = false;
                m_CharacterCtrl.m_CanMove = false;
                m_CharacterCtrl.m_CanRotate = false;
                if (!m_IsShowTrack)
                {
                    if (CurCharacter != null && CurCharacter.playerCamer.transform.localPosition != m_CameraMoveTargetPos)
                    {
                        var currentPos = Vector3.Lerp(CurCharacter.playerCamer.transform.localPosition, m_CameraMoveTargetPos, m_CaMoveSpeed * Time.deltaTime);
                        CurCharacter.playerCamer.transform.localPosition = currentPos;
                        if (Vector3.Distance(CurCharacter.playerCamer.transform.localPosition, m_CameraMoveTargetPos) < 0.1f)
                        {
                            CurCharacter.playerCamer.transform.localPosition = m_CameraMoveTargetPos;
                            m_IsCanAutoUpdatePos = false;
                        }
                    }
                    else
                    {
                        m_IsCanAutoUpdatePos = false;
                    }

                    // An identity target means no turn is wanted, so the rotation part counts as
                    // done straight away.
                    if (CurCharacter != null && m_TargetRotation != Quaternion.Euler(0, 0, 0))
                    {
                        CurCharacter.PlayerModelTrans.localRotation = Quaternion.Slerp(CurCharacter.PlayerModelTrans.localRotation, m_TargetRotation, m_ModelRotaSpeed * Time.deltaTime);
                        // Only the y component of the two quaternions is compared; within 0.01 the
                        // turn counts as finished and the target is reset to identity.
                        if (System.Math.Abs(m_TargetRotation.y - CurCharacter.PlayerModelTrans.localRotation.y) < 0.01f)
                        {
                            m_TargetRotation = Quaternion.Euler(0, 0, 0);
                            m_IsCanAutoUpdateRotate = false;
                        }
                    }
                    else
                    {
                        m_IsCanAutoUpdateRotate = false;
                    }

                    if (!(m_IsCanAutoUpdatePos || m_IsCanAutoUpdateRotate))
                    {
                        m_IsCanAutoUpdateCha = false;
                        m_CharacterCtrl.m_CanScale = true;
                        m_CharacterCtrl.m_CanMove = true;
                        m_CharacterCtrl.m_CanRotate = true;
                        m_CharacterCtrl.ResetData();
                    }
                }
            }
        }
        #endregion
        #region 背景设置
        /// <summary>
        /// 初始化上次的穿戴
        /// </summary>
        public void InitDressedUpBg(ClientData.CurrDressedUp data)
        {
            // A background id of 0 selects the default background; otherwise the id is read again
            // from the player's current dressed-up data, not from the data parameter.
            bool isDefault = data.m_nBackground == 0;//检查默认下放的向服饰
            ClientDressupData itemData = null;
            if (isDefault)
            {
                //默认背景
                itemData = ClientDressupData.CreateDressup(0, DataType.DefaultBg);
            }
            else
            {
                itemData = ClientDressupData.CreateDressup(ClientPlayer.Singleton.GetCurrDressedUp.m_nBackground, DataType.Bg);
            }
            SetDressedUpBg(itemData);
        }
        /// <summary>
        /// Shows the texture, clears the old assets, and then loads either the default image, an
        /// effect or a config image. ClearBg has just nulled both handles, so the null checks below
        /// always pass here.
        /// </summary>
        public void SetDressedUpBg(ClientDressupData data)
        {
            m_TxDressedUpBg.cachedGameObject.SetActive(true);
            ClearBg();

            // The default image is used for the default type and also for any item whose id equals
            // the default background id.
            if (data.DataType == DataType.DefaultBg || data.ItemID == ClientDressup.Singleton.DefaultBgId)
            {
                if (m_DressedUpBgImage == null)
                {
                    m_DressedUpBgImage = new MainImageAssetItem("Personal/Bg", "personal_default_bg", true, false);
                    m_DressedUpBgImage.Load(() => { m_TxDressedUpBg.mainTexture = m_DressedUpBgImage.TexObject; });
                }
            }
            else
            {
                string effectName = data.DressupConfig.f_Effect;
                if (!string.IsNullOrEmpty(effectName))
                {
                    if (m_DressedUpBgEffect == null)
                    {
                        m_DressedUpBgEffect = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Info, effectName);
                        m_DressedUpBgEffect.Load(() =>
                        {
                            // The effect is parented under m_BgRoot, moved to the NGUI layer with
                            // all its children and given auto-sorting. The texture is then hidden,
                            // so only the effect shows.
                            GameObject effect = (GameObject)Instantiate(m_DressedUpBgEffect.Prefab);
                            effect.SetActive(true);
                            effect.transform.parent = m_BgRoot.transform;
                            // 自动排序Helper类
                            effect.AddComponent<UISelfParticalEffectAutoSort>();
                            effect.transform.localScale = Vector3.one;
                            effect.transform.localPosition = Vector3.zero;
                            foreach (Transform obj in effect.GetComponentsInChildren<Transform>(true))
                            {
                                obj.gameObject.layer = LayerMask.NameToLayer("NGUI");
                            }
                            m_TxDressedUpBg.cachedGameObject.SetActive(false);
                        });
                    }
                }
                else
                {
                    if (m_DressedUpBgImage == null)
                    {
                        m_DressedUpBgImage = new MainImageAssetItem("Personal/Bg", data.DressupConfig.f_Resources, true, false);
                        m_DressedUpBgImage.Load(() => { m_TxDressedUpBg.mainTexture = m_DressedUpBgImage.TexObject; });
                    }
                }
            }
        }
        private void ClearBg()
        {
            if (m_DressedUpBgEffect != null)
            {
                m_DressedUpBgEffect.Destroy();
                m_DressedUpBgEffect = null;
            }
            if (m_DressedUpBgImage != null)
            {
                m_DressedUpBgImage.Destroy();
                m_DressedUpBgImage = null;
                m_TxDressedUpBg.mainTexture = null;
            }
        }
        #endregion

        /// <summary>
        /// Destroys all previous item and filler cells, then creates one cell per item, checked if
        /// its ItemID is in the can-show list. The last argument is true for odd positions 1, 3, 5
        /// and so on. The grid is padded up to m_MinItemBox with empty cells and then repositioned.
        /// </summary>
        private void LoadClothsCell(List<ClientItemData> allCellData, List<ClientItemData> canShowCellData)
        {
            if (m_ListItemPreviewCell.Count > 0)
            {
                for (int i = 0; i < m_ListItemPreviewCell.Count; i++)
                {
                    m_ListItemPreviewCell[i].Destroy();
                }
                m_ListItemPreviewCell.Clear();
            }

            if (m_ListItemPreviewDefaultCell.Count > 0)
            {
                for (int i = 0; i < m_ListItemPreviewDefaultCell.Count; i++)
                {
                    m_ListItemPreviewDefaultCell[i].Destroy();
                }
                m_ListItemPreviewDefaultCell.Clear();
            }

            for (int i = 0; i < allCellData.Count; i++)
            {
                var cell = m_CellPrefab.Instantiate(m_Grid.transform);
                cell.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                cell.Show = true;

                bool isCanShow = false;
                // Matching is by ItemID only, so two entries with the same id get the same checked
                // state.
                for (int j = 0; j < canShowCellData.Count; j++)
                {
                    if (allCellData[i].ItemID == canShowCellData[j].ItemID)
                    {
                        isCanShow = true;
                        break;
                    }
                }
                if (isCanShow)
                {
                    cell.InitUI(allCellData[i], this, true, false, m_ListItemPreviewCell.Count % 2 == 1);
                }
                else
                {
                    cell.InitUI(allCellData[i], this, false, false, m_ListItemPreviewCell.Count % 2 == 1);
                }
                m_ListItemPreviewCell.Add(cell);
            }

            if (allCellData.Count < m_MinItemBox)
            {
                int diff = m_MinItemBox - allCellData.Count;
                for (int i = 0; i < diff; i++)
                {
                    var cell = m_CellPrefab.Instantiate(m_Grid.transform);
                    cell.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    cell.Show = true;
                    cell.InitUI(null, this, true, true);
                    m_ListItemPreviewDefaultCell.Add(cell);
                }
            }

            m_Grid.repositionNow = true;
        }
        /// <summary>
        /// 重构穿戴排序顺序和头戴装饰
        /// </summary>
        private void CostomSortAllItem()
        {
            //穿戴排序
            List<ClientItemData> tempItem = new List<ClientItemData>();
            // Puts the items of the m_EquipSort slots first, in that list's order, and appends the
            // rest by f_FirstOrder descending. For example, Shoe, Hat, Ride, Ear becomes Ride,
            // Shoe, Hat, Ear. Items sharing a sorted slot end up in reverse input order, which
            // decides which hat is worn first.
            tempItem.AddRange(m_AllClientItem);
            m_AllClientItem.Clear();
            RecursionGetValue(m_AllClientItem, ref tempItem);
            tempItem = (from x in tempItem orderby x.ConfigData.f_FirstOrder descending select x).ToList();
            m_AllClientItem.AddRange(tempItem);
            //对方
            tempItem.Clear();
            tempItem.AddRange(m_OtherAllClientItem);
            m_OtherAllClientItem.Clear();
            RecursionGetValue(m_OtherAllClientItem, ref tempItem);
            tempItem = (from x in tempItem orderby x.ConfigData.f_FirstOrder descending select x).ToList();
            m_OtherAllClientItem.AddRange(tempItem);

        }

        /// <summary>
        /// 递归获取数据
        /// </summary>
        /// <param name="_allItemList"></param>
        /// <param name="_itemList"></param>
        /// <param name="index"></param>
        private void RecursionGetValue(List<ClientItemData> _allItemList, ref List<ClientItemData> _itemList, int index = 0)
        {
            // Runs one recursion level per m_EquipSort entry, each scanning the remaining items
            // from the end and moving matches into _allItemList.
            if (m_EquipSort.Count <= 0)
                return;
            for (int i = _itemList.Count - 1; i >= 0; i--)
            {
                if (_itemList[i].ConfigData.f_Type2 == m_EquipSort[index])
                {
                    _allItemList.Add(_itemList[i]);
                    _itemList.RemoveAt(i);
                }
            }
            index++;
            if (m_EquipSort.Count > index)
            {
                RecursionGetValue(_allItemList, ref _itemList, index);
            }
        }

        #region Button Function

        /// <summary>
        /// Does nothing when no vehicle was found during setup.
        /// </summary>
        private void ClickBtnSwitchRideMode(GameObject go)
        {
            if (m_VehicleData != null)
            {
                StartCoroutine(SwitchRideMode());
            }
        }

        /// <summary>
        /// A baby sex switch runs at once; the adult one is a coroutine because it reloads a model.
        /// </summary>
        private void ClickBtnSwitchSex(GameObject go)
        {
            if (oneItem.Isbaby == true)
            {
                SwitchBabySex();
                return;
            }
            StartCoroutine(SwitchSex());
        }

        private void ClickBtnEnterAct(GameObject go)
        {
            StartCoroutine(ShowEnterAct());
        }

        /// <summary>
        /// Plays the panel, arrow and switch tweens as one group, forward to hide the panel and in
        /// reverse to bring it back.
        /// </summary>
        private void ClickBtnSwitchItemBg(GameObject go)
        {
            if (m_CurIsShowItemPanel)
            {
                m_ItemBgTweenPos.PlayForward();
                m_objArrow.PlayForward();
                m_SwitchTweenPos.PlayForward();
            }
            else
            {
                m_ItemBgTweenPos.PlayReverse();
                m_objArrow.PlayReverse();
                m_SwitchTweenPos.PlayReverse();
            }

            m_CurIsShowItemPanel = !m_CurIsShowItemPanel;
        }

        /// <summary>
        /// Each click raises the counter and reloads the model. At 1 it rides alone. At 2 it rides
        /// with a partner if f_RidePosition is 1, otherwise it hides the ride and resets. At 3 it
        /// hides and resets. For example, a two-seat ride goes 0→1 single→2 double→3 hidden→0.
        /// </summary>
        private IEnumerator SwitchRideMode()
        {
            List<ClientItemData> curItemDatas = m_CurShowClientItemList;

            m_ClickRideTimes += 1;
            DestroyAllCharacter();
            switch (m_ClickRideTimes)
            {
                //单人骑乘
                case 1:
                    {
                        // The ride is written back into the worn set and the snapshot retaken, so
                        // the reloaded model is dressed with it.
                        m_CurShowClientItem[(ushort)EquipType.Ride] = m_VehicleData;
                        curItemDatas = m_CurShowClientItemList;
                        if (m_SelfSex == m_SelectedSex)
                            StartCoroutine(LoadModel(curItemDatas));
                        else
                            StartCoroutine(LoadOtherCharacterModel(curItemDatas));
                        // CurCharacter becomes non-null only in the load callback, which marks the
                        // reload as done.
                        while (CurCharacter == null)
                        {
                            yield return null;
                        }
                        //refresh seconde
                        RefreshItem(m_VehicleData, true);
                        m_SpSwitchRideMode.spriteName = "single_ride";
                    }
                    break;

                case 2:
                    {
                        // Two-seat ride: both models load together, the ride is then put on the
                        // main model, and the partner boards that model's vehicle, which exists
                        // only after the RefreshItem call.
                        if (m_VehicleCfg.f_RidePosition == 1)//双人骑乘
                        {
                            StartCoroutine(LoadCoupleModel(curItemDatas));
                            while (CurCharacter == null || _coupleCharacter == null)
                            {
                                yield return null;
                            }
                            RefreshItem(m_VehicleData, true);
                            _coupleCharacter.model.PassengerOnVehicle(CurCharacter.model.CurrentVehicle);
                            m_SpSwitchRideMode.spriteName = "double_ride";
                        }
                        else
                        {
                            if (m_SelfSex == m_SelectedSex)
                                StartCoroutine(LoadModel(curItemDatas));
                            else
                                StartCoroutine(LoadOtherCharacterModel(curItemDatas));
                            while (CurCharacter == null)
                            {
                                yield return null;
                            }
                            //refresh seconde
                            RefreshItem(m_VehicleData, false);
                            m_SpSwitchRideMode.spriteName = "hide_ride";
                            m_ClickRideTimes = 0;
                        }
                    }
                    break;

                //隐藏
                case 3:
                    {
                        if (m_SelfSex == m_SelectedSex)
                            StartCoroutine(LoadModel(curItemDatas));
                        else
                            StartCoroutine(LoadOtherCharacterModel(curItemDatas));
                        while (CurCharacter == null)
                        {
                            yield return null;
                        }
                        //refresh seconde
                        RefreshItem(m_VehicleData, false);
                        m_SpSwitchRideMode.spriteName = "hide_ride";
                        m_ClickRideTimes = 0;
                    }
                    break;
            }
        }

        /// <summary>
        /// Flips the baby's sex and rebuilds that sex's worn set from its can-show list, so earlier
        /// try-ons are dropped. It then rebuilds the cells, creates and shows a new baby model, and
        /// resets the scroll view. Add relies on the can-show list holding one item per slot, as
        /// OnShowWnd left it.
        /// </summary>
        private void SwitchBabySex()
        {
            if (m_CurBaby != null)
            {
                m_CurBaby.PutOffAllCostumes();
                m_CurBaby.Destroy();
            }
            m_SelectedSex = m_SelectedSex == Sex_Type.Boy ? Sex_Type.Girl : Sex_Type.Boy;

            List<uint> canShowItem = new List<uint>();
            if (m_SelectedSex == m_SelfSex)
            {
                for (int i = 0; i < m_AllCanShowItem.Count; ++i)
                {
                    canShowItem.Add(m_AllCanShowItem[i].ItemID);
                }

                m_ShowClientItem.Clear();
                foreach (var item in m_AllCanShowItem)
                {
                    m_ShowClientItem.Add(item.ConfigData.f_Type2, item);
                }
                LoadClothsCell(m_AllClientItem, m_AllCanShowItem);
            }
            else
            {
                for (int i = 0; i < m_OtherAllCanShowItem.Count; ++i)
                {
                    canShowItem.Add(m_OtherAllCanShowItem[i].ItemID);
                }
                m_OtherShowClientItem.Clear();
                foreach (var item in m_OtherAllCanShowItem)
                {
                    m_OtherShowClientItem.Add(item.ConfigData.f_Type2, item);
                }
                LoadClothsCell(m_OtherAllClientItem, m_OtherAllCanShowItem);
            }

            m_CharacterCtrl.gameObject.SetActive(false); //关闭人物
            m_babyTexture.Show = true;
            m_CurBaby = m_babyTexture.BabyRenderer.CreateModel(BabyInfo.Stage.Child, m_SelectedSex, canShowItem);
            m_babyTexture.BabyRenderer.ShowBaby(m_CurBaby);

            m_Sex = m_SelectedSex == Sex_Type.Boy ? "man" : "woman";
            m_SpSwitchSex.spriteName = "sex_" + m_Sex;

            m_Grid.Reposition();
            m_CellScrollView.ResetPosition();
            m_CellScrollView.transform.localPosition = Vector3.zero;
            m_CellScrollView.panel.clipOffset = Vector2.zero;
        }

        /// <summary>
        /// Destroys every character, flips the sex, loads the matching model with the footprint and
        /// action checks, then rebuilds that sex's worn set and cells. Earlier try-ons of that sex
        /// are dropped.
        /// </summary>
        private IEnumerator SwitchSex()
        {
            DestroyAllCharacter();
            m_SelectedSex = m_SelectedSex == Sex_Type.Boy ? Sex_Type.Girl : Sex_Type.Boy;
            m_FittingLogic.InitData(m_SelectedSex);
            if (m_SelectedSex == m_SelfSex)
            {
                StartCoroutine(LoadModel(m_AllCanShowItem, true));
                while (CurCharacter == null)
                {
                    yield return null;
                }
                m_ShowClientItem.Clear();
                foreach (var item in m_AllCanShowItem)
                {
                    m_ShowClientItem.Add(item.ConfigData.f_Type2, item);
                }
                m_SpEnterAct.cachedGameObject.SetActive(m_IsHaveEnterAni);
                LoadClothsCell(m_AllClientItem, m_AllCanShowItem);
            }
            else
            {
                if (_otherCharacter == null)
                {
                    StartCoroutine(LoadOtherCharacterModel(m_OtherAllCanShowItem, true));
                    while (CurCharacter == null)
                    {
                        yield return null;
                    }
                    m_SpEnterAct.cachedGameObject.SetActive(m_IsHaveEnterAni && m_OtherEquipData != null);
                }
                else
                {
                    if (m_CharacterCtrl.TargetPlayer != _otherCharacter)
                    {
                        if (_otherCharacter.playerCamer == null)
                            _otherCharacter.CreateRoleCamera();
                        m_CharacterCtrl.TargetPlayer = _otherCharacter;
                        m_SpEnterAct.cachedGameObject.SetActive(m_IsHaveEnterAni && m_OtherEquipData != null);
                    }
                }
                m_OtherShowClientItem.Clear();
                foreach (var item in m_OtherAllCanShowItem)
                {
                    m_OtherShowClientItem.Add(item.ConfigData.f_Type2, item);
                }
                LoadClothsCell(m_OtherAllClientItem, m_OtherAllCanShowItem);
            }
            // The camera origin is reset before the targets are recomputed for the new model.
            m_OroginCameraPos = new Vector3(0f, 1f, 8f);
            CheckCameraType();

            m_Sex = m_SelectedSex == Sex_Type.Boy ? "man" : "woman";
            m_SpSwitchSex.spriteName = "sex_" + m_Sex;

            // The ride counter is rebuilt from the new worn set: 1 if it rides, otherwise 0.
            m_ClickRideTimes = 0;
            if (isShowRide)
                m_ClickRideTimes += 1;
            m_SpSwitchRideMode.spriteName = isShowRide ? "single_ride" : "hide_ride";

            // The grid and scroll view are reset so the new cell list starts at its top.
            m_Grid.Reposition();
            m_CellScrollView.ResetPosition();
            m_CellScrollView.transform.localPosition = Vector3.zero;
            m_CellScrollView.panel.clipOffset = Vector2.zero;
        }

        /// <summary>
        /// If a couple is shown, it first reloads a single character. It then picks the
        /// enter-action item for the selected sex. An item with a cloth-scene config opens that
        /// scene; otherwise the ride is removed and the enter animation plays once the model is
        /// back.
        /// </summary>
        private IEnumerator ShowEnterAct()
        {
            List<ClientItemData> curItemDatas = m_CurShowClientItemList;

            if (_coupleCharacter != null)//如果换性别之后，直接播动作会有问题
            {
                DestroyAllCharacter();
                if (m_SelfSex == m_SelectedSex)
                    StartCoroutine(LoadModel(curItemDatas));
                else
                    StartCoroutine(LoadOtherCharacterModel(curItemDatas));
                while (CurCharacter == null)
                {
                    yield return null;
                }
            }
            var dressItem = m_SelectedSex == m_SelfSex ? m_EquipData : m_OtherEquipData;
            if (Config_t_cloth_scene.Singleton.configDic.ContainsKey(dressItem.ItemID))
            {
                ShowClothScene(dressItem);
            }
            else
            {
                //refresh seconde
                RefreshItem(m_VehicleData, false);
                while (CurCharacter == null)
                {
                    yield return null;
                }
                CurCharacter.model.PlayEnterCostumesAnim();
            }
        }

        /// <summary>
        /// Snapshots the outfit after destroying the characters and reloads the matching model. It
        /// then takes the vehicle off, resets the ride state and runs the callback. The callback
        /// runs only on the adult path.
        /// </summary>
        private IEnumerator HideRide(System.Action onLoaded = null)
        {
            DestroyAllCharacter();
            List<ClientItemData> curItemDatas = m_CurShowClientItemList;
            if (oneItem.Isbaby == true)
            {
                if (m_babyTexture.BabyRenderer != null)
                {
                    m_babyTexture.BabyRenderer.PutOffOneCostumes(m_VehicleData);
                }
            }
            else
            {
                if (m_SelfSex == m_SelectedSex)
                    StartCoroutine(LoadModel(curItemDatas));
                else
                    StartCoroutine(LoadOtherCharacterModel(curItemDatas));
                while (CurCharacter == null)
                {
                    yield return null;
                }
                CurCharacter.PutOffOneCostumes(m_VehicleData);
                m_SpSwitchRideMode.spriteName = "hide_ride";
                m_ClickRideTimes = 0;
                onLoaded?.Invoke();
            }
        }

        #endregion

        #region  Load
        /// <summary>
        /// Loads the own-sex model into _selfCharacter with the texture hidden until the callback;
        /// needCheck also reruns the footprint and action rules.
        /// </summary>
        private IEnumerator LoadModel(List<ClientData.ClientItemData> curItemDatas, bool needCheck = false)
        {
            UIMessageMgr.ShowMsgWait(true);
            m_CharacterCtrl.ui_Tx.enabled = false; // 关闭tx
            bool isLoad = false;

            AppInterface.GUIModule.ShowUIPlayer(m_ModelId, curItemDatas, (result) =>
            {
                isLoad = true;
                _selfCharacter = result;
                _selfCharacter.CreateRoleCamera();
                m_CharacterCtrl.TargetPlayer = _selfCharacter;
                m_CharacterCtrl.ui_Tx.enabled = true;//打开tx
                if (needCheck)
                {
                    CheckFootPrint();
                    CheckAction();//这里会同时调用检查展示动作功能，根据性质穿戴和展示了的，附属状态马骑不调用
                }
            }, null, false, true);
            while (!isLoad)
            {
                yield return null;
            }
            UIMessageMgr.ShowMsgWait(false);
        }

        /// <summary>
        /// Loads only when no other-sex model exists and the other sex is selected; otherwise it
        /// ends at once, so callers destroy the characters first.
        /// </summary>
        private IEnumerator LoadOtherCharacterModel(List<ClientData.ClientItemData> curItemDatas, bool needCheck = false)
        {
            bool isLoad;
            if (_otherCharacter == null && m_SelectedSex != m_SelfSex)
            {
                UIMessageMgr.ShowMsgWait(true);
                m_CharacterCtrl.ui_Tx.enabled = false; // 关闭tx
                isLoad = false;
                AppInterface.GUIModule.ShowUIPlayer(m_FittingLogic.modelID, curItemDatas, (result) =>
                {
                    isLoad = true;
                    _otherCharacter = result;
                    // CurCharacter already resolves to _otherCharacter here, because the selected
                    // sex differs from the own sex.
                    CurCharacter.CreateRoleCamera();
                    m_CharacterCtrl.TargetPlayer = CurCharacter;
                    m_CharacterCtrl.ui_Tx.enabled = true; //打开tx
                    if (needCheck)
                    {
                        CheckFootPrint();
                        CheckAction();//这里会同时调用检查展示动作功能，根据性质穿戴和展示了的，附属状态马骑不调用
                    }
                }, null, false, true);
                while (!isLoad)
                {
                    yield return null;
                }
                UIMessageMgr.ShowMsgWait(false);
            }
        }

        /// <summary>
        /// 加载情侣动作
        /// </summary>
        /// <param name="curItemDatas"></param>
        /// <returns></returns>
        private IEnumerator LoadCoupleModel(List<ClientItemData> curItemDatas)
        {
            //配置ID
            Item_t_default_fashion soulCgcL = Config_t_default_fashion.Singleton.GetConfig(m_CoupleID);
            //出始化衣服数据
            List<ClientItemData> clothsItem = new List<ClientItemData>(soulCgcL.ClothesID.Length);
            // The partner first gets the default outfit of the couple model; if the other sex has
            // items to show, that list replaces it.
            foreach (var item in soulCgcL.ClothesID)
            {
                clothsItem.Add(ClientItemData.CreateItem(item));
            }
            //如果另一性别有可展示的衣服，直接使用
            if (m_OtherAllCanShowItem != null && m_OtherAllCanShowItem.Count > 0)
                clothsItem = m_OtherAllCanShowItem;

            // With the own sex shown, p1 is the own model in the current outfit and the partner is
            // m_CoupleID. Otherwise p1 is m_CoupleID in the current outfit and the partner is the
            // own model in the own can-show items. Boy models get their scale reset.
            if (m_SelfSex == m_SelectedSex)//当前展示的是自己
            {
                UIMessageMgr.ShowMsgWait(true);
                m_CharacterCtrl.ui_Tx.enabled = false; // 关闭tx
                IEnumerator result = AppInterface.GUIModule.ShowCoupleModels(m_ModelId, curItemDatas, m_CoupleID, clothsItem, (p1, p2) =>
                {
                    p1.CreateRoleCamera();
                    _selfCharacter = p1;
                    _coupleCharacter = p2;
                    m_CharacterCtrl.TargetPlayer = _selfCharacter;
                    m_CharacterCtrl.ui_Tx.enabled = true; //打开tx
                    if (_selfCharacter.model.PlayerSex == Sex_Type.Boy)
                    {
                        _selfCharacter.model.ResetModelScale();
                    }
                    if (_coupleCharacter.model.PlayerSex == Sex_Type.Boy)
                    {
                        _coupleCharacter.model.ResetModelScale();
                    }
                });
                // The load runs on GameDefine.Mono, and this coroutine waits until it finishes
                // before hiding the wait overlay.
                yield return GameDefine.Mono.StartCoroutine(result);
                UIMessageMgr.ShowMsgWait(false);
            }
            else
            {
                UIMessageMgr.ShowMsgWait(true);
                m_CharacterCtrl.ui_Tx.enabled = false; // 关闭tx
                IEnumerator result = AppInterface.GUIModule.ShowCoupleModels(m_CoupleID, curItemDatas, m_ModelId, m_AllCanShowItem, (p1, p2) =>
                {
                    p1.CreateRoleCamera();
                    _otherCharacter = p1;
                    _coupleCharacter = p2;
                    m_CharacterCtrl.TargetPlayer = _otherCharacter;
                    m_CharacterCtrl.ui_Tx.enabled = true; //打开tx
                    if (_otherCharacter.model.PlayerSex == Sex_Type.Boy)
                    {
                        _otherCharacter.model.ResetModelScale();
                    }
                    if (_coupleCharacter.model.PlayerSex == Sex_Type.Boy)
                    {
                        _coupleCharacter.model.ResetModelScale();
                    }
                });
                yield return GameDefine.Mono.StartCoroutine(result);
                UIMessageMgr.ShowMsgWait(false);
            }
        }

        /// <summary>
        /// Opens the cloth-scene window with the item, its config, the current outfit and the model
        /// id for the selected sex; the player passed in is always _selfCharacter.
        /// </summary>
        private void ShowClothScene(ClientItemData itemData)
        {
            var cfg = Config_t_cloth_scene.Singleton.GetConfig(itemData.ItemID);
            if (cfg != null)
            {
                UI_ClothSceneWnd.Payload payload = new UI_ClothSceneWnd.Payload();
                payload.uiPlayer = _selfCharacter;
                payload.clothSceneItem = cfg;
                payload.clientItemData = itemData;
                payload.modelId = m_SelectedSex == m_SelfSex ? m_ModelId : m_CoupleID;
                payload.currentEquipedCloth = m_CurShowClientItemList;
                UIManager.ShowUISync(UIFlag.ui_clothscene, UIFlag.ui_item_info_preview, payload);
            }
        }
        #endregion
        /// <summary>
        /// Destroys all three UI players and nulls them, which is what makes CurCharacter read null
        /// during a reload; it then hides the character and destroys and cleans the baby model.
        /// </summary>
        private void DestroyAllCharacter()
        {
            if (_selfCharacter != null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(_selfCharacter.number);
                _selfCharacter = null;
            }
            if (_otherCharacter != null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(_otherCharacter.number);
                _otherCharacter = null;
            }
            if (_coupleCharacter != null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(_coupleCharacter.number);
                _coupleCharacter = null;
            }
            GameHelper.HideSelfCharacter(m_CharacterCtrl);
            if (m_CurBaby != null)
            {
                m_CurBaby.PutOffAllCostumes();
                m_CurBaby.Destroy();
                m_babyTexture.Clean();
            }
        }
        /// <summary>
        /// Undoes the settings from OnShowWnd: always-play animation off, characters destroyed and
        /// the optimize setting put back.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            ClientPlayer.Singleton.IsPlayAnyway = false;
            DestroyAllCharacter();
            // ngui衣橱关闭描边性能优化
            ClientSetting.Singleton.IsOpenClothOptimize = m_IsOpenOptimize;
        }

        #region Private Function
        /// <summary>
        /// Closing hides the window through UIManager, which leads to OnHideWnd and its cleanup.
        /// </summary>
        private void ClickBtnClose(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }
        #endregion


    }
}
