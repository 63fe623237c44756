/*
 * Drives one baby or child character on the client: the constructor reads its configuration,
 * BeginLoad starts loading the model, the default costume pieces and the idle and move clips, and
 * OnLoadComplete builds the character once every one of those loads has reported back. After that,
 * an outside manager calls Update and LateUpdate each frame to tick the state controller, the
 * emotion controller and a timer for random speech. Costumes are tracked in two layers:
 * mOriginCostumeDic holds the item ID each slot should wear, mCurrentCostumeDic holds the pieces
 * actually on the model, and both follow the same conflict rules between whole-body and part
 * slots, with default pieces filling the slots that open up. Clips are loaded on demand by name
 * and added to the model's Animation component before they are cross-faded, and riding, flying and
 * card states change which clip names are chosen.
 */
using UnityEngine;
using System.Collections.Generic;
using ClientData;
using Common;
using JallaRa;
using Baby.Behavior;
using NewPlayer;
using System;
using Dance;
using JallaRa.Network.Utility;

namespace Baby
{
    /// <summary>
    /// A plain class rather than a MonoBehaviour, so gameObject and transform are ordinary
    /// properties that stay null until OnLoadComplete instantiates the model, and nothing here runs
    /// each frame unless a manager calls Update and LateUpdate.
    /// </summary>
    public class Baby : IBabyCostumeFun, Dance.IDancerController
    {
        /// <summary>
        /// Passed to the load callback and used to pick and broadcast speech lines, so a manager
        /// holding several babies can tell which one finished loading or is talking.
        /// </summary>
        public uint OwnerID { get; private set; }

        #region 动作
        /// <summary>
        /// Looked up lazily and cached; before the model is instantiated gameObject is null, so
        /// this returns null and callers that dereference it need the load to be finished.
        /// </summary>
        public UnityEngine.Animation BabyAnim
        {
            get
            {
                if (mBabyAnim == null && gameObject != null)
                {
                    mBabyAnim = gameObject.GetComponent<Animation>();
                }
                return mBabyAnim;
            }
        }

        /// <summary>
        /// Base clip names for the two stages; the constructor copies one pair into IdleAnimName
        /// and MoveAnimName, and Fly and Land swap in the fly pair.
        /// </summary>
        private const string BabyIdleAnimName = "baby_daiji";
        private const string BabyMoveAnimName = "baby_zoulu";
        private const string ChildIdleAnimName = "Child_daiji";
        private const string ChildMoveAnimName = "Child_paobu";
        private const string ChildIdleFlyAnimName = "Child_daiji_fly";
        private const string ChildMoveFlyAnimName = "Child_paobu_fly";

        /// <summary>
        /// Keyed by clip name; an entry is added the first time a name is requested and removed
        /// only by Destroy, so each clip name is loaded at most once per baby.
        /// </summary>
        private Dictionary<string, Common.AnimAssetItem> mAnimationAssets = new Dictionary<string, Common.AnimAssetItem>();

        /// <summary>
        /// Asset folder for clips, chosen in the constructor from the stage and, for a child, also
        /// from the sex; every AnimAssetItem this class creates uses it.
        /// </summary>
        private string mAnimPath;

        /// <summary>
        /// Idle and move names can change at runtime through Fly and Land, so readers should not
        /// cache them.
        /// </summary>
        public string IdleAnimName { get; private set; }
        public string MoveAnimName { get; private set; }

        /// <summary>
        /// Last state started by AnimCrossFade; it is returned unchanged when a requested clip is
        /// not on the component yet.
        /// </summary>
        private AnimationState mCurrentAnimState;
        private Animation mBabyAnim;

        /// <summary>
        /// 播放或切换某动画
        /// </summary>
        /// <param name="_animName"></param>
        /// <param name="_fadeLength">动画渐变时间，0为没有渐变过程直接切换</param>
        public AnimationState AnimCrossFade(string _animName, float _fadeLength = 0.0f)
        {
            // A clip that is still loading, or was never added, is not on the component yet; the
            // call then plays nothing and returns the previous state, so callers that copy its
            // time use the old clip's time.
            if (BabyAnim.GetClip(_animName) == null)
            {
                return mCurrentAnimState;
            }
            else
            {
                // A zero length calls the one-argument CrossFade, which fades over Unity's default
                // length of 0.3 seconds rather than switching instantly.
                if (_fadeLength == 0.0f)
                {
                    BabyAnim.CrossFade(_animName);
                }
                else
                {
                    BabyAnim.CrossFade(_animName, _fadeLength);
                }
                // The state is read after the cross-fade is started, so it is the clip now fading
                // in, and the emotion controller receives that state together with the clip name.
                mCurrentAnimState = BabyAnim[_animName];
                if (mEmotionCtrl != null)
                {
                    mEmotionCtrl.SetEmotionData(mCurrentAnimState, _animName);
                }
                return mCurrentAnimState;
            }
        }

        /// <summary>
        /// Makes sure a clip is loaded and added to the Animation component before the callback
        /// runs. A name already known and loaded calls back at once, a name still loading gets its
        /// completion callback changed to one that adds the clip first, and a new name creates and
        /// loads an asset item.
        /// </summary>
        public void PrepareAnim(string _animName, System.Action callback)
        {
            // For a known name with a null callback, nothing happens at all, because the clip is
            // then either already added or will be added when its load finishes.
            if (mAnimationAssets.ContainsKey(_animName))
            {
                if (callback != null)
                {
                    if (mAnimationAssets[_animName].IsLoadComplete)
                    {
                        callback();
                    }
                    else
                    {
                        mAnimationAssets[_animName].ChangeCallback(delegate ()
                        {
                            // When the model does not exist yet, the clip is not added and the
                            // callback is skipped; for the idle and move clips OnLoadComplete adds
                            // every registered clip later.
                            if (BabyAnim != null)
                            {
                                BabyAnim.AddClip(mAnimationAssets[_animName].AnimClip, mAnimationAssets[_animName].Name);
                                if (callback != null)
                                {
                                    callback();
                                }
                            }
                        });
                    }
                }
            }
            else
            {
                // The item is registered before Load starts, so a second request for the same name
                // while it is loading takes the first branch instead of creating a second asset.
                AnimAssetItem item = new AnimAssetItem(mAnimPath, _animName, false);
                mAnimationAssets.Add(_animName, item);
                item.Load(delegate() 
                {
                    if (BabyAnim != null)
                    {
                        BabyAnim.AddClip(item.AnimClip, item.Name);
                        if (callback != null)
                        {
                            callback();
                        }
                    }
                });
            }
        }

        //播放常规动作，如站立、移动等
        public void PlayCommonAnim(string _animName)
        {
            // The cross-fade runs only after the clip is ready; if the model is missing when the
            // load finishes, nothing plays.
            PrepareAnim(_animName, delegate() 
            {
                AnimCrossFade(_animName);
            });
        }

        //播放一次性动作
        public void PlayOnceAnim(string _animName)
        {
            // One-shot clips go through the state machine instead of a direct cross-fade; the
            // factory builds the state for the clip name and the controller switches to it, which
            // needs StateController, so the load must be finished.
            BabyOnceAnimState state = BabyStateFactory.GetOnceAnimState(_animName);
            StateController.ChangeState(state);
        }

        //播放一次性可选动作，如待机动作，当在跑步状态下不播放
        public void PlayOnceOptionalAnimState(string animName)
        {
            // Checks the intended outfit, not IsRideOnVehicle, so any vehicle in the slot blocks
            // these clips even while its piece is still loading or the baby is not riding.
            if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.Vehicle))
            {
                return;
            }
            PrepareAnim(animName, delegate() 
            {
                // If the same clip is already playing it is rewound to time 0, so a repeated
                // request restarts it instead of letting it continue.
                if (BabyAnim.IsPlaying(animName))
                {
                    BabyAnim[animName].time = 0;
                }
                AnimCrossFade(animName);
            });
        }

        //播放待机动作
        public void PlayIdleAnim()
        {
            // The name depends on the vehicle; once the baby's clip is cross-faded, the vehicle's
            // own idle clip gets the same time so both models stay in step, for example a baby
            // state at 0.4 seconds sets the vehicle state to 0.4 seconds.
            string animName = GetBabyIdleAnimName();
            PrepareAnim(animName, delegate() 
            {
                AnimationState state = AnimCrossFade(animName);
                // IsRideOnVehicle is evaluated first and already requires mBabyVehicle to be
                // non-null, so the short-circuit protects the IsPutOn access.
                if (IsRideOnVehicle && mBabyVehicle.IsPutOn)
                {
                    AnimationState vel = mBabyVehicle.PlayIdleAnim();
                    if (vel != null)
                    {
                        vel.time = state.time;
                    }
                }
            });
        }

        //播放移动动作
        public void PlayMoveAnim()
        {
            // Same flow as PlayIdleAnim with the move clip; when the vehicle cannot move,
            // GetBabyMoveAnimName returns the riding idle name, so the baby plays its idle clip
            // while the vehicle is asked for its move clip.
            string animName = GetBabyMoveAnimName();
            PrepareAnim(animName, delegate() 
            {
                AnimationState state = AnimCrossFade(animName);
                if (IsRideOnVehicle && mBabyVehicle.IsPutOn)
                {
                    AnimationState vel = mBabyVehicle.PlayMoveAnim();
                    if (vel != null)
                    {
                        vel.time = state.time;
                    }
                }
            });
        }

        //播放卡牌动作
        public void PlayCardAnimation(BabyAnimationCard card, Room.RoomPlayer owner = null)
        {
            // Only Child and Baby card types are handled; any other card is ignored. Everything
            // else waits until the card's clips are loaded, and then runs inside that callback in
            // a fixed order.
            if (card.CardType == eAnimationCardType.Child || card.CardType == eAnimationCardType.Baby)
            {
                card.LoadAnimation(delegate() 
                {
                    // The ride state is set to false before the card begins; StopCardAnimation
                    // sets it back to true only for Once cards.
                    ChangeRideState(false);
                    card.AddClips(this);
                    // With no owner the card is treated as usable by both sexes, otherwise the
                    // owner's sex is recorded for the states that read PlayingCardSexType.
                    PlayingCardSexType = owner == null ? ClientData.Sex_Type.Both : owner.roomPlayer.sextype;
                    BabyCardAnimBeginState state = BabyStateFactory.GetBabyCardBeginState(card);
                    StateController.ChangeState(state);
                    // For a paired card the owner plays the same card against this baby, and the
                    // baby is then moved onto the owner's position and rotation so both start from
                    // one spot.
                    if (owner != null && card.IsDoubleAnim)
                    {
                        owner.PlayCardAnimation(card, this);
                        transform.SetPositionAndRotation(owner.player.transform.position, owner.player.transform.rotation);
                    }
                });
            }
        }

        //播放卡牌移动状态
        public void PlayCardAnimMoveState(Dance.AnimationCard card, Transform target)
        {
            // Without this check, every call while already moving would build a new CardMove state
            // and restart it.
            if (StateController.CurrState.State != eBabyState.CardMove)
            {
                BabyCardAnimMoveState state = BabyStateFactory.GetBabyCardMoveState(card, target);
                StateController.ChangeState(state);
            }
        }

        //停止卡牌动作
        public void StopCardAnimation(AnimationCard card, Player owner = null)
        {
            // The owner, when given, is stopped even if the baby is no longer in a card state. For
            // the baby, Once cards return straight to idle and restore riding, while other card
            // types go through the card end state, which leaves the ride state as it is.
            if (card.CardType == eAnimationCardType.Child || card.CardType == eAnimationCardType.Baby)
            {
                if (owner != null)
                {
                    owner.StopCardAnimation();
                }
                if (IsPlayCardAnim)
                {
                    if (card.AnimType == eCardAnimType.Once)
                    {
                        ChangeRideState(true);
                        BabyIdleState idleState = BabyStateFactory.GetIdleState();
                        StateController.ChangeState(idleState);
                    }
                    else
                    {
                        BabyCardAnimEndState state = BabyStateFactory.GetBabyCardEndState(card);
                        StateController.ChangeState(state);
                    }
                }
            }
        }
        #endregion

        #region 骨骼道具数据

        /// <summary>
        /// Root bone names for the two rigs and the bones used for the head top and the feet;
        /// BoneRootName is set from the first pair by stage.
        /// </summary>
        private const string BabyBoneRootName = "Baby_001";
        private const string ChildBoneRootName = "Child_001";
        private const string HeadBoneName = "Bip001 HeadNub";
        private const string FootBoneName = "Bip001 Footsteps";

        /// <summary>
        /// Filled in OnLoadComplete from every transform under the bone root, the root itself
        /// included; when two transforms share a name the later one wins. GetFootBone also adds its
        /// "FootRoot" object here.
        /// </summary>
        private Dictionary<string, Transform> mBoneDic = new Dictionary<string, Transform>();

        private Transform mBoneRoot;

        public string BoneRootName { get; private set; }

        /// <summary>
        /// 通过骨骼名称返回骨骼节点
        /// </summary>
        /// <param name="boneName"></param>
        /// <returns></returns>
        public Transform GetBone(string boneName)
        {
            // Returns null for unknown names, and for every name before the model has loaded,
            // since the dictionary is still empty then.
            if (mBoneDic.ContainsKey(boneName))
            {
                return mBoneDic[boneName];
            }
            return null;
        }

        public Transform GetHeadTopBone()
        {
            // Falls back to the "Bip001" bone; the rig needs one of the two, because the indexer
            // throws KeyNotFoundException when the key is missing.
            if (mBoneDic.ContainsKey(HeadBoneName))
            {
                return mBoneDic[HeadBoneName];
            }
            return mBoneDic["Bip001"];
        }

        public Transform GetFootBone()
        {
            // Created on the first call and stored in mBoneDic under "FootRoot", so later calls
            // and GetBone("FootRoot") return the same object instead of creating another.
            Transform footRoot = GetBone("FootRoot");
            if (footRoot == null)
            {
                GameObject root = new GameObject("FootRoot");
                footRoot = root.transform;
                // Parented to the baby at the local origin with unit scale, so its starting pose
                // matches the character root before FollowPosition moves it.
                footRoot.parent = transform;
                footRoot.localPosition = Vector3.zero;
                footRoot.localRotation = Quaternion.identity;
                footRoot.localScale = Vector3.one;
                // The layer is copied from the model so the foot root falls under the same camera
                // and physics layer masks as the body.
                root.layer = gameObject.layer;
                // FollowPosition is given its x and z flags and the bone root as target;
                // LoadShadow then uses this transform as the shadow's target.
                FollowPosition follow = root.AddComponent<FollowPosition>();
                follow.x = true;
                follow.z = true;
                follow.targetTrans = GetBoneRoot();
                mBoneDic["FootRoot"] = footRoot;
            }
            return footRoot;
        }

        public Transform GetBoneRoot()
        {
            // Transform.Find with a plain name searches only the direct children of the model
            // root; the result is cached once it is found, while a null result is searched for
            // again on the next call.
            if (mBoneRoot == null)
            {
                mBoneRoot = transform.Find(BoneRootName);
            }
            return mBoneRoot;
        }
        #endregion

        #region 装扮数据
        //默认服装
        private Dictionary<ItemCloth_3rdType, BabyCostumeBase> mDefaultClothDic = new Dictionary<ItemCloth_3rdType, BabyCostumeBase>(ItemCommonDef.ClothEnumComparer);
        //当前服装
        private Dictionary<ItemCloth_3rdType, BabyCostumeBase> mCurrentCostumeDic = new Dictionary<ItemCloth_3rdType, BabyCostumeBase>(ItemCommonDef.ClothEnumComparer);
        //跟随宝宝的装备
        private Dictionary<ItemCloth_3rdType, uint> mOriginCostumeDic = new Dictionary<ItemCloth_3rdType, uint>(ItemCommonDef.ClothEnumComparer);

        /// <summary>
        /// Renderers that SetSkinColor walks through; the list is exposed to the dance code through
        /// CostumeSmrList.
        /// </summary>
        private List<SkinnedMeshRenderer> mCostumeSmrList = new List<SkinnedMeshRenderer>();

        /// <summary>
        /// Reads the intended outfit rather than the worn pieces, so a slot counts as worn while
        /// its piece is still loading; an ID of 0 counts as not worn.
        /// </summary>
        public bool IsPutOnCostume(ItemCloth_3rdType _type)
        {
            if (mOriginCostumeDic.ContainsKey(_type) && mOriginCostumeDic[_type] != 0)
            {
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Both stay null until OnLoadComplete instantiates the model; many methods dereference
        /// them, so they need loading to be finished.
        /// </summary>
        public GameObject gameObject { get; set; }
        public Transform transform { get; set; }
        /// <summary>
        /// Reapplied through SetSkinColor after cloth changes whenever it differs from
        /// DefaultSkinColor.
        /// </summary>
        public UnityEngine.Color32 SkinColor
        {
            get;
            set;
        }

        /// <summary>
        /// Set only when every initial load has finished and the model exists, and cleared again by
        /// Destroy; Update, LateUpdate and the shadow callback check it.
        /// </summary>
        public bool IsLoadComplete { get; private set; }

        public bool isShowBabyRender = true;

        private ModelAssetItem mModelAsset {get; set;}
        private ModelAssetItem mShadowAsset { get; set; }

        /// <summary>
        /// Null until InitState runs at the end of loading; most play methods call ChangeState on
        /// it without a check, so they need the load to be finished.
        /// </summary>
        public BabyStateController StateController { get; set; }
        //阶段
        public JallaRa.BabyInfo.Stage BabyStage { get; private set; }
        //性别
        private Sex_Type mSex;
        public ClientData.Sex_Type BabySex
        {
            get
            {
                return mSex;
            }
        }
        //说话间隔与缓冲
        public bool isNeedWord;
        
        /// <summary>
        /// Seconds since the last speech attempt; Update adds to it every frame and resets it
        /// whenever Word is called.
        /// </summary>
        private float m_wordTime = 0;

        //回调
        private System.Action<uint> mLoadCallback;
        /// <summary>
        /// Counts load completions reported to OnLoadComplete; the model is built when it equals
        /// mNeedLoadCount.
        /// </summary>
        private int mCurrentLoadCount;
        private int mNeedLoadCount;
        /// <summary>
        /// Items to wear once the base model is built; they are passed to LoadAndPutOnCostume at
        /// the end of OnLoadComplete.
        /// </summary>
        private List<uint> mNeedPutOnItems;


        /// <summary>
        /// Set as soon as a vehicle item starts loading, before it is worn, and cleared when the
        /// vehicle slot is put off; riding checks and speed read it.
        /// </summary>
        private BabyVehicle mBabyVehicle;
        
        /// <summary>
        /// Created in BeginLoad, so AnimCrossFade before BeginLoad skips the emotion update.
        /// </summary>
        private BabyEmotionCtrl mEmotionCtrl;

        /// <summary>
        /// Only reads configuration and builds asset objects; nothing is loaded until BeginLoad.
        /// Stage picks the clip folder, the idle and move names and the bone root, while for a
        /// child the sex also picks the folder.
        /// </summary>
        public Baby(uint _babyID, uint _ownerID)
        {
            OwnerID = _ownerID;
            Item_t_baby_initial configBaby = Config_t_baby_initial.Singleton.GetConfig(_babyID);
            if (configBaby == null)
            {
                Debug.LogError("baby id error! " + _babyID);
            }
            // Stage and sex are plain casts of configuration numbers, so any value outside the two
            // stages leaves the clip names, the bone root and the folder unset.
            BabyStage = (BabyInfo.Stage)configBaby.f_Phase;
            mSex = (Sex_Type)configBaby.f_BabySex;
            if (BabyStage == BabyInfo.Stage.Baby)
            {
                mAnimPath = AnimAssetHelp.SubFolder_Baby;
                IdleAnimName = BabyIdleAnimName;
                MoveAnimName = BabyMoveAnimName;
                BoneRootName = BabyBoneRootName;
            }
            else if (BabyStage == BabyInfo.Stage.Child)
            {
                if (mSex == Sex_Type.Male)
                {
                    mAnimPath = AnimAssetHelp.SubFolder_ClildBoy;
                }
                else if (mSex == Sex_Type.Girl)
                {
                    mAnimPath = AnimAssetHelp.SubFolder_ClildGirl;
                }
                IdleAnimName = ChildIdleAnimName;
                MoveAnimName = ChildMoveAnimName;
                BoneRootName = ChildBoneRootName;
            }
           
            // Each default fashion item becomes an unloaded costume object keyed by its slot; Skin
            // items become BabySkin and all others BabyCloth. Items missing from the item table
            // are skipped, and two items in the same slot leave only the later one, which also
            // lowers the load count BeginLoad computes.
            if (configBaby.BabyFashion.Length > 0)
            {
                for (int i = 0; i < configBaby.BabyFashion.Length; i++)
                {
                    Item_t_item item = Config_t_item.Singleton.GetConfig(configBaby.BabyFashion[i]);
                    if (item != null)
                    {
                        ItemCloth_3rdType type = (ItemCloth_3rdType)item.f_Type2;
                        if (type == ItemCloth_3rdType.Skin)
                        {
                            mDefaultClothDic[type] = new BabySkin(configBaby.BabyFashion[i], BabySex);
                        }
                        else
                        {
                            mDefaultClothDic[type] = new BabyCloth(configBaby.BabyFashion[i], BabySex);
                        }
                    }
                }
            }
            
            // Idle and move clips are registered here so BeginLoad loads them together with the
            // model and PrepareAnim later finds them by name.
            AnimAssetItem idleAnim = new AnimAssetItem(mAnimPath, IdleAnimName, false);
            AnimAssetItem moveAnim = new AnimAssetItem(mAnimPath, MoveAnimName, false);
            mAnimationAssets.Add(IdleAnimName, idleAnim);
            mAnimationAssets.Add(MoveAnimName, moveAnim);
            mModelAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_Baby, configBaby.f_BabyModel);
        }

        /// <summary>
        /// Call once after construction. The number of expected completions is one per default
        /// piece, one per registered clip and one for the model; with 4 default pieces and 2 clips
        /// that is 4 + 2 + 1 = 7, so OnLoadComplete builds the model on its seventh call, which
        /// relies on each load reporting once.
        /// </summary>
        public void BeginLoad(List<uint> putOnItems, System.Action<uint> callback)
        {
            mEmotionCtrl = new BabyEmotionCtrl(mSex, BabyStage);
            mNeedPutOnItems = putOnItems;
            mLoadCallback = callback;
            mCurrentLoadCount = 0;
            mNeedLoadCount = mDefaultClothDic.Count + mAnimationAssets.Count + 1;
            //加载默认装扮
            foreach (var kv in mAnimationAssets)
            {
                kv.Value.Load(OnLoadComplete);
            }
            foreach (var kv in mDefaultClothDic)
            {
                // Defaults are recorded as worn before they finish loading; they are actually put
                // on the model in OnLoadComplete.
                mCurrentCostumeDic[kv.Key] = kv.Value;
                kv.Value.BeginLoad(OnLoadComplete);
            }
            mModelAsset.Load(OnLoadComplete);
        }

        /// <summary>
        /// Earlier calls only count. The final call runs a fixed order: instantiate, scale, index
        /// bones, put on default pieces, add clips, mark loaded, start the extra items, set up the
        /// face, start the state machine, then notify the caller.
        /// </summary>
        private void OnLoadComplete()
        {
            mCurrentLoadCount++;
            if (mCurrentLoadCount == mNeedLoadCount)
            {
                gameObject = GameObject.Instantiate(mModelAsset.Prefab) as GameObject;
                transform = gameObject.transform;
                if (BabyStage == BabyInfo.Stage.Baby)
                {
                    // Baby-stage models are scaled to 1.2; all other stages keep unit scale.
                    transform.localScale = Vector3.one * 1.2f;
                }
                else
                {
                    transform.localScale = Vector3.one;
                }
                // Bones are indexed before any costume is put on, so GetBone already works while
                // PutOn runs.
                Transform[] bones = GetBoneRoot().GetComponentsInChildren<Transform>();
                for (int i = 0; i < bones.Length; i++)
                {
                    mBoneDic[bones[i].name] = bones[i];
                }
                //装扮
                foreach (var kv in mCurrentCostumeDic)
                {
                    kv.Value.PutOn(this);
                    // The origin dictionary mirrors the defaults here, so ChangeCostumeData in the
                    // next LoadAndPutOnCostume treats an item with a default's ID as already worn
                    // and skips it.
                    mOriginCostumeDic[kv.Key] = kv.Value.ItemID;
                }

                // The base clips were loaded through Load(OnLoadComplete), not through
                // PrepareAnim, so this is the only place they get added to the component.
                foreach (var kv in mAnimationAssets)
                {
                    BabyAnim.AddClip(kv.Value.AnimClip, kv.Value.Name);
                }

                // Set before LoadAndPutOnCostume because that path starts piece loads whose
                // completion needs gameObject to be present.
                IsLoadComplete = true;
                LoadAndPutOnCostume(mNeedPutOnItems);
                // A Baby-stage model with no Face slot gets its emotion renderer from the first
                // SkinnedMeshRenderer found under the model.
                if (BabyStage == BabyInfo.Stage.Baby && !mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.Face))
                {
                    SkinnedMeshRenderer smr = transform.GetComponentInChildren<SkinnedMeshRenderer>();
                    mEmotionCtrl.ResetSmr(smr);
                }
                // InitState runs last, after costumes and clips are in place, so the first idle
                // state finds its clip already added.
                InitState();
                if (mLoadCallback != null)
                {
                    // The callback receives OwnerID, so one callback can serve several babies.
                    mLoadCallback(OwnerID);
                }
            }
        }

        /// <summary>
        /// The shadow asset is created once per baby; when it arrives and the baby is loaded, the
        /// shadow is parented at the local origin at half scale and tied through FollowPosition to
        /// the foot root from GetFootBone.
        /// </summary>
        public void LoadShadow()
        {
            if (mShadowAsset == null)
            {
                mShadowAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_Char, "char_shadow");
                mShadowAsset.Load(delegate()
                {
                    if (IsLoadComplete)
                    {
                        GameObject shadow = GameObject.Instantiate(mShadowAsset.Prefab) as GameObject;
                        shadow.transform.parent = transform;
                        shadow.transform.localPosition = Vector3.zero;
                        shadow.transform.localRotation = Quaternion.identity;
                        shadow.transform.localScale = Vector3.one * 0.5f;
                        FollowPosition follow = shadow.AddComponent<FollowPosition>();
                        follow.x = true;
                        follow.z = true;
                        follow.targetTrans = GetFootBone();
                        shadow.SetActive(true);
                    }
                });
            }
        }

        /// <summary>
        /// Does nothing before the model exists. The capsule is 0.6 tall for the Baby stage and 0.8
        /// otherwise, with radius 0.2 and its center at half height, so a 0.8 capsule spans 0 to
        /// 0.8 above the root; the object is also renamed to TagName.SelfBaby.
        /// </summary>
        public void AddSelfCollider()
        {
            if (gameObject != null)
            {
                float height = BabyStage == BabyInfo.Stage.Baby ? 0.6f : 0.8f;
                CapsuleCollider col = gameObject.AddComponent<CapsuleCollider>();
                col.height = height;
                col.radius = 0.2f;
                col.center = new Vector3(0, col.height * 0.5f, 0);
                gameObject.name = TagName.SelfBaby;
            }
        }

        #region 加载和脱戴装备
        
        /// <summary>
        /// True from the first piece load started by LoadAndPutOnCostume until the loading list
        /// empties in OnLoadOneCostumeComplete.
        /// </summary>
        public bool IsLoadingCostumes { get; private set; }

        /// <summary>
        /// Pieces that were created and are loading but not yet worn; each is either worn or
        /// destroyed when it finishes, and Destroy releases whatever is left.
        /// </summary>
        private List<BabyCostumeBase> mLoadCostumeList = new List<BabyCostumeBase>();

        /// <summary>
        /// Scratch lists reused by PutOnOneCostume; they are cleared at its start and end, so their
        /// contents never outlive one call.
        /// </summary>
        private List<BabyCostumeBase> mPutOffCostumeList = new List<BabyCostumeBase>();
        private List<ItemCloth_3rdType> mPutOnDefaultCostumeList = new List<ItemCloth_3rdType>();

        /// <summary>
        /// For each requested ID, ChangeCostumeData first updates the intended outfit and rejects
        /// unchanged slots and ID 0. A requested default piece is worn at once because it is
        /// already loaded, and any other piece is created by slot, added to the loading list and
        /// started: the listed cloth slots use BabyCloth, Skin uses BabySkin, Vehicle uses
        /// BabyVehicle, and every other slot uses BabyEquip. A null list does nothing.
        /// </summary>
        public void LoadAndPutOnCostume(List<uint> putOnItems)
        {
            if (putOnItems == null)
            {
                return;
            }
            for (int i = 0; i < putOnItems.Count; i++)
            {
                Item_t_item item = Config_t_item.Singleton.GetConfig(putOnItems[i]);
                if (item != null)
                {
                    ItemCloth_3rdType type = (ItemCloth_3rdType)item.f_Type2;
                    if (ChangeCostumeData(type, putOnItems[i]))
                    {
                        if (IsDefaultCloth(type, putOnItems[i]))
                        {
                            PutOnOneCostume(mDefaultClothDic[type]);
                            continue;
                        }
                        if (type == ItemCloth_3rdType.All || type == ItemCloth_3rdType.AllBody
                            || type == ItemCloth_3rdType.Coat || type == ItemCloth_3rdType.Hair
                            || type == ItemCloth_3rdType.Pants || type == ItemCloth_3rdType.Shoes
                            || type == ItemCloth_3rdType.UpBody || type == ItemCloth_3rdType.Gloves
                            || type == ItemCloth_3rdType.Face)
                        {
                            BabyCloth cloth = new BabyCloth(putOnItems[i], BabySex);
                            mLoadCostumeList.Add(cloth);
                            IsLoadingCostumes = true;
                            cloth.BeginLoad(OnLoadOneCostumeComplete);
                            continue;
                        }
                        if (type == ItemCloth_3rdType.Skin)
                        {
                            BabySkin skin = new BabySkin(putOnItems[i], BabySex);
                            mLoadCostumeList.Add(skin);
                            IsLoadingCostumes = true;
                            skin.BeginLoad(OnLoadOneCostumeComplete);
                            continue;
                        }
                        if (type == ItemCloth_3rdType.Vehicle)
                        {
                            // The vehicle reference is replaced as soon as loading starts, so
                            // riding checks already see the new vehicle before it is worn.
                            mBabyVehicle = new BabyVehicle(putOnItems[i], BabySex);
                            mLoadCostumeList.Add(mBabyVehicle);
                            IsLoadingCostumes = true;
                            mBabyVehicle.BeginLoad(OnLoadOneCostumeComplete);
                            continue;
                        }
                        BabyEquip equip = new BabyEquip(putOnItems[i], BabySex);
                        mLoadCostumeList.Add(equip);
                        IsLoadingCostumes = true;
                        equip.BeginLoad(OnLoadOneCostumeComplete);
                    }
                }
            }
            // When the followed player has isShowPlayerOthers turned off, SetPlayerShow(false,
            // false) is called again after costume requests; OnLoadOneCostumeComplete repeats the
            // same call after pieces finish.
            if (FollowPlayer != null && !FollowPlayer.isShowPlayerOthers)
            {
                FollowPlayer.SetPlayerShow(false, false);
            }
        }

        /// <summary>
        /// Called once per finished piece but scans the whole loading list, since several pieces
        /// may have finished. It returns without changes when the model is gone, so finished pieces
        /// then stay in the list until Destroy releases them.
        /// </summary>
        private void OnLoadOneCostumeComplete()
        {
            if (gameObject == null)
            {
                return;
            }
            bool isDestroy = false;
            BabyCostumeBase costume = null;
            List<BabyCostumeBase> removeList = new List<BabyCostumeBase>();
            for (int i = 0; i < mLoadCostumeList.Count; i++)
            {
                isDestroy = false;
                costume = mLoadCostumeList[i];
                if (costume.IsLoadComplete)
                {
                    ItemCloth_3rdType type = costume.ItemType;
                    // A piece is dropped when the same ID is already worn in its slot, or when the
                    // intended outfit no longer asks for it; for example, requesting coat A and
                    // then coat B before A loads leaves B in the origin slot, so A is destroyed
                    // when it arrives and only B is worn.
                    if (mCurrentCostumeDic.ContainsKey(type) && mCurrentCostumeDic[type].ItemID == costume.ItemID)
                    {
                        //当前装备与需要穿的装备相同
                        isDestroy = true;
                    }
                    if (!mOriginCostumeDic.ContainsKey(type) || mOriginCostumeDic[type] != costume.ItemID)
                    {
                        //不是原始装备
                        isDestroy = true;
                    }
                    // Every finished piece leaves the list whether it is worn or destroyed;
                    // removal waits for the second loop so the index loop is not changed while it
                    // runs.
                    removeList.Add(costume);
                    if (isDestroy)
                    {
                        costume.Destroy();
                        costume = null;
                    }
                    else
                    {
                        //穿戴装备
                        PutOnOneCostume(costume);
                    }
                }
            }
            for (int i = 0; i < removeList.Count; i++)
            {
                mLoadCostumeList.Remove(removeList[i]);
            }
            // The flag clears only when nothing is left loading, so one slow piece keeps
            // IsLoadingCostumes true for all of them.
            if (mLoadCostumeList.Count == 0)
            {
                IsLoadingCostumes = false;
            }
            if (FollowPlayer != null && !FollowPlayer.isShowPlayerOthers)
            {
                FollowPlayer.SetPlayerShow(false, false);
            }
        }

        private bool IsDefaultCloth(ItemCloth_3rdType type, uint itemID)
        {
            // True only when the slot has a default and that default's ID matches; slots without a
            // default never count as default.
            if (mDefaultClothDic.ContainsKey(type) && mDefaultClothDic[type].ItemID == itemID)
            {
                return true;
            }
            return false;
        }

        //换新data数据，并处理冲突装备（目前两个武器可以同时穿，则没有冲突武器） 返回是否更换了装备
        private bool ChangeCostumeData(ItemCloth_3rdType clothType, uint itemID)
        {
            // Returns false and changes nothing when the slot already holds this ID or the ID is
            // 0, so ID 0 cannot clear a slot here; PutOffOneCostume does that.
            if ((mOriginCostumeDic.ContainsKey(clothType) && mOriginCostumeDic[clothType] == itemID) || itemID == 0)
            {
                //当前装备没有改变
                return false;
            }
            // Conflict rules for the intended outfit. All removes UpBody, which brings back the
            // default Hair; AllBody, which brings back Hair and Shoes; and Coat and Pants.
            // Restores read mDefaultClothDic by key, so the defaults must have those slots or the
            // indexer throws.
            if (clothType == ItemCloth_3rdType.All)
            {
                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.UpBody))
                {
                    mOriginCostumeDic.Remove(ItemCloth_3rdType.UpBody);
                    mOriginCostumeDic[ItemCloth_3rdType.Hair] = mDefaultClothDic[ItemCloth_3rdType.Hair].ItemID;
                }
                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.AllBody))
                {
                    mOriginCostumeDic.Remove(ItemCloth_3rdType.AllBody);
                    mOriginCostumeDic[ItemCloth_3rdType.Hair] = mDefaultClothDic[ItemCloth_3rdType.Hair].ItemID;
                    mOriginCostumeDic[ItemCloth_3rdType.Shoes] = mDefaultClothDic[ItemCloth_3rdType.Shoes].ItemID;
                }
                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.Coat))
                {
                    mOriginCostumeDic.Remove(ItemCloth_3rdType.Coat);
                }
                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.Pants))
                {
                    mOriginCostumeDic.Remove(ItemCloth_3rdType.Pants);
                }
            }
            else if (clothType == ItemCloth_3rdType.AllBody)
            {
                // AllBody covers every other body slot, so All, UpBody, Coat, Pants, Hair and
                // Shoes are all removed and no default is brought back.
                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.All))
                {
                    mOriginCostumeDic.Remove(ItemCloth_3rdType.All);
                }
                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.UpBody))
                {
                    mOriginCostumeDic.Remove(ItemCloth_3rdType.UpBody);
                }
                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.Coat))
                {
                    mOriginCostumeDic.Remove(ItemCloth_3rdType.Coat);
                }
                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.Pants))
                {
                    mOriginCostumeDic.Remove(ItemCloth_3rdType.Pants);
                }
                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.Hair))
                {
                    mOriginCostumeDic.Remove(ItemCloth_3rdType.Hair);
                }
                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.Shoes))
                {
                    mOriginCostumeDic.Remove(ItemCloth_3rdType.Shoes);
                }
            }
            else if (clothType == ItemCloth_3rdType.UpBody)
            {
                // UpBody takes over Hair and Coat. Replacing AllBody brings back default Pants and
                // Shoes, and replacing All brings back default Pants.
                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.AllBody))
                {
                    mOriginCostumeDic.Remove(ItemCloth_3rdType.AllBody);
                    mOriginCostumeDic[ItemCloth_3rdType.Pants] = mDefaultClothDic[ItemCloth_3rdType.Pants].ItemID;
                    mOriginCostumeDic[ItemCloth_3rdType.Shoes] = mDefaultClothDic[ItemCloth_3rdType.Shoes].ItemID;
                }
                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.All))
                {
                    mOriginCostumeDic.Remove(ItemCloth_3rdType.All);
                    mOriginCostumeDic[ItemCloth_3rdType.Pants] = mDefaultClothDic[ItemCloth_3rdType.Pants].ItemID;
                }
                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.Hair))
                {
                    mOriginCostumeDic.Remove(ItemCloth_3rdType.Hair);
                }
                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.Coat))
                {
                    mOriginCostumeDic.Remove(ItemCloth_3rdType.Coat);
                }
            }
            else if (clothType == ItemCloth_3rdType.Hair)
            {
                // Hair replaces UpBody, which brings back the default Coat, or AllBody, which
                // brings back default Coat, Pants and Shoes.
                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.UpBody))
                {
                    mOriginCostumeDic.Remove(ItemCloth_3rdType.UpBody);
                    mOriginCostumeDic[ItemCloth_3rdType.Coat] = mDefaultClothDic[ItemCloth_3rdType.Coat].ItemID;
                }
                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.AllBody))
                {
                    mOriginCostumeDic.Remove(ItemCloth_3rdType.AllBody);
                    mOriginCostumeDic[ItemCloth_3rdType.Coat] = mDefaultClothDic[ItemCloth_3rdType.Coat].ItemID;
                    mOriginCostumeDic[ItemCloth_3rdType.Pants] = mDefaultClothDic[ItemCloth_3rdType.Pants].ItemID;
                    mOriginCostumeDic[ItemCloth_3rdType.Shoes] = mDefaultClothDic[ItemCloth_3rdType.Shoes].ItemID;
                }
            }
            else if (clothType == ItemCloth_3rdType.Coat)
            {
                // Coat replaces UpBody, which brings back the default Hair; AllBody, which brings
                // back Hair, Pants and Shoes; or All, which brings back Pants.
                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.UpBody))
                {
                    mOriginCostumeDic.Remove(ItemCloth_3rdType.UpBody);
                    mOriginCostumeDic.Remove(ItemCloth_3rdType.Hair);
                    mOriginCostumeDic[ItemCloth_3rdType.Hair] = mDefaultClothDic[ItemCloth_3rdType.Hair].ItemID;
                }
                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.AllBody))
                {
                    mOriginCostumeDic.Remove(ItemCloth_3rdType.AllBody);
                    mOriginCostumeDic[ItemCloth_3rdType.Hair] = mDefaultClothDic[ItemCloth_3rdType.Hair].ItemID;
                    mOriginCostumeDic[ItemCloth_3rdType.Pants] = mDefaultClothDic[ItemCloth_3rdType.Pants].ItemID;
                    mOriginCostumeDic[ItemCloth_3rdType.Shoes] = mDefaultClothDic[ItemCloth_3rdType.Shoes].ItemID;
                }
                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.All))
                {
                    mOriginCostumeDic.Remove(ItemCloth_3rdType.All);
                    mOriginCostumeDic[ItemCloth_3rdType.Pants] = mDefaultClothDic[ItemCloth_3rdType.Pants].ItemID;
                }
            }
            else if (clothType == ItemCloth_3rdType.Pants)
            {
                // Pants replaces AllBody, which brings back default Hair, Coat and Shoes, or All,
                // which brings back the default Coat.
                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.AllBody))
                {
                    mOriginCostumeDic.Remove(ItemCloth_3rdType.AllBody);
                    mOriginCostumeDic[ItemCloth_3rdType.Hair] = mDefaultClothDic[ItemCloth_3rdType.Hair].ItemID;
                    mOriginCostumeDic[ItemCloth_3rdType.Coat] = mDefaultClothDic[ItemCloth_3rdType.Coat].ItemID;
                    mOriginCostumeDic[ItemCloth_3rdType.Shoes] = mDefaultClothDic[ItemCloth_3rdType.Shoes].ItemID;
                }
                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.All))
                {
                    mOriginCostumeDic.Remove(ItemCloth_3rdType.All);
                    mOriginCostumeDic[ItemCloth_3rdType.Coat] = mDefaultClothDic[ItemCloth_3rdType.Coat].ItemID;
                }
            }
            else if (clothType == ItemCloth_3rdType.Shoes)
            {
                // Shoes only conflict with AllBody; removing it brings back default Hair, Coat and
                // Pants.
                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.AllBody))
                {
                    mOriginCostumeDic.Remove(ItemCloth_3rdType.AllBody);
                    mOriginCostumeDic[ItemCloth_3rdType.Hair] = mDefaultClothDic[ItemCloth_3rdType.Hair].ItemID;
                    mOriginCostumeDic[ItemCloth_3rdType.Coat] = mDefaultClothDic[ItemCloth_3rdType.Coat].ItemID;
                    mOriginCostumeDic[ItemCloth_3rdType.Pants] = mDefaultClothDic[ItemCloth_3rdType.Pants].ItemID;
                }
            }

            // The new ID is written last, after conflicts are resolved; slots outside these rules,
            // such as Wing or Vehicle, only overwrite their own key.
            mOriginCostumeDic[clothType] = itemID;
            return true;
        }

        /// <summary>
        /// Applies the same conflict rules to the worn pieces. For cloth, it first lists the pieces
        /// to take off and the default slots to restore, then takes those pieces off, puts the
        /// defaults on, and finally puts the new piece on and reapplies the skin color. Equip and
        /// vehicle pieces only replace the piece in their own slot.
        /// </summary>
        private void PutOnOneCostume(BabyCostumeBase costume)
        {
            mPutOffCostumeList.Clear();
            mPutOnDefaultCostumeList.Clear();
            if (costume.CostumeType == eCostumeType.Cloth)
            {
                if (costume.ItemType == ItemCloth_3rdType.All)
                {
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.All))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.All]);
                    }
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.UpBody))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.UpBody]);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Hair);
                    }
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.AllBody))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.AllBody]);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Hair);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Shoes);
                    }
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.Coat))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.Coat]);
                    }
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.Pants))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.Pants]);
                    }
                }
                else if (costume.ItemType == ItemCloth_3rdType.AllBody)
                {
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.AllBody))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.AllBody]);
                    }
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.All))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.All]);
                    }
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.UpBody))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.UpBody]);
                    }
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.Coat))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.Coat]);
                    }
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.Pants))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.Pants]);
                    }
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.Hair))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.Hair]);
                    }
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.Shoes))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.Shoes]);
                    }
                }
                else if (costume.ItemType == ItemCloth_3rdType.UpBody)
                {
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.UpBody))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.UpBody]);
                    }
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.AllBody))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.AllBody]);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Pants);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Shoes);
                    }
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.All))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.All]);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Pants);
                    }
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.Hair))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.Hair]);
                    }
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.Coat))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.Coat]);
                    }
                }
                else if (costume.ItemType == ItemCloth_3rdType.Hair)
                {
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.Hair))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.Hair]);
                    }
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.UpBody))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.UpBody]);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Coat);
                    }
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.AllBody))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.AllBody]);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Coat);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Pants);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Shoes);
                    }
                }
                else if (costume.ItemType == ItemCloth_3rdType.Coat)
                {
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.Coat))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.Coat]);
                    }
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.UpBody))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.UpBody]);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Hair);
                    }
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.AllBody))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.AllBody]);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Hair);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Pants);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Shoes);
                    }
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.All))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.All]);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Pants);
                    }
                }
                else if (costume.ItemType == ItemCloth_3rdType.Pants)
                {
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.Pants))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.Pants]);
                    }
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.AllBody))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.AllBody]);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Hair);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Coat);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Shoes);
                    }
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.All))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.All]);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Coat);
                    }
                }
                else if (costume.ItemType == ItemCloth_3rdType.Shoes)
                {
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.Shoes))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.Shoes]);
                    }
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.AllBody))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.AllBody]);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Hair);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Coat);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Pants);
                    }
                }
                else
                {
                    // Cloth slots outside these rules, such as Face, Gloves or Skin, replace only
                    // the piece in their own slot.
                    if (mCurrentCostumeDic.ContainsKey(costume.ItemType))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[costume.ItemType]);
                    }
                }
                for (int i = 0; i < mPutOffCostumeList.Count; i++)
                {
                    mPutOffCostumeList[i].PutOff();
                    mCurrentCostumeDic.Remove(mPutOffCostumeList[i].ItemType);
                    // Default pieces are only taken off, not destroyed, because mDefaultClothDic
                    // keeps them for reuse; every other piece is freed here.
                    if (!IsDefaultCloth(mPutOffCostumeList[i].ItemType, mPutOffCostumeList[i].ItemID))
                    {
                        mPutOffCostumeList[i].Destroy();
                    }
                }
                for (int i = 0; i < mPutOnDefaultCostumeList.Count; i++)
                {
                    // Only slots that actually have a default are restored here, so a missing
                    // default leaves the slot empty instead of throwing.
                    if (mDefaultClothDic.ContainsKey(mPutOnDefaultCostumeList[i]))
                    {
                        mDefaultClothDic[mPutOnDefaultCostumeList[i]].PutOn(this);
                        mCurrentCostumeDic[mPutOnDefaultCostumeList[i]] = mDefaultClothDic[mPutOnDefaultCostumeList[i]];
                    }
                }
                costume.PutOn(this);
                mCurrentCostumeDic[costume.ItemType] = costume;
                mPutOffCostumeList.Clear();
                mPutOnDefaultCostumeList.Clear();

                // Skin color is reapplied after every cloth change when a custom color is set, so
                // renderers brought in by the new pieces also get it.
                if (!DefaultSkinColor.Equals(SkinColor))
                {
                    SetSkinColor(SkinColor);
                }
                return;
            }
            else
            {
                // The old piece in the slot is taken off and destroyed without the default check
                // used for cloth; a piece whose CostumeType is neither cloth, equip nor vehicle is
                // never put on.
                if (costume.CostumeType == eCostumeType.Equip)
                {
                    if (mCurrentCostumeDic.ContainsKey(costume.ItemType))
                    {
                        mCurrentCostumeDic[costume.ItemType].PutOff();
                        mCurrentCostumeDic[costume.ItemType].Destroy();
                        mCurrentCostumeDic.Remove(costume.ItemType);
                    }
                    costume.PutOn(this);
                    mCurrentCostumeDic[costume.ItemType] = costume;
                }
                else if (costume.CostumeType == eCostumeType.Vehicle)
                {
                    if (mCurrentCostumeDic.ContainsKey(costume.ItemType))
                    {
                        mCurrentCostumeDic[costume.ItemType].PutOff();
                        mCurrentCostumeDic[costume.ItemType].Destroy();
                        mCurrentCostumeDic.Remove(costume.ItemType);
                    }
                    costume.PutOn(this);
                    mCurrentCostumeDic[costume.ItemType] = costume;
                }
            }
        }

        //脱卸装备
        public void PutOffOneCostume(ItemCloth_3rdType itemType)
        {
            // Two phases, first the intended outfit and then the worn pieces. A slot holding its
            // default ID is left alone in both, so putting off a default does nothing.
            if (mOriginCostumeDic.ContainsKey(itemType))
            {
                // A non-default slot goes back to its default ID when one exists; without one, All
                // brings back Coat and Pants, AllBody brings back Hair, Coat, Pants and Shoes,
                // UpBody brings back Hair and Coat, and any other slot, such as a wing, is simply
                // emptied. For example, putting off AllBody X writes the four default IDs.
                if ((!mDefaultClothDic.ContainsKey(itemType) || mOriginCostumeDic[itemType] != mDefaultClothDic[itemType].ItemID))
                {
                    mOriginCostumeDic.Remove(itemType);
                    if (mDefaultClothDic.ContainsKey(itemType))
                    {
                        mOriginCostumeDic[itemType] = mDefaultClothDic[itemType].ItemID;
                    }
                    else if (itemType == ItemCloth_3rdType.All)
                    {
                        mOriginCostumeDic[ItemCloth_3rdType.Coat] = mDefaultClothDic[ItemCloth_3rdType.Coat].ItemID;
                        mOriginCostumeDic[ItemCloth_3rdType.Pants] = mDefaultClothDic[ItemCloth_3rdType.Pants].ItemID;
                    }
                    else if (itemType == ItemCloth_3rdType.AllBody)
                    {
                        mOriginCostumeDic[ItemCloth_3rdType.Hair] = mDefaultClothDic[ItemCloth_3rdType.Hair].ItemID;
                        mOriginCostumeDic[ItemCloth_3rdType.Coat] = mDefaultClothDic[ItemCloth_3rdType.Coat].ItemID;
                        mOriginCostumeDic[ItemCloth_3rdType.Pants] = mDefaultClothDic[ItemCloth_3rdType.Pants].ItemID;
                        mOriginCostumeDic[ItemCloth_3rdType.Shoes] = mDefaultClothDic[ItemCloth_3rdType.Shoes].ItemID;
                    }
                    else if (itemType == ItemCloth_3rdType.UpBody)
                    {
                        mOriginCostumeDic[ItemCloth_3rdType.Hair] = mDefaultClothDic[ItemCloth_3rdType.Hair].ItemID;
                        mOriginCostumeDic[ItemCloth_3rdType.Coat] = mDefaultClothDic[ItemCloth_3rdType.Coat].ItemID;
                    }
                    //只单独脱戴，不脱戴依附装备，其余不处理
                }
            }
            
            if (mCurrentCostumeDic.ContainsKey(itemType))
            {
                if (!mDefaultClothDic.ContainsKey(itemType) || mCurrentCostumeDic[itemType].ItemID != mDefaultClothDic[itemType].ItemID)
                {
                    // The piece's type is read before Destroy, because the skin check at the end
                    // needs it after the piece is gone.
                    eCostumeType costumeType = mCurrentCostumeDic[itemType].CostumeType;
                    // Clearing the vehicle reference makes IsRideOnVehicle false, so later clip
                    // names and move speed no longer use the vehicle.
                    if (mCurrentCostumeDic[itemType].ItemType == ItemCloth_3rdType.Vehicle)
                    {
                        mBabyVehicle = null;
                    }
                    mCurrentCostumeDic[itemType].PutOff();
                    mCurrentCostumeDic[itemType].Destroy();
                    mCurrentCostumeDic.Remove(itemType);
                    // The worn pieces are restored with the same table as the intended outfit
                    // above, so the two dictionaries stay consistent after a single put-off.
                    if (mDefaultClothDic.ContainsKey(itemType))
                    {
                        mDefaultClothDic[itemType].PutOn(this);
                        mCurrentCostumeDic[itemType] = mDefaultClothDic[itemType];
                    }
                    else if (itemType == ItemCloth_3rdType.All)
                    {
                        mDefaultClothDic[ItemCloth_3rdType.Coat].PutOn(this);
                        mCurrentCostumeDic[ItemCloth_3rdType.Coat] = mDefaultClothDic[ItemCloth_3rdType.Coat];
                        mDefaultClothDic[ItemCloth_3rdType.Pants].PutOn(this);
                        mCurrentCostumeDic[ItemCloth_3rdType.Pants] = mDefaultClothDic[ItemCloth_3rdType.Pants];
                    }
                    else if (itemType == ItemCloth_3rdType.AllBody)
                    {
                        mDefaultClothDic[ItemCloth_3rdType.Coat].PutOn(this);
                        mCurrentCostumeDic[ItemCloth_3rdType.Coat] = mDefaultClothDic[ItemCloth_3rdType.Coat];
                        mDefaultClothDic[ItemCloth_3rdType.Pants].PutOn(this);
                        mCurrentCostumeDic[ItemCloth_3rdType.Pants] = mDefaultClothDic[ItemCloth_3rdType.Pants];
                        mDefaultClothDic[ItemCloth_3rdType.Hair].PutOn(this);
                        mCurrentCostumeDic[ItemCloth_3rdType.Hair] = mDefaultClothDic[ItemCloth_3rdType.Hair];
                        mDefaultClothDic[ItemCloth_3rdType.Shoes].PutOn(this);
                        mCurrentCostumeDic[ItemCloth_3rdType.Shoes] = mDefaultClothDic[ItemCloth_3rdType.Shoes];
                    }
                    else if (itemType == ItemCloth_3rdType.UpBody)
                    {
                        mDefaultClothDic[ItemCloth_3rdType.Hair].PutOn(this);
                        mCurrentCostumeDic[ItemCloth_3rdType.Hair] = mDefaultClothDic[ItemCloth_3rdType.Hair];
                        mDefaultClothDic[ItemCloth_3rdType.Coat].PutOn(this);
                        mCurrentCostumeDic[ItemCloth_3rdType.Coat] = mDefaultClothDic[ItemCloth_3rdType.Coat];
                    }
                    // Only cloth changes the skin renderers, so equip and vehicle removals skip
                    // the recolor.
                    if (costumeType == eCostumeType.Cloth && !DefaultSkinColor.Equals(SkinColor))
                    {
                        SetSkinColor(SkinColor);
                    }
                }
            }
        }

        /// <summary>
        /// 脱去所有装备
        /// </summary>
        public void PutOffAllCostumes()
        {
            // The intended outfit is reset to the defaults first, so the origin phase of
            // PutOffOneCostume sees default IDs and skips, and only the worn-piece phase runs for
            // each slot.
            mOriginCostumeDic.Clear();
            //默认服装，有东西穿之后，默认数据依然保存在那里
            foreach (var kv in mDefaultClothDic)
            {
                mOriginCostumeDic[kv.Key] = kv.Value.ItemID;
            }
            // Keys are copied because PutOffOneCostume removes and adds entries in
            // mCurrentCostumeDic; slots refilled by defaults along the way are then skipped as
            // defaults.
            List<ItemCloth_3rdType> removeList = new List<ItemCloth_3rdType>(mCurrentCostumeDic.Keys);
            for (int i = 0; i < removeList.Count; i++)
            {
                PutOffOneCostume(removeList[i]);
            }
        }

        /// <summary>
        /// Changes the caller's list: IDs already worn are removed from it, worn pieces whose IDs
        /// are not in it are put off, and the rest are loaded. For example, wearing 10 and 20 with
        /// items {20, 30} puts off the slot of 10, leaves items as {30} and loads 30.
        /// </summary>
        public void ChangeAllCostume(List<uint> items)
        {
            List<ItemCloth_3rdType> putOffClothType = new List<ItemCloth_3rdType>();
            foreach (var kv in mCurrentCostumeDic)
            {
                if (!items.Contains(kv.Value.ItemID))
                {
                    putOffClothType.Add(kv.Value.ItemType);
                }
                else
                {
                    items.Remove(kv.Value.ItemID);
                }
            }
            // Slots are collected during the scan and put off afterwards, because PutOffOneCostume
            // changes the dictionary being scanned.
            for (int i = 0; i < putOffClothType.Count; i++)
            {
                PutOffOneCostume(putOffClothType[i]);
            }

            LoadAndPutOnCostume(items);
        }
        #endregion

        //设置肤色
        public void SetSkinColor(UnityEngine.Color32 _color)
        {
            // Each renderer whose name passes IsSkinSmr gets its current property block, the color
            // under "_Color" and the block written back. The materials themselves are not changed,
            // only a per-renderer override, and SkinColor is not updated here.
            for (int smrIndex = 0; smrIndex < CostumeSmrList.Count; smrIndex++)
            {
                if (IsSkinSmr(CostumeSmrList[smrIndex].name))
                {
                    CostumeSmrList[smrIndex].GetPropertyBlock(mSkinBlocks);
                    Color32 setColor = _color;
                    mSkinBlocks.SetColor(BlockColorName, setColor);
                    CostumeSmrList[smrIndex].SetPropertyBlock(mSkinBlocks);
                }
            }
        }

        /// <summary>
        /// One block is shared across renderers and calls; GetPropertyBlock refills it each time,
        /// so values from one renderer do not carry over to the next.
        /// </summary>
        private MaterialPropertyBlock mSkinBlocks = new MaterialPropertyBlock();
        private static string BlockColorName = "_Color";
        /// <summary>
        /// SkinColor is compared with this value to decide whether a recolor is needed after cloth
        /// changes.
        /// </summary>
        public static UnityEngine.Color32 DefaultSkinColor = new Color32(150, 150, 150, 255);
        private static string[] SkinSmrName = new string[] { "child_body", "child_leg", "child_foot","child_face" };
        /// <summary>
        /// True when any listed name begins with the given renderer name; "child_leg" matches,
        /// while "child_arm" matches none of the four.
        /// </summary>
        public static bool IsSkinSmr(string name)
        {
            for (int i = 0; i < SkinSmrName.Length; i++)
            {
                if (SkinSmrName[i].StartsWith(name))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For a static face the emotion controller is handed null instead of the renderer; before
        /// BeginLoad there is no controller and nothing happens.
        /// </summary>
        public void ResetFaceSmr(SkinnedMeshRenderer smr, bool isStatic)
        {
            if (mEmotionCtrl != null)
            {
                mEmotionCtrl.ResetSmr(isStatic ? null : smr);
            }
        }

        #region IDancerController
        /// <summary>
        /// The members below are how the dance code reads renderers, bones and card state from the
        /// baby.
        /// </summary>
        public List<SkinnedMeshRenderer> CostumeSmrList
        {
            get
            {
                return mCostumeSmrList;
            }
        }

        public SkinnedMeshRenderer FaceSmr { get; private set; }

        public Dictionary<string, Transform> BoneCollectDic
        {
            get
            {
                return mBoneDic;
            }
        }

        /// <summary>
        /// True in any of the four card states; false before the state controller exists. It
        /// assumes CurrState is set whenever the controller is.
        /// </summary>
        public bool IsPlayCardAnim
        {
            get
            {
                if (StateController != null)
                {
                    if (StateController.CurrState.State == eBabyState.CardBegin || StateController.CurrState.State == eBabyState.CardEnd
                        || StateController.CurrState.State == eBabyState.CardIdle || StateController.CurrState.State == eBabyState.CardMove)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public ClientData.Sex_Type PlayingCardSexType { get; private set; }
        #endregion

        private bool m_isStatic = false;
        public bool isStatic
        {
            get
            {
                return m_isStatic;
            }
            set
            {
                m_isStatic = value;
            }
        }

        //播放随机动作
        public void PlayRandomPettyAction()
        {
            // Skipped while flying, while riding, and in any state other than Idle or BabyFollow.
            if (IsFly)
            {
                return;
            }
            if (StateController.CurrState.State != eBabyState.Idle && StateController.CurrState.State != eBabyState.BabyFollow)
            {
                return;
            }
            if (IsRideOnVehicle)    //有载具不播放
            {
                return;
            }
            string petAnim = "";
            if (BabyStage == BabyInfo.Stage.Child)
            {
                // Random.Range with ints excludes its upper bound, so (1, 6) yields 1 to 5 and
                // every case is covered; the Baby branch's (1, 4) likewise yields 1 to 3.
                int petIndex = UnityEngine.Random.Range(1, 6);
                switch (petIndex)
                {
                    case 1:
                        petAnim = "Child_xiuxian_01";
                        break;
                    case 2:
                        petAnim = "Child_xiuxian_02";
                        break;
                    case 3:
                        petAnim = "Child_xiuxian_03";
                        break;
                    case 4:
                        petAnim = "Child_xiuxian_04";
                        break;
                    case 5:
                        petAnim = "Child_xiuxian_05";
                        break;
                    default:
                        break;
                }
            }
            else if (BabyStage == BabyInfo.Stage.Baby)
            {
                int petIndex = UnityEngine.Random.Range(1, 4);
                switch (petIndex)
                {
                    case 1:
                        petAnim = "baby_dagun";
                        break;
                    case 2:
                        petAnim = "baby_shuaishou";
                        break;
                    case 3:
                        petAnim = "baby_dakeshui";
                        break;
                    default:
                        break;
                }
            }
            // The chosen clip goes through PlayOnceAnim, so it runs as a one-shot state instead of
            // a direct cross-fade.
            PlayOnceAnim(petAnim);
        }

        #region 初始化
        private void InitState()
        {
            // A new controller is created on every call and starts in idle; the flow shown calls
            // it once, from OnLoadComplete.
            StateController = new BabyStateController(this);
            BabyIdleState state = BabyStateFactory.GetIdleState();
            StateController.ChangeState(state);
        }
        #endregion

        //附着的玩家
        public bool IsFollowState { get; private set; }
        /// <summary>
        /// Set by BabyFollow and cleared by Destroy; the costume methods read it to hide the
        /// followed player again.
        /// </summary>
        public Player FollowPlayer { get; private set; }
        //使用宝宝视角
        public void BabyFollow(Player owner)
        {
            // A fresh follow state is built for the owner each time; ResetFollowState reuses this
            // to restart the follow.
            IsFollowState = true;
            FollowPlayer = owner;
            BabyFollowState state = BabyStateFactory.GetBabyFollowState(owner);
            StateController.ChangeState(state);
        }

        public void ResetFollowState()
        {
            // Rebuilds the follow state only while following a known player, so calling it after
            // UsingBabyView(true) cleared the follow flag does nothing.
            if (IsFollowState && FollowPlayer != null)
            {
                BabyFollowState state = BabyStateFactory.GetBabyFollowState(FollowPlayer);
                StateController.ChangeState(state);
            }
        }

        public void UsingBabyView(Player owner, bool isUsing = false)
        {
            // Entering the view parents the baby to the owner at its local origin, clears the
            // follow flag, switches to the view state and disables the capsule collider.
            if (isUsing)
            {
                transform.parent = owner.transform;
                transform.localPosition = Vector3.zero;
                transform.localRotation = Quaternion.identity;
                IsFollowState = false;
                BabyViewState state = BabyStateFactory.GetBabyViewState(owner);
                StateController.ChangeState(state);
                CapsuleCollider col = gameObject.GetComponent<CapsuleCollider>();
                if (col != null)
                {
                    col.enabled = false;
                }
            }
            else
            {
                // Leaving makes the baby a sibling of the owner; the parent setter keeps the world
                // position, so the baby stays where it was, and it then returns to following with
                // the collider enabled.
                transform.parent = owner.transform.parent;
                BabyFollow(owner);
                CapsuleCollider col = gameObject.GetComponent<CapsuleCollider>();
                if (col != null)
                {
                    col.enabled = true;
                }
            }
        }

        #region 舞蹈相关
        /// <summary>
        /// Each dance entry point only builds a state from the factory and hands it to the
        /// controller; timing, tempo and audio are passed through unchanged.
        /// </summary>
        public void PlayDanceAnim(Dance.DanceAnim.DanceAnimData animConfig, float animTime, float bpm, AudioSource source, Dance.DanceAnim.DanceAnimController animCtrl)
        {
            BabyDanceAnimState state = BabyStateFactory.GetBabyDanceAnimState(animConfig, animTime, bpm, source, animCtrl);
            StateController.ChangeState(state);
        }

        public void PlayDanceIdleAnim()
        {
            BabyDanceIdleState state = BabyStateFactory.GetBabyDanceIdleState();
            StateController.ChangeState(state);
        }

        public void PlayDanceMissAnim(Dance.DanceAnim.DanceAnimController animCtrl)
        {
        }

        public void PlayIntervalAnim(string animName, float time)
        {
            BabyDanceIntervalAnimState state = BabyStateFactory.GetDanceIntervalAnimState(animName, time);
            StateController.ChangeState(state);
        }

        #endregion

        /// <summary>
        /// The Baby stage always moves at 1.3, even with a wing or vehicle. Otherwise a flying
        /// child with a worn Wing uses the wing's configured speed, a rider uses the vehicle's
        /// speed, and the rest use 2; a flying child with no worn Wing falls through to the later
        /// checks.
        /// </summary>
        public float GetMoveSpeed
        {
            get
            {
                if (BabyStage == BabyInfo.Stage.Baby)
                {
                    return 1.3f;
                }
                if (IsFly)
                {
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.Wing))
                    {
                        return mCurrentCostumeDic[ItemCloth_3rdType.Wing].EquipConfig.f_Speed;
                    }
                }
                if (IsRideOnVehicle)
                {
                    return mBabyVehicle.EquipConfig.f_Speed;
                }
                return 2f;
            }
        }

        #region 载具
        /// <summary>
        /// Requires a vehicle object and its ride flag, so a vehicle still loading or taken off for
        /// a card counts as not riding.
        /// </summary>
        public bool IsRideOnVehicle
        {
            get
            {
                return mBabyVehicle != null && mBabyVehicle.IsRideOn;
            }
        }
        #endregion

        #region 飞行
        /// <summary>
        /// Requires a Wing in the intended outfit, no riding, and f_CanAction equal to 1 in the
        /// wing's equip configuration; the wing piece itself may still be loading.
        /// </summary>
        public bool IsCanFly
        {
            get
            {
                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.Wing) && !IsRideOnVehicle)
                {
                    Item_t_equip equip = Config_t_equip.Singleton.GetConfig(mOriginCostumeDic[ItemCloth_3rdType.Wing]);
                    if (equip != null)
                    {
                        if (equip.f_CanAction == 1)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

    /// <summary>
    /// Set only by Fly and cleared by Land; move speed and the random action guard read it.
    /// </summary>
    public bool IsFly { get; private set; }

        /// <summary>
        /// The fly clip names are set only when they are not already in use, and
        /// CheckAndChangeAnimState then replaces the clip that is playing.
        /// </summary>
        public void Fly()
        {
            if (IsCanFly)
            {
                IsFly = true;
                if (!IdleAnimName.Equals(ChildIdleFlyAnimName))
                {
                    IdleAnimName = ChildIdleFlyAnimName;
                    MoveAnimName = ChildMoveFlyAnimName;
                    CheckAndChangeAnimState();
                }
            } 
        }

        /// <summary>
        /// Mirror of Fly: it restores the child ground names and refreshes the clip only when the
        /// baby was flying.
        /// </summary>
        public void Land()
        {
            if (IsFly)
            {
                IsFly = false;
                if (!IdleAnimName.Equals(ChildIdleAnimName))
                {
                    IdleAnimName = ChildIdleAnimName;
                    MoveAnimName = ChildMoveAnimName;
                    CheckAndChangeAnimState();
                }
            }
        }
        #endregion
        #region 卡牌动作
        /// <summary>
        /// Any earlier prop is destroyed first, so at most one card prop exists; the callback is
        /// stored and receives the new object once it is built.
        /// </summary>
        public void LoadCardAnimationItem(string itemName, System.Action<GameObject> callback)
        {
            DestroyCardAnimationItem();
            onLoadCardItemCallback = callback;
            cardItemAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, itemName);
            cardItemAsset.Load(OnLoadCardAnimationItemComplete);
        }
        #endregion
        #region card anim item
        /// <summary>
        /// The card prop's asset and spawned object; both are released by DestroyCardAnimationItem,
        /// which Destroy also calls.
        /// </summary>
        private ModelAssetItem cardItemAsset;
        private GameObject cardItemObj;

        private System.Action<GameObject> onLoadCardItemCallback;
        /// <summary>
        /// The asset name can choose its bone: the text after the last '@' is looked up with
        /// GetBone, so "item@Bip001 HeadNub" attaches to that head bone, and an unknown bone or no
        /// '@' leaves it on the baby's root.
        /// </summary>
        private void OnLoadCardAnimationItemComplete()
        {
            //绑定到指定骨骼
            cardItemObj = GameObject.Instantiate(cardItemAsset.Prefab) as GameObject;
            Transform parent = this.transform;
            if (cardItemAsset.Name.Contains("@"))
            {
                string[] splits = cardItemAsset.Name.Split('@');   //根据后缀名动态变更绑定骨骼
                if (splits.Length > 1)
                {
                    Transform bone = GetBone(splits[splits.Length - 1]);
                    if (bone != null)
                    {
                        parent = bone;
                    }
                }
            }
            // The prop is reset to the local origin, rotation and unit scale of its parent so it
            // follows that bone exactly.
            cardItemObj.transform.parent = parent;
            cardItemObj.transform.localPosition = Vector3.zero;
            cardItemObj.transform.localRotation = Quaternion.identity;
            cardItemObj.transform.localScale = Vector3.one;
            // AlwaysAnimate keeps the prop's own animation running even when its renderers are off
            // screen.
            if (cardItemObj.GetComponent<Animation>() != null)
            {
                cardItemObj.GetComponent<Animation>().cullingType = AnimationCullingType.AlwaysAnimate;
            }
            // The prop takes the baby's layer so the same camera and culling masks apply to it.
            CommonFunc.SetLayer(cardItemObj, gameObject.layer);
            if (onLoadCardItemCallback != null)
            {
                onLoadCardItemCallback(cardItemObj);
            }
        }

        public void DestroyCardAnimationItem()
        {
            // Destroys the spawned prop and releases its asset; with nothing loaded it does
            // nothing.
            if (cardItemObj != null)
            {
                GameObject.Destroy(cardItemObj);
            }
            if (cardItemAsset != null)
            {
                cardItemAsset.Destroy();
                cardItemAsset = null;
            }
        }
        #endregion

        //卡牌结束后过渡到的位置，处理可能与实际播放动画位置的偏移
        public void ResetPosByBonePos()
        {
            // Moves the root to the foot's horizontal position and the bone root's rotation while
            // keeping the root's height; for example, a root at (0, 0, 0) with the foot at (1.5,
            // 0.1, 2) ends at (1.5, 0, 2).
            Vector3 backPos = transform.position;
            Vector3 footBonePos = GetFootBone().position;
            Quaternion backRot = GetBoneRoot().rotation;
            backPos.x = footBonePos.x;
            backPos.z = footBonePos.z;
            // Both bone positions are read before the idle clip starts, so they still reflect the
            // last card pose; PlayMode.StopAll also stops every other clip on the component.
            BabyAnim.Play(IdleAnimName, PlayMode.StopAll);
            transform.position = backPos;
            transform.rotation = backRot;
        }

        public void ChangeRideState(bool isPutOn)
        {
            // Does nothing when there is no vehicle.
            if (mBabyVehicle != null)
            {
                mBabyVehicle.ChangeRideState(isPutOn);
            }
        }


        #region 优化
        public bool IsOpenOptimize { get; set; }

        /// <summary>
        /// The flag is stored and every worn piece is told to switch; pieces still in the loading
        /// list are not included.
        /// </summary>
        public void SwitchOptimize(bool isOpen)
        {
            IsOpenOptimize = isOpen;
            foreach (var kv in mCurrentCostumeDic)
            {
                kv.Value.SwitchOptimize();
            }
        }
        #endregion

        public void Word()
        {
            // A random line is chosen for this owner and stage and broadcast with OwnerID; when no
            // line comes back, nothing is sent.
            string str = ClientBaby.Singleton.GetRandomWord(OwnerID, BabyStage);
            if (!string.IsNullOrEmpty(str))
            {
                Common.Messenger.Messenger<uint, string>.Broadcast(ClientRoom.str_ShowBabyWord, OwnerID, str);
            }
        }

        public void CheckAndChangeAnimState()
        {
            // Does nothing before the state machine exists, so Fly or Land before loading only
            // changes the stored names.
            if (StateController == null)
            {
                return;
            }
            // The cast is guarded by the BabyFollow check. The follow state refreshes itself,
            // while every other state simply gets the idle clip, even if the baby was moving.
            if (StateController.CurrState.State == eBabyState.BabyFollow)
            {
                ((BabyFollowState)StateController.CurrState).ChangeFollowType();
            }
            else
            {
                PlayIdleAnim();
            }
        }


        #region 获取动作名称相关
        public string GetBabyIdleAnimName()
        {
            // While riding, the name comes from the vehicle's configured ID plus "_b" for Male and
            // "_g" for any other sex; ID 5001 and a Male baby give "ride_5001_daiji_b". It reads
            // the Vehicle key of the intended outfit, which must be present whenever a vehicle is
            // ridden.
            if (IsRideOnVehicle)
            {
                Item_t_equip equip = Config_t_equip.Singleton.GetConfig(mOriginCostumeDic[ItemCloth_3rdType.Vehicle]);
                if (BabySex == Sex_Type.Male)
                {
                    return "ride_" + equip.f_ItemID + "_daiji_b";
                }
                else
                {
                    return "ride_" + equip.f_ItemID + "_daiji_g";
                }
            }
            return IdleAnimName;
        }
        public string GetBabyMoveAnimName()
        {
            // A vehicle whose f_CanAction is not 1 has no moving clip, so the riding idle name is
            // used instead; ID 5001 with a girl and f_CanAction 1 gives "ride_5001_zoulu_g".
            if (IsRideOnVehicle)
            {
                Item_t_equip equip = Config_t_equip.Singleton.GetConfig(mOriginCostumeDic[ItemCloth_3rdType.Vehicle]);
                if (equip.f_CanAction == 1)
                {
                    if (BabySex == Sex_Type.Male)
                    {
                        return "ride_" + equip.f_ItemID + "_zoulu_b";
                    }
                    else
                    {
                        return "ride_" + equip.f_ItemID + "_zoulu_g";
                    }
                }
                return GetBabyIdleAnimName();
            }
            return MoveAnimName;
        }
        #endregion

        #region 管理器中执行的函数
        public void Update()
        {
            // Nothing is ticked until loading is finished; the state controller runs before the
            // emotion controller every frame.
            if (IsLoadComplete)
            {
                if (StateController != null)
                {
                    StateController.Update();
                }
                if (mEmotionCtrl != null)
                {
                    mEmotionCtrl.Update();
                }
                // Time keeps counting while isNeedWord is false, so turning speech on after a long
                // pause can trigger a line on the next frame; the interval comes from the first
                // row of the constant table, so with 10 seconds a line comes about every 600
                // frames at 60 fps.
                m_wordTime += Time.deltaTime;
                if (isNeedWord && m_wordTime >= Config_t_baby_constant.Singleton.Array[0].f_TalkInterval)
                {
                    m_wordTime = 0.0f;
                    Word();
                }
            }
        }

        public void LateUpdate()
        {
            // Late work also waits for the load and for the state machine.
            if (IsLoadComplete && StateController != null)
            {
                StateController.LateUpdate();
            }
        }

        public void Destroy()
        {
            // Runs in a fixed order: card prop, emotion controller and model first, then the
            // loaded flag, then every asset this baby holds. Worn default pieces appear in both
            // mDefaultClothDic and mCurrentCostumeDic, so Destroy is called on them from both
            // loops.
            DestroyCardAnimationItem();
            if (mEmotionCtrl != null)
            {
                mEmotionCtrl.Destroy();
                mEmotionCtrl = null;
            }
            if (gameObject != null)
            {
                GameObject.Destroy(gameObject);
            }

            // Cleared before the asset loops, so Update, LateUpdate and the shadow callback stop
            // acting on this baby.
            IsLoadComplete = false;
            for (int i = 0; i < mLoadCostumeList.Count; i++)
            {
                mLoadCostumeList[i].Destroy();
            }
            mLoadCostumeList.Clear();
            foreach (var kv in mAnimationAssets)
            {
                kv.Value.Destroy();
            }
            mAnimationAssets.Clear();
            foreach (var kv in mDefaultClothDic)
            {
                kv.Value.Destroy();
            }
            mDefaultClothDic.Clear();
            foreach (var kv in mCurrentCostumeDic)
            {
                kv.Value.Destroy();
            }
            mCurrentCostumeDic.Clear();

            if (mModelAsset != null)
            {
                mModelAsset.Destroy();
                mModelAsset = null;
            }

            if (mShadowAsset != null)
            {
                mShadowAsset.Destroy();
                mShadowAsset = null;
            }
            // The follow target is dropped so the costume methods no longer touch the player.
            FollowPlayer = null;
        }
        #endregion
    }
}
