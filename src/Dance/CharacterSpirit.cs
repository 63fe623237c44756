/*
 * Runs a spirit companion for a Player, from asset loading through placement, state changes and
 * teardown. The constructor reads the spirit's config and prepares its model asset, and BeginLoad
 * loads that asset asynchronously. SpiritTakeOut then clones the model beside the owner and starts
 * a SpiritStateController in idle, which Update ticks once loading has finished. Avatar mode
 * parents the spirit to its owner at 1.5 scale, and EndAvatar puts it back beside the owner and
 * resumes following. A billboard name label, a foot shadow and a timed bubble effect are created
 * on demand, and Destroy releases the model and the loaded assets.
 */
using UnityEngine;
using System;
using Common;
using Dance;
using NewPlayer;
using Dance.Behavior;

namespace Dance
{
    /// <summary>
    /// 角色精灵
    /// </summary>
    public class CharacterSpirit
    {
        /// <summary>
        /// (灰精灵)精灵资源
        /// </summary>
        private ModelAssetItem spiritAsset = null;

        /// <summary>
        /// (灰精灵)资源加载完毕
        /// </summary>
        private bool loadCompleted = false;

        /// <summary>
        /// 精灵GameObject
        /// </summary>
        public GameObject SpiritObject = null;

        /// <summary>
        /// 拥有者，场景中角色
        /// </summary>
        public Player owner = null;

        /// <summary>
        /// (灰精灵)模型文件名
        /// </summary>
        private string modelName = string.Empty;

        /// <summary>
        /// 精灵ID
        /// 0：代表普通精灵
        /// </summary>
        private uint spiritID = 0;

        /// <summary>
        /// 精灵配置数据
        /// </summary>
        private Item_t_spirit config = null;
        public Item_t_spirit ConfigData
        {
            get { return config; }
        }

        /// <summary>
        /// (灰精灵)资源加载完成回调
        /// </summary>
        private Action loadCallback = null;

        // SpiritObject.
        private Animation anim = null;

        // 状态机.
        public SpiritStateController spiritStateCtrl = null;

        // 精灵影子.
        private ModelAssetItem shadowAsset = null;

        /// <summary>
        /// top bip name.
        /// </summary>
        private const string topBipName = "gua_01";

        /// <summary>
        /// gua point.
        /// </summary>
        private Transform topTrans = null;
        /// <summary>
        /// Found on first read by scanning SpiritObject and its descendants for the "gua_01" node,
        /// then cached. GetComponentsInChildren skips inactive objects, so if the node is not found
        /// the result is null and the scan repeats on the next read.
        /// </summary>
        public Transform TopTrans
        {
            get
            {
                if (topTrans == null)
                {
                    Transform[] list = SpiritObject.GetComponentsInChildren<Transform>();
                    for (int i = 0, max = list.Length; i < max; ++i)
                    {
                        if (list[i].name.Equals(topBipName))
                        {
                            topTrans = list[i];
                            break;
                        }
                    }
                }
                return topTrans;
            }
        }

        /// <summary>
        /// when loading scene,enabled collider for top ray.
        /// </summary>
        private bool isAddCollider = false;

        /// <summary>
        /// is follow role move.true:is mpve;false:stay
        /// </summary>
        private bool isFollowMove = false;

        //[脚部跟随节点]
        private Transform footTrans = null;

        //[头顶信息]
        private Modules.UI.UI_Billboard_SpiritTopUI topUI = null;

        /// <summary>
        /// 气泡特效资源
        /// </summary>
        private EffectAssetItem bubbleAsset = null;

        /// <summary>
        /// 气泡特效对象
        /// </summary>
        private GameObject bubbleEffObj = null;

        /// <summary>
        /// 气泡特效定时器
        /// </summary>
        private Timer bubbleEffTimer = null;

        /// <summary>
        /// 动作动画
        /// </summary>
        private const string actionAnimName1 = "action_1";
        private const string actionAnimName2 = "action_2";

        /// <summary>
        /// The id needs an entry in Config_t_spirit, because its resource name is read straight
        /// from the config. The model asset is only created here and is loaded later by BeginLoad;
        /// isAddCollider is applied when the model is cloned.
        /// </summary>
        public CharacterSpirit(uint spiritID, bool isAddCollider = false)
        {
            this.spiritID = spiritID;
            this.isAddCollider = isAddCollider;
            config = Config_t_spirit.Singleton.GetConfigById(spiritID);
            modelName = config.f_SpiritResources;
            spiritAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelSpirit, modelName);
        }

        /// <summary>
        /// 精灵ID
        /// </summary>
        public uint SpiritID
        {
            get { return spiritID; }
        }

        /// <summary>
        /// 开始加载精灵资源
        /// </summary>
        /// <param name="callback"></param>
        public void BeginLoad(Action callback)
        {
            // Only the latest callback is kept. If the asset has already finished loading, the
            // callback runs at once and nothing is loaded again.
            loadCallback = callback;

            if (!loadCompleted)
            {
                spiritAsset.Load(loadComplete);
            }
            else
            {
                if (loadCallback != null)
                    loadCallback();
            }
        }

        /// <summary>
        /// 加载完毕
        /// </summary>
        private void loadComplete()
        {
            loadCompleted = true;

            if (loadCallback != null)
                loadCallback();
        }

        public void Update()
        {
            // The state controller exists only after SpiritTakeOut, so before that Update does
            // nothing even when loading has finished.
            if (loadCompleted)
            {
                if (null != spiritStateCtrl)
                    spiritStateCtrl.Update();
            }
        }

        /// <summary>
        /// 精灵出场
        /// </summary>
        /// <param name="character"></param>
        public void SpiritTakeOut(Player character)
        {
            // owner must be assigned before CreateModel and InitState, both of which read it; the
            // model prefab must already be loaded.
            owner = character;
            CreateModel();

            InitState();
        }

        /// <summary>
        /// 精灵归位
        /// </summary>
        private void SpiritRest()
        {
            // Clearing the controller stops Update from ticking states for the destroyed object;
            // nothing happens when the spirit was never taken out.
            if (owner != null)
            {
                spiritStateCtrl = null;

                GameObject.Destroy(SpiritObject);

                owner = null;
            }
        }

        /// <summary>
        /// 克隆精灵
        /// </summary>
        private void CreateModel()
        {
            SpiritObject = GameObject.Instantiate(spiritAsset.Prefab) as GameObject;
            anim = SpiritObject.GetComponent<Animation>();

            if (owner != null)
            {
                //skip shadow.
                foreach (var meshRenderer in SpiritObject.GetComponentsInChildren<SkinnedMeshRenderer>())
                {
                    meshRenderer.receiveShadows = false;
                }

                //follow player position.
                SpiritObject.transform.parent = owner.transform.parent;
                SpiritObject.transform.localScale = owner.transform.localScale;
                SpiritObject.transform.localRotation = owner.transform.localRotation;
                // The offset is the owner's forward vector turned 90 degrees about the world Y
                // axis and scaled by 0.5. An owner at the origin facing +Z puts the spirit at
                // (0.5, 0, 0), half a unit to its right.
                SpiritObject.transform.position = owner.transform.position + Quaternion.Euler(0, 90, 0) * owner.transform.forward * 0.5f;

                if (owner.gameObject.layer != SpiritObject.layer)
                {
                    CommonFunc.SetLayer(SpiritObject, owner.gameObject.layer);
                }

                if (isAddCollider)
                {
                    AddSelfCollider();
                }
            }
        }

        /// <summary>
        /// add self collide for top;
        /// </summary>
        public void AddSelfCollider()
        {
            // Builds a capsule standing on the model's pivot, with radius 0.25 and its center at
            // half the configured height. A height of 1.2 gives a center at 0.6 and a capsule
            // spanning 0 to 1.2 above the pivot. The object is renamed to TagName.SelfSpirit, and
            // owner must be set because its layer is read.
            if (SpiritObject != null)
            {
                CapsuleCollider cc = SpiritObject.AddComponent<CapsuleCollider>();
                cc.height = config.f_SpiritModeHeight;
                cc.radius = 0.25f;
                cc.center = new Vector3(0, cc.height * 0.5f, 0);
                SpiritObject.name = TagName.SelfSpirit;

                if (owner.gameObject.layer != SpiritObject.layer)
                {
                    CommonFunc.SetLayer(SpiritObject, owner.gameObject.layer);
                }
            }
        }

        /// <summary>
        /// 初始化状态
        /// </summary>
        private void InitState()
        {
            spiritStateCtrl = new SpiritStateController(owner, this);

            SpiritIdleState idltState = SpiritStateFactory.GetIdleState();

            spiritStateCtrl.ChangeState(idltState);
        }

        /// <summary>
        /// 精灵归位
        /// </summary>
        public void ResetPosition()
        {
            // Same placement as CreateModel, applied again to bring the spirit back beside its
            // owner, for example after avatar mode.
            if (owner != null)
            {
                //follow player position.
                SpiritObject.transform.parent = owner.gameObject.transform.parent;
                SpiritObject.transform.localScale = owner.gameObject.transform.localScale;
                SpiritObject.transform.localRotation = owner.gameObject.transform.localRotation;
                SpiritObject.transform.position = owner.transform.position + Quaternion.Euler(0, 90, 0) * owner.transform.forward * 0.5f;
            }
        }

        /// <summary>
        /// 精灵跟随
        /// </summary>
        public void FollowCharacter()
        {
            SpiritFollowState followState = SpiritStateFactory.GetFollowState();

            spiritStateCtrl.ChangeState(followState);
        }

        /// <summary>
        /// 播放等待动画
        /// </summary>
        public void PlayIdleAnim()
        {
            // isFollowMove records which clip was last requested; PlayeRandomActionAnim reads it
            // so action clips play only while the spirit stands still.
            anim.CrossFade("idle");
            isFollowMove = false;
        }

        /// <summary>
        /// 播放跑步动画
        /// </summary>
        public void PlayMoveAnim()
        {
            anim.CrossFade("move");
            isFollowMove = true;
        }

        /// <summary>
        /// 精灵切换为变身状态
        /// </summary>
        public void BeginAvatar()
        {
            // idle status.
            Stop();

            //set base state.
            if (owner != null)
            {
                // Stop has already put the state machine in idle. The spirit becomes a child of
                // the owner at its local origin with AvatarScale, so it moves with the owner, and
                // its collider is disabled. topUI must exist, since it is hidden below without a
                // null check.
                SpiritObject.transform.parent = owner.transform;
                SpiritObject.transform.localScale = AvatarScale;
                SpiritObject.transform.localRotation = Quaternion.identity;
                SpiritObject.transform.localPosition = Vector3.zero;

                CapsuleCollider cc = SpiritObject.GetComponent<CapsuleCollider>();
                if (cc != null)
                {
                    cc.enabled = false;
                }

                //top ui
                topUI.cachedGameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 精灵切换为变身状态
        /// </summary>
        public void BeginAvatarByUI()
        {
            //set base state.
            if (owner != null)
            {
                // Unlike BeginAvatar, this leaves the state machine and collider as they are and
                // tolerates a missing top UI.
                SpiritObject.transform.parent = owner.transform;
                SpiritObject.transform.localScale = AvatarScale;
                SpiritObject.transform.localRotation = Quaternion.identity;
                SpiritObject.transform.localPosition = Vector3.zero;

                //top ui
                if (topUI != null)
                {
                    topUI.cachedGameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 精灵切换为普通状态
        /// </summary>
        public void EndAvatar()
        {
            // revert status.
            topUI.cachedGameObject.SetActive(true);
            // Like BeginAvatar, this needs topUI. When owner is set, ResetPosition then replaces
            // this scale with the owner's local scale and re-parents the spirit beside the owner
            // before following restarts.
            SpiritObject.transform.localScale = Vector3.one;
            ResetPosition();
            FollowCharacter();
            CapsuleCollider cc = SpiritObject.GetComponent<CapsuleCollider>();
            if (cc != null)
            {
                cc.enabled = true;
            }
        }

        /// <summary>
        /// 停止动
        /// </summary>
        public void Stop()
        {
            // Needs spiritStateCtrl, so it works only after SpiritTakeOut.
            SpiritIdleState idltState = SpiritStateFactory.GetIdleState();

            spiritStateCtrl.ChangeState(idltState);
        }

        /// <summary>
        /// 跟随节点
        /// </summary>
        public Transform FootTrans
        {
            get
            {
                // Created once under SpiritObject with an identity local pose and the spirit's
                // layer. Its FollowPosition targets "Bip001" with x and z set; Transform.Find
                // without a path searches only direct children.
                if (null == footTrans)
                {
                    //create root node.
                    GameObject root = new GameObject("FootRoot");
                    footTrans = root.transform;
                    footTrans.parent = SpiritObject.transform;
                    footTrans.localPosition = Vector3.zero;
                    footTrans.localRotation = Quaternion.identity;
                    footTrans.localScale = Vector3.one;
                    root.layer = SpiritObject.layer;
                    FollowPosition fp = root.AddComponent<FollowPosition>();
                    fp.x = true;
                    fp.z = true;
                    fp.targetTrans = SpiritObject.transform.Find("Bip001");//跟随节点
                }

                return footTrans;
            }
        }

        /// <summary>
        /// 加载脚底光影资源
        /// </summary>
        public void LoadShadow()
        {
            // The shadow asset is loaded only once, and later calls do nothing until Destroy
            // clears it. The clone is parented to FootTrans at 0.6 scale.
            if (null == shadowAsset)
            {
                shadowAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_Char, "char_shadow");
                shadowAsset.Load(() =>
                {
                    GameObject footObj = GameObject.Instantiate(shadowAsset.Prefab) as GameObject;
                    footObj.transform.parent = FootTrans;
                    footObj.transform.localPosition = Vector3.zero;
                    footObj.transform.localRotation = Quaternion.identity;
                    footObj.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    footObj.SetActive(true);
                });
            }
        }

        /// <summary>
        /// 显示头顶UI
        /// </summary>
        /// <param name="spiritName"></param>
        /// <param name="ca"></param>
        /// <param name="isShowTop"></param>
        public void ShowTopUI(string spiritName, Camera ca, bool isShowTop = true)
        {
            // Any previous label is recycled first. An empty name falls back to the configured
            // spirit name, and the label is still created when isShowTop is false, just left
            // inactive.
            HideTopUI();

            // create top ui.
            topUI = AppInterface.GUIModule.BillboardUI.GetSpiritTopUI(TopTrans, ca);
            topUI.Show(spiritName == string.Empty ? ConfigData.f_SpiritName : spiritName, ConfigData.f_SpiritQuality, false);
            topUI.gameObject.SetActive(isShowTop);
        }

        public void HideTopUI()
        {
            // Returns the label to the billboard module; the topUI field itself is not cleared.
            if (topUI != null)
            {
                AppInterface.GUIModule.BillboardUI.RecycleSpiritUI(topUI);
            }
        }

        public void ChangeName(string spiritName, bool isShow)
        {
            // Needs ShowTopUI to have run, since topUI is used without a check.
            topUI.Show(spiritName == string.Empty ? ConfigData.f_SpiritName : spiritName, ConfigData.f_SpiritQuality, false);
            SetTopActive(isShow);
        }

        /// <summary>
        /// Hiding stops the spirit in idle and showing restarts following, both through
        /// spiritStateCtrl. The model object itself is toggled only while the spirit has an owner.
        /// </summary>
        public void SetActive(bool value)
        {
            // top ui;
            if (topUI != null)
            {
                topUI.cachedGameObject.SetActive(value);
            }

            // self;
            if (!value)
            {
                Stop();
            }
            else
            {
                FollowCharacter();
            }

            if (owner != null)
            {
                SpiritObject.SetActive(value);
            }
        }

        public void SetTopActive(bool value)
        {
            // top ui;
            if (topUI != null)
            {
                topUI.cachedGameObject.SetActive(value);
            }
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public void Destroy()
        {
            // SpiritRest destroys the cloned model first, and then the assets are released.
            // shadowAsset is cleared so that LoadShadow can load it again.
            SpiritRest();

            spiritAsset.Destroy();

            if (shadowAsset != null)
            {
                shadowAsset.Destroy();
                shadowAsset = null;
            }

            HideTopUI();

            if (null != bubbleAsset)
            {
                bubbleAsset.Destroy();
            }
        }

        /// <summary>
        /// 播放气泡
        /// </summary>
        public void PlayBubbleEffect()
        {
            // The first call creates and loads the effect, and once it has loaded shows it at head
            // height (f_SpiritModeHeight) for 3 seconds. Later calls act only after that load has
            // finished: they remove any pending timer so an earlier timeout cannot hide the new
            // display, then show the effect for 4 seconds. Calls made while the first load is
            // still in progress do nothing.
            if (null == bubbleAsset)//未加载
            {
                bubbleAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Bubble");
                bubbleAsset.Load(() =>
                {
                    bubbleEffObj = GameObject.Instantiate(bubbleAsset.Prefab) as GameObject;
                    //root.
                    bubbleEffObj.transform.parent = SpiritObject.transform;
                    bubbleEffObj.transform.localPosition = new Vector3(0, config.f_SpiritModeHeight, 0);
                    bubbleEffObj.transform.localRotation = Quaternion.identity;
                    bubbleEffObj.transform.localScale = Vector3.one;
                    bubbleEffObj.SetActive(true);

                    bubbleEffTimer = TimerManager.AddTimerReturn(3f, OnBubbleEffectTimeDown);
                });
            }
            else//已经加载
            {
                if (bubbleAsset.IsLoadComplete)
                {
                    if (null != bubbleEffTimer)
                    {
                        TimerManager.Remove(bubbleEffTimer);
                        bubbleEffTimer = null;
                    }

                    bubbleEffObj.SetActive(true);

                    bubbleEffTimer = TimerManager.AddTimerReturn(4f, OnBubbleEffectTimeDown);
                }
            }
        }

        /// <summary>
        /// 动作动画0-1
        /// </summary>
        public void PlayeRandomActionAnim()
        {
            // Allowed only in idle, or while following and not moving; && binds tighter than ||,
            // so the follow case needs both conditions. Random.Range(0, 2) on ints returns 0 or 1,
            // picking action_1 or action_2 with equal chance.
            if (spiritStateCtrl.CurrState.State == eSpiritState.SpiritIdle || 
                spiritStateCtrl.CurrState.State == eSpiritState.SpiritFollow && !isFollowMove)
            {
                SpiritOnceAnimState idlContAnimState = SpiritStateFactory.GetOnceAnimState(UnityEngine.Random.Range(0, 2) == 0 ? actionAnimName1 : actionAnimName2);
                spiritStateCtrl.ChangeState(idlContAnimState);
            }
        }

        private void OnBubbleEffectTimeDown()
        {
            // Clearing the reference means the next PlayBubbleEffect will not try to remove a
            // timer that has already fired.
            bubbleEffTimer = null;
            if (null != bubbleEffObj)
            {
                bubbleEffObj.SetActive(false);
            }
        }

        /// <summary>
        /// avatar状态缩放。
        /// </summary>
        private static Vector3 AvatarScale = new Vector3(1.5f, 1.5f, 1.5f);
    }
}
