/*
 * Drives the main-task page of the task window. ChooseHandle starts a coroutine that loads four UI
 * effects and waits until all four load callbacks have fired. It then lays out one key per main
 * quest config in pages of five and picks the key to focus. Focusing a key fills a left pane with
 * that main quest's name, progress, rewards and action button, and a right pane whose wrap list
 * shows the level quests of the same task level. Selection lives in the shared MainKeyData list,
 * which row and key controls read; KeyCtrl instances register through AddKeyCtrl and report clicks
 * through RefreshKeyStatus.
 */
namespace Modules.UI
{
    using ClientData;
    using Common;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UIAnimation;
    using UnityEngine;
    using JallaRa;
    
    /// <summary>
    /// Unity component whose serialized references are used without null checks in Awake and the
    /// refresh methods, so every inspector slot below must be assigned.
    /// </summary>
    public class MainTaskCtrl : MonoBehaviour
    {
        [SerializeField]
        private GameObject Root;
        [SerializeField]
        private GameObject keyParent;
        /// <summary>
        /// Horizontal distance between pages of keys: key i is placed at its slot position plus
        /// keyOffsetX times i / 5, so the first key of page 2 is shifted by 2736.
        /// </summary>
        [SerializeField]
        private float keyOffsetX = 1368f;
        /// <summary>
        /// Five slot positions, one per key within a page; ShowKeys copies them into KeyInitPosList
        /// in this order and picks one by i % 5.
        /// </summary>
        [SerializeField]
        private Vector3 initPos_Key1 = new Vector3(-348f, 26f, 0f);
        [SerializeField]
        private Vector3 initPos_Key2 = new Vector3(-94.3f, 86f, 0f);
        [SerializeField]
        private Vector3 initPos_Key3 = new Vector3(139f, 70f, 0f);
        [SerializeField]
        private Vector3 initPos_Key4 = new Vector3(394f, 73.2f, 0f);
        [SerializeField]
        private Vector3 initPos_Key5 = new Vector3(689f, 2f, 0f);
        [SerializeField]
        private List<KeyCtrl> keyPrefabs = new List<KeyCtrl>();
        /// <summary>
        /// Key controls registered through AddKeyCtrl, without duplicates; all of them are
        /// refreshed together when the selection changes.
        /// </summary>
        private List<KeyCtrl> AllKeyList = new List<KeyCtrl>();
        /// <summary>
        /// Filled once in ShowKeys, guarded by isReadyAllKeys, so it always holds exactly the five
        /// slot positions.
        /// </summary>
        private List<Vector3> KeyInitPosList = new List<Vector3>();
        private List<Item_t_quest> AllMainConfigList = new List<Item_t_quest>();
        /// <summary>
        /// Pool of reward item views. RefreshMainTaskInfo grows it to the largest reward count seen
        /// and never shrinks it; surplus entries stay hidden.
        /// </summary>
        private List<GoodsItemCtrl> rewardItemCtrlList = new List<GoodsItemCtrl>();
        /// <summary>
        /// Number of effects AsyncShowUI waits for. It matches that method's four Load calls, each
        /// of which adds one to effectCount.
        /// </summary>
        private int effectTotalCount = 4;
        /// <summary>
        /// Seconds of accumulated Update time during which the music score effect is rescaled to
        /// the panel width.
        /// </summary>
        private float stopCalTime = 0.5f;
        [SerializeField]
        private GameObject nodeLInfo;
        [SerializeField]
        private GameObject nodeLLock;
        [SerializeField]
        private UILabel lblLTaskName;
        [SerializeField]
        private UILabel lblLLevel;
        [SerializeField]
        private UIGrid gridLGoods;
        [SerializeField]
        private GameObject btnLGo;
        [SerializeField]
        private GameObject btnLOver;
        [SerializeField]
        private GameObject btnLOverNolink;
        [SerializeField]
        private GameObject objGot;
        [SerializeField]
        private UILabel lblLDesc;
        [SerializeField]
        private UILabel lblLOpenTips;
        [SerializeField]
        private UILabel lblMainSchedule;
        /// <summary>
        /// Assigned in AsyncShowUI only after the effects have loaded; until then ClickMainOverBtn
        /// submits nothing and level rows receive null.
        /// </summary>
        private UI_TaskWndNew taskWnd;
        private bool mainUnlock = true;
        private List<UI_MainTaskRow> keyCtrlList = new List<UI_MainTaskRow>();
        /// <summary>
        /// One entry per main quest config, built once by ShowKeys. Its isSelected flags are the
        /// shared selection state read by the key rows and key controls.
        /// </summary>
        private List<MainKeyData> mainKeyDataList = new List<MainKeyData>();
        /// <summary>
        /// Set on the first ShowKeys call; later calls only refresh the existing key buttons
        /// instead of rebuilding the data.
        /// </summary>
        private bool isReadyAllKeys = false;
        /// <summary>
        /// Scroll distance per page of keys used by RefreshPanel; initXOff is the clip offset used
        /// for page 0.
        /// </summary>
        private float offX = 1365f;
        private float initXOff = 60f;
        private const int KeyPrefabsCount = 5;
        /// <summary>
        /// Keys per page in RefreshPanel. ShowKeys and InitShowAllKey use a literal 5 instead, and
        /// both must agree for a key's scroll page to match its laid-out page.
        /// </summary>
        private int perPageKeyCount = 5;
        [SerializeField]
        private GameObject nodeRInfo;
        [SerializeField]
        private GameObject nodeRLock;
        [SerializeField]
        private GameObject nodeNoTips;
        [SerializeField]
        private UILabel lblRLevel;
        [SerializeField]
        private UIWrapContentHelper contentHelper;
        [SerializeField]
        private GameObject branchPrefab;
        /// <summary>
        /// Views created from branchPrefab, stored in creation order so a wrap index can be used
        /// directly as an index into this list.
        /// </summary>
        private List<LevelTaskCtrl> levelCtrlList = new List<LevelTaskCtrl>();
        /// <summary>
        /// Level quest configs for the current task level; the right pane's wrap list indexes into
        /// it.
        /// </summary>
        private List<Item_t_quest> currLevelDataList = new List<Item_t_quest>();
        [SerializeField]
        private UILabel lblROpenTips;
        private bool levelUnock = true;
        [SerializeField]
        private UIPanel mainRPPanel;
        [SerializeField]
        private UIWrapContent keyWrapContent;
        [SerializeField]
        private CUIPanelResetHelper panelHelper;
        /// <summary>
        /// Main quest config currently shown in both panes; set by RefreshInfo and RefreshPanel.
        /// </summary>
        private Item_t_quest CurrConfig;
        [SerializeField]
        private UITextureEx bg;
        [SerializeField]
        private UITextureEx modelTexBg;
        [SerializeField]
        private UITextureEx modelTex;
        [SerializeField]
        private GameObject showModel;
        [SerializeField]
        private GameObject noShowModel;
        [SerializeField]
        private GameObject btnModelGoto;
        [SerializeField]
        private GameObject btnAllReceive;
        [SerializeField]
        private GameObject btnAllReceiveNo;
        private EffectAssetItem musicScoreAssetItem;
        private EffectAssetItem starrySkyAssetItem;
        private EffectAssetItem yellowKeyAssetItem;
        private EffectAssetItem blueKeyAssetItem;
        private GameObject objMusicScoreEffect;
        private GameObject objStarrySkyEffect;
        private GameObject objYellowKeyEffect;
        private GameObject objBlueKeyEffect;
        private const float standardWidth = 1110f;
        private GameObject obj;
        /// <summary>
        /// Incremented once by each effect load callback and never reset in this class.
        /// </summary>
        private int effectCount;
        private bool effectLoadFinished;
        private KeyCtrl CurrKeyCtrtl;
        /// <summary>
        /// Accumulates Time.deltaTime in Update. It is never reset, so rescaling only happens
        /// during the first stopCalTime seconds of updates.
        /// </summary>
        private float timer;
        /// <summary>
        /// True only while the shown main quest is Completed; ClickMainOverBtn ignores clicks
        /// otherwise.
        /// </summary>
        private bool mainOverCanClick;
        /// <summary>
        /// Server-side state of the shown main quest; null when ClientTask has no entry for it.
        /// </summary>
        private ClientQuestData CurrMainQuestInfo;
        /// <summary>
        /// Count of key data entries, used for the key wrap range and the per-row bounds check.
        /// </summary>
        private int nowCount;
        private Vector2 clipOff;
        /// <summary>
        /// Count of level quests for the current task level, used for the right pane's item range
        /// and bounds checks.
        /// </summary>
        private int nowInfoCount;
        
        /// <summary>
        /// Caches the component's GameObject on first access; the comparison uses Unity's
        /// overloaded null check.
        /// </summary>
        public GameObject cachedGameObject
        {
            get
            {
                if(null == this.obj)
                {
                    this.obj = base.gameObject;
                }
                return this.obj;
            }
        }
        
        /// <summary>
        /// Loads both background textures and wires the wrap helper callback and the four button
        /// handlers, so these are ready before any refresh runs.
        /// </summary>
        private void Awake()
        {
            this.bg.SetMainTexture("Task", "maintask_bg", true, false, false);
            this.modelTexBg.SetMainTexture("CommonTex/", "bg_icon_pink", true, false, false);
            this.contentHelper.onInitItem = new UIWrapContentHelper.OnInitItem(this.OnInitializeItem);
            UIEventListener.Get(this.btnLGo).onClick = new UIEventListener.VoidDelegate(this.ClickMainGoBtn);
            UIEventListener.Get(this.btnLOver).onClick = new UIEventListener.VoidDelegate(this.ClickMainOverBtn);
            UIEventListener.Get(this.btnModelGoto).onClick = new UIEventListener.VoidDelegate(this.ClickMainModelGoto);
            UIEventListener.Get(this.btnAllReceive).onClick = new UIEventListener.VoidDelegate(this.ClickAllReceive);
        }
        
        /// <summary>
        /// Stretches the effect horizontally to the panel: x scale is panel width / 1110. A
        /// 1332-pixel panel gives 1.2, and y and z stay at 1.
        /// </summary>
        private void CalculateEffectScale(GameObject go)
        {
            if(null != go)
            {
                go.transform.localScale = new Vector3((float) this.mainRPPanel.width / 1110f, 1f, 1f);
            }
        }
        
        /// <summary>
        /// Builds the key data on the first call and refreshes existing key buttons on later calls.
        /// Either way it then focuses the key chosen by RefreshPanel. It must run after the effects
        /// load, because it copies the yellow and blue key effect objects into every MainKeyData.
        /// </summary>
        private void ShowKeys()
        {
            if(!this.isReadyAllKeys)
            {
                this.isReadyAllKeys = true;
                this.KeyInitPosList.Add(this.initPos_Key1);
                this.KeyInitPosList.Add(this.initPos_Key2);
                this.KeyInitPosList.Add(this.initPos_Key3);
                this.KeyInitPosList.Add(this.initPos_Key4);
                this.KeyInitPosList.Add(this.initPos_Key5);
                this.AllMainConfigList = Config_t_quest.Singleton.MainList;
                for(int i = 0; i < this.AllMainConfigList.Count; i = i + 1)
                {
                    int j = i;
                    // Page and slot of key i: i = 7 gives page 1 and slot 2, so initPos_Key3 (139,
                    // 70) moves to x = 139 + 1368 = 1507.
                    int k = j / 5;
                    int l = j % 5;
                    Vector3 pos = this.KeyInitPosList[l];
                    float keyX = pos.x + this.keyOffsetX * (float) k;
                    pos = new Vector3(keyX, pos.y, pos.z);
                    MainKeyData mainKeyData = new MainKeyData();
                    mainKeyData.position = pos;
                    mainKeyData.config = this.AllMainConfigList[i];
                    mainKeyData.listLevelConfig = Config_t_quest.Singleton.GetLevelConfigListByLevel(this.AllMainConfigList[i].f_TaskLevel);
                    mainKeyData.index = i;
                    // These objects exist at this point only because AsyncShowUI waits for every
                    // load callback before calling ShowKeys.
                    mainKeyData.objBlueKeyEffect = this.objBlueKeyEffect;
                    mainKeyData.objYellowKeyEffect = this.objYellowKeyEffect;
                    // Preselects the key whose task level equals the player level, although
                    // RefreshPanel clears every flag before choosing again.
                    mainKeyData.isSelected = (ClientPlayer.Singleton.RoleInfo.Level == (ushort) this.AllMainConfigList[i].f_TaskLevel);
                    this.mainKeyDataList.Add(mainKeyData);
                    this.nowCount = this.mainKeyDataList.Count;
                }
                // On the first build, RefreshPanel runs immediately below and again 0.35 s later
                // through Invoke, after the wrap content has laid out its rows.
                this.InitShowAllKey();
                base.Invoke("RefreshPanel", 0.35f);
            }
            else
            {
                for(int m = 0; m < this.AllKeyList.Count; m = m + 1)
                {
                    this.AllKeyList[m].RefreshBtnStatus();
                }
            }
            // Always true here, because the first branch has just set it.
            if(this.isReadyAllKeys)
            {
                this.RefreshPanel();
            }
        }
        
        public void HidePanel()
        {
            this.cachedGameObject.SetActive(false);
        }
        
        /// <summary>
        /// Entry point from the task window: clears the selected key level, then shows the page
        /// through a coroutine on the shared UICoroutine runner rather than this component.
        /// </summary>
        public void ChooseHandle(UI_TaskWndNew wnd)
        {
            ClientTask.CurrSelectKeyLevel = 0u;
            if(null != this.CurrKeyCtrtl)
            {
                this.CurrKeyCtrtl.CurrData.isSelected = false;
            }
            UICoroutine.uiCoroutine.StartCoroutine(this.AsyncShowUI(wnd));
        }
        
        /// <summary>
        /// Starts loading each effect not yet loaded, then polls once per frame until effectCount
        /// reaches effectTotalCount. Only then does it activate the page, store the window and
        /// build the keys. Loads skipped because an item already exists add nothing to effectCount,
        /// so a second call passes the wait using the earlier count.
        /// </summary>
        private IEnumerator AsyncShowUI(UI_TaskWndNew wnd)
        {
            if(this.musicScoreAssetItem == null)
            {
                // The callback parents the instance under this object with an identity local
                // transform, so its placement follows the page.
                this.musicScoreAssetItem = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "UIFX_Zhuxian_wuxianpu");
                this.musicScoreAssetItem.Load(delegate
                {
                    this.effectCount++;
                    this.objMusicScoreEffect = (UnityEngine.Object.Instantiate(this.musicScoreAssetItem.Prefab) as GameObject);
                    this.objMusicScoreEffect.transform.parent = this.cachedGameObject.transform;
                    this.objMusicScoreEffect.transform.localPosition = Vector3.zero;
                    this.objMusicScoreEffect.transform.localRotation = Quaternion.identity;
                    this.objMusicScoreEffect.transform.localScale = Vector3.one;
                    this.objMusicScoreEffect.SetActive(true);
                });
            }
            if(this.starrySkyAssetItem == null)
            {
                this.starrySkyAssetItem = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "UIFX_Zhuxian_xingkong");
                this.starrySkyAssetItem.Load(delegate
                {
                    this.effectCount++;
                    this.objStarrySkyEffect = (UnityEngine.Object.Instantiate(this.starrySkyAssetItem.Prefab) as GameObject);
                    this.objStarrySkyEffect.transform.parent = this.cachedGameObject.transform;
                    this.objStarrySkyEffect.transform.localPosition = Vector3.zero;
                    this.objStarrySkyEffect.transform.localRotation = Quaternion.identity;
                    this.objStarrySkyEffect.transform.localScale = Vector3.one;
                    this.objStarrySkyEffect.SetActive(true);
                });
            }
            if(this.yellowKeyAssetItem == null)
            {
                this.yellowKeyAssetItem = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "UIFX_Zhuxian_yellow");
                this.yellowKeyAssetItem.Load(delegate
                {
                    this.effectCount++;
                    this.objYellowKeyEffect = (UnityEngine.Object.Instantiate(this.yellowKeyAssetItem.Prefab) as GameObject);
                    this.objYellowKeyEffect.transform.parent = this.cachedGameObject.transform;
                    this.objYellowKeyEffect.transform.localPosition = Vector3.zero;
                    this.objYellowKeyEffect.transform.localRotation = Quaternion.identity;
                    this.objYellowKeyEffect.transform.localScale = Vector3.one;
                    // The yellow and blue key effects get an EffectClip and start inactive; they
                    // are only handed to MainKeyData for the key controls to use.
                    this.objYellowKeyEffect.AddComponent<EffectClip>();
                    this.objYellowKeyEffect.SetActive(false);
                });
            }
            if(this.blueKeyAssetItem == null)
            {
                this.blueKeyAssetItem = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "UIFX_Zhuxian_blue");
                this.blueKeyAssetItem.Load(delegate
                {
                    this.effectCount++;
                    this.objBlueKeyEffect = (UnityEngine.Object.Instantiate(this.blueKeyAssetItem.Prefab) as GameObject);
                    this.objBlueKeyEffect.transform.parent = this.cachedGameObject.transform;
                    this.objBlueKeyEffect.transform.localPosition = Vector3.zero;
                    this.objBlueKeyEffect.transform.localRotation = Quaternion.identity;
                    this.objBlueKeyEffect.transform.localScale = Vector3.one;
                    this.objBlueKeyEffect.AddComponent<EffectClip>();
                    this.objBlueKeyEffect.SetActive(false);
                });
            }
            // If any load never calls back, the coroutine keeps waiting and the page stays hidden.
            while(this.effectTotalCount != this.effectCount)
            {
                yield return null;
            }
            this.cachedGameObject.SetActive(true);
            this.taskWnd = wnd;
            this.ShowKeys();
            this.Root.SetActive(true);
            yield break;
        }
        
        /// <summary>
        /// Makes the clicked key the only selected one, then redraws every registered key so the
        /// previously selected key is redrawn as unselected.
        /// </summary>
        public void RefreshKeyStatus(KeyCtrl ctrl)
        {
            this.ResetAllMainKeyStatus();
            ctrl.CurrData.isSelected = true;
            this.RefrehAllCtrlStatus();
        }
        
        private void ResetAllMainKeyStatus()
        {
            for(int i = 0; i < this.mainKeyDataList.Count; i = i + 1)
            {
                this.mainKeyDataList[i].isSelected = false;
            }
        }
        
        private void RefrehAllCtrlStatus()
        {
            for(int i = 0; i < this.AllKeyList.Count; i = i + 1)
            {
                this.AllKeyList[i].RefreshBtnStatus();
            }
        }
        
        /// <summary>
        /// Rescales the music score effect each frame until the timer passes stopCalTime, following
        /// panel width changes during that first half-second.
        /// </summary>
        private void Update()
        {
            if(this.timer >= this.stopCalTime)
            {
                return;
            }
            this.timer += Time.deltaTime;
            this.CalculateEffectScale(this.objMusicScoreEffect);
        }
        
        /// <summary>
        /// Registers a key control once; null and repeated registrations are ignored.
        /// </summary>
        public void AddKeyCtrl(KeyCtrl ctrl)
        {
            if(null != ctrl && !this.AllKeyList.Contains(ctrl))
            {
                this.AllKeyList.Add(ctrl);
            }
        }
        
        /// <summary>
        /// Ignores null. Otherwise it makes config current and redraws the main pane on the left
        /// and the level pane on the right, in that order.
        /// </summary>
        public void RefreshInfo(Item_t_quest config)
        {
            if(config != null)
            {
                this.CurrConfig = config;
                this.RefreshMainTaskInfo();
                this.RefreshLevelTaskInfo();
            }
        }
        
        /// <summary>
        /// Shows the lock note when the player is below the main quest minimum level. Otherwise it
        /// fills name, level, model, progress, rewards and the one action element that fits the
        /// quest state.
        /// </summary>
        private void RefreshMainTaskInfo()
        {
            this.nodeLInfo.SetActive(false);
            this.nodeLLock.SetActive(false);
            this.mainUnlock = (ClientPlayer.Singleton.RoleInfo.Level >= Config_t_quest.Singleton.MainQuestMinLevel);
            if(this.mainUnlock)
            {
                if(this.CurrConfig != null)
                {
                    this.nodeLInfo.SetActive(true);
                    this.lblLTaskName.text = this.CurrConfig.f_TaskName;
                    this.lblLLevel.text = string.Format("LV:{0}", this.CurrConfig.f_TaskLevel);
                    this.ShowModelTex(this.CurrConfig.f_TaskLevel);
                    string schedule = string.Empty;
                    this.CurrMainQuestInfo = ClientTask.Singleton.GetQuestInfoById(this.CurrConfig.f_TaskId);
                    // Without server data the progress reads 0 over the target, for example "0/5".
                    if(this.CurrMainQuestInfo != null)
                    {
                        schedule = string.Format("{0}/{1}", this.CurrMainQuestInfo.Progress, this.CurrConfig.f_Value);
                    }
                    else
                    {
                        schedule = string.Format("{0}/{1}", 0, this.CurrConfig.f_Value);
                    }
                    this.lblMainSchedule.text = schedule;
                    this.ClearGoods();
                    List<ClientItemData> itemList = ClientTask.Singleton.GetQuestRewardById(this.CurrConfig.f_TaskId);
                    // Creates only the missing views: with 3 pooled views and 5 rewards, 2 are
                    // added and the grid is repositioned.
                    if(this.rewardItemCtrlList.Count < itemList.Count)
                    {
                        int missingCount = itemList.Count - this.rewardItemCtrlList.Count;
                        for(int i = 0; i < missingCount; i = i + 1)
                        {
                            GoodsItemCtrl goodsItem = NGUITools.AddChild(this.gridLGoods.gameObject, GoodsItemCtrl.prefab).GetComponent<GoodsItemCtrl>();
                            goodsItem.SetScale(0.6f);
                            this.rewardItemCtrlList.Add(goodsItem);
                        }
                        this.gridLGoods.repositionNow = true;
                    }
                    for(int j = 0; j < itemList.Count; j = j + 1)
                    {
                        this.rewardItemCtrlList[j].Show(itemList[j], false, false, true, true, 0, false, false, GoodsItemCtrl.goodItemStyle.Default);
                    }
                    // Hides the go button, the finish button's parent and the received mark before
                    // the state switch below shows at most one of them; with no quest data all
                    // three stay hidden.
                    this.btnLGo.SetActive(false);
                    this.btnLOver.transform.parent.gameObject.SetActive(false);
                    this.objGot.SetActive(false);
                    UISprite overSprite = this.btnLOver.GetComponent<UISprite>();
                    if(this.CurrMainQuestInfo != null)
                    {
                        if(this.CurrMainQuestInfo.EState == eQuestState.eQuestState_HasReward)
                        {
                            this.objGot.SetActive(true);
                        }
                        else if(this.CurrMainQuestInfo.EState == eQuestState.eQuestState_Accepted)
                        {
                            // Accepted quests show the go button when f_JumpPanel is 1, or a
                            // black, unclickable finish button when it is 0. Other values show
                            // nothing.
                            if(this.CurrConfig.f_JumpPanel == 1u)
                            {
                                this.btnLGo.SetActive(true);
                            }
                            else if(this.CurrConfig.f_JumpPanel == 0u)
                            {
                                this.mainOverCanClick = false;
                                overSprite.color = Color.black;
                                this.btnLOver.transform.parent.gameObject.SetActive(true);
                            }
                        }
                        else if(this.CurrMainQuestInfo.EState == eQuestState.eQuestState_Completed)
                        {
                            // Only a Completed quest gets a white finish button that accepts
                            // clicks.
                            this.mainOverCanClick = true;
                            overSprite.color = Color.white;
                            this.btnLOver.transform.parent.gameObject.SetActive(true);
                        }
                    }
                }
            }
            else
            {
                this.lblLOpenTips.text = string.Format(Localization.Get("Task_MainOpenLv"), Config_t_quest.Singleton.MainQuestMinLevel);
                this.nodeLLock.SetActive(true);
            }
        }
        
        /// <summary>
        /// Shows the unlock model of the given level if the levellock config has one, or the
        /// placeholder otherwise. It also decides whether the receive-all button is active.
        /// </summary>
        private void ShowModelTex(uint level)
        {
            Item_t_levellock item_t_levellock = Config_t_levellock.Singleton.GetShowByLevel(level);
            this.showModel.SetActive(item_t_levellock != null);
            this.noShowModel.SetActive(item_t_levellock == null);
            // The building button appears once the player reaches the current quest's task level,
            // whether or not a model exists.
            this.btnModelGoto.SetActive(ClientPlayer.Singleton.RoleInfo.Level >= this.CurrConfig.f_TaskLevel);
            bool hasCompleted = false;
            // Scans main quests at or below the player level, each with its level quests, and
            // stops once one main quest is Completed. The result matches the set ClickAllReceive
            // submits.
            foreach(Item_t_quest item_t_quest in Config_t_quest.Singleton.MainList)
            {
                if((int) ClientPlayer.Singleton.RoleInfo.Level >= item_t_quest.f_TaskLevel)
                {
                    ClientQuestData questInfoById = ClientTask.Singleton.GetQuestInfoById(item_t_quest.f_TaskId);
                    if(questInfoById != null && questInfoById.EState == eQuestState.eQuestState_Completed)
                    {
                        hasCompleted = true;
                        break;
                    }
                    List<Item_t_quest> levelConfigListById = Config_t_quest.Singleton.GetLevelConfigListById(item_t_quest.f_TaskId);
                    if(levelConfigListById != null)
                    {
                        for(int i = 0; i < levelConfigListById.Count; i = i + 1)
                        {
                            questInfoById = ClientTask.Singleton.GetQuestInfoById(levelConfigListById[i].f_TaskId);
                            if(questInfoById != null && questInfoById.EState == eQuestState.eQuestState_Completed)
                            {
                                hasCompleted = true;
                                break;
                            }
                        }
                    }
                }
            }
            // Active and inactive versions of the receive-all button are toggled as a pair, so
            // exactly one is visible.
            this.btnAllReceive.SetActive(hasCompleted);
            this.btnAllReceiveNo.SetActive(!hasCompleted);
            if(item_t_levellock != null)
            {
                this.lblLDesc.text = item_t_levellock.f_FuncName;
                this.modelTex.SetMainTexture("GrowthLine", item_t_levellock.f_IconName, true, false, false);
            }
        }
        
        private void ClearGoods()
        {
            for(int i = 0; i < this.rewardItemCtrlList.Count; i = i + 1)
            {
                this.rewardItemCtrlList[i].Hide();
            }
        }
        
        /// <summary>
        /// Jumps to the panel for the quest's completion type, taken from the config's f_Event,
        /// with the task window as both source and return target.
        /// </summary>
        private void ClickMainGoBtn(GameObject go)
        {
            if(this.CurrMainQuestInfo != null)
            {
                Item_t_quest config = Config_t_quest.Singleton.GetConfig(this.CurrMainQuestInfo.QuestID);
                EQuest_Complete_Type eventSortType = (EQuest_Complete_Type) ((int) config.f_Event);
                CommonFunJump.Singleton.QuestJump(eventSortType, UIFlag.ui_task, UIFlag.ui_task);
            }
        }
        
        /// <summary>
        /// Submits the shown main quest through the task window, only when it is Completed and the
        /// window has been set.
        /// </summary>
        private void ClickMainOverBtn(GameObject go)
        {
            if(!this.mainOverCanClick)
            {
                return;
            }
            if(null != this.taskWnd && this.CurrMainQuestInfo != null)
            {
                this.taskWnd.SendMsgSubmitQuest(this.CurrMainQuestInfo.QuestID);
            }
        }
        
        /// <summary>
        /// Opens the world map building of the current level's unlock model. GetBuildName maps the
        /// icon name first, and Enum.Parse requires the mapped name to be a BuildingType member.
        /// </summary>
        private void ClickMainModelGoto(GameObject go)
        {
            Item_t_levellock showByLevel = Config_t_levellock.Singleton.GetShowByLevel(this.CurrConfig.f_TaskLevel);
            WorldMapView.BuildingType type = (WorldMapView.BuildingType) Enum.Parse(typeof(WorldMapView.BuildingType), this.GetBuildName(showByLevel.f_IconName));
            Common.AppInterface.GUIModule.WorldMapCtrl.OpenBuilding(type, UIFlag.ui_task);
        }
        
        /// <summary>
        /// Collects every Completed main and level quest at or below the player level and submits
        /// them in one batch. With nothing to submit it only refreshes the keys.
        /// </summary>
        private void ClickAllReceive(GameObject go)
        {
            List<uint> questIds = new List<uint>();
            foreach(Item_t_quest item_t_quest in Config_t_quest.Singleton.MainList)
            {
                if((int) ClientPlayer.Singleton.RoleInfo.Level >= item_t_quest.f_TaskLevel)
                {
                    ClientQuestData questInfoById = ClientTask.Singleton.GetQuestInfoById(item_t_quest.f_TaskId);
                    if(questInfoById != null && questInfoById.EState == eQuestState.eQuestState_Completed)
                    {
                        questIds.Add(questInfoById.QuestID);
                    }
                    List<Item_t_quest> levelConfigListById = Config_t_quest.Singleton.GetLevelConfigListById(item_t_quest.f_TaskId);
                    if(levelConfigListById != null)
                    {
                        for(int i = 0; i < levelConfigListById.Count; i = i + 1)
                        {
                            questInfoById = ClientTask.Singleton.GetQuestInfoById(levelConfigListById[i].f_TaskId);
                            if(questInfoById != null && questInfoById.EState == eQuestState.eQuestState_Completed)
                            {
                                questIds.Add(questInfoById.QuestID);
                            }
                        }
                    }
                }
            }
            if(questIds.Count > 0)
            {
                ClientTask.Singleton.SendMsgBatchSubmitQuest(questIds);
            }
            else
            {
                this.ShowKeys();
            }
        }
        
        /// <summary>
        /// Maps the two icon names that differ from their building name and returns every other
        /// name unchanged.
        /// </summary>
        private string GetBuildName(string buildName)
        {
            switch(buildName)
            {
                case "Home":
                    return "DanceRegiment";
                case "DanceRegiment":
                    return "Idol";
                default:
                    return buildName;
            }
        }
        
        /// <summary>
        /// Picks the key to focus. First it looks for the key whose main quest or one of its level
        /// quests matches the id from CalMinIndexHadReward, then for the key at the player's level.
        /// It marks the match selected and returns null when neither search matches.
        /// </summary>
        private MainKeyData GetCurrLevelData()
        {
            uint rewardQuestId = ClientTask.Singleton.CalMinIndexHadReward();
            for(int i = 0; i < this.mainKeyDataList.Count; i = i + 1)
            {
                if(this.mainKeyDataList[i].config.f_TaskId == rewardQuestId)
                {
                    this.mainKeyDataList[i].isSelected = true;
                    return this.mainKeyDataList[i];
                }
                List<Item_t_quest> listLevelConfig = this.mainKeyDataList[i].listLevelConfig;
                for(int j = 0; j < listLevelConfig.Count; j = j + 1)
                {
                    if(listLevelConfig[j].f_TaskId == rewardQuestId)
                    {
                        this.mainKeyDataList[i].isSelected = true;
                        return this.mainKeyDataList[i];
                    }
                }
            }
            // Fallback when no key owns the returned quest id: the key whose task level equals the
            // player level.
            for(int k = 0; k < this.mainKeyDataList.Count; k = k + 1)
            {
                if(ClientPlayer.Singleton.RoleInfo.Level == (ushort) this.mainKeyDataList[k].config.f_TaskLevel)
                {
                    this.mainKeyDataList[k].isSelected = true;
                    return this.mainKeyDataList[k];
                }
            }
            return null;
        }
        
        /// <summary>
        /// Sets the wrap range to whole pages only: 12 keys give 12 / 5 - 1 = 1, so rows 0 and 1.
        /// Each row is filled through UpdateContentMainKey.
        /// </summary>
        private void InitShowAllKey()
        {
            this.keyWrapContent.minIndex = 0;
            this.keyWrapContent.maxIndex = this.nowCount / 5 - 1;
            this.keyWrapContent.onInitializeItem = new UIWrapContent.OnInitializeItem(this.UpdateContentMainKey);
            this.keyWrapContent.UpdateAllItem(false);
        }
        
        /// <summary>
        /// Clears every selection, focuses the key from GetCurrLevelData, scrolls the key panel to
        /// that key's page, and redraws all rows. When no key is found it only redraws.
        /// </summary>
        private void RefreshPanel()
        {
            this.ResetAllMainKeyStatus();
            MainKeyData currLevelData = this.GetCurrLevelData();
            if(currLevelData != null && currLevelData.config != null)
            {
                this.CurrConfig = currLevelData.config;
                this.RefreshInfo(currLevelData.config);
                // Key index 12 gives page 2 and a clip offset of 1365 * 2 + 60 = 2790; page 0
                // always uses initXOff.
                int page = currLevelData.index / this.perPageKeyCount;
                if(page > 0)
                {
                    this.clipOff = new Vector2(this.offX * (float) page + this.GetOffXByIndex(page), 0f);
                }
                else
                {
                    this.clipOff = new Vector2(this.initXOff, 0f);
                }
                this.panelHelper.SetPanelClipOff(this.clipOff);
            }
            this.keyWrapContent.UpdateAllItem(false);
        }
        
        /// <summary>
        /// Extra offset added to the clip position of a page: 50 up to page 1, 60 for pages 2 to 4,
        /// 50 for 5 and 6, 35 for 7 to 9, and 0 from 10 on.
        /// </summary>
        private float GetOffXByIndex(int index)
        {
            if(index <= 1)
            {
                return 50f;
            }
            if(index >= 2 && index <= 4)
            {
                return 60f;
            }
            if(index >= 5 && index <= 6)
            {
                return 50f;
            }
            if(index >= 7 && index <= 9)
            {
                return 35f;
            }
            if(index >= 10)
            {
                return 0f;
            }
            return 0f;
        }
        
        /// <summary>
        /// Fills one row of keys, passing the row index, the constant 3 and the whole key data
        /// list. Rows outside the key count are deactivated.
        /// </summary>
        private void UpdateContentMainKey(GameObject go, int index, int realIndex)
        {
            UI_MainTaskRow row = go.GetComponent<UI_MainTaskRow>();
            if(realIndex >= 0 && realIndex < this.nowCount)
            {
                row.InitData(realIndex, 3, this.mainKeyDataList, this);
            }
            else
            {
                go.gameObject.SetActive(false);
            }
        }
        
        /// <summary>
        /// Shows the lock note when the player is below the branch quest minimum level. Otherwise
        /// it loads the level quests for the current task level into the wrap list, with a no-quest
        /// note when the list is empty.
        /// </summary>
        private void RefreshLevelTaskInfo()
        {
            this.nodeRLock.SetActive(false);
            this.nodeNoTips.SetActive(false);
            this.nodeRInfo.SetActive(false);
            this.btnLOverNolink.SetActive(false);
            this.levelUnock = (ClientPlayer.Singleton.RoleInfo.Level >= Config_t_quest.Singleton.BranchQuestMinLevel);
            if(this.levelUnock)
            {
                if(this.CurrConfig != null)
                {
                    this.nodeRInfo.SetActive(true);
                    this.lblRLevel.text = string.Format("LV:{0}", this.CurrConfig.f_TaskLevel);
                    this.currLevelDataList = Config_t_quest.Singleton.GetLevelConfigListByLevel(this.CurrConfig.f_TaskLevel);
                    this.nowInfoCount = this.currLevelDataList.Count;
                    this.nodeNoTips.SetActive(this.nowInfoCount <= 0);
                    UICoroutine.uiCoroutine.StartCoroutine(this.ShowLevelInfo(true));
                }
            }
            else
            {
                this.lblROpenTips.text = string.Format(Localization.Get("Task_BranchOpenLv"), Config_t_quest.Singleton.BranchQuestMinLevel);
                this.nodeRLock.SetActive(true);
            }
        }
        
        /// <summary>
        /// Creates the cells once and fills levelCtrlList in cell order. It then waits a frame
        /// before setting the item range and resetting either the whole panel or only the child
        /// positions.
        /// </summary>
        private IEnumerator ShowLevelInfo(bool isResetPanel)
        {
            if(!this.contentHelper.WasInitPrefab)
            {
                List<GameObject> cells = this.contentHelper.PrepareCell(this.branchPrefab);
                for(int i = 0; i < cells.Count; i = i + 1)
                {
                    cells[i].SetActive(false);
                    LevelTaskCtrl taskCtrl = cells[i].GetComponent<LevelTaskCtrl>();
                    this.levelCtrlList.Add(taskCtrl);
                }
            }
            // Waiting a frame gives the new cells their first update before the helper positions
            // them and asks for their contents.
            yield return null;
            this.contentHelper.SetItemRange(this.nowInfoCount);
            if(isResetPanel)
            {
                this.contentHelper.ResetPanelAndClildPos();
            }
            else
            {
                this.contentHelper.ResetChildPositions();
            }
            yield break;
        }
        
        /// <summary>
        /// The minIndex argument is the data index for the cell at wrapIndex; indexes past the
        /// current level list hide the cell.
        /// </summary>
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if(minIndex >= this.nowInfoCount)
            {
                this.levelCtrlList[wrapIndex].Hide();
            }
            else
            {
                this.levelCtrlList[wrapIndex].Show(this.currLevelDataList[minIndex], this.taskWnd);
            }
        }
        
        /// <summary>
        /// Destroys the music score and starry sky asset items and clears their fields, so the next
        /// AsyncShowUI loads them again; the key effect assets are kept.
        /// </summary>
        public void Clear()
        {
            if(this.musicScoreAssetItem != null)
            {
                this.musicScoreAssetItem.Destroy();
                this.musicScoreAssetItem = null;
            }
            if(this.starrySkyAssetItem != null)
            {
                this.starrySkyAssetItem.Destroy();
                this.starrySkyAssetItem = null;
            }
        }
    }
}
