/*
 * Drives one owned spirit's panel with three tabs: details, level-up and evolution. A tag-manager
 * callback or OnShow stores the tab index and runs that tab's init method, and every tab reads the
 * shared curSpirit that OnShow fetches by ID. On the level-up tab the add, reduce and max buttons
 * choose a target level. UseItemUpgradeSpiritLevel then greedily fills dic_ItemCount from six item
 * IDs, and UpdateInfoByUpgradeSpirit turns those counts into a gold cost, a level gain and a
 * preview bar; the confirm button sends dic_ItemCount. On the evolution tab, confirmed materials
 * are keyed by slot GameObject, and three are needed before a break or evolve request is sent.
 * Server results arrive through Messenger listeners that Awake adds and OnDestroy removes.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.Messenger;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// Nearly every method dereferences curSpirit without a null check, so they expect OnShow to
    /// have set it; OnHide sets it back to null.
    /// </summary>
    public class UI_SpiritAdvance : MonoBehaviour
    {
        /// <summary>
        /// Awake subscribes OnTagChooseHandle to its onChooseHandle, and EvolutionButton reads
        /// entry 1 of its TagArray.
        /// </summary>
        [SerializeField]
        private UI_TagManager tagManager;

        #region LevelUp
        [SerializeField]
        private GameObject levelUpRoot;

        [SerializeField]
        private GameObject evolutionRoot;

        [SerializeField]
        private Transform iconRoot;
        [SerializeField]
        private UILabel lblLevelUpPrice;
        [SerializeField]
        private UILabel lblEvolutionPrice;
        [SerializeField]
        private UILabel lblCurrentLevel;
        [SerializeField]
        private UILabel lblNextLevel;
        [SerializeField]
        private UILabel lblCurrentExp;
        [SerializeField]
        private UITexture txIcon;
        [SerializeField]
        private UISlider sliderExp;
        [SerializeField]
        private UISprite currentExpBar;
        [SerializeField]
        private GameObject btnEvolution;
        [SerializeField]
        private GameObject prefabExpItem;
        [SerializeField]
        private Transform expItemRoot;
        [SerializeField]
        private Transform poolsRoot;
        [SerializeField]
        private GameObject prefabSpirit;
        [SerializeField]
        private Transform spiritUIRoot;
        [SerializeField]
        private UIScrollView spiritView;
        [SerializeField]
        private UILabel lbl_NoSpiritTips;

        /// <summary>
        /// Returns the cell transform of TagArray[1] in the tag manager, not the btnEvolution
        /// object.
        /// </summary>
        public Transform EvolutionButton
        {
            get
            {
                return this.tagManager.TagArray[1].m_Cell.transform;
            }
        }

        /// <summary>
        /// Starts at 1, so the first OnShow loads the details tab. Values 2 and 3 select level-up
        /// and evolution; any other value falls into the details branch.
        /// </summary>
        private int curTagIndex = 1;

        private Common.MainImageAssetItem iconAsset;

        /// <summary>
        /// Set by OnShow, replaced in OnSpiritLevelUpSucceed with freshly fetched data for the same
        /// ID, and cleared by OnHide.
        /// </summary>
        [NonSerialized]
        public ClientData.ClientSpiritData curSpirit;
        /// <summary>
        /// True from OnShow until OnHide.
        /// </summary>
        [HideInInspector]
        public bool WasShow;
        private List<UI_Cell_SpiritExpItem> listExpItem = new List<UI_Cell_SpiritExpItem>();
        private Queue<UI_Cell_SpiritExpItem> queueLevelUpItem = new Queue<UI_Cell_SpiritExpItem>();
        /// <summary>
        /// Pool of evolution spirit cells: RecycleAllSpiritUI moves every listSpirit entry into
        /// queueSpirit, and GetSpiritEvolutionUI takes from queueSpirit before it instantiates a
        /// new cell.
        /// </summary>
        private List<UI_Cell_SpiritEvolution> listSpirit = new List<UI_Cell_SpiritEvolution>();
        private Queue<UI_Cell_SpiritEvolution> queueSpirit = new Queue<UI_Cell_SpiritEvolution>();
        #endregion
        #region Details
        [SerializeField]
        private GameObject detailsRoot;

        [SerializeField]
        private UILabel lbl_race;
        /// <summary>
        /// LoadSpiritDetailInfo indexes entries 0 to 3 here, so the list needs at least four star
        /// objects.
        /// </summary>
        [SerializeField]
        private List<GameObject> list_StarLevels;
        [SerializeField]
        private UILabel lbl_Level;
        /// <summary>
        /// A width of 350 is treated as a full bar in both EXP bars.
        /// </summary>
        [SerializeField]
        private UISprite bar_EXP;
        [SerializeField]
        private UILabel lbl_EXP;
        [SerializeField]
        private UILabel lbl_ATK;
        [SerializeField]
        private UILabel lbl_HP;
        [SerializeField]
        private UILabel lbl_MP;
        [SerializeField]
        private UILabel lbl_CriticalRate;
        [SerializeField]
        private UILabel lbl_CriticalDamage;
        [SerializeField]
        private UILabel lbl_AttackSpeed;
        [SerializeField]
        private UILabel lbl_AttributeATK;
        [SerializeField]
        private UISprite sprite_AttributeATK;
        [SerializeField]
        private UIGrid grid_Skills;
        [SerializeField]
        private GameObject cell_Skill;

        private uint tempLevel;
        /// <summary>
        /// Skill cells keyed by a 1-based slot number. Cells are created on first use and reused on
        /// later loads, and slots that a spirit does not need are hidden rather than destroyed.
        /// </summary>
        private Dictionary<uint, UI_Cell_Spirit_Skill> dic_SkillUI = new Dictionary<uint, UI_Cell_Spirit_Skill>();

        #endregion


        #region 精灵升级
        [SerializeField]
        private UITextureEx bg_Spirit_LevelUp;
        [SerializeField]
        private UITextureEx bg_Spirit_Evolution;
        [SerializeField]
        private UISprite bar_EXP_LevelUp;
        [SerializeField]
        private UILabel lbl_EXP_LevelUp;

        //升级成功用
        [SerializeField]
        private TweenAlpha tweenAlpha_Bg_White;

        //精灵升级：
        private List<ClientData.SpiritExpItem> listExpItemData;
        //cell：精灵经验道具
        private float expCellWidth = 112f;
        //消耗的金币
        private uint levelUpPrice;
        private uint totalAddExp;
        private uint maxLevelNeedExp;

        /// <summary>
        /// 物品比较器
        /// </summary>
        private ClientData.SpiritExpItemComparer expItemComparer = new ClientData.SpiritExpItemComparer();

        private UI_SpiritCultivateWnd spiritWnd;

        //升级消耗物品UI:
        [SerializeField]
        private List<UI_Cell_SpiritUpgrade_Consumable> cell_SpiritUpgrade_Consumable_List;

        //消耗物品的ID和计数
        [NonSerialized]
        public Dictionary<uint, uint> dic_ItemCount = new Dictionary<uint, uint>();

        [SerializeField]
        private GameObject btn_ConfirmUpgrade;
        [SerializeField]
        private GameObject btn_MinusOneLevel;
        [SerializeField]
        private GameObject btn_AddOneLevel;
        [SerializeField]
        private GameObject btn_Max;

        [SerializeField]
        private UILabel lbl_LevelIncreaseAmount;

        [SerializeField]
        private UILabel lbl_Cost;

        //成功界面
        [SerializeField]
        private UI_Spirit_Upgrade root_UpgradeSucceed;

        //精灵等级
        [SerializeField]
        private UILabel lbl_spiritLevel;
        //精灵等级
        [SerializeField]
        private UILabel lbl_spiritLevel_Target;

        /// <summary>
        /// 升级道具的ID列表
        /// </summary>
        private List<uint> spiritUpgradeItemID = new List<uint>() { 304u,305u,306u,307u,308u,309u };

        /// <summary>
        /// 升级前的精灵等级
        /// </summary>
        private uint old_SpiritLevel;
        /// <summary>
        /// Recorded when the upgrade is confirmed, so the success handler can fetch the updated
        /// spirit by ID even though it gets no arguments.
        /// </summary>
        private string old_SpiritSingleID;

        /// <summary>
        /// 升级成功操作时，记录这次操作一共升级了多少级
        /// </summary>
        private uint levelWillIncrease = 0;

        /// <summary>
        /// Label outline colour for an enabled button; SetBtnStyle applies it to the button's first
        /// child label.
        /// </summary>
        private Color btnConfirmLabelColor = new Color(49f / 255f, 176f / 255f, 196f / 255f);
        /// <summary>
        /// Grey outline colour for the disabled style.
        /// </summary>
        private Color btnConfirmLabelColor_grey = new Color(160f / 255f, 160f / 255f, 160f / 255f);
        #endregion 精灵升级 -------------------------------------------------------------   

        #region 精灵进化
        //cell：精灵
        private float spiritCellWidth = 150f;
        private ClientData.ClientSpiritComparerByLevel spiritComparer = new ClientData.ClientSpiritComparerByLevel();

        /// <summary>
        /// Each slot must have at least three children: child 0 is the icon with a UITextureEx,
        /// child 1 is the remove button and child 2 is the empty placeholder. Child 1's GameObject
        /// is also the key in dic_SpiritEvolutionConsumables.
        /// </summary>
        [SerializeField]
        private List<GameObject> list_Evolution_ConsumablesUI;

        /// <summary>
        /// SetStarLevelAndIsBreakIcon switches on up to four of these, so the list needs at least
        /// four entries.
        /// </summary>
        [SerializeField]
        private List<GameObject> list_StarLevelAndBreak;

        /// <summary>
        /// Hidden when the spirit has already broken through, because no further evolution cost
        /// applies.
        /// </summary>
        [SerializeField]
        private GameObject Root_EvolutionCost;

        [SerializeField]
        private UILabel lbl_Evolution_Hint;

        /// <summary>
        /// 进化用，记录材料消耗
        /// </summary>
        public Dictionary<GameObject, ClientData.ClientSpiritEvolutionConsumble> dic_SpiritEvolutionConsumables = new Dictionary<GameObject, ClientData.ClientSpiritEvolutionConsumble>();

        /// <summary>
        /// 记录已选中精灵选项
        /// </summary>
        private List<UI_Cell_SpiritEvolution> listSelectSpiritCell = new List<UI_Cell_SpiritEvolution>();
        #endregion 精灵进化 -------------------------------------------------------------

        /// <summary>
        /// Template cloned once for each used consumable to hold a trail. Clones are added under
        /// the template's own parent and must carry a TweenRotation.
        /// </summary>
        [SerializeField]
        private GameObject prefabEffectBoom;

        /// <summary>
        /// Parent of the burst effects, and the point whose local position each trail holder
        /// copies.
        /// </summary>
        [SerializeField]
        private Transform effectRoot;

        /// <summary>
        /// The three effect assets are loaded the first time PlayLevelUpEffect runs, then destroyed
        /// and set to null in OnHide, so the next showing loads them again.
        /// </summary>
        private Common.EffectAssetItem assetBoom1;
        private Common.EffectAssetItem assetBoom2;
        private Common.EffectAssetItem assetTrail;

        #region Mono
        /// <summary>
        /// Connects buttons and Messenger events. Any listener added here needs a matching removal
        /// in OnDestroy, or the handler stays registered after this object is destroyed.
        /// </summary>
        void Awake()
        {
            this.tagManager.onChooseHandle += OnTagChooseHandle;

            //精灵进化
            UIEventListener.Get(this.btnEvolution).onClick = OnClickEvolution;

            //精灵升级
            Messenger.AddListener("OnSpiritLevelUpSucceed", OnSpiritLevelUpSucceed);
            Messenger<uint>.AddListener("OnSpiritLevelUpFail", OnSpiritLevelUpFail);

            //精灵进化
            Messenger<string>.AddListener("OnSpiritEvolutionSucceed", OnSpiritEvolutionSucceed);
            Messenger<uint>.AddListener("OnSpiritEvolutionFail", OnSpiritEvolutionFail);

            // Skill-upgrade results update the battle skill in place and redraw the details tab.
            Messenger<JallaRa.GameMsg_S2C_SpriteSkillUpLevelRes>.AddListener("Str_OnUpgradeSpiritSkillSucceedRes", OnSkillUpgradeRes);
            Messenger<List<ClientData.ClientSpiritEvolutionConsumble>>.AddListener("Str_OnConfirmSpiritEvolutionConsumables", OnShowSpiritEvolutionConsumbles);
            // A break-state update rebuilds the evolution tab from curSpirit.
            Messenger.AddListener("Str_OnUpdateSpiritBreakStateRes", UpdateSpiritBreakState);
 
            UIEventListener.Get(this.btn_Max).onClick = OnClickMax;
            UIEventListener.Get(this.btn_ConfirmUpgrade).onClick = OnClickSpiritUpgrade;
            UIEventListener.Get(this.btn_AddOneLevel).onClick = OnClickAddOneLevel;
            UIEventListener.Get(this.btn_MinusOneLevel).onClick = OnClickReduceOneLevel;

            // Clicking a slot's root opens the material chooser, and clicking its child 1 removes
            // that slot's material; OnClickEvolutionConsumableBtnReduce receives the child 1
            // object itself.
            foreach (var consumableGO in this.list_Evolution_ConsumablesUI)
            {
                UIEventListener.Get(consumableGO).onClick = OnClickEvolutionConsumable;

                UIEventListener.Get(consumableGO.transform.GetChild(1).gameObject).onClick = OnClickEvolutionConsumableBtnReduce;
            }
        }

        void Start()
        {
            // Both tab backgrounds are set only once, when the component starts.
            this.bg_Spirit_LevelUp.SetMainTexture("SpiritImage/", "Bg_LevelUp");
            this.bg_Spirit_Evolution.SetMainTexture("SpiritImage/", "Bg_Evolution");
        }

        /// <summary>
        /// Removes exactly the seven Messenger listeners that Awake added, with the same keys and
        /// generic types.
        /// </summary>
        void OnDestroy()
        {
            //精灵升级
            Messenger.RemoveListener("OnSpiritLevelUpSucceed", OnSpiritLevelUpSucceed);
            Messenger<uint>.RemoveListener("OnSpiritLevelUpFail", OnSpiritLevelUpFail);

            //精灵进化
            Messenger<string>.RemoveListener("OnSpiritEvolutionSucceed", OnSpiritEvolutionSucceed);
            Messenger<uint>.RemoveListener("OnSpiritEvolutionFail", OnSpiritEvolutionFail);

            Messenger<JallaRa.GameMsg_S2C_SpriteSkillUpLevelRes>.RemoveListener("Str_OnUpgradeSpiritSkillSucceedRes", OnSkillUpgradeRes);
            Messenger<List<ClientData.ClientSpiritEvolutionConsumble>>.RemoveListener("Str_OnConfirmSpiritEvolutionConsumables", OnShowSpiritEvolutionConsumbles);
            Messenger.RemoveListener("Str_OnUpdateSpiritBreakStateRes", UpdateSpiritBreakState);
            
        }
        #endregion

        #region TagManager

        /// <summary>
        /// Turns on only the root that matches the index (1 details, 2 level-up, 3 evolution) and
        /// then rebuilds that tab from curSpirit.
        /// </summary>
        void OnTagChooseHandle(int index)
        {
            curTagIndex = index;

            //详情
            detailsRoot.SetActive(index == 1);
            levelUpRoot.SetActive(index == 2);
            evolutionRoot.SetActive(index == 3);

            switch (curTagIndex)
            {
                case 1:
                default:
                    LoadSpiritDetailInfo();
                    break;
                case 2:
                    InitLevelUpUI();
                    break;
                case 3:
                    InitEvolutionUI();
                    break;
            }


        }
        #endregion

        #region Page Show Hide

        /// <summary>
        /// Only the active tab is rebuilt here; the other tabs are rebuilt when the user switches
        /// to them. PlayLevelUpEffect also calls this to refresh after an upgrade.
        /// </summary>
        public void OnShow(string singleID)
        {
            this.WasShow = true;

            this.curSpirit = ClientSpirit.Singleton.GetOwnedSpiritData(singleID);

            switch (curTagIndex)
            {
                case 1:
                default:
                    LoadSpiritDetailInfo();
                    break;
                case 2:
                    InitLevelUpUI();
                    break;
                case 3:
                    InitEvolutionUI();
                    break;
            }
        }

        /// <summary>
        /// Returns pooled evolution cells, forgets the selection and destroys the loaded effects,
        /// leaving the panel ready for a different spirit.
        /// </summary>
        public void OnHide()
        {
            this.WasShow = false;

            this.curSpirit = null;

            this.listSelectSpiritCell.Clear();

            this.RecycleAllSpiritUI();

            if(this.assetBoom1 != null)
            {
                this.assetBoom1.Destroy();
                this.assetBoom1 = null;
            }
            if(this.assetBoom2 != null)
            {
                this.assetBoom2.Destroy();
                this.assetBoom2 = null;
            }
            if(this.assetTrail != null)
            {
                this.assetTrail.Destroy();
                this.assetTrail = null;
            }
        }

        #endregion

        #region Handle Click Evolution

        /// <summary>
        /// Checks run in order: the price must be non-zero, the level must not equal the configured
        /// maximum and there must be enough gold; the first failure stops the method. If any exp
        /// item is selected, the wait mask is shown and the current level is recorded.
        /// </summary>
        void OnClickLevelUp(GameObject go)
        {
            if (this.levelUpPrice == 0)
            {
                return;
            }

            // Only an exact match with MaxLevelConfig.f_RoleLevel counts as full.
            if (this.curSpirit.CurrentLevel == ClientSpirit.Singleton.MaxLevelConfig.f_RoleLevel)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("精灵等级已满！"), null, null);
                return;
            }

            if (!ClientPlayer.Singleton.CheckCurrencyEnough(ClientData.MallCurrencyType.MallCurrencyType_Gold, this.levelUpPrice))
            {
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("All_GoldNotEnough"), MsgBoxCallbackByAskGoExchangGold_OK, null);
                return;
            }

            bool hasItemToUse = false;

            for (int i = 0, max = this.listExpItemData.Count; i < max; i++)
            {
                if(this.listExpItemData[i].isSelected)
                {
                    hasItemToUse = true;
                    break;
                }
            }

            if (hasItemToUse)
            {
                UIMessageMgr.ShowMsgWait(true, "");

                this.tempLevel = this.curSpirit.CurrentLevel;
            }
        }

        /// <summary>
        /// Checks run in order: exactly three materials and enough gold for f_EvolvedGold; then a
        /// non-star-3 spirit must report CanEvolution; then a star-3 spirit must be exactly level
        /// 30. Only after all three does the confirm dialog send the request.
        /// </summary>
        void OnClickEvolution(GameObject go)
        {
            if(this.dic_SpiritEvolutionConsumables.Count != 3 || 
                !ClientData.ClientPlayer.Singleton.CheckCurrencyEnough(ClientData.MallCurrencyType.MallCurrencyType_Gold, this.curSpirit.Config.f_EvolvedGold))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("进化所需材料或金币不足"));
                return;
            }

            // The message shows the config's required level and the next star number, for example
            // a star-2 config gives 3.
            if (this.curSpirit.StarLevel != ClientData.eSpiritStarLevel.Level3 &&
                !this.curSpirit.CanEvolution  )
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("目标精灵需要达到{0}级才可进化至{1}星。"), this.curSpirit.Config.f_SpiritLevel, this.curSpirit.Config.f_SpiritStar + 1), null, null);
                return;
            }

            //中阶精灵进阶为高阶精灵
            if (this.curSpirit.StarLevel == ClientData.eSpiritStarLevel.Level3 && this.curSpirit.CurrentLevel != 30)
            {
                // For star 3, only level 30 passes; 29 is rejected.
                UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("目标精灵需要达到30级才可突破")), null, null);
                return;
            }

            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("确定要消耗材料进行进化吗？"),
                () =>
                {
                    SendInfoToEvoluteSpirit();
                },
                null);
        }

        /// <summary>
        /// Star-3 spirits send a break request through SendTrainerBreakUp; all others send an
        /// evolve request with every material's spirit ID. Both paths rely on the three-entry check
        /// in OnClickEvolution.
        /// </summary>
        private void SendInfoToEvoluteSpirit()
        {
            //中阶升格高阶
            if (this.curSpirit.StarLevel == ClientData.eSpiritStarLevel.Level3)
            {
                //突破请求和进化请求数据类不同
                GameMsg_C2S_BreakRole req = new GameMsg_C2S_BreakRole();
                req.m_nType = 1;//0：请求精灵突破数据 1：请求精灵数据

                //消耗的材料
                var con1 = this.dic_SpiritEvolutionConsumables.Values.ToList()[0];
                // Reading positions 0 to 2 needs exactly three entries, which OnClickEvolution has
                // checked.
                var con2 = this.dic_SpiritEvolutionConsumables.Values.ToList()[1];
                var con3 = this.dic_SpiritEvolutionConsumables.Values.ToList()[2];

                // The type depends only on how many materials are spirits: all three gives 0, none
                // gives 1, and a mix such as two spirits and one item gives 2. Because only the
                // count matters, the dictionary's enumeration order makes no difference.
                if(con1.isSpirit && con2.isSpirit && con3.isSpirit)
                {
                    req.m_nSpriteType = 0;
                }
                else if(!con1.isSpirit && !con2.isSpirit && !con3.isSpirit)
                {
                    req.m_nSpriteType = 1;
                }
                else
                {
                    req.m_nSpriteType = 2;
                }

                req.m_strSpriteID = curSpirit.SingleID;

                // The singleton's spiritID_Consume list is cleared and refilled with only the
                // spirit materials' IDs, and that list is then placed in the request as
                // m_listOtherSprites.
                CSingleton<ClientSpirit>.Singleton.spiritID_Consume.Clear();
                foreach (var a in this.dic_SpiritEvolutionConsumables.Values)
                {
                    if (a.isSpirit)
                        CSingleton<ClientSpirit>.Singleton.spiritID_Consume.Add(a.spiritData.SingleID);
                }

                req.m_listOtherSprites = CSingleton<ClientSpirit>.Singleton.spiritID_Consume;
                CSingleton<ClientSpirit>.Singleton.SendTrainerBreakUp(req);
            }
            else
            {
                // This path reads spiritData from every material, so each material must be a
                // spirit here.
                List<string> lisrConSpiritID = new List<string>();
                foreach (var a in this.dic_SpiritEvolutionConsumables.Values)
                {
                    lisrConSpiritID.Add(a.spiritData.SingleID);
                }

                // The wait mask stays up until OnSpiritEvolutionSucceed or OnSpiritEvolutionFail
                // clears it.
                UIMessageMgr.ShowMsgWait(true, "");
                ClientSpirit.Singleton.SendMsgEvolve(this.curSpirit.SingleID, lisrConSpiritID);
            }
        }

        /// <summary>
        /// Called when the user accepts the not-enough-gold prompt; it opens the gold purchase UI
        /// over the world UI.
        /// </summary>
        private void MsgBoxCallbackByAskGoExchangGold_OK()
        {
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_buy_gold, UIFlag.none, false);
        }
        #endregion

        #region Server Response
        /// <summary>
        /// Clears the wait mask and shows a message whose localization key is the numeric code as
        /// text; code 12, for example, looks up the key "12".
        /// </summary>
        void OnSpiritLevelUpFail(uint resType)
        {
            UIMessageMgr.ShowMsgWait(false, "");

            Debug.Log("Spirit Upgrade Error Code: " + resType);

            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(resType.ToString()), null, null);
        }

        /// <summary>
        /// Only clears the wait mask; it does not redraw the panel.
        /// </summary>
        void OnSpiritEvolutionSucceed(string singleID)
        {
            UIMessageMgr.ShowMsgWait(false, "");
        }

        /// <summary>
        /// Same handling as the level-up failure, but without the debug log.
        /// </summary>
        void OnSpiritEvolutionFail(uint resType)
        {
            UIMessageMgr.ShowMsgWait(false, "");

            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(resType.ToString()), null, null);
        }
        #endregion

        #region Spirit Detail
        /// <summary>
        /// Rebuilds the details tab from curSpirit: race, stars, level, base stats, crit, attack
        /// speed and attribute from the per-level monster row, the EXP bar, and the skill grid.
        /// </summary>
        private void LoadSpiritDetailInfo()
        {
            this.lbl_race.text = ClientSpirit.Singleton.GetSpiritRaceByEnum(curSpirit.SpiritAttribute);

            // A spirit that has not broken through shows its first StarLevel stars, so a star
            // value of 2 turns on indices 0 and 1 and turns off 2 and 3. A broken-through spirit
            // shows every star.
            if(!curSpirit.m_bBreak)
            {
                //显示星级
                int startLevel = (int)curSpirit.StarLevel;
                for (int i = 0; i <= 3; i++)
                {
                    this.list_StarLevels[i].SetActive(i < startLevel);
                }
            }
            else
            {
                foreach (var star in this.list_StarLevels)
                {
                    star.SetActive(true);
                }
            }
            


            this.lbl_Level.text = string.Format("Lv.{0}", curSpirit.CurrentLevel);

            // Base stats come from the config group and current level, already formatted as
            // strings.
            this.lbl_ATK.text = ClientSpirit.Singleton.GetSingleSpiritATK(curSpirit.Config.f_Group, curSpirit.CurrentLevel);
            this.lbl_HP.text = ClientSpirit.Singleton.GetSingleSpiritHP(curSpirit.Config.f_Group, curSpirit.CurrentLevel);
            this.lbl_MP.text = ClientSpirit.Singleton.GetSingleSpiritMP(curSpirit.Config.f_Group, curSpirit.CurrentLevel);

            var configSpiritMonsterLevel = Config_t_spirit_fight_monsterlevel.Singleton.GetConfig(curSpirit.Config.f_Group, curSpirit.CurrentLevel);

            // With no row for this group and level, the four labels show N/A and the attribute
            // icon keeps whatever it showed before.
            if(configSpiritMonsterLevel == null)
            {
                this.lbl_CriticalRate.text = "N/A";
                this.lbl_CriticalDamage.text = "N/A";
                this.lbl_AttackSpeed.text = "N/A";

                this.lbl_AttributeATK.text = "N/A";
            }
            else
            {
                // Config values are in hundredths and divided as floats, so an f_Crit of 1550
                // shows "15.5%". The attribute value at 581 uses integer division by 100u, so 1550
                // shows "15%".
                this.lbl_CriticalRate.text = string.Format("{0}{1}", configSpiritMonsterLevel.f_Crit / 100f, "%");
                this.lbl_CriticalDamage.text = string.Format("{0}{1}", configSpiritMonsterLevel.f_CritDamage / 100f, "%");
                this.lbl_AttackSpeed.text = string.Format("{0}{1}", configSpiritMonsterLevel.f_AtkSpeed / 100f, "%");

                this.sprite_AttributeATK.spriteName = ClientSpirit.Singleton.GetSpiritAttributeIconName(curSpirit);
                this.lbl_AttributeATK.text = string.Format("{0}%", ClientSpirit.Singleton.GetSpiritAttribute(curSpirit) / 100u);

                this.sprite_AttributeATK.GetComponent<UI_OnClickPropertyInfoShow>().SetPropertyType(curSpirit);
            }

            // f_RoleExp is compared directly with the spirit's CurrentExp, so each level row holds
            // the exp at which that level starts. For example, with starts of 1000 and 1600 and
            // CurrentExp 1300, the bar is 350 × 300 / 600 = 175. Level 30 shows a full bar with
            // the current threshold on both sides, and a level with no next row shows MAX.
            if (Config_t_spirit_level.Singleton.GetConfig(curSpirit.CurrentLevel + 1) != null)
            {
                uint nextLevelNeedExp = Config_t_spirit_level.Singleton.GetConfig(curSpirit.CurrentLevel + 1).f_RoleExp;
                uint curLevelNeedExp = Config_t_spirit_level.Singleton.GetConfig(curSpirit.CurrentLevel).f_RoleExp;

                if(curSpirit.CurrentLevel == 30)
                {
                    this.lbl_EXP.text = string.Format("{0}/{1}", curLevelNeedExp ,curLevelNeedExp);
                    this.bar_EXP.width = 350;
                }
                else
                {
                    this.lbl_EXP.text = string.Format("{0}/{1}", curSpirit.CurrentExp , nextLevelNeedExp.ToString());
                    this.bar_EXP.width = (int)(350f * ((curSpirit.CurrentExp - curLevelNeedExp) / (float)(nextLevelNeedExp - curLevelNeedExp)));
                }
            }
            else
            {
                this.lbl_EXP.text = string.Format("MAX");
                this.bar_EXP.width = 350;
            }

            // j is the 1-based slot counter that LoadSkillInfoByeSpiritTotalSkillStyle advances by
            // ref. Afterwards it is one past the last slot used.
            uint j = 1;
            //skill
            grid_Skills.repositionNow = true;

            // Slots are filled in the enum's declaration order, one style at a time.
            foreach (ClientData.eSpiritTotalSkillStyle i in Enum.GetValues(typeof(ClientData.eSpiritTotalSkillStyle)))
            {
                this.LoadSkillInfoByeSpiritTotalSkillStyle(i, ref j);
            }

            //隐藏剩余的单元格
            for (uint i = j; i <= dic_SkillUI.Count; i++)
            {
                dic_SkillUI.Values.ToList()[(int)i - 1].gameObject.SetActive(false);
            }

            grid_Skills.Reposition();
        }

        /// <summary>
        /// The Battle style takes one slot for each skill number, up to the largest f_SkillNum
        /// among this group's chara rows, and every one of those slots loads the same battle skill.
        /// Every other style takes a single slot at the running index.
        /// </summary>
        private void LoadSkillInfoByeSpiritTotalSkillStyle(ClientData.eSpiritTotalSkillStyle style, ref uint index)
        {
            if(style == ClientData.eSpiritTotalSkillStyle.Battle)
            {
                var battleSkill = curSpirit.BattleSkill;

                // Max over the rows that match the group; the loop below runs from 1 up to and
                // including this value.
                uint totalKillNum = Config_t_spirit_chara.Singleton.Array.Where(x => x.f_SpiritID == curSpirit.Config.f_Group).Max(x => x.f_SkillNum);

                for (uint i = 1; i < totalKillNum + 1; i++)
                {
                    //尝试通过字典读取UI
                    if (dic_SkillUI.ContainsKey(i))
                    {
                        // Battle slots use keys 1 to totalKillNum directly rather than the running
                        // index, but still advance index once per slot. With a maximum of 3, for
                        // example, keys 1–3 are filled and index grows by 3.
                        dic_SkillUI[i].LoadInfo(battleSkill, curSpirit);
                    }
                    else
                    {
                        var ui = NGUITools.AddChild(this.grid_Skills.gameObject, this.cell_Skill).GetComponent<UI_Cell_Spirit_Skill>();
                        dic_SkillUI[i] = ui;
                        ui.LoadInfo(battleSkill, curSpirit);
                    }

                    //根据被动技能数量顺序添加并加载UI
                    index++;
                }

            }
            else
            {
                //尝试通过字典读取UI
                if (dic_SkillUI.ContainsKey(index))
                {
                    dic_SkillUI[index].LoadInfo(style, curSpirit);
                }
                else
                {
                    var ui = NGUITools.AddChild(this.grid_Skills.gameObject, this.cell_Skill).GetComponent<UI_Cell_Spirit_Skill>();
                    dic_SkillUI[index] = ui;
                    ui.LoadInfo(style, curSpirit);
                }

                //根据被动技能数量顺序添加并加载UI
                index++;
            }
        }

        /// <summary>
        /// Message code 0 means success: the new skill ID and level are written into curSpirit's
        /// battle skill. Any other code is shown through its localization key. The details tab is
        /// redrawn in both cases.
        /// </summary>
        void OnSkillUpgradeRes(JallaRa.GameMsg_S2C_SpriteSkillUpLevelRes res)
        {
            if(res.m_nMsgCode == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("技能升级成功"));

                curSpirit.BattleSkill.m_nSkillID = res.m_nSkillID;
                curSpirit.BattleSkill.m_nSkillLevel = res.m_nSkillLevel;
            }
            else
            {
                 UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
            }

            LoadSpiritDetailInfo();
        }
        #endregion

        #region Spirit Levelup
        /// <summary>
        /// Rebuilds the level-up tab. It shows the current EXP in the same way as the details tab,
        /// pairs consumable cell i with item ID i, and then resets the plan to no level gain.
        /// </summary>
        void InitLevelUpUI()
        {
            this.lbl_spiritLevel.text = string.Format("Lv.{0}", curSpirit.CurrentLevel);
            //经验条 经验数
            if (Config_t_spirit_level.Singleton.GetConfig(curSpirit.CurrentLevel + 1) != null)
            {
                uint nextLevelNeedExp = Config_t_spirit_level.Singleton.GetConfig(curSpirit.CurrentLevel + 1).f_RoleExp;
                uint curLevelNeedExp = Config_t_spirit_level.Singleton.GetConfig(curSpirit.CurrentLevel).f_RoleExp;

                if (curSpirit.CurrentLevel == 30)
                {
                    this.lbl_EXP_LevelUp.text = string.Format("{0}/{1}", curLevelNeedExp, curLevelNeedExp);
                    this.bar_EXP_LevelUp.width = 350;
                }
                else
                {
                    this.lbl_EXP_LevelUp.text = string.Format("{0}/{1}", curSpirit.CurrentExp, nextLevelNeedExp.ToString());
                    this.bar_EXP_LevelUp.width = (int)(350f * ((curSpirit.CurrentExp - curLevelNeedExp) / (float)(nextLevelNeedExp - curLevelNeedExp)));
                }
            }
            else
            {
                this.lbl_EXP_LevelUp.text = string.Format("MAX");
                this.bar_EXP_LevelUp.width = 350;
            }

            // The cost label doubles as storage: CheckUpgradeBtnState and OnClickSpiritUpgrade
            // read the cost back with uint.Parse, so the label must always hold a plain unsigned
            // integer.
            this.lblLevelUpPrice.text = "0";

            this.lbl_LevelIncreaseAmount.text = "0";

            //道具icon/count

            for (int i = 0; i < this.cell_SpiritUpgrade_Consumable_List.Count; i++)
            {
                // Cells are matched to IDs by position, so there must be no more cells than the
                // six IDs.
                this.cell_SpiritUpgrade_Consumable_List[i].LoadInfo(this.spiritUpgradeItemID[i], this);
            }
            
            // Targeting the current level normally plans no items, which rewrites the price and
            // the +N label.
            this.ResetUpgradeInfo();

            this.CheckUpgradeBtnState(uint.Parse(this.lblLevelUpPrice.text));
        }

        /// <summary>
        /// Re-checks items and gold, using the cost parsed from the label, before sending the
        /// current dic_ItemCount.
        /// </summary>
        void OnClickSpiritUpgrade(GameObject go)
        {
            if (CheckUpgradeBtnState(uint.Parse(this.lblLevelUpPrice.text)))
            {
                // Saved for OnSpiritLevelUpSucceed, which reloads by this ID and compares the old
                // level with the new one to choose between a tip and the success panel.
                this.old_SpiritLevel = curSpirit.CurrentLevel;
                this.old_SpiritSingleID = curSpirit.SingleID;

                ClientSpirit.Singleton.SendMsgLevelUp(curSpirit.SingleID, this.dic_ItemCount);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("升级所需材料或金币不足"));
            }
        }

        /// <summary>
        /// The cap is 50 after a breakthrough and 30 before. For example, a level-12 spirit with +3
        /// planned targets 16; both branches of the ternary give that same value.
        /// </summary>
        void OnClickAddOneLevel(GameObject go)
        {
            if (curSpirit.CurrentLevel + this.levelWillIncrease >= (curSpirit.m_bBreak ? 50 : 30))
            {
                if (curSpirit.m_bBreak)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("您的精灵已经达到最大等级了~ 无需继续升级"));
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("精灵暂达等级上限，完成灵魂突破后可继续升级"));
                }

                return;
            }

            // The item plan is recomputed for the new target, and levelWillIncrease is then reset
            // from the exp that plan actually reaches.
            uint aimLevel = (levelWillIncrease == 0 ? curSpirit.CurrentLevel + 1 : curSpirit.CurrentLevel + levelWillIncrease + 1);

            UseItemUpgradeSpiritLevel(aimLevel);
        }

        /// <summary>
        /// Items add exp in lumps, so a target one level lower can still leave the same gain. The
        /// loop therefore tries lower and lower targets until the planned gain changes.
        /// </summary>
        void OnClickReduceOneLevel(GameObject go)
        {
            if (levelWillIncrease == 0)
                return;

            //记录初始的升级级数，用于监测是否已经减少
            uint tempLevelWillIncrese = levelWillIncrease;

            // Example: a level-10 spirit with +4 planned tries targets 13, 12, 11 and then 10.
            // Targeting the current level plans no items, so the loop stops by the last try at the
            // latest.
            for (uint i = 1; i <= this.levelWillIncrease; i++)
            {
                uint aimLevel = (curSpirit.CurrentLevel + levelWillIncrease - i);

                UseItemUpgradeSpiritLevel(aimLevel);

                //一旦当前级数减少，则跳出
                if (tempLevelWillIncrese != this.levelWillIncrease)
                    return;
            }
            
        }

        /// <summary>
        /// Plans enough items to reach the cap (50 after a breakthrough, 30 before), or as close as
        /// the player's items allow.
        /// </summary>
        void OnClickMax(GameObject go)
        {
            //精灵已达到最大等级
            if (curSpirit.CurrentLevel + this.levelWillIncrease >= (curSpirit.m_bBreak ? 50 : 30))
            {
                if (curSpirit.m_bBreak)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("您的精灵已经达到最大等级了~ 无需继续升级"));
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("精灵暂达等级上限，完成灵魂突破后可继续升级"));
                }

                return;
            }

            uint aimLevel = curSpirit.m_bBreak ? 50 : (uint)30;

            // This value is only provisional: UpdateInfoByUpgradeSpirit overwrites it with the
            // gain the planned items really reach, which can be lower when items run short.
            this.levelWillIncrease = aimLevel - curSpirit.CurrentLevel;

            UseItemUpgradeSpiritLevel(aimLevel);
        }

        /// <summary>
        /// Targets the current level. Its threshold is normally no higher than CurrentExp, so no
        /// items are planned and the cost becomes 0.
        /// </summary>
        public void ResetUpgradeInfo()
        {
            UseItemUpgradeSpiritLevel(curSpirit.CurrentLevel);
        }

        /// <summary>
        /// 按目标等级计算所需的升级道具数量
        /// </summary>
        /// <param name="targetLevel"></param>
        public void UseItemUpgradeSpiritLevel(uint targetLevel)
        {
            // The plan is rebuilt from scratch on every call, not adjusted from the previous one.
            this.dic_ItemCount.Clear();

            //重置数量
            foreach (uint itemID in this.spiritUpgradeItemID)
            {
                // All six IDs get an entry, and at 874 dic_ItemCount.Values is read by position i
                // for cell i, the same pairing InitLevelUpUI uses.
                this.dic_ItemCount[itemID] = 0;
            }

            //精灵升级到target级所需要的经验
            uint aimLevelNeedExp = Config_t_spirit_level.Singleton.GetConfig(targetLevel).f_RoleExp;

            //精灵升级目前拥有的经验
            uint curEXP = curSpirit.CurrentExp;

            //使用道具后的经验
            uint tempEXP = curEXP;

            //材料不足的时候全额利用
            if (aimLevelNeedExp > curEXP)
            {
                // Greedy fill in list order: each item ID is used one at a time until the exp
                // reaches the target, and an ID is used up before the next one is touched.
                // Example: from 500 exp toward 1200, five units of the first ID at 100 each reach
                // 1000, then one unit of a second ID at 300 reaches 1300 and stops. If every item
                // runs out first, the plan holds the full stock.
                bool isEnough = false;

                foreach (uint itemID in this.spiritUpgradeItemID)
                {
                    var configItem = Config_t_item.Singleton.GetConfig(itemID);

                    //物品的总数量
                    uint count = JallaRa.Network.Utility.CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(itemID);

                    for (uint i = 1; i <= count; i++)
                    {
                        tempEXP += configItem.f_Assignment;

                        this.dic_ItemCount[itemID] = i;

                        if (tempEXP >= aimLevelNeedExp)
                        {
                            isEnough = true;
                            break;
                        }
                    }

                    if (isEnough)
                        break;
                }
            }

            // Each cell shows its planned count.
            for (int i = 0; i < this.cell_SpiritUpgrade_Consumable_List.Count; i++)
            {
                this.cell_SpiritUpgrade_Consumable_List[i].UpdateInfo(this.dic_ItemCount.Values.ToList()[i]);
            }

            // Derives the cost, the level gain and the preview from the new counts.
            this.UpdateInfoByUpgradeSpirit();
        }

        /// <summary>
        /// 利用物品升级精灵
        /// </summary>
        public void UpdateInfoByUpgradeSpirit()
        {
            // Total added exp is the sum of f_Assignment × count over all six IDs. The cost is
            // that total × GoldOfExpConsume / 100 with integer division, so 1300 exp at a rate of
            // 50 costs 650.
            uint increaseEXP = 0;//增加的经验

            foreach (var item in this.dic_ItemCount)
            {
                uint itemAssign = Config_t_item.Singleton.GetConfig(item.Key).f_Assignment;

                uint partialIncreaseEXP = itemAssign * item.Value;

                increaseEXP += partialIncreaseEXP;
            }

            //预估的升级消耗
            this.lblLevelUpPrice.text = (increaseEXP * CSingleton<ClientSpirit>.Singleton.GoldOfExpConsume / 100u).ToString();


            // The reached level comes from the last row in array order whose threshold is at or
            // below the new total. Example: at level 10 with 5200 exp plus 1300, if level 12
            // starts at 6400 and level 13 at 7000, the gain is +2. The gain is not capped here.
            uint currentEXP = curSpirit.CurrentExp;

            //计算将会升级了多少级
            this.levelWillIncrease = Config_t_spirit_level.Singleton.Array.LastOrDefault(x => x.f_RoleExp <= currentEXP + increaseEXP).f_RoleLevel - curSpirit.CurrentLevel;

            this.lbl_LevelIncreaseAmount.text = string.Format("+{0}", this.levelWillIncrease.ToString());

            // Restyles the confirm button for the new plan and cost.
            this.CheckUpgradeBtnState(uint.Parse(this.lblLevelUpPrice.text));

            //升级完之后的精灵经验（由于有上限）
            uint targetCurrentExp = currentEXP + increaseEXP;

            // Only the preview exp is capped, at the level-50 threshold after a breakthrough or
            // the level-30 threshold before, so the bar and target label never pass the level cap.
            if (curSpirit.m_bBreak)
            {
                targetCurrentExp = targetCurrentExp > Config_t_spirit_level.Singleton.GetConfig(50).f_RoleExp ? Config_t_spirit_level.Singleton.GetConfig(50).f_RoleExp : targetCurrentExp;
            }
            else
            {
                targetCurrentExp = targetCurrentExp > Config_t_spirit_level.Singleton.GetConfig(30).f_RoleExp ? Config_t_spirit_level.Singleton.GetConfig(30).f_RoleExp : targetCurrentExp;
            }

            
            // The first row whose threshold is above the capped exp gives the next level, and the
            // level before it is the preview level. Example: capped exp 6500 with level 13 at 7000
            // and level 12 at 6400 previews Lv.12 with a bar of 350 × 100 / 600 = 58. Reaching the
            // level-31 row without a breakthrough shows MAX at Lv.30; if no row is higher, the
            // preview is MAX at Lv.50.
            if (Config_t_spirit_level.Singleton.Array.FirstOrDefault(x => x.f_RoleExp > targetCurrentExp) != null)
            {
                uint nextLevelNeedExp = Config_t_spirit_level.Singleton.Array.FirstOrDefault(x => x.f_RoleExp > targetCurrentExp).f_RoleExp;
                uint nextLevel = Config_t_spirit_level.Singleton.Array.FirstOrDefault(x => x.f_RoleExp > targetCurrentExp).f_RoleLevel;

                uint curLevel = nextLevel - 1;//当前这个等级
                uint curLevelNeedExp = Config_t_spirit_level.Singleton.GetConfig(curLevel).f_RoleExp; //现在这个等级的需要经验

                if (nextLevel == 31 && curSpirit.m_bBreak == false)
                {
                    this.lbl_EXP_LevelUp.text = "MAX";
                    this.bar_EXP_LevelUp.width = 350;
                    this.lbl_spiritLevel_Target.text = string.Format("Lv.{0}", 30);
                }
                else
                {
                    this.lbl_EXP_LevelUp.text = string.Format("{0}/{1}", targetCurrentExp, nextLevelNeedExp.ToString());
                    this.bar_EXP_LevelUp.width = (int)(350f * ((targetCurrentExp - curLevelNeedExp) / (float)(nextLevelNeedExp - curLevelNeedExp)));
                    this.lbl_spiritLevel_Target.text = string.Format("Lv.{0}", curLevel);
                }
                
            }
            else
            {
                this.lbl_EXP_LevelUp.text = "MAX";
                this.bar_EXP_LevelUp.width = 350;

                this.lbl_spiritLevel_Target.text = string.Format("Lv.{0}", 50);
            }
        }

        /// <summary>
        /// Reloads the spirit through the ID saved at confirm, then plays the effect and refreshes
        /// the tab.
        /// </summary>
        void OnSpiritLevelUpSucceed()
        {
            this.curSpirit = ClientSpirit.Singleton.GetOwnedSpiritData(this.old_SpiritSingleID);

            this.StartCoroutine(this.startUpgradeEffect());
        }

        /// <summary>
        /// Order: the effect coroutine runs to the end, including its own OnShow and mask removal;
        /// then the white flash plays and waits 0.1s; then the tab, plan and owned counts are
        /// rebuilt and the new level is broadcast with the spirit ID. Last, an unchanged level
        /// shows an exp-only tip, and a changed level opens the success panel.
        /// </summary>
        private IEnumerator startUpgradeEffect()
        {
            yield return this.PlayLevelUpEffect();

            this.tweenAlpha_Bg_White.ResetToBeginning();
            this.tweenAlpha_Bg_White.PlayForward();
            yield return new WaitForSeconds(0.1f);

            this.InitLevelUpUI();

            this.ResetUpgradeInfo();

            this.UpdateConsumableCount();

            Messenger<string>.Broadcast("Str_OnUpdateSpiritCellSpiritLevel", this.curSpirit.SingleID);


            // Items were used but no threshold was crossed, so only the exp rose.
            if (old_SpiritLevel == curSpirit.CurrentLevel)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("精灵经验已提升"));

                yield break;
            }

            root_UpgradeSucceed.LoadInfo(curSpirit, old_SpiritLevel, curSpirit.CurrentLevel);
            root_UpgradeSucceed.Show();

            yield break;
        }

        /// <summary>
        /// Enabled only when at least one planned count is non-zero and the player has enough gold
        /// for cost. This only restyles the button; clicks still reach OnClickSpiritUpgrade, which
        /// calls this method again to decide whether to send.
        /// </summary>
        public bool CheckUpgradeBtnState(uint cost)
        {
            bool isEnabled;

            isEnabled = false;

            foreach (var item in this.dic_ItemCount)
            {
                if (item.Value != 0)
                {
                    isEnabled = true;
                    break;
                }
            }

            isEnabled = isEnabled && CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(ClientData.MallCurrencyType.MallCurrencyType_Gold, cost);

            SetBtnStyle(this.btn_ConfirmUpgrade, isEnabled);

            return isEnabled;
        }

        /// <summary>
        /// Needs a UISprite on btn and a UILabel on its first child. The disabled style tints the
        /// sprite black and uses the grey outline.
        /// </summary>
        private void SetBtnStyle(GameObject btn, bool isActive)
        {
            if (isActive)
            {
                btn.GetComponent<UISprite>().color = Color.white;
                btn.transform.GetChild(0).GetComponent<UILabel>().effectColor = btnConfirmLabelColor;

            }
            else
            {
                btn.GetComponent<UISprite>().color = Color.black;
                btn.transform.GetChild(0).GetComponent<UILabel>().effectColor = btnConfirmLabelColor_grey;
            }
        }

        /// <summary>
        /// Refreshes each cell's owned count after the server has consumed items, again pairing
        /// cell i with item ID i.
        /// </summary>
        private void UpdateConsumableCount()
        {
            for (int i = 0; i < this.cell_SpiritUpgrade_Consumable_List.Count; i++)
            {
                this.cell_SpiritUpgrade_Consumable_List[i].UpdateOwnCount(this.spiritUpgradeItemID[i]);
            }
        }
        #endregion

        #region Spirit Evolution
        /// <summary>
        /// Drops any chosen materials, empties every slot, redraws the stars and cost, and
        /// re-evaluates the evolve button.
        /// </summary>
        void InitEvolutionUI()
        {
            this.dic_SpiritEvolutionConsumables.Clear();

            this.ResetEvolutionConsumableUI();

            //精灵星级
            SetStarLevelAndIsBreakIcon(this.curSpirit);

            this.CheckEvoluionBtnState();
        }

        /// <summary>
        /// Reuses a queued cell when one is available, otherwise instantiates the prefab, and
        /// always parents it under spiritUIRoot. It does not add the cell to listSpirit, and
        /// RecycleAllSpiritUI only returns cells that are in that list.
        /// </summary>
        UI_Cell_SpiritEvolution GetSpiritEvolutionUI()
        {
            UI_Cell_SpiritEvolution spiritUI = null;
            if (this.queueSpirit.Count == 0)
            {
                spiritUI = Instantiate(this.prefabSpirit).GetComponent<UI_Cell_SpiritEvolution>();
            }
            else
            {
                spiritUI = this.queueSpirit.Dequeue();
            }

            spiritUI.cachedTransform.parent = this.spiritUIRoot;

            return spiritUI;
        }

        /// <summary>
        /// Queues every cell before hiding it, then empties listSpirit so the same cell is not
        /// queued twice.
        /// </summary>
        void RecycleAllSpiritUI()
        {
            for (int i = 0, max = this.listSpirit.Count; i < max; i++)
            {
                this.queueSpirit.Enqueue(this.listSpirit[i]);
                this.listSpirit[i].OnHide();
            }

            this.listSpirit.Clear();
        }

        /// <summary>
        /// Finds the selected cell whose spirit ID matches, unselects it, drops it from the
        /// selection and hides the selected-spirit UI. The evolve button's sprite is darkened
        /// directly, without calling CheckEvoluionBtnState.
        /// </summary>
        public void UnSelectSpirit(UI_Cell_SelectedSpirit spiritUI)
        {
            UI_Cell_SpiritEvolution spiritCell = this.listSelectSpiritCell.Find(s => s.spiritData.SingleID.Equals(spiritUI.SelectSpiritID));
            spiritCell.UnSelected();

            this.listSelectSpiritCell.Remove(spiritCell);

            spiritUI.OnHide();

            this.btnEvolution.GetComponent<UISprite>().color = Color.black;
        }

        #endregion

        #region EvolutionItem
        /// <summary>
        /// 界面：选择消耗材料
        /// </summary>
        private void OnClickEvolutionConsumable(GameObject go)
        {
            //未达到最大值
            if (curSpirit.m_bBreak == false)
            {
                // Passes the chooser a snapshot of the current choices. A confirmed list is
                // applied by OnShowSpiritEvolutionConsumbles, which Awake registers. The click
                // does nothing once the spirit has broken through.
                List<ClientData.ClientSpiritEvolutionConsumble> choosedConsumable = new List<ClientData.ClientSpiritEvolutionConsumble>();
                foreach (var b in this.dic_SpiritEvolutionConsumables.Values)
                {
                    choosedConsumable.Add(b);
                }

                UI_Spirit_Evolution_ChooseWnd.Create(new ClientData.SpiritEvolutionInfo(curSpirit, choosedConsumable));
            }
        }

        /// <summary>
        /// go is a slot's child 1. The slot goes back to its empty state, its entry is removed by
        /// that key, and the other slots keep their materials, so the filled slots need not be
        /// adjacent afterwards.
        /// </summary>
        private void OnClickEvolutionConsumableBtnReduce(GameObject go)
        {
            go.transform.parent.GetChild(0).gameObject.SetActive(false);
            go.transform.parent.GetChild(2).gameObject.SetActive(true);
            go.SetActive(false);


            this.dic_SpiritEvolutionConsumables.Remove(go);

            this.CheckEvoluionBtnState();
        }

        /// <summary>
        /// Replaces every choice: all slots are emptied, then slot i is filled from list entry i. A
        /// list shorter than three leaves the last slots empty, and the evolve button stays
        /// disabled.
        /// </summary>
        private void OnShowSpiritEvolutionConsumbles(List<ClientData.ClientSpiritEvolutionConsumble> list_consumablesInfo)
        {
            this.ResetEvolutionConsumableUI();

            this.dic_SpiritEvolutionConsumables.Clear();

            //材料可能少于3件
            for (int i = 0; i < list_consumablesInfo.Count; i++)
            {
                // Spirit materials show the spirit's resource icon; item materials show the icon
                // named in the item config.
                if (list_consumablesInfo[i].isSpirit)
                {
                    this.list_Evolution_ConsumablesUI[i].transform.GetChild(0).GetComponent<UITextureEx>().SetMainTexture("ItemIcon/", list_consumablesInfo[i].spiritData.Config.f_SpiritResources);
                }
                else
                {
                    this.list_Evolution_ConsumablesUI[i].transform.GetChild(0).GetComponent<UITextureEx>().SetMainTexture("ItemIcon/", Config_t_item.Singleton.GetConfig(list_consumablesInfo[i].itemData.ItemID).f_IconName);
                }

                this.list_Evolution_ConsumablesUI[i].transform.GetChild(0).gameObject.SetActive(true);
                this.list_Evolution_ConsumablesUI[i].transform.GetChild(1).gameObject.SetActive(true);
                this.list_Evolution_ConsumablesUI[i].transform.GetChild(2).gameObject.SetActive(false);

                // The key is child 1, the same object the remove-button handler receives, so
                // removal can find the entry by that object.
                this.dic_SpiritEvolutionConsumables[this.list_Evolution_ConsumablesUI[i].transform.GetChild(1).gameObject] = list_consumablesInfo[i];
            }

            this.CheckEvoluionBtnState();
        }

        /// <summary>
        /// Every slot: icon and remove button hidden, placeholder shown.
        /// </summary>
        private void ResetEvolutionConsumableUI()
        {
            foreach(var consumableGO in this.list_Evolution_ConsumablesUI)
            {
                consumableGO.transform.GetChild(0).gameObject.SetActive(false);
                consumableGO.transform.GetChild(1).gameObject.SetActive(false);
                consumableGO.transform.GetChild(2).gameObject.SetActive(true);
            }
        }
        #endregion

        #region AddEvolutionIcon

        /// <summary>
        /// Runs on the break-state message whichever tab is showing, and needs curSpirit to be set.
        /// </summary>
        void UpdateSpiritBreakState()
        {
            InitEvolutionUI();
        }

        /// <summary>
        /// Starts by hiding every star icon, clearing both labels and showing the cost area. A
        /// broken-through spirit then shows the completion hint with the cost hidden. Otherwise
        /// star levels 1, 2 and 3 turn on the first 2, 3 and 4 icons.
        /// </summary>
        private void SetStarLevelAndIsBreakIcon(ClientData.ClientSpiritData spirit)
        {
            foreach (var star in this.list_StarLevelAndBreak)
            {
                star.SetActive(false);
            }
            this.lblEvolutionPrice.text = "";

            this.lbl_Evolution_Hint.text = "";

            this.Root_EvolutionCost.SetActive(true);


            if (spirit.m_bBreak)
            {
                this.lbl_Evolution_Hint.text = Localization.Get("恭喜您！精灵已进化至上限");
                this.Root_EvolutionCost.SetActive(false);
                return;
            }


            if (spirit.StarLevel == ClientData.eSpiritStarLevel.Level1)
            {
                for (int i = 0; i < 2; i++)
                {
                    this.list_StarLevelAndBreak[i].SetActive(true);
                }
            }

            if (spirit.StarLevel == ClientData.eSpiritStarLevel.Level2)
            {
                for (int i = 0; i < 3; i++)
                {
                    this.list_StarLevelAndBreak[i].SetActive(true);
                }
            }

            if (spirit.StarLevel == ClientData.eSpiritStarLevel.Level3)
            {
                for (int i = 0; i < 4; i++)
                {
                    this.list_StarLevelAndBreak[i].SetActive(true);
                }
            }

            this.lbl_Evolution_Hint.text = Localization.Get("点击道具框选择进化材料");

            // Below star 3 the price is the config's f_EvolvedGold; at star 3 it is f_CoinPriceNum
            // from the first break row for this spirit group.
            if (spirit.StarLevel != ClientData.eSpiritStarLevel.Level3)
            {
                this.lblEvolutionPrice.text = curSpirit.Config.f_EvolvedGold.ToString();
            }
            else
            {
                //因为是最后一次突破，进化金币数现在从突破表中读取
                this.lblEvolutionPrice.text = Config_t_spirit_break.Singleton.Array.FirstOrDefault(x => x.f_SpiritID == spirit.Config.f_Group).f_CoinPriceNum.ToString();
            }
        }

        /// <summary>
        /// Enabled only with exactly three materials and gold covering f_EvolvedGold, the same test
        /// OnClickEvolution applies before sending.
        /// </summary>
        private void CheckEvoluionBtnState()
        {
            bool isBtnActive = (this.dic_SpiritEvolutionConsumables.Count == 3 && ClientData.ClientPlayer.Singleton.CheckCurrencyEnough(ClientData.MallCurrencyType.MallCurrencyType_Gold, this.curSpirit.Config.f_EvolvedGold));

            this.SetBtnStyle(btnEvolution, isBtnActive);
        }
        #endregion

        /// <summary>
        /// Covers the screen with a mask and loads the three effects if they are not loaded yet.
        /// For each consumable with a planned count, a burst appears on its cell and a trail flies
        /// from it. A central burst appears 0.5s later; after a further 1s all effect objects are
        /// destroyed, the tab is refreshed through OnShow and the mask is removed.
        /// </summary>
        private IEnumerator PlayLevelUpEffect()
        {
            UIMessageMgr.ShowMsgEmptyMask(true, null);

            if (this.assetBoom1 == null)
            {
                this.assetBoom1 = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI, "UIFX_MFGF_Boom1");

                bool isLoadBoom1 = false;
                this.assetBoom1.Load(() =>
                {
                    isLoadBoom1 = true;
                });

                this.assetBoom2 = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI, "UIFX_MFGF_Boom2");

                bool isLoadBoom2 = false;
                this.assetBoom2.Load(() =>
                {
                    isLoadBoom2 = true;
                });

                this.assetTrail = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI, "UIFX_MFGF_Trail");

                bool isLoadTrail = false;
                this.assetTrail.Load(() =>
                {
                    isLoadTrail = true;
                });

                // Checks once per frame and continues only after all three load callbacks have
                // run.
                while (!isLoadBoom1 || !isLoadBoom2 || !isLoadTrail)
                {
                    yield return null;
                }
            }

            List<GameObject> listTrail = new List<GameObject>();
            List<GameObject> listBoom = new List<GameObject>();

            //闪光尾巴飞向aimBtn
            for (int i = 0, max = this.cell_SpiritUpgrade_Consumable_List.Count; i < max; i++)
            {
                // Only cells whose count is above zero get a trail and a burst, so nothing flies
                // for unused items.
                if (this.cell_SpiritUpgrade_Consumable_List[i].count > 0)
                {
                    GameObject goTrailTransform = NGUITools.AddChild(this.prefabEffectBoom.transform.parent.gameObject, this.prefabEffectBoom);
                    goTrailTransform.transform.localPosition = this.effectRoot.localPosition;

                    GameObject trail = GameObject.Instantiate(this.assetTrail.Prefab) as GameObject;
                    trail.transform.parent = goTrailTransform.transform;
                    trail.transform.localPosition = Vector3.zero;
                    trail.transform.localRotation = Quaternion.identity;
                    trail.transform.localScale = Vector3.one;

                    listTrail.Add(goTrailTransform);


                    goTrailTransform.SetActive(true);

                    goTrailTransform.GetComponent<TweenRotation>().ResetToBeginning();
                    goTrailTransform.GetComponent<TweenRotation>().PlayForward();

                    GameObject goBoom = GameObject.Instantiate(this.assetBoom1.Prefab) as GameObject;
                    goBoom.transform.parent = this.effectRoot;
                    goBoom.transform.position = this.cell_SpiritUpgrade_Consumable_List[i].transform.position;
                    goBoom.transform.localRotation = Quaternion.identity;
                    goBoom.transform.localScale = Vector3.one;

                    listBoom.Add(goBoom);

                    TweenPosition tweenPosition = TweenPosition.Begin(trail, 0.5f, Vector3.zero);
                    // The trail starts at the burst's world position converted into the holder's
                    // local space, then moves to the holder's origin over 0.5s after a 0.1s delay.
                    tweenPosition.from = goTrailTransform.transform.InverseTransformPoint(goBoom.transform.position);
                    tweenPosition.delay = 0.1f;
                }
            }

            // The central burst is created inactive at effectRoot's origin and switched on 0.5s
            // later, once the trails have arrived.
            GameObject boom2 = GameObject.Instantiate(this.assetBoom2.Prefab) as GameObject;
            boom2.transform.parent = this.effectRoot;
            boom2.transform.localPosition = Vector3.zero;
            boom2.transform.localRotation = Quaternion.identity;
            boom2.transform.localScale = Vector3.one;
            boom2.SetActive(false);

            yield return new WaitForSeconds(0.5f);

            boom2.SetActive(true);

            yield return new WaitForSeconds(1f);

            for (int i = 0, max = listTrail.Count; i < max; i++)
            {
                GameObject.Destroy(listTrail[i]);
            }
            for (int i = 0, max = listBoom.Count; i < max; i++)
            {
                GameObject.Destroy(listBoom[i]);
            }

            GameObject.Destroy(boom2);

            // Re-fetches the spirit by ID and rebuilds whichever tab is active, before
            // startUpgradeEffect goes on to rebuild the level-up tab again.
            OnShow(this.curSpirit.SingleID);

            UIMessageMgr.ShowMsgEmptyMask(false, null);
        }
    }
}
