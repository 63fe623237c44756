/*
 * Drives the spirit cultivation screen. It lists either the player's owned spirits or their spirit
 * fragments in a recycled scroll list, shows the details, skills and preview model of one selected
 * spirit, and sends rename, carry/rest, lock and summon requests through the ClientSpirit
 * singleton. Server replies come back as Messenger broadcasts: they are added in RegisterMessage,
 * removed in RemoveMessage, and each handler refreshes only the affected widgets. selectedSpirit,
 * the two spirit lists and isShowSpiritComplete are shared by the handlers and the row cells,
 * which read the lists through the wrap helper's onInitItem callback. A level-up mode slides three
 * TweenPosition panels and blocks input with a mask until the advance tween's finish callback
 * clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ClientData;
using Common;
using Common.Messenger;
using Room;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// Window bound to UIFlag.ui_spirit_cultivate. Most methods dereference the inspector fields
    /// below directly, so each of them must be assigned in the prefab.
    /// </summary>
    public sealed class UI_SpiritCultivateWnd : UIWndBase
    {
        #region 序列化参数

        // 背景贴图
        [UnityEngine.SerializeField]
        private UITextureEx txBG;

        // 关闭按钮
        [UnityEngine.SerializeField]
        private GameObject btnClose;

        // 改名按钮
        [UnityEngine.SerializeField]
        private GameObject btnChangeName;

        // 升级按钮
        [UnityEngine.SerializeField]
        private GameObject btnLevelUp;

        // 分支按钮
        [UnityEngine.SerializeField]
        private GameObject btnShowEvolveChain;

        // 设置精灵状态为休息
        [UnityEngine.SerializeField]
        private GameObject btnResetState;

        // 设置精灵状态为携带
        [UnityEngine.SerializeField]
        private GameObject btnLeadingState;

        // 喂养按钮
        [UnityEngine.SerializeField]
        private GameObject btnFeed;

        // 精灵召唤按钮
        [UnityEngine.SerializeField]
        private GameObject btnSummon;

        // 行
        [UnityEngine.SerializeField]
        private GameObject prefabSpiritRow;

        // 名字
        [UnityEngine.SerializeField]
        private UILabel lbl_Name;

        // 等级
        [UnityEngine.SerializeField]
        private UILabel lbl_Level;

        // 星级
        [UnityEngine.SerializeField]
        private UISprite[] sp_Star;

        // 饱食度上限
        [UnityEngine.SerializeField]
        private UILabel lbl_SatiationLimit;

        // 精灵喂饱根节点
        [UnityEngine.SerializeField]
        private GameObject SpiritFeedRoot;

        // 列表控制
        [UnityEngine.SerializeField]
        private UIWrapContentHelper wrapContentHelp;
        /// <summary>
        /// Row components collected once by PrepareCell in OnShowWnd and kept across reopenings.
        /// OnInitializeItem indexes them by wrapIndex, and selection, rename and state refreshes
        /// loop over all of them.
        /// </summary>
        private List<UI_Cell_SpiritCultivateRow> m_ListSpiritRow = new List<UI_Cell_SpiritCultivateRow>();

        // 精灵信息节点
        [UnityEngine.SerializeField]
        private GameObject spiritInfoRoot;

        // 进阶界面
        [UnityEngine.SerializeField]
        private UI_SpiritAdvance advanceWnd;

        // 精灵列表
        [UnityEngine.SerializeField]
        private TweenPosition leftTp;

        // 信息界面
        [UnityEngine.SerializeField]
        private TweenPosition rightTp;

        // 进阶界面
        [UnityEngine.SerializeField]
        private TweenPosition advanceTp;

        // 精灵显示
        public UISpiritTextureCtrl infoTextureCtrl;

        // 精灵培养根节点
        [UnityEngine.SerializeField]
        private GameObject root;

        // 精灵进化根节点
        [UnityEngine.SerializeField]
        private GameObject evolveRoot;

        // 精灵进化显示火种引力塔
        [UnityEngine.SerializeField]
        private UITexture txEvolve;

        // 进化显示OK按钮
        [UnityEngine.SerializeField]
        private GameObject btnEvolveOK;

        /// <summary>
        /// Its world position is the x target for rightTp when level-up mode opens; OpenLevelUpUI
        /// converts it into rightTp's local space first.
        /// </summary>
        [UnityEngine.SerializeField]
        private Transform leftMoveTrans;

        // 左右切换精灵的按钮
        [UnityEngine.SerializeField]
        TweenAlpha taBtnFront;

        /// <summary>
        /// Paired with taBtnFront. OnShowWnd hides both arrows, and OnClickBtnLevelUp shows them
        /// and replays their fade from the beginning.
        /// </summary>
        [UnityEngine.SerializeField]
        TweenAlpha taBtnNext;

        // 展示技能列表
        [UnityEngine.SerializeField]
        private UI_Cell_SpiritSkill[] cellSkills;

        // 装备技能列表格子布局
        [UnityEngine.SerializeField]
        private UIGrid skillPanelGrid;

        // 技能详情Panel
        [UnityEngine.SerializeField]
        private TweenPosition tpSkillInfo;

        // 显示技能名称
        [UnityEngine.SerializeField]
        private UILabel lblSkillName;

        // 显示技能信息
        [UnityEngine.SerializeField]
        private UILabel lblSkillContent;

        /// <summary>
        /// Spirit currently shown in the info panel, or null when the owned list is empty. It may
        /// hold an owned spirit or a fragment record; ShowSelectedSpirit treats CurrentState
        /// Unowned as a fragment and shows a summon button for it.
        /// </summary>
        private ClientSpiritData selectedSpirit = null;
        /// <summary>
        /// Read-only access for other code such as the row cells; every write in this class goes
        /// through the private field.
        /// </summary>
        public ClientSpiritData SelectedSpirit
        {
            get { return this.selectedSpirit; }
        }

        /// <summary>
        /// When set, OnHideWnd clears txBG's texture, destroys this item and resets the field to
        /// null.
        /// </summary>
        private MainImageAssetItem bgAssetItem;

        // 精灵筛选按钮
        [UnityEngine.SerializeField]
        private GameObject btn_Filter;

        // 完整精灵
        [UnityEngine.SerializeField]
        private GameObject btn_Spirit_Complete;

        // 精灵碎片
        [UnityEngine.SerializeField]
        private GameObject btn_Spirit_Partial;

        // 按照星级排序
        [UnityEngine.SerializeField]
        private GameObject btn_OrderByStarLevel;

        // 按照等级排序
        [UnityEngine.SerializeField]
        private GameObject btn_OrderByLevel;

        // 队伍
        [UnityEngine.SerializeField]
        private GameObject btn_Team;

        // 队伍预设界面节点
        [UnityEngine.SerializeField]
        private GameObject teamPresetRoot;

        // 精灵信息节点
        [UnityEngine.SerializeField]
        private GameObject root_SpiritInfo;

        // 底板信息
        [UnityEngine.SerializeField]
        private GameObject sprite_MainFunctionBtnBg;

        // 锁定精灵
        [UnityEngine.SerializeField]
        private GameObject btn_Lock;

        // 携带按钮控件
        [UnityEngine.SerializeField]
        private GameObject root_BtnCarry;

        /// <summary>
        /// Shown only while level-up mode is open: OpenLevelUpUI activates it and CloseLevelUpUI
        /// hides it.
        /// </summary>
        [UnityEngine.SerializeField]
        private GameObject root_BtnArrow;

        // 精灵技能根节点
        [UnityEngine.SerializeField]
        private GameObject root_BottomSkillPanel;

        // 战斗技能
        [UnityEngine.SerializeField]
        private UI_Cell_SpiritSkill cellbattleSkill;

        // 进化背景成功
        [UnityEngine.SerializeField]
        private UITextureEx bg_Evolve_Success;

        /// <summary>
        /// Backdrop behind the spirit name in the evolution result view; OnShowWnd loads its
        /// texture from the SpiritImage folder.
        /// </summary>
        [UnityEngine.SerializeField]
        private UITextureEx bg_Evolve_SpiritName;

        /// <summary>
        /// Title texture of the evolution result; OnShowWnd loads it with two extra true flags,
        /// unlike the other background textures.
        /// </summary>
        [UnityEngine.SerializeField]
        private UITextureEx title_Evolve_Success;

        /// <summary>
        /// ShowEvolveEffect fills this with the configured name of the spirit, looked up before the
        /// list is rebuilt.
        /// </summary>
        [UnityEngine.SerializeField]
        private UILabel lbl_SpiritName;

        // 精灵进化信息
        [SerializeField]
        private GameObject root_EvolveInfo;

        // 个性化红点
        [SerializeField]
        private GameObject redPoint_BtnSpirit;

        /// <summary>
        /// Fragment tab red point, set from ClientSpirit on every show and again after a successful
        /// summon.
        /// </summary>
        [SerializeField]
        private GameObject redPoint_BtnSpiritFragment;

        /// <summary>
        /// Detail tag red point; it is recomputed for each newly selected spirit in OnCellClickUI
        /// and, on show, when a spirit is selected.
        /// </summary>
        [SerializeField]
        private GameObject redPoint_TagSpiritDetail;

        [SerializeField]
        private GameObject redPoint_TagSpiritEvolve;

        [SerializeField]
        private GameObject redPoint_BtnCultivate;

        /// <summary>
        /// Its local y is set to -78.8 for the complete list and to -44.5 for the fragment list
        /// when the tabs are switched.
        /// </summary>
        [SerializeField]
        private GameObject root_scrollView_SpiritCell;

        // 为空时显示，筛选无结果或者没有精灵，让UI面板下方多做一些提示，加强体验
        [SerializeField] private UILabel lbl_EmptyHint;

        #endregion 序列化参数

        #region 成员变量

        /// <summary>
        /// Chooses which list is shown. It drives the name label layout, the tab button art and the
        /// empty-hint text.
        /// </summary>
        private enum eSpiritItemStyle
        {
            Complete = 0,
            Partial
        }

        /// <summary>
        /// None means no manual sort has been picked yet. Each ASC/DESC pair maps to the bool
        /// passed to ClientSpirit.SortByStar or SortByLevel: false for ASC and true for DESC.
        /// </summary>
        private enum eSpiritOrderByRules
        {
            None = 0,
            StarLevel_ASC,
            StarLevel_DESC,

            Level_ASC,
            Level_DESC
        }

        // 上一次显示的等级
        private uint tempLevel;

        // 是否打开了升级界面
        private bool isOpenLevelUpUI;

        // 技能详情面板是否在播放动画
        private bool isPlayAnim;

        // 分支按钮的原始位置
        private Vector3 originalPosition = new Vector3(-40f, 539f, 0f);

        // 打开升级界面时分支按钮的位置
        private Vector3 newPosition = new Vector3(-107.5f, 583f, 0f);

        // 精灵列表动画的初始起点
        private Vector3 originLeftTpFrom = Vector3.zero;

        #endregion 成员变量

        #region wnd static create method

        // 创建
        public static void Create(UIFlag preFlag = UIFlag.none, UIFlag hideFlag = UIFlag.none)
        {
            // Opens ui_spirit_cultivate synchronously inside the ui_spirit group and hands preFlag
            // and hideFlag to UIManager. No window data is passed, so OnShowWnd gets null for
            // wndData.
            UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_cultivate, preFlag, false, null, hideFlag);
        }

        #endregion

        #region UI manager override

        // 设置Wnd唯一标志位
        protected sealed override void SetWndFlag()
        {
            // This id is what OnClickBtnClose hides. It is also the return target passed when
            // child windows such as rename or evolve chain are opened.
            m_UIID = UIFlag.ui_spirit_cultivate;
        }

        // 初始化管理器
        public sealed override void InitWndOnAwake()
        {
            // The base setup runs before any listeners are bound. Button handlers are assigned
            // with "=", so they replace earlier delegates rather than stacking if this is ever
            // called again.
            base.InitWndOnAwake();

            // 列表
            wrapContentHelp.onInitItem = OnInitializeItem;

            // 关闭代，活动界面由切换界面时删除,广播界面隐藏自动处理
            UIEventListener.Get(btnClose).onClick = OnClickBtnClose;

            // 升级按钮
            UIEventListener.Get(btnLevelUp).onClick = OnClickBtnLevelUp;

            // Opens the rename child window; the chosen name returns through
            // OnChangeNameWndCallback.
            UIEventListener.Get(btnChangeName).onClick = OnClickBtnChangeName;

            // 改变精灵状态为携带
            UIEventListener.Get(btnLeadingState).onClick = OnClickBtnChangeStateLeading;

            // 改变精灵状态为休息
            UIEventListener.Get(btnResetState).onClick = OnClickBtnChangeStateReset;

            // 喂养按钮
            UIEventListener.Get(btnFeed).onClick = OnClickBtnFeed;

            // 召唤按钮
            UIEventListener.Get(btnSummon).onClick = OnClickBtnSummon;

            // Dismisses the evolution result view built by ShowEvolveEffect and destroys its
            // controller.
            UIEventListener.Get(btnEvolveOK).onClick = OnClickBtnEvolveOK;

            // The front/next arrows cycle through currSpiritList_Complete with wrap-around. They
            // are visible only in level-up mode.
            UIEventListener.Get(taBtnFront.gameObject).onClick = OnClickBtnFrontSpirit;

            UIEventListener.Get(taBtnNext.gameObject).onClick = OnClickBtnNextSpirit;

            // Opens the evolution chain window for the selected spirit's group.
            UIEventListener.Get(btnShowEvolveChain).onClick = OnClickBtnShowEvolveChain;

            // 侧滑完成回调
            // OnFinished会先执行，再设置的tweenfactor的值，导致原来的逻辑不生效
            advanceTp.SetOnFinished(OnFinishShowAdvanceWnd);

            // Filter, tab and sort buttons. The two sort buttons reorder only
            // currSpiritList_Complete and are hidden while fragments are shown.
            UIEventListener.Get(btn_Filter).onClick = OnClickFilter;
            UIEventListener.Get(btn_Spirit_Complete).onClick = OnClickBtnSpiritComplete;
            UIEventListener.Get(btn_Spirit_Partial).onClick = OnClickBtnSpiritFragment;
            UIEventListener.Get(btn_OrderByStarLevel).onClick = OnClickBtnOrderByStarLevel;
            UIEventListener.Get(btn_OrderByLevel).onClick = OnClickBtnOrderByLevel;
            // Switches to the complete list first and then opens the team preset view.
            UIEventListener.Get(btn_Team).onClick = OnClickBtnTeam;


            // Sends a lock-toggle request. The local m_bLock flag flips only when the success
            // broadcast arrives.
            UIEventListener.Get(btn_Lock).onClick = OnClickBtnLock;

            // 安全区域
            SafeArea.AddComponent(transform.Find("Root/UI_CommonCurrency/Panel_22/Anchor_TL"), ESafeArea.Left);
            // The top-right anchor gets right safe-area padding, with one child path passed as an
            // extra argument.
            SafeArea.AddComponent(transform.Find("Root/UI_CommonCurrency/Panel_22/Anchor_TR"), ESafeArea.Right, new List<string> {"CurrencyRoot/Sprite_TopCurrencyBG"});
            // The bottom anchors and LeftMovePos are padded for the safe area. OpenLevelUpUI later
            // reads the SafeArea width on Anchor_BL to push the list further off screen.
            SafeArea.AddComponent(transform.Find("Root/Panel_21/Anchor_BL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Root/Panel_21/Anchor_BR"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Root/Panel_21/LeftMovePos"), ESafeArea.Left);
        }

        // 注册消息
        public sealed override void RegisterMessage()
        {
            // Every AddListener here has a matching RemoveListener in RemoveMessage with the same
            // name, type and delegate. A new message has to be added in both places, or its
            // handler stays attached after the window is removed.
            base.RegisterMessage();

            // Rename reply: 0 means success, and any other value is shown as a localization key.
            Messenger<uint>.AddListener("OnSpiritChangeNameRes", OnChangeNameRes);
            Messenger.AddListener("OnSpiritChangeCarriedSucceed", OnSpiritChangeCarriedSucceed);
            Messenger<uint>.AddListener("OnSpiritChangeCarriedFail", OnSpiritChangeCarriedFail);
            // Evolution success carries the evolved spirit's SingleID, which ShowEvolveEffect uses
            // to look it up.
            Messenger<string>.AddListener("OnSpiritEvolutionSucceed", OnSpiritEvolutionSucceed);
            Messenger<uint>.AddListener("OnSpiritSummonRes", OnSummonRes);
            Messenger.AddListener("OnSpiritFeedingSucceed", OnFeedingSucceed);

            // Skill cells broadcast a byte skill type. ShowSkillInfoPanel reads 0 as gain, 1 as
            // carry and higher values as combat skills.
            Messenger<byte>.AddListener("ShowSpiritSkillPanel", ShowSkillInfoPanel);
            // A team selection made elsewhere reloads teamPersetSelectedSpiritList for that team
            // number.
            Messenger<uint>.AddListener("Str_SelectTeam", OnSetTeamNumberandInfo);
            Messenger.AddListener("Str_ChangeSpiritLockStateSucced", OnSpiritSetLockStateSucceed);

            Messenger<Item_t_spirit_skill>.AddListener("Str_OnShowBattleSkillInfo", ShowBattleSkillInfoPanel);
            // A skill upgrade reply refreshes only the battle skill cell, and only when its code
            // is 0.
            Messenger<GameMsg_S2C_SpriteSkillUpLevelRes>.AddListener("Str_OnUpgradeSpiritSkillSucceedRes", OnUpgradeSpiritSkillSucceedRes);

            // Summon success rebuilds the fragment list and opens the summon result window.
            Messenger.AddListener("Str_OnSpiritSummonSuccessRes", OnSpiritSummonSuccessRes);
        }

        // 移除消息
        public sealed override void RemoveMessage()
        {
            base.RemoveMessage();

            // Mirrors RegisterMessage one for one.
            Messenger<uint>.RemoveListener("OnSpiritChangeNameRes", OnChangeNameRes);
            Messenger.RemoveListener("OnSpiritChangeCarriedSucceed", OnSpiritChangeCarriedSucceed);
            Messenger<uint>.RemoveListener("OnSpiritChangeCarriedFail", OnSpiritChangeCarriedFail);
            Messenger<string>.RemoveListener("OnSpiritEvolutionSucceed", OnSpiritEvolutionSucceed);
            Messenger<uint>.RemoveListener("OnSpiritSummonRes", OnSummonRes);
            Messenger.RemoveListener("OnSpiritFeedingSucceed", OnFeedingSucceed);

            Messenger<byte>.RemoveListener("ShowSpiritSkillPanel", ShowSkillInfoPanel);
            Messenger<uint>.RemoveListener("Str_SelectTeam", OnSetTeamNumberandInfo);
            Messenger.RemoveListener("Str_ChangeSpiritLockStateSucced", OnSpiritSetLockStateSucceed);

            Messenger<Item_t_spirit_skill>.RemoveListener("Str_OnShowBattleSkillInfo", ShowBattleSkillInfoPanel);
            Messenger<GameMsg_S2C_SpriteSkillUpLevelRes>.RemoveListener("Str_OnUpgradeSpiritSkillSucceedRes", OnUpgradeSpiritSkillSucceedRes);

            Messenger.RemoveListener("Str_OnSpiritSummonSuccessRes", OnSpiritSummonSuccessRes);
        }

        // 窗体打开时调用
        public sealed override void OnShowWnd(UIWndData wndData = null)
        {
            // Base show handling runs first; the red points are then refreshed from ClientSpirit's
            // current data.
            base.OnShowWnd(wndData);

            redPoint_BtnSpirit.SetActive(CSingleton<ClientData.ClientSpirit>.Singleton.IsBtnShowSpiritRedPoint());

            redPoint_BtnSpiritFragment.SetActive(CSingleton<ClientData.ClientSpirit>.Singleton.IsBtnShowSpiritClipRedPoint());

            // Team info is requested only while ClientSpirit reports it is not initialised.
            // OnSetTeamNumberandInfo runs right after this either way, and if team 1 is not yet in
            // MapTeams it broadcasts an empty selection.
            if (!CSingleton<ClientSpirit>.Singleton.IsInitSpiritTrainerInfo)
            {
                CSingleton<ClientSpirit>.Singleton.SendGetRoleSpriteTeamInfo();
            }

            // 初始化队伍号为1，并更新数据显示
            OnSetTeamNumberandInfo(1);

            // Main background for the spirit bag.
            txBG.SetMainTexture("UI_BG/", "BG_SpiritBag");

            // All three tweens are stopped and reset so each opening replays from a known state.
            // advanceTp snaps to its from position with tweenFactor 0, which is the closed state
            // that ShowSelectedSpirit checks against.
            leftTp.enabled = false;
            rightTp.enabled = false;
            advanceTp.enabled = false;
            advanceTp.tweenFactor = 0;
            advanceTp.value = advanceTp.from;

            // The list slides in from its from position. originLeftTpFrom saves that position
            // before OpenLevelUpUI edits from.x, so repeated opens do not add the safe-area offset
            // again and again.
            leftTp.tweenFactor = 0;
            leftTp.PlayForward();
            originLeftTpFrom = leftTp.from;

            // The info panel slides in from x = 700 to its local origin.
            rightTp.from = new Vector3(700, 0, 0);
            rightTp.to = Vector3.zero;
            rightTp.tweenFactor = 0;
            rightTp.PlayForward();

            // The evolution view starts hidden; ShowEvolveEffect turns it on.
            evolveRoot.SetActive(false);

            // The prev/next arrows belong to level-up mode only.
            taBtnFront.gameObject.SetActive(false);
            taBtnNext.gameObject.SetActive(false);

            // The skill detail popup starts closed; ShowSkillInfoPanel opens it.
            tpSkillInfo.gameObject.SetActive(false);

            // 初始化列表的行预制体
            if (!wrapContentHelp.WasInitPrefab)
            {
                // Guarded by WasInitPrefab, so rows are prepared and collected only on the first
                // show of this window instance. Prepared objects without a
                // UI_Cell_SpiritCultivateRow component are not added to m_ListSpiritRow.
                List<GameObject> retList = wrapContentHelp.PrepareCell(prefabSpiritRow);
                for (var i = 0; i < retList.Count; ++i)
                {
                    UI_Cell_SpiritCultivateRow spiritCell = retList[i].GetComponent<UI_Cell_SpiritCultivateRow>();
                    if (spiritCell != null)
                    {
                        m_ListSpiritRow.Add(spiritCell);
                    }
                }
            }

            // 初始化默认选中状态为null
            selectedSpirit = null;

            // Copies and sorts the owned list, then sets selectedSpirit to its first entry, or to
            // null when the player owns none.
            ShowSpiritCell(true);

            // With nothing selected the info panel is hidden. Otherwise it is filled and the
            // detail red point is checked for that spirit.
            if (selectedSpirit == null)
            {
                spiritInfoRoot.SetActive(false);
            }
            else
            {
                ShowSelectedSpirit();

                redPoint_TagSpiritDetail.SetActive(CSingleton<ClientSpirit>.Singleton.IsTagSpiritDetailRedPointShow(selectedSpirit));
            }

            // Textures for the evolution result view are loaded on show so they are ready before
            // any evolution broadcast.
            bg_Evolve_Success.SetMainTexture("UI_BG/", "BG_SpiritOrdealReward");

            bg_Evolve_SpiritName.SetMainTexture("SpiritImage/", "BG_SpiritName");

            title_Evolve_Success.SetMainTexture("Activity/TextureBg/", "title_SpiritEvolve", true, true);
        }

        /// <summary>
        /// Fills the info panel for selectedSpirit, which must be non-null. It sets name, stars,
        /// buttons and skills, then swaps the preview model, with the wait mask shown during the
        /// work. OnCellClickUI and OnShowWnd call it; ShowSelectedSpiritInfo is the frame-by-frame
        /// version used after evolution.
        /// </summary>
        private void ShowSelectedSpirit()
        {
            // 需要等模型初化完以后，再显示，不然会漏镜头
            UIMessageMgr.ShowMsgWait(true);
            // Sets the name label's colour from the spirit's quality; the text itself is set
            // further down.
            SpiritCommonDef.SetSpiritNameColor(lbl_Name, selectedSpirit.Quality);
            lbl_Level.text = "Lv." + selectedSpirit.CurrentLevel.ToString();

            // Sprites below the configured star count turn white and the rest black. With 5
            // sprites and f_SpiritStar 3, indices 0–2 are white and 3–4 black.
            for (var i = 0; i < sp_Star.Length; ++i)
            {
                if (i < (int) selectedSpirit.Config.f_SpiritStar)
                {
                    sp_Star[i].color = Color.white;
                }
                else
                {
                    sp_Star[i].color = Color.black;
                }
            }

            // lbl_Level was already written above. This call rewrites it only when the level
            // differs from the cached tempLevel.
            UpdateSpiritLevelAndExp(selectedSpirit.CurrentLevel, selectedSpirit.Config.f_SpiritLevel,
                selectedSpirit.CurrentExp);

            string spiritName = "";
            // Fragment entry: its name comes from the chip item's config, and rename, carry, rest,
            // level-up, lock and feed are hidden while summon is shown.
            if (selectedSpirit.CurrentState == eSpiritState.Unowned)
            {
                spiritName = Config_t_item.Singleton.GetConfig(selectedSpirit.Config.f_SpiritChipID).f_Name;

                btnChangeName.SetActive(false);
                btnResetState.transform.parent.gameObject.SetActive(false);
                btnLeadingState.transform.parent.gameObject.SetActive(false);
                btnLevelUp.transform.parent.gameObject.SetActive(false);
                btn_Lock.SetActive(false);
                btnSummon.transform.parent.gameObject.SetActive(true);
                SpiritFeedRoot.SetActive(false);
            }
                // 已解锁
            else
            {
                // Owned spirit: satiety shows as current over the global limit, e.g. 40 and 100
                // give "40/100".
                SpiritFeedRoot.SetActive(true);
                lbl_SatiationLimit.text = string.Format("{0}/{1}", selectedSpirit.CurrentSatiety,
                    CSingleton<ClientSpirit>.Singleton.SatietyUpperLimit);
                spiritName = selectedSpirit.SpiritName;

                btn_Lock.SetActive(true);
                // Sets the lock icon and text to match m_bLock.
                UpdateBtnLockState(selectedSpirit);

                btnChangeName.SetActive(true);
                btnSummon.transform.parent.gameObject.SetActive(false);

                // tweenFactor 1 means the advance panel has finished sliding in, so level-up mode
                // is open and the level-up button stays hidden. Otherwise the advance window is
                // hidden.
                if (advanceTp.tweenFactor == 1)
                {
                    btnLevelUp.transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    btnLevelUp.transform.parent.gameObject.SetActive(true);
                    advanceWnd.OnHide();
                }

                // Only Rest and Leading switch the carry/rest buttons; any other owned state
                // leaves them as they were.
                if (selectedSpirit.CurrentState == eSpiritState.Rest)
                {
                    btnResetState.transform.parent.gameObject.SetActive(false);
                    btnLeadingState.transform.parent.gameObject.SetActive(true);
                }
                else if (selectedSpirit.CurrentState == eSpiritState.Leading)
                {
                    btnResetState.transform.parent.gameObject.SetActive(true);
                    btnLeadingState.transform.parent.gameObject.SetActive(false);
                }
            }

            lbl_Name.text = spiritName;

            // Cells 0 and 1 show the gain and carry skills at the spirit's current level.
            cellSkills[0].Show(this.selectedSpirit.Config.f_GainSkill, this.selectedSpirit.CurrentLevel, this);
            cellSkills[1].Show(this.selectedSpirit.Config.f_PortabilitySkills, this.selectedSpirit.CurrentLevel, this);

            // curType starts at None and is incremented before use, so cellSkills[2] gets None+1,
            // cellSkills[3] gets None+2 and so on. Cells whose skill the spirit does not fully
            // have are hidden.
            eSpiritSkillType curType = eSpiritSkillType.None;

            // 实际是从第三个技能开始配置的
            for (int i = 2; i < this.cellSkills.Length; ++i)
            {
                curType += 1;
                if (this.selectedSpirit.WhetherHasFullSkill(curType))
                {
                    this.cellSkills[i].Show((byte) curType, 0, this);
                }
                else
                {
                    this.cellSkills[i].cachedGameObject.SetActive(false);
                }
            }

            // The battle skill cell reads the spirit's BattleSkill directly.
            this.cellbattleSkill.Show(this.selectedSpirit.BattleSkill);

            // The scroll panel offset is reset before Reposition, so the grid lays out from its
            // origin after cells were shown or hidden.
            CommonFunc.ResetUIPanelPos(skillPanelGrid.gameObject.GetComponentInParent<UIPanel>());
            this.skillPanelGrid.Reposition();

            // The previous preview model is destroyed by its number before a new one is created,
            // so infoTextureCtrl only ever points at one UI spirit.
            if (this.infoTextureCtrl.TargetSpirit != null)
            {
                Common.AppInterface.GUIModule.DestroyUISpirit(this.infoTextureCtrl.TargetSpirit.number);
                this.infoTextureCtrl.TargetSpirit = null;
            }

            // The callback stores the model and moves its camera: y and z come from config divided
            // by 100 and x is kept. E.g. f_ShowYPot 150 and f_ShowZPot -300 give y 1.5 and z -3.
            Common.AppInterface.GUIModule.CreateUISpirit(selectedSpirit.ConfigID, (sp) =>
            {
                this.infoTextureCtrl.TargetSpirit = sp;

                sp.camera.transform.localPosition = new Vector3(sp.camera.transform.localPosition.x,
                    selectedSpirit.Config.f_ShowYPot/100.0f, selectedSpirit.Config.f_ShowZPot/100.0f);
            });
            // The panel is shown and the wait mask cleared as soon as CreateUISpirit returns, not
            // inside its callback.
            spiritInfoRoot.SetActive(true);
            UIMessageMgr.ShowMsgWait(false);
            // If the advance window is open, it is re-shown for the newly selected spirit.
            if (advanceWnd.WasShow)
            {
                advanceWnd.OnShow(selectedSpirit.SingleID);
            }
        }

        /// <summary>
        /// Coroutine version of ShowSelectedSpirit, run after evolution. It stops at once when
        /// nothing is selected. Unlike the synchronous method it leaves the lock button, feed root
        /// and satiety alone, waits a frame before swapping the model, waits for the load callback,
        /// and does not set the camera offset.
        /// </summary>
        private IEnumerator ShowSelectedSpiritInfo()
        {
            if (selectedSpirit == null)
            {
                yield break;
            }

            SpiritCommonDef.SetSpiritNameColor(lbl_Name, selectedSpirit.Quality);
            lbl_Level.text = "Lv." + selectedSpirit.CurrentLevel.ToString();

            for (var i = 0; i < sp_Star.Length; ++i)
            {
                if (i < (int) selectedSpirit.Config.f_SpiritStar)
                {
                    sp_Star[i].color = Color.white;
                }
                else
                {
                    sp_Star[i].color = Color.black;
                }
            }

            UpdateSpiritLevelAndExp(selectedSpirit.CurrentLevel, selectedSpirit.Config.f_SpiritLevel,
                selectedSpirit.CurrentExp);

            string spiritName = "";
            if (selectedSpirit.CurrentState == eSpiritState.Unowned)
            {
                spiritName = Config_t_item.Singleton.GetConfig(selectedSpirit.Config.f_SpiritChipID).f_Name;

                btnChangeName.SetActive(false);
                btnResetState.transform.parent.gameObject.SetActive(false);
                btnLeadingState.transform.parent.gameObject.SetActive(false);
                btnLevelUp.transform.parent.gameObject.SetActive(false);
                btnSummon.transform.parent.gameObject.SetActive(true);
            }
                // 已解锁
            else
            {
                spiritName = selectedSpirit.SpiritName;

                btnChangeName.SetActive(true);
                btnSummon.transform.parent.gameObject.SetActive(false);

                if (advanceTp.tweenFactor == 1)
                {
                    btnLevelUp.transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    btnLevelUp.transform.parent.gameObject.SetActive(true);
                    advanceWnd.OnHide();
                }

                if (selectedSpirit.CurrentState == eSpiritState.Rest)
                {
                    btnResetState.transform.parent.gameObject.SetActive(false);
                    btnLeadingState.transform.parent.gameObject.SetActive(true);
                }
                else if (selectedSpirit.CurrentState == eSpiritState.Leading)
                {
                    btnResetState.transform.parent.gameObject.SetActive(true);
                    btnLeadingState.transform.parent.gameObject.SetActive(false);
                }
            }

            lbl_Name.text = spiritName;

            cellSkills[0].Show(this.selectedSpirit.Config.f_GainSkill, this.selectedSpirit.CurrentLevel, this);
            cellSkills[1].Show(this.selectedSpirit.Config.f_PortabilitySkills, this.selectedSpirit.CurrentLevel, this);

            eSpiritSkillType curType = eSpiritSkillType.None;

            // 实际是从第三个技能开始配置的
            for (int i = 2; i < this.cellSkills.Length; ++i)
            {
                curType += 1;
                if (this.selectedSpirit.WhetherHasFullSkill(curType))
                {
                    this.cellSkills[i].Show((byte) curType, 0, this);
                }
                else
                {
                    this.cellSkills[i].cachedGameObject.SetActive(false);
                }
            }

            this.cellbattleSkill.Show(this.selectedSpirit.BattleSkill);

            CommonFunc.ResetUIPanelPos(skillPanelGrid.gameObject.GetComponentInParent<UIPanel>());
            this.skillPanelGrid.Reposition();

            // One frame is yielded before the old model is destroyed, and another after, before
            // the new one is created.
            yield return null;

            if (this.infoTextureCtrl.TargetSpirit != null)
            {
                Common.AppInterface.GUIModule.DestroyUISpirit(this.infoTextureCtrl.TargetSpirit.number);
                this.infoTextureCtrl.TargetSpirit = null;

                yield return null;
            }

            // isLoad is polled every frame; if the load callback never fires, the coroutine keeps
            // waiting and the panel is not shown.
            bool isLoad = false;
            Common.AppInterface.GUIModule.CreateUISpirit(selectedSpirit.ConfigID, (sp) =>
            {
                this.infoTextureCtrl.TargetSpirit = sp;
                isLoad = true;
            });

            while (!isLoad)
            {
                yield return null;
            }

            spiritInfoRoot.SetActive(true);
            // Clears the wait mask and, when the advance window is open, refreshes it for the
            // evolved spirit.
            UIMessageMgr.ShowMsgWait(false);
            if (advanceWnd.WasShow)
            {
                advanceWnd.OnShow(selectedSpirit.SingleID);
            }
        }

        /// <summary>
        /// Works only when level differs from tempLevel, the last level it handled. It then reads
        /// that level's config row and writes lbl_Level. The per-type branches turn config values
        /// into rates by dividing by 10000, e.g. f_SkillCoin 2500 gives 0.25. selectedSpirit must
        /// be non-null whenever the level changes.
        /// </summary>
        public void UpdateSpiritLevelAndExp(uint level, uint maxLevel, uint exp)
        {
            var item_t_spirit_level = Config_t_spirit_level.Singleton.GetConfig(level);
            // tempLevel is not reset per spirit, so selecting a different spirit of the same level
            // skips this block; the caller has already written the label by then.
            if (tempLevel != level)
            {
                tempLevel = level;
                if (selectedSpirit.TakeSkillType == eSpiritTakeSkillType.Gold)
                {
                    float rate = item_t_spirit_level.f_SkillCoin/10000f;
                    uint max = item_t_spirit_level.f_CoinNum;
                }
                else if (selectedSpirit.TakeSkillType == eSpiritTakeSkillType.Exp)
                {
                    float rate = item_t_spirit_level.f_SkillExp/10000f;
                    uint max = item_t_spirit_level.f_ExpNum;
                }
                else if (selectedSpirit.TakeSkillType == eSpiritTakeSkillType.PowerPoint)
                {
                    float rate = item_t_spirit_level.f_SkillPower/10000f;
                    uint max = item_t_spirit_level.f_PowerNum;
                }
                else if (selectedSpirit.TakeSkillType == eSpiritTakeSkillType.Gift)
                {
                    float rate = item_t_spirit_level.f_SkillPresent/10000f;
                    var cinfo = item_t_spirit_level.PresendItem;
                }

                lbl_Level.text = "Lv." + level.ToString();
            }
        }

        // 加载某些资源
        private IEnumerator OnShowWndAsync()
        {
            yield return null;
        }

        // 设置精灵成员
        private void ShowSpiritCell(bool isNeedRecreateSpiritList = false)
        {
            // With true, it copies and sorts the server's owned list and resets selection to its
            // top entry. With false, it only refreshes the scroll list from the current list.
            // Either way the wrap helper is sized to currSpiritList_Complete and the empty hint is
            // updated.
            if (isNeedRecreateSpiritList)
            {
                var allOwnedSpiritDataListInServer = CSingleton<ClientData.ClientSpirit>.Singleton.GetAllOwnedSpiritList();
                currSpiritList_Complete.Clear();

                // The list is refilled entry by entry so the field keeps a list of its own rather
                // than the one returned by GetAllOwnedSpiritList.
                for (int i = 0; i < allOwnedSpiritDataListInServer.Count; i++)
                {
                    currSpiritList_Complete.Add(allOwnedSpiritDataListInServer[i]);
                }

                // Order: higher Quality first; then broken-through spirits, because the key
                // m_bBreak == false is false for them and false sorts before true; then higher
                // StarLevel, higher CurrentLevel, and lower ConfigID. E.g. at equal quality, a
                // broken star-2 spirit comes before an unbroken star-5 one.
                currSpiritList_Complete =
                    currSpiritList_Complete.OrderByDescending(s => s.Quality)
                        .ThenBy(s => s.m_bBreak == false)
                        .ThenByDescending(s => s.StarLevel)
                        .ThenByDescending(s => s.CurrentLevel)
                        .ThenBy(s => s.ConfigID)
                        .ToList();
                
                if (currSpiritList_Complete.Count > 0)
                {
                    selectedSpirit = currSpiritList_Complete[0];
                }else
                {
                    selectedSpirit = null;
                }
            }

            // Sets the row count and resets the panel and rows; the rows read the list through
            // onInitItem.
            wrapContentHelp.SetItemRange(currSpiritList_Complete.Count);
            wrapContentHelp.ResetPanelAndClildPos();

            // Shows the "no spirits" hint when the complete list is empty.
            SetEmptyHint(currSpiritList_Complete.Count, eSpiritItemStyle.Complete);
        }

        /// <summary>
        /// Called by the wrap helper when a recycled row is bound. wrapIndex picks the row
        /// component, which gets the min/max index range, the complete list and this window.
        /// </summary>
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            m_ListSpiritRow[wrapIndex].InitData(minIndex, maxIndex, currSpiritList_Complete, this);
        }

        /// <summary>
        /// Same binding for the fragment list. ShowSpiritClipCell and the fragment filter install
        /// it as onInitItem.
        /// </summary>
        private void OnInitializeItem_Fragment(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            m_ListSpiritRow[wrapIndex].InitData(minIndex, maxIndex, currSpiritList_Fragment, this);
        }

        /// <summary>
        /// Shared selection entry point used by rows, the arrows, the filters and evolution. A null
        /// spirit is ignored and leaves the current panel as it is. Otherwise the panel is
        /// refilled, every row updates its highlight, and the detail red point is recomputed.
        /// </summary>
        public void OnCellClickUI(ClientSpiritData clickSpirit)
        {
            if (clickSpirit == null)
            {
                return;
            }

            selectedSpirit = clickSpirit;
            ShowSelectedSpirit();

            for (int i = 0, count = m_ListSpiritRow.Count; i < count; i++)
            {
                m_ListSpiritRow[i].UpdateSelected(selectedSpirit);
            }

            redPoint_TagSpiritDetail.SetActive(CSingleton<ClientSpirit>.Singleton.IsTagSpiritDetailRedPointShow(clickSpirit));
        }

        // 关闭按钮
        private void OnClickBtnClose(GameObject go)
        {
            // In the spirit city guide room, closing leaves the room and re-enters SpiritCity with
            // that scene's config and the current gather points, instead of hiding the window.
            if (Common.AppInterface.RoomModule.GetRoom() is SpiritCityGuideRoom)
            {
                var item             = Config_t_scene.Singleton.GetSceneByType(SceneType.Spirit);
                var roomParamExtend = new RoomParamExtend();
                roomParamExtend.extendType = ERoomParamExtend.Guide;
                // The Dictionary copy constructor snapshots the gather points, so later changes to
                // MapGatherPoints do not reach the room parameters.
                roomParamExtend.extend = new Dictionary<ushort, SpriteGatherRefreshInfo>(CSingleton<ClientSpirit>.Singleton.MapGatherPoints);
                RoomParam roomParam = new RoomParam
                {
                    m_StageName = item.f_Resources, m_StageID = item.f_SceneID, extend = roomParamExtend
                };

                Common.AppInterface.RoomModule.QuitRoom();
                Common.AppInterface.RoomModule.EnterRoom(eRoomModel.SpiritCity, roomParam);
                return;
            }
            // In level-up mode the first close click only collapses that mode; a second click
            // closes the window.
            if (isOpenLevelUpUI)
            {
                CloseLevelUpUI();
                return;
            }

            // After hiding, the previous window is reopened or reactivated. For ui_world nothing
            // more is done, and any other previous window is left alone.
            UIManager.HideUIWnd(m_UIID);

            if (PreUIID == UIFlag.ui_spirit)
            {
                UIManager.ShowUISync(UIFlag.ui_spirit);
            }
            else if (PreUIID == UIFlag.ui_world)
            {
            }
            else if (PreUIID == UIFlag.ui_task)
            {
                UIManager.ShowUISync(UIFlag.ui_task);
            }
            else if (PreUIID == UIFlag.ui_dance_regiment)
            {
                UIManager.GetUIWnd(UIFlag.ui_dance_regiment).CachedGameObject.SetActive(true);
            }
        }

        // 升级按钮
        private void OnClickBtnLevelUp(GameObject go)
        {
            // Enters level-up mode for selectedSpirit, which must be non-null. The bottom skill
            // panel is hidden, the prev/next arrows fade in from the start, the advance window is
            // filled, and the panels then slide.
            root_BottomSkillPanel.SetActive(false);
            taBtnFront.gameObject.SetActive(true);
            taBtnNext.gameObject.SetActive(true);

            taBtnFront.ResetToBeginning();
            taBtnFront.PlayForward();

            taBtnNext.ResetToBeginning();
            taBtnNext.PlayForward();

            advanceWnd.OnShow(selectedSpirit.SingleID);
            OpenLevelUpUI();
        }

        /// <summary>
        /// advanceTp's finish callback, run after both forward and reverse plays. tweenFactor 1
        /// means it ended open, so the level-up button stays hidden; otherwise the advance window
        /// is hidden. It also clears the input mask set by OpenLevelUpUI and CloseLevelUpUI.
        /// </summary>
        private void OnFinishShowAdvanceWnd()
        {
            if (advanceTp.tweenFactor == 1)
            {
                btnLevelUp.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                btnLevelUp.transform.parent.gameObject.SetActive(true);
                advanceWnd.OnHide();
            }

            UIMessageMgr.ShowMsgEmptyMask(false);
        }

        /// <summary>
        /// The empty mask blocks input during the slide; OnFinishShowAdvanceWnd removes it when
        /// advanceTp finishes.
        /// </summary>
        private void OpenLevelUpUI()
        {
            UIMessageMgr.ShowMsgEmptyMask(true);

            // leftTp plays in reverse from its end, so the list slides out. Its from.x is shifted
            // left by the safe-area width, e.g. an original -400 with a 44 inset gives -444, so
            // the list clears the inset as well.
            leftTp.tweenFactor = 1;
            Transform leftMove = transform.Find("Root/Panel_21/Anchor_BL");
            if (leftMove != null && leftMove.GetComponent<SafeArea>() != null)
            {
                leftTp.from.x = originLeftTpFrom.x - leftMove.GetComponent<SafeArea>().w;
            }

            leftTp.PlayReverse();

            // rightTp restarts from wherever it is now and heads for leftMoveTrans's x, converted
            // by rightTp's transform. An interrupted tween therefore does not jump.
            rightTp.tweenFactor = 0;
            rightTp.from = rightTp.value;

            Vector3 rightMovePos = rightTp.cachedTransform.InverseTransformPoint(leftMoveTrans.position);
            rightTp.to = new Vector3(rightMovePos.x, 0, 0);
            rightTp.PlayForward();

            // The advance panel slides in from closed; its finish callback then settles the
            // buttons.
            advanceTp.tweenFactor = 0;
            advanceTp.PlayForward();

            isOpenLevelUpUI = true;

            // 隐藏培养界面的底板，显示进阶按钮 
            sprite_MainFunctionBtnBg.SetActive(false);
            // The evolve-chain button moves to the level-up layout position, and the bottom plate
            // is hidden.
            btnShowEvolveChain.transform.localPosition = newPosition;

            // 隐藏界面的培养、进阶、携带按钮
            btn_Lock.SetActive(false);
            // Here btnLevelUp itself is hidden, not its parent as in ShowSelectedSpirit.
            root_BtnCarry.SetActive(false);
            btnLevelUp.SetActive(false);
            root_BtnArrow.SetActive(true);
        }

        /// <summary>
        /// Reverses OpenLevelUpUI: the list and info panel slide back to origin, the advance panel
        /// plays in reverse from open, and the cultivate layout and buttons are restored.
        /// </summary>
        private void CloseLevelUpUI()
        {
            UIMessageMgr.ShowMsgEmptyMask(true);

            leftTp.tweenFactor = 0;
            leftTp.PlayForward();

            rightTp.tweenFactor = 0;
            rightTp.from = rightTp.value;
            rightTp.to = Vector3.zero;
            rightTp.PlayForward();

            advanceTp.tweenFactor = 1;
            advanceTp.PlayReverse();

            isOpenLevelUpUI = false;

            // 显示培养界面的底板，隐藏进阶按钮  
            sprite_MainFunctionBtnBg.SetActive(true);
            btnShowEvolveChain.transform.localPosition = originalPosition;

            // 显示界面的培养、进阶、携带按钮
            btn_Lock.SetActive(true);
            // The lock button is shown and then matched to the selection; with nothing selected,
            // UpdateBtnLockState hides it again.
            UpdateBtnLockState(selectedSpirit);
            root_BtnCarry.SetActive(true);
            btnLevelUp.SetActive(true);
            root_BtnArrow.SetActive(false);
            root_BottomSkillPanel.SetActive(true);

            // Tells listeners that level-up mode has closed; the prev/next arrows send the same
            // message when they switch spirit.
            Messenger.Broadcast("Str_OnCloseSpiritLevelUpWnd");
        }

        // 修改名字的Btn
        private void OnClickBtnChangeName(GameObject go)
        {
            // Opens the rename window with selectedSpirit as its data and this window as its
            // return target.
            UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_change_name, UIFlag.ui_spirit_cultivate, false,
                selectedSpirit);
        }

        /// <summary>
        /// Called with the name chosen in the rename window. While ChangeNameLeftSeconds is nonzero
        /// it only shows the remaining seconds. Otherwise it shows the wait mask, which
        /// OnChangeNameRes clears, and sends the request for selectedSpirit.
        /// </summary>
        public void OnChangeNameWndCallback(string returnName)
        {
            // 修改精灵名字
            if (CSingleton<ClientSpirit>.Singleton.ChangeNameLeftSeconds != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(
                    string.Format(Localization.Get("亲爱的主人，人家很喜欢这个名字，再多保留一会吧！\n还有{0}秒可修改昵称哦！"),
                        CSingleton<ClientSpirit>.Singleton.ChangeNameLeftSeconds));
                return;
            }
            UIMessageMgr.ShowMsgWait(true);
            // 发送消息，请求修改精灵名字
            CSingleton<ClientSpirit>.Singleton.SendMsgChangeName(selectedSpirit.SingleID, returnName);
        }

        // 精灵改名的消息反馈
        private void OnChangeNameRes(uint resType)
        {
            // Code 0 is success: the label and every row read SpiritName, which is expected to be
            // updated by then. Any other code is shown as a localization key.
            UIMessageMgr.ShowMsgWait(false);
            if (resType == 0)
            {
                lbl_Name.text = selectedSpirit.SpiritName;

                for (int i = 0, count = m_ListSpiritRow.Count; i < count; i++)
                {
                    m_ListSpiritRow[i].ChangeName(selectedSpirit.SingleID);
                }
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(resType.ToString()));
            }
        }

        // 设置携带
        private void OnClickBtnChangeStateLeading(GameObject go)
        {
            // The carried spirit cannot be changed while the current leading spirit is using a
            // skill; the same check guards rest.
            if (CSingleton<ClientSpirit>.Singleton.LeadingSpirit != null && CSingleton<ClientSpirit>.Singleton.LeadingSpirit.isUseSkill)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("当前携带精灵使用技能中，不能改变携带精灵，请先解除！"));
                return;
            }
            UIMessageMgr.ShowMsgWait(true);
            // Asks to carry the selected spirit. The reply arrives as OnSpiritChangeCarriedSucceed
            // or OnSpiritChangeCarriedFail.
            CSingleton<ClientSpirit>.Singleton.SendMsgChangeCarried(selectedSpirit.SingleID);
        }

        // 精灵休息
        private void OnClickBtnChangeStateReset(GameObject go)
        {
            if (CSingleton<ClientSpirit>.Singleton.LeadingSpirit != null && CSingleton<ClientSpirit>.Singleton.LeadingSpirit.isUseSkill)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("当前携带精灵使用技能中，不能改变携带精灵，请先解除！"));
                return;
            }
            UIMessageMgr.ShowMsgWait(true);
            // An empty ID requests that no spirit be carried; the same success and fail messages
            // answer it.
            CSingleton<ClientSpirit>.Singleton.SendMsgChangeCarried(string.Empty);
        }

        // 改变携带成功
        private void OnSpiritChangeCarriedSucceed()
        {
            // The buttons follow selectedSpirit's CurrentState as it is when the reply arrives,
            // and every row refreshes its state marker.
            UIMessageMgr.ShowMsgWait(false);
            if (selectedSpirit != null)
            {
                if (selectedSpirit.CurrentState == eSpiritState.Rest)
                {
                    btnResetState.transform.parent.gameObject.SetActive(false);
                    btnLeadingState.transform.parent.gameObject.SetActive(true);
                }
                else if (selectedSpirit.CurrentState == eSpiritState.Leading)
                {
                    btnResetState.transform.parent.gameObject.SetActive(true);
                    btnLeadingState.transform.parent.gameObject.SetActive(false);
                }
            }

            // 更新界面
            for (int i = 0, count = m_ListSpiritRow.Count; i < count; i++)
            {
                m_ListSpiritRow[i].UpdateSpiritState();
            }
        }

        // 改变携带失败
        private void OnSpiritChangeCarriedFail(uint resType)
        {
            // Clears the wait mask and shows the failure code as a localization key.
            UIMessageMgr.ShowMsgWait(false);
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(resType.ToString()));
        }

        /// <summary>
        /// Recomputes the level display from the selected spirit's current values.
        /// </summary>
        private void OnSpiritLevelUpSucceed()
        {
            UpdateSpiritLevelAndExp(selectedSpirit.CurrentLevel, selectedSpirit.Config.f_SpiritLevel,
                selectedSpirit.CurrentExp);
        }

        // 进化成功
        private void OnSpiritEvolutionSucceed(string singleID)
        {
            // The effect coroutine runs on the shared UICoroutine host rather than on this
            // component.
            UICoroutine.uiCoroutine.StartCoroutine(ShowEvolveEffect(singleID));
        }

        // 喂养
        private void OnClickBtnFeed(GameObject go)
        {
            // isFold reflects whether the level-up button is active, which is false in level-up
            // mode; the feed window gets the selected spirit's ID.
            UI_SpiritFeedWnd.SpiritFeedingExData data = new UI_SpiritFeedWnd.SpiritFeedingExData();
            data.isFold = btnLevelUp.activeSelf;
            data.spiritStrID = selectedSpirit.SingleID;
            UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_feed, this.UIID, false, data);
        }

        // 召唤
        private void OnClickBtnSummon(GameObject go)
        {
            // A fragment without enough chips only shows a tip; no request is sent.
            if (!this.selectedSpirit.CanConsume)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您当前持有的碎片不足，无法召唤精灵哦"));
                return;
            }

            UIMessageMgr.ShowMsgWait(true);
            CSingleton<ClientSpirit>.Singleton.SendMsgSummon(selectedSpirit.ConfigID);
            // Remembered so OnSpiritSummonSuccessRes knows which spirit to present; it is cleared
            // on failure or after the success handling.
            spiritSummonID = selectedSpirit.ConfigID;
        }

        /// <summary>
        /// A nonzero code clears the pending summon ID and shows the error. On zero the ID is kept
        /// for the separate success broadcast.
        /// </summary>
        private void OnSummonRes(uint resType)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (resType != 0)
            {
                spiritSummonID = 0;
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(resType.ToString()));
            }
        }

        /// <summary>
        /// Config ID of a pending summon; 0 means none is pending.
        /// </summary>
        private uint spiritSummonID;

        /// <summary>
        /// Rewrites the satiety label for selectedSpirit after a feed, in the same "current/limit"
        /// form.
        /// </summary>
        private void OnFeedingSucceed()
        {
            lbl_SatiationLimit.text = string.Format("{0}/{1}", selectedSpirit.CurrentSatiety,
                CSingleton<ClientSpirit>.Singleton.SatietyUpperLimit);
        }

        /// <summary>
        /// Plays the evolution sequence. It loads the controller from a local bundle and waits for
        /// its Init callback, then parks it far from the scene so txEvolve shows its camera's
        /// target texture. It then hides the main root, rebuilds the list, reselects the evolved
        /// spirit, awaits Show, and finally reveals the OK button.
        /// </summary>
        private IEnumerator ShowEvolveEffect(string singleID)
        {
            // The spirit is looked up before the list is rebuilt and its configured name goes on
            // the result label.
            ClientSpiritData fromSpirit = CSingleton<ClientSpirit>.Singleton.GetOwnedSpiritData(singleID);

            lbl_SpiritName.text = fromSpirit.Config.f_SpiritName;

            GameObject effect =
                Instantiate(
                    CSingleton<LoadLocalBundle>.Singleton.LoadBundle<GameObject>("spiritevolutionctrl.u",
                        "SpiritEvolutionCtrl"));

            bool isLoadCtrl = false;

            evolveCtrl = effect.GetComponent<SpiritEvolutionController>();
            // The bundle is unloaded once the instance exists; Init gets the previous star stage's
            // ID and the current config ID.
            CSingleton<LoadLocalBundle>.Singleton.UnLoad("spiritevolutionctrl.u");
            evolveCtrl.Init(fromSpirit.Config.frontStarID, fromSpirit.ConfigID, () => { isLoadCtrl = true; });

            while (!isLoadCtrl)
            {
                yield return null;
            }

            // Moved to (1000, 1000, 0) so it stays out of view; only its render texture is
            // displayed.
            evolveCtrl.transform.position = new Vector3(1000, 1000, 0);

            root.SetActive(false);
            root_EvolveInfo.SetActive(false);
            evolveRoot.SetActive(true);
            btnEvolveOK.SetActive(false);
            this.txEvolve.mainTexture = evolveCtrl.ca.targetTexture;

            // Rebuilding selects the list's top entry; the next line overrides that with the
            // evolved spirit.
            ShowSpiritCell(true);

            selectedSpirit = CSingleton<ClientSpirit>.Singleton.GetOwnedSpiritData(singleID);

            // The info refresh runs in parallel on the UICoroutine host while this coroutine waits
            // for the effect.
            UICoroutine.uiCoroutine.StartCoroutine(ShowSelectedSpiritInfo());
            advanceWnd.OnShow(singleID);
            // Started on this component, so unlike the outer coroutine it stops if this window's
            // GameObject is deactivated.
            yield return StartCoroutine(evolveCtrl.Show());

            root_EvolveInfo.SetActive(true);
            btnEvolveOK.SetActive(true);

            // Selecting again highlights the spirit's row. That path turns the lock button on, so
            // it is hidden again afterwards.
            OnCellClickUI(selectedSpirit);
            btn_Lock.SetActive(false);
        }

        // 关闭精灵进化界面
        private void OnClickBtnEvolveOK(GameObject go)
        {
            // Restores the main root and destroys the controller. evolveCtrl must still be set,
            // which holds only after ShowEvolveEffect has run.
            root.SetActive(true);
            this.txEvolve.mainTexture = null;
            root_EvolveInfo.SetActive(false);
            evolveRoot.SetActive(false);
            evolveCtrl.Hide();
            Destroy(evolveCtrl.gameObject);
            evolveCtrl = null;

            // When the evolved spirit has broken through and breakup info is pending, the breakup
            // window opens once and the info is cleared so it does not open again.
            if (selectedSpirit.m_bBreak && CSingleton<ClientSpirit>.Singleton.spiritBreakupInfo != null)
            {
                UI_TrainerBreakUp.Create(CSingleton<ClientSpirit>.Singleton.spiritBreakupInfo);
                CSingleton<ClientSpirit>.Singleton.spiritBreakupInfo = null;
            }
        }

        /// <summary>
        /// Opens the breakup window when info is pending and clears it, without checking m_bBreak.
        /// </summary>
        private void ShowSpiritBreakSuccessWnd()
        {
            if (CSingleton<ClientSpirit>.Singleton.spiritBreakupInfo != null)
            {
                UI_TrainerBreakUp.Create(CSingleton<ClientSpirit>.Singleton.spiritBreakupInfo);
                CSingleton<ClientSpirit>.Singleton.spiritBreakupInfo = null;
            }
        }

        /// <summary>
        /// Set by ShowEvolveEffect. OnClickBtnEvolveOK destroys it and sets it to null, and
        /// OnHideWnd destroys it if it is still set.
        /// </summary>
        private SpiritEvolutionController evolveCtrl = null;

        // 点击底部左切换按钮
        private void OnClickBtnFrontSpirit(GameObject go)
        {
            // Needs at least two spirits. FindIndex uses Equals; if the selection is not in the
            // list, -1 becomes -2 and wraps to the last entry. With 4 entries, index 0 steps to 3.
            if (currSpiritList_Complete.Count > 1)
            {
                int currIndex = currSpiritList_Complete.FindIndex(d => d.Equals(selectedSpirit));
                currIndex--;
                if (currIndex < 0)
                {
                    currIndex = currSpiritList_Complete.Count - 1;
                }
                // The bottom skill panel is active only while OnCellClickUI refreshes and
                // repositions its cells, then hidden again for level-up mode; the lock button is
                // hidden for the same reason.
                root_BottomSkillPanel.SetActive(true);
                OnCellClickUI(currSpiritList_Complete[currIndex]);
                root_BottomSkillPanel.SetActive(false);
                btn_Lock.SetActive(false);
                Messenger.Broadcast("Str_OnCloseSpiritLevelUpWnd");
            }
        }

        // 点击底部右切换按钮
        private void OnClickBtnNextSpirit(GameObject go)
        {
            // Steps forward with wrap-around: with 4 entries, index 3 steps to 0, and a selection
            // missing from the list (-1) becomes 0.
            if (currSpiritList_Complete.Count > 1)
            {
                int currIndex = currSpiritList_Complete.FindIndex(d => d.Equals(selectedSpirit));
                currIndex++;
                if (currIndex >= currSpiritList_Complete.Count)
                {
                    currIndex = 0;
                }
                root_BottomSkillPanel.SetActive(true);
                OnCellClickUI(currSpiritList_Complete[currIndex]);
                root_BottomSkillPanel.SetActive(false);
                btn_Lock.SetActive(false);
                Messenger.Broadcast("Str_OnCloseSpiritLevelUpWnd");
            }
        }

        // 点击某个技能图标之后的响应
        public void ShowSkillInfoPanel(byte skillType)
        {
            // skillType 0 is the gain skill, 1 the carry skill, and higher values map to
            // eSpiritSkillType by subtracting 1. Types that match no branch leave the text and
            // title empty, but the popup still opens.
            string text = string.Empty;
            string showTitle = string.Empty;

            // 点击了的是增益技能
            if (skillType == 0)
            {
                // Placeholders: {0} spirit name, {1} bonus percent, {2} resource name.
                string gainInfo = Localization.Get(
                    "当您将[ff517a]{0}[-]携带在身边，让它陪伴您在游戏大厅房间进行的对局，结算时会额外获得[ff517a]{1}%[-]的[ff517a]{2}[-]增益哦。");

                Item_t_spirit_level itemInfo =
                    Config_t_spirit_level.Singleton.GetConfig(this.selectedSpirit.CurrentLevel);

                // Percent is the config value / 10000 * 100, e.g. f_CoinGain 1500 gives 15, and
                // "0.##" prints "15", while 1234 prints "12.34". Any gain type other than Gold is
                // described as experience.
                if (this.selectedSpirit.GainSkillType == eSpiritGainSkillType.Gold)
                {
                    float rate = (float) itemInfo.f_CoinGain/10000*100;
                    text = string.Format(gainInfo, this.selectedSpirit.Config.f_SpiritName, rate.ToString("0.##"),
                        Localization.Get("金币"));
                }
                else
                {
                    float rate = (float)itemInfo.f_ExpGain / 10000 * 100;
                    text = string.Format(gainInfo, this.selectedSpirit.Config.f_SpiritName, rate.ToString("0.##"),
                        Localization.Get("经验"));
                }

                showTitle = this.selectedSpirit.Config.f_SpiritName + Localization.Get("增益");
            }
            else if (skillType == 1)
            {
                // Placeholders: {0} spirit name, {1} per-minute chance in percent, {2} amount and
                // {3} resource name, all taken from the current level's config row.
                string takeInfo =
                    Localization.Get("携带[ff517a]{0}[-]时，每分钟有[ff517a]{1}%[-]的几率获得[ff517a]{2}{3}[-]");

                Item_t_spirit_level itemInfo =
                    Config_t_spirit_level.Singleton.GetConfig(this.selectedSpirit.CurrentLevel);
                if (this.selectedSpirit.TakeSkillType == eSpiritTakeSkillType.Gold)
                {
                    float rate = (float) itemInfo.f_SkillCoin/10000*100;
                    text = string.Format(takeInfo, this.selectedSpirit.Config.f_SpiritName, rate.ToString("0.##"),
                        itemInfo.f_CoinNum, Localization.Get("金币"));

                    // For Gold, the per-spirit and all-spirit daily caps from the first common
                    // config row are appended to the end of the text.
                    string attach = Localization.Get("单个精灵每日金币获得上限为[ff517a]{0}金币[-]，所有精灵每日金币获得上限为[ff517a]{1}金币[-]。");
                    attach = string.Format(attach, Config_t_common.Singleton.Array[0].f_EifGoldmax, Config_t_common.Singleton.Array[0].f_AllEifGoldmax);
                    text = text.Insert(text.Length, attach);
                }
                else if (this.selectedSpirit.TakeSkillType == eSpiritTakeSkillType.Exp)
                {
                    float rate = (float) itemInfo.f_SkillExp/10000*100;
                    text = string.Format(takeInfo, this.selectedSpirit.Config.f_SpiritName, rate.ToString("0.##"),
                        itemInfo.f_ExpNum, Localization.Get("经验"));
                }
                else if (this.selectedSpirit.TakeSkillType == eSpiritTakeSkillType.PowerPoint)
                {
                    float rate = (float) itemInfo.f_SkillPower/10000*100;
                    text = string.Format(takeInfo, this.selectedSpirit.Config.f_SpiritName, rate.ToString("0.##"),
                        itemInfo.f_PowerNum, Localization.Get("体力"));
                }
                else if (this.selectedSpirit.TakeSkillType == eSpiritTakeSkillType.Gift)
                {
                    // For gifts the amount is the PresendItem count of the level row.
                    float rate = (float) itemInfo.f_SkillPresent/10000*100;
                    text = string.Format(takeInfo, this.selectedSpirit.Config.f_SpiritName, rate.ToString("0.##"),
                        itemInfo.PresendItem.ItemCount, Localization.Get("礼物随机包"));
                }

                showTitle = this.selectedSpirit.Config.f_SpiritName + Localization.Get("携带");
            }
            else // 战斗技能
            {
                // E.g. skillType 2 gives (eSpiritSkillType)1. Each of the four branches formats
                // its text with the spirit name and builds the title from name plus skill label.
                var type = (eSpiritSkillType) (skillType - 1);

                if (type == eSpiritSkillType.Zoarium)
                {
                    text =
                        string.Format(
                            Localization.Get(
                                "您的精灵进化到[ff517a]3星[-]，就能学会[ff517a]合体技能[-]啦，在[ff517a]自由活动场景[-]中可以使用哦，使用后可以与[ff517a]{0}[-]合体，角色将进入[ff517a]合体形态[-]，将会展示给所有玩家看哦！"),
                            this.selectedSpirit.Config.f_SpiritName);
                    showTitle = this.selectedSpirit.Config.f_SpiritName + Localization.Get("合体");
                }
                else if (type == eSpiritSkillType.SpiritMount)
                {
                    text =
                        string.Format(
                            Localization.Get(
                                "您的精灵进化到[ff517a]3星[-]，就能学会[ff517a]灵骑技能[-]啦，在[ff517a]自由活动场景[-]中可以使用哦，使用后[ff517a]{0}精灵[-]将化身灵骑，角色可以[ff517a]骑乘[-]上心爱的精灵，将会展示给所有玩家看哦！"),
                            this.selectedSpirit.Config.f_SpiritName);
                    showTitle = this.selectedSpirit.Config.f_SpiritName + Localization.Get("灵骑");
                }
                else if (type == eSpiritSkillType.Avatar)
                {
                    text =
                        string.Format(
                            Localization.Get(
                                "您的精灵进化到[ff517a]3星[-]，就能学会[ff517a]化身技能[-]啦，在[ff517a]自由活动场景[-]中可以使用哦，使用后角色将化身为[ff517a]{0}[-]的形态，将会展示给所有玩家看哦！"),
                            this.selectedSpirit.Config.f_SpiritName);
                    showTitle = this.selectedSpirit.Config.f_SpiritName + Localization.Get("化身");
                }
                else if (type == eSpiritSkillType.Illusion)
                {
                    text =
                        string.Format(
                            Localization.Get(
                                "您的精灵进化到[ff517a]3星[-]，就能学会[ff517a]幻化技能[-]啦，在[ff517a]自由活动场景[-]中可以使用哦，使用后[ff517a]{0}[-]可幻化为全身光效，将会展示给所有玩家看哦！"),
                            this.selectedSpirit.Config.f_SpiritName);
                    showTitle = this.selectedSpirit.Config.f_SpiritName + Localization.Get("幻化");
                }
            }

            // Shared tail: fill the popup, play its open tween, and block closing for 0.35 s.
            this.lblSkillName.text = showTitle;
            this.lblSkillContent.text = text;
            this.tpSkillInfo.gameObject.SetActive(true);
            this.tpSkillInfo.PlayForward();

            // Closing is blocked while isPlayAnim is true. Invoke finds OnSkillPanelAnimOpen by
            // its name string, so renaming that method stops the timer from clearing the flag.
            this.isPlayAnim = true;

            // The empty mask also receives the outside click that closes the popup.
            UIMessageMgr.ShowMsgEmptyMask(true, OnClickBtnCloseSkillInfoPanel);
            base.Invoke("OnSkillPanelAnimOpen", 0.35f);
        }

        /// <summary>
        /// Shows a battle skill's configured name and description, with the same open tween, mask
        /// and 0.35 s close guard as ShowSkillInfoPanel.
        /// </summary>
        public void ShowBattleSkillInfoPanel(Item_t_spirit_skill battleSkill)
        {
            this.lblSkillName.text = battleSkill.f_SkillName;
            this.lblSkillContent.text = battleSkill.f_SkillDescription;
            this.tpSkillInfo.gameObject.SetActive(true);
            this.tpSkillInfo.PlayForward();
            this.isPlayAnim = true;
            UIMessageMgr.ShowMsgEmptyMask(true, OnClickBtnCloseSkillInfoPanel);
            base.Invoke("OnSkillPanelAnimOpen", 0.35f);
        }

        private void OnSkillPanelAnimOpen()
        {
            // Timer end for the opening tween; closing is allowed from here on.
            this.isPlayAnim = false;
        }

        /// <summary>
        /// Ignored while a tween is running. Once closing starts, isPlayAnim stays true until the
        /// next open's timer clears it, so repeated clicks do not restart the close.
        /// </summary>
        private void OnClickBtnCloseSkillInfoPanel()
        {
            if (!this.isPlayAnim)
            {
                this.isPlayAnim = true;
                this.tpSkillInfo.PlayReverse();

                base.Invoke("OnSkillPanelAnimClose", 0.35f);
            }
        }

        /// <summary>
        /// Timer end for the closing tween: the popup is deactivated and the input mask removed.
        /// </summary>
        private void OnSkillPanelAnimClose()
        {
            this.tpSkillInfo.gameObject.SetActive(false);
            UIMessageMgr.ShowMsgEmptyMask(false);
        }

        #region 按钮的响应

        // 显示进阶之路的界面
        private void OnClickBtnShowEvolveChain(GameObject go)
        {
            // The chain window gets the selected spirit's config group, so selectedSpirit must be
            // non-null.
            UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_evolve_chain, UIFlag.ui_spirit_cultivate, false,
                selectedSpirit.Config.f_Group);
        }

        #endregion 按钮的响应

        //======================    筛选精灵碎片相关 ================================

        // 这是筛选之后的精灵碎片列表
        private List<ClientSpiritData> currSpiritList_Fragment = new List<ClientSpiritData>();

        // 展示精灵碎片列表
        //      1. 遍历所有精灵碎片种类，获得对应的碎片数量，创建对应的精灵行
        //      2. 应用筛选规则
        private void ShowSpiritClipCell()
        {
            // Rebuilds currSpiritList_Fragment from every chip ID, applies any saved filter, fixes
            // the selection, and points the scroll list at fragments.
            if (currSpiritList_Fragment != null)
            {
                currSpiritList_Fragment.Clear();
            }

            // A fragment record is created only for chip IDs with a held count above 0; zero-count
            // chips never appear.
            foreach (uint spiritId in CSingleton<ClientSpirit>.Singleton.AllSpiritChipsID)
            {
                uint chipCnt =
                    CSingleton<ClientItem>.Singleton.GetItemAllCount(
                        Config_t_spirit.Singleton.GetConfigById(spiritId).f_SpiritChipID);

                if (chipCnt > 0)
                {
                    ClientSpiritData spirit = ClientSpiritData.CreateSpiritChipData(spiritId, chipCnt);
                    currSpiritList_Fragment.Add(spirit);
                }
            }

            // OrderBy on !CanConsume puts summonable fragments first, because false sorts before
            // true.
            currSpiritList_Fragment = currSpiritList_Fragment.OrderBy(x => !x.CanConsume).ToList();

            // With a saved filter, the filtered list is reordered by CanConsume ascending, which
            // puts fragments that cannot be summoned first.
            if (pre_FilterOptions != null)
            {
                currSpiritList_Fragment =
                    ClientSpirit.ChooseSpiritDataByCommonSelect(currSpiritList_Fragment, pre_FilterOptions)
                        .OrderBy(x => x.CanConsume)
                        .ToList();
            }

            // An empty result hides the info panel and leaves selectedSpirit unchanged. Otherwise
            // the current selection is kept when its ConfigID survives, and the first entry is
            // picked when it does not.
            if (currSpiritList_Fragment.Count == 0)
            {
                spiritInfoRoot.SetActive(false);
            }
            else if (this.SelectedSpirit == null) // 默认选中第一个，不选中空，不拿其它Container的状态初始化
            {
                this.setSelectedSpiritAndShow(currSpiritList_Fragment[0]);
            }
            else // 已有选中的精灵，判断该精灵筛选结果中是否存在
            {
                ClientSpiritData selected =
                    currSpiritList_Fragment.FirstOrDefault(x => x.ConfigID == this.SelectedSpirit.ConfigID);
                if (selected != null) // 存在精灵配置
                {
                    this.setSelectedSpiritAndShow(selected);
                }
                else // 不存在则选中列表第一个
                {
                    this.setSelectedSpiritAndShow(currSpiritList_Fragment[0]);
                }
            }

            // The binding callback is switched before SetItemRange so rows bind to the fragment
            // list.
            wrapContentHelp.onInitItem = OnInitializeItem_Fragment;
            wrapContentHelp.SetItemRange(currSpiritList_Fragment.Count);
            wrapContentHelp.ResetPanelAndClildPos();

            // Shows the "no fragments" hint when the fragment list is empty.
            SetEmptyHint(currSpiritList_Fragment.Count, eSpiritItemStyle.Partial);
        }

        #region BtnFilter 筛选的Btn

        // 上一次的筛选结果
        private ClientSpirit.SpiritFilter pre_FilterOptions = null;

        // 筛选按钮
        private void OnClickFilter(GameObject go)
        {
            // Rebuilds the active list's source in server order and opens the filter window seeded
            // with the previous options. The callback replaces the list with the filtered result,
            // saves the options, rebinds the scroll list, and selects the first match or hides the
            // panel.
            if (isShowSpiritComplete)
            {
                var allOwnedSpiritDataListInServer = CSingleton<ClientData.ClientSpirit>.Singleton.GetAllOwnedSpiritList();
                if (currSpiritList_Complete != null)
                {
                    currSpiritList_Complete.Clear();
                }

                foreach (var item in allOwnedSpiritDataListInServer)
                {
                    currSpiritList_Complete.Add(item);
                }

                // The callback runs after the filter window closes and reads the list field as it
                // is at that moment.
                UI_SpiritFilterWnd.Create(pre_FilterOptions, (ClientSpirit.SpiritFilter res) =>
                {
                    // Neither the quality ordering nor the saved sort rule is reapplied to the
                    // filtered complete list.
                    currSpiritList_Complete = ClientSpirit.ChooseSpiritDataByCommonSelect(currSpiritList_Complete, res);

                    pre_FilterOptions = res;
                    wrapContentHelp.onInitItem = OnInitializeItem;
                    wrapContentHelp.SetItemRange(currSpiritList_Complete.Count);
                    wrapContentHelp.ResetPanelAndClildPos();

                    if (currSpiritList_Complete != null && currSpiritList_Complete.Count > 0)
                    {
                        this.setSelectedSpiritAndShow(currSpiritList_Complete[0]);
                    }
                    else
                    {
                        // A null argument hides the info panel but leaves selectedSpirit as it
                        // was.
                        this.setSelectedSpiritAndShow(null);
                    }
                });
            }
            else
            {
                if (currSpiritList_Fragment != null)
                {
                    currSpiritList_Fragment.Clear();
                }

                // The fragment source is rebuilt the same way as in ShowSpiritClipCell, but
                // without the CanConsume ordering.
                foreach (uint spiritId in CSingleton<ClientSpirit>.Singleton.AllSpiritChipsID)
                {
                    uint chipCnt =
                        CSingleton<ClientItem>.Singleton.GetItemAllCount(
                            Config_t_spirit.Singleton.GetConfigById(spiritId).f_SpiritChipID);

                    if (chipCnt > 0)
                    {
                        ClientSpiritData spirit = ClientSpiritData.CreateSpiritChipData(spiritId, chipCnt);
                        currSpiritList_Fragment.Add(spirit);
                    }
                }

                UI_SpiritFilterWnd.Create(pre_FilterOptions, (ClientSpirit.SpiritFilter res) =>
                {
                    currSpiritList_Fragment =
                        ClientSpirit.ChooseSpiritDataByCommonSelect(currSpiritList_Fragment, res);

                    pre_FilterOptions = res;
                    wrapContentHelp.onInitItem = OnInitializeItem_Fragment;
                    wrapContentHelp.SetItemRange(currSpiritList_Fragment.Count);
                    wrapContentHelp.ResetPanelAndClildPos();

                    if (currSpiritList_Fragment != null && currSpiritList_Fragment.Count > 0)
                    {
                        this.setSelectedSpiritAndShow(currSpiritList_Fragment[0]);
                    }
                    else
                    {
                        this.setSelectedSpiritAndShow(null);
                    }
                });
            }
        }

        #endregion BtnFilter 筛选的Btn

        //======================    精灵整理相关的按钮的响应 ================================

        private List<ClientSpiritData> currSpiritList_Complete = new List<ClientSpiritData>();

        // 初始化现在状态为整理精灵状态
        private bool isShowSpiritComplete = true;

        // 完整精灵的Btn位置
        private Vector3 v3_Spirit_Complete = new Vector3(-314f, 585f, 0f);

        // 精灵碎片的Btn的位置
        private Vector3 v3_Spirit_Partial = new Vector3(-357f, 585f, 0f);

        /// <summary>
        /// Label colour for the inactive tab; the order buttons use the same RGB values for their
        /// dimmed state.
        /// </summary>
        private Color color_SpiritBagStyleBtn_blue = new Color(103 / 255.0f, 125 / 255.0f, 212 / 255.0f);

        private Color color_OrderBtn_Blue = new Color(103 / 255.0f, 125 / 255.0f, 212 / 255.0f);

        // 整理精灵的按钮响应
        private void OnClickBtnSpiritComplete(GameObject go)
        {
            // The team button is re-shown on every click. If the complete tab is already active,
            // nothing else happens.
            btn_Team.SetActive(true);
            if (isShowSpiritComplete)
            {
                return;
            }

            isShowSpiritComplete = true;

            // 清空筛选记录
            pre_FilterOptions = null;

            // Filter state is dropped and the scroll view moves to the complete-list offset.
            root_scrollView_SpiritCell.transform.localPosition = new Vector3( 0f, -78.8f, 0f );

            // 1. 拿到数据
            var allOwnedSpiritDataListInServer = CSingleton<ClientData.ClientSpirit>.Singleton.GetAllOwnedSpiritList();
            if (currSpiritList_Complete != null)
            {
                currSpiritList_Complete.Clear();
            }

            foreach (var item in allOwnedSpiritDataListInServer)
            {
                currSpiritList_Complete.Add(item);
            }

            // Same ordering as ShowSpiritCell: quality, broken-through first, star, level, then
            // ConfigID.
            currSpiritList_Complete =
                    currSpiritList_Complete.OrderByDescending(s => s.Quality)
                        .ThenBy(s => s.m_bBreak == false)
                        .ThenByDescending(s => s.StarLevel)
                        .ThenByDescending(s => s.CurrentLevel)
                        .ThenBy(s => s.ConfigID)
                        .ToList();

            SetSpiritNameChangeUIStyle(eSpiritItemStyle.Complete);
            SetSpiritBagStyleBtnStyle(eSpiritItemStyle.Complete);

            btn_OrderByStarLevel.SetActive(true);
            btn_OrderByLevel.SetActive(true);
            btn_Lock.SetActive(true);
            UpdateBtnLockState(selectedSpirit);
            root_BtnCarry.SetActive(true);

            // The saved sort rule is re-applied on top of the default order. Both style arguments
            // are the same rule, so the arrow rotation is left as it is.
            if (lasteSpiritOrderByRules != eSpiritOrderByRules.None)
            {
                SetSpiritBagOrderBtnStyle(lasteSpiritOrderByRules, lasteSpiritOrderByRules);

                switch (lasteSpiritOrderByRules)
                {
                    case eSpiritOrderByRules.StarLevel_ASC:
                        currSpiritList_Complete = ClientSpirit.SortByStar(currSpiritList_Complete, false);
                        break;
                    case eSpiritOrderByRules.StarLevel_DESC:
                        currSpiritList_Complete = ClientSpirit.SortByStar(currSpiritList_Complete, true);
                        break;
                    case eSpiritOrderByRules.Level_ASC:
                        currSpiritList_Complete = ClientSpirit.SortByLevel(currSpiritList_Complete, false);
                        break;
                    case eSpiritOrderByRules.Level_DESC:
                        currSpiritList_Complete = ClientSpirit.SortByLevel(currSpiritList_Complete, true);
                        break;
                }
            }

            wrapContentHelp.onInitItem = OnInitializeItem;
            wrapContentHelp.SetItemRange(currSpiritList_Complete.Count);
            wrapContentHelp.ResetPanelAndClildPos();

            if (currSpiritList_Complete == null || currSpiritList_Complete.Count == 0)
            {
                spiritInfoRoot.SetActive(false);
            }
            else
            {
                // Switching tabs always reselects the first entry; an empty list hides the info
                // panel.
                this.setSelectedSpiritAndShow(currSpiritList_Complete[0]);
            }

            SetEmptyHint(currSpiritList_Complete.Count, eSpiritItemStyle.Complete);
        }

        // 精灵碎片的按钮响应
        private void OnClickBtnSpiritFragment(GameObject go)
        {
            // Closes the team preset view if it is open and notifies listeners before switching
            // tabs.
            if (teamPresetRoot.activeSelf)
            {
                teamPresetRoot.SetActive(false);
                root_SpiritInfo.SetActive(true);
                Messenger<bool>.Broadcast("Str_OpenTeamPreset", false);
            }

            // If fragments are already shown, the rest of the switch is skipped.
            if (!isShowSpiritComplete)
            {
                return;
            }

            isShowSpiritComplete = false;

            root_scrollView_SpiritCell.transform.localPosition = new Vector3( 0f, -44.5f, 0f );

            pre_FilterOptions = null;

            btn_Team.SetActive(false);

            SetSpiritNameChangeUIStyle(eSpiritItemStyle.Partial);
            SetSpiritBagStyleBtnStyle(eSpiritItemStyle.Partial);

            // 1. 拿到数据
            ShowSpiritClipCell();

            // Sorting, lock and carry do not apply to fragments, so their buttons are hidden.
            btn_OrderByStarLevel.SetActive(false);
            btn_OrderByLevel.SetActive(false);
            btn_Lock.SetActive(false);
            root_BtnCarry.SetActive(false);
        }

        /// <summary>
        /// lasteSpiritOrderByRules is the active sort. The other two remember the direction each
        /// button last used, so switching back to a button reapplies its direction instead of
        /// flipping it.
        /// </summary>
        eSpiritOrderByRules lasteSpiritOrderByRules = eSpiritOrderByRules.None;
        eSpiritOrderByRules lastStarLevelOrderByRules = eSpiritOrderByRules.None;
        eSpiritOrderByRules lastLevelOrderByRules = eSpiritOrderByRules.None;

        /// <summary>
        /// The first click sorts ascending. If the level sort was active, the star sort returns in
        /// its remembered direction; if the star sort was active, its direction flips. E.g. star
        /// gives ASC, star again gives DESC, level gives Level ASC, then star gives DESC again.
        /// </summary>
        private void OnClickBtnOrderByStarLevel(GameObject go)
        {
            if (lastStarLevelOrderByRules == eSpiritOrderByRules.None)
            {
                SetSpiritBagOrderBtnStyle(eSpiritOrderByRules.StarLevel_ASC, lasteSpiritOrderByRules);
                lastStarLevelOrderByRules = eSpiritOrderByRules.StarLevel_ASC;
                currSpiritList_Complete = ClientSpirit.SortByStar(currSpiritList_Complete, false);
            }
            else
            {
                if (lasteSpiritOrderByRules == eSpiritOrderByRules.Level_ASC || lasteSpiritOrderByRules == eSpiritOrderByRules.Level_DESC)
                {
                    SetSpiritBagOrderBtnStyle(lastStarLevelOrderByRules, lasteSpiritOrderByRules);
                    if (lastStarLevelOrderByRules == eSpiritOrderByRules.StarLevel_ASC)
                    {
                        currSpiritList_Complete = ClientSpirit.SortByStar(currSpiritList_Complete, false);
                    }
                    else
                    {
                        currSpiritList_Complete = ClientSpirit.SortByStar(currSpiritList_Complete, true);
                    }
                }
                else if (lasteSpiritOrderByRules == eSpiritOrderByRules.StarLevel_ASC)
                {
                    SetSpiritBagOrderBtnStyle(eSpiritOrderByRules.StarLevel_DESC, lasteSpiritOrderByRules);
                    lastStarLevelOrderByRules = eSpiritOrderByRules.StarLevel_DESC;
                    currSpiritList_Complete = ClientSpirit.SortByStar(currSpiritList_Complete, true);
                }
                else if (lasteSpiritOrderByRules == eSpiritOrderByRules.StarLevel_DESC)
                {
                    SetSpiritBagOrderBtnStyle(eSpiritOrderByRules.StarLevel_ASC, lasteSpiritOrderByRules);
                    lastStarLevelOrderByRules = eSpiritOrderByRules.StarLevel_ASC;
                    currSpiritList_Complete = ClientSpirit.SortByStar(currSpiritList_Complete, false);
                }
                else
                {
                    Debug.Log("sth wrong!!!!!!!" + lasteSpiritOrderByRules + lastStarLevelOrderByRules + lastLevelOrderByRules);
                }
            }

            // The list count is unchanged, so only the scroll position is reset. OnInitializeItem
            // reads the field on each bind, so rows pick up the re-sorted list.
            wrapContentHelp.ResetPanelAndClildPos();
        }

        /// <summary>
        /// Mirror of the star button for level: the first click sorts ascending, a repeat click
        /// flips, and returning from the star sort restores the last level direction.
        /// </summary>
        private void OnClickBtnOrderByLevel(GameObject go)
        {
            if (lastLevelOrderByRules == eSpiritOrderByRules.None)
            {
                SetSpiritBagOrderBtnStyle(eSpiritOrderByRules.Level_ASC, lasteSpiritOrderByRules);
                lastLevelOrderByRules = eSpiritOrderByRules.Level_ASC;
                currSpiritList_Complete = ClientSpirit.SortByLevel(currSpiritList_Complete, false);
            }
            else
            {
                if (lasteSpiritOrderByRules == eSpiritOrderByRules.StarLevel_ASC || lasteSpiritOrderByRules == eSpiritOrderByRules.StarLevel_DESC)
                {
                    SetSpiritBagOrderBtnStyle(lastLevelOrderByRules, lasteSpiritOrderByRules);
                    if (lastLevelOrderByRules == eSpiritOrderByRules.Level_ASC)
                    {
                        currSpiritList_Complete = ClientSpirit.SortByLevel(currSpiritList_Complete, false);
                    }
                    else
                    {
                        currSpiritList_Complete = ClientSpirit.SortByLevel(currSpiritList_Complete, true);
                    }
                }
                else if (lasteSpiritOrderByRules == eSpiritOrderByRules.Level_ASC)
                {
                    SetSpiritBagOrderBtnStyle(eSpiritOrderByRules.Level_DESC, lasteSpiritOrderByRules);
                    lastLevelOrderByRules = eSpiritOrderByRules.Level_DESC;
                    currSpiritList_Complete = ClientSpirit.SortByLevel(currSpiritList_Complete, true);
                }
                else if (lasteSpiritOrderByRules == eSpiritOrderByRules.Level_DESC)
                {
                    SetSpiritBagOrderBtnStyle(eSpiritOrderByRules.Level_ASC, lasteSpiritOrderByRules);
                    lastLevelOrderByRules = eSpiritOrderByRules.Level_ASC;
                    currSpiritList_Complete = ClientSpirit.SortByLevel(currSpiritList_Complete, false);
                }
                else
                {
                    Debug.Log("sth wrong!!!!!!!" + lasteSpiritOrderByRules + lastStarLevelOrderByRules + lastLevelOrderByRules);
                }
            }

            this.wrapContentHelp.ResetPanelAndClildPos();
        }

        /// <summary>
        /// Spirits in the current preset team, refilled by OnSetTeamNumberandInfo and broadcast to
        /// the rows so they can mark them.
        /// </summary>
        public List<ClientSpiritData> teamPersetSelectedSpiritList = new List<ClientSpiritData>();

        /// <summary>
        /// Forces the complete tab first so the preset works on owned spirits. It then shows the
        /// preset view in place of the info panel, hides its own button, notifies listeners, loads
        /// team 1 and resets the preset selection state.
        /// </summary>
        private void OnClickBtnTeam(GameObject go)
        {
            OnClickBtnSpiritComplete(btn_Spirit_Complete);

            teamPresetRoot.SetActive(true);
            root_SpiritInfo.SetActive(false);
            go.SetActive(false);

            Messenger<bool>.Broadcast("Str_OpenTeamPreset", true);

            OnSetTeamNumberandInfo(1);

            Messenger.Broadcast("Str_ResetTeamPresetSelectedState");
        }

        /// <summary>
        /// Sends a one-entry map that asks for the opposite of the current lock flag;
        /// selectedSpirit must be non-null.
        /// </summary>
        private void OnClickBtnLock(GameObject go)
        {
            Dictionary<string, bool> map = new Dictionary<string, bool>();
            map[this.selectedSpirit.SingleID] = !this.selectedSpirit.m_bLock;
            CSingleton<ClientSpirit>.Singleton.SendChangeSpiritLockState(map);
        }

        // 修改精灵命名的UI样式
        private void SetSpiritNameChangeUIStyle(eSpiritItemStyle style)
        {
            // The complete tab uses a 149-wide, right-pivoted name label; the fragment tab uses a
            // 246-wide, centred one.
            switch (style)
            {
                case eSpiritItemStyle.Complete:
                    this.lbl_Name.gameObject.GetComponent<UIWidget>().width = 149;
                    this.lbl_Name.gameObject.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Right;
                    this.lbl_Name.gameObject.transform.localPosition = v3_Spirit_Complete;

                    break;
                case eSpiritItemStyle.Partial:

                    this.lbl_Name.gameObject.GetComponent<UIWidget>().width = 246;
                    this.lbl_Name.gameObject.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
                    this.lbl_Name.gameObject.transform.localPosition = v3_Spirit_Partial;
                    break;
            }
        }

        // 设置btn的Style
        private void SetSpiritBagStyleBtnStyle(eSpiritItemStyle style)
        {
            // The active tab gets the orange sprite and white text; the other gets the blue sprite
            // and blue text.
            this.btn_Spirit_Complete.GetComponent<UISprite>().spriteName = style == eSpiritItemStyle.Complete ? "new/btn_orange _2" : "new/btn_blue_2";
            this.btn_Spirit_Partial.GetComponent<UISprite>().spriteName = style == eSpiritItemStyle.Partial ? "new/btn_orange _2" : "new/btn_blue_2";
            this.btn_Spirit_Complete.transform.GetChild(0).GetComponent<UILabel>().color = style == eSpiritItemStyle.Complete ? Color.white : color_SpiritBagStyleBtn_blue;
            this.btn_Spirit_Partial.transform.GetChild(0).GetComponent<UILabel>().color = style == eSpiritItemStyle.Partial ? Color.white : color_SpiritBagStyleBtn_blue;
        }

        // 设置排序的btn的样式
        private void SetSpiritBagOrderBtnStyle(eSpiritOrderByRules rules, eSpiritOrderByRules lastState)
        {
            // Highlights the chosen sort button and dims the other. The arrow rotates to 0 for ASC
            // or 180 for DESC only when flipping from the opposite direction of the same button.
            // Any rule is then stored as the active one; None returns without changing anything.
            switch (rules)
            {
                case eSpiritOrderByRules.StarLevel_ASC:
                    this.btn_OrderByLevel.GetComponent<UISprite>().spriteName = "btn_White";
                    this.btn_OrderByLevel.transform.GetChild(0).GetComponent<UILabel>().color = color_OrderBtn_Blue;
                    this.btn_OrderByLevel.transform.GetChild(1).GetComponent<UISprite>().color = color_OrderBtn_Blue;

                    this.btn_OrderByStarLevel.GetComponent<UISprite>().spriteName = "btn_Blue";
                    this.btn_OrderByStarLevel.transform.GetChild(0).GetComponent<UILabel>().color = UnityEngine.Color.white;
                    this.btn_OrderByStarLevel.transform.GetChild(1).GetComponent<UISprite>().color = UnityEngine.Color.white;

                    if (lastState == eSpiritOrderByRules.StarLevel_DESC)
                    {
                        this.btn_OrderByStarLevel.transform.GetChild(1).transform.localEulerAngles = new UnityEngine.Vector3(0, 0, 0);
                    }
                    break;

                case eSpiritOrderByRules.StarLevel_DESC:
                    this.btn_OrderByLevel.GetComponent<UISprite>().spriteName = "btn_White";
                    this.btn_OrderByLevel.transform.GetChild(0).GetComponent<UILabel>().color = color_OrderBtn_Blue;
                    this.btn_OrderByLevel.transform.GetChild(1).GetComponent<UISprite>().color = color_OrderBtn_Blue;

                    this.btn_OrderByStarLevel.GetComponent<UISprite>().spriteName = "btn_Blue";
                    this.btn_OrderByStarLevel.transform.GetChild(0).GetComponent<UILabel>().color = UnityEngine.Color.white;
                    this.btn_OrderByStarLevel.transform.GetChild(1).GetComponent<UISprite>().color = UnityEngine.Color.white;

                    if (lastState == eSpiritOrderByRules.StarLevel_ASC)
                    {
                        this.btn_OrderByStarLevel.transform.GetChild(1).transform.localEulerAngles = new UnityEngine.Vector3(0, 0, 180);
                    }
                    break;

                case eSpiritOrderByRules.Level_ASC:
                    this.btn_OrderByStarLevel.GetComponent<UISprite>().spriteName = "btn_White";
                    this.btn_OrderByStarLevel.transform.GetChild(0).GetComponent<UILabel>().color = color_OrderBtn_Blue;
                    this.btn_OrderByStarLevel.transform.GetChild(1).GetComponent<UISprite>().color = color_OrderBtn_Blue;


                    this.btn_OrderByLevel.GetComponent<UISprite>().spriteName = "btn_Blue";
                    this.btn_OrderByLevel.transform.GetChild(0).GetComponent<UILabel>().color = UnityEngine.Color.white;
                    this.btn_OrderByLevel.transform.GetChild(1).GetComponent<UISprite>().color = UnityEngine.Color.white;

                    if (lastState == eSpiritOrderByRules.Level_DESC)
                    {
                        this.btn_OrderByLevel.transform.GetChild(1).transform.localEulerAngles = new UnityEngine.Vector3(0, 0, 0);
                    }
                    break;

                case eSpiritOrderByRules.Level_DESC:
                    this.btn_OrderByStarLevel.GetComponent<UISprite>().spriteName = "btn_White";
                    this.btn_OrderByStarLevel.transform.GetChild(0).GetComponent<UILabel>().color = color_OrderBtn_Blue;
                    this.btn_OrderByStarLevel.transform.GetChild(1).GetComponent<UISprite>().color = color_OrderBtn_Blue;


                    this.btn_OrderByLevel.GetComponent<UISprite>().spriteName = "btn_Blue";
                    this.btn_OrderByLevel.transform.GetChild(0).GetComponent<UILabel>().color = UnityEngine.Color.white;
                    this.btn_OrderByLevel.transform.GetChild(1).GetComponent<UISprite>().color = UnityEngine.Color.white;
                    if (lastState == eSpiritOrderByRules.Level_ASC)
                    {
                        this.btn_OrderByLevel.transform.GetChild(1).transform.localEulerAngles = new UnityEngine.Vector3(0, 0, 180);
                    }
                    break;

                default:
                    return;
            }

            lasteSpiritOrderByRules = rules;
        }

        // 设置召唤队伍号
        private void OnSetTeamNumberandInfo(uint index)
        {
            // The index is stored, then cast to a byte key, e.g. 1 looks up team 1. A team that is
            // not found broadcasts an empty list.
            teamPresetIndex = index;
            this.teamPersetSelectedSpiritList.Clear();
            if (!CSingleton<ClientSpirit>.Singleton.MapTeams.ContainsKey((byte)index))
            {
                Messenger<List<ClientSpiritData>>.Broadcast("Str_UpdateCellCultivateFeedSelectedState_TeamPreset", teamPersetSelectedSpiritList);
                return;
            }
            var currTeamInfo = CSingleton<ClientSpirit>.Singleton.MapTeams[(byte)index];
            // Each member's ID is resolved through GetOwnedSpiritData and added as returned.
            foreach (var info in currTeamInfo.m_listSprite)
            {
                var spiritData = CSingleton<ClientSpirit>.Singleton.GetOwnedSpiritData(info.m_strSpriteID);
                this.teamPersetSelectedSpiritList.Add(spiritData);
            }
            Messenger<List<ClientSpiritData>>.Broadcast("Str_UpdateCellCultivateFeedSelectedState_TeamPreset", teamPersetSelectedSpiritList);
        }

        // 获取选择队伍实际上对应的号码
        [NonSerialized]
        public uint teamPresetIndex = 0;

        // 锁定状态修改成功
        private void OnSpiritSetLockStateSucceed()
        {
            // Flips the flag of whichever spirit is selected when the reply arrives rather than
            // reading a value from the reply. The rows and the lock button are then refreshed.
            UIMessageMgr.ShowMsgWait(false);
            if (selectedSpirit != null)
            {
                selectedSpirit.m_bLock = !selectedSpirit.m_bLock;
            }

            // 更新界面
            for (int i = 0, count = m_ListSpiritRow.Count; i < count; i++)
            {
                m_ListSpiritRow[i].UpdateSpiritState();
            }

            btn_Lock.SetActive(true);
            UpdateBtnLockState(selectedSpirit);
        }

        // 当点击筛选界面时， 进行的操作
        private void setSelectedSpiritAndShow(ClientSpiritData spirit)
        {
            // Used by the filter and tab handlers: a spirit goes through OnCellClickUI and shows
            // the panel, while null only hides the panel.
            if (spirit != null)
            {
                OnCellClickUI(spirit);
                spiritInfoRoot.SetActive(true);
            }
            else
            {
                spiritInfoRoot.SetActive(false);
            }
        }

        // 精灵技能升级消息返回
        private void OnUpgradeSpiritSkillSucceedRes(GameMsg_S2C_SpriteSkillUpLevelRes res)
        {
            // Only code 0 refreshes the battle skill cell from the selected spirit.
            if (res.m_nMsgCode == 0)
            {
                this.cellbattleSkill.Show(this.selectedSpirit.BattleSkill);
            }
        }

        // 召唤成功，刷新数据
        private void OnSpiritSummonSuccessRes()
        {
            // Fragment counts changed, so the fragment list is rebuilt. The summon result window
            // opens once for the remembered config ID, and the ID is cleared.
            ShowSpiritClipCell();
            if (spiritSummonID != 0)
            {
                UI_Spirit_SummonEvolution.Create(spiritSummonID);
            }

            spiritSummonID = 0;

            redPoint_BtnSpirit.SetActive(CSingleton<ClientSpirit>.Singleton.IsBtnShowSpiritRedPoint());

            redPoint_BtnSpiritFragment.SetActive(CSingleton<ClientSpirit>.Singleton.IsBtnShowSpiritClipRedPoint());
        }

        #endregion

        #region wnd overried method

        // 当窗口关闭时调用
        public sealed override void OnHideWnd()
        {
            // Releases what the show created: row items, the advance window, the preview model,
            // the background asset and any evolution controller. It then clears ClientSpirit's
            // new-spirit markers and asks listeners to recheck the bag red point.
            base.OnHideWnd();

            for (int i = 0, count = m_ListSpiritRow.Count; i < count; i++)
            {
                m_ListSpiritRow[i].HideAllItem();
            }

            advanceWnd.OnHide();

            if (this.infoTextureCtrl.TargetSpirit != null)
            {
                Common.AppInterface.GUIModule.DestroyUISpirit(this.infoTextureCtrl.TargetSpirit.number);
                this.infoTextureCtrl.TargetSpirit = null;
            }

            if (this.bgAssetItem != null)
            {
                txBG.mainTexture = null;
                this.bgAssetItem.Destroy();
                this.bgAssetItem = null;
            }

            if (evolveCtrl != null)
            {
                txEvolve.mainTexture = null;
                evolveCtrl.Hide();
                Destroy(evolveCtrl.gameObject);
            }

            CSingleton<ClientSpirit>.Singleton.ClearIsSpiritNewInfo();
            Messenger.Broadcast("Str_CheckSpiritBagRedPointState");
        }

        //========update btn===============
        private void UpdateBtnLockState(ClientSpiritData spirit)
        {
            // With no spirit the button is hidden. A locked spirit shows the unlock icon and the
            // cancel-lock label, so the button offers the opposite action.
            if (spirit == null)
            {
                btn_Lock.SetActive(false);
                return ;
            }

            btn_Lock.GetComponent<UISprite>().spriteName = spirit.m_bLock ? "icon_unlock" : "icon_lock";
            btn_Lock.transform.GetChild(0).GetComponent<UILabel>().text = spirit.m_bLock ? Localization.Get( "取消锁定" ) : Localization.Get( "锁定" );
        }

        // 设置列表为空时的提示
        private void SetEmptyHint(int count, eSpiritItemStyle style)
        {
            // The hint is shown only for an empty list, with text chosen by style. A non-empty
            // list just hides it.
            bool isEmpty = count == 0;
            lbl_EmptyHint.gameObject.SetActive(isEmpty);
            if (!isEmpty)
            {
                return;
            }
            switch (style)
            {
                case eSpiritItemStyle.Complete:
                    this.lbl_EmptyHint.text = Localization.Get("您还没有精灵哦");
                    break;
                case eSpiritItemStyle.Partial:
                    this.lbl_EmptyHint.text = Localization.Get("您还没有精灵碎片哦");
                    break;
            }

        }
        #endregion
    }
}
