/*
 * Builds a dressable, emoting character from a default fashion config plus a list of item IDs. The
 * constructor sorts the default clothes and records which items to wear. BeginLoad then loads the
 * default clothes, the model prefab and, for girls, two leg materials, and OnLoadComplete counts
 * those callbacks before it instantiates the model, maps its bones and dresses it.
 * LoadAndPutOnCostume records each requested item's slot in mOriginCostumeDic through
 * ChangeCostumeData and starts its load. OnLoadOneCostumeComplete puts on only loads that still
 * match that record, through PutOnOneCostume, which resolves overlapping body slots. Face blend
 * shapes, look-at IK and skin tint act on the loaded instance, and Destroy releases everything.
 */
using UnityEngine;
using NewPlayer;
using Common;
using Dance;
using Dance.Behavior;
using JallaRa.Network.Utility;
using ClientData;
using System;
using System.Collections.Generic;

//可播表情动作的角色（继承角色接口）
namespace WeddingSite
{
    /// <summary>
    /// Implements both the emotion interface and the costume interface. Most members need the model
    /// instance, which exists only after all of BeginLoad's expected callbacks have arrived.
    /// </summary>
    public class WeddingCharacter : Dance.ICharacterEmotion, ICharacterCostumeFun
    {
        /// <summary>
        /// Created in OnLoadComplete, so it is null until loading finishes. LoadAndPutOnCostume
        /// uses it for every item, and writes the walk, run and fly animation names into it.
        /// </summary>
        public MotionStateControl motionstateController;
        /// <summary>
        /// Default fashion row chosen by modelIndex. It supplies the gender, the model name and the
        /// default clothing IDs.
        /// </summary>
        Item_t_default_fashion defaultConfig;
        Sex_Type sexType;//角色性别
        ModelAssetItem defaultModelAsset;//默认角色资源

        public Animator animator;
        public GameObject gameObject { get; set; }
        public Transform transform { get; set; }

        public MaterialAssetItem g_leg_materialAsset { get; set; }      
        public MaterialAssetItem sock_leg_materialAsset { get; set; }      

        Action mLoadCallback;
        public bool IsLoadComplete { get; private set; }
        /// <summary>
        /// mCurrentLoadCount climbs with each OnLoadComplete call. When it equals mNeedLoadCount,
        /// which BeginLoad sets, the model is built. BeginLoad resets the current count to zero
        /// each time it runs.
        /// </summary>
        int mCurrentLoadCount;//当前加载的个数
        int mNeedLoadCount;//需要加载的个数

        /// <summary>
        /// Chosen in BeginLoad and read after loading. It decides whether dynamic bone colliders go
        /// on the spine and head bones.
        /// </summary>
        private bool isAddCollider;

        /// <summary>
        /// Within this class it is read only by SetSkinColor. SetSkinColor tints the entries whose
        /// names Player.IsSkinSmr accepts.
        /// </summary>
        List<SkinnedMeshRenderer> mCostumeSmrList = new List<SkinnedMeshRenderer>();
        public List<SkinnedMeshRenderer> CostumeSmrList
        {
            get { return mCostumeSmrList; }
        }

        /// <summary>
        /// Non-skin default clothes, keyed by slot. They are kept for reuse: PutOnOneCostume puts
        /// them back on when an overlapping piece is removed, and never destroys them when they are
        /// taken off.
        /// </summary>
        Dictionary<ItemCloth_3rdType, PlayerCostumeBase> mDefaultClothDic = new Dictionary<ItemCloth_3rdType, PlayerCostumeBase>(ItemCommonDef.ClothEnumComparer);
        /// <summary>
        /// What is worn now, one costume per slot. PutOnOneCostume keeps it in step with each PutOn
        /// and PutOff it makes.
        /// </summary>
        Dictionary<ItemCloth_3rdType, PlayerCostumeBase> mCurrentCostumeDic = new Dictionary<ItemCloth_3rdType, PlayerCostumeBase>(ItemCommonDef.ClothEnumComparer);
        /// <summary>
        /// The item ID wanted in each slot. ChangeCostumeData updates it as soon as an item is
        /// requested, before its load finishes, so OnLoadOneCostumeComplete can drop loads that
        /// were superseded in the meantime.
        /// </summary>
        Dictionary<ItemCloth_3rdType, uint> mOriginCostumeDic = new Dictionary<ItemCloth_3rdType, uint>(ItemCommonDef.ClothEnumComparer);//原来穿戴的服饰字典
        /// <summary>
        /// Remembered so that a ring finishing its load after SetRingObjActive(false) is hidden as
        /// well.
        /// </summary>
        bool isShowRing = true;
        /// <summary>
        /// Filled by the constructor and applied once, by OnLoadComplete, after the model has
        /// loaded.
        /// </summary>
        List<uint> mNeedPutOnItems;//当前需要穿上的道具列表

        /// <summary>
        /// Costumes whose loads LoadAndPutOnCostume has started and that OnLoadOneCostumeComplete
        /// has not yet handled.
        /// </summary>
        List<PlayerCostumeBase> mLoadCostumeList = new List<PlayerCostumeBase>();//需要替换的服饰列表
        /// <summary>
        /// Scratch lists for PutOnOneCostume, cleared on entry and again before it returns. They
        /// are shared fields, so that method must not run re-entrantly.
        /// </summary>
        List<PlayerCostumeBase> mPutOffCostumeList = new List<PlayerCostumeBase>();//需要脱下的服饰列表
        List<ItemCloth_3rdType> mPutOnDefaultCostumeList = new List<ItemCloth_3rdType>();//当脱掉某个服饰时穿上的默认服饰列表

        /// <summary>
        /// Rises for each load LoadAndPutOnCostume starts. It falls only when a loaded costume is
        /// actually put on, not when a superseded one is destroyed.
        /// </summary>
        public int NowLoadCostumesCount { get; private set; }

        /// <summary>
        /// Filled in OnLoadComplete from every transform under Bip001, Bip001 included, keyed by
        /// object name. A later duplicate name overwrites an earlier one.
        /// </summary>
        Dictionary<string, Transform> mBoneDic = new Dictionary<string, Transform>();//骨骼Dic
        public Dictionary<string, Transform> BoneCollectDic
        {
            get { return mBoneDic; }
        }

        /// <summary>
        /// Returns null for an unknown name, and for any name before loading, while the dictionary
        /// is still empty.
        /// </summary>
        public Transform GetBone(string boneName)
        {
            if (mBoneDic.ContainsKey(boneName))
            {
                return mBoneDic[boneName];
            }
            return null;
        }

        CharacterEmotionCtrl emotionCtrl;//表情控制器

        bool isStaticFace;//是否静态的表情贴图
        SkinnedMeshRenderer smr_face;

        IKCharacterLookAt ikLookAt;

        private const string BipName = "Bip001";
        private Transform bip001;

        private const string bipHeadName = "Bip001 HeadNub";
        private Transform bipHead;

        private Transform footTrans;
        /// <summary>
        /// On first access, creates a child named FootRoot under the model root. It gets an
        /// identity local transform and the model's layer, plus a FollowPosition component with its
        /// x and z flags set and Bip001 as the target. It reads gameObject.transform, so it throws
        /// if used before loading completes.
        /// </summary>
        public Transform FootTrans
        {
            get
            {
                if (footTrans == null)
                {
                    GameObject go = new GameObject("FootRoot");
                    footTrans = go.transform;
                    footTrans.parent = gameObject.transform;
                    footTrans.localPosition = Vector3.zero;
                    footTrans.localRotation = Quaternion.identity;
                    footTrans.localScale = Vector3.one;
                    go.layer = gameObject.layer;
                    FollowPosition follow = go.AddComponent<FollowPosition>();
                    follow.x = true;
                    follow.z = true;
                    follow.targetTrans = Bip001;
                }
                return footTrans;
            }
        }

        /// <summary>
        /// Cached after the first successful lookup. A null result is not cached, so the lookup
        /// repeats until the bone is found.
        /// </summary>
        public Transform Bip001
        {
            get
            {
                if (bip001 == null)
                {
                    bip001 = GetBone(BipName);
                }
                return bip001;
            }
        }

        /// <summary>
        /// Same lazy lookup as Bip001, for the head end bone.
        /// </summary>
        public Transform BipHead
        {
            get
            {
                if (bipHead == null)
                {
                    bipHead = GetBone(bipHeadName);
                }
                return bipHead;
            }
        }

        public bool IsPlayVehicleEffect { get; set; }

        public CharacterStateController stateController { get; set; }

        public bool IsPlayingEnterEffect { get; set; }

        public Sex_Type SexType
        {
            get { return sexType; }
        }

        /// <summary>
        /// Applies at once if a ring with an object is worn. Otherwise the stored flag takes effect
        /// when a ring finishes loading in OnLoadOneCostumeComplete.
        /// </summary>
        public void SetRingObjActive(bool active)
        {
            isShowRing = active;
            if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.Ring) && mCurrentCostumeDic[ItemCloth_3rdType.Ring].CostumeObj != null)
            {
                mCurrentCostumeDic[ItemCloth_3rdType.Ring].CostumeObj.SetActive(active);
            }
        }

        public List<DynamicBoneCollider> ColliderList = new List<DynamicBoneCollider>();

        public List<DynamicBoneCollider> BoneColliderList
        {
            get
            {
                return ColliderList;
            }
        }

        /// <summary>
        /// Scales the Bip001 skeleton to 1.06 on every axis, for boys only; girls keep their scale.
        /// It throws if called before the bones are mapped, because Bip001 is null then.
        /// </summary>
        public void ChangeBoyBoneScale()
        {
            if (Sex_Type.Boy == sexType)
            {
                Bip001.localScale = new Vector3(1.06f, 1.06f, 1.06f);
            }
        }

        /// <summary>
        /// Restores unit scale for either gender, undoing ChangeBoyBoneScale.
        /// </summary>
        public void ResetBoneScale()
        {
            Bip001.localScale = Vector3.one;
        }
        
        /// <summary>
        /// Adds two dynamic bone colliders and records them in ColliderList: radius 0.1 on Bip001
        /// Spine1 and radius 0.07 on Bip001 Head. The dictionary indexer throws
        /// KeyNotFoundException if either bone name is missing from the model.
        /// </summary>
        private void InitDynamicBoneCollider()
        {
            DynamicBoneCollider collider10 = mBoneDic["Bip001 Spine1"].gameObject.AddComponent<DynamicBoneCollider>();
            collider10.m_Radius = 0.1f;
            ColliderList.Add(collider10);

            DynamicBoneCollider collider12 = mBoneDic["Bip001 Head"].gameObject.AddComponent<DynamicBoneCollider>();
            collider12.m_Radius = 0.07f;
            ColliderList.Add(collider12);
        }

        public bool IsOpenOptimize { get; set; }
       

        /// <summary>
        /// 构造角色（默认时装配置，配置时装列表）
        /// </summary>
        /// <param name="modelIndex">默认时装配置索引</param>
        /// <param name="clothList">时装列表</param>
        public WeddingCharacter(uint modelIndex, List<ClientData.ClientItemData> clothList)
        {
            // The config row for modelIndex must exist. Its gender field is cast straight to
            // Sex_Type.
            defaultConfig = Config_t_default_fashion.Singleton.GetConfig(modelIndex);
            sexType = (Sex_Type)defaultConfig.f_Gender;

            Item_t_item costumeConfig = null;
            for (int i = 0; i < defaultConfig.ClothesID.Length; i++)
            {
                // Default IDs missing from Config_t_item are logged as warnings and skipped.
                costumeConfig = Config_t_item.Singleton.GetConfig(defaultConfig.ClothesID[i]);
                if (costumeConfig == null)
                {
                    Debug.LogWarning("获取服饰配置失败. Item_t_item id:" + defaultConfig.ClothesID[i]);
                    continue;
                }
                // Clothes are stored by slot, so when two defaults share a slot only the later one
                // is kept. Skins are not stored: their load starts here and reports to
                // OnLoadOneCostumeComplete, which returns early while no model exists.
                if (costumeConfig.f_Type2 != (byte)ItemCloth_3rdType.Skin)//非皮肤
                {
                    mDefaultClothDic[(ItemCloth_3rdType)costumeConfig.f_Type2] = new PlayerCloth(defaultConfig.ClothesID[i], SexType);
                }
                else//皮肤
                {
                    new PlayerSkin(defaultConfig.ClothesID[i], SexType).BeginLoad(OnLoadOneCostumeComplete);
                }
            }

            // Only the model asset object is created here; nothing loads until BeginLoad.
            defaultModelAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_Char, defaultConfig.f_Model);
            mNeedPutOnItems = new List<uint>();
            // A null list means only the defaults are worn. Null entries and vehicle items are
            // dropped, and only the item IDs are kept.
            if (clothList != null)
            {
                for (int i = 0; i < clothList.Count; i++)
                {
                    if (clothList[i]!=null&&!clothList[i].IsCloth3rdType_ByType(ItemCloth_3rdType.Vehicle))
                    {
                        mNeedPutOnItems.Add(clothList[i].ItemID);
                    }
                }
            }
        }

        /// <summary>
        /// Starts every load that OnLoadComplete waits for. For example, a girl with five default
        /// clothes needs 5 + 3 = 8 callbacks: five clothes, the model and two leg materials. A boy
        /// with five needs 5 + 1 = 6. The counts assume each started load calls back once.
        /// </summary>
        public void BeginLoad(Action callback, bool addCollider = false)
        {
            mLoadCallback = callback;
            isAddCollider = addCollider;
            mCurrentLoadCount = 0;

            if (SexType == Sex_Type.Girl)//女孩
            {
                mNeedLoadCount = mDefaultClothDic.Count + 3;//3为模型、两个腿部材质球 的回调次数
            }
            else
            {
                mNeedLoadCount = mDefaultClothDic.Count + 1;//1为模型的回调次数
            }

            // Each default enters mCurrentCostumeDic before its load starts, so OnLoadComplete
            // later puts on exactly these pieces.
            Dictionary<ItemCloth_3rdType, PlayerCostumeBase>.Enumerator em = mDefaultClothDic.GetEnumerator();
            while (em.MoveNext())
            {
                mCurrentCostumeDic[em.Current.Key] = em.Current.Value;
                em.Current.Value.BeginLoad(OnLoadComplete);
            }

            defaultModelAsset.Load(OnLoadComplete);

            if (SexType == Sex_Type.Girl)//女孩
            {
                g_leg_materialAsset = new MaterialAssetItem(ModelAssetHelp.SubFolder_Material, "g_leg_1");
                g_leg_materialAsset.Load(OnLoadComplete);
                sock_leg_materialAsset = new MaterialAssetItem(ModelAssetHelp.SubFolder_Material, "sock_leg_1");
                sock_leg_materialAsset.Load(OnLoadComplete);
            }

        }

        /// <summary>
        /// Does nothing until the last expected callback arrives. The test is for equality, so
        /// extra calls beyond the target also do nothing.
        /// </summary>
        void OnLoadComplete()
        {
            mCurrentLoadCount++;
            if (mCurrentLoadCount == mNeedLoadCount)
            {
                // Builds the instance from the loaded prefab. gameObject stays null before this,
                // and other methods use that as their not-loaded test.
                gameObject = UnityEngine.Object.Instantiate(defaultModelAsset.Prefab) as GameObject;
                transform = gameObject.transform;

                // Any legacy Animation component on the prefab is removed, and an Animator is
                // added in its place.
                Animation anim = gameObject.GetComponent<Animation>();
                if (anim != null)
                {
                    UnityEngine.Object.Destroy(anim);
                }
                animator = gameObject.AddComponent<Animator>();

                // Bip001 must be a direct child of the prefab root. Otherwise Transform.Find
                // returns null and this call throws.
                Transform[] bones = transform.Find(BipName).GetComponentsInChildren<Transform>();
                for (int i = 0; i < bones.Length; i++)
                {
                    mBoneDic[bones[i].name] = bones[i];
                }

                // Putting on the defaults also records their IDs in mOriginCostumeDic. That is the
                // baseline ChangeCostumeData compares later requests against.
                Dictionary<ItemCloth_3rdType, PlayerCostumeBase>.Enumerator em = mCurrentCostumeDic.GetEnumerator();
                while (em.MoveNext())
                {                                        
                    em.Current.Value.PutOn(this);
                    mOriginCostumeDic[em.Current.Key] = em.Current.Value.ItemID;                            
                }
                // SkinColor starts at the default, so PutOnOneCostume skips retinting until
                // SkinColor is given another value.
                SkinColor = Player.DefaultSkinColor;
                // The motion controller must exist before LoadAndPutOnCostume below, which uses it
                // for every item.
                motionstateController = new MotionStateControl(this);

                if (isAddCollider)
                {
                    InitDynamicBoneCollider();
                }
                // This only queues the requested items; they finish later in
                // OnLoadOneCostumeComplete. So IsLoadComplete and the callback mean the base model
                // is ready, not the whole outfit.
                LoadAndPutOnCostume(mNeedPutOnItems);//装载衣服

                IsLoadComplete = true;

                if (mLoadCallback != null)
                {
                    mLoadCallback();
                }
            }
        }

        /// <summary>
        /// 加载并穿上服饰列表
        /// </summary>
        /// <param name="putOnItems">物品ID列表</param>
        public void LoadAndPutOnCostume(List<UInt32> putOnItems)
        {
            if (putOnItems == null)
            {
                return;
            }
            // Motion flags are reset first, each item's slot is marked through checkMotionDefault
            // in the loop, and settleMotionDefault resolves them after the loop.
            motionstateController.initMotionBoolState();

            for (int i = 0; i < putOnItems.Count; i++)
            {
                Item_t_item costumeConfig = Config_t_item.Singleton.GetConfig(putOnItems[i]);
                if (costumeConfig != null)
                {
                    ItemCloth_3rdType clothType = (ItemCloth_3rdType)costumeConfig.f_Type2;
                    //动作替换处理
                    motionstateController.checkMotionDefault(clothType);
                    // false means the slot already holds this ID, or the ID is 0. On true,
                    // mOriginCostumeDic has already been updated for this request.
                    if (!ChangeCostumeData(clothType, putOnItems[i]))
                    {
                        continue;
                    }

                    // A default piece is already loaded, so it is put on at once without a new
                    // load.
                    if (IsDefaultCloth(clothType, putOnItems[i]))
                    {
                        PutOnOneCostume(mDefaultClothDic[clothType]);
                    }                    
                    else if (clothType == ItemCloth_3rdType.All || clothType == ItemCloth_3rdType.AllBody ||
                         clothType == ItemCloth_3rdType.Coat || clothType == ItemCloth_3rdType.Hair ||
                         clothType == ItemCloth_3rdType.Pants || clothType == ItemCloth_3rdType.Shoes ||
                         clothType == ItemCloth_3rdType.UpBody || clothType == ItemCloth_3rdType.Gloves ||
                         clothType == ItemCloth_3rdType.Face)//换装
                    {
                        // Body clothing, hair, gloves and face become PlayerCloth. Like skins,
                        // socks and equips below, it is queued in mLoadCostumeList and finished by
                        // OnLoadOneCostumeComplete.
                        PlayerCloth cloth = new PlayerCloth(putOnItems[i], SexType);
                        mLoadCostumeList.Add(cloth);
                        NowLoadCostumesCount++;
                        cloth.BeginLoad(OnLoadOneCostumeComplete);
                        continue;
                    }
                    else if (clothType == ItemCloth_3rdType.Skin)//皮肤
                    {
                        PlayerSkin cloth = new PlayerSkin(putOnItems[i], SexType);
                        mLoadCostumeList.Add(cloth);
                        NowLoadCostumesCount++;
                        cloth.BeginLoad(OnLoadOneCostumeComplete);
                    }
                    else if (clothType == ItemCloth_3rdType.Socks)//袜子
                    {
                        PlayerSocks cloth = new PlayerSocks(putOnItems[i], SexType);
                        mLoadCostumeList.Add(cloth);
                        NowLoadCostumesCount++;
                        cloth.BeginLoad(OnLoadOneCostumeComplete);
                    }
                    else if (clothType == ItemCloth_3rdType.Motion_Walk)//行走动作，不装载
                    {
                        // Motion cards load nothing; only the animation name from
                        // Config_t_animation_card is stored. A missing card row makes this line
                        // throw.
                        motionstateController.Motion_Walk = Config_t_animation_card.Singleton.GetConfig(putOnItems[i]).f_animation;
                    }
                    else if (clothType == ItemCloth_3rdType.Motion_Run)//跑步动作，不装载
                    {
                        motionstateController.Motion_Run = Config_t_animation_card.Singleton.GetConfig(putOnItems[i]).f_animation;
                    }
                    else if (clothType == ItemCloth_3rdType.Motion_Fly)//飞天动作，不装载
                    {
                        motionstateController.Motion_Fly = Config_t_animation_card.Singleton.GetConfig(putOnItems[i]).f_animation;
                    }
                    else//挂件
                    {
                        // Every slot not listed above, Ring and Necklace included, becomes a
                        // PlayerEquip.
                        PlayerEquip equip = new PlayerEquip(putOnItems[i], SexType);
                        mLoadCostumeList.Add(equip);
                        NowLoadCostumesCount++;
                        equip.BeginLoad(OnLoadOneCostumeComplete);
                    }
                }
            }

            motionstateController.settleMotionDefault();
        }

        /// <summary>
        /// Runs on every costume load callback and scans the whole pending list, handling each
        /// entry that has finished rather than one particular costume. A finished costume is worn
        /// only if its slot's requested ID in mOriginCostumeDic still equals its ID and that ID is
        /// not already worn there; otherwise it is destroyed. Example: Hair A and then Hair B are
        /// requested before A loads. mOriginCostumeDic holds B, so A is destroyed when it arrives.
        /// </summary>
        void OnLoadOneCostumeComplete()
        {
            // Skin loads started by the constructor can arrive before the model exists; they are
            // ignored.
            if (gameObject == null)
            {
                return;
            }
            bool isNeedDestroy = false;
            PlayerCostumeBase loadCostume = null;
            for (int i = 0; i < mLoadCostumeList.Count;i++)
            {
                isNeedDestroy = false;
                loadCostume = mLoadCostumeList[i];
                if (loadCostume.IsLoadComplete)
                {
                    ItemCloth_3rdType costumeType = loadCostume.ItemType;
                    if (mCurrentCostumeDic.ContainsKey(costumeType) && mCurrentCostumeDic[costumeType].ItemID == loadCostume.ItemID)
                    {
                        isNeedDestroy = true;
                    }
                    if (!mOriginCostumeDic.ContainsKey(costumeType) || mOriginCostumeDic[costumeType]!=loadCostume.ItemID)
                    {
                        isNeedDestroy = true;
                    }
                    // Removed from the pending list whether it is worn or destroyed.
                    mLoadCostumeList.Remove(loadCostume);

                    if (isNeedDestroy)
                    {
                        loadCostume.Destroy();
                        loadCostume = null;
                    }
                    else
                    {
                        PutOnOneCostume(loadCostume);
                        NowLoadCostumesCount--;
                        // Applies the stored ring visibility to a ring that finished loading after
                        // SetRingObjActive(false).
                        if (ItemCloth_3rdType.Ring == loadCostume.ItemType)
                        {
                            if (!isShowRing && loadCostume.CostumeObj != null)
                            {
                                loadCostume.CostumeObj.SetActive(isShowRing);
                            }
                        }

                    }

                }
            }

        }

        /// <summary>
        /// True only when the slot has a default with a matching ID. Callers use it to keep
        /// defaults alive when taken off, and to wear them without loading.
        /// </summary>
        bool IsDefaultCloth(ItemCloth_3rdType type, uint itemID)
        {
            if (mDefaultClothDic.ContainsKey(type) && mDefaultClothDic[type].ItemID==itemID)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断changeItem是否为当前穿戴服饰,是当前穿戴服饰时返回false
        /// </summary>
        bool ChangeCostumeData(ItemCloth_3rdType clothType, uint itemID)
        {
            // ID 0 counts as no item, and is rejected just like an ID that is already worn.
            if ((mOriginCostumeDic.ContainsKey(clothType) && mOriginCostumeDic[clothType] == itemID)||itemID == 0)
            {
                return false;
            }
            // A full outfit replaces the upper body, coat and pants. Hair, and also shoes when
            // replacing AllBody, revert to their defaults.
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
                // AllBody covers every body slot, hair and shoes included, so all are cleared and
                // nothing reverts to a default.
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
                // UpBody covers hair and coat. The legs revert to default pants, plus default
                // shoes when AllBody was recorded.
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
                // Hair conflicts with pieces that include hair. Whatever those pieces covered
                // besides hair reverts to its default.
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
                // A coat conflicts with UpBody, AllBody and All. The hair, pants or shoes those
                // pieces covered revert to their defaults.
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
                // Pants conflict with AllBody and All. The slots those pieces covered other than
                // pants revert to their defaults.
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
                // Shoes conflict only with AllBody. Its hair, coat and pants revert to their
                // defaults.
                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.AllBody))
                {
                    mOriginCostumeDic.Remove(ItemCloth_3rdType.AllBody);
                    mOriginCostumeDic[ItemCloth_3rdType.Hair] = mDefaultClothDic[ItemCloth_3rdType.Hair].ItemID;
                    mOriginCostumeDic[ItemCloth_3rdType.Coat] = mDefaultClothDic[ItemCloth_3rdType.Coat].ItemID;
                    mOriginCostumeDic[ItemCloth_3rdType.Pants] = mDefaultClothDic[ItemCloth_3rdType.Pants].ItemID;
                }
            }
            // On every path past the first check, the requested ID ends up recorded for its own
            // slot.
            mOriginCostumeDic[clothType] = itemID;
            return true;
        }

        /// <summary>
        /// 穿上一件服饰
        /// </summary>
        void PutOnOneCostume(PlayerCostumeBase costume)
        {
            //1:需要被脱下的服饰
            mPutOffCostumeList.Clear();

            //2:需要被穿上默认的服饰
            mPutOnDefaultCostumeList.Clear();

            if (costume.CostumeType == eCostumeType.Cloth)
            {
                //全身服
                if (costume.ItemType == ItemCloth_3rdType.All)
                {
                    // The slot rules here match ChangeCostumeData branch for branch, so the worn
                    // set and the recorded IDs agree.
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.All))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.All]);
                    }

                    //当前身上存在上身服
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.UpBody))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.UpBody]);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Hair);
                    }

                    //当前身上存在全身套装
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.AllBody))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.AllBody]);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Hair);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Shoes);//穿上鞋子
                    }

                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.Coat))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.Coat]);
                    }

                    //当前身上存在下身服
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.Pants))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.Pants]);
                    }
                }
                else if (costume.ItemType == ItemCloth_3rdType.AllBody)//全身套装，脱掉其他身体服饰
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
                else if (costume.ItemType == ItemCloth_3rdType.UpBody)//上身服
                {
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.UpBody))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.UpBody]);
                    }

                    //当前身上存在全身套装
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.AllBody))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.AllBody]);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Pants);//穿上下挂
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Shoes);//穿上鞋子
                    }

                    //当前身上存在全身服
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.All))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.All]);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Pants);//穿上下挂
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
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Pants);//穿上下挂
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Shoes);//穿上鞋子
                    }

                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.All))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.All]);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Pants);//穿上下挂
                    }
                }
                //下身服
                else if (costume.ItemType == ItemCloth_3rdType.Pants)
                {
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.Pants))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.Pants]);
                    }

                    //当前身上存在全身套装
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.AllBody))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.AllBody]);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Hair);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Coat);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Shoes);
                    }

                    //当前身上存在全身服
                    if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.All))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[ItemCloth_3rdType.All]);
                        mPutOnDefaultCostumeList.Add(ItemCloth_3rdType.Coat);
                    }
                }
                else if (costume.ItemType == ItemCloth_3rdType.Shoes)//鞋子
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
                else//其他服装，脱掉同类服装
                {
                    // Any other cloth slot, such as gloves or socks, only replaces the piece in
                    // the same slot.
                    if (mCurrentCostumeDic.ContainsKey(costume.ItemType))
                    {
                        mPutOffCostumeList.Add(mCurrentCostumeDic[costume.ItemType]);
                    }
                }

                //脱下服装
                for (int i = 0; i < mPutOffCostumeList.Count; i++)
                {
                    // Defaults are only taken off, because mDefaultClothDic keeps them for reuse;
                    // any other piece is destroyed.
                    mPutOffCostumeList[i].PutOff();
                    mCurrentCostumeDic.Remove(mPutOffCostumeList[i].ItemType);
                    if (!IsDefaultCloth(mPutOffCostumeList[i].ItemType, mPutOffCostumeList[i].ItemID))
                    {
                        mPutOffCostumeList[i].Destroy();
                    }
                }

                //穿默认服装
                for (int i = 0; i < mPutOnDefaultCostumeList.Count; i++)
                {
                    // A slot with no configured default stays empty.
                    if (mDefaultClothDic.ContainsKey(mPutOnDefaultCostumeList[i]))
                    {
                        mDefaultClothDic[mPutOnDefaultCostumeList[i]].PutOn(this);
                        mCurrentCostumeDic[mPutOnDefaultCostumeList[i]] = mDefaultClothDic[mPutOnDefaultCostumeList[i]];
                    }
                }

                //穿上当前服饰
                costume.PutOn(this);
                // Recorded so later swaps and Destroy can find it.
                mCurrentCostumeDic[costume.ItemType] = costume;

                //重新初始化
                mPutOffCostumeList.Clear();
                mPutOnDefaultCostumeList.Clear();
                
                // A non-default SkinColor is reapplied after each clothing change, so the tint
                // reaches the renderers now in CostumeSmrList.
                if (!Player.DefaultSkinColor.Equals(SkinColor))
                {
                    SetSkinColor(SkinColor);
                }
                //穿上当前饰品
                if (mCurrentCostumeDic.ContainsKey(ItemCloth_3rdType.Necklace))
                {
                    // A worn necklace is put on again after every clothing change.
                    mCurrentCostumeDic[ItemCloth_3rdType.Necklace].PutOn(this);
                }
            }
            else if (costume.CostumeType == eCostumeType.Equip)
            {
                //脱下同类挂饰
                if (mCurrentCostumeDic.ContainsKey(costume.ItemType))
                {
                    // The previous equip in the slot is destroyed outright, with no default check.
                    mCurrentCostumeDic[costume.ItemType].PutOff();
                    mCurrentCostumeDic[costume.ItemType].Destroy();
                    mCurrentCostumeDic.Remove(costume.ItemType);
                }
                costume.PutOn(this);
                mCurrentCostumeDic[costume.ItemType] = costume;
            }
        }

        public void SetParent(Transform parent)
        {
            // Does nothing before the model exists. Otherwise it resets local position and
            // rotation and keeps the local scale.
            if (transform != null)
            {
                transform.parent = parent;
                transform.localPosition = Vector3.zero;
                transform.localRotation = Quaternion.identity;
            }
        }

        public void UpdateAnimatorEmotion(double time)
        {
            // Idle until BeginPlayAnim or SetSmrFace has created the controller. The time is
            // narrowed from double to float.
            if (emotionCtrl != null)
            {
                emotionCtrl.UpdateFaceEmotionByTime((float)time);
            }
        }

        /// <summary>
        /// 开始播放表情
        /// </summary>
        public void BeginPlayAnim(string animName)
        {
            // The controller is created lazily, here or in SetSmrFace. The emotion data is looked
            // up by this character's gender and the animation name.
            if (emotionCtrl == null)
            {
                emotionCtrl = new CharacterEmotionCtrl(this);
            }
            emotionCtrl.SetAnimatorEmotionData(CSingleton<ClientEmotion>.Singleton.GetEmotion(sexType, animName));
        }

        /// <summary>
        /// 设置表情smr
        /// </summary>
        public void SetSmrFace(SkinnedMeshRenderer smr, bool isStatic)
        {
            // Static faces get no blend-shape writes from SetEmotionState or CleaAllEmotionState.
            // The flag is also passed to the emotion controller.
            smr_face = smr;
            isStaticFace = isStatic;
            if (emotionCtrl == null)
            {
                emotionCtrl = new CharacterEmotionCtrl(this);
            }
            emotionCtrl.SetFaceState(isStaticFace);
        }

        /// <summary>
        /// 设置表情控制属性
        /// </summary>
        public void SetEmotionState(int index, float value)
        {
            // Ignored for a static face or before a face renderer is set. The index must be a
            // valid blend-shape index of that mesh.
            if (!isStaticFace && smr_face != null)
            {
                smr_face.SetBlendShapeWeight(index, value);
            }
        }

        public void CleaAllEmotionState()
        {
            if (!isStaticFace && smr_face != null)
            {
                // Sets every blend shape of the face mesh to 0, under the same conditions as
                // SetEmotionState.
                for (int i = 0, count = smr_face.sharedMesh.blendShapeCount; i < count; i++)
                {
                    smr_face.SetBlendShapeWeight(i, 0);
                }
            }
        }

        /// <summary>
        /// 头部朝向
        /// </summary>
        public void BeginIKLookAt(GameObject target)
        {
            // The component is added once and then reused. gameObject must exist, so this needs
            // the model loaded.
            if (ikLookAt == null)
            {
                ikLookAt = gameObject.AddComponent<IKCharacterLookAt>();
            }
            ikLookAt.BeginLookAt(target);
        }

        /// <summary>
        /// 重置IK
        /// </summary>
        public void EndIKLookAt()
        {
            // Does nothing if look-at was never started.
            if (ikLookAt != null)
            {
                ikLookAt.EndLookAt();
            }
        }

        /// <summary>
        /// A single property block reused for every renderer, so SetSkinColor does not allocate one
        /// per call.
        /// </summary>
        MaterialPropertyBlock mSkinBlocks = new MaterialPropertyBlock();

        public void SetSkinColor(Color32 _color)
        {            
            // GetPropertyBlock first fills the shared block with the renderer's current overrides,
            // so only the skin color entry changes. This method does not update SkinColor.
            for (int i = 0; i < CostumeSmrList.Count;i++)
            {
                if (Player.IsSkinSmr(CostumeSmrList[i].name))
                {
                    CostumeSmrList[i].GetPropertyBlock(mSkinBlocks);
                    Color32 curColor = _color;
                    mSkinBlocks.SetColor(Player.BlockColorName, curColor);
                    CostumeSmrList[i].SetPropertyBlock(mSkinBlocks);
                }
            }
        }

        /// <summary>
        /// PutOnOneCostume reads it to decide whether to retint; OnLoadComplete sets it to the
        /// default.
        /// </summary>
        public Color32 SkinColor { get; set; }

        /// <summary>
        /// 帧更新
        /// </summary>
        public void Update()
        {
            // Call once per frame to advance emotions. It stays idle until an emotion controller
            // exists.
            if (emotionCtrl != null)
            {
                emotionCtrl.Update();
            }
        }

		/// <summary>
		/// 释放
		/// </summary>
		public void Destroy()
        {
            // Releases, in order, the instance, pending loads, defaults, worn costumes, leg
            // materials and the model asset. It also runs before loading, since the instance and
            // leg materials are null-checked and the collections may be empty.
            if (gameObject != null)
            {
                UnityEngine.Object.Destroy(gameObject);
            }

            for (int i = 0; i < mLoadCostumeList.Count;i++)
            {
                mLoadCostumeList[i].Destroy();
            }
            mLoadCostumeList.Clear();

            Dictionary<ItemCloth_3rdType, PlayerCostumeBase>.Enumerator em = mDefaultClothDic.GetEnumerator();
            while (em.MoveNext())
            {
                em.Current.Value.Destroy();
            }
            mDefaultClothDic.Clear();

            // Worn costumes are destroyed separately from the defaults; a default that is still
            // worn appears in both dictionaries.
            em = mCurrentCostumeDic.GetEnumerator();
            while (em.MoveNext())
            {
                em.Current.Value.Destroy();
            }
            mCurrentCostumeDic.Clear();

            // Leg materials are created only for girls, hence the null checks.
            if (g_leg_materialAsset != null)
            {
                g_leg_materialAsset.Destroy();
            }

            if (sock_leg_materialAsset != null)
            {
                sock_leg_materialAsset.Destroy();
            }

            defaultModelAsset.Destroy();
        }
    }
}
