/*
 * Drives the spirit trainer window. Simple mode shows the trainer's level, experience, per-level
 * stats, what the next level-cap break needs and whether it can be paid for. Team mode shows the
 * equipped team's spirits, skills and summed properties. Two check boxes flip curSimpleMode, which
 * picks the visible root and decides which refresh a server push triggers. On show the window
 * either asks ClientSpirit for trainer data and renders when the reply message arrives, or renders
 * at once from data already loaded; either way it starts loading the player's 3D model, which
 * OnHideWnd tears down. Each Show method rereads the ClientSpirit and config singletons instead of
 * keeping its own copy.
 */
using ClientData;
using Common;
using JallaRa;
using JallaRa.Network.Utility;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UIAnimation;
using NewPlayer;
using System.Linq;
using Common.Messenger;
using SpriteTeam = JallaRa.SpriteTeam;

namespace Modules.UI
{
    /// <summary>
    /// 精灵训练师界面
    /// </summary>
    public class UI_Spirit_Trainer : UIWndBase
    {
        #region UI Component
        /// <summary>
        /// Both background textures are assigned their images again on every show, in OnShowWnd.
        /// </summary>
        [SerializeField]
        UITextureEx m_Tex_BG;
        [SerializeField]
        UITextureEx m_Tex_Bg_Cell;
        [SerializeField]
        GameObject m_Btn_Close;
        [SerializeField]
        GameObject m_Btn_ModeHelp;
        /// <summary>
        /// Each box's onChange is wired to OnModeTagChange in InitWndOnAwake, and the box's mIndex
        /// selects simple or team mode.
        /// </summary>
        [SerializeField]
        UICheckBox[] m_ModeChooseCheckBox = new UICheckBox[2];
        /// <summary>
        /// This root and m_Obj_TeamInfoRoot are always toggled together so that exactly one of them
        /// is active, matching curSimpleMode.
        /// </summary>
        [SerializeField]
        GameObject m_Obj_SimpleInfoRoot;
        [SerializeField]
        GameObject m_Obj_TeamInfoRoot;

        /// <summary>
        /// Activated and then initialized by OnClickSimplePreviewLevel; nothing in this class
        /// deactivates it.
        /// </summary>
        [SerializeField]
        UI_Spirit_Tranier_PreviewBreak m_Panel_PreviewBreakLevel;
        /// <summary>
        /// 精灵训练师角色模型UI
        /// </summary>
        [SerializeField]
        UICharacterTextureCtrl m_CharacterCtrl;
        [SerializeField]
        UI_TitleInfoCtrl m_TitleHeaderCtrl;
        #region 简洁信息
        [Header("Trainer SimpleInfo")]
        [SerializeField]
        UILabel m_Label_Simple_CurrentLevel;
        [SerializeField]
        UILabel m_Label_Simple_LevelTip;
        [SerializeField]
        UISlider m_Slider_Level;
        [SerializeField]
        UILabel m_Label_Simple_LevelProgress;
        [SerializeField]
        GameObject m_Btn_Simple_PreviewLevel;
        
        [SerializeField]
        UILabel m_Label_Simple_Property_Att;
        [SerializeField]
        UILabel m_Label_Simple_Property_Hp;
        [SerializeField]
        UILabel m_Label_Simple_Property_Mp;
        [SerializeField]
        UILabel m_Label_Simple_Property_Crit;
        [SerializeField]
        UILabel m_Label_Simple_Property_CritValue;
        [SerializeField]
        UILabel m_Label_Simple_Property_AtkSpeed;
        [SerializeField]
        UILabel m_Label_Simple_Break_Tip;
        [SerializeField]
        GameObject m_Btn_Simple_BreakUp;
        [SerializeField]
        UISprite m_Tex_Simple_BreakCost;
        [SerializeField]
        UILabel m_Label_Simple_BreakCost;
        /// <summary>
        /// Parent grid for the cloned material cells; Reposition is called after they are filled so
        /// new clones are laid out.
        /// </summary>
        [SerializeField]
        UIGrid m_Obj_Simple_Break_MaterialRoot;
        /// <summary>
        /// Template that is cloned under the material grid; the template itself is never put into
        /// breakMaterialItems.
        /// </summary>
        [SerializeField]
        UI_Spirit_Trainer_Simple_BreakItem m_Item_Simple_BreakItem;
        [SerializeField]
        GameObject m_Obj_Simple_Break_BreakUpRoot;
        [SerializeField]
        UILabel m_Label_Simple_Break_MaxTip;
        #endregion

        #region 队伍信息
        [Header("Trainer TeamInfo")]
        [SerializeField]
        UI_Spirit_Trainer_Team_TeamEditCell[] m_Obj_Trainer_Team_EditCells = new UI_Spirit_Trainer_Team_TeamEditCell[3];
        /// <summary>
        /// Cell i shows the spirit at team position i + 1, because team positions in m_listSprite
        /// start at 1.
        /// </summary>
        [SerializeField]
        UI_Spirit_Trainer_SpiritSkillItem[] m_Obj_Trainer_Team_SkillCell = new UI_Spirit_Trainer_SpiritSkillItem[3];
        /// <summary>
        /// Label i shows entry i of the per-property totals array, which is indexed by
        /// SpritePropertyType values.
        /// </summary>
        [SerializeField]
        UILabel[] m_Label_TeamPropertyAtks = new UILabel[5];
        /// <summary>
        /// Scrolled back to its start after each team refresh in ShowTeamInfo.
        /// </summary>
        [SerializeField]
        UIScrollView scrollView;
        [SerializeField]
        GameObject m_Btn_Team_Edit_More;
        [SerializeField]
        UILabel m_Label_CurTeamTip;
        [SerializeField]
        UILabel m_Label_Team_Atk;
        [SerializeField]
        UILabel m_Label_Team_HP;
        [SerializeField]
        UILabel m_Label_Team_MP;
        [SerializeField]
        UILabel m_Label_Team_CritPro;
        [SerializeField]
        UILabel m_Label_Team_CritValue;
        [SerializeField]
        UILabel m_Label_Team_AtkSpeed;
        #endregion
        #endregion

        /// <summary>
        /// 当前界面模式 true->简洁模式 false->队伍模式
        /// </summary>
        bool curSimpleMode = true;

        /// <summary>
        /// Label colour of an enabled break button: RGB 201, 104, 0 on a 0 to 255 scale, fully
        /// opaque; the grey below is used when breaking is not possible.
        /// </summary>
        Color normalBreakBtnLabelColor = new Color(201f / 255f, 104f / 255f, 0f, 255f / 255f);
        Color cannotBreakBtnLabelColor = new Color(0.4627451f, 0.4627451f, 0.4627451f);

        /// <summary>
        /// Reassigned from ClientSpirit at the start of each simple-mode Show method, so it is
        /// never older than the last redraw.
        /// </summary>
        SpriteRole spiritTrainerInfo;

        /// <summary>
        /// Set by the model-load callback in loadModel; OnHideWnd uses it to destroy the model and
        /// its role camera.
        /// </summary>
        UIPlayer selfCharacter;

        /// <summary>
        /// 突破材料列表
        /// </summary>
        List<UI_Spirit_Trainer_Simple_BreakItem> breakMaterialItems = new List<UI_Spirit_Trainer_Simple_BreakItem>();
        /// <summary>
        /// 队伍信息Dictionary
        /// </summary>
        Dictionary<byte, JallaRa.SpriteTeam> mapTeamInfos = new Dictionary<byte, JallaRa.SpriteTeam>();

        /// <summary>
        /// 服饰穿戴表现类
        /// </summary>
        public BagFittingClothesLogic m_FittingClothes;

        /// <summary>
        /// Opens the window synchronously through UIManager, passing this window's flag together
        /// with two other spirit window flags.
        /// </summary>
        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_spirit_new, UIFlag.ui_spirit_trainer, UIFlag.ui_spirit);
        }

        /// <summary>
        /// The base window class identifies this window by m_UIID.
        /// </summary>
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_trainer;
        }

        /// <summary>
        /// Wires every button and check box once per window instance. The SafeArea lookups depend
        /// on these child paths matching the prefab hierarchy.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            m_FittingClothes = new BagFittingClothesLogic();
            UIEventListener.Get(m_Btn_Close).onClick = (g) =>
            {
                Close();
            };
            UIEventListener.Get(m_Btn_ModeHelp).onClick = (g) =>
            {
                UIManager.ShowUISync(UIFlag.ui_function_help, (ushort)39);
            };
            UIEventListener.Get(m_Btn_Simple_PreviewLevel.gameObject).onClick = OnClickSimplePreviewLevel;
            UIEventListener.Get(m_Btn_Team_Edit_More).onClick = OnClickMoreTeamEdit;
            UIEventListener.Get(m_Btn_Simple_BreakUp).onClick = OnClickBreakUp;
            for (int i = 0; i < m_ModeChooseCheckBox.Length; i++)
            {
                m_ModeChooseCheckBox[i].onChange = OnModeTagChange;
            }
            SafeArea.AddComponent(transform.Find("Panel_10/TL"), ESafeArea.Left, null, false, ESafeAreaOffset.All);
            SafeArea.AddComponent(transform.Find("Panel_10/ChooseInfo"), ESafeArea.Right, null, false, ESafeAreaOffset.All);
            SafeArea.AddComponent(transform.Find("Panel_10/Info"), ESafeArea.Right, null, false, ESafeAreaOffset.All);
        }

        /// <summary>
        /// When trainer data has not been loaded yet, only the request is sent here, and the simple
        /// info and title are drawn later by OnGetTrainerInfoRes. The model and the backgrounds
        /// load in both cases.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (!CSingleton<ClientSpirit>.Singleton.IsInitSpiritTrainerInfo)
            {// 还没初始化精灵训练师信息 发送获取通知
                CSingleton<ClientSpirit>.Singleton.SendGetRoleSpriteTeamInfo();
            }
            else
            {// 处理界面显示
                ShowSimpleInfo();
                ShowPlayerTitle();
            }
            ShowPlayerTex();
            m_Tex_BG.SetMainTexture("UI_BG/", "Bg_SpiritInfo_Growing");
            m_Tex_Bg_Cell.SetMainTexture("SpiritImage/", "spirit_growing_low_1");
        }

        /// <summary>
        /// Each listener added here must be removed with the same message name and handler in
        /// RemoveMessage.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<JallaRa.GameMsg_S2C_GetRoleSpriteTeamInfoRes>.AddListener("Str_OnGetRoleSpriteTeamInfo", OnGetTrainerInfoRes);
            Messenger.AddListener("Str_OnUpdateSpiritTeam", OnUpdateTeam);
            Messenger.AddListener("Str_OnPushUpdateSpiritTrainerInfo", OnUpdateTrainerInfo);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<JallaRa.GameMsg_S2C_GetRoleSpriteTeamInfoRes>.RemoveListener("Str_OnGetRoleSpriteTeamInfo", OnGetTrainerInfoRes);
            Messenger.RemoveListener("Str_OnUpdateSpiritTeam", OnUpdateTeam);
            Messenger.RemoveListener("Str_OnPushUpdateSpiritTrainerInfo", OnUpdateTrainerInfo);
        }

        /// <summary>
        /// 模式切换显示改变回调
        /// </summary>
        /// <param name="box"></param>
        void OnModeTagChange(UICheckBox box)
        {
            if (box.value)
            {
                switch (box.mIndex)
                {
                    case (int)EUITrainerInfoTagToggle.SimpleInfo:
                        OnClickSimpleInfo();
                        break;
                    case (int)EUITrainerInfoTagToggle.TeamInfo:
                        OnClickTeamInfo();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the mode flag before rendering, so server pushes after this refresh the simple
        /// view.
        /// </summary>
        private void OnClickSimpleInfo()
        {
            m_Obj_SimpleInfoRoot.SetActive(true);
            m_Obj_TeamInfoRoot.SetActive(false);
            curSimpleMode = true;
            ShowSimpleInfo();
        }

        /// <summary>
        /// Clearing curSimpleMode makes OnUpdateTeam redraw the team view and OnUpdateTrainerInfo
        /// skip the simple view.
        /// </summary>
        private void OnClickTeamInfo()
        {
            m_Obj_SimpleInfoRoot.SetActive(false);
            m_Obj_TeamInfoRoot.SetActive(true);
            curSimpleMode = false;
            ShowTeamInfo();
        }

        /// <summary>
        /// Called at the start of ShowSimpleInfo, so a simple-info redraw sets the visible root
        /// back to whatever curSimpleMode says.
        /// </summary>
        private void ShowModeChooseBtn()
        {
            m_Obj_SimpleInfoRoot.SetActive(curSimpleMode);
            m_Obj_TeamInfoRoot.SetActive(!curSimpleMode);
        }

        /// <summary>
        /// 收到获取精灵训练师信息回复回调
        /// </summary>
        /// <param name="msg"></param>
        void OnGetTrainerInfoRes(JallaRa.GameMsg_S2C_GetRoleSpriteTeamInfoRes msg)
        {
            ShowSimpleInfo();
            ShowPlayerTitle();
        }

        /// <summary>
        /// 服务器推送 训练师队伍精灵信息更新推送
        /// </summary>
        void OnUpdateTeam()
        {
            if (!curSimpleMode)
            {
                ShowTeamInfo();
            }
        }

        /// <summary>
        /// 服务器推送 训练师信息更新
        /// </summary>
        void OnUpdateTrainerInfo()
        {
            ShowPlayerTitle();
            if (curSimpleMode)
            {
                ShowSimpleInfo();
            }
        }

        /// <summary>
        /// 人物模型展示
        /// </summary>
        void ShowPlayerTex()
        {
            m_FittingClothes.InitData();
            UICoroutine.uiCoroutine.StartCoroutine(loadModel());
        }

        /// <summary>
        /// 显示称号
        /// </summary>
        void ShowPlayerTitle()
        {
            // A title id of 0 means no title, and the header is hidden.
            var curTitle = CSingleton<ClientSpirit>.Singleton.GetCurTitle();
            if (curTitle > 0)
            {
                TitleInfo curtitle = CSingleton<ClientHonor>.Singleton.GetTitleInfo(curTitle);
                m_TitleHeaderCtrl.gameObject.SetActive(true);
                m_TitleHeaderCtrl.Refresh(curtitle);
            }
            else
            {
                m_TitleHeaderCtrl.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Asks GUIModule to build the player model in the currently equipped clothes, with the
        /// leading spirit as the last argument. The callback keeps the result, creates an 850 by
        /// 600 role camera, binds it to the texture control and turns off model movement.
        /// </summary>
        IEnumerator loadModel()
        {
            bool isLoad = false;
            Common.AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID, CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(),
                (result) =>
                {
                    isLoad = true;
                    selfCharacter = result;
                    selfCharacter.CreateRoleCamera(850, 600);
                    m_CharacterCtrl.TargetPlayer = selfCharacter;
                    m_CharacterCtrl.m_CanMove = false;
                }, CSingleton<ClientSpirit>.Singleton.LeadingSpirit);

            // Yields one frame at a time until the load callback has run; no work follows the
            // wait.
            while (!isLoad)
            {
                yield return null;
            }
        }

        #region 简洁信息部分

        #region 训练师信息显示
        /// <summary>
        /// 显示简洁信息
        /// </summary>
        void ShowSimpleInfo()
        {
            // 刷新模式选择按钮显示
            ShowModeChooseBtn();
            // 显示等级信息
            ShowSimpleLevelInfo();
            // 显示属性
            ShowPropertyInfo();

            ShowCurrentBreakUpNeed();
        }

        /// <summary>
        /// Activates the preview panel before calling InitData on it.
        /// </summary>
        private void OnClickSimplePreviewLevel(GameObject go)
        {
            m_Panel_PreviewBreakLevel.gameObject.SetActive(true);
            m_Panel_PreviewBreakLevel.InitData();
        }

        /// <summary>
        /// 显示简洁的等级信息
        /// </summary>
        void ShowSimpleLevelInfo()
        {
            spiritTrainerInfo = CSingleton<ClientSpirit>.Singleton.SpiritTrainerInfo;
            if (spiritTrainerInfo == null)
                return;

            // Compared against the current level just below, to decide whether the trainer has
            // reached the final level.
            var finalConfig = CSingleton<ClientSpirit>.Singleton.SpiritPlayerBreakEndConfig;
            bool IsAlreadyBreakMaxLevel = spiritTrainerInfo.m_nLevel == finalConfig.f_Level;
            
            // 当前训练师等级经验信息
            var masterLevelConfig = Config_t_master_level.Singleton.Array.FirstOrDefault(x => x.f_RoleLevel == spiritTrainerInfo.m_nLevel);
            // With no master level row for this level, the labels keep the values from their last
            // draw.
            if (masterLevelConfig == null)
                return;

            // 当前人物配置等级信息
            var playerLevelConfig = CSingleton<ClientSpirit>.Singleton.SpiritPlayerBreakConfigs.Find(x => spiritTrainerInfo.m_nLevel <= x.f_Level);

            // 在等级封印与现有突破道具时，此值为true
            var haveBreakNeedItem = CSingleton<ClientSpirit>.Singleton.CheckCurTrainerHaveBreak();
            // 当前处于等级封印状态，且具有突破道具
            var isBreaking = spiritTrainerInfo.m_nLevel == playerLevelConfig.f_Level && haveBreakNeedItem;
            
            // 当前等级
            m_Label_Simple_CurrentLevel.text = $"Lv.{spiritTrainerInfo.m_nLevel}";
            // 等级进度条
            m_Slider_Level.value = IsAlreadyBreakMaxLevel ? 1 : (spiritTrainerInfo.m_nExp * 1f / masterLevelConfig.f_RoleExp);
            // Example: at level 30 with a config row whose f_Level is 30, while a break item is
            // held, the cap shown is f_FinishLevelLock; without the item it is 30. At the final
            // level it is f_Level.
            var curLevelRange = IsAlreadyBreakMaxLevel ? playerLevelConfig.f_Level : (isBreaking ? playerLevelConfig.f_FinishLevelLock : playerLevelConfig.f_Level);
            m_Label_Simple_LevelTip.text = string.Format(Localization.Get("当前等级上限为{0}"), curLevelRange);
            // 进度
            m_Label_Simple_LevelProgress.text = IsAlreadyBreakMaxLevel ? "100%"  : $"{spiritTrainerInfo.m_nExp}/{masterLevelConfig.f_RoleExp}";
        }

        /// <summary>
        /// 显示属性
        /// </summary>
        void ShowPropertyInfo()
        {
            spiritTrainerInfo = CSingleton<ClientSpirit>.Singleton.SpiritTrainerInfo;
            if (spiritTrainerInfo == null)
                return;

            // With no row for the current level, the stat labels keep the values from their last
            // draw.
            var masterLevelConfig = Config_t_master_level.Singleton.Array.Where(x => x.f_RoleLevel == spiritTrainerInfo.m_nLevel).FirstOrDefault();
            if (masterLevelConfig == null)
                return;

            m_Label_Simple_Property_Att.text = $"{masterLevelConfig.f_Attack}";
            m_Label_Simple_Property_Hp.text = $"{masterLevelConfig.f_HitPoint}";
            m_Label_Simple_Property_Mp.text = $"{masterLevelConfig.f_MagicPoint / 100}%";
            m_Label_Simple_Property_Crit.text = $"{masterLevelConfig.f_Crit / 100}%";
            m_Label_Simple_Property_CritValue.text = $"{masterLevelConfig.f_CritDamage / 100}%";
            m_Label_Simple_Property_AtkSpeed.text = $"{masterLevelConfig.f_AtkSpeed / 100}%";
        }
        #endregion

        #region 突破部分

        /// <summary>
        /// Sends a break request of type 0 for the trainer, which is sprite type 1, with an empty
        /// spirit id and no extra spirits; the window changes nothing itself after sending.
        /// </summary>
        private void OnClickBreakUp(GameObject go)
        {
            var data = new GameMsg_C2S_BreakRole
            {
                m_nType = 0,
                m_nSpriteType = 1, // 训练师类别
                m_strSpriteID = string.Empty,
                m_listOtherSprites = new List<string>()
            };
            CSingleton<ClientSpirit>.Singleton.SendTrainerBreakUp(data);
        }

        /// <summary>
        /// Finds the same break config row as ShowSimpleLevelInfo and derives three flags from it.
        /// Breaking means the level sits on the row's seal level and a break item is held. Max
        /// means that row is the last one and the level equals it. Limit means max, or the material
        /// string for the current phase is empty.
        /// </summary>
        void ShowCurrentBreakUpNeed()
        {
            spiritTrainerInfo = CSingleton<ClientSpirit>.Singleton.SpiritTrainerInfo;
            var tallyConfigs = CSingleton<ClientSpirit>.Singleton.SpiritPlayerBreakConfigs;

            // 此处为当前训练师可突破的经验等级配置（如为开启 则只含有开启等级表的突破数据
            // 如正处于开启等级封印状态 则只含有结束等级表的突破数据 如果都不处于以上情况 则只含有开启or结束等级表的突破数据
            Item_t_spirit_break finalConfig = null;

            bool IsAlreadyBreakMaxLevel = false;
            bool isBreaking = false;
            bool isBreakReachLimitLevel = false;

            // 在等级封印与现有突破道具时，此值为true
            var haveBreakNeedItem = CSingleton<ClientSpirit>.Singleton.CheckCurTrainerHaveBreak();
            // Stops at the first row whose f_Level is at least the trainer level. If no row
            // matches, finalConfig stays null and all three flags stay false.
            for (var i = 0; i < tallyConfigs.Count; i++)
            {
                if (spiritTrainerInfo.m_nLevel <= tallyConfigs[i].f_Level)
                {
                    finalConfig = tallyConfigs[i];

                    // 当前处于等级封印状态，且具有突破道具
                    isBreaking = spiritTrainerInfo.m_nLevel == finalConfig.f_Level && haveBreakNeedItem;

                    // Example: with rows at 30, 60 and 90, a trainer at level 90 matches the last
                    // row exactly and counts as maxed; a trainer at level 60 matches the middle
                    // row and does not.
                    if (i == tallyConfigs.Count - 1 && spiritTrainerInfo.m_nLevel == finalConfig.f_Level)
                        IsAlreadyBreakMaxLevel = true;

                    // 该TRUE情况只有两种可能，没有材料需求（玩家能达到的最高等级或者突破错误
                    isBreakReachLimitLevel = IsAlreadyBreakMaxLevel || (isBreaking ? string.IsNullOrEmpty(finalConfig.f_NextMaterialItem) : string.IsNullOrEmpty(finalConfig.f_MaterialItem));
                    break;
                }
            }

            // 突破部分区域显示
            m_Obj_Simple_Break_BreakUpRoot.SetActive(!IsAlreadyBreakMaxLevel && !isBreakReachLimitLevel);
            // 达到最大等级 提示
            m_Label_Simple_Break_MaxTip.gameObject.SetActive(isBreakReachLimitLevel);
            if (isBreakReachLimitLevel)
            {
                // At the true maximum the matched row's title is shown; when the limit comes from
                // an empty material column, the second-to-last row's title is shown.
                var title = IsAlreadyBreakMaxLevel ? finalConfig.f_MasterTitle : tallyConfigs[tallyConfigs.Count - 2].f_MasterTitle;
                m_Label_Simple_Break_MaxTip.text = string.Format(Localization.Get("恭喜您成为{0}"), title);
            }

            // The next cap quoted is f_NextLevelLock in the breaking phase, and f_FinishLevelLock
            // before it.
            m_Label_Simple_Break_Tip.text = IsAlreadyBreakMaxLevel || isBreakReachLimitLevel ? Localization.Get("已达突破上限") 
                : string.Format(Localization.Get("突破后等级上限提升为{0}"), isBreaking ? finalConfig.f_NextLevelLock : finalConfig.f_FinishLevelLock);


            if (!IsAlreadyBreakMaxLevel && !isBreakReachLimitLevel)
            {
                // Materials, currency type and price are all read from the f_Next columns in the
                // breaking phase, and from the first set of columns otherwise.
                List<GameHelper.RewardItem> rewards = isBreaking ? GameHelper.ParseRewards(finalConfig.f_NextMaterialItem) : GameHelper.ParseRewards(finalConfig.f_MaterialItem);

                // 花费货币类型
                uint priceType = isBreaking ? finalConfig.f_NextCoinPrice : finalConfig.f_CoinPrice;
                // 花费金额
                uint prieNum = isBreaking ? finalConfig.f_NextCoinPriceNum : finalConfig.f_CoinPriceNum;

                m_Label_Simple_BreakCost.text = prieNum.ToString();
                m_Tex_Simple_BreakCost.spriteName = CommonFunc.GetCurrencySpriteName((ushort)priceType);

                // 是否有足够的金钱
                bool haveEnoughCurrency = true;
                // The price type is narrowed to a byte before it is cast to MallCurrencyType.
                haveEnoughCurrency = CSingleton<ClientPlayer>.Singleton.
                    CheckCurrencyEnough((MallCurrencyType)(byte)priceType, prieNum);

                // Adds at most one clone per pass, only while the pool is shorter than the reward
                // list, so each index is filled before Init uses it.
                for (var i = 0; i < rewards.Count; i++)
                {
                    if (breakMaterialItems.Count < rewards.Count)
                    {
                        var newObj = Instantiate(m_Item_Simple_BreakItem.gameObject, m_Obj_Simple_Break_MaterialRoot.transform);
                        newObj.SetActive(true);
                        breakMaterialItems.Add(newObj.GetComponent<UI_Spirit_Trainer_Simple_BreakItem>());
                    }
                    breakMaterialItems[i].Init(rewards[i]);
                    // 如果有一种材料不足则不可升级
                    if(haveEnoughCurrency)
                        haveEnoughCurrency = rewards[i].ItemCount <= CSingleton<ClientItem>.Singleton.GetItemAllCount(rewards[i].ItemID);
                }

                // Lays out the newly added cells in the grid.
                m_Obj_Simple_Break_MaterialRoot.Reposition();

                // Breaking is offered only with enough currency and materials, the level exactly
                // on the row's seal level, and CheckCurTrainerHaveBreak reporting false.
                var canBreak = haveEnoughCurrency && 
                    finalConfig.f_Level == spiritTrainerInfo.m_nLevel && 
                    !haveBreakNeedItem;

                // 突破按钮状态
                m_Btn_Simple_BreakUp.GetComponent<UISprite>().color = canBreak ? Color.white : Color.black;
                // The button's label is expected as its first child.
                m_Btn_Simple_BreakUp.transform.GetChild(0).GetComponent<UILabel>().color = canBreak ? normalBreakBtnLabelColor : cannotBreakBtnLabelColor;
                m_Btn_Simple_BreakUp.GetComponent<BoxCollider>().enabled = canBreak;
            }
        }
        #endregion
        #endregion

        #region 队伍信息部分

        /// <summary>
        /// Each part reads ClientSpirit itself; the scroll view is reset last, after all content
        /// has been set.
        /// </summary>
        private void ShowTeamInfo()
        {
            ShowCurTeamInfoTip();
            ShowTeamEditInfo();
            ShowTeamSkillInfo();
            ShowTeamPropertyInfo();
            scrollView.ResetPosition();
        }

        /// <summary>
        /// 显示当前队伍信息提示tip
        /// </summary>
        private void ShowCurTeamInfoTip()
        {
            // With no current team the tip shows team 1.
            var curTeam = CSingleton<ClientSpirit>.Singleton.CurTrainerTeamSprites;
            m_Label_CurTeamTip.text = string.Format(Localization.Get("队伍{0}"), curTeam == null ? 1 : curTeam.m_nTeamID);
        }

        /// <summary>
        /// 显示队伍编辑数据
        /// </summary>
        private void ShowTeamEditInfo()
        {
            // With an empty team map every edit cell receives a null team; otherwise each cell
            // receives the current team and its own index.
            mapTeamInfos = CSingleton<ClientSpirit>.Singleton.MapTeams;
            if (mapTeamInfos.Count == 0)
            {
                // 防止调试时 没有队伍信息导致的错误
                for (int i = 0; i < 3; i++)
                {
                    m_Obj_Trainer_Team_EditCells[i].Init(i, null, 1);
                }
            }
            else
            {
                var curTeam = CSingleton<ClientSpirit>.Singleton.CurTrainerTeamSprites;
                for (int i = 0; i < 3; i++)
                {
                    m_Obj_Trainer_Team_EditCells[i].Init(i, curTeam, 1);
                }
            }
        }
        /// <summary>
        /// 显示队伍技能数据
        /// </summary>
        private void ShowTeamSkillInfo()
        {
            // With no current team all skill cells get null, which hides their content.
            var curTeam = CSingleton<ClientSpirit>.Singleton.CurTrainerTeamSprites;
            if (curTeam != null)
            {
                for (int i = 0; i < m_Obj_Trainer_Team_SkillCell.Length; i++)
                {
                    var curTeamBase = curTeam.m_listSprite.Find(x => x.m_nPos == i + 1);
                    // A position with no spirit gives null, and that skill cell hides its root.
                    var curSprite = curTeamBase == null ? null : CSingleton<ClientSpirit>.Singleton.GetOwnedSpiritData(curTeamBase.m_strSpriteID);
                    m_Obj_Trainer_Team_SkillCell[i].Init(curSprite);
                }
            }
            else
            {
                // 没有队伍时 显示三个空位
                for (int i = 0; i < m_Obj_Trainer_Team_SkillCell.Length; i++)
                {
                    m_Obj_Trainer_Team_SkillCell[i].Init(null);
                }
            }
        }

        /// <summary>
        /// 显示队伍属性
        /// </summary>
        private void ShowTeamPropertyInfo()
        {
            //计算属性
            uint atk_all = 0;
            uint hp_all = 0;
            uint mp_all = 0;
            uint crit_all = 0;
            uint critvalue_all = 0;
            uint atkspeed_all = 0;
            uint[] propertyAtkAll = new uint[(int)SpritePropertyType.Max];

            SpriteTeam curSprite = null;
            if (CSingleton<ClientSpirit>.Singleton.MapTeams.Count > 0)
            {
                // When no team is equipped, FirstOrDefault returns a default pair whose Value is
                // null, so all totals stay 0.
                curSprite = CSingleton<ClientSpirit>.Singleton.MapTeams.FirstOrDefault(x => x.Value.m_bEquip == true).Value;
            }
            if (curSprite != null)
            {
                var list = curSprite.m_listSprite;
                for (int i = 0; i < list.Count; i++)
                {
                    var curSprite2 = CSingleton<ClientSpirit>.Singleton.GetOwnedSpiritData(list[i].m_strSpriteID);
                    // The stats row is looked up by the spirit's config group and current level; a
                    // spirit with no row adds nothing.
                    var configData = Config_t_spirit_fight_monsterlevel.Singleton.GetConfig(curSprite2.Config.f_Group, curSprite2.CurrentLevel);
                    if (configData != null)
                    {
                        atk_all += configData.f_Attack;
                        hp_all += configData.f_HP;
                        mp_all += configData.f_MagicPoint;
                        crit_all += configData.f_Crit;
                        critvalue_all += configData.f_CritDamage;
                        atkspeed_all += configData.f_AtkSpeed;
                        // Each attack field is added into the SpritePropertyType slot it is paired
                        // with here; the labels then read those slots by index.
                        propertyAtkAll[(int)SpritePropertyType.Defence] += configData.f_ForestAtk;
                        propertyAtkAll[(int)SpritePropertyType.Fire] += configData.f_WaterAtk;
                        propertyAtkAll[(int)SpritePropertyType.Silent] += configData.f_DevilAtk;
                        propertyAtkAll[(int)SpritePropertyType.Dark] += configData.f_FantasyAtk;
                        propertyAtkAll[(int)SpritePropertyType.Red] += configData.f_FlyAtk;
                    }
                }
            }
            m_Label_Team_Atk.text = atk_all.ToString();
            m_Label_Team_HP.text = hp_all.ToString();
            // The totals are uint, so the division by 100 drops the fraction: a summed value of
            // 1550 shows as 15%.
            m_Label_Team_MP.text = string.Format("{0}%", mp_all / 100);
            m_Label_Team_CritPro.text = string.Format("{0}%", crit_all / 100);
            m_Label_Team_CritValue.text = string.Format("{0}%", critvalue_all / 100);
            m_Label_Team_AtkSpeed.text = string.Format("{0}%", atkspeed_all / 100);

            for (int i = 0; i < m_Label_TeamPropertyAtks.Length; i++)
            {
                // Example: a slot total of 2599 shows as 25%.
                m_Label_TeamPropertyAtks[i].text = $"{propertyAtkAll[i]/100}%";
            }
        }

        /// <summary>
        /// 点击更多队伍编辑回调
        /// </summary>
        /// <param name="go"></param>
        void OnClickMoreTeamEdit(GameObject go)
        {
            UI_Spirit_Team_Edit.Create(false);
        }
        #endregion

        /// <summary>
        /// The model, its role camera and its display are removed only if a model was loaded; the
        /// title header is hidden in every case.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (selfCharacter != null)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(selfCharacter.number);
                selfCharacter.DestroyRoleCamera();
                GameHelper.HideSelfCharacter(m_CharacterCtrl);
            }
            m_TitleHeaderCtrl.HideUI();
        }
    }





    /// <summary>
    /// 突破道具元素
    /// </summary>
    public class UI_Spirit_Trainer_Simple_BreakItem : MonoBehaviour
    {
        [SerializeField]
        UILabel m_Label_NumNeed;
        [SerializeField]
        UITextureEx m_Tex_Material;

        uint itemID;

        /// <summary>
        /// The click handler is registered once and reads itemID when clicked, so a later Init
        /// changes what the click shows.
        /// </summary>
        private void Start()
        {
            UIEventListener.Get(m_Tex_Material.gameObject).onClick = x =>
            {
                ClientItemData _item = ClientItemData.CreateItem(itemID);
                // When no item can be created for the stored id, the click does nothing.
                if (_item == null)
                {
                    return;
                }
                UI_ItemInfoWnd.Create(_item);
            };

        }

        /// <summary>
        /// Looks up the icon from the item config and writes the owned and required counts, such as
        /// 3/5 for three owned and five required.
        /// </summary>
        public void Init(GameHelper.RewardItem item)
        {
            itemID = item.ItemID;
            m_Tex_Material.SetMainTexture("ItemIcon/", Config_t_item.Singleton.GetConfig(itemID).f_IconName);
            m_Label_NumNeed.text = $"{CSingleton<ClientItem>.Singleton.GetItemAllCount(itemID)}/{item.ItemCount}";
        }

    }

    /// <summary>
    /// 精灵技能耗
    /// </summary>
    public class UI_Spirit_Trainer_SpiritSkillItem : MonoBehaviour
    {
        [SerializeField]
        UITextureEx m_Tex_SkillIcon;
        [SerializeField]
        UILabel m_Label_SpiritName;
        [SerializeField]
        UILabel m_Label_SkillName;
        [SerializeField]
        UILabel m_Label_SkillLevel;
        [SerializeField]
        UILabel m_Label_SkillCD;
        [SerializeField]
        UILabel m_Label_SkillStar;
        [SerializeField]
        UILabel m_Label_SkillInfo;

        [SerializeField]
        GameObject m_Obj_Root;

        ClientSpiritData data;

        private void Start()
        {
            // Reads data when clicked, so it shows the skill of the spirit passed to the most
            // recent Init.
            UIEventListener.Get(m_Tex_SkillIcon.gameObject).onClick = x => 
            {
                UI_Spirit_BattleSkill_DetailWnd.Create(data.BattleSkill);
            };
        }

        /// <summary>
        /// A null spirit hides the whole cell and stops; otherwise the skill config is looked up by
        /// the spirit's battle skill id.
        /// </summary>
        public void Init(ClientSpiritData _data)
        {
            this.data = _data;
            if (data == null)
            {
                m_Obj_Root.SetActive(false);
                return;
            }
            m_Obj_Root.SetActive(true);
            var skill_config = Config_t_spirit_skill.Singleton.GetConfig(data.BattleSkill.m_nSkillID);
            if (skill_config == null)
            {
                // Logs the missing skill id so the config problem can be found.
                Debug.LogError("SkillConfigError:"+ data.BattleSkill.m_nSkillID);
            }
            m_Label_SpiritName.text = data.SpiritName;

            m_Tex_SkillIcon.SetMainTexture("SpriteBattleSkillIcon/", skill_config.f_SkillIcon);
            m_Label_SkillLevel.text = $"Lv.{data.BattleSkill.m_nSkillLevel}";
            m_Label_SkillCD.text = skill_config.f_CDTime.ToString();
            // Energy is divided by 100 and shown as a percentage.
            m_Label_SkillStar.text = $"{skill_config.f_STEnergy / 100}%";
            m_Label_SkillName.text = skill_config.f_SkillName;
            // The description is prefixed with the config's level text, in the form
            // Lv.text:description.
            m_Label_SkillInfo.text = $"Lv.{skill_config.f_LevelText}:{skill_config.f_SkillDescription}";

        }
    }

}
