/*
 * Builds and drives one player character. BeginLoad starts loading the base model, the default
 * clothes, the animation clips, the leg materials for girls and an optional spirit, and
 * OnLoadComplete counts completions until the expected total is reached; it then instantiates the
 * model, indexes its bones, dresses it and may start the state machine. Outfit changes go through
 * LoadAndPutOnCostume. It first records the logical outfit in mOriginCostumeDic through
 * ChangeCostumeData, then loads each piece, and OnLoadOneCostumeComplete hands finished pieces to
 * PutOnOneCostume, which swaps them into mCurrentCostumeDic. Costume animation choices come from
 * equip config and are ranked by slot through CostumesSortType. Most play, move, ride, card,
 * fishing and planting helpers build a state with CharacterStateFactory and pass it to
 * stateController, so they expect InitState to have run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Dance.DanceAnim;
using Common;
using Dance;
using UnityEngine.UI;
using JallaRa.Network.Utility;
using Baby;
using System;
using Dance.Behavior;
using Object = UnityEngine.Object;

namespace NewPlayer
{
    /// <summary>
    /// Not a component: it owns its instantiated model through gameObject and transform. Its owner
    /// must call Update and LateUpdate every frame and Destroy when finished. Nearly every member
    /// assumes the asynchronous load started by BeginLoad has completed.
    /// </summary>
    public class Player : ICharacterCostumeFun, ICharacterEmotion, IDancerController
    {
        /** 是否初始化玩家控制状态 */
        private bool isInitState = true;

        /** 玩家模型动作通用贴图 */
        public static Color32 DefaultSkinColor = new Color32(150, 150, 150, 255);
        /** 换装贴图颜色的属性名称 */
        public static string BlockColorName = "_Color";
        /** 换装换色中认为是玩家身体的指定贴图 */
        private static string[] SkinSmrName = new string[] { "gloves_40000", "gloves_80000", "b_body_1", "b_leg_1", "b_foot_1", "g_body_1", "g_leg_1", "g_foot_1" };
        /** 身体的skinmeshrender列表 */
        private List<SkinnedMeshRenderer> mCostumeSmrList = new List<SkinnedMeshRenderer>();

        /** 默认服装 */
        private Dictionary<ClientData.ItemCloth_3rdType, PlayerCostumeBase> mDefaultClothDic = new Dictionary<ClientData.ItemCloth_3rdType, PlayerCostumeBase>(ClientData.ItemCommonDef.ClothEnumComparer);
        /** 当前服装 */
        private Dictionary<ClientData.ItemCloth_3rdType, PlayerCostumeBase> mCurrentCostumeDic = new Dictionary<ClientData.ItemCloth_3rdType, PlayerCostumeBase>(ClientData.ItemCommonDef.ClothEnumComparer);
        /** 玩家原始服装 null标识为默认服装 */
        private Dictionary<ClientData.ItemCloth_3rdType, uint> mOriginCostumeDic = new Dictionary<ClientData.ItemCloth_3rdType, uint>(ClientData.ItemCommonDef.ClothEnumComparer);
        /** 部件 */
        private Dictionary<string, Transform> mBoneDic = new Dictionary<string, Transform>();
        /** 碰撞器 */
        private List<DynamicBoneCollider> mColliderList = new List<DynamicBoneCollider>();
        /** 正在加载的服装列表 */
        private List<PlayerCostumeBase> mLoadCostumeList = new List<PlayerCostumeBase>();
        /** 要脱掉的装备列表 */
        private List<PlayerCostumeBase> mPutOffCostumeList = new List<PlayerCostumeBase>();
        /** 需要穿上的默认服装列表 此列表会与mPutOffCostumeList同帧处理 */
        private List<ClientData.ItemCloth_3rdType> mPutOnDefaultCostumeList = new List<ClientData.ItemCloth_3rdType>();

        /** 心情组件 */
        private CharacterEmotionCtrl emotionCtrl = null;
        /** 换脸模型 */
        public SkinnedMeshRenderer smr_face = null;
        /** 是否使用心情系统 心情系统设置人物动作表情 */
        private bool isUseEmotion = true;
        /** 换色通用类 */
        private MaterialPropertyBlock mSkinBlocks = new MaterialPropertyBlock();

        /** 服装动作类型比较器 */
        public static CostumesAnimTypeEnumComparer CostumesAnimEnumComparer = new CostumesAnimTypeEnumComparer();
        /** 使用中的装备动作数据 */
        private Dictionary<eCostumesAnimType, CostumesAnimData> mUsedCostumesAnimDic =
            new Dictionary<eCostumesAnimType, CostumesAnimData>(CostumesAnimEnumComparer);
        /** 装备中的可使用装备动作数据 */
        private Dictionary<eCostumesAnimType, List<CostumesAnimData>> mPutonCostumesAnim =
            new Dictionary<eCostumesAnimType, List<CostumesAnimData>>(CostumesAnimEnumComparer);
        /** 服装动作排序类型 */
        public static Dictionary<ClientData.ItemCloth_3rdType, int> CostumesSortType
        {
            // Built lazily on first read and then shared by every player. A lower number means
            // higher priority in CompareCostumesAnimType, so AllBody (1) outranks Wing (3), which
            // outranks Hair (8).
            get
            {
                if (costumesSortType == null)
                {
                    costumesSortType = new Dictionary<ClientData.ItemCloth_3rdType, int>(ClientData.ItemCommonDef.ClothEnumComparer);
                    // Any slot missing from this table, for example ColorCloth or the motion
                    // slots, counts as unranked, and CompareCostumesAnimType lets any ranked slot
                    // replace an unranked one.
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.AllBody, 1);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.All, 2);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.Wing, 3);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.Hat, 4);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.UpBody, 5);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.Coat, 6);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.Pants, 7);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.Hair, 8);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.Shoes, 9);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.Pifei, 10);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.HeadHat, 11);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.WaistBelt, 12);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.Necklace, 13);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.Bowknot, 14);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.Face, 15);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.LeftHand, 16);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.RightHand, 17);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.LeftBangle, 18);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.RightBangle, 19);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.Gloves, 20);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.Socks, 21);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.Finish, 22);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.LeftPart, 23);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.RightPart, 24);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.Skin, 25);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.Sp_LeftHand, 26);
                    costumesSortType.Add(ClientData.ItemCloth_3rdType.Sp_RightHand, 27);
                }

                return costumesSortType;
            }
        }
        /** 装备动作类型排序表 */
        private static Dictionary<ClientData.ItemCloth_3rdType, int> costumesSortType;


        /** 当前播放动作状态 */
        public AnimationState CurrentAnimState;
        /** 是否使用心情系统 */
        public bool IsUseCharacterEmotion
        {
            get { return isUseEmotion; }
            set
            {
                // Turning the flag off drops the emotion controller. After the flag is turned back
                // on, the next SetSmrFace or CharacterCrossAnim builds a fresh controller.
                isUseEmotion = value;
                if (!isUseEmotion)
                {
                    emotionCtrl = null;
                }

                // Runs whether the flag goes on or off, so every toggle resets the face to neutral
                // blend-shape weights.
                CleaAllEmotionState();
            }
        }

        /** 是否静态脸表情 */
        public bool IsStaticFace { get;private set;}

        /** 换脸换色换装 */
        public void SetSmrFace(SkinnedMeshRenderer smr, bool isStatic)
        {
            // The renderer is stored before any controller is created so that the controller
            // created below can reach it. A static face makes SetEmotionState and
            // CleaAllEmotionState skip all blend-shape writes.
            smr_face = smr;
            IsStaticFace = isStatic;

            // With emotions disabled the face is only stored. No controller is created here, and
            // CharacterCrossAnim makes the same check.
            if (IsUseCharacterEmotion)
            {
                if (emotionCtrl == null)
                {
                    emotionCtrl = new CharacterEmotionCtrl(this);
                }
                // An existing controller is reused and only told whether the new face is static.
                emotionCtrl.SetFaceState(IsStaticFace);
            }
        }

        /** 设置脸部表情 */
        public void SetEmotionState(int index, float value)
        { 
            // Writes only for a non-static face whose renderer and shared mesh are both present,
            // and does nothing otherwise. index must be a valid blend-shape index of that mesh.
            if (!IsStaticFace && smr_face != null && smr_face.sharedMesh != null)
            {
                smr_face.SetBlendShapeWeight(index, value);
            }
        }

        /** 清除脸部表情 */
        public void CleaAllEmotionState()
        {
            // Same guard as SetEmotionState. Every blend shape of the shared mesh is set to 0, so
            // a mesh with 12 shapes gets 12 writes.
            if (!IsStaticFace && smr_face != null && smr_face.sharedMesh != null)
            {
                for (int i = 0, len = smr_face.sharedMesh.blendShapeCount; i < len; i++) 
                {
                    smr_face.SetBlendShapeWeight(i, 0f);
                }
            }
        }

        /** 正在加载的服装数量 */
        private int loadCoustCount = 0;

        /** 角色状态控制 */
        public Dance.Behavior.CharacterStateController stateController { get; set; }

        /** 玩家性别 */
        public Sex_Type PlayerSex { get; private set; }

        /// <summary>
        /// Created and loaded only for Sex_Type.Girl in BeginLoad, where each of the two material
        /// loads counts as one completion toward mNeedLoadCount. Destroy releases it.
        /// </summary>
        public MaterialAssetItem g_leg_materialAsset { get; set; }
        /// <summary>
        /// Loaded next to g_leg_materialAsset under the same girl-only rule and released by
        /// Destroy.
        /// </summary>
        public MaterialAssetItem sock_leg_materialAsset { get; set; }
        /** 动态骨骼碰撞器 */
        public List<DynamicBoneCollider> BoneColliderList
        {
            // Returns the live list, so it stays empty unless BeginLoad ran with addCollider true
            // and loading has finished.
            get { return mColliderList; }
        }
        /** 角色ID 自行维护*/
        public uint RoleId { get; set; }
        /** 脚模型的中转节点游戏对象transform */
        private Transform footTrans;
        /** 脚模型的中转节点游戏对象transform */
        public Transform FootTrans
        {
            get
            {
                // Created on first read, so the model must already be instantiated. The node sits
                // at the model origin with identity local rotation and unit scale, and it takes
                // the model's layer. LoadShadow and SpiritBeginIllusion hang their objects under
                // it.
                if (footTrans == null)
                {
                    GameObject footRoot = new GameObject("FootRoot");

                    footTrans = footRoot.transform;
                    footTrans.parent = transform;
                    footTrans.localPosition = Vector3.zero;
                    footTrans.localRotation = Quaternion.identity;
                    footTrans.localScale = Vector3.one;
                    footRoot.layer = gameObject.layer;

                    // FollowPosition is given Bip001 as its target with only its x and z flags
                    // set, so the node is tied to that bone on those two axes.
                    FollowPosition follow = footRoot.AddComponent<FollowPosition>();
                    follow.x = true;
                    follow.z = true;
                    follow.targetTrans = GetBone(BipName);
                }

                return footTrans;
            }
        }
        /** 角色对象 */
        public GameObject gameObject { get; set; }
        /** 角色transform */
        public Transform transform { get; set; }
        /** 角色Animation */
        private Animation charAnim;
        /** 角色Animation */
        public Animation CharacterAim
        {
            get
            {
                // The Animation component is cached after the first successful lookup. Before the
                // model exists this returns null, and each later call tries again.
                if (charAnim == null && gameObject != null)
                {
                    charAnim = gameObject.GetComponent<Animation>();
                }

                return charAnim;
            }
        }
        /** 脚底下模型对象 */
        public GameObject ShadowObj;

        /** 角色部件 */
        public Transform BipHead
        {
            get
            {
                // Null until OnLoadComplete has filled the bone map.
                return GetBone(BipHeadName);
            }
        }
        public Transform Bip001
        {
            get
            {
                // Same lookup for the root bone, which FootTrans also uses as its follow target.
                return GetBone(BipName);
            }
        }

        /** 是否加载完成 */
        public bool IsLoadComplete { get; private set; }

        /** 默认模型 */
        private Common.ModelAssetItem mDefaultModelAsset;
        /** 影子模型 */
        private ModelAssetItem mShadowAsset;

        /** 动画速度方向比率 */
        private float defaultSpeedRatio = 1.0f;
        /** 默认速度 */
        private float defaultSpeed = 1.5f;
        /** 玩家是否进入温泉状态 */
        public bool IsInHotSpring { get; set; }
        /** 是否播放坐骑特效 */
        public bool IsPlayVehicleEffect { get; set; }

        /// <summary>
        /// Animation clip helper. BeginLoad counts its AniCount clips toward the load total,
        /// OnLoadComplete registers its mAnimationAssets on the Animation component, and
        /// PrepareAnim delegates on-demand clip loading to it.
        /// </summary>
        private PlayerAni playerAni;
        /// <summary>
        /// Scale helper built with the player's sex. OnLoadComplete calls ResetModelScale on it
        /// right after the model is instantiated.
        /// </summary>
        private PlayerScale playerScale;
        /** 加载完成回调 */
        private System.Action mLoadCallback;
        /** 已经加载数量 */
        private int mCurrentLoadCount;
        /** 需要加载数量 */
        private int mNeedLoadCount;
        /** 是否需要添加碰撞器 */
        private bool isAddCollider = false;
        /** 需要开始穿戴的装备列表 */
        private List<uint> mNeedPutOnItems;
        /** 允许需要开始穿戴的装备列表 */
        private List<DiscolorCustomData> mNeedputOnDiscolorItems;
        /** 是否初始化完成 */
        private bool initFinish = false;
        //初始化服装回调存在等待初始化情况
        private bool delayPutOnCallback = false;
        /// <summary>
        /// Gate for ChangeCostumesAnimType. While it is false no costume animation types are
        /// collected, so wearing or removing items records nothing in the costume animation maps.
        /// It must be set before costumes are applied for them to contribute animations.
        /// </summary>
        public bool IsShowAction { get; set; }
        public bool IsSLevelItem
        {
            get
            {
                // True only when the worn All-slot piece has all four action flags (move, enter,
                // standby, rest) equal to 1 in the equip table. An empty All slot or a missing
                // config row gives false. FlySpeed and IsCanFly treat such a piece like wings.
                PlayerCostumeBase costume = null;
                if (this.mCurrentCostumeDic.TryGetValue(ClientData.ItemCloth_3rdType.All, out costume))
                {
                    Item_t_equip itemTable = Config_t_equip.Singleton.GetConfig (costume.ItemID);
                    if (itemTable == null)
                    {
                        return false;
                    }
                    int hasAllAction = 0;
                    if (itemTable.f_CanAction == 1) hasAllAction = hasAllAction + 1;
                    if (itemTable.f_EnterAction == 1) hasAllAction = hasAllAction + 1;
                    if (itemTable.f_StandbyAction == 1) hasAllAction = hasAllAction + 1;
                    if (itemTable.f_RestAction == 1) hasAllAction = hasAllAction + 1;
                    // Example: a row with move, enter and standby set but rest at 0 counts 3 and
                    // returns false.
                    return hasAllAction == 4;

                }
                return false;
            }
        }

        /// <summary>
        /// Same four-flag test as IsSLevelItem, but it returns the equip row itself. It returns
        /// null when the All slot is empty, the row is missing, or any flag is not 1.
        /// </summary>
        public Item_t_equip GetSLevelItem()
        {
            PlayerCostumeBase costume = null;
            if (this.mCurrentCostumeDic.TryGetValue(ClientData.ItemCloth_3rdType.All, out costume))
            {
                Item_t_equip itemTable = Config_t_equip.Singleton.GetConfig(costume.ItemID);
                if (itemTable == null)
                {
                    return null;
                }
                int hasAllAction = 0;
                if (itemTable.f_CanAction == 1) hasAllAction = hasAllAction + 1;
                if (itemTable.f_EnterAction == 1) hasAllAction = hasAllAction + 1;
                if (itemTable.f_StandbyAction == 1) hasAllAction = hasAllAction + 1;
                if (itemTable.f_RestAction == 1) hasAllAction = hasAllAction + 1;
                if (hasAllAction == 4)
                {
                    return itemTable;
                }
            }
            return null;
        }

        /// <summary>
        /// Raised through LoadFinishCallBack once a put-on batch has nothing left loading. If a
        /// batch finishes before the first load completes, the raise is held back and fired after
        /// mLoadCallback at the end of OnLoadComplete.
        /// </summary>
        public event System.Action LoadPutOnFinish;

        /** 获取部件 */
        public Dictionary<string, Transform> BoneCollectDic
        {
            // Live bone map, empty until OnLoadComplete indexes the model.
            get { return mBoneDic; }
        }

        /** 部件名称 */
        private const string BipName = "Bip001";
        /// <summary>
        /// Bone names must match the model hierarchy exactly. OnLoadComplete indexes the subtree
        /// under BipName, so this head bone is found only if it lies beneath it.
        /// </summary>
        private const string BipHeadName = "Bip001 HeadNub";

        /** 根据模型名称创建角色 */
        public Player(string modelName, ClientData.Sex_Type sexType, List<string> animations,bool _isInitState = true)
        {
            // This constructor leaves mDefaultClothDic empty, so BeginLoad waits only for the
            // clips, the base model, and the girl materials or a spirit. The default-cloth lookups
            // in the outfit logic then find no entries.
            PlayerSex = sexType;

            mDefaultModelAsset = new Common.ModelAssetItem(Common.ModelAssetHelp.SubFolder_Char, modelName);

            playerAni = new PlayerAni(this, PlayerSex, animations);
            playerScale = new PlayerScale(this, PlayerSex);
            // The face starts static, so blend-shape writes are skipped until SetSmrFace supplies
            // a face. The other constructor leaves this at false.
            IsStaticFace = true;
            this.isInitState = _isInitState;
        }
        /** 获取模型数据 */
        public Player(uint modelIndex,List<string> animations)
        {
            // Loading through this constructor always builds the state machine in OnLoadComplete.
            this.isInitState = true; //默认都初始化
            IsLoadComplete = false;
            // modelIndex must be a valid default-fashion ID, because the returned row is used
            // without a check.
            Item_t_default_fashion defaultFashion = Config_t_default_fashion.Singleton.GetConfig(modelIndex);

            // The gender byte from the row is cast directly to Sex_Type, and later cloth and
            // helper objects are built with that value.
            PlayerSex = (ClientData.Sex_Type)defaultFashion.f_Gender;
            Item_t_item item = null;

            for (int i = 0; i < defaultFashion.ClothesID.Length; i++)
            {
                // Clothes IDs missing from the item table are logged and skipped, so they never
                // reach the default map and are not counted by BeginLoad.
                item = Config_t_item.Singleton.GetConfig(defaultFashion.ClothesID[i]);

                if (item == null)
                {
                    Debug.LogWarning("获取服饰配置失败. Item_t_item id:" + defaultFashion.ClothesID[i]);
                    continue;
                }

                // Non-skin items become default clothes keyed by their f_Type2 slot, and a later
                // ID in the same slot overwrites an earlier one. These pieces are not loaded until
                // BeginLoad.
                if (item.f_Type2 != (byte)ItemCloth_3rdType.Skin)
                {
                    mDefaultClothDic[(ItemCloth_3rdType)item.f_Type2] = new PlayerCloth(defaultFashion.ClothesID[i], PlayerSex);
                   
                }
                else
                {
                    // Skin pieces start loading at once with OnLoadOneCostumeComplete as their
                    // callback instead of joining mDefaultClothDic, so they add nothing to
                    // mNeedLoadCount.
                    new PlayerSkin(defaultFashion.ClothesID[i], PlayerSex).BeginLoad(OnLoadOneCostumeComplete);
                }
            }

            // The model name from the row replaces the base asset, which BeginLoad loads later.
            mDefaultModelAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_Char, defaultFashion.f_Model);

            // Both helpers are built only after PlayerSex is known because they take it as an
            // argument.
            playerAni = new PlayerAni(this, PlayerSex, animations);
            playerScale = new PlayerScale(this, PlayerSex);
        }


        /// <summary>
        /// Keeps the colour-aware list so that OnLoadComplete applies it through the
        /// DiscolorCustomData overload, and forwards only the item IDs to the main BeginLoad, which
        /// also stores them in mNeedPutOnItems. putOnItems must not be null because ForEach is
        /// called on it.
        /// </summary>
        public void BeginLoad(System.Action callback, List<DiscolorCustomData> putOnItems, bool addCollider = false,
            ClientSpiritData curLeadingSpirit = null)
        {
            mNeedputOnDiscolorItems = putOnItems;
            List<uint> _objs = new List<uint>();

            putOnItems.ForEach(x =>
            {
                _objs.Add(x.itemId);
            });

            BeginLoad(callback, _objs, addCollider,curLeadingSpirit);
        }
        /** 开始加载模型 */
        public void BeginLoad(System.Action callback, List<uint> putOnItems = null, bool addCollider = false,ClientSpiritData curLeadingSpirit = null)
        {
            // Stores the request, then starts every asset load. Each completion calls
            // OnLoadComplete, which does its work only on the completion that makes the count
            // equal mNeedLoadCount.
            mLoadCallback = callback;
            isAddCollider = addCollider;
            mNeedPutOnItems = putOnItems;

            mCurrentLoadCount = 0;
            // Expected completions: one per default cloth, one per animation clip, one for the
            // base model, and two more for the girl leg materials. Example: 6 default clothes and
            // 10 clips for a girl give 6 + 10 + 3 = 19; for a boy, 6 + 10 + 1 = 17.
            mNeedLoadCount = mDefaultClothDic.Count + playerAni.AniCount + (PlayerSex == Sex_Type.Girl ? 3 : 1);
            // A leading spirit adds one completion, but only outside the hot spring. The same
            // condition guards the spirit's creation below, so the count and the loads stay in
            // step.
            if(curLeadingSpirit != null && !IsInHotSpring)
            {
                mNeedLoadCount = mNeedLoadCount + 1;
            }
            // The total is fixed above before any load starts, so a load that completes straight
            // away only advances the counter early.
            playerAni.LoadAllAni(OnLoadComplete);

            using (Dictionary<ClientData.ItemCloth_3rdType, PlayerCostumeBase>.Enumerator e = mDefaultClothDic.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    // Default pieces are entered as worn before their assets arrive.
                    // OnLoadComplete calls PutOn on them once the model exists.
                    mCurrentCostumeDic[e.Current.Key] = e.Current.Value;
                    e.Current.Value.BeginLoad(OnLoadComplete);
                }
            }

            mDefaultModelAsset.Load(OnLoadComplete);
            if (PlayerSex == Sex_Type.Girl)
            {
                g_leg_materialAsset = new MaterialAssetItem(ModelAssetHelp.SubFolder_Material, "g_leg_1");
                g_leg_materialAsset.Load(OnLoadComplete);
                sock_leg_materialAsset = new MaterialAssetItem(ModelAssetHelp.SubFolder_Material, "sock_leg_1");
                sock_leg_materialAsset.Load(OnLoadComplete);
            }

            if(curLeadingSpirit != null && !IsInHotSpring)
            {
                // CurrSpirit is set here but is attached to the player only in OnLoadComplete,
                // after the model is instantiated.
                CurrSpirit = new CharacterSpirit(curLeadingSpirit.ConfigID, false);
                CurrSpirit.BeginLoad(OnLoadComplete);
            }
        }

        /** 模型加载完成 */
        private void OnLoadComplete()
        {
            // Each finished asset adds one. All the work happens once, on the exact completion
            // that makes the counter equal the total; any completion after that pushes it past the
            // total and is ignored.
            this.mCurrentLoadCount++;

            if (mCurrentLoadCount == mNeedLoadCount)
            {
                Transform tf;

                // The prefab is instantiated only now, so gameObject, transform and CharacterAim
                // stay null until every counted asset has loaded.
                gameObject = GameObject.Instantiate(mDefaultModelAsset.Prefab) as GameObject;
                // Any MonoBehaviour on the model root is cached; the field stays null if the
                // prefab has none.
                mObjMono = gameObject.GetComponent<MonoBehaviour>();
                transform = this.gameObject.transform;

                // Scale is applied before bones are indexed and before clothes are attached.
                ResetModelScale();
                // Indexes the whole Bip001 subtree, Bip001 included. The prefab must contain a
                // direct child named Bip001, because Find returns null otherwise and the chain
                // fails. Bones with duplicate names keep the last transform found.
                Transform[] parents = transform.Find(BipName).GetComponentsInChildren<Transform>();

                for (int i = 0; i < parents.Length; i++)
                {
                    mBoneDic[parents[i].name] = parents[i];
                }

                // Only Bip002 itself is indexed, not its children.
                tf = transform.Find("Bip002");

                if (tf != null)
                {
                    mBoneDic["Bip002"] = tf;
                }

                // At this point the current map holds the defaults placed by BeginLoad. Each is
                // worn, and its ID becomes the starting logical outfit.
                using (Dictionary<ClientData.ItemCloth_3rdType, PlayerCostumeBase>.Enumerator e = this.mCurrentCostumeDic.GetEnumerator())
                {
                    while (e.MoveNext())
                    {
                        e.Current.Value.PutOn(this);
                        mOriginCostumeDic[e.Current.Key] = e.Current.Value.ItemID;
                    }
                }

                // Assigned but not applied. The tint reaches renderers only through SetSkinColor,
                // and costume changes call that only when SkinColor differs from DefaultSkinColor.
                SkinColor = Player.DefaultSkinColor;

               
                    // Registers every preloaded clip on the Animation component under its asset
                    // name, so crossfades by that name work once loading ends.
                    using (Dictionary<string, Common.AnimAssetItem>.Enumerator anienum = playerAni.mAnimationAssets.GetEnumerator())
                    {
                        while (anienum.MoveNext())
                        {
                            CharacterAim.AddClip(anienum.Current.Value.AnimClip, anienum.Current.Value.Name);

                        }

                    }

                // A spirit created in BeginLoad is attached now that the model exists.
                if (CurrSpirit != null)
                {
                    CurrSpirit.SpiritTakeOut(this);
                }

                // The colliders depend on the bone map filled above.
                if (isAddCollider)
                {
                    InitDynamicBoneCollider();
                }
                // From here on, Update, LateUpdate, MoveTo and SdynamicBone stop returning early.
                IsLoadComplete = true;

             

                // The colour-aware put-on below uses motionstateController, and Track items use
                // trackstateController, so both expect this initialisation to have run.
                if (isInitState)
                {
                    InitState();
                }
                // The colour-aware list from the DiscolorCustomData overload takes precedence.
                // Otherwise the plain ID list is used, and if that is null the call only signals
                // completion.
                if (mNeedputOnDiscolorItems != null)
                {
                    LoadAndPutOnCostume(mNeedputOnDiscolorItems);
                }
                else
                {
                    LoadAndPutOnCostume(mNeedPutOnItems);
                }
                // Set after the put-on, so a completion raised inside it is deferred instead of
                // firing before mLoadCallback.
                initFinish = true;

                if (mLoadCallback != null)
                {
                    mLoadCallback();
                }

                // A batch that finished during the put-on above raises LoadPutOnFinish only now.
                // Example: with nothing to wear, mLoadCallback runs first and LoadPutOnFinish
                // second.
                if (delayPutOnCallback)
                {
                    LoadFinishCallBack();
                }
            }

        }

        /// <summary>
        /// Single completion path for put-on batches: the event is held back until the first load
        /// has finished and raised directly after that.
        /// </summary>
        private void LoadFinishCallBack()
        {
            if (!initFinish)
            {
                delayPutOnCallback = true;
                return;
            }
            if (LoadPutOnFinish != null) LoadPutOnFinish();
        }

        /** 初始化碰撞器 */
        private void InitDynamicBoneCollider()
        {
            // Both bones are read with the indexer, so the model must contain bones named Bip001
            // Spine1 and Bip001 Head. The spine collider gets radius 0.1 and the head collider
            // 0.07, and both are exposed through BoneColliderList.
            DynamicBoneCollider boneCollider = (mBoneDic["Bip001 Spine1"].gameObject).AddComponent<DynamicBoneCollider>();
            boneCollider.m_Radius = 0.1f;
            mColliderList.Add(boneCollider);
            boneCollider = (mBoneDic["Bip001 Head"].gameObject).AddComponent<DynamicBoneCollider>();
            boneCollider.m_Radius = 0.07f;
            mColliderList.Add(boneCollider);
        }

        /** 获取部件 */
        public Transform GetBone(string boneName)
        {
            // Returns null for unknown names and before loading. LoadCardAnimationItem relies on
            // this to fall back to the model root.
            if (mBoneDic.ContainsKey(boneName))
            {
                return mBoneDic[boneName];
            }

            return null;
        }

        /** 初始化状态机 */
        private void InitState()
        {
            // All three controllers are created together. The track and motion controllers are
            // public fields that MoveTo, the costume put-on paths and the preview helpers use
            // directly.
            stateController = new Dance.Behavior.CharacterStateController(this);
            trackstateController = new Dance.Behavior.TrackStateControl(this);
            motionstateController = new Dance.Behavior.MotionStateControl(this);

            // The machine starts in idle before message registration.
            IdleState state = CharacterStateFactory.GetIdleState();
            stateController.ChangeState(state);
            RegisterMessage();
        }

        private void RegisterMessage()
        {
            // Registration goes through the track controller.
            trackstateController.RegisterMessage();
        }

        private void RemoveMessage()
        {
            // Null-checked so that Destroy also works for players whose state machine was never
            // built.
            if (stateController != null)
            {
                stateController.ClearMessage();
            }
        }

        /** 跟随物体类 */
        public Dance.Behavior.TrackStateControl trackstateController;
        /** 走跑飞状态类 */
        public Dance.Behavior.MotionStateControl motionstateController;

        /** 加载阴影 */
        public void LoadShadow()
        {
            // Loads once per player: a second call while the asset exists does nothing. Destroy
            // releases the asset, and ShadowObj goes with the model because it hangs under
            // FootTrans.
            if (mShadowAsset == null)
            {
                mShadowAsset = new Common.ModelAssetItem(Common.ModelAssetHelp.SubFolder_Char, "char_shadow");
                mShadowAsset.Load(() =>
                {
                    // Reading FootTrans here creates the foot node if needed, so the model must
                    // exist by the time the load finishes.
                    ShadowObj = GameObject.Instantiate(mShadowAsset.Prefab) as GameObject;
                    ShadowObj.transform.parent = FootTrans;
                    ShadowObj.transform.localPosition = Vector3.zero;
                    ShadowObj.transform.localRotation = Quaternion.identity;
                    ShadowObj.transform.localScale = Vector3.one;
                    ShadowObj.SetActive(true);
                });
            }
        }

        /** 重置模型尺寸 */
        public void ResetModelScale()
        {
            // OnLoadComplete also calls this right after instantiating the model.
            playerScale.ResetModelScale();
        }

        /** 设置骨骼动画倍速 */
        public void SetPlayAnimScale()
        {
            playerScale.SetPlayAnimScale();
        }


        /** 是否正在加载服装 */
        public bool IsLoadingCostumes { get; private set; }
        /** 将装备提供穿戴 */
        public void LoadAndPutOnCostume(List<DiscolorCustomData> putOnItems)
        {
            // A null list still raises the finish signal, so anything waiting on LoadPutOnFinish
            // is released.
            if (putOnItems == null)
            {
                LoadFinishCallBack();
                return;
            }

            bool putOnComplete = true;
            // Counts the loads started by this batch. OnLoadOneCostumeComplete decrements it and
            // signals completion when it reaches zero.
            loadCoustCount = 0;
            // Motion bookkeeping wraps the loop: it is reset here, each item's slot is checked
            // inside the loop, and settleMotionDefault runs after it.
            motionstateController.initMotionBoolState();
            for (int i = 0; i < putOnItems.Count; i++)
            {
                // Items missing from the item table are skipped and are not counted.
                Item_t_item item = Config_t_item.Singleton.GetConfig(putOnItems[i].itemId);

                if (item != null)
                {
                    ClientData.ItemCloth_3rdType clothType = (ItemCloth_3rdType)item.f_Type2;
                    //检测是否默认服装
                    motionstateController.checkMotionDefault(clothType);
                    // ChangeCostumeData always returns true after updating mOriginCostumeDic, so
                    // every configured item goes on to be worn.
                    if (ChangeCostumeData(clothType, putOnItems[i].itemId))
                    {
                        // A default piece already has loaded assets, so it is worn at once without
                        // entering mLoadCostumeList.
                        if (IsDefaultCloth(clothType, putOnItems[i].itemId))
                        {
                            PutOnOneCostume(mDefaultClothDic[clothType]);
                        }
                        else
                        {
                            // Each loading branch counts one load, queues the costume, clears
                            // putOnComplete and starts the asset load. The costume is worn only
                            // when its completion callback finds it loaded.
                            switch (clothType)
                            {
                                case ItemCloth_3rdType.All:
                                case ItemCloth_3rdType.AllBody:
                                case ItemCloth_3rdType.UpBody:
                                case ItemCloth_3rdType.Coat:
                                case ItemCloth_3rdType.Hair:
                                case ItemCloth_3rdType.Pants:
                                case ItemCloth_3rdType.Shoes:
                                case ItemCloth_3rdType.Face: 
                                case ItemCloth_3rdType.Gloves:
                                case ItemCloth_3rdType.ColorCloth:
                                    loadCoustCount++;
                                    // The entry's sex is set before the cloth is built from the
                                    // whole DiscolorCustomData entry rather than from the ID
                                    // alone.
                                    putOnItems[i].sexType = PlayerSex;
                                    PlayerCloth cloth = new PlayerCloth(putOnItems[i]);
                                    mLoadCostumeList.Add(cloth);
                                    IsLoadingCostumes = true;
                                    putOnComplete = false;
                                    cloth.BeginLoad(OnLoadOneCostumeComplete);
                                    break;
                                case ItemCloth_3rdType.Skin:
                                    loadCoustCount++;
                                    PlayerSkin skin = new PlayerSkin(putOnItems[i].itemId, PlayerSex);
                                    mLoadCostumeList.Add(skin);
                                    IsLoadingCostumes = true;
                                    putOnComplete = false;
                                    skin.BeginLoad(OnLoadOneCostumeComplete);
                                    break;
                                case ItemCloth_3rdType.Socks:
                                    loadCoustCount++;
                                    PlayerSocks socks = new PlayerSocks(putOnItems[i].itemId, PlayerSex);
                                    mLoadCostumeList.Add(socks);
                                    IsLoadingCostumes = true;
                                    putOnComplete = false;
                                    socks.BeginLoad(OnLoadOneCostumeComplete);
                                    break;
                                case ItemCloth_3rdType.Vehicle:
                                    loadCoustCount++;
                                    PlayerVehicle vehicle = new PlayerVehicle(putOnItems[i].itemId, PlayerSex);
                                    mLoadCostumeList.Add(vehicle);
                                    IsLoadingCostumes = true;
                                    // The vehicle becomes CurrentVehicle right away, before its
                                    // asset has loaded.
                                    CurrentVehicle = vehicle;
                                    putOnComplete = false;
                                    vehicle.BeginLoad(OnLoadOneCostumeComplete);
                                    break;

                                case ItemCloth_3rdType.Track:
                                    loadCoustCount++;
                                    PlayerTrack track = new PlayerTrack(putOnItems[i].itemId, PlayerSex);
                                    mLoadCostumeList.Add(track);
                                    IsLoadingCostumes = true;
                                    //增加轨迹
                                    this.trackstateController.CurrentTrack = track;
                                    putOnComplete = false;
                                    track.BeginLoad(OnLoadOneCostumeComplete);
                                    break;
                                //此处为走跑飞替换动作
                                case ItemCloth_3rdType.Motion_Walk:
                                    // Motion cards only swap animation names on the motion
                                    // controller. Nothing loads, so neither the counter nor
                                    // putOnComplete changes.
                                    motionstateController.Motion_Walk = Config_t_animation_card.Singleton.GetConfig(putOnItems[i].itemId).f_animation;
                                    //舞会房间使用默认走路动作
                                    if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.DanceBall)
                                    {
                                        // In a DanceBall room the walk name is forced back to
                                        // zoulu right after being set.
                                        motionstateController.Motion_Walk = "zoulu";
                                    }
                                    break;
                                case ItemCloth_3rdType.Motion_Run:
                                    motionstateController.Motion_Run = Config_t_animation_card.Singleton.GetConfig(putOnItems[i].itemId).f_animation;
                                    break;
                                case ItemCloth_3rdType.Motion_Fly:
                                    motionstateController.Motion_Fly = Config_t_animation_card.Singleton.GetConfig(putOnItems[i].itemId).f_animation;
                                    break;
                                default:
                                    // Any other slot, for example Hat or LeftHand, loads as a
                                    // PlayerEquip.
                                    loadCoustCount++;
                                    PlayerEquip equip = new PlayerEquip(putOnItems[i].itemId, PlayerSex);
                                    mLoadCostumeList.Add(equip);
                                    IsLoadingCostumes = true;
                                    putOnComplete = false;
                                    equip.BeginLoad(OnLoadOneCostumeComplete);
                                    break;
                            }
                        }
                    }
                }
            }
            //此处为走跑飞替换动作如果没替换则换对应类型默认项
            motionstateController.settleMotionDefault();
            // The batch finishes here only when nothing was queued. Otherwise the completion that
            // brings the counter to zero reports it.
            if (putOnComplete)
            {
                LoadFinishCallBack();
            }
        }

        /** 将装备提供穿戴 */
        public void LoadAndPutOnCostume(List<uint> putOnItems)
        {
            // Same flow as the colour-aware overload, except that items are bare IDs, motion items
            // load nothing, and the motion controller is not touched. Only Track items here need
            // the state machine.
            if (putOnItems == null)
            {
                LoadFinishCallBack();
                return;
            }

            bool putOnComplete = true;
            loadCoustCount = 0;
            for (int i = 0; i < putOnItems.Count; i++)
            {
                Item_t_item item = Config_t_item.Singleton.GetConfig(putOnItems[i]);

                if (item != null)
                {
                    ClientData.ItemCloth_3rdType clothType = (ItemCloth_3rdType)item.f_Type2;

                    if (ChangeCostumeData(clothType, putOnItems[i]))
                    {
                        if (IsDefaultCloth(clothType, putOnItems[i]))
                        {
                            PutOnOneCostume(mDefaultClothDic[clothType]);
                        }
                        else
                        {
                            switch (clothType)
                            {
                                case ItemCloth_3rdType.All:
                                case ItemCloth_3rdType.AllBody:
                                case ItemCloth_3rdType.UpBody:
                                case ItemCloth_3rdType.Coat:
                                case ItemCloth_3rdType.Hair:
                                case ItemCloth_3rdType.Pants:
                                case ItemCloth_3rdType.Shoes:
                                case ItemCloth_3rdType.Face:
                                case ItemCloth_3rdType.Gloves:
                                case ItemCloth_3rdType.ColorCloth:
                                    loadCoustCount++;
                                    // Built from the ID and sex only, so no colour customisation
                                    // is passed to the cloth.
                                    PlayerCloth cloth = new PlayerCloth(putOnItems[i], PlayerSex);
                                    mLoadCostumeList.Add(cloth);
                                    IsLoadingCostumes = true;
                                    putOnComplete = false;
                                    cloth.BeginLoad(OnLoadOneCostumeComplete);
                                    break;
                                case ItemCloth_3rdType.Skin:
                                    loadCoustCount++;
                                    PlayerSkin skin = new PlayerSkin(putOnItems[i], PlayerSex);
                                    mLoadCostumeList.Add(skin);
                                    IsLoadingCostumes = true;
                                    putOnComplete = false;
                                    skin.BeginLoad(OnLoadOneCostumeComplete);
                                    break;
                                case ItemCloth_3rdType.Socks:
                                    loadCoustCount++;
                                    PlayerSocks socks = new PlayerSocks(putOnItems[i], PlayerSex);
                                    mLoadCostumeList.Add(socks);
                                    IsLoadingCostumes = true;
                                    putOnComplete = false;
                                    socks.BeginLoad(OnLoadOneCostumeComplete);
                                    break;
                                case ItemCloth_3rdType.Vehicle:
                                    loadCoustCount++;
                                    PlayerVehicle vehicle = new PlayerVehicle(putOnItems[i], PlayerSex);
                                    mLoadCostumeList.Add(vehicle);
                                    IsLoadingCostumes = true;
                                    CurrentVehicle = vehicle;
                                    putOnComplete = false;
                                    vehicle.BeginLoad(OnLoadOneCostumeComplete);
                                    break;

                                case ItemCloth_3rdType.Track:
                                    loadCoustCount++;
                                    PlayerTrack track = new PlayerTrack(putOnItems[i], PlayerSex);
                                    mLoadCostumeList.Add(track);
                                    IsLoadingCostumes = true;
                                    //增加轨迹
                                    this.trackstateController.CurrentTrack = track;
                                    putOnComplete = false;
                                    track.BeginLoad(OnLoadOneCostumeComplete);
                                    break;
                                //走跑飞替换动作不需要加载
                                case ItemCloth_3rdType.Motion_Walk:
                                // Motion items get only ChangeCostumeData's bookkeeping on this
                                // path; no animation names are swapped.
                                case ItemCloth_3rdType.Motion_Run:
                                case ItemCloth_3rdType.Motion_Fly:
                                    break;
                                default:
                                    loadCoustCount++;
                                    PlayerEquip equip = new PlayerEquip(putOnItems[i], PlayerSex);
                                    mLoadCostumeList.Add(equip);
                                    IsLoadingCostumes = true;
                                    putOnComplete = false;
                                    equip.BeginLoad(OnLoadOneCostumeComplete);
                                    break;
                            }
                        }
                    }


                }
            }

            // Reached with putOnComplete still true only when every item was a default piece, a
            // motion item or unconfigured.
            if (putOnComplete)
            {
                LoadFinishCallBack();
            }
        }

        /** 当一件装备加载完成 将装备穿上 */
        private void OnLoadOneCostumeComplete()
        {
            // Completions that arrive before the model exists, or once gameObject has been
            // destroyed, are ignored completely, and the counter is not decremented.
            if (gameObject == null)
            {
                return;
            }
            // One decrement per call, but the loop below wears every pending costume that reports
            // itself loaded, not only the one that triggered this call.
            this.loadCoustCount--;
            bool isSync = false;
            PlayerCostumeBase costume = null;
            for (int i = 0; i < mLoadCostumeList.Count; i++)
            {
                isSync = false;
                costume = mLoadCostumeList[i];

                if (costume.IsLoadComplete)
                {
                    ItemCloth_3rdType type = costume.ItemType;

                    if (mCurrentCostumeDic.ContainsKey(type) && mCurrentCostumeDic[type].ItemID == costume.ItemID)
                    {
                        isSync = true;
                    }

                    if (!mOriginCostumeDic.ContainsKey(type) || mOriginCostumeDic[type] != costume.ItemID)
                    {
                        isSync = true;
                    }

                    // The costume leaves the pending list before PutOnOneCostume, so a later scan
                    // does not wear it again.
                    mLoadCostumeList.Remove(costume);
                    PutOnOneCostume(costume);
                }
            }
            // Batch completion follows the counter, not whether the pending list is empty.
            if (this.loadCoustCount == 0)
            {
                LoadFinishCallBack();
            }
            // Once nothing is pending and other players are set hidden, the room entry for RoleId
            // is told again to hide both player and others.
            if (mLoadCostumeList.Count == 0)
            {
                IsLoadingCostumes = false;
                if (!isShowPlayerOthers)
                {
                    Room.RoomPlayer tempPlayer = AppInterface.RoomModule.GetRoom().GetRoomPlayer(RoleId);
                    if (tempPlayer != null)
                    {
                        tempPlayer.SetPlayerShow(false, false);
                    }
                }
            }
        }

        /** 是否是默认服饰 */
        private bool IsDefaultCloth(ClientData.ItemCloth_3rdType type, uint itemID)
        {
            // Both slot and ID must match; a default ID found in a different slot does not count
            // as default.
            if (mDefaultClothDic.ContainsKey(type) && mDefaultClothDic[type].ItemID == itemID)
            {
                return true;
            }

            return false;
        }

        /** 更改服装逻辑数据 */
        private bool ChangeCostumeData(ClientData.ItemCloth_3rdType clothType, uint itemID)
        {
            // Updates only the logical outfit. For the incoming slot it drops each conflicting
            // slot from mOriginCostumeDic, withdrawing that item's costume animations, and for
            // some conflicts it records default IDs in the slots the removed piece had covered.
            // These are the same slot rules PutOnOneCostume applies to the worn objects. Example:
            // wearing All while AllBody is recorded removes AllBody and records the default Hair
            // and Shoes IDs.
            if (clothType == ClientData.ItemCloth_3rdType.All)
            {
                // Default IDs are read with the indexer throughout, so mDefaultClothDic must
                // contain Hair, Coat, Pants and Shoes when these branches run.
                if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.UpBody))
                {
                    ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.UpBody], false);
                    mOriginCostumeDic.Remove(ClientData.ItemCloth_3rdType.UpBody);
                    mOriginCostumeDic[ClientData.ItemCloth_3rdType.Hair] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Hair].ItemID;
                }

                if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.AllBody))
                {
                    ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.AllBody], false);
                    mOriginCostumeDic.Remove(ClientData.ItemCloth_3rdType.AllBody);
                    mOriginCostumeDic[ClientData.ItemCloth_3rdType.Hair] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Hair].ItemID;
                    mOriginCostumeDic[ClientData.ItemCloth_3rdType.Shoes] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Shoes].ItemID;
                }

                // All replaces Coat and Pants outright, so their records are removed and nothing
                // is restored for them.
                if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Coat))
                {
                    ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.Coat], false);
                    mOriginCostumeDic.Remove(ClientData.ItemCloth_3rdType.Coat);
                }

                if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Pants))
                {
                    ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.Pants], false);
                    mOriginCostumeDic.Remove(ClientData.ItemCloth_3rdType.Pants);
                }
            }
            else if (clothType == ClientData.ItemCloth_3rdType.AllBody)
            {
                // AllBody clears All, UpBody, Coat, Pants, Hair and Shoes and restores nothing,
                // since it covers all of them.
                if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.All))
                {
                    ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.All], false);
                    mOriginCostumeDic.Remove(ClientData.ItemCloth_3rdType.All);
                }

                if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.UpBody))
                {
                    ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.UpBody], false);
                    mOriginCostumeDic.Remove(ClientData.ItemCloth_3rdType.UpBody);
                }

                if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Coat))
                {
                    ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.Coat], false);
                    mOriginCostumeDic.Remove(ClientData.ItemCloth_3rdType.Coat);
                }

                if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Pants))
                {
                    ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.Pants], false);
                    mOriginCostumeDic.Remove(ClientData.ItemCloth_3rdType.Pants);
                }

                if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Hair))
                {
                    ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.Hair], false);
                    mOriginCostumeDic.Remove(ClientData.ItemCloth_3rdType.Hair);
                }

                if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Shoes))
                {
                    ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.Shoes], false);
                    mOriginCostumeDic.Remove(ClientData.ItemCloth_3rdType.Shoes);
                }
            }
            else if (clothType == ClientData.ItemCloth_3rdType.UpBody)
            {
                // UpBody replacing AllBody gives back default Pants and Shoes, and replacing All
                // gives back Pants; Hair and Coat, which UpBody covers, are then cleared.
                if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.AllBody))
                {
                    ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.AllBody], false);
                    mOriginCostumeDic.Remove(ClientData.ItemCloth_3rdType.AllBody);
                    mOriginCostumeDic[ClientData.ItemCloth_3rdType.Pants] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Pants].ItemID;
                    mOriginCostumeDic[ClientData.ItemCloth_3rdType.Shoes] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Shoes].ItemID;
                }

                if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.All))
                {
                    ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.All], false);
                    mOriginCostumeDic.Remove(ClientData.ItemCloth_3rdType.All);
                    mOriginCostumeDic[ClientData.ItemCloth_3rdType.Pants] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Pants].ItemID;
                }

                if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Hair))
                {
                    ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.Hair], false);
                    mOriginCostumeDic.Remove(ClientData.ItemCloth_3rdType.Hair);
                }

                if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Coat))
                {
                    ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.Coat], false);
                    mOriginCostumeDic.Remove(ClientData.ItemCloth_3rdType.Coat);
                }
            }
            else if (clothType == ClientData.ItemCloth_3rdType.Hair)
            {
                // A new Hair piece ends UpBody or AllBody and restores the default Coat, plus
                // Pants and Shoes when AllBody is the piece being removed.
                if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.UpBody))
                {
                    ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.UpBody], false);
                    mOriginCostumeDic.Remove(ClientData.ItemCloth_3rdType.UpBody);
                    mOriginCostumeDic[ClientData.ItemCloth_3rdType.Coat] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Coat].ItemID;
                }

                if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.AllBody))
                {
                    ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.AllBody], false);
                    mOriginCostumeDic.Remove(ClientData.ItemCloth_3rdType.AllBody);
                    mOriginCostumeDic[ClientData.ItemCloth_3rdType.Coat] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Coat].ItemID;
                    mOriginCostumeDic[ClientData.ItemCloth_3rdType.Pants] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Pants].ItemID;
                    mOriginCostumeDic[ClientData.ItemCloth_3rdType.Shoes] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Shoes].ItemID;
                }
            }
            else if (clothType == ClientData.ItemCloth_3rdType.Coat)
            {
                // Coat replacing UpBody restores default Hair. Replacing AllBody restores Hair,
                // Pants and Shoes, and replacing All restores Pants.
                if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.UpBody))
                {
                    ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.UpBody], false);
                    mOriginCostumeDic.Remove(ClientData.ItemCloth_3rdType.UpBody);
                    mOriginCostumeDic.Remove(ClientData.ItemCloth_3rdType.Hair);
                    mOriginCostumeDic[ClientData.ItemCloth_3rdType.Hair] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Hair].ItemID;
                }

                if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.AllBody))
                {
                    ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.AllBody], false);
                    mOriginCostumeDic.Remove(ClientData.ItemCloth_3rdType.AllBody);
                    mOriginCostumeDic[ClientData.ItemCloth_3rdType.Hair] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Hair].ItemID;
                    mOriginCostumeDic[ClientData.ItemCloth_3rdType.Pants] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Pants].ItemID;
                    mOriginCostumeDic[ClientData.ItemCloth_3rdType.Shoes] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Shoes].ItemID;
                }

                if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.All))
                {
                    ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.All], false);
                    mOriginCostumeDic.Remove(ClientData.ItemCloth_3rdType.All);
                    mOriginCostumeDic[ClientData.ItemCloth_3rdType.Pants] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Pants].ItemID;
                }
            }
            else if (clothType == ClientData.ItemCloth_3rdType.Pants)
            {
                // Pants replacing AllBody restores Hair, Coat and Shoes; replacing All restores
                // Coat.
                if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.AllBody))
                {
                    ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.AllBody], false);
                    mOriginCostumeDic.Remove(ClientData.ItemCloth_3rdType.AllBody);
                    mOriginCostumeDic[ClientData.ItemCloth_3rdType.Hair] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Hair].ItemID;
                    mOriginCostumeDic[ClientData.ItemCloth_3rdType.Coat] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Coat].ItemID;
                    mOriginCostumeDic[ClientData.ItemCloth_3rdType.Shoes] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Shoes].ItemID;
                }

                if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.All))
                {
                    ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.All], false);
                    mOriginCostumeDic.Remove(ClientData.ItemCloth_3rdType.All);
                    mOriginCostumeDic[ClientData.ItemCloth_3rdType.Coat] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Coat].ItemID;
                }
            }
            else if (clothType == ClientData.ItemCloth_3rdType.Shoes)
            {
                // Shoes conflict only with AllBody, whose removal gives back Hair, Coat and Pants.
                if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.AllBody))
                {
                    ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.AllBody], false);
                    mOriginCostumeDic.Remove(ClientData.ItemCloth_3rdType.AllBody);
                    mOriginCostumeDic[ClientData.ItemCloth_3rdType.Hair] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Hair].ItemID;
                    mOriginCostumeDic[ClientData.ItemCloth_3rdType.Coat] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Coat].ItemID;
                    mOriginCostumeDic[ClientData.ItemCloth_3rdType.Pants] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Pants].ItemID;
                }
            }
            // The hand check is not chained to the body branches above, so it runs for every slot.
            // A normal hand item withdraws the animations of the special item on the same side,
            // and the reverse; only the animations are withdrawn here, and the opposing slot's ID
            // stays recorded.
            if (clothType == ClientData.ItemCloth_3rdType.LeftHand || clothType == ClientData.ItemCloth_3rdType.RightHand || clothType == ClientData.ItemCloth_3rdType.Sp_LeftHand || clothType == ClientData.ItemCloth_3rdType.Sp_RightHand)
            { //同侧普通手持与特殊手持互斥
                if (clothType == ClientData.ItemCloth_3rdType.LeftHand)
                {
                    if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Sp_LeftHand))
                    {
                        ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.Sp_LeftHand], false);
                    }
                }

                if (clothType == ClientData.ItemCloth_3rdType.RightHand)
                {
                    if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Sp_RightHand))
                    {
                        ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.Sp_RightHand], false);
                    }
                }

                if (clothType == ClientData.ItemCloth_3rdType.Sp_LeftHand)
                {
                    if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.LeftHand))
                    {
                        ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.LeftHand], false);
                    }
                }

                if (clothType == ClientData.ItemCloth_3rdType.Sp_RightHand)
                {
                    if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.RightHand))
                    {
                        ChangeCostumesAnimType(mOriginCostumeDic[ClientData.ItemCloth_3rdType.RightHand], false);
                    }
                }

            }

            // Whatever is recorded in the same slot loses its animations first, even when the same
            // ID is being applied again.
            if (mOriginCostumeDic.ContainsKey(clothType))
            {
                ChangeCostumesAnimType(mOriginCostumeDic[clothType], false);
            }

            // The new ID is recorded, and its costume animations are applied before any asset
            // loads.
            mOriginCostumeDic[clothType] = itemID;
            ChangeCostumesAnimType(itemID, true);
            // Always true, so callers' branches on the result are always taken.
            return true;
        }

        /** 穿上一个装备 */
        private void PutOnOneCostume(PlayerCostumeBase costume)
        {
            // Swaps one loaded costume into the worn set. Cloth goes through slot-conflict rules
            // that collect pieces to remove and default slots to restore; equipment and vehicles
            // simply replace their own slot. Both scratch lists are cleared first because
            // SuitColorCloth adds to them.
            mPutOffCostumeList.Clear();
            mPutOnDefaultCostumeList.Clear();
            // For cloth, SuitColorCloth runs first. If a ColorCloth suit is worn it queues the
            // suit and the defaults for the slots it covered, and the slot rules below are
            // skipped.
            if (costume.CostumeType == eCostumeType.Cloth)
            {
                //如果是炫彩套 脱掉套装所有装备 脱掉单件炫彩套装不需要处理
                if (!SuitColorCloth(costume.ItemType))
                {
                    //连衣 脱掉上装 全身 外套 裤子 并还原上衣与鞋子
                    if (costume.ItemType == ClientData.ItemCloth_3rdType.All)
                    {
                        // All removes any current All, UpBody, AllBody, Coat and Pants. Removing
                        // UpBody or AllBody brings back the default Hair, and removing AllBody
                        // also brings back Shoes.
                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.All) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.All]);
                        }

                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.UpBody) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.UpBody]);
                            mPutOnDefaultCostumeList.Add(ClientData.ItemCloth_3rdType.Hair);
                        }

                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.AllBody) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.AllBody]);
                            mPutOnDefaultCostumeList.Add(ClientData.ItemCloth_3rdType.Hair);
                            mPutOnDefaultCostumeList.Add(ClientData.ItemCloth_3rdType.Shoes);
                        }

                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Coat) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Coat]);
                        }

                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Pants) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Pants]);
                        }
                    }
                    //全身 脱掉所有服装
                    else if (costume.ItemType == ClientData.ItemCloth_3rdType.AllBody)
                    {
                        // AllBody removes all seven body slots and restores none, so only non-body
                        // slots remain next to it.
                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.AllBody) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.AllBody]);
                        }

                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.All) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.All]);
                        }

                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.UpBody) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.UpBody]);
                        }

                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Coat) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Coat]);
                        }

                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Pants) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Pants]);
                        }

                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Hair) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Hair]);
                        }

                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Shoes) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Shoes]);
                        }
                    }
                    //上装 脱掉上衣与外套 并还原裤子与鞋子
                    else if (costume.ItemType == ClientData.ItemCloth_3rdType.UpBody)
                    {
                        // Defaults come back only for slots the removed piece had covered: Pants
                        // and Shoes for AllBody, Pants for All.
                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.UpBody) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.UpBody]);
                        }

                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.AllBody) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.AllBody]);
                            mPutOnDefaultCostumeList.Add(ClientData.ItemCloth_3rdType.Pants);
                            mPutOnDefaultCostumeList.Add(ClientData.ItemCloth_3rdType.Shoes);
                        }

                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.All) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.All]);
                            mPutOnDefaultCostumeList.Add(ClientData.ItemCloth_3rdType.Pants);
                        }

                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Hair) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Hair]);
                        }

                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Coat) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Coat]);
                        }
                    }
                    else if (costume.ItemType == ClientData.ItemCloth_3rdType.ColorCloth)
                    {
                        // A ColorCloth suit removes UpBody, AllBody, All and every slot listed in
                        // its awaken-suit row. No defaults are queued, so those slots stay empty
                        // while the suit is worn.
                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.UpBody) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.UpBody]);
                        }

                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.AllBody) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.AllBody]);
                        }

                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.All) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.All]);
                        }

                        // The suit row is used without a null check, so the costume's ItemID must
                        // exist in the awaken-suit table.
                        for (int i = 0; i < Config_t_awaken_suit.Singleton.GetConfig(costume.ItemID).ClothTypes.Count; i = i + 1)
                        {
                            var temp = Config_t_awaken_suit.Singleton.GetConfig(costume.ItemID).ClothTypes[i];
                            if (mCurrentCostumeDic.ContainsKey(temp))
                            {
                                mPutOffCostumeList.Add(mCurrentCostumeDic[temp]);
                            }
                        }
                    }
                    else if (costume.ItemType == ClientData.ItemCloth_3rdType.Hair)
                    {
                        // Hair replaces the current Hair. Ending UpBody restores the default Coat;
                        // ending AllBody restores Coat, Pants and Shoes.
                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Hair) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Hair]);
                        }

                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.UpBody) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.UpBody]);
                            mPutOnDefaultCostumeList.Add(ClientData.ItemCloth_3rdType.Coat);
                        }

                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.AllBody) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.AllBody]);
                            mPutOnDefaultCostumeList.Add(ClientData.ItemCloth_3rdType.Coat);
                            mPutOnDefaultCostumeList.Add(ClientData.ItemCloth_3rdType.Pants);
                            mPutOnDefaultCostumeList.Add(ClientData.ItemCloth_3rdType.Shoes);
                        }
                    }
                    else if (costume.ItemType == ClientData.ItemCloth_3rdType.Coat)
                    {
                        // Coat replaces the current Coat. Ending UpBody restores Hair, ending
                        // AllBody restores Hair, Pants and Shoes, and ending All restores Pants.
                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Coat) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Coat]);
                        }

                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.UpBody) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.UpBody]);
                            mPutOnDefaultCostumeList.Add(ClientData.ItemCloth_3rdType.Hair);
                        }

                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.AllBody) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.AllBody]);
                            mPutOnDefaultCostumeList.Add(ClientData.ItemCloth_3rdType.Hair);
                            mPutOnDefaultCostumeList.Add(ClientData.ItemCloth_3rdType.Pants);
                            mPutOnDefaultCostumeList.Add(ClientData.ItemCloth_3rdType.Shoes);
                        }

                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.All) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.All]);
                            mPutOnDefaultCostumeList.Add(ClientData.ItemCloth_3rdType.Pants);
                        }
                    }
                    else if (costume.ItemType == ClientData.ItemCloth_3rdType.Pants)
                    {
                        // Pants replace the current Pants. Ending AllBody restores Hair, Coat and
                        // Shoes; ending All restores Coat.
                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Pants) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Pants]);
                        }

                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.AllBody) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.AllBody]);
                            mPutOnDefaultCostumeList.Add(ClientData.ItemCloth_3rdType.Hair);
                            mPutOnDefaultCostumeList.Add(ClientData.ItemCloth_3rdType.Coat);
                            mPutOnDefaultCostumeList.Add(ClientData.ItemCloth_3rdType.Shoes);
                        }

                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.All) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.All]);
                            mPutOnDefaultCostumeList.Add(ClientData.ItemCloth_3rdType.Coat);
                        }
                    }
                    else if (costume.ItemType == ClientData.ItemCloth_3rdType.Shoes)
                    {
                        // Shoes replace the current Shoes. They conflict only with AllBody, whose
                        // removal restores Hair, Coat and Pants.
                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Shoes) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Shoes]);
                        }

                        if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.AllBody) == true)
                        {
                            mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.AllBody]);
                            mPutOnDefaultCostumeList.Add(ClientData.ItemCloth_3rdType.Hair);
                            mPutOnDefaultCostumeList.Add(ClientData.ItemCloth_3rdType.Coat);
                            mPutOnDefaultCostumeList.Add(ClientData.ItemCloth_3rdType.Pants);
                        }
                    }
                    else if (mCurrentCostumeDic.ContainsKey(costume.ItemType) == true)
                    {
                        // Any other cloth slot simply replaces whatever occupies the same slot.
                        mPutOffCostumeList.Add(mCurrentCostumeDic[costume.ItemType]);
                    }
                }

                // Removal pass: each queued piece is taken off and its slot emptied. Default
                // pieces survive for reuse, while all others are destroyed.
                for (int i = 0; i < mPutOffCostumeList.Count; i++)
                {
                    mPutOffCostumeList[i].PutOff();
                    mCurrentCostumeDic.Remove(mPutOffCostumeList[i].ItemType);

                    if (IsDefaultCloth(mPutOffCostumeList[i].ItemType, mPutOffCostumeList[i].ItemID) == false)
                    {
                        mPutOffCostumeList[i].Destroy();
                    }
                }

                // The restore pass runs after removal, so a restored default cannot be removed
                // again in the same call. Slots with no default are skipped.
                for (int i = 0; i < mPutOnDefaultCostumeList.Count; i++)
                {
                    if (mDefaultClothDic.ContainsKey(mPutOnDefaultCostumeList[i]) == true)
                    {
                        mDefaultClothDic[mPutOnDefaultCostumeList[i]].PutOn(this);
                        mCurrentCostumeDic[mPutOnDefaultCostumeList[i]] = mDefaultClothDic[mPutOnDefaultCostumeList[i]];
                    }
                }

                // The new piece goes on last and takes its slot, replacing any default restored
                // into that same slot.
                costume.PutOn(this);
                mCurrentCostumeDic[costume.ItemType] = costume;
                mPutOffCostumeList.Clear();
                mPutOnDefaultCostumeList.Clear();

                // A non-default SkinColor is written again over every skin renderer after the
                // outfit changes. With the default grey, nothing is written.
                if (DefaultSkinColor.Equals(SkinColor) == false)
                {
                    SetSkinColor(SkinColor);
                }

                //服装变化后重新穿上披风
                if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Pifei))
                {
                    // PutOn is called again on the Pifei piece even though its own slot did not
                    // change.
                    mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Pifei].PutOn(this);
                }
            }
            else
            {
                //装备类型 同侧普通手持与特殊手持互斥 并替换同类型装备
                if (costume.CostumeType == eCostumeType.Equip)
                {
                    // A hand item displaces the other kind on the same side (LeftHand against
                    // Sp_LeftHand, RightHand against Sp_RightHand). The displaced piece is taken
                    // off and destroyed without the default-piece check used for cloth.
                    if (costume.ItemType == ClientData.ItemCloth_3rdType.LeftHand || costume.ItemType == ClientData.ItemCloth_3rdType.RightHand || costume.ItemType == ClientData.ItemCloth_3rdType.Sp_LeftHand || costume.ItemType == ClientData.ItemCloth_3rdType.Sp_RightHand)
                    {
                        if (costume.ItemType == ClientData.ItemCloth_3rdType.LeftHand)
                        {
                            if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Sp_LeftHand))
                            {
                                mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Sp_LeftHand].PutOff();
                                mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Sp_LeftHand].Destroy();
                                mCurrentCostumeDic.Remove(ClientData.ItemCloth_3rdType.Sp_LeftHand);
                            }
                        }

                        if (costume.ItemType == ClientData.ItemCloth_3rdType.RightHand)
                        {
                            if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Sp_RightHand))
                            {
                                mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Sp_RightHand].PutOff();
                                mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Sp_RightHand].Destroy();
                                mCurrentCostumeDic.Remove(ClientData.ItemCloth_3rdType.Sp_RightHand);
                            }
                        }

                        if (costume.ItemType == ClientData.ItemCloth_3rdType.Sp_LeftHand)
                        {
                            if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.LeftHand))
                            {
                                mCurrentCostumeDic[ClientData.ItemCloth_3rdType.LeftHand].PutOff();
                                mCurrentCostumeDic[ClientData.ItemCloth_3rdType.LeftHand].Destroy();
                                mCurrentCostumeDic.Remove(ClientData.ItemCloth_3rdType.LeftHand);
                            }
                        }

                        if (costume.ItemType == ClientData.ItemCloth_3rdType.Sp_RightHand)
                        {
                            if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.RightHand))
                            {
                                mCurrentCostumeDic[ClientData.ItemCloth_3rdType.RightHand].PutOff();
                                mCurrentCostumeDic[ClientData.ItemCloth_3rdType.RightHand].Destroy();
                                mCurrentCostumeDic.Remove(ClientData.ItemCloth_3rdType.RightHand);
                            }
                        }
                    }

                    // Whatever occupies the same slot is then removed and destroyed, also without
                    // checking for a default piece.
                    if (mCurrentCostumeDic.ContainsKey(costume.ItemType) == true)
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
                    // The previous vehicle in the slot is destroyed. The new one is recorded but
                    // only put on if it reports IsPutOn; otherwise it waits for RideOnVehicle.
                    if (mCurrentCostumeDic.ContainsKey(costume.ItemType) == true)
                    {
                        mCurrentCostumeDic[costume.ItemType].PutOff();
                        mCurrentCostumeDic[costume.ItemType].Destroy();
                        mCurrentCostumeDic.Remove(costume.ItemType);
                    }

                    mCurrentCostumeDic[costume.ItemType] = costume;

                    if (costume.IsPutOn)
                    {
                        costume.PutOn(this);
                    }
                }
            }
        }

        /** 是否升级炫彩套装 */
        private bool SuitColorCloth(ClientData.ItemCloth_3rdType itemClothType)
        {
            // Handles an outfit change while a ColorCloth suit is worn. The suit is queued for
            // removal, and its covered slots are queued for default restore, except the incoming
            // slot and slots the incoming piece covers. Returns true when this replaces the slot
            // rules; false when no suit is worn or its row is missing, and in the second case the
            // suit stays queued.
            if (mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.ColorCloth))
            {
                mPutOffCostumeList.Add(mCurrentCostumeDic[ClientData.ItemCloth_3rdType.ColorCloth]);
                PlayerCostumeBase result = null;
                mCurrentCostumeDic.TryGetValue(ClientData.ItemCloth_3rdType.ColorCloth, out result);
                if (result == null)
                {
                    return false;
                }
                Item_t_awaken_suit itemTable = Config_t_awaken_suit.Singleton.GetConfig (result.ItemID);
                if (itemTable == null)
                {
                    return false;
                }
                //如果想要的装备与原始覆盖装备一致 则不要还原该装备
                if (itemClothType == ClientData.ItemCloth_3rdType.ColorCloth)
                {
                    // Putting on another ColorCloth queues only the ColorCloth slot for restore,
                    // which restores something only if a default exists for that slot; the new
                    // suit then takes the slot.
                    mPutOnDefaultCostumeList.Add(itemClothType);
                    return true;
                }
                // Example: a suit covering Hair, Coat, Pants and Shoes, replaced by an All piece,
                // restores only Hair and Shoes, because All skips Coat and Pants.
                foreach (var t in itemTable.ClothTypes)
                {
                    //连衣 不还原外套与裤子
                    if (itemClothType == ClientData.ItemCloth_3rdType.All && (t == ClientData.ItemCloth_3rdType.Coat || t == ClientData.ItemCloth_3rdType.Pants))
                    {
                        continue;
                    }
                    //上装 不还原外套与上衣
                    if (itemClothType == ClientData.ItemCloth_3rdType.UpBody && (t == ClientData.ItemCloth_3rdType.Coat || t == ClientData.ItemCloth_3rdType.Hair))
                    {
                        continue;
                    }
                    //上装 不还原上衣 外套 裤子 鞋子
                    if (itemClothType == ClientData.ItemCloth_3rdType.UpBody && (t == ClientData.ItemCloth_3rdType.Hair || t == ClientData.ItemCloth_3rdType.Coat || t == ClientData.ItemCloth_3rdType.Pants || t == ClientData.ItemCloth_3rdType.Shoes))
                    {
                        continue;
                    }
                    // The incoming slot is never restored, so a default cannot land where the new
                    // piece is about to go.
                    if (t != itemClothType)
                    {
                        mPutOnDefaultCostumeList.Add(t);
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the worn ColorCloth object, not the logical outfit, and returns its EquipConfig,
        /// or null when no suit is worn.
        /// </summary>
        public Item_t_equip GetClothAwake()
        {
            PlayerCostumeBase result = null;
            mCurrentCostumeDic.TryGetValue(ClientData.ItemCloth_3rdType.ColorCloth, out result);
            if (result != null)
            {
                return result.EquipConfig;
            }
            return null;
        }
        /** 脱下一个装备 */
        public void PutOffOneCostume(ClientData.ItemCloth_3rdType itemType, uint itemId = 0)
        {
            // A missing itemId is taken from the worn costume first and from the logical outfit
            // second; only the ColorCloth branches use it, to find the suit's covered slots.
            // Example: removing ColorCloth with itemId 0 uses the worn suit's ID.
            if (itemId == 0 && mCurrentCostumeDic.ContainsKey(itemType))
            {
                itemId = mCurrentCostumeDic[itemType].ItemID;
            }
            else if (itemId == 0 && mOriginCostumeDic.ContainsKey(itemType))
            {
                itemId = mOriginCostumeDic[itemType];
            }
            // Logical side first: the recorded item's animations are withdrawn, and its record is
            // replaced either by the slot's default ID or, for body pieces that have no default,
            // by defaults for the slots they covered.
            if (mOriginCostumeDic.ContainsKey(itemType))
            {
                // When the slot holds the current vehicle, only CurrentVehicle is cleared, and its
                // record and animations stay.
                if (itemType == ItemCloth_3rdType.Vehicle && CurrentVehicle != null && CurrentVehicle.ItemID == mOriginCostumeDic[itemType])
                {
                    CurrentVehicle = null;
                }
                else
                {
                    ChangeCostumesAnimType(mOriginCostumeDic[itemType], false);
                    mOriginCostumeDic.Remove(itemType);

                    if (mDefaultClothDic.ContainsKey(itemType))
                    {
                        mOriginCostumeDic[itemType] = mDefaultClothDic[itemType].ItemID;
                    }
                    else if (itemType == ClientData.ItemCloth_3rdType.All)
                    {
                        // Removing All records the default Coat and Pants, the slots All had
                        // displaced.
                        mOriginCostumeDic[ClientData.ItemCloth_3rdType.Coat] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Coat].ItemID;
                        mOriginCostumeDic[ClientData.ItemCloth_3rdType.Pants] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Pants].ItemID;
                    }
                    else if (itemType == ClientData.ItemCloth_3rdType.AllBody)
                    {
                        // Removing AllBody records defaults for all four slots it covered.
                        mOriginCostumeDic[ClientData.ItemCloth_3rdType.Hair] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Hair].ItemID;
                        mOriginCostumeDic[ClientData.ItemCloth_3rdType.Coat] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Coat].ItemID;
                        mOriginCostumeDic[ClientData.ItemCloth_3rdType.Pants] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Pants].ItemID;
                        mOriginCostumeDic[ClientData.ItemCloth_3rdType.Shoes] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Shoes].ItemID;
                    }
                    else if (itemType == ClientData.ItemCloth_3rdType.UpBody)
                    {
                        // Removing UpBody records the default Hair and Coat.
                        mOriginCostumeDic[ClientData.ItemCloth_3rdType.Hair] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Hair].ItemID;
                        mOriginCostumeDic[ClientData.ItemCloth_3rdType.Coat] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Coat].ItemID;
                    }
                    else if (itemType == ClientData.ItemCloth_3rdType.ColorCloth)
                    {
                        if (itemId == 0)
                        {
                            UnityEngine.Debug.LogError("can not find item id");
                        }
                        // Every slot listed in the suit row gets its default ID, so each listed
                        // slot must exist in mDefaultClothDic.
                        foreach (var item in Config_t_awaken_suit.Singleton.GetConfig(itemId).ClothTypes)
                        {
                            mOriginCostumeDic[item] = mDefaultClothDic[item].ItemID;
                        }
                    }
                }
            }



            // Physical side: a non-default piece is taken off and destroyed, and defaults are worn
            // in the same slots the logical side restored. A default piece sitting in its own slot
            // is left on, so taking off a default changes nothing visible.
            if (mCurrentCostumeDic.ContainsKey(itemType))
            {
                //脱下当前坐骑时进入动作预览状态
                ResetCurrentVehicle(itemType);
                if (!mDefaultClothDic.ContainsKey(itemType) || mCurrentCostumeDic[itemType].ItemID != mDefaultClothDic[itemType].ItemID)
                {
                    // The type is read before Destroy so that the cloth-only re-tint below can
                    // still be decided.
                    eCostumeType type = mCurrentCostumeDic[itemType].CostumeType;

                    mCurrentCostumeDic[itemType].PutOff();
                    mCurrentCostumeDic[itemType].Destroy();
                    mCurrentCostumeDic.Remove(itemType);

                    if (mDefaultClothDic.ContainsKey(itemType))
                    {
                        mDefaultClothDic[itemType].PutOn(this);
                        mCurrentCostumeDic[itemType] = mDefaultClothDic[itemType];
                    }
                    else if (itemType == ClientData.ItemCloth_3rdType.All)
                    {
                        mDefaultClothDic[ClientData.ItemCloth_3rdType.Coat].PutOn(this);
                        mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Coat] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Coat];

                        mDefaultClothDic[ClientData.ItemCloth_3rdType.Pants].PutOn(this);
                        mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Pants] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Pants];
                    }
                    else if (itemType == ClientData.ItemCloth_3rdType.AllBody)
                    {
                        mDefaultClothDic[ClientData.ItemCloth_3rdType.Coat].PutOn(this);
                        mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Coat] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Coat];

                        mDefaultClothDic[ClientData.ItemCloth_3rdType.Pants].PutOn(this);
                        mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Pants] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Pants];

                        mDefaultClothDic[ClientData.ItemCloth_3rdType.Hair].PutOn(this);
                        mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Hair] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Hair];

                        mDefaultClothDic[ClientData.ItemCloth_3rdType.Shoes].PutOn(this);
                        mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Shoes] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Shoes];
                    }
                    else if (itemType == ClientData.ItemCloth_3rdType.UpBody)
                    {
                        mDefaultClothDic[ClientData.ItemCloth_3rdType.Hair].PutOn(this);
                        mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Hair] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Hair];
                        mDefaultClothDic[ClientData.ItemCloth_3rdType.Coat].PutOn(this);
                        mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Coat] = mDefaultClothDic[ClientData.ItemCloth_3rdType.Coat];
                    }
                    else if (itemType == ClientData.ItemCloth_3rdType.ColorCloth)
                    {
                        if (itemId == 0)
                        {
                            UnityEngine.Debug.LogError("can not find item id");
                        }

                        foreach (var item in Config_t_awaken_suit.Singleton.GetConfig(itemId).ClothTypes)
                        {
                            mDefaultClothDic[item].PutOn(this);
                            mCurrentCostumeDic[item] = mDefaultClothDic[item];
                        }
                    }

                    // Only cloth removals re-tint the skin and re-wear Pifei; removing equipment
                    // or a vehicle skips both.
                    if (type == eCostumeType.Cloth)
                    {
                        if (DefaultSkinColor.Equals(SkinColor) == false)
                        {
                            SetSkinColor(SkinColor);
                        }

                        //服装变化后重新穿上披风
                        if(mCurrentCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Pifei))
                        {
                            mCurrentCostumeDic[ClientData.ItemCloth_3rdType.Pifei].PutOn(this);
                        }
                    }
                }
            }
            //脱下则检测是否需要还原走跑飞等动作
            motionstateController.setMotionDefaultAnimName(itemType);
        }

        /// <summary>
        /// Enters motion preview when the Vehicle slot holds the current vehicle, so IsRideVehicle
        /// reports false until StopMotionPreviewAnim clears the flag. The slot is indexed directly,
        /// so it must be filled whenever CurrentVehicle is set.
        /// </summary>
        private void ResetCurrentVehicle(ItemCloth_3rdType itemType)
        {
            if (itemType == ItemCloth_3rdType.Vehicle && CurrentVehicle != null &&
                CurrentVehicle.ItemID == mCurrentCostumeDic[itemType].ItemID)
            {
                IsMotionPreview = true;
            }
        }

        /** 开启或关闭某部位模型， 需要在装备加载完成后操作 */
        public void ChangeOneCostumeActive(ClientData.ItemCloth_3rdType type, bool isActive)
        {
            // Only worn pieces are toggled; the call is ignored for an empty slot or a piece whose
            // IsPutOn is false.
            if (mCurrentCostumeDic.ContainsKey(type) && mCurrentCostumeDic[type].IsPutOn)
            {
                mCurrentCostumeDic[type].CostumeObj.SetActive(isActive);
            }
        }


        /** 脱下所有装备 */
        public void PutOffAllCostume()
        {
            // The logical outfit is reset to defaults and all costume animation data is dropped
            // first. Each PutOffOneCostume call below then finds default IDs recorded and
            // withdraws no further animations.
            mOriginCostumeDic.Clear();
            CleanCostumesAnimData();

            using (Dictionary<ClientData.ItemCloth_3rdType, PlayerCostumeBase>.Enumerator anienum = this.mDefaultClothDic.GetEnumerator())
            {
                while (anienum.MoveNext())
                {
                    mOriginCostumeDic[anienum.Current.Key] = anienum.Current.Value.ItemID;
                }

            }

            // The keys are copied because PutOffOneCostume adds and removes entries of
            // mCurrentCostumeDic while this loop runs.
            List<ClientData.ItemCloth_3rdType> putOffList = new List<ClientData.ItemCloth_3rdType>(mCurrentCostumeDic.Keys);

            for (int i = 0; i < putOffList.Count; i++)
            {
                PutOffOneCostume(putOffList[i]);
            }
        }


        /** 脱下所有装备 并穿上新装备 */
        public void ChangeAllCostume(List<uint> items)
        {
            // Compares the worn set with items. Worn IDs found in items are kept and removed from
            // the list, other worn slots are taken off, and only the remaining IDs are loaded. The
            // caller's list is modified. Example: wearing 10 and 11 with items {11, 12} takes off
            // 10's slot, keeps 11 and loads 12.
            List<ClientData.ItemCloth_3rdType> putOffList = new List<ClientData.ItemCloth_3rdType>();

            using (Dictionary<ClientData.ItemCloth_3rdType, PlayerCostumeBase>.Enumerator e = mCurrentCostumeDic.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    if (items.Contains(e.Current.Value.ItemID) == false)
                    {
                        putOffList.Add(e.Current.Value.ItemType);
                    }
                    else
                    {
                        // Only the list is edited here, not the dictionary being enumerated, so
                        // the enumeration stays valid.
                        items.Remove(e.Current.Value.ItemID);
                    }
                }
            }

            for (int i = 0; i < putOffList.Count; i++)
            {
                PutOffOneCostume(putOffList[i]);
            }

            LoadAndPutOnCostume(items);
        }

        /// <summary>
        /// 套装比对方法 不在新穿戴列表中的装备加入脱下列表
        /// </summary>
        /// <param name="items"></param>
        /// <param name="putOffList"></param>
        /// <param name="ie"></param>
        /// <param name="putOffAll"></param>
        private void SuitPutOff(List<DiscolorCustomData> items, List<ClientData.ItemCloth_3rdType> putOffList, PlayerCostumeBase ie, bool putOffAll)
        {
            //putOffAll == true替换炫彩套中的部分装备要脱光重穿其他装备
            if (putOffAll)
            {
                // With putOffAll the slot is queued whatever the list contains;
                // ChangeAllCostumeWithDiscolor passes false.
                putOffList.Add(ie.ItemType);
                return;
            }
            //如果替换为炫彩套需要脱下原装备
            var find = items.Find(x =>
            {
                return ie.ItemID == x.itemId;
            });
            // A worn piece with no matching entry is queued for removal. A matching entry is
            // removed from items, so that piece is not loaded again.
            if (find == null)
            {
                putOffList.Add(ie.ItemType);
                return;
            }
            items.Remove(find);
        }

        /// <summary>
        /// 更换自定义穿戴服装需要比对是否为炫彩套 如果炫彩套则保留炫彩套中套装存在装备
        /// </summary>
        /// <param name="items"></param>
        public void ChangeAllCostumeWithDiscolor(List<DiscolorCustomData> items)
        {
            // The worn suit ID is recorded while scanning, so that if the ColorCloth slot is taken
            // off, PutOffOneCostume receives it explicitly and can restore the covered slots.
            uint colorClothTemp = 0;

            List<ClientData.ItemCloth_3rdType> putOffList = new List<ClientData.ItemCloth_3rdType>();

            foreach (var value in mCurrentCostumeDic.Values)
            {
                if (value.ItemType == ItemCloth_3rdType.ColorCloth)
                {
                    colorClothTemp = value.ItemID;
                }

                SuitPutOff(items, putOffList, value, false);
            }
            for (int i = 0; i < putOffList.Count; i++)
            {
                if (putOffList[i] == ClientData.ItemCloth_3rdType.ColorCloth)
                {
                    //替换时重置炫彩套
                    PutOffOneCostume(putOffList[i], colorClothTemp);
                }
                else
                {
                    PutOffOneCostume(putOffList[i]);
                }
            }

            // Only entries not already worn remain, and they are loaded with their colour data.
            LoadAndPutOnCostume(items);
        }
        /** 检测一个ItemID是否已经穿上 */
        public bool IsPuton(ClientData.ItemCloth_3rdType type, uint itemID)
        {
            // Reads the logical outfit, so it is true as soon as ChangeCostumeData records the ID,
            // before the asset has loaded.
            return mOriginCostumeDic.ContainsKey(type) && mOriginCostumeDic[type] == itemID;
        }

        /** 更新 */
        public void Update()
        {
            // Nothing runs until the first load completes. The emotion controller ticks only while
            // SetActiveOutName has left the player shown.
            if (IsLoadComplete)
            {
                if (emotionCtrl != null && _playerShow)
                {
                    emotionCtrl.Update();
                }

                if (stateController != null)
                {
                    // In flight or at sea, the moving states run inside a collision pass: the
                    // position before the update is stored on customCtrl, the state update moves
                    // the player, and CollideWithWorld follows. Any other state updates normally.
                    if(IsInFlight || IsInSea)
                    {
                        if ((stateController.CurrState.State == eCharState.Fly || stateController.CurrState.State == eCharState.RideMove || stateController.CurrState.State == eCharState.AskerCardAnimMove || stateController.CurrState.State == eCharState.Swimming))
                        {
                            // The collision component is added to the model the first time such a
                            // state runs and is reused afterwards.
                            if (customCtrl == null)
                                customCtrl = gameObject.AddComponent<CustomController>();
                            if (customCtrl != null)
                            {
                                customCtrl.initialPosition = this.transform.position;
                                stateController.Update();
                                customCtrl.CollideWithWorld();
                            }
                        }
                        else
                        {
                            this.stateController.Update();
                        }
                    }
                    else
                    {
                        this.stateController.Update();
                    }
                }

                // The spirit and the current track tick after the state machine.
                if (CurrSpirit != null)
                {
                    CurrSpirit.Update();
                }
                if (this.trackstateController != null && this.trackstateController.CurrentTrack != null)
                {
                    this.trackstateController.CurrentTrack.Update();
                }
            }
        }

        public void LateUpdate()
        {
            // Forwards only after loading and only when the state machine exists.
            if (IsLoadComplete == true && stateController != null)
            {
                stateController.LateUpdate();
            }
        }

        /** 飞行与游泳时的碰撞控制 */
        private CustomController customCtrl = null;
        /// <summary>
        /// Cached in OnLoadComplete from the model root; null if the prefab carries no
        /// MonoBehaviour.
        /// </summary>
        private MonoBehaviour mObjMono;


        #region 服装动作

        /** 动作播放速度 */
        public float CurrentAnimMoveSpeed
        {
            get
            {
                // A costume move animation supplies its configured speed. Otherwise the speed is
                // 1.5 times the ratio, so ratio 2 gives 3.0.
                if (IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_Move))
                    return mUsedCostumesAnimDic[eCostumesAnimType.CostumeAnim_Move].MoveSpeed;
                else
                    return defaultSpeed * defaultSpeedRatio;
            }
        }

        /** 进入动作结束后进行播放的动画时 所需播放的特效名称 */
        public string CurrentEnterAnimEffectName
        {
            get
            {
                // Empty unless an enter animation is in use, in which case
                // AsyncPlayEnterCostumesAnim loads no effect.
                if (IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_Enter))
                {
                    return mUsedCostumesAnimDic[eCostumesAnimType.CostumeAnim_Enter].EnterEffectName;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// 根据生物等级调整移动速度
        /// </summary>
        /// <param name="ratio">比例系数</param>
        public void ChangeMoveSpeedRatio(float ratio)
        {
            // Out-of-range ratios reset to 1 instead of being clamped: 0.4 gives 1.0, 3.0 is kept,
            // 3.1 gives 1.0.
            if (ratio < 0.5f || ratio > 3.0f)
            {
                defaultSpeedRatio = 1.0f;
                return;
            }

            defaultSpeedRatio = ratio;
        }

        /** 清除数据 */
        private void CleanCostumesAnimData()
        {
            // Clears both animation maps without touching the current state; PutOffAllCostume
            // calls it before resetting the outfit.
            mUsedCostumesAnimDic.Clear();
            mPutonCostumesAnim.Clear();
        }

        /// <summary>
        /// 处理服装动作数据
        /// </summary>
        /// <param name="itemID"></param>
        /// <param name="isPuton"></param>
        private void ChangeCostumesAnimType(UInt32 itemID, bool isPuton)
        {
            // Keeps two maps per animation type. mPutonCostumesAnim holds every recorded item that
            // offers the type, and mUsedCostumesAnimDic holds the one in use, chosen by slot rank.
            // Items missing from either the item table or the equip table are ignored.
            Item_t_item itemTable = Config_t_item.Singleton.GetConfig(itemID);
            Item_t_equip equipTable = Config_t_equip.Singleton.GetConfig(itemID);

            if (itemTable == null || equipTable == null)
            {
                return;
            }

            ClientData.ItemCloth_3rdType itemClothType = (ItemCloth_3rdType)itemTable.f_Type2;

            // Vehicles and wings never contribute costume animations.
            if (itemClothType == ClientData.ItemCloth_3rdType.Vehicle || itemClothType == ItemCloth_3rdType.Wing)
            {
                return;
            }

            // costumesAnimList is a scratch list shared across calls and refilled each time.
            costumesAnimList.Clear();
            // Only the action flags set to 1 become animation types, and only while IsShowAction
            // is true; an item with none returns right after.
            if (IsShowAction)
            {
                if (equipTable.f_CanAction == 1)
                    costumesAnimList.Add(eCostumesAnimType.CostumeAnim_Move);
                if (equipTable.f_EnterAction == 1)
                    costumesAnimList.Add(eCostumesAnimType.CostumeAnim_Enter);
                if (equipTable.f_StandbyAction == 1)
                    costumesAnimList.Add(eCostumesAnimType.CostumeAnim_Idle);
                if (equipTable.f_RestAction == 1)
                    costumesAnimList.Add(eCostumesAnimType.CostumeAnim_Rest);
                if (equipTable.f_SpicialAction == 1)
                    costumesAnimList.Add(eCostumesAnimType.CostumeAnim_SpecialIdle);
            }

            if (costumesAnimList.Count == 0)
            {
                return;
            }

            //处理穿戴装备的动作数据
            if (isPuton)
            {
                // One data object is shared by all of this item's types, so removal can find it by
                // CostumeID in every list.
                CostumesAnimData animData = new CostumesAnimData()
                {
                    CostumeID = itemID,
                    ItemType = itemClothType,
                    MoveSpeed = equipTable.f_Speed,
                    EnterEffectName = equipTable.f_EnterEffect,
                };
                for (int i = 0; i < costumesAnimList.Count; i++)
                {
                    var animType = costumesAnimList[i];
                    bool isUpdateAnim = false;
                    // A type already in use is taken over only if the new slot ranks higher.
                    // Example: Hat (4) replaces Hair (8) for idle, but Hair does not replace Hat.
                    if (mUsedCostumesAnimDic.ContainsKey(animType))
                    {

                        if (CompareCostumesAnimType(mUsedCostumesAnimDic[animType].ItemType, itemClothType))
                        {
                            mUsedCostumesAnimDic[animType] = animData;
                            isUpdateAnim = true;
                        }
                    }
                    else
                    {
                        // A type not yet in use is taken directly.
                        mUsedCostumesAnimDic[animType] = animData;
                        isUpdateAnim = true;
                    }

                    // When the used animation changed and the state machine exists, an idle-type
                    // change leaves OptionalAnim or restarts Idle, and any change while hovering
                    // restarts idle, so the new choice is applied.
                    if (isUpdateAnim && stateController != null)
                    {
                        if (animType == eCostumesAnimType.CostumeAnim_Idle || animType == eCostumesAnimType.CostumeAnim_SpecialIdle)
                        {
                            if (stateController.CurrState.State == eCharState.OptionalAnim)
                            {
                                IdleState idleState = CharacterStateFactory.GetIdleState();
                                stateController.ChangeState(idleState);
                            }
                        }
                        if (((animType == eCostumesAnimType.CostumeAnim_Idle || animType == eCostumesAnimType.CostumeAnim_SpecialIdle)
                            && stateController.CurrState.State == eCharState.Idle) || stateController.CurrState.State == eCharState.Hover)
                        {
                            IdleState idleState = CharacterStateFactory.GetIdleState();
                            stateController.ChangeState(idleState);
                        }
                    }

                    // Every item offering the type is kept as a candidate even if it did not win,
                    // so it can take over when the winner comes off.
                    if (!mPutonCostumesAnim.ContainsKey(animType))
                    {
                        mPutonCostumesAnim[animType] = new List<CostumesAnimData>();
                    }
                    if (!mPutonCostumesAnim[animType].Contains(animData))
                    {
                        mPutonCostumesAnim[animType].Add(animData);
                    }
                }
            }
            else
            {
                // On removal the item gives up each type it was using, and the current state is
                // told to drop its animation. It then leaves the candidate list, and if the type
                // is free the best remaining candidate is chosen.
                for (int i = 0; i < costumesAnimList.Count; i++)
                {
                    var animType = costumesAnimList[i];

                    if (mUsedCostumesAnimDic.ContainsKey(animType) && mUsedCostumesAnimDic[animType].CostumeID == itemID)
                    {
                        if (mUsedCostumesAnimDic.ContainsKey(animType))
                        {
                            if (mUsedCostumesAnimDic[animType].ItemType == ItemCloth_3rdType.Sp_LeftHand || mUsedCostumesAnimDic[animType].ItemType == ItemCloth_3rdType.Sp_LeftHand)
                            {
                                mUsedCostumesAnimDic.Remove(animType);
                            }
                        }

                        mUsedCostumesAnimDic.Remove(animType);

                        // A still-running enter animation has its effect torn down.
                        if (IsPlayingEnterEffect && animType == eCostumesAnimType.CostumeAnim_Enter)
                        {
                            StopEnterCostumesAnim();
                        }
                        else if (animType == eCostumesAnimType.CostumeAnim_Idle)
                        {
                            // Losing the idle animation lets a current Idle state pick its
                            // animation again; losing SpecialIdle while hovering first returns to
                            // idle.
                            if (stateController.CurrState.State == eCharState.Idle)
                            {
                                IdleState state = stateController.CurrState as IdleState;
                                state.CheckCurrentUseAnim();
                            }

                        }
                        else if (animType == eCostumesAnimType.CostumeAnim_SpecialIdle)
                        {
                            if (stateController.CurrState.State == eCharState.Hover)
                            {
                                IdleState state = CharacterStateFactory.GetIdleState();
                                stateController.ChangeState(state);
                            }

                            if (stateController.CurrState.State == eCharState.Idle)
                            {
                                IdleState state = stateController.CurrState as IdleState;
                                state.CheckCurrentUseAnim();
                            }
                        }
                        else if (animType == eCostumesAnimType.CostumeAnim_Move)
                        {
                            // Losing the move animation lets a Walk or Run state pick its
                            // animation again.
                            if (stateController.CurrState.State == eCharState.Walk)
                            {
                                WalkState state = stateController.CurrState as WalkState;
                                state.CheckCurrentUseAnim();
                            }
                            else if (stateController.CurrState.State == eCharState.Run)
                            {
                                RunState state = stateController.CurrState as RunState;
                                state.CheckCurrentUseAnim();
                            }
                        }
                        else if (animType == eCostumesAnimType.CostumeAnim_Rest)
                        {
                            // Losing the rest animation ends a running CostumesAnim state by
                            // returning to idle.
                            if (stateController.CurrState.State == eCharState.CostumesAnim)
                            {
                                IdleState idleState = CharacterStateFactory.GetIdleState();
                                stateController.ChangeState(idleState);
                            }

                        }
                    }

                    // The candidate list is updated whether or not the item was the one in use.
                    if (mPutonCostumesAnim.ContainsKey(animType) && mPutonCostumesAnim[animType].Count > 0)
                    {
                        var removeAnimData = mPutonCostumesAnim[animType].Find((CostumesAnimData _data) =>
                        {
                            return _data.CostumeID == itemID;
                        });

                        if (removeAnimData != null)
                        {
                            mPutonCostumesAnim[animType].Remove(removeAnimData);
                        }

                        //强制播放动画
                        if (!mUsedCostumesAnimDic.ContainsKey(animType) && mPutonCostumesAnim[animType].Count > 0)
                        {
                            // Refills a free type: it starts with the first candidate and switches
                            // whenever a later one ranks higher. Example: candidates Hair, UpBody,
                            // Hat move to UpBody (5) and end at Hat (4).
                            mUsedCostumesAnimDic[animType] = mPutonCostumesAnim[animType][0];
                            if (mPutonCostumesAnim[animType].Count > 1)
                            {
                                for (int j = 1; j < mPutonCostumesAnim[animType].Count; j++)
                                {
                                    if (CompareCostumesAnimType(mUsedCostumesAnimDic[animType].ItemType, mPutonCostumesAnim[animType][j].ItemType))
                                    {
                                        mUsedCostumesAnimDic[animType] = mPutonCostumesAnim[animType][j];
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }

        /** 对比服装动作类型优先级 */
        protected bool CompareCostumesAnimType(ClientData.ItemCloth_3rdType origin, ClientData.ItemCloth_3rdType change)
        {
            // True when change should replace origin: both are ranked and change has the smaller
            // number, or only change is ranked. Two unranked slots give false, so the current
            // choice stays. The property is read first so the lazily built table exists before the
            // field is used.
            if (CostumesSortType.ContainsKey(origin))
                return costumesSortType.ContainsKey(change) && costumesSortType[change] < costumesSortType[origin];

            if (costumesSortType.ContainsKey(change))
                return true;

            return false;
        }

        /// <summary>
        /// Scratch list refilled by each ChangeCostumesAnimType call.
        /// </summary>
        private List<eCostumesAnimType> costumesAnimList = new List<eCostumesAnimType>();

        /// <summary>
        /// 检查服装动作是否在播放
        /// </summary>
        /// <param name="animType"></param>
        /// <returns></returns>
        public bool IsUsingCostumesAnim(eCostumesAnimType animType)
        {
            // A key holding null counts as not in use.
            if (mUsedCostumesAnimDic.ContainsKey(animType) && mUsedCostumesAnimDic[animType] != null)
                return true;

            return false;
        }
        /// <summary>
        /// 0 means the type is not in use; GetUsingCostumesAnimName treats 0 as absent.
        /// </summary>
        public uint GetUsingCostumesAnimID(eCostumesAnimType animType)
        {
            if (mUsedCostumesAnimDic.ContainsKey(animType) && mUsedCostumesAnimDic[animType] != null)
                return mUsedCostumesAnimDic[animType].CostumeID;

            return 0;
        }

        /** 获取正在使用的服装动作名称 */
        public string GetUsingCostumesAnimName(eCostumesAnimType animType, string originName = "zoulu")
        {
            // Enter and Move read the map directly, so callers must check IsUsingCostumesAnim
            // first. Names take the form fs_{costume ID}_{base name}.
            if (animType == eCostumesAnimType.CostumeAnim_Enter)
            {
                return string.Format("fs_{0}_{1}", mUsedCostumesAnimDic[animType].CostumeID, originName);
            }
            else if (animType == eCostumesAnimType.CostumeAnim_Move)
            {
                return string.Format("fs_{0}_{1}", mUsedCostumesAnimDic[animType].CostumeID, originName);
            }
            else if (IsUsingCostumesAnim(animType) || IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_SpecialIdle))
            {
                // For idle types: with both Idle and SpecialIdle in use, the special item's name
                // gets an _s suffix, so special item 501 with base daiji gives fs_501_daiji_s.
                // With only SpecialIdle it is fs_501_daiji; otherwise the requested type's item is
                // used.
                uint idleUesdInt = GetUsingCostumesAnimID(eCostumesAnimType.CostumeAnim_Idle);
                uint specialIdleUesdInt = GetUsingCostumesAnimID(eCostumesAnimType.CostumeAnim_SpecialIdle);

                if (specialIdleUesdInt != 0 && idleUesdInt != 0)
                {
                    return string.Format("fs_{0}_{1}_s", specialIdleUesdInt, originName);
                }
                else if (specialIdleUesdInt != 0 && idleUesdInt == 0)
                {
                    return string.Format("fs_{0}_{1}", specialIdleUesdInt, originName);
                }
                else
                {
                    return string.Format("fs_{0}_{1}", mUsedCostumesAnimDic[animType].CostumeID, originName);
                }

            }

            // Without any matching costume animation, the base name comes back unchanged.
            return originName;
        }


        /** 正在播放进入特效 */
        public bool IsPlayingEnterEffect { get; set; }

        /// <summary>
        /// 播放进入动作
        /// </summary>
        public void PlayEnterCostumesAnim()
        {
            // Does nothing without an enter animation. A running one has its effect torn down, and
            // the new coroutine still waits until IsPlayingEnterEffect is cleared before starting.
            if (mUsedCostumesAnimDic.ContainsKey(eCostumesAnimType.CostumeAnim_Enter))
            {
                if (IsPlayingEnterEffect)
                {
                    StopEnterCostumesAnim();
                }

                // Runs on the shared GameDefine.Mono host rather than on the model, so the loops
                // inside check gameObject to stop when the model is gone.
                GameDefine.Mono.StartCoroutine(AsyncPlayEnterCostumesAnim());
            }
        }

        /// <summary>
        /// Effect asset of the running enter animation; StopEnterCostumesAnim clears it, and the
        /// wait loops below abort when they see it cleared.
        /// </summary>
        Common.EffectAssetItem enterEffectAsset;
        /// <summary>
        /// Instance of that effect, parented to the model.
        /// </summary>
        GameObject enterEffectObj;
        /// <summary>
        /// 开始进入动作效果
        /// </summary>
        private IEnumerator AsyncPlayEnterCostumesAnim()
        {
            // Waits until any previous enter animation has run its end action.
            while (IsPlayingEnterEffect)
            {
                yield return null;
            }

            // The first action marks the enter animation as playing, toggles optimisation on every
            // worn cloth piece and invokes the isShowingAnim hook. The second stops the effect,
            // clears the flag, toggles the pieces back, returns to idle if OnceAnim is still
            // current, and invokes the hook again.
            using (new UsingHelper(
                () =>
                {
                    //切换服装优化状态
                    IsPlayingEnterEffect = true;

                    using (Dictionary<ClientData.ItemCloth_3rdType, PlayerCostumeBase>.Enumerator e = mCurrentCostumeDic.GetEnumerator())
                    {
                        while (e.MoveNext())
                        {
                            if (e.Current.Value.CostumeType == eCostumeType.Cloth)
                            {
                                e.Current.Value.SwitchOptimize();
                            }
                        }
                    }
                    CSingleton<ClientPlayer>.Singleton.isShowingAnim?.Invoke();
                },

                () =>
                {
                    //还原服装优化状态
                    StopEnterCostumesAnim();

                    IsPlayingEnterEffect = false;

                    using (Dictionary<ClientData.ItemCloth_3rdType, PlayerCostumeBase>.Enumerator e = mCurrentCostumeDic.GetEnumerator())
                    {
                        while (e.MoveNext())
                        {
                            if (e.Current.Value.CostumeType == eCostumeType.Cloth)
                            {
                                e.Current.Value.SwitchOptimize();
                            }
                        }
                    }

                    if (stateController.CurrState.State == eCharState.OnceAnim)
                    {
                        IdleState idleState = CharacterStateFactory.GetIdleState();
                        stateController.ChangeState(idleState);
                    }

                    CSingleton<ClientPlayer>.Singleton.isShowingAnim?.Invoke();

                })
                )
            {
                // isLoad starts true and turns false only when an effect must load, so with no
                // effect the wait covers just the clip.
                bool isLoad = true;
                bool isLoadAnim = false;

                // Base name sc yields fs_{item}_sc for the item in use.
                string animName = GetUsingCostumesAnimName(eCostumesAnimType.CostumeAnim_Enter, "sc"); ;
                PrepareAnim(animName, () =>
                {
                    isLoadAnim = true;
                });

                string effectName = CurrentEnterAnimEffectName;

                if (!string.IsNullOrEmpty(effectName))
                {
                    isLoad = false;
                    enterEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Cloth, effectName);
                    enterEffectAsset.Load(() =>
                    {
                        isLoad = true;
                    });
                }

                // Waits for both the clip and the effect, and gives up if StopEnterCostumesAnim
                // cleared the effect asset or the model is gone.
                while (!isLoad || !isLoadAnim)
                {
                    if ((!string.IsNullOrEmpty(effectName) && enterEffectAsset == null) || gameObject == null)
                    {
                        yield break;
                    }

                    yield return null;
                }

                // The same abort conditions are checked once more before anything is instantiated.
                if ((string.IsNullOrEmpty(effectName) || enterEffectAsset != null) && gameObject != null)
                {
                    if (!string.IsNullOrEmpty(effectName))
                    {
                        // The effect is placed at the model origin with identity rotation and unit
                        // scale and takes the model's layer.
                        enterEffectObj = GameObject.Instantiate(enterEffectAsset.Prefab) as GameObject;
                        enterEffectObj.transform.parent = transform;
                        enterEffectObj.transform.localPosition = Vector3.zero;
                        enterEffectObj.transform.localScale = Vector3.one;
                        enterEffectObj.transform.localRotation = Quaternion.identity;
                        CommonFunc.SetLayer(enterEffectObj, gameObject.layer);
                    }

                    // Rewinds, so a repeated enter animation starts from the beginning.
                    CharacterAim[animName].time = 0;
                    CharacterCrossAnim(animName, 0.0f);

                    // The coroutine waits here until the state machine leaves OnceAnim; after
                    // that, the end action restores idle if it is still needed.
                    OnceAnimState state = CharacterStateFactory.GetOnceAnimState(animName);
                    stateController.ChangeState(state);
                    while (stateController.CurrState.State == eCharState.OnceAnim)
                    {
                        if ((!string.IsNullOrEmpty(effectName) && enterEffectAsset == null) || gameObject == null)
                        {
                            yield break;
                        }

                        yield return null;
                    }
                }
            }
        }

        /** 停止播放进入动画效果 */
        public void StopEnterCostumesAnim()
        {
            // Tears down only the effect. IsPlayingEnterEffect stays set until the coroutine's end
            // action clears it, which lets a waiting new enter animation start.
            if (!IsPlayingEnterEffect)
                return;

            if (enterEffectObj != null)
                Object.Destroy(enterEffectObj);

            if (enterEffectAsset != null)
            {
                enterEffectAsset.Destroy();
                enterEffectAsset = null;
            }
        }
        #endregion

        #region 轨迹动作


        /** 播放轨迹预览动作 */
        public void PlayTrackWalkPreviewAnim(string animName)
        {
            // Runs on the shared coroutine host.
            GameDefine.Mono.StartCoroutine(AsyncPlayTrackAnim(animName));
        }

        IEnumerator AsyncPlayTrackAnim(string animName)
        {
            // Waits for the clip, then loops it and starts the track; if the model disappears
            // first, both are skipped.
            bool isLoadAnim = false;

            PrepareAnim(animName, () =>
            {
                isLoadAnim = true;
            });

            while (!isLoadAnim)
            {
                if (gameObject == null)
                {
                    yield break;
                }

                yield return null;
            }

            //播放动作
            PlayAnimForLoop(animName);
            //开始播放轨迹
            trackstateController.TrackBegin(0.4f);
        }

        public void StopTrackWalkPreviewAnim()
        {
            // The track stops before the player returns to idle.
            trackstateController.TrackShut();
            PlayIdleAnim();
        }
        #endregion

        #region 走跑飞替换动作

        /** 播放走跑飞替换预览动作 */
        private void PlayAnimForLoop(string animName)
        {
            // The clip must already be registered, since the indexer is used directly. It is
            // rewound, crossfaded, and held by a loop state.
            CharacterAim[animName].time = 0;

            CharacterCrossAnim(animName, 0.0f);

            LoopAnimState state = CharacterStateFactory.GetLoopAnimState();
            stateController.ChangeState(state);
        }

        /** 播放替换动作预览动作 */
        public void PlayMotionPreviewAnim(string animName)
        {
            // Enters motion preview first if the current vehicle is worn, so IsRideVehicle reports
            // false while the preview plays.
            ResetCurrentVehicle(ClientData.ItemCloth_3rdType.Vehicle);
            GameDefine.Mono.StartCoroutine(AsyncPlayMotionAnim(animName));
        }

        /** 开始播放替换动作预览动作 */
        IEnumerator AsyncPlayMotionAnim(string animName)
        {
            // Same wait as the track preview, without starting a track.
            bool isLoadAnim = false;

            PrepareAnim(animName, () =>
            {
                isLoadAnim = true;
            });

            while (!isLoadAnim)
            {
                if (gameObject == null)
                {
                    yield break;
                }

                yield return null;
            }
            //播放动作
            PlayAnimForLoop(animName);
        }

        /** 停止替换动作预览动作 */
        public void StopMotionPreviewAnim()
        {
            // Leaves preview mode and returns to idle only when no vehicle is set; with a vehicle,
            // the state is left unchanged.
            IsMotionPreview = false;
            if (CurrentVehicle == null)
            {
                PlayIdleAnim();
            }
        }

        #endregion

        #region 动作状态控制
        /** 切换播放动作 */
        public AnimationState CharacterCrossAnim(string animName, float fadeLength = 0.0f)
        {
            // Unregistered clips are ignored, and the previous CurrentAnimState is returned, which
            // is null if nothing has played yet.
            if (CharacterAim.GetClip(animName) == null)
            {
                return CurrentAnimState;
            }

            // A fadeLength of 0 calls CrossFade with its default fade length, so 0 does not mean
            // an instant switch.
            if (fadeLength == 0f)
            {
                CharacterAim.CrossFade(animName);
            }
            else
            {
                CharacterAim.CrossFade(animName, fadeLength);
            }

            // CurrentAnimState always tracks the last clip that was actually crossfaded.
            CurrentAnimState = CharacterAim[animName];

            // Emotion data is looked up by sex and animation name and bound to the new state; the
            // controller is created here if it does not exist yet.
            if (IsUseCharacterEmotion)
            {
                if (emotionCtrl == null)
                {
                    emotionCtrl = new CharacterEmotionCtrl(this);
                }
                emotionCtrl.SetEmotionData(CurrentAnimState, CSingleton<ClientData.ClientEmotion>.Singleton.GetEmotion(PlayerSex, animName));
            }

            return CurrentAnimState;
        }
        /** 准备动作 */
        public void PrepareAnim(string animName, System.Action callback)
        {
            // Delegates to the animation helper. The play helpers below do all their work inside
            // the callback they pass.
            playerAni.PrepareAnim(animName, callback);
        }

        /** 播放跳舞动作 */
        public void PlayDanceAnim(Dance.DanceAnim.DanceAnimData animConfig, float animTime, float bpm, AudioSource source, DanceAnimController animCtrl)
        {
            // Unlike the play helpers below, the dance states are entered directly without
            // PrepareAnim.
            DanceAnimState state = CharacterStateFactory.GetDanceAnimState(animConfig, animTime, bpm, source, animCtrl);
            stateController.ChangeState(state);
        }

        /** 播放待机动作 */
        public void PlayDanceIdleAnim()
        {
            DanceIdleState state = CharacterStateFactory.GetDanceIdleState();
            stateController.ChangeState(state);
        }
        /** 播放错误动作 */
        public void PlayDanceMissAnim(DanceAnimController animCtrl)
        {
            DanceMissState state = CharacterStateFactory.GetDanceMissState(animCtrl);
            stateController.ChangeState(state);
        }

        /** 播放间隔动作 */
        public void PlayIntervalAnim(string animName, float time)
        {
            DanceIntervalAnimState state = CharacterStateFactory.GetDanceIntervalAnimState(animName, time);
            stateController.ChangeState(state);
        }

        /** 播放待机状态动作 */
        public void PlayIdleAnim()
        {
            // Like every state helper here, this needs the state machine built by InitState.
            IdleState state = CharacterStateFactory.GetIdleState();
            stateController.ChangeState(state);
        }

        /** 播放非完成动作 如跳舞 */
        public void PlayCommonAnim(string animName)
        {
            PrepareAnim(animName, () =>
            {
                // Crossfades without changing state, so the current state may later replace the
                // animation.
                CharacterCrossAnim(animName, 0.0f);
            });
        }

        /** 播放完成动作 如宠物饥饿状态动作 */
        public void PlayOnceAnim(string animName)
        {
            PrepareAnim(animName, () =>
            {
                // A clip that is already playing is rewound so it starts over before the OnceAnim
                // state takes it.
                if (CharacterAim.IsPlaying(animName))
                {
                    CharacterAim[animName].time = 0;
                }
                CharacterCrossAnim(animName, 0.0f);

                OnceAnimState state = CharacterStateFactory.GetOnceAnimState(animName);
                stateController.ChangeState(state);

            });
        }

        /** 播放舞蹈完成动作 */
        public void PlayDanceOnceAnim(string animName)
        {
            PrepareAnim(animName, () =>
            {
                // Same as PlayOnceAnim, but enters the dance variant of the once state.
                if (CharacterAim.IsPlaying(animName))
                {
                    CharacterAim[animName].time = 0;
                }
                CharacterCrossAnim(animName, 0.0f);

                DanceOnceAnimState state = CharacterStateFactory.GetDanceOnceAnimState(animName);
                stateController.ChangeState(state);

            });
        }

        /** 播放完成优先级比完成动作低 比待机动作高的动作 */
        public void PlayOnceCostumesAnim(string animName)
        {
            PrepareAnim(animName, () =>
            {
                // CostumesAnim is the state ChangeCostumesAnimType ends when the item providing
                // the rest animation comes off.
                if (CharacterAim.IsPlaying(animName))
                {
                    CharacterAim[animName].time = 0;
                }
                CharacterCrossAnim(animName, 0.0f);

                CostumesAnimState state = CharacterStateFactory.GetCostumesAnimState(animName);
                stateController.ChangeState(state);

            });
        }

        /** 播放完成优先级比完成动作低 比待机动作高的动作 */
        public void PlayOnceOptionalAnimState(string animName)
        {
            PrepareAnim(animName, () =>
            {
                // OptionalAnim is the state ChangeCostumesAnimType leaves for idle when an idle
                // costume animation changes.
                if (CharacterAim.IsPlaying(animName))
                {
                    CharacterAim[animName].time = 0;
                }
                CharacterCrossAnim(animName, 0.0f);

                OptionalAnimState state = CharacterStateFactory.GetOptionalAnimState(animName);
                stateController.ChangeState(state);

            });
        }

        /** 播放循环动作 */
        public void PlayLoopAnim(string animName, float? holdTime = null)
        {
            PrepareAnim(animName, () =>
            {
                // The clip is not rewound, and holdTime, null included, is passed through to the
                // loop state unchanged.
                CharacterCrossAnim(animName, 0.0f);

                LoopAnimState state = CharacterStateFactory.GetLoopAnimState();
                state.HoldTime = holdTime;
                stateController.ChangeState(state);

            });
        }

        /** 播放魔法棒动作 */
        public void PlayMagicWandAnim(string animName, byte id)
        {
            PrepareAnim(animName, () =>
            {
                // The id is passed to the wand state together with the clip name.
                if (CharacterAim.IsPlaying(animName) == true)
                {
                    CharacterAim[animName].time = 0;
                }
                CharacterCrossAnim(animName, 0.0f);

                MagicWandState state = CharacterStateFactory.GetMagicWandState(animName, id);
                stateController.ChangeState(state);

            });
        }

        /** 检测是否可以播放交互动作 */
        public bool CanPetJiaoHu
        {
            get
            {
                // Reading this while riding shows a localised message box each time.
                if (IsRideVehicle)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("无法交互，请先取消骑乘状态"), null, null);
                    return false;
                }

                // The pet-interaction states themselves block starting another interaction.
                if (stateController != null)
                    if (stateController.CurrState.State == eCharState.WeishiPet || stateController.CurrState.State == eCharState.FumoPet)
                    {
                        return false;
                    }

                return true;
            }
        }

        /** 检测是否可以使用魔棒 */
        public bool CanMagicWand
        {
            get
            {
                // Same riding message side effect as CanPetJiaoHu, with its own text.
                if (IsRideVehicle)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("无法变身，请先取消骑乘状态"), null, null);
                    return false;
                }

                if (stateController != null && stateController.CurrState.State == eCharState.UseMagicWand)
                    return false;

                return true;
            }
        }

        /** 停止动作 直接切换到IDLE动作 不播过渡 */
        public void StopAnim()
        {
            // Stops every clip, plays daiji at once, and, if flying, lands, which also moves the
            // state machine to idle.
            CharacterAim.Stop();
            CharacterAim.Play("daiji");
            Land();
        }

        /** 检测动作是否存在 */
        public bool IsAnimPlay(string name)
        {
            // Reports whether the named clip is currently playing.
            return CharacterAim.IsPlaying(name);
        }

        #region 移动状态
        /** 检测是否可以行走 */
        public bool CanMove()
        {
            // A movable card blocks movement only for the receiver, since the asker drives it.
            if (IsPlayingAnimCard && PlayingCard.AnimType == eCardAnimType.Movable && !IsAnimCardAsker)
                return false;

            if (stateController != null) {
                // Landing and room-interaction states block movement.
                if ( stateController.CurrState.State == eCharState.FlightLanding || stateController.CurrState.State == eCharState.VehicleLanding ||
                    stateController.CurrState.State == eCharState.AskerCardAnimLanding || stateController.CurrState.State == eCharState.ReceiveCardAnimLanding ||
                    stateController.CurrState.State == eCharState.OnceInteraction || stateController.CurrState.State == eCharState.OnceInteraction2 ) {
                    return false;
                } 
            }

            // Sitting-related states block movement, and OnceAnim is one of them.
            if (IsInSitDownState || IsPlaySimpleMotion)
            {
                return false;
            }
            return true;

        }
        /** 停止移动 */
        public void StopMove()
        {
            // Each moving state stops in its own way: ground and water moves go idle, riding stops
            // the vehicle without changing state, flying hovers, and a card move goes to card idle
            // with the same card. Any other state is left untouched.
            if (stateController.CurrState.State == eCharState.Walk || stateController.CurrState.State == eCharState.Run || stateController.CurrState.State == eCharState.HotSpringMove || stateController.CurrState.State == eCharState.Swimming)
            {
                IdleState state = CharacterStateFactory.GetIdleState();
                stateController.ChangeState(state);
            }
            else if (stateController.CurrState.State == eCharState.RideMove)
            {
                if (CurrentVehicle != null)
                    CurrentVehicle.Stop();
            }
            else if (stateController.CurrState.State == eCharState.Fly)
            {
                HoverState state = CharacterStateFactory.GetHoverState();
                stateController.ChangeState(state);
            }
            else if (stateController.CurrState.State == eCharState.AskerCardAnimMove)
            {
                AskerCardAnimIdleState state = CharacterStateFactory.GetAskerCardAnimIdleState(((CharacterCardAnimState)stateController.CurrState).Card);
                stateController.ChangeState(state);
            }
        }
        /** 移动 */
        public bool MoveTo(Vector3 pos, bool isRun = false, Action finishMove = null)
        {
            // Returns false before loading, for passengers, and for card receivers. Otherwise the
            // move comes from riding, flying, the card, the hot spring, the sea, then walking or
            // running, and an active matching state is retargeted rather than replaced.
            if (!IsLoadComplete || IsPassenger)
                return false;

            if (IsPlayingAnimCard && !IsAnimCardAsker)
                return false;

            bool result = false;

            // Riding moves the vehicle; with no CurrentVehicle the call returns false.
            if (IsRideVehicle)
            {
                if (CurrentVehicle != null)
                {
                    CurrentVehicle.MoveTo(pos);
                    result = true;
                }
            }
            else
            {
                if (!IsFly)
                {
                    // A card that is not movable falls through with result still false.
                    if (IsPlayingAnimCard)
                    {
                        if (PlayingCard.AnimType == eCardAnimType.Movable && IsAnimCardAsker)
                        {
                            if (stateController.CurrState.State == eCharState.AskerCardAnimMove)
                            {
                                (this.stateController.CurrState as AskerCardAnimMoveState).ResetTargetPos(pos);
                            }
                            else
                            {
                                AskerCardAnimMoveState state = CharacterStateFactory.GetAskerCardAnimMoveState(PlayingCard, pos);
                                stateController.ChangeState(state);
                            }

                            // A partner player follows the asker's transform through its receive
                            // state, and a baby partner through its own method.
                            if (PlayingCardPartner != null)
                            {
                                if (PlayingCardPartner.stateController.CurrState.State != eCharState.ReceiveCardAnimMove)
                                {
                                    //因为大转局限问题只能这样做
                                    ReceiveCardAnimMoveState state2 = CharacterStateFactory.GetReceiveCardAnimMoveState(PlayingCard, transform);
                                    PlayingCardPartner.stateController.ChangeState(state2);
                                }
                            }
                            else if (PlayingCardBaby != null)
                            {
                                PlayingCardBaby.PlayCardAnimMoveState(PlayingCard, transform);
                            }

                            result = true;
                        }
                    }
                    else if (IsInHotSpring)
                    {
                        if (stateController.CurrState.State == eCharState.HotSpringMove)
                        {
                            (this.stateController.CurrState as HotSpringMoveState).ResetTargetPos(pos);
                        }
                        else
                        {
                            HotSpringMoveState state = CharacterStateFactory.GetHotSpringMoveState(pos);
                            stateController.ChangeState(state);
                        }

                        result = true;
                    }
                    else if (IsInSea)
                    {
                        if (stateController.CurrState.State == eCharState.Swimming)
                        {
                            (this.stateController.CurrState as SwimmingState).ResetTargetPos(pos);
                        }
                        else
                        {
                            SwimmingState state = CharacterStateFactory.GetSwimmingState(pos);
                            stateController.ChangeState(state);
                        }

                        result = true;
                    }
                    else
                    {
                        if (!isRun)
                        {
                            if (stateController.CurrState.State == eCharState.Walk)
                            {
                                (this.stateController.CurrState as WalkState).ResetTargetPos(pos, finishMove);
                            }
                            else
                            {
                                WalkState state = CharacterStateFactory.GetWalkState(pos, finishMove);
                                stateController.ChangeState(state);
                            }
                        }
                        else
                        {

                            if (stateController.CurrState.State == eCharState.Run)
                            {
                                (this.stateController.CurrState as RunState).ResetTargetPos(pos, finishMove);
                            }
                            else
                            {
                                RunState state = CharacterStateFactory.GetRunState(pos, finishMove);
                                stateController.ChangeState(state);
                            }
                        }

                        result = true;
                    }
                }
                else
                {
                    if (stateController.CurrState.State == eCharState.Fly)
                    {
                        (this.stateController.CurrState as FlyState).ResetTargetPos(pos, finishMove);
                    }
                    else
                    {
                        // The fly speed is read from the wing or S-level All config when the state
                        // is created.
                        FlyState state = CharacterStateFactory.GetFlyState(pos, FlySpeed, finishMove);
                        stateController.ChangeState(state);
                    }

                    result = true;
                }
            }

            return result;
        }
        #endregion

        #region 飞行

        public float FlySpeed
        {
            get
            {
                Item_t_equip itemTable;
                // Defaults to 2 when no wing or S-level All piece is configured, and a wing wins
                // over the All piece. Both are read from the logical outfit.
                float speed = 2f;

                if (mOriginCostumeDic.ContainsKey(ItemCloth_3rdType.Wing))
                {
                    itemTable = Config_t_equip.Singleton.GetConfig(mOriginCostumeDic[ItemCloth_3rdType.Wing]);

                    if (itemTable != null)
                        speed = itemTable.f_Speed;
                }
                else if (IsSLevelItem && mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.All))
                {
                    itemTable = Config_t_equip.Singleton.GetConfig(mOriginCostumeDic[ClientData.ItemCloth_3rdType.All]);

                    if (itemTable != null)
                        speed = itemTable.f_Speed;
                }

                return speed;
            }
        }

        /** 检测是否飞行 */
        public bool IsFly
        {
            get
            {
                // Counts Hover and Fly but not the landing states; needs the state machine.
                if (stateController.CurrState.State == eCharState.Hover || stateController.CurrState.State == eCharState.Fly)
                {
                    return true;
                }

                return false;
            }
        }

        /** 是否可以飞行 在翅膀ItemID有效时才可以 */
        public bool IsCanFly
        {
            get
            {
                // An S-level All piece always allows flight; otherwise the recorded wing needs its
                // move flag set.
                if (IsSLevelItem)
                    return true;
                else if (mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Wing))
                {
                    Item_t_equip itemTable = Config_t_equip.Singleton.GetConfig(mOriginCostumeDic[ClientData.ItemCloth_3rdType.Wing]);

                    if (itemTable != null && itemTable.f_CanAction == 1)
                    {
                        return true;
                    }
                }

                return false;
            }
        }


        /// <summary>
        /// 获取原始装备数据
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public Item_t_equip GetOriginCostumeTEquip(ClientData.ItemCloth_3rdType type)
        {
            // Reads the logical outfit, so it returns the row for an item that is still loading.
            if (mOriginCostumeDic.ContainsKey(type))
            {
                return Config_t_equip.Singleton.GetConfig(mOriginCostumeDic[type]);
            }

            return null;
        }

        /** 飞行 */
        public void Fly()
        {
            // Enters hover, not flight; a later MoveTo moves from hover into Fly.
            if (IsFly == false && IsCanFly)
            {
                HoverState state = CharacterStateFactory.GetHoverState();
                stateController.ChangeState(state);
            }
        }

        /** 降落 */
        public void Land()
        {
            // Acts only from Hover or Fly; any other state is left alone.
            if (IsFly == true)
            {
                IdleState state = CharacterStateFactory.GetIdleState();
                stateController.ChangeState(state);
            }
        }

        /** 是否在飞行状态 包含落下动作 */
        public bool IsInFlight { get; set; }

        /// <summary>
        /// 飞行状态
        /// </summary>
        /// <param name="isVehicle">isVehicle 为 true 是骑乘状态  为 false 是翅膀状态</param>
        /// <param name="isUseAnimCard">是否是获得动作卡飞行</param>
        public void Flighting(bool isVehicle, bool isUseAnimCard)
        {
            // Marks flight even when nothing else changes below, for example for a card flight.
            // Update then runs the collision pass for moving states.
            IsInFlight = true;

            // With a vehicle requested and present, the player mounts it and a running RideMove is
            // stopped. Otherwise the player takes off with wings, unless a card drives the flight.
            if (this.CurrentVehicle != null & isVehicle)
            {
                RideOnVehicle();

                if (stateController.CurrState.State == eCharState.RideMove)
                {
                    CurrentVehicle.Stop();
                }
            }
            else if (!isUseAnimCard)
            {
                Fly();
            }
        }

        public bool IsInLanding
        {
            get
            {
                if (stateController != null)
                {
                    // True for all four landing variants.
                    return (stateController.CurrState.State == eCharState.FlightLanding ||
                        stateController.CurrState.State == eCharState.VehicleLanding ||
                        stateController.CurrState.State == eCharState.AskerCardAnimLanding ||
                        stateController.CurrState.State == eCharState.ReceiveCardAnimLanding);
                }

                return false;
            }
        }

        /** 飞行着陆 */
        public void LandingOnGround(Vector3 landingPos, uint roleID)
        {
            // The double-flight card needs separate landing states for asker and receiver. Other
            // flights land with the vehicle or on foot and pass roleID to the state.
            if (IsPlayingAnimCard && PlayingCard.CardID == AnimationCard.DoubleFlightCardID)
            {
                //双人飞行动作卡着陆需要区分Asker还是Receive
                if (IsAnimCardAsker)
                {
                    AskerCardAnimLandingState state = CharacterStateFactory.GetAskerCardAnimLandingState(PlayingCard, landingPos, roleID);
                    stateController.ChangeState(state);
                }
                else
                {
                    ReceiveCardAnimLandingState state = CharacterStateFactory.GetReceiveCardAnimLandingState(PlayingCard, landingPos, roleID);
                    stateController.ChangeState(state);
                }
            }
            else
            {
                if (IsRideVehicle)
                {
                    VehicleLandingState state = CharacterStateFactory.GetVehicleLandingAnimState(CurrentVehicle, landingPos);
                    state.roleID = roleID;
                    stateController.ChangeState(state);
                }
                else
                {
                    FlightLandingState state = CharacterStateFactory.GetFlightLandingAnimState(landingPos);
                    state.roleID = roleID;
                    stateController.ChangeState(state);
                }
            }

        }

        /** 检测是否可以飞行 */
        public bool IsCanFlighting(out uint itemID)
        {
            // Wings qualify only while not riding. A vehicle qualifies only when CurrentVehicle
            // exists and its recorded item is a flight item. itemID stays 0 when the result is
            // false.
            itemID = 0;
            if ((mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Wing)) && Config_t_activateflying.Singleton.IsFlightItem(mOriginCostumeDic[ClientData.ItemCloth_3rdType.Wing]) && !IsRideVehicle)
            {
                itemID = mOriginCostumeDic[ClientData.ItemCloth_3rdType.Wing];
                return true;
            }

            if (CurrentVehicle != null && mOriginCostumeDic.ContainsKey(ClientData.ItemCloth_3rdType.Vehicle) && Config_t_activateflying.Singleton.IsFlightItem(mOriginCostumeDic[ClientData.ItemCloth_3rdType.Vehicle]))
            {
                itemID = mOriginCostumeDic[ClientData.ItemCloth_3rdType.Vehicle];
                return true;
            }

            return false;
        }

        #endregion

        #region 骑乘动作

        /** 骑乘 */
        public PlayerVehicle CurrentVehicle { get; private set; }
        /** 替换动作预览 */
        public bool IsMotionPreview { get; private set; }
        /** 检测是否骑乘状态 */
        public bool IsRideVehicle
        {
            get
            {
                // Motion preview hides riding, so movement and card checks treat the player as on
                // foot during it. Passenger states count as riding.
                if (IsMotionPreview == true)
                {
                    return false;
                }

                if (stateController == null)
                {
                    return false;
                }

                return (stateController.CurrState.State == eCharState.RideIdle ||
                        stateController.CurrState.State == eCharState.RideMove ||
                        stateController.CurrState.State == eCharState.PassengerIdle ||
                        stateController.CurrState.State == eCharState.PassengerMove);
            }
        }
        /** 是否有玩家乘骑 */
        public bool HasPassenger
        {
            get
            {
                // True only when the current vehicle reports a passenger.
                if (CurrentVehicle != null && CurrentVehicle.HasPassenger)
                {
                    return true;
                }

                return false;
            }
        }

        /** 正在被乘骑玩家 */
        public bool IsPassenger
        {
            get
            {
                // Needs the state machine; MoveTo uses this to refuse movement.
                if (stateController.CurrState.State == eCharState.PassengerIdle ||
                    stateController.CurrState.State == eCharState.PassengerMove)
                {
                    return true;
                }

                return false;
            }
        }

        /** 坐上坐骑 */
        public void RideOnVehicle()
        {
            // Puts the vehicle on and applies the others-visibility flag to its renderers.
            if (CurrentVehicle != null)
            {
                CurrentVehicle.PutOn(this);
                SetVehicleActive(isShowPlayerOthers);
            }
        }

        /** 下坐骑 */
        public void RideDownVehicle()
        {
            // CurrentVehicle stays set, so RideOnVehicle can mount it again.
            if (CurrentVehicle != null)
            {
                CurrentVehicle.PutOff();
            }
        }

        /** 宠物发起者 */
        public PlayerVehicle AskerVehicle { get; private set; }
        /** 坐上乘骑坐骑 */
        public void PassengerOnVehicle(PlayerVehicle vehicle)
        {
            // Leaves the player's own vehicle and any earlier ride before boarding, then copies
            // the owner's local position and rotation.
            RideDownVehicle();
            PassengerDownVehicle();
            AskerVehicle = vehicle;
            AskerVehicle.PassengerOn(this);
            this.transform.localPosition = AskerVehicle.OwnerPlayer.transform.localPosition;
            this.transform.localRotation = AskerVehicle.OwnerPlayer.transform.localRotation;
        }

        /** 乘骑下坐骑 */
        public void PassengerDownVehicle()
        {
            if (AskerVehicle != null)
            {
                AskerVehicle.PassengerDown();
                AskerVehicle = null;
            }
        }

        #endregion

        #region 动作卡

        /** 正在播放的动作卡 */
        public AnimationCard PlayingCard;
        /** 动作搭档 */
        public Player PlayingCardPartner;
        /** 动作宝宝搭档 */
        public Baby.Baby PlayingCardBaby;

        /** 检测是否在播放动作卡 */
        public bool IsPlayingAnimCard { get { return PlayingCard != null; } }
        /** 检测是否有动作卡搭档 */
        public bool HasCardPartner { get { return PlayingCardPartner != null; } }
        /** 检测是否是动作发起者 */
        public bool IsAnimCardAsker
        {
            get
            {
                // Derived from the current state, so a partner in a receive state reads false.
                if (stateController.CurrState.State == eCharState.AskerCardAnimBegin ||
                    stateController.CurrState.State == eCharState.AskerCardAnimEnd ||
                    stateController.CurrState.State == eCharState.AskerCardAnimIdle ||
                    stateController.CurrState.State == eCharState.AskerCardAnimMove ||
                    stateController.CurrState.State == eCharState.AskerCardAnimLanding)
                {
                    return true;
                }

                return false;
            }
        }

        /** 播放动作卡 有回调*/
        public void PlayCardAnimationHasBack(AnimationCard card, Player partner, System.Action back)
        {
            // Handles only Action, HotSpring and LoversAnim cards; other types are ignored. After
            // the card animations load, both players record the card and each other, clips are
            // added with the asker flag true for this player and false for the partner, and this
            // player moves onto the partner's position.
            if (card.CardType == eAnimationCardType.Action || card.CardType == eAnimationCardType.HotSpring || card.CardType == eAnimationCardType.LoversAnim)
            {
                card.LoadAnimation(() =>
                {
                    PlayingCard = card;
                    PlayingCardPartner = partner;

                    card.AddClips(this, true);

                    AskerCardAnimBeginState state = CharacterStateFactory.GetAskerCardAnimBeginState(card);
                    // The callback goes to the asker's begin state.
                    state.back = back;
                    stateController.ChangeState(state);

                    if (partner != null)
                    {
                        // Lovers cards reset both scales to 1, overriding any per-player scale.
                        if (card.CardType == eAnimationCardType.LoversAnim)
                        {
                            this.transform.localScale = Vector3.one;
                            partner.transform.localScale = Vector3.one;
                        }

                        partner.PlayingCard = card;
                        partner.PlayingCardPartner = this;
                        card.AddClips(partner, false);

                        this.transform.SetPositionAndRotation(partner.transform.position, partner.transform.rotation);

                        ReceiveCardAnimBeginState state2 = CharacterStateFactory.GetReceiveCardAnimBeginState(card);
                        partner.stateController.ChangeState(state2);
                    }
                });
            }
        }

        /// <summary>
        /// 播放动作卡
        /// </summary>
        /// <param name="card">animationCard</param>
        /// <param name="partner">搭档</param>
        public void PlayCardAnimation(AnimationCard card, Player partner = null)
        {
            if (card.CardType == eAnimationCardType.Action || card.CardType == eAnimationCardType.HotSpring || card.CardType == eAnimationCardType.LoversAnim)
            {
                // Same flow as PlayCardAnimationHasBack, but with no callback.
                card.LoadAnimation(() =>
                {
                    PlayingCard = card;
                    PlayingCardPartner = partner;

                    card.AddClips(this, true);

                    AskerCardAnimBeginState state = CharacterStateFactory.GetAskerCardAnimBeginState(card);
                    stateController.ChangeState(state);

                    if (partner != null)
                    {
                        if (card.CardType == eAnimationCardType.LoversAnim)
                        {
                            this.transform.localScale = Vector3.one;
                            partner.transform.localScale = Vector3.one;
                        }

                        partner.PlayingCard = card;
                        partner.PlayingCardPartner = this;
                        card.AddClips(partner, false);

                        this.transform.SetPositionAndRotation(partner.transform.position, partner.transform.rotation);

                        ReceiveCardAnimBeginState state2 = CharacterStateFactory.GetReceiveCardAnimBeginState(card);
                        partner.stateController.ChangeState(state2);
                    }
                });
            }
        }

        /** 播放情侣动作卡 */
        public void PlayCoupleCardAnim(AnimationCard card, Player partner, System.Action callback)
        {
            // Couple and LoversAnim cards. Once cards enter once states, with the callback only on
            // the asker, and Stay cards enter idle states. Unlike action cards, the partner is
            // moved onto the asker here.
            if (card.CardType == eAnimationCardType.Couple || card.CardType == eAnimationCardType.LoversAnim)
            {
                card.LoadAnimation(() =>
                {
                    PlayingCard = card;
                    PlayingCardPartner = partner;

                    card.AddClips(this, true);


                    if (card.AnimType == eCardAnimType.Once)
                    {
                        AskerCoupleAnimOnceState state = CharacterStateFactory.GetAskCoupleAnimOnceState(card, callback);
                        stateController.ChangeState(state);
                    }
                    else if (card.AnimType == eCardAnimType.Stay)
                    {
                        AskerCoupleAnimIdleState state = CharacterStateFactory.GetAskCoupleAnimIdleState(card);
                        stateController.ChangeState(state);
                    }

                    if (partner != null)
                    {
                        partner.PlayingCard = card;
                        partner.PlayingCardPartner = this;
                        card.AddClips(partner, false);
                        //以主动发送方坐标为准调整另一方位置
                        partner.transform.SetPositionAndRotation(this.transform.position, this.transform.rotation);

                        if (card.AnimType == eCardAnimType.Once)
                        {
                            ReceiveCoupleAnimOnceState state2 = CharacterStateFactory.GetReceiveCoupleAnimOnceState(card);
                            partner.stateController.ChangeState(state2);
                        }
                        else if (card.AnimType == eCardAnimType.Stay)
                        {
                            ReceiveCoupleAnimIdleState state2 = CharacterStateFactory.GetReceiveCoupleAnimIdleState(card);
                            partner.stateController.ChangeState(state2);
                        }
                    }

                });
            }
        }

        /// <summary>
        /// 播放动作卡 搭档可以是恋人 情侣 表敬意  随从  贵族应援 挫败等动作
        ///  篝火技能//主动搭讪//一代动作卡
        /// </summary>
        /// <param name="card">animationCard</param>
        /// <param name="partner">搭档</param>
        public void PlayDoubleCardAnim(AnimationCard card, Player partner, System.Action callback = null)
        {
            // Also accepts Action and HotSpring cards and otherwise behaves like
            // PlayCoupleCardAnim, including the callback on Once cards.
            if (card.CardType == eAnimationCardType.Action || card.CardType == eAnimationCardType.HotSpring || card.CardType == eAnimationCardType.LoversAnim || card.CardType == eAnimationCardType.Couple)
            {
                card.LoadAnimation(() =>
                {
                    PlayingCard = card;

                    PlayingCardPartner = partner;

                    card.AddClips(this, true);


                    if (card.AnimType == eCardAnimType.Once)
                    {
                        AskerCoupleAnimOnceState state = CharacterStateFactory.GetAskCoupleAnimOnceState(card, callback);
                        stateController.ChangeState(state);
                    }
                    else if (card.AnimType == eCardAnimType.Stay)
                    {
                        AskerCoupleAnimIdleState state = CharacterStateFactory.GetAskCoupleAnimIdleState(card);
                        stateController.ChangeState(state);
                    }

                    if (partner != null)
                    {
                        partner.PlayingCard = card;
                        partner.PlayingCardPartner = this;
                        card.AddClips(partner, false);
                        //以主动发送方坐标为准调整另一方位置
                        partner.transform.SetPositionAndRotation(this.transform.position, this.transform.rotation);

                        if (card.AnimType == eCardAnimType.Once)
                        {
                            ReceiveCoupleAnimOnceState state2 = CharacterStateFactory.GetReceiveCoupleAnimOnceState(card);
                            partner.stateController.ChangeState(state2);
                        }
                        else if (card.AnimType == eCardAnimType.Stay)
                        {
                            ReceiveCoupleAnimIdleState state2 = CharacterStateFactory.GetReceiveCoupleAnimIdleState(card);
                            partner.stateController.ChangeState(state2);
                        }
                    }

                });
            }
        }

        /// <summary>
        /// 播放动作卡
        /// </summary>
        /// <param name="card">animationCard</param>
        /// <param name="baby">宝宝</param>
        public void PlayBabyCardAnimation(AnimationCard card, Baby.Baby baby)
        {
            // Baby and Child cards start at once without loading animations and set no player
            // partner.
            if (card.CardType == eAnimationCardType.Baby || card.CardType == eAnimationCardType.Child)
            {
                PlayingCard = card;
                PlayingCardBaby = baby;

                card.AddClips(this, true);

                AskerCardAnimBeginState state = CharacterStateFactory.GetAskerCardAnimBeginState(card);
                stateController.ChangeState(state);
            }
        }

        /** 停止动作卡 */
        public void StopCardAnimation()
        {
            // Once cards go straight to idle; others enter the asker or receiver end state.
            // PlayingCard is not cleared here.
            if (IsPlayingAnimCard)
            {
                if (PlayingCard.AnimType == eCardAnimType.Once)
                {
                    IdleState state = CharacterStateFactory.GetIdleState();
                    stateController.ChangeState(state);
                }
                else if (IsAnimCardAsker)
                {
                    AskerCardAnimEndState state = CharacterStateFactory.GetAskerCardAnimEndState(PlayingCard);
                    stateController.ChangeState(state);
                }
                else
                {
                    ReceiveCardAnimEndState state = CharacterStateFactory.GetReceiveCardAnimEndState(PlayingCard);
                    stateController.ChangeState(state);
                }
            }
        }

        /** 动作卡道具 */
        private GameObject cardItemObj;
        public GameObject CardItemObj
        {
            get { return cardItemObj; }
        }

        /** 加载动作卡道具 名称中@后为挂载骨骼 */
        public void LoadCardAnimationItem(Object prefab, string name)
        {
            // Replaces any earlier prop. The text after the last @ names the bone to attach to, so
            // prop@Bip001 R Hand attaches to that hand bone; an unknown bone falls back to the
            // model root.
            DestroyCardAnimationItem();
            if (prefab != null)
            {
                cardItemObj = GameObject.Instantiate(prefab) as GameObject;
                Transform parent = transform;
                if (name.Contains("@"))
                {
                    string[] names = name.Split('@');
                    if (names.Length > 1)
                    {
                        Transform bone = GetBone(names[names.Length - 1]);
                        if (bone != null)
                        {
                            parent = bone;
                        }
                    }
                }

                cardItemObj.transform.parent = parent;
                cardItemObj.transform.localPosition = Vector3.zero;
                cardItemObj.transform.localRotation = Quaternion.identity;
                cardItemObj.transform.localScale = Vector3.one;
                cardItemObj.SetActive(true);

                if (cardItemObj.GetComponent<Animation>() != null)
                {
                    // AlwaysAnimate keeps the prop's animation running even when it is off-screen.
                    cardItemObj.GetComponent<Animation>().cullingType = AnimationCullingType.AlwaysAnimate;
                }

                CommonFunc.SetLayer(cardItemObj, gameObject.layer);
            }
        }

        /** 销毁动作卡道具 */
        public void DestroyCardAnimationItem()
        {
            // Object.Destroy takes effect at the end of the frame, and the field is not cleared
            // here.
            if (cardItemObj != null)
            {
                Object.Destroy(cardItemObj);
            }
        }

        #region 视图变换

        /** 设置视图效果 乘骑宝宝 */
        public void UsingBabyView(bool isUsing)
        {
            // On: stops in place by moving to the current position, hides every direct child, and
            // sets the capsule to height 0.8 with its centre at 0.4. Off: shows the children and
            // restores height 1.64 with the centre at 0.8.
            if (isUsing)
            {
                MoveTo(transform.position);
                foreach (Transform child in transform)
                {
                    child.gameObject.SetActive(false);
                }

                CapsuleCollider colllier = gameObject.GetComponent<CapsuleCollider>();
                if (colllier != null)
                {
                    colllier.height = 0.8f;
                    colllier.center = new Vector3(0, (colllier.height * 0.5f), 0);
                }
            }
            else
            {
                foreach (Transform child in transform)
                {
                    child.gameObject.SetActive(true);
                }
                CapsuleCollider colllier = gameObject.GetComponent<CapsuleCollider>();
                if (colllier != null)
                {
                    colllier.center = new Vector3(0, 0.8f, 0);
                    colllier.height = 1.64f;
                }

            }
        }
        #endregion
        #endregion

        #region 坐下动作相关
        public bool IsSitDownIng
        {
            get { return isSitDownIng; }
            set { isSitDownIng = value; }
        }
        public bool IsInSitDownState
        {
            get
            {
                // Needs the state machine. Rotate, which BeginSitDown enters first, counts as
                // sitting.
                return (stateController.CurrState.State == eCharState.Rotate ||
                    stateController.CurrState.State == eCharState.BeginSitDown ||
                    stateController.CurrState.State == eCharState.EndSitDown ||
                    stateController.CurrState.State == eCharState.SitDownWheel ||
                    stateController.CurrState.State == eCharState.OnceAnim);
            }
        }

        public bool IsPlaySimpleMotion
        {
            get
            {
                return isPlaySimpleMotion;
            }
            set
            {
                isPlaySimpleMotion = value;
            }
        }
        public void BeginSitDown(Transform chairTrans, Item_t_scene_interaction config)
        {
            // Starts the sitting sequence with a Rotate state built from the chair and the
            // interaction config.
            RotateState state = CharacterStateFactory.GetRotateState(chairTrans, config);
            stateController.ChangeState(state);
        }
        public void KeepSitDown(Transform chairTrans, Item_t_scene_interaction config)
        {
            SitDownState state = CharacterStateFactory.GetSitDownState(config, chairTrans);
            stateController.ChangeState(state);
        }
        public void EndSitDown(Transform chairTrans, bool isFly, Item_t_scene_interaction config)
        {
            EndSitDownState state = CharacterStateFactory.GetEndSitDownState(chairTrans, isFly, config);
            stateController.ChangeState(state);
        }

        public void PlayRoomInterection(bool isSelf, Transform chairTrans, GameObject endEffect, Item_t_scene_interaction config)
        {
            RoomOnceInteraction state = CharacterStateFactory.GetOnceInteractionState(isSelf, chairTrans, endEffect, config);
            stateController.ChangeState(state);
        }
        #endregion

        bool isSitDownIng = false;
        bool isPlaySimpleMotion = false;

        #region 精灵

        /** 当前携带的精灵 */
        public CharacterSpirit CurrSpirit;
        /** 是否精灵变身 */
        private bool isSpiritAvatar;
        /** 精灵幻化模型 */
        private ModelAssetItem illusionAsset;
        /// <summary>
        /// Illusion model instance, hung under FootTrans.
        /// </summary>
        private GameObject illusionObj;

        /** 精灵切换为跟随状态 */
        public void ChangeSpiritStateFollow()
        {
            if (CurrSpirit != null)
            {
                CurrSpirit.FollowCharacter();
            }
        }

        /** 是否精灵变身中 */
        public bool IsSpiritAvatar
        {
            // Requires a spirit; the flag alone does not count.
            get { return CurrSpirit != null && isSpiritAvatar; }
        }

        /** 开始精灵变身 */
        public void SpiritBeginAvatar()
        {
            // Stops movement, hides every direct child of the model, then hands over to the
            // spirit. Ignored without a spirit or when already transformed.
            if (CurrSpirit != null && !isSpiritAvatar)
            {
                MoveTo(transform.position);
                isSpiritAvatar = true;
                foreach (Transform child in transform)
                {
                    child.gameObject.SetActive(false);
                }
                CurrSpirit.BeginAvatar();
            }
        }

        /** 界面中开始精灵变身 */
        public void SpiritBeginAvatarByUI()
        {
            // Same as SpiritBeginAvatar, but without stopping movement.
            if (CurrSpirit != null && !isSpiritAvatar)
            {
                isSpiritAvatar = true;
                foreach (Transform child in transform)
                {
                    child.gameObject.SetActive(false);
                }
                CurrSpirit.BeginAvatarByUI();
            }
        }

        /** 结束精灵变身 */
        public void SpiritEndAvatar()
        {
            // The spirit ends its avatar before the children are shown again.
            if (CurrSpirit != null && isSpiritAvatar)
            {
                isSpiritAvatar = false;
                CurrSpirit.EndAvatar();
                foreach (Transform child in transform)
                {
                    child.gameObject.SetActive(true);
                }
            }
        }

        /** 界面中结束精灵变身 */
        public void SpiritEndAvatarByUI()
        {
            // Calls ResetPosition on the spirit instead of EndAvatar.
            if (CurrSpirit != null && isSpiritAvatar)
            {
                isSpiritAvatar = false;
                CurrSpirit.ResetPosition();
                foreach (Transform child in transform)
                {
                    child.gameObject.SetActive(true);
                }
            }
        }

        /** 携带精灵 */
        public void SpiritTakeOut(CharacterSpirit spirit)
        {
            // Any existing spirit is destroyed first. While the player is hidden, the new spirit
            // follows the others-visibility flag.
            if (CurrSpirit != null)
            {
                SpiritRest();
            }

            CurrSpirit = spirit;
            CurrSpirit.SpiritTakeOut(this);

            if (!isShowPlayer)
            {
                SetSpiritActive(isShowPlayerOthers);
            }
        }

        /** 精灵休息 */
        public void SpiritRest()
        {
            if (CurrSpirit != null)
            {
                // Destroys the spirit and clears the reference.
                CurrSpirit.Destroy();
                CurrSpirit = null;
            }
        }

        /** 开始精灵幻化 */
        public void SpiritBeginIllusion()
        {
            // Replaces any earlier illusion. The model name is the spirit's resource name with
            // every spirit replaced by fantasy, so spirit_01 gives fantasy_01.
            if (CurrSpirit != null)
            {
                DestroySpiritIllusionAsset();
                string illusionName = CurrSpirit.ConfigData.f_SpiritResources.Replace("spirit", "fantasy");
                illusionAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, illusionName);
                illusionAsset.Load(() =>
                {
                    illusionObj = GameObject.Instantiate(illusionAsset.Prefab) as GameObject;
                    // Hung on FootTrans, the same node the shadow uses.
                    illusionObj.transform.parent = FootTrans;
                    illusionObj.transform.localPosition = Vector3.zero;
                    illusionObj.transform.localRotation = Quaternion.identity;
                    illusionObj.transform.localScale = Vector3.one;
                    illusionObj.SetActive(true);
                });
            }
        }

        /** 结束精灵幻化 */
        public void SpiritEndIllusion()
        {
            DestroySpiritIllusionAsset();
        }

        /// <summary>
        /// DestroyImmediate removes the old illusion at once, so a new one can be created in the
        /// same frame.
        /// </summary>
        private void DestroySpiritIllusionAsset()
        {
            if (illusionObj != null)
            {
                Object.DestroyImmediate(illusionObj);
                illusionObj = null;
            }

            if (illusionAsset != null)
            {
                illusionAsset.Destroy();
                illusionAsset = null;
            }
        }

        /** 播放偶像王座动作 */
        public void PlayIdolThroneAnim(uint order)
        {
            // Unknown orders yield null and leave the state unchanged.
            IdolThroneAnimState state = CharacterStateFactory.GetIdolThroneState(order);
            if (state != null)
            {
                stateController.ChangeState(state);
            }
        }
        #endregion

        #region 海洋

        /** 是否在海里 */
        public bool IsInSea { get; private set; }
        /** 是否使用人鱼形态 */
        public bool isUseRenYu { get; private set; }

        /** 进入海洋 */
        public void EnterSea(bool iRenYu)
        {
            // Entering and leaving the sea both set the flags and then force idle.
            IsInSea = true;
            isUseRenYu = iRenYu;
            IdleState state = CharacterStateFactory.GetIdleState();
            stateController.ChangeState(state);
        }

        /** 离开海洋 */
        public void ExitSea()
        {
            IsInSea = false;
            isUseRenYu = false;
            IdleState state = CharacterStateFactory.GetIdleState();
            stateController.ChangeState(state);
        }

        /** 切换到待机状态 */
        public void ChangeIdleState()
        {
            IdleState state = CharacterStateFactory.GetIdleState();
            stateController.ChangeState(state);
        }
        #endregion

        #region 钓鱼
        /** 钓鱼 */
        /** 鱼竿动画 */
        public Animation FishingRodAnim;
        public void FishingIdle(string animName)
        {
            // animName is also written onto the state after the factory has received it.
            FishingIdleAnimState state = CharacterStateFactory.GetFishingIdle(animName);
            state.animName = animName;
            stateController.ChangeState(state);
        }

        public void FishingSwing(string animName)
        {
            // Uses FishingRodAnim, which LoadFishingRod fills.
            FishingSwingAnimState state = CharacterStateFactory.GetFishingSwing(animName);
            state.m_FishingRodAnim = FishingRodAnim;
            stateController.ChangeState(state);
        }

        public void FishingComplete(string animName, bool isSuc)
        {
            FishingCompleteAnimState state = CharacterStateFactory.GetFishingComplete(animName);
            state.isSuc = isSuc;
            state.m_animName = animName;
            state.m_FishingRodAnim = FishingRodAnim;
            stateController.ChangeState(state);
        }

        /// <summary>
        /// Rod asset, loaded once and kept until DestroyFishRod.
        /// </summary>
        ModelAssetItem mFishingRodAsset;

        GameObject m_FishingRod;

        /// <summary>
        /// 加载鱼竿
        /// </summary>
        /// <param name="name">预制体名字</param>
        /// <param name="player">玩家</param>
        /// <param name="FinshingPos">渔场位置点</param>
        /// <returns></returns>
        public IEnumerator LoadFishingRod(string name, Player player, GameObject FinshingPos)
        {
            // Loads the rod only once. When it loads, the rod is parented to player, the player is
            // moved to the fishing point and turned to its forward direction, and the rod's
            // Animation is cached. The coroutine waits for the asset before swinging.
            if (mFishingRodAsset == null)
            {
                mFishingRodAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, name);
                mFishingRodAsset.Load(() =>
                {
                    m_FishingRod = GameObject.Instantiate(mFishingRodAsset.Prefab) as GameObject;
                    m_FishingRod.transform.parent = player.transform;
                    player.transform.position = FinshingPos.transform.position;
                    player.transform.forward = FinshingPos.transform.forward;
                    m_FishingRod.transform.localPosition = Vector3.zero;
                    m_FishingRod.transform.localEulerAngles = Vector3.zero;
                    m_FishingRod.transform.localScale = Vector3.one;
                    m_FishingRod.SetActive(true);
                    FishingRodAnim = m_FishingRod.GetComponent<Animation>();
                });

                while (!mFishingRodAsset.IsLoadComplete)
                {
                    yield return null;
                }
            }
            // A repeated call reuses the existing rod and swings immediately.
            FishingSwing("diaoyu_shuaigan");
        }

        public void DestroyFishRod()
        {
            // Releasing the asset lets a later LoadFishingRod load it again.
            if (mFishingRodAsset != null)
            {
                mFishingRodAsset.Destroy();
                mFishingRodAsset = null;
            }
            if (m_FishingRod != null)
            {
                GameObject.Destroy(m_FishingRod);
            }
        }

        /** 检测是否正在钓鱼 */
        public bool IsFishing
        {
            get
            {
                // Needs the state machine.
                if (stateController.CurrState.State == eCharState.FishingSwing ||
                    stateController.CurrState.State == eCharState.FishingIdle ||
                     stateController.CurrState.State == eCharState.FishingComplete)
                {
                    return true;
                }

                return false;
            }

        }
        #endregion
        #region 种菜

        /// <summary>
        /// Prop assets and instances for the planting actions. Each is loaded on first use, reused
        /// afterwards, and released by DestroyPlantModeAsset.
        /// </summary>
        ModelAssetItem ChanziAsset;
        GameObject m_Obj_ChanZi;

        ModelAssetItem ShuiHuAsset;
        GameObject m_Obj_ShuiHu;

        Common.ModelAssetItem bozhongAsset;
        GameObject m_Eff_BoZhong;

        Common.ModelAssetItem shifeiAsset;
        GameObject m_Eff_ShiFei;
        /// <summary>
        /// 加载种菜模型
        /// </summary>
        /// <param name="modeName">种菜动作</param>
        /// <param name="player">玩家</param>
        /// <param name="onEnd">动作结束回调</param>
        /// <returns></returns>
        public IEnumerator LoadPlantActionMode(eCourtyardPlantAction modeName, Player player, Action onEnd)
        {
            // Stored for DoCourtyardPlantAnim, which hands it to the state.
            onPlantAnimEnd = onEnd;
            // The chanchu and jiaoshui props have _nan and _nv variants chosen by sex; bozhong and
            // shifei use a single asset.
            bool male = (player.PlayerSex == Sex_Type.Boy);
            switch (modeName)
            {
                case eCourtyardPlantAction.jiayuan_chanchu:
                    if (ChanziAsset == null)
                    {
                        ChanziAsset = new Common.ModelAssetItem(Common.ModelAssetHelp.SubFolder_ModelOther, male ? "jiayuan_chanchu_nan" : "jiayuan_chanchu_nv");
                        ChanziAsset.Load(() =>
                        {
                            // Parented to the player root at zero offset.
                            m_Obj_ChanZi = GameObject.Instantiate(ChanziAsset.Prefab, player.transform) as GameObject;
                            m_Obj_ChanZi.transform.localPosition = Vector3.zero;
                            m_Obj_ChanZi.transform.localEulerAngles = Vector3.zero;
                            m_Obj_ChanZi.transform.localScale = Vector3.one;
                            return;
                        });
                        while (!ChanziAsset.IsLoadComplete)
                        {
                            yield return null;
                        }
                    }
                    // A reused instance is shown again and its Animation replayed on every call.
                    m_Obj_ChanZi.SetActive(true);
                    m_Obj_ChanZi.GetComponent<Animation>().Play();
                    DoCourtyardPlantAnim(modeName);
                    break;
                case eCourtyardPlantAction.jiayuan_jiaoshui:
                    if (ShuiHuAsset == null)
                    {
                        ShuiHuAsset = new Common.ModelAssetItem(Common.ModelAssetHelp.SubFolder_ModelOther, male ? "jiayuan_jiaoshui_nan" : "jiayuan_jiaoshui_nv");
                        ShuiHuAsset.Load(() =>
                        {
                            m_Obj_ShuiHu = GameObject.Instantiate(ShuiHuAsset.Prefab, player.transform) as GameObject;
                            m_Obj_ShuiHu.transform.localPosition = Vector3.zero;
                            m_Obj_ShuiHu.transform.localEulerAngles = Vector3.zero;
                            m_Obj_ShuiHu.transform.localScale = Vector3.one;
                            return;
                        });
                        while (!ShuiHuAsset.IsLoadComplete)
                        {
                            yield return null;
                        }
                    }
                    m_Obj_ShuiHu.SetActive(true);
                    m_Obj_ShuiHu.GetComponent<Animation>().Play();
                    DoCourtyardPlantAnim(modeName);
                    break;
                case eCourtyardPlantAction.jiayuan_bozhong:
                    if (bozhongAsset == null)
                    {
                        bozhongAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, "jiayuan_bozhong_001");
                        bozhongAsset.Load(() =>
                        {
                            // The bozhong effect attaches to the Bip001 R Hand bone.
                            m_Eff_BoZhong = GameObject.Instantiate(bozhongAsset.Prefab, player.GetBone("Bip001 R Hand")) as GameObject;
                            m_Eff_BoZhong.transform.localPosition = Vector3.zero;
                            m_Eff_BoZhong.transform.localEulerAngles = Vector3.zero;
                            m_Eff_BoZhong.transform.localScale = Vector3.one;
                            return;
                        });
                        while (!bozhongAsset.IsLoadComplete)
                        {
                            yield return null;
                        }
                    }
                    // Deactivating and then reactivating triggers the effect's activation again on
                    // every use.
                    m_Eff_BoZhong.SetActive(false);
                    m_Eff_BoZhong.SetActive(true);
                    DoCourtyardPlantAnim(modeName);
                    break;
                case eCourtyardPlantAction.jiayuan_shouhuo:
                    // shouhuo needs no prop.
                    DoCourtyardPlantAnim(modeName);
                    break;
                case eCourtyardPlantAction.jiayuan_shifei:
                    if (shifeiAsset == null)
                    {
                        shifeiAsset = new Common.ModelAssetItem(Common.ModelAssetHelp.SubFolder_ModelOther, "jiayuan_shifei_001");
                        shifeiAsset.Load(() =>
                        {
                            m_Eff_ShiFei = GameObject.Instantiate(shifeiAsset.Prefab, player.GetBone("Bip001 R Hand")) as GameObject;
                            m_Eff_ShiFei.transform.localPosition = Vector3.zero;
                            m_Eff_ShiFei.transform.localEulerAngles = Vector3.zero;
                            m_Eff_ShiFei.transform.localScale = Vector3.one;
                            return;
                        });
                        while (!shifeiAsset.IsLoadComplete)
                        {
                            yield return null;
                        }
                    }
                    m_Eff_ShiFei.SetActive(false);
                    m_Eff_ShiFei.SetActive(true);
                    DoCourtyardPlantAnim(modeName);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 种菜动画播放
        /// </summary>
        /// <param name="actionName">动作种类</param>
        private void DoCourtyardPlantAnim(eCourtyardPlantAction actionName)
        {
            switch (actionName)
            {
                // Each action has its own state, and the enum name doubles as the animation name,
                // for example jiayuan_chanchu.
                case eCourtyardPlantAction.jiayuan_chanchu:
                    PlantChanChuState stateChanChu = CharacterStateFactory.GetPlantChanChuState(actionName.ToString());
                    stateChanChu.animName = actionName.ToString();
                    stateChanChu.onAnimEnd = onPlantAnimEnd;
                    stateController.ChangeState(stateChanChu);
                    break;
                case eCourtyardPlantAction.jiayuan_jiaoshui:
                    PlantJiaoShuiState stateJiaoShui = CharacterStateFactory.GetPlantJiaoShuiState(actionName.ToString());
                    stateJiaoShui.animName = actionName.ToString();
                    stateJiaoShui.onAnimEnd = onPlantAnimEnd;
                    stateController.ChangeState(stateJiaoShui);
                    break;
                case eCourtyardPlantAction.jiayuan_bozhong:
                    PlantBoZhongState stateBoZhong = CharacterStateFactory.GetPlantBoZhongState(actionName.ToString());
                    stateBoZhong.animName = actionName.ToString();
                    stateBoZhong.onAnimEnd = onPlantAnimEnd;
                    stateController.ChangeState(stateBoZhong);
                    break;
                case eCourtyardPlantAction.jiayuan_shouhuo:
                    PlantShouHuoState stateShouHuo = CharacterStateFactory.GetPlantShouHuoState(actionName.ToString());
                    stateShouHuo.animName = actionName.ToString();
                    stateShouHuo.onAnimEnd = onPlantAnimEnd;
                    stateController.ChangeState(stateShouHuo);
                    break;
                case eCourtyardPlantAction.jiayuan_shifei:
                    PlantShiFeiState stateShiFei = CharacterStateFactory.GetPlantShiFeiState(actionName.ToString());
                    stateShiFei.animName = actionName.ToString();
                    stateShiFei.onAnimEnd = onPlantAnimEnd;
                    stateController.ChangeState(stateShiFei);
                    break;
            }
        }

        /// <summary>
        /// Callback from the most recent LoadPlantActionMode call, shared by every plant state
        /// started after it.
        /// </summary>
        Action onPlantAnimEnd;

        /// <summary>
        /// 设置制作动作时需要加载的模型是否显示　自己使用不关心别人是否显示
        /// </summary>
        /// <param name="action"></param>
        /// <param name="isShow"></param>
        public void SetPlantActionObjAssetShow(eCourtyardPlantAction action, bool isShow = true)
        {
            switch (action)
            {
                // The matching prop must already have been loaded.
                case eCourtyardPlantAction.jiayuan_bozhong:
                    m_Eff_BoZhong.SetActive(isShow);
                    break;
                case eCourtyardPlantAction.jiayuan_chanchu:
                    m_Obj_ChanZi.SetActive(isShow);
                    break;
                case eCourtyardPlantAction.jiayuan_jiaoshui:
                    m_Obj_ShuiHu.SetActive(isShow);
                    break;
                case eCourtyardPlantAction.jiayuan_shifei:
                    m_Eff_ShiFei.SetActive(isShow);
                    break;
                case eCourtyardPlantAction.jiayuan_shouhuo:
                    break;
            }
        }
        /// <summary>
        /// 播放喂食或抚摸动作
        /// </summary>
        /// <param name="PlayerAnimName"></param>
        /// <param name="type"></param>
        public void PlayPetInteractAnim(string PlayerAnimName, Room.PetFSMStateType type)
        {
            // FuMo and WeiShi map to their pet states; other types are ignored.
            switch (type)
            {
                case Room.PetFSMStateType.FuMo:
                    FumoPetAnimState state2 = CharacterStateFactory.GetFumoPetState(PlayerAnimName);
                    state2.animName = PlayerAnimName;
                    stateController.ChangeState(state2);
                    break;
                case Room.PetFSMStateType.WeiShi:
                    WeishiPetAnimState state3 = CharacterStateFactory.GetWeishiPetState(PlayerAnimName);
                    state3.animName = PlayerAnimName;
                    stateController.ChangeState(state3);
                    break;
            }
        }

        /// <summary>
        /// 删除制作预加载模型
        /// </summary>
        public void DestroyPlantModeAsset()
        {
            // Instances are destroyed before their assets are released, and every field is
            // cleared, so the next action loads fresh.
            if (m_Obj_ShuiHu != null)
            {
                Object.Destroy(m_Obj_ShuiHu);
                m_Obj_ShuiHu = null;
            }
            if (ShuiHuAsset != null)
            {
                ShuiHuAsset.Destroy();
                ShuiHuAsset = null;
            }

            if (m_Obj_ChanZi != null)
            {
                Object.Destroy(m_Obj_ChanZi);
                m_Obj_ChanZi = null;
            }
            if (ChanziAsset != null)
            {
                ChanziAsset.Destroy();
                ChanziAsset = null;
            }

            if (m_Eff_BoZhong != null)
            {
                Object.Destroy(m_Eff_BoZhong);
                m_Eff_BoZhong = null;
            }
            if (bozhongAsset != null)
            {
                bozhongAsset.Destroy();
                bozhongAsset = null;
            }

            if (m_Eff_ShiFei != null)
            {
                Object.Destroy(m_Eff_ShiFei);
                m_Eff_ShiFei = null;
            }
            if (shifeiAsset != null)
            {
                shifeiAsset.Destroy();
                shifeiAsset = null;
            }
        }
        #endregion
        #region 战斗精灵动作状态切换
        /** 战斗动作状态 */
        public enum eSpiritBattleState
        {
            /// <summary>
            /// Explicit values; DoBattleAni maps each one to a fixed clip name.
            /// </summary>
            Idle = 0,
            BattleNormalAtk = 1,
            BattleSkillAtkStart = 2,
            BattleSkillAtk = 3,
            BattleSkillAtkEnd = 4,
            BattleShowTime = 5,
            BattleFaild = 6,
            BattleFaildIdle = 7,
            BattleShowTimeIdle = 8,
            BattleShowTimeQiShou = 9,
            BattleShowTimeJieShu = 10
        }
        /// <summary>
        /// 切换战斗动作
        /// </summary>
        /// <param name="_state">动作枚举</param>
        /// <param name="animTimes">该次动作播放时间，小于0为正常播放动作的默认时间</param>
        /// <param name="animSpeed">动作速度，小于0为正常播放速度，speed大小影响播动作长度（speedRate = speed / animLength）</param>
        public CharacterState DoBattleAni(eSpiritBattleState _state, float animTimes = -1, float animSpeed = -1)
        {
            // Maps each battle state to a factory state and clip name, then stores the timing
            // values on it unchanged.
            CharacterState state = null;
            switch (_state)
            {
                case eSpiritBattleState.Idle:
                    state = CharacterStateFactory.GetBattleIdleState("attack_daiji");
                    break;
                case eSpiritBattleState.BattleNormalAtk:
                    state = CharacterStateFactory.GetBattleNormalAtkState("attack_01");
                    break;
                case eSpiritBattleState.BattleSkillAtkStart:
                    state = CharacterStateFactory.GetBattleSkillStartState("skill_01_qishou");
                    break;
                case eSpiritBattleState.BattleSkillAtk:
                    state = CharacterStateFactory.GetBattleSkillState("skill_01_daiji");
                    break;
                case eSpiritBattleState.BattleSkillAtkEnd:
                    state = CharacterStateFactory.GetBattleSkillEndState("skill_01_jieshu");
                    break;
                case eSpiritBattleState.BattleShowTime:
                    state = CharacterStateFactory.GetBattleShowTimeState("attack_showtime");
                    break;
                case eSpiritBattleState.BattleFaild:
                    state = CharacterStateFactory.GetBattleFaildState("shibai_01");
                    break;
                case eSpiritBattleState.BattleFaildIdle:
                    state = CharacterStateFactory.GetBattleFaildIdleState("shibaidaiji_01");
                    break;
                case eSpiritBattleState.BattleShowTimeIdle:
                    state = CharacterStateFactory.GetBattleShowTimeIdleState("attack_showtime_daiji");
                    break;
                case eSpiritBattleState.BattleShowTimeQiShou:
                    state = CharacterStateFactory.GetBattleShowTimeQiShouState("attack_showtime_qishou");
                    break;
                case eSpiritBattleState.BattleShowTimeJieShu:
                    state = CharacterStateFactory.GetBattleShowTimeJieShuState("attack_showtime_jieshu");
                    break;
            }
            state.animTime = animTimes;
            state.animSpeed = animSpeed;
            stateController.ChangeState(state);
            return state;
        }
        #endregion
        #region 家园乞讨动作设置
        /// <summary>
        /// Flag for callers; BeginBegging does not set it.
        /// </summary>
        public bool IsBeggingAction;
        public void BeginBegging()
        {
            BeggingState state = CharacterStateFactory.GetBeggingState();
            stateController.ChangeState(state);
        }
        #endregion
        #region 畅饮
        public void BeginDrink(Item_t_scene_interaction config, System.Action<UInt32> back)
        {
            // A null config is ignored; back is passed to the drink state.
            if (config == null)
                return;
            DrinkState state = CharacterStateFactory.GetDrinkState(config, back);
            stateController.ChangeState(state);
        }
        #endregion
        #endregion

        #region 资源删除

        /** 销毁 */
        public void Destroy()
        {
            // Teardown order: the enter effect and messages first, then the model, then the
            // assets. Clearing IsLoadComplete stops Update and LateUpdate.
            StopEnterCostumesAnim();
            RemoveMessage();
            if (gameObject != null)
            {
                GameObject.Destroy(gameObject);
            }

            IsLoadComplete = false;

            DestroySpiritIllusionAsset();
            DestroyCardAnimationItem();

            if (CurrSpirit != null)
                CurrSpirit.Destroy();

            // Pending costume loads are destroyed and the list cleared, so nothing pending is worn
            // later.
            for (int i = 0; i < mLoadCostumeList.Count; i++)
            {
                mLoadCostumeList[i].Destroy();
            }

            mLoadCostumeList.Clear();

            playerAni.Destroy();

            using (Dictionary<ClientData.ItemCloth_3rdType, PlayerCostumeBase>.Enumerator e = mDefaultClothDic.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    e.Current.Value.Destroy();
                }

                mDefaultClothDic.Clear();
            }

            using (Dictionary<ClientData.ItemCloth_3rdType, PlayerCostumeBase>.Enumerator e = mCurrentCostumeDic.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    e.Current.Value.Destroy();
                }

                mCurrentCostumeDic.Clear();
            }

            // The leg materials exist only for girls, so each is null-checked.
            if (g_leg_materialAsset != null)
            {
                g_leg_materialAsset.Destroy();
            }

            if (sock_leg_materialAsset != null)
            {
                sock_leg_materialAsset.Destroy();
            }

            if (mDefaultModelAsset != null)
            {
                mDefaultModelAsset.Destroy();
                mDefaultModelAsset = null;
            }

            if (mShadowAsset != null)
            {
                mShadowAsset.Destroy();
                mShadowAsset = null;
            }
        }
        #endregion
        #region 控制显示

        /** 是否显示玩家自身 */
        public bool isShowPlayer = true;
        /** 是否显示其他玩家 */
        public bool isShowPlayerOthers = true;

        /** 控制人物显示骑乘跟随的宠物 */
        public void SetPlayerShow(bool _player, bool _others)
        {
            // The player's children follow _player; the spirit, the vehicle and the baby follow
            // _others.
            isShowPlayer = _player;
            isShowPlayerOthers = _others;

            SetPlayerActive(_player);
            SetSpiritActive(_others);
            SetVehicleActive(_others);
            SetBabyActive(_others);
        }
        /// <summary>
        /// Last value written by SdynamicBone, starting true, so only a real change touches the
        /// components.
        /// </summary>
        private bool _dynamicBoneState = true;
        /// <summary>
        /// Last value of SetActiveOutName; Update ticks emotions only while it is true.
        /// </summary>
        private bool _playerShow = true;
        /// <summary>
        /// Toggles every direct child of the model. The shadow follows isShowPlayer rather than the
        /// argument.
        /// </summary>
        private void SetPlayerActive(bool _player)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(_player);
            }

            if (ShadowObj != null)
            {
                ShadowObj.SetActive(isShowPlayer);
            }
        }
        /// <summary>
        /// Hides the spirit's top display and disables its renderers.
        /// </summary>
        private void SetSpiritActive(bool _spirit)
        {
            if (CurrSpirit != null)
            {
                CurrSpirit.SetTopActive(_spirit);
                Renderer[] renders = CurrSpirit.SpiritObject.GetComponentsInChildren<Renderer>();
                foreach (Renderer render in renders)
                {
                    render.enabled = _spirit;
                }
            }
        }

        /// <summary>
        /// Only renderers are switched; the vehicle object itself stays active.
        /// </summary>
        private void SetVehicleActive(bool _vehicel)
        {
            if (CurrentVehicle != null  && CurrentVehicle.CostumeObj)
            {
                Renderer[] renders = CurrentVehicle.CostumeObj.GetComponentsInChildren<Renderer>();
                foreach (Renderer render in renders)
                {
                    render.enabled = _vehicel;
                }
            }
        }
        //设置动态骨骼节点状态 开启或关闭
        public void SdynamicBone(bool dynamicBoneSate)
        {
            // Logs and returns before loading. Only DynamicBone components on the root object are
            // switched, not those on children.
            if (!IsLoadComplete)
            {
                Debug.LogError("is not load finish can not set");
                return;
            }
            if (this._dynamicBoneState != dynamicBoneSate)
            {
                DynamicBone[] bones = gameObject.GetComponents<DynamicBone>();
                foreach (DynamicBone bone in bones)
                {
                    bone.enabled = dynamicBoneSate;
                }
                this._dynamicBoneState = dynamicBoneSate;
            }
        }
        //设置是否显示角色 显示或隐藏 提供骨骼动画禁止角色移动行为 ：隐藏行为会关闭动态骨骼为节省计算时间
        public void SetActiveOutName(bool show)
        {
            // Does nothing when the value is unchanged. Hiding also disables the Animation
            // component, deactivates the vehicle object and turns off dynamic bones.
            if (this._playerShow == show)
            {
                return;
            }

            SetPlayerActive(show);

            if (CharacterAim != null)
            {
                CharacterAim.enabled = show;
            }

            if (CurrentVehicle != null && CurrentVehicle.CostumeObj != null)
            {
                CurrentVehicle.CostumeObj.SetActive(show);
            }

            SetSpiritActive(show);
            SetVehicleActive(show);
            SetBabyActive(show);
            SdynamicBone(show);

            this._playerShow = show;
        }

        //设置宠物显示状态
        public void SetBabyActive(bool show)
        {
            // Looks up the baby for RoleId in the current room; without room info nothing changes.
            Room.RoomBabyInfo info = AppInterface.RoomModule.GetRoom().BabyControl.GetRoomBabyInfo(RoleId);

            if (info != null)
            {
                if (info.babyTopUI)
                {
                    info.babyTopUI.gameObject.SetActive(show);
                }

                if (info.baby != null && info.baby.gameObject)
                {
                    info.baby.isShowBabyRender = show;
                    Renderer[] renders = info.baby.gameObject.GetComponentsInChildren<Renderer>();
                    foreach (Renderer render in renders)
                    {
                        render.enabled = show;
                    }
                }
            }
        }
        #endregion

        #region 角色装备染色

        /** 角色皮肤颜色 */
        public Color32 SkinColor { get; set; }
        /** 设置皮肤颜色 */

        public void SetSkinColor(Color32 _color)
        {
            // Reads each matching renderer's block, sets the colour and writes it back, so the
            // renderer's other block values stay. _color is not stored: SkinColor must be set
            // separately for later costume changes to reapply it.
            for (int i = 0; i < CostumeSmrList.Count; i++)
            {
                if (IsSkinSmr(CostumeSmrList[i].name))
                {
                    CostumeSmrList[i].GetPropertyBlock(mSkinBlocks);
                    mSkinBlocks.SetColor(BlockColorName, _color);
                    CostumeSmrList[i].SetPropertyBlock(mSkinBlocks);
                }
            }
        }

        /// <summary>
        /// 检测是否玩家模型
        /// </summary>
        /// <param name="name">需要检测的名字</param>
        /// <returns></returns>
        public static bool IsSkinSmr(string name)
        {
            // Exact, case-sensitive match against the list, or any name starting with face_.
            for (int i = 0; i < SkinSmrName.Length; i++)
            {
                if (SkinSmrName[i].Equals(name))
                    return true;
            }

            if (name.StartsWith("face_"))
            {
                return true;
            }

            return false;
        }

        /** 身体的skinmeshrender列表 */
        public List<SkinnedMeshRenderer> CostumeSmrList
        {
            get { return mCostumeSmrList; }
        }

        #endregion

        #region 性能损耗处理

        /** 角色是否开启了性能优化 */
        public bool IsOpenOptimize { get; set; }
        /** 是否开启性能优化 */
        public void SwitchOptimize(bool isOpen)
        {
            // isOpen is only recorded. Each worn piece's SwitchOptimize takes no argument, and the
            // enter animation calls it in pairs.
            IsOpenOptimize = isOpen;

            using (Dictionary<ClientData.ItemCloth_3rdType, PlayerCostumeBase>.Enumerator e = mCurrentCostumeDic.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    e.Current.Value.SwitchOptimize();
                }
            }
        }

        #endregion
    }
}
